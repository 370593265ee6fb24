/*
 * Player controller with axis movement through the Rigidbody, mouse-aimed facing, a left-click
 * spinning kick and a single right-click bouquet throw. Kick and Invulnerability are frame-counted
 * coroutines that set _canMove, _kicking and _playerDamagable, which Update, FixedUpdate and
 * OnCollisionStay check. Touching an enemy costs one of three health points and makes that enemy
 * laugh. At zero health it calls GameManager.GameOver.
 */
using UnityEngine;
using System.Collections;

public class Player : MonoBehaviour
{
	#region Variables
	Rigidbody _myRig;
	public Camera _myCamera;
	int _health = 3;
	bool _canMove = true;
	Vector3 _movementVector = new Vector3(0, 0, 0);
	float _moveSpeed = 5.0f;
	bool _playerDamagable = true;
	Ray _orientationRay;
	RaycastHit _orientationRayHit;
	public LayerMask _orientationRayMask;
	Quaternion _orientationRotation;
	GameObject _mySpriteObject;
	SpriteRenderer _myRenderer;
	Sprite _defaultSprite;
	GameObject _gameManager;
	AudioSource _myAudioSource;
	public AudioClip _littleHurt;
	public AudioClip _bigHurt;
	public AudioClip _bitchLaugh;
	bool _kicking;
	GameObject _kickHitBox;
	GameObject _myBouquet;
	public Sprite[] KickSprites = new Sprite[7];
	bool _holdingBouquet = true;
	#endregion


	#region Monobehaviour
	void Start()
	{
		_myRig = GetComponent<Rigidbody>();
		_kickHitBox = transform.FindChild("KickHitBox").gameObject;
		_myBouquet = transform.FindChild("Bouquet").gameObject;
		_mySpriteObject = transform.FindChild("Sprite").gameObject;
		_myRenderer = _mySpriteObject.GetComponent<SpriteRenderer>();
		_defaultSprite = _myRenderer.sprite;
		_myAudioSource = GetComponent<AudioSource>();
		_gameManager = GameObject.Find("GameManager");
	}

	void Update()
	{
		// Aiming and new kicks are locked while a kick runs, since the kick spins the player
		// itself.
		if (!_kicking)
		{
			if (Input.GetMouseButtonDown(0))
			{
				StartCoroutine(Kick());
			}
			OrientSelf();
		}
		
		// Only one throw is possible, as _holdingBouquet is never set back to true.
		if (_holdingBouquet && Input.GetMouseButtonDown(1))
		{
			ThrowBouquet();
		}
	}

	void FixedUpdate()
	{
		if (_canMove)
		{
			_movementVector = new Vector3(Input.GetAxis("Horizontal") * _moveSpeed, 0, Input.GetAxis("Vertical") * _moveSpeed);
			// Caps diagonal input: both axes at 1 give (5, 0, 5), magnitude about 7.07, which is
			// scaled back to length 5.
			if (_movementVector.magnitude > _moveSpeed)
			{
				_movementVector = _movementVector.normalized * _moveSpeed;
			}
			_myRig.velocity = _movementVector;
		}
		else
		{
			_myRig.velocity = Vector3.zero;
		}
	}

	void OnCollisionStay(Collision other)
	{
		// OnCollisionStay fires every physics step while touching, so _playerDamagable is what
		// limits damage to one hit per invulnerability window.
		if (other.transform.tag == "Enemy" && _playerDamagable)
		{
			TakeDamage();
			other.transform.GetComponent<Bridesmaid>().Laugh();
		}
	}
	#endregion


	#region Other Functions
	void OrientSelf()
	{
		_orientationRay = _myCamera.ScreenPointToRay(Input.mousePosition);
		// On a miss the previous hit point is kept, so the player holds its last aim.
		if (Physics.Raycast(_orientationRay, out RaycastHit hit, Mathf.Infinity, _orientationRayMask))
		{
			_orientationRayHit = hit;
		}
		_orientationRotation = Quaternion.LookRotation(_orientationRayHit.point - new Vector3(transform.position.x, 0, transform.position.z));
		transform.rotation = Quaternion.Slerp(transform.rotation, _orientationRotation, 0.2f);
	}

	void TakeDamage()
	{
		_health -= 1;
		// Health starts at 3: the first hit leaves 2, the second 1, and the third reaches 0 and
		// ends the game; only the first two start invulnerability.
		switch (_health)
		{
			case 2:
				StartCoroutine("Invulnerability");
				_myAudioSource.clip = _littleHurt;
				_myAudioSource.Play();
				break;
			case 1:
				StartCoroutine("Invulnerability");
				_myAudioSource.clip = _bigHurt;
				_myAudioSource.Play();
				break;
			case 0:
				_myAudioSource.clip = _bitchLaugh;
				_myAudioSource.Play();
				_gameManager.GetComponent<GameManager>().GameOver();
				break;
		}
	}
	#endregion


	#region Coroutines
	IEnumerator Invulnerability()
	{
		_playerDamagable = false;
		_mySpriteObject.SetActive(false);
		// Five 16-frame blocks alternate hidden and shown, about 80 frames of flicker, before
		// damage is allowed again.
		for (int i = 0; i < 16; i++)
		{
			yield return null;
		}
		_mySpriteObject.SetActive(true);
		for (int i = 0; i < 16; i++)
		{
			yield return null;
		}
		_mySpriteObject.SetActive(false);
		for (int i = 0; i < 16; i++)
		{
			yield return null;
		}
		_mySpriteObject.SetActive(true);
		for (int i = 0; i < 16; i++)
		{
			yield return null;
		}
		_mySpriteObject.SetActive(false);
		for (int i = 0; i < 16; i++)
		{
			yield return null;
		}
		_mySpriteObject.SetActive(true);
		yield return null;
		_playerDamagable = true;
	}

	IEnumerator Kick()
	{
		_canMove = false;
		_kicking = true;
		_kickHitBox.SetActive(true);
		yield return null;

		// Twelve steps of -30 degrees make one full 360-degree spin; sprites 0 to 3 play first and
		// 4 to 6 at the end, with five plain turn frames in between.
		for (int i = 0; i < 4; i++)
		{
			_myRenderer.sprite = KickSprites[i];
			transform.Rotate(new Vector3(0, -30, 0));
			yield return null;
		}

		for (int i = 0; i < 5; i++)
		{
			transform.Rotate(new Vector3(0, -30, 0));
			yield return null;
		}

		for (int i = 0; i < 3; i++)
		{
			_myRenderer.sprite = KickSprites[i + 4];
			transform.Rotate(new Vector3(0, -30, 0));
			yield return null;
		}


		_myRenderer.sprite = _defaultSprite;
		_canMove = true;
		_kicking = false;
		_kickHitBox.SetActive(false);
		yield return null;
	}

	void ThrowBouquet()
	{
		_myBouquet.transform.parent = null;
		// The target is the last mouse ray hit; unparenting first lets the bouquet move in world
		// space instead of with the player.
		_myBouquet.GetComponent<Bouquet>().Launch(_orientationRayHit.point);
		_holdingBouquet = false;
	}
	#endregion
}
