/*
 * Bullet that passes through enemies instead of being destroyed; when its life ends it kills the
 * tweens on its motor and halts in place, staying in the scene.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;

[RequireComponent(typeof(TrailRenderer))]
public class GhostBullet : WallRiderBullet
{
	protected override void Start()
	{
		base.Start ();
		destroyOnImpact = false;
	}

	public override void Kill(float timeToLive)
	{
		Invoke ("Stop", timeToLive);
	}

	void Stop()
	{
		List<Tweener> tweens = HOTween.GetTweenersByTarget (motor, false);
		foreach(Tweener tweener in tweens)
		{
			tweener.Kill ();
		}
		motor.ForwardSpeed = 0;
		motor.HorizontalSpeed = 0;
	}
}
