/*
 * Drives a wall-riding enemy through a loop of two timed states. It idles, then slides sideways in
 * a random direction, then idles again. Each change of state picks a new random duration and eases
 * the motor's HorizontalSpeed to the new value over 0.2 seconds instead of setting it at once.
 */
using Holoville.HOTween;
using UnityEngine;

public class BasicEnemy : WallRidingEnemy {
    private enum State {
        Idle,
        MovingSideways
    }

    private State currentState;

    private float stateTimer;

    public float minSidewaysTime = 5;
    public float maxSidewaysTime = 10;

    public float minIdleTime = 0.2f;
    public float maxIdleTime = 3;

    protected override void Start() {
        base.Start();

        // stateTimer starts at zero, so the first Update already ends Idle and starts a sideways
        // move.
        currentState = State.Idle;
    }

    private void Update() {
        stateTimer -= Time.deltaTime;

        switch (currentState) {
            case State.Idle:
                if (stateTimer <= 0) {
                    // State logic
                    currentState = State.MovingSideways;

                    stateTimer = Random.Range(minSidewaysTime, maxSidewaysTime);

                    // Movement logic
                    float horizontalSpeed = Random.value < 0.5f ? sideSpeed : -sideSpeed;

                    HOTween.To(
                        motor,
                        0.2f,
                        "HorizontalSpeed",
                        horizontalSpeed);
                }
                break;
            case State.MovingSideways:
                if (stateTimer <= 0) {
                    // State logic
                    currentState = State.Idle;

                    stateTimer = Random.Range(minIdleTime, maxIdleTime);

                    // Movement logic
                    HOTween.To(
                        motor,
                        0.2f,
                        "HorizontalSpeed",
                        0);
                }
                break;
        }
    }
}
