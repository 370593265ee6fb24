/*
 * Kick hit box that shoves any Enemy it touches along its parent's forward direction.
 */
using UnityEngine;

public class Kick : MonoBehaviour
{
	void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Enemy")
		{
			other.GetComponent<Bridesmaid>().GetKicked(transform.parent.transform.forward);
		}
	}
}
