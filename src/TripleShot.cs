using UnityEngine;

public class TripleShot : StandardWeapon
{
	protected override void Shoot (SplineMotor shooter)
	{
		float forwardSpeed = shooter.ForwardSpeed + bulletForwardSpeed;
		// A centre shot plus a left and right shot. With bulletSideSpeed at its default 0, all
		// three overlap.
		ShootWallRider(bullet, forwardSpeed, 0, bulletLifeTime, 2);
		ShootWallRider(bullet, forwardSpeed, -bulletSideSpeed, bulletLifeTime, 2);
		ShootWallRider(bullet, forwardSpeed, bulletSideSpeed, bulletLifeTime, 2);
	}

}
