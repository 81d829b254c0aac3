/*
 * Fires one BoltEmitter bullet straight ahead, at the shooter's speed plus bulletForwardSpeed,
 * hovering at height 0.5.
 */
using UnityEngine;

public class BoltWeapon : Weapon
{
	public BoltEmitter bullet;
	public float bulletForwardSpeed = 20;
	public float bulletSideSpeed = 10;

	protected override void Shoot (SplineMotor shooter)
	{
		ShootWallRider(bullet, shooter.ForwardSpeed + bulletForwardSpeed, 0, 0.5f, bulletLifeTime);
	}
}
