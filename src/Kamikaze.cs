/*
 * Steers sideways toward the player's angular position around the spline, but only while the two
 * are close along it.
 */
using UnityEngine;

public class Kamikaze : WallRidingEnemy {
    protected Player player;
    private float visibilityTimeRange;

    public float visibilityRange = 20;

    protected override void Start() {
        base.Start();

        player = FindObjectOfType(typeof (Player)) as Player;
        // Converts a distance into a span of the spline parameter: a range of 20 on a 400-long
        // spline gives 0.05.
        visibilityTimeRange = visibilityRange / GameManager.Level.spline.Length;

        motor.HorizontalSpeed = 0;
    }

    private void Update() {
        // Outside this range the last horizontal speed is kept.
        if (Mathf.Abs(player.motor.TimeParam - motor.TimeParam) < visibilityTimeRange) {
            Vector3 cross = Vector3.Cross(player.motor.RelativeSplineToEntity, motor.RelativeSplineToEntity);
            float angleDifference = Vector3.Angle(player.motor.RelativeSplineToEntity, motor.RelativeSplineToEntity);

            // Within 5 degrees it stops; otherwise the sign of the cross product's z picks the
            // steering direction.
            if (angleDifference > 5) {
                // Positive or negative?
                if (cross.z < 0) {
                    motor.HorizontalSpeed = sideSpeed;
                } else {
                    motor.HorizontalSpeed = -sideSpeed;
                }
            } else {
                motor.HorizontalSpeed = 0;
            }
        }
    }
}
