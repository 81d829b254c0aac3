/*
 * Clamps health between zero and maxHealth and sets IsDead once health reaches zero; after that
 * only Respawn can clear it.
 */
using UnityEngine;

public class Health : MonoBehaviour {
    public float maxHealth;

    private float currentHealth;

    public float CurrentHealth {
        get { return currentHealth; }
        set {
            if (IsDead) {
                // We can't raise health after death
                return;
            }

            if (value > maxHealth) {
                currentHealth = maxHealth;
            } else if (value < 0) {
                currentHealth = 0;
            } else {
                currentHealth = value;
            }

            if (currentHealth <= 0) {
                IsDead = true;
            }
        }
    }

    public bool IsDead { get; protected set; }

    // Use this for initialization
    private void Start() {
        CurrentHealth = maxHealth;
    }

    public void Respawn() {
        // Writes the field directly because the property setter ignores every write while dead.
        currentHealth = maxHealth;
        IsDead = false;
    }
}
