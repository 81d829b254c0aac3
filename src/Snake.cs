/*
 * Swings HorizontalSpeed between its start value and its negative in 0.5 s legs, forever.
 */
using Holoville.HOTween;
using UnityEngine;

public class Snake : WallRidingEnemy {
    protected override void Start() {
        base.Start();

        HOTween.To(
            motor,
            0.5f,
            new TweenParms()
                .Prop("HorizontalSpeed", -motor.HorizontalSpeed)
                .Loops(-1, LoopType.YoyoInverse));
    }
}
