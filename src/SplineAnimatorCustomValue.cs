using UnityEngine;
using SplineUtilities;

//Made this demo script to iillustrate more uses of the custom value in a Spline.

[RequireComponent(typeof(MeshRenderer))]
public class SplineAnimatorCustomValue : MonoBehaviour {

	public Spline spline;
	public float offSet = 0.0f;
	public WrapMode wrapMode = WrapMode.Once;
	public float speed = 1.0f;
	public float passedTime = 0.0f;

	void Update () {
		passedTime += Time.deltaTime * speed;

		float timeParam = SplineUtils.WrapValue(passedTime + offSet, 0.0f, 1.0f, wrapMode);
		float value = spline.GetCustomValueOnSpline(timeParam);
		this.transform.position = spline.GetPositionOnSpline(timeParam);
		this.transform.rotation = spline.GetOrientationOnSpline(timeParam);

		// A value of 0 is red, 1 is blue, and 0.5 blends to (0.5, 0, 0.5). Values outside 0..1
		// push the channels out of range.
		renderer.material.color = (Color.red * (1-value)) + (Color.blue * value);
	}

}
