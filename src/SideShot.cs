/*
 * Fires two standard bullets at once, drifting to opposite sides at bulletSideSpeed, hovering at
 * height 2.
 */
using UnityEngine;

public class SideShot : StandardWeapon
{
	protected override void Shoot (SplineMotor shooter)
	{
		float forwardSpeed = shooter.ForwardSpeed + bulletForwardSpeed;
		ShootWallRider(bullet, forwardSpeed, -bulletSideSpeed, 2, bulletLifeTime);
		ShootWallRider(bullet, forwardSpeed, bulletSideSpeed, 2, bulletLifeTime);
	}

}
