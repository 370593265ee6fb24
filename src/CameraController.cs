/*
 * Keeps the camera at x 0 and its starting height, easing its z 10% per frame toward a point 1.6
 * units ahead of the player.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
	public GameObject _player;
	Vector3 _defaultPos;

	void Start()
	{
		_defaultPos = transform.position;
	}

	void Update()
	{
		transform.position = new Vector3(0, _defaultPos.y, Mathf.Lerp(transform.position.z, _player.transform.position.z + 1.6f, 0.1f));
	}
}
