/*
 * Moves and turns an object along a spline, starting at offSet and advancing by speed per second,
 * with wrapMode deciding what happens past 1.
 */
using UnityEngine;
using SplineUtilities;

public class SplineAnimator : MonoBehaviour {

	public Spline spline;
	public float offSet = 0.0f;
	public WrapMode wrapMode = WrapMode.Once;
	public float speed = 1.0f;
	public float passedTime = 0.0f;

	void Update () {
		// A speed of 0.1 covers the 0 to 1 range in 10 seconds.
		passedTime += Time.deltaTime * speed;

		float timeParam = SplineUtils.WrapValue(passedTime + offSet, 0.0f, 1.0f, wrapMode);
		this.transform.position = spline.GetPositionOnSpline(timeParam);
		this.transform.rotation = spline.GetOrientationOnSpline(timeParam);
	}

}
