using UnityEngine;

/// <summary>
/// Sets forwardSpeed in Awake, before WallRidingEnemy.Start reads it, so this enemy only rolls
/// sideways.
/// </summary>
public class SideRoller : WallRidingEnemy {
    private void Awake() {
        forwardSpeed = 0;
    }

    // Update is called once per frame
    void Update() {
    }
}
