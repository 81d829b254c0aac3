/*
 * Projectile moved by a WallRiderMotor, fetched in Awake so spawning weapons can set its speeds at
 * once.
 */
using UnityEngine;

[RequireComponent(typeof(WallRiderMotor))]
public class WallRiderBullet : Projectile
{
	public WallRiderMotor motor;

	protected virtual void Awake ()
	{
		motor = GetComponent<WallRiderMotor>();
	}
}
