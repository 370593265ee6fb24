/*
 * Enemy that idles until the player comes within 18 units, then chases the player with its
 * NavMeshAgent. While the bouquet is out, it heads for the bouquet's landing spot instead. It
 * listens to Bouquet.OnThrow: the first raise marks the bouquet thrown, and the next clears that
 * mark and unsubscribes. Laugh pauses the chase for 1.5 seconds, and GetKicked launches it through
 * its Rigidbody.
 */
using UnityEngine;

public class Bridesmaid : MonoBehaviour
{
	#region Variables
	protected GameObject _player;
	protected GameObject _bouquet;
	protected NavMeshAgent _myAgent;
	protected Rigidbody _myRig;
	protected bool _isAggrod;
	protected float _knockbackSpeed = 11;
	protected Quaternion _orientationRotation;
	public AudioClip _POW;
	protected bool _bouquetThrown;
	protected bool _laughing;
	protected AudioSource _myAudioSource;
	public AudioClip _laughSound;
	#endregion


	#region Monobehaviour Functions
	public virtual void Start()
	{
		_player = GameObject.Find("Player");
		_bouquet = GameObject.Find("Bouquet");
		_myAgent = GetComponent<NavMeshAgent>();
		_myRig = GetComponent<Rigidbody>();
		_myAudioSource = GetComponent<AudioSource>();
	}

	protected void OnEnable()
	{
		Bouquet.OnThrow += BouquetEvent;
	}

	protected void OnDisable()
	{
		Bouquet.OnThrow -= BouquetEvent;
	}

	protected void Update()
	{
		if (Vector3.Distance(transform.position, _player.transform.position) <= 18.0f)
		{
			// Never reset, so once the player has been in range the enemy keeps chasing at any
			// distance.
			_isAggrod = true;
		}

		if (!_bouquetThrown && !_laughing && _isAggrod)
		{
			// Laughing blocks both branches, so no new destination is set until StopLaughing runs.
			_myAgent.SetDestination(_player.transform.position);
		}
		else if (_bouquetThrown && !_laughing && _isAggrod)
		{
			_myAgent.SetDestination(Bouquet.bouquetPosition);
		}

		Orientation();
	}
	#endregion


	#region Other Functions
	protected void Orientation()
	{
		if (!_bouquetThrown)
		{
			_orientationRotation = Quaternion.LookRotation(_player.transform.position - new Vector3(transform.position.x, 0, transform.position.z));
			transform.rotation = Quaternion.Slerp(transform.rotation, _orientationRotation, 0.2f);
		}
		else
		{
			_orientationRotation = Quaternion.LookRotation(_bouquet.transform.position - new Vector3(transform.position.x, 0, transform.position.z));
			transform.rotation = Quaternion.Slerp(transform.rotation, _orientationRotation, 0.2f);
		}
	}

	public void GetKicked(Vector3 _direction)
	{
		// With a unit direction this gives 11 units per second, or 6 for FatBridesmaid.
		_myRig.velocity = _direction * _knockbackSpeed;
		_myAudioSource.clip = _POW;
		_myAudioSource.Play();
	}

	protected void BouquetEvent()
	{
		if (!_bouquetThrown)
		{
			_bouquetThrown = true;
		}
		else
		{
			// Second raise means the bouquet expired; unsubscribing here means this enemy ignores
			// any further raises.
			Bouquet.OnThrow -= BouquetEvent;
			_bouquetThrown = false;
		}
	}

	public void Laugh()
	{
		// Targeting its own position halts the agent in place.
		_myAgent.SetDestination(transform.position);
		_laughing = true;
		_myAudioSource.clip = _laughSound;
		_myAudioSource.Play();
		Invoke("StopLaughing", 1.5f);
	}

	protected void StopLaughing()
	{
		_laughing = false;
	}
	#endregion
}
