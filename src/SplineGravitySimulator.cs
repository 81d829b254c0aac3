using UnityEngine;

public class SplineGravitySimulator : MonoBehaviour {
	
	public Spline spline;
	public float gravityConstant = 9.81f;
	public int iterations = 5;
	
	void Start(){
		//So that rigidbody is no longer affected by Unity's gravity
		rigidbody.useGravity = false;
	}
	
	/* A key thing to consider when using this gravity simulator is that
	 * Unity physic simulator (I believe) simulares forces as if they are constant within a
	 * physics frame.  As such, in very tight inverse square laws like this near areas of Spline's high curvature,
	 * the gravity may look jittery and somewhat inaccurate.
	 * To reduce this jitter, please call this in FixedUpdate rather than Update
	 */
	void FixedUpdate () {
		if (rigidbody == null || spline == null) return;
		
		//Find the point in the spline thats closest to the  Rigidbody
		float timeParam = spline.GetClosestPointParam(rigidbody.position, iterations);
		
		//Then retrieve the position of it.
		Vector3 splineNodePosition = spline.GetPositionOnSpline(timeParam);
		
		//Calculate distance between that position and that of the body
		Vector3 distanceVector = (splineNodePosition - rigidbody.position);
		
		//Inverse Square Law Formula.
		Vector3 gravityForceVector = distanceVector * Mathf.Pow(distanceVector.magnitude,-3) * gravityConstant * rigidbody.mass;
		
		//Apply force.
		rigidbody.AddForce(gravityForceVector);
	}

}
