using UnityEngine;

public class BoltEmitter : WallRiderBullet
{
	public float timeBetweenBolts = 0.2f;
	public float boltLifeTime = 0.4f;
	public LineRenderer bolt;
	private float timer;

	/// <summary>
	/// Bolts are traced from the wall surface, so hover height is zeroed.
	/// </summary>
	protected override void Start ()
	{
		motor.hoverHeight = 0;
	}

	void Update ()
	{
		// Resetting to 0 rather than subtracting drops the overshoot, so bolts are at least
		// timeBetweenBolts apart.
		timer += Time.deltaTime;
		if(timer > timeBetweenBolts)
		{
			timer = 0;
			LineRenderer bolt = Instantiate(this.bolt, transform.position, transform.rotation) as LineRenderer;
			bolt.SetPosition(0, transform.position);

			// Find all colliders within the maximim distance that the line can go
			Quaternion orientationOnSpline = GameManager.Level.spline.GetOrientationOnSpline(motor.TimeParam);
			// This points back through the spline centre toward the opposite wall. The ray's reach
			// is 20 units.
			Vector3 backwardOnSpline = orientationOnSpline * -motor.RelativeSplineToEntity;
			RaycastHit[] hits = Physics.RaycastAll(transform.position, backwardOnSpline, 20);
			// Every enemy on the ray is damaged, whether it lies before or after the wall point.
			foreach(RaycastHit hit in hits)
			{
				GameObject   other = hit.collider.gameObject;
				// If one of the colliders is an enemy, send damage to it
				if(other.layer == LayerMask.NameToLayer ("Enemy"))
				{

					other.SendMessage("Damage", damage);
				}
				// If one of the colliders is the tunnel wall, set the render line as ending at that spot
				else if(other.layer == LayerMask.NameToLayer ("SplineMesh"))
				{
					bolt.SetPosition(1, hit.point);
				}
			}
			Destroy(bolt.gameObject, boltLifeTime);
		}
	}
}
