/*
 * Ends a level when the player enters this object's trigger or when GameOver is called. Either way
 * it freezes time, shows the matching screen and plays its clip. Update then waits for a left
 * click to load the next scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
	#region Variables
	bool _gameWon;
	bool _gameLost;
	bool _gameWonFinal;
	public Image _gameOverScreen;
	public Image _gameWonScreen;
	public Image _gameWonFinalScreen;
	AudioSource _myAudioSource;
	public AudioClip _gameWonClip;
	public AudioClip _gameLostClip;
	public AudioClip _gameWonFinalClip;
	#endregion


	#region Monobehaviour Functions
	void Start()
	{
		// timeScale is global and survives scene loads, so a level reached from a frozen win or
		// loss screen has to restart it here.
		Time.timeScale = 1;
		_myAudioSource = GetComponent<AudioSource>();
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Player")
		{
			Time.timeScale = 0;
			// Only Level3 counts as the final win; every other scene shows the regular win screen.
			switch (SceneManager.GetActiveScene().name)
			{
				case "Level3":
					_gameWonFinal = true;
					_gameWonFinalScreen.enabled = true;
					_myAudioSource.clip = _gameWonFinalClip;
					_myAudioSource.Play();
					break;
				default:
					_gameWon = true;
					_gameWonScreen.enabled = true;
					_myAudioSource.clip = _gameWonClip;
					_myAudioSource.Play();
					break;
			}
		}
	}

	void Update()
	{
		// Update and mouse input keep running at timeScale 0, so clicks still register while the
		// game is frozen.
		if (_gameWon && Input.GetMouseButtonDown(0))
		{
			switch (SceneManager.GetActiveScene().name)
			{
				// Level1 leads to Level2 and Level2 to Level3; any other scene name returns to
				// Main.
				case "Level1":
					SceneManager.LoadScene("Level2");
					break;
				case "Level2":
					SceneManager.LoadScene("Level3");
					break;
				default:
					SceneManager.LoadScene("Main");
					break;
			}
		}

		if (_gameLost && Input.GetMouseButtonDown(0))
		{
			SceneManager.LoadScene("Main");
		}

		if (_gameWonFinal && Input.GetMouseButtonDown(0))
		{
			SceneManager.LoadScene("Main");
		}
	}
	#endregion


	#region Other Functions
	public void GameOver()
	{
		Time.timeScale = 0;
		_gameOverScreen.enabled = true;
		_gameLost = true;
		_myAudioSource.clip = _gameLostClip;
		_myAudioSource.Play();
	}
	#endregion
}
