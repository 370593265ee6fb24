/*
 * Turns this object every frame to face the object named Player.
 */
using UnityEngine;

public class MotherInLaw : MonoBehaviour
{
	GameObject _player;

	void Start()
	{
		_player = GameObject.Find("Player");
	}

	void Update()
	{
		transform.LookAt(_player.transform.position);
	}
}
