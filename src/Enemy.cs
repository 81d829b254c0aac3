/*
 * Base for every enemy. Start finds a renderer, prepares a paused fade tween for damage that
 * doesn't kill, and pairs droppable items with their chances. At zero health, Damage disables the
 * collider, rolls drops, reports the kill to the level manager and hands off to the subclass's
 * OnDeath, which later calls DestroySelfCallback so the enemy is recycled.
 */
using System.Collections.Generic;
using Holoville.HOTween;
using UnityEngine;

[RequireComponent(typeof(Health))]
public abstract class Enemy : MonoBehaviour {
    public int points = 10;

    public Health health;
    public Renderer Renderer { get; private set; }

    public Collectable[] droppableItems;
    public float[] dropChances;

    public Dictionary<Collectable, float> drops;

    public int specialWeapon;

    private Sequence flashRed;
    private Color colorTo;

    private bool flashing;
    private Tweener flashTween;

    // Use this for initialization
    protected virtual void Start() {
        drops = new Dictionary<Collectable, float>();
        gameObject.layer = LayerMask.NameToLayer("Enemy");

        health = GetComponent<Health>();

        // Renderer lookup order is the object's own renderer, then a child MeshRenderer, then a
        // child SkinnedMeshRenderer.
        if (renderer) {
            colorTo = renderer.material.color;
            Renderer = renderer;
        } else {
            Renderer = gameObject.GetComponentInChildren<MeshRenderer>();

            if (Renderer) {
                colorTo = Renderer.material.color;
            } else {
                Renderer = gameObject.GetComponentInChildren<SkinnedMeshRenderer>();

                if (Renderer) {
                    colorTo = Renderer.material.color;
                }
            }
        }

        colorTo.a = 0.25f;
        // Fades to 25% alpha and back in two 0.05 s yoyo legs. It is kept paused and not
        // auto-killed so Play can reuse it on every hit.
        flashTween = HOTween.To(
            Renderer.material,
            0.05f,
            new TweenParms()
                .Prop("color", colorTo)
                .Loops(2, LoopType.Yoyo)
                .OnComplete(DoneFlashing)
                .Pause()
                .AutoKill(false));

        // Pairs the two arrays by index up to the shorter length; a prefab listed twice makes
        // Dictionary.Add throw.
        for (int i = 0; i < Mathf.Min(droppableItems.Length, dropChances.Length); i++) {
            drops.Add(droppableItems[i], dropChances[i]);
        }
    }

    private void DoneFlashing() {
        flashing = false;
        flashTween.Rewind();
    }

    public void Damage(float damage) {
        if (health.IsDead) {
            return;
        }

        health.CurrentHealth -= damage;

        if (health.CurrentHealth <= 0) {
            collider.enabled = false;

            DropItems();
            Kill();
        } else {
            if (!flashing) {
                flashing = true;
                flashTween.Play();
            }
        }
    }

    protected void DropItems() {
        foreach (KeyValuePair<Collectable, float> drop in drops) {
            // Each entry rolls on its own, so an enemy may drop several items or none; a chance of
            // 0.3 passes about 30% of the time.
            if (Random.value < drop.Value) {
                var item = Instantiate(
                    drop.Key,
                    transform.position,
                    transform.rotation) as Collectable;

                item.motor.ForwardSpeed = GameManager.Level.player.motor.ForwardSpeed;

                // The duration equals the starting speed in seconds, so at speed 20 the item slows
                // to rest over 20 s.
                HOTween.To(
                    item.motor,
                    item.motor.ForwardSpeed,
                    "ForwardSpeed",
                    0);
            }
        }
    }

    protected abstract void OnDeath();

    protected void Kill() {
        // Only tweens whose target is this component are killed; tweens targeting the motor,
        // transform or material keep running.
        List<Tweener> tweeners = HOTween.GetTweenersByTarget(this, false);

        foreach (Tweener tweener in tweeners) {
            tweener.Kill();
        }

        GameManager.Level.RegisterKill(this);

        OnDeath();
    }

    protected void DestroySelfCallback() {
        GameManager.Level.RecycleEnemy(this);
    }

    public abstract void Respawn();
}
