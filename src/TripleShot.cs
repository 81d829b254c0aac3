/*
 * Fires three standard bullets at height 2: one straight ahead and two drifting to opposite sides
 * at bulletSideSpeed.
 */
using UnityEngine;

public class TripleShot : StandardWeapon
{
	protected override void Shoot (SplineMotor shooter)
	{
		float forwardSpeed = shooter.ForwardSpeed + bulletForwardSpeed;
		ShootWallRider(bullet, forwardSpeed, 0, 2, bulletLifeTime);
		ShootWallRider(bullet, forwardSpeed, -bulletSideSpeed, 2, bulletLifeTime);
		ShootWallRider(bullet, forwardSpeed, bulletSideSpeed, 2, bulletLifeTime);
	}

}
