/*
 * Bridesmaid variant with a knockback speed of 6 instead of 11.
 */
using UnityEngine;

public class FatBridesmaid : Bridesmaid
{
	float _fatKnockbackSpeed = 6;


	public override void Start()
	{
		_knockbackSpeed = _fatKnockbackSpeed;
		base.Start();
	}
}
