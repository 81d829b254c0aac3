/*
 * Enemy driven by a WallRiderMotor. Start sets its forward speed to the negative of forwardSpeed,
 * so forwardSpeed 10 gives -10. On death it spins and shrinks over one second, then asks to be
 * recycled; Respawn restores the motor, appearance, collider and health.
 */
using Holoville.HOTween;
using UnityEngine;

[RequireComponent(typeof (WallRiderMotor))]
public class WallRidingEnemy : Enemy {
    protected WallRiderMotor motor;

    public float forwardSpeed = 10;
    public float sideSpeed = 10;

    private Color deathColor;

    protected override void Start() {
        base.Start();

        motor = GetComponent<WallRiderMotor>();

        this.motor.ForwardSpeed = -forwardSpeed;
        motor.HorizontalSpeed = sideSpeed;

        deathColor = Renderer.material.color;
        deathColor.a = 0;
    }

    protected override void OnDeath() {
        this.motor.ForwardSpeed = GameManager.Level.player.motor.ForwardSpeed + 10.0f;
        motor.HorizontalSpeed = 0;

        HOTween.To(
            motor,
            1,
            new TweenParms().Prop("hoverHeight", 2).Prop("rotationOffset", Vector3.right*720, true));

        HOTween.To(
            transform,
            1,
            new TweenParms().Prop("localScale", Vector3.zero).OnComplete(DestroySelfCallback));
    }

    public override void Respawn() {
        this.motor.ForwardSpeed = -forwardSpeed;
        motor.HorizontalSpeed = sideSpeed;

        motor.hoverHeight = 1;

        Color resetColor = Renderer.material.color;
        resetColor.a = 1;
        Renderer.material.color = resetColor;

        transform.localScale = Vector3.one;

        collider.enabled = true;
        
        motor.Restart();
        health.Respawn();
    }

    public void QuickKill() {
        // Registers the meal first; Kill then also reports it through RegisterKill.
        GameManager.Level.RegisterEaten(this);

        gameObject.SetActive(false);
        Kill();
    }
}
