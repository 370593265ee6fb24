/*
 * Thrown bouquet that glides to a target point, announces its landing through a static event, then
 * later announces its removal through the same event before destroying itself. Launch starts the
 * Flight coroutine and a 3-second Expire timer. Flight writes the landing spot to bouquetPosition
 * before raising OnThrow, so listeners can read that spot during the event.
 */
using UnityEngine;
using System.Collections;

public class Bouquet : MonoBehaviour
{
	#region Variables
	int i;
	public static Vector3 bouquetPosition;
	bool _thrown;
	GameObject _myParticles;
	#endregion


	#region Event
	public delegate void BouquetThrown();
	public static event BouquetThrown OnThrow;
	#endregion


	#region Monobehaviour Functions
	void Start()
	{
		_myParticles = transform.FindChild("Particles").gameObject;
	}
	#endregion


	#region Public Functions
	public void Launch(Vector3 _targetPosition)
	{
		// Frame count is half the distance floored, plus two more frames in Flight; e.g.
		// 9.5 units away gives 4, so 6 lerp frames before snapping.
		StartCoroutine(Flight(Mathf.FloorToInt(Vector3.Distance(transform.position, _targetPosition) / 2.0f), _targetPosition));
		Invoke("Expire", 3.0f);
		GetComponent<AudioSource>().Play();
	}
	#endregion


	#region Coroutines
	IEnumerator Flight(int _frameCount, Vector3 _targetPosition)
	{
		for (; i < _frameCount + 2; i++)
		{
			// Moves 20% of the remaining gap each frame, so the bouquet slows near the target and
			// needs the final snap below.
			transform.position = Vector3.Lerp(transform.position, _targetPosition, 0.2f);
			yield return null;
		}

		transform.position = _targetPosition;
		_myParticles.SetActive(true);
		yield return null;

		bouquetPosition = transform.position + new Vector3(0, 0.1f, 0);
		if (OnThrow != null)
		{
			OnThrow();
		}
		_thrown = true;

		yield return null;
	}
	#endregion


	#region Messages
	void OnTriggerEnter(Collider other)
	{
		// _thrown is set only after landing, so enemies brushing the bouquet in flight leave the
		// timer alone; after landing, an enemy cuts the remaining life to half a second.
		if (other.tag == "Enemy" && _thrown)
		{
			CancelInvoke();
			Invoke("Expire", 0.5f);
		}
	}
	#endregion


	#region Other Functions
	void Expire()
	{
		// Second raise of OnThrow; listeners that counted the landing treat this one as the
		// removal signal.
		if (OnThrow != null)
		{
			OnThrow();
		}
		Destroy(gameObject);
	}
	#endregion
}
