/*
 * Camera that follows the wall-riding player in one of two modes, switched with the C key.
 * Attached, it sits at an offset in the player's frame and looks along the spline, blending its up
 * toward the player's targetUp whenever that normal changes. Detached, it rides the spline centre
 * a fixed distance behind the player. Wireframe drawing, when enabled, is switched on only around
 * this camera's own render.
 */
using UnityEngine;
using SplineUtilities;

public class TunnelCamera : MonoBehaviour
{
	public WallRiderMotor player;
	public bool rotateWithEntity = true;
	public Vector3 locationFromPlayer;
	public Vector3 rotationFromPlayer;
	public float distanceBehindEntity = 5;
	public float rotationSpeed = 5;

	public bool wireframeMode;
	public bool paused;
	private float timer;
	private Vector3 startUp;
	private Vector3 endUp;
	private float timeBehindEntity;
	private Spline spline;
	
	void Start ()
	{
		spline = GameManager.Level.spline;
		// Turns distance into parameter: 5 units on a spline 1000 long is 0.005 behind.
		timeBehindEntity = distanceBehindEntity / spline.Length;
		if(rotateWithEntity)
		{
			transform.position = player.transform.position + locationFromPlayer;
			transform.rotation = player.transform.rotation * Quaternion.Euler(rotationFromPlayer);
		}
		else
		{
			float timeParamBehindPlayer = SplineUtils.WrapValue(player.TimeParam - timeBehindEntity, 0, 1, WrapMode.Loop);
			transform.position = spline.GetPositionOnSpline(timeParamBehindPlayer);
			transform.rotation = GameManager.Level.spline.GetOrientationOnSpline(player.TimeParam);
		}
	}
	
	void LateUpdate ()
	{
		if(paused)
			return;
		if(Input.GetKeyDown (KeyCode.C))
		{
			rotateWithEntity = !rotateWithEntity;
		}
		// A new wall normal restarts the up blend from the camera's current up; timer reaches 1
		// after 1/rotationSpeed seconds, 0.2 s at the default 5.
		if(endUp != player.targetUp)
		{
			startUp = transform.up;
			endUp = player.targetUp;
			timer = 0;
		}
		timer += rotationSpeed * Time.deltaTime;
		if(rotateWithEntity)
		{
			// Strips the player's rotationOffset, so tilts such as the eating tilt do not swing
			// the camera.
			Quaternion playerRotation = player.transform.rotation * Quaternion.Inverse (Quaternion.Euler(player.rotationOffset));
			transform.position = player.transform.position + playerRotation * locationFromPlayer;
			Vector3 forward = spline.GetOrientationOnSpline(player.TimeParam) * Vector3.forward;
			transform.rotation = Quaternion.LookRotation(forward, Vector3.Slerp(startUp, endUp, timer));
		}
		else
		{
			float timeParamBehindPlayer = SplineUtils.WrapValue(player.TimeParam - timeBehindEntity, 0, 1, WrapMode.Loop);
			transform.position = spline.GetPositionOnSpline(timeParamBehindPlayer);
			transform.rotation = spline.GetOrientationOnSpline(timeParamBehindPlayer);
		}
	}

	void OnPreRender()
	{
		if(wireframeMode)
		{
			GL.wireframe = true;
		}
	}

	void OnPostRender()
	{
		if(wireframeMode)
		{
			GL.wireframe = false;
		}
	}
}
