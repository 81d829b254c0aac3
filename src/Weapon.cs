/*
 * Base for weapons: Fire enforces a cooldown of fireDelay seconds, then calls the subclass's
 * Shoot, which spawns bullets through ShootWallRider.
 */
using UnityEngine;

public abstract class Weapon : MonoBehaviour
{
	public float fireDelay = 0.5f;
	public float bulletLifeTime;
	public AudioClip shootSound;

	private float nextFire;

	public bool Fire(SplineMotor shooter)
	{
		// Returns false during the cooldown, so callers play a sound only on real shots.
		if(Time.time < nextFire)
			return false;

		nextFire = Time.time + fireDelay;
		Shoot(shooter);
		return true;
	}

	protected abstract void Shoot(SplineMotor shooter);

	protected WallRiderBullet ShootWallRider(WallRiderBullet bullet, float forwardSpeed, float horizontalSpeed, float height, float timeToLive, Vector3 positionOffset = default(Vector3))
	{
		Vector3 spawnLocation = transform.position + positionOffset;
		WallRiderBullet bulletInstance = Instantiate(bullet, spawnLocation, transform.rotation) as WallRiderBullet;
		WallRiderMotor motor = bulletInstance.motor;
		motor.ForwardSpeed = forwardSpeed;
		motor.HorizontalSpeed = horizontalSpeed;
		motor.hoverHeight = height;
		// The bullet's own Kill decides how it ends: the base version destroys it after
		// timeToLive, while GhostBullet halts it instead.
		bulletInstance.Kill(timeToLive);
		return bulletInstance;
	}
}
