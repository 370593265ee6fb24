/*
 * Title sequence that shows a splash image for 70 frames, then a logo for 84 frames, then the
 * menu. The menu's buttons call StartGame and QuitGame.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;

public class OpeningDirector : MonoBehaviour
{
	GameObject _buttonSoundSource;
	public AudioClip _buttonSound;
	public Image _splashScreen;
	public Image _logoScreen;
	public GameObject _menu;

	#region Monobehaviour Functions
	void Start()
	{
		// A separate object holds the AudioSource used for the button click sound.
		_buttonSoundSource = Instantiate(new GameObject(), Vector3.zero, Quaternion.identity) as GameObject;
		_buttonSoundSource.AddComponent<AudioSource>();
		StartCoroutine("Opening");
	}
	#endregion


	#region Coroutines
	IEnumerator Opening()
	{
		_splashScreen.enabled = true;
		// Timing counts frames, not seconds, so the real length of each screen depends on frame
		// rate.
		for (int i = 0; i < 70; i++)
		{
			yield return null;
		}

		_logoScreen.enabled = true;
		_splashScreen.enabled = false;

		for (int i = 0; i < 84; i++)
		{
			yield return null;
		}

		// The logo is hidden only after the menu is active, so no frame passes with neither shown.
		_menu.SetActive(true);
		_logoScreen.enabled = false;

		yield return null;
	}
	#endregion


	#region Methods
	public void StartGame()
	{
		_buttonSoundSource.GetComponent<AudioSource>().clip = _buttonSound;
		_buttonSoundSource.GetComponent<AudioSource>().Play();
		SceneManager.LoadScene("Level1");
	}

	public void QuitGame()
	{
		Application.Quit();
	}
	#endregion
}
