using UnityEngine;
using SplineUtilities;

public class SplineAnimatorClosestPoint : MonoBehaviour {

	public Spline spline;
	public Transform target;
	public float offset = 0.0f;
	public WrapMode wMode = WrapMode.Once;
	public int iterations = 5;
	public float diff = 0.5f;

	void Update () {
		//So that you don't have to do a null check every time you want to call this script.
		if (target == null || spline == null) return;

		// More iterations give a closer match at more cost per frame.
		float timeParam = spline.GetClosestPointParam(target.position, iterations);
		// offset shifts along the spline from the closest point, so the object leads or trails the
		// target.
		timeParam = SplineUtils.WrapValue(timeParam + offset, 0.0f, 1.0f, wMode);
		transform.position = spline.GetPositionOnSpline(timeParam);
		transform.rotation = spline.GetOrientationOnSpline(timeParam);
	}
}
