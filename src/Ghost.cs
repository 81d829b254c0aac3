/*
 * Fires three wall-riding bullets at once: a primary straight ahead that lives one second, and two
 * that start drifting to opposite sides. HOTween swings each side bullet's HorizontalSpeed back
 * and forth without end, so the pair weave across the path.
 */
using UnityEngine;
using Holoville.HOTween;

public class Ghost : Weapon
{
	public WallRiderBullet primaryBullet;
	public WallRiderBullet secondaryBullet;
	public WallRiderBullet tertiaryBullet;

	public float bulletForwardSpeed = 20;
	public float secondaryHorizontalSpeed = 10;
	public float tertiarySideSpeed = 20;
	public float secondaryPeriod = 0.2f;
	public float timeToLive = 2.0f;

	protected override void Shoot(SplineMotor shooter)
	{
		float forwardSpeed = shooter.ForwardSpeed + bulletForwardSpeed;

		ShootWallRider(primaryBullet, forwardSpeed, 0, 0.5f, 1f);
		WallRiderBullet secondary = ShootWallRider(secondaryBullet, forwardSpeed, -secondaryHorizontalSpeed, 0.5f, timeToLive);
		// With the defaults, speed runs from -10 to 10 in 0.2 s and back in the next 0.2 s; a loop
		// count of -1 repeats until the tween is killed.
		HOTween.To (secondary.motor, secondaryPeriod, new TweenParms ().Prop ("HorizontalSpeed", secondaryHorizontalSpeed).Loops (-1, LoopType.YoyoInverse));
		WallRiderBullet tertiary = ShootWallRider(tertiaryBullet, forwardSpeed, secondaryHorizontalSpeed, 0.5f, timeToLive);
		HOTween.To (tertiary.motor, secondaryPeriod, new TweenParms ().Prop ("HorizontalSpeed", -secondaryHorizontalSpeed).Loops (-1, LoopType.YoyoInverse));
	}
}
