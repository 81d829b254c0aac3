/*
 * Fires one bullet straight ahead at the shooter's speed plus bulletForwardSpeed, at the shooter's
 * own hover height when it is a wall rider, else at 0.
 */
using UnityEngine;

public class StandardWeapon : Weapon
{
	public WallRiderBullet bullet;
	public float bulletForwardSpeed = 20;
	public float bulletSideSpeed;

	protected override void Shoot (SplineMotor shooter)
	{
		float height = 0;
		if(shooter is WallRiderMotor)
		{
			WallRiderMotor motor = shooter as WallRiderMotor;
			height = motor.hoverHeight;
		}
		ShootWallRider(bullet, shooter.ForwardSpeed + bulletForwardSpeed, 0, height, bulletLifeTime);
	}

}
