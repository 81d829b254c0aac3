/*
 * Moves an object along a spline over time, aiming it at the orientation rotationOffset further
 * along and pushing it sideways by half the spline's custom value.
 */
using UnityEngine;
using SplineUtilities;

public class CarAnimator : MonoBehaviour {
	
	public Spline spline;
	public float rotationOffset;
	public WrapMode wrapMode = WrapMode.Once;
	public float speed = 1.0f;
	public float passedTime = 0.0f;
	
	void Update () {
		passedTime += Time.deltaTime * speed;
		
		float timeParam = SplineUtils.WrapValue(passedTime, 0.0f, 1.0f, wrapMode);
		
		//Make the train turn and tilt further in.
		this.transform.rotation = spline.GetOrientationOnSpline(SplineUtils.WrapValue(passedTime + rotationOffset, 0.0f, 1.0f, wrapMode));
		
		// The custom value acts as a width: a value of 2 shifts the object 1 unit toward its own
		// left.
		this.transform.position = spline.GetPositionOnSpline(timeParam) - this.transform.right * spline.GetCustomValueOnSpline(timeParam) * 0.5f;
	}
	
}
