/*
 * Motors that keep an object on a spline tunnel and move it along. SplineMotor, on Start, finds
 * the spline parameter nearest the object and stores the object's direction from the spline in the
 * spline's local frame. Each frame WallRiderMotor advances that parameter by ForwardSpeed,
 * rebuilds the position from the stored direction, and raycasts outward to stick to the tunnel
 * wall at hoverHeight. Other scripts read TimeParam, RelativeSplineToEntity and targetUp to aim
 * bolts and the camera.
 */
using UnityEngine;
using SplineUtilities;

public class SplineMotor : MonoBehaviour {

	public float ForwardSpeed { get; set; }
	public float HorizontalSpeed { get; set; }
	public float TimeParam { get; protected set; }
	public Vector3 RelativeSplineToEntity { get; protected set; }
	protected Spline spline;

	protected virtual void Start()
	{
		spline = GameManager.Level.spline;
		TimeParam = spline.GetClosestPointParam(transform.position, 5, 0, 1, 0.01f);
		Quaternion orientationOnSpline = spline.GetOrientationOnSpline(TimeParam);

		Vector3 positionOnSpline = spline.GetPositionOnSpline(TimeParam);

		// An object exactly on the spline has no offset to normalize, so its own down is used as
		// the direction.
		if(transform.position == positionOnSpline)
		{
			RelativeSplineToEntity = -transform.up;
		}
		else
		{
			// Kept in the spline's local frame so it can be applied again at a later parameter,
			// holding the object's angular place around the tunnel.
			RelativeSplineToEntity = Quaternion.Inverse (orientationOnSpline) * (transform.position - positionOnSpline).normalized;
		}
		
	}

	void OnLevelWasLoaded(int level)
	{
		// Re-reads the level's spline and recomputes the place after a new level loads.
		Start ();
	}

}

public class SplineOrbitMotor : SplineMotor
{
	protected override void Start()
	{

	}

	protected virtual void Update()
	{

	}
}

public class WallRiderMotor : SplineMotor
{
	public float hoverHeight;
	public bool drawDebugLines;
	public Vector3 rotationOffset;

	protected override void Start()
	{
		base.Start (); 
		targetUp = transform.up;

	}

	public Vector3 targetUp;
	private RaycastHit hitInfo;
	private Quaternion fromRotation;
	private Quaternion toRotation;
	private float weight = 1;
	private float rotationAdjustSpeed;

	protected virtual void Update()
	{
		// Takes off the visual offset added at the end of the last Update, so the movement below
		// works on the wall-aligned rotation; the last line adds it back.
		transform.rotation *= Quaternion.Inverse (Quaternion.Euler (rotationOffset));
		// The cross product of the wall normal and forward points sideways along the wall, so
		// HorizontalSpeed slides the object across the tunnel.
		Vector3 acrossSpline = Vector3.Cross (targetUp, transform.forward);
		transform.position += acrossSpline * HorizontalSpeed * Time.deltaTime;

		Quaternion orientationOnSpline = spline.GetOrientationOnSpline(TimeParam);
		Vector3 splineToEntity = transform.position - spline.GetPositionOnSpline(TimeParam);
		Vector3 relativePosition = Quaternion.Inverse (orientationOnSpline) * splineToEntity.normalized;
		
		RelativeSplineToEntity = relativePosition;
		// Dividing by Length turns units per second into parameter per second: ForwardSpeed 10 on
		// Length 1000 adds 0.01 per second.
		TimeParam += ForwardSpeed / spline.Length * Time.deltaTime;

		TimeParam = SplineUtils.WrapValue(TimeParam, 0, 1, WrapMode.Loop);

		Quaternion newOrientationOnSpline = spline.GetOrientationOnSpline(TimeParam);

		Vector3 inFrame = (newOrientationOnSpline * RelativeSplineToEntity);
		inFrame.Normalize();

		// The offset here is 1 unit from the spline; if the raycast below hits nothing, the object
		// stays at that distance.
		transform.position = inFrame + spline.GetPositionOnSpline(TimeParam);

		if(drawDebugLines)
		{
			Vector3 posOnSpline = spline.GetPositionOnSpline(TimeParam);
			Vector3 lineEnd = posOnSpline + inFrame * 5;
			Debug.DrawLine(posOnSpline, lineEnd, Color.red, 5);
			Debug.DrawRay(posOnSpline, spline.GetOrientationOnSpline(TimeParam) * Vector3.up, Color.yellow, 5);
		}

		Vector3 newForward = spline.GetOrientationOnSpline (TimeParam) * Vector3.forward;

		// Casts from the spline centre outward along the object's direction, against layer 8 only,
		// to find the wall under it.
		if(Physics.Raycast(spline.GetPositionOnSpline(TimeParam), inFrame, out hitInfo, float.PositiveInfinity, 1 << 8))
		{
			// A new normal starts a fresh turn from the current rotation, with weight reset to 0.
			if(hitInfo.normal != targetUp)
			{
				targetUp = hitInfo.normal;
				fromRotation = transform.rotation;
				toRotation = Quaternion.LookRotation(Vector3.Cross(transform.right, transform.up), targetUp);
				// The turn takes 0.2 s whatever its angle, so the small changes of a curved wall are
				// followed as well as large ones.
				rotationAdjustSpeed = 5.0f;
				weight = 0;
			}

			if(weight <= 1)
			{
				weight += Time.deltaTime * rotationAdjustSpeed;
				transform.rotation = Quaternion.Slerp(fromRotation, toRotation, weight);
			}
			// Pulls the object back toward the centre by hoverHeight: a height of 2 puts it 2
			// units inside the wall.
			transform.position = hitInfo.point + (hoverHeight * -inFrame);

		}

		// Faces along the spline while keeping the up reached above, then adds rotationOffset
		// back.
		transform.rotation = Quaternion.LookRotation (newForward, transform.up) * Quaternion.Euler (rotationOffset);
	}

	public void Restart()
	{
		// Re-runs Start, so TimeParam, the stored direction and targetUp are taken again from the
		// current transform.
		Start ();
	}
}
