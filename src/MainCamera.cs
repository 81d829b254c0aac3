/*
 * Places the camera each frame after the player has moved. It either stays locked to the player
 * with fixed offsets and a smoothly blended up vector, or rides the spline a set distance behind
 * the player. C toggles between the two, and wireframe mode is on only while this camera renders.
 */
using UnityEngine;

public class MainCamera : MonoBehaviour {
    public WallRiderMotor player;

    public Vector3 locationFromPlayer;
    public Vector3 rotationFromPlayer;

    public float rotationSpeed = 5;
    public bool rotateWithEntity = true;

    public float distanceBehindEntity = 5;
    private float timeBehindEntity;

    public bool wireframeMode;

    private float timer;

    private Spline spline;

    private Vector3 startUp;
    private Vector3 endUp;

    private void Start() {
        spline = GameManager.Level.spline;

        // Converts the distance into a span of the spline parameter: 5 units on a 500-long spline
        // gives 0.01.
        timeBehindEntity = distanceBehindEntity/spline.Length;

        if (rotateWithEntity) {
            transform.position = player.transform.position + locationFromPlayer;
            transform.rotation = player.transform.rotation*Quaternion.Euler(rotationFromPlayer);
        } else {
            float cameraTimeParam = SplineUtilities.SplineUtils.WrapValue(
                player.TimeParam - timeBehindEntity,
                0,
                1,
                WrapMode.Loop);

            transform.position = spline.GetPositionOnSpline(cameraTimeParam);
            transform.rotation = spline.GetOrientationOnSpline(player.TimeParam);
        }
    }

    private void LateUpdate() {
        if (Input.GetKeyDown(KeyCode.C)) {
            rotateWithEntity = !rotateWithEntity;
        }

        // Whenever the player's up vector changes, the blend restarts from the camera's current up
        // toward the new one.
        if (endUp != player.transform.up) {
            startUp = transform.up;
            endUp = player.transform.up;

            timer = 0;
        }

        // Slerp clamps its factor at 1, so with rotationSpeed 5 the blend finishes in 0.2 s.
        timer += rotationSpeed*Time.deltaTime;

        if (rotateWithEntity) {
            transform.position = player.transform.position + player.transform.rotation*locationFromPlayer;
            transform.rotation = (
                Quaternion.LookRotation(
                    (player.transform.rotation*Quaternion.Euler(rotationFromPlayer))*Vector3.forward,
                    Vector3.Slerp(startUp, endUp, timer)));
        } else {
            // Wrapped so that a player near 0 puts the camera near the end of the spline.
            float cameraTimeParam = SplineUtilities.SplineUtils.WrapValue(
                player.TimeParam - timeBehindEntity,
                0,
                1,
                WrapMode.Loop);
            
            transform.position = spline.GetPositionOnSpline(cameraTimeParam);
            transform.rotation = spline.GetOrientationOnSpline(cameraTimeParam);
        }
    }

    private void OnPreRender() {
        if (wireframeMode) {
            // Turned off again in OnPostRender so other cameras draw normally.
            GL.wireframe = true;
        }
    }

    private void OnPostRender() {
        if (wireframeMode) {
            GL.wireframe = false;
        }
    }
}
