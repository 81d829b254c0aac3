using UnityEngine;

public class SideShot : StandardWeapon
{
	protected override void Shoot (SplineMotor shooter)
	{
		float forwardSpeed = shooter.ForwardSpeed + bulletForwardSpeed;
		// Two bullets diverge left and right, with no centre shot.
		ShootWallRider(bullet, forwardSpeed, -bulletSideSpeed, bulletLifeTime, 2);
		ShootWallRider(bullet, forwardSpeed, bulletSideSpeed, bulletLifeTime, 2);
	}

}
