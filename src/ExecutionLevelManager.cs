/*
 * Timed level where progress counts kills, optionally only of listed enemy types. Each counted
 * kill raises the player's speed by one, up to maxSpeed.
 */
using System;

internal class ExecutionLevelManager : LevelManager {    
    public Enemy[] enemyTypesToKill;

    protected override void InitLevel() {
        timeLimit = true;
        disabledEating = false;
        disabledShooting = false;
        enemyManager.respawnEnemies = true;
    }

    protected override void UpdateLevel() {
    }

    public override void RegisterKill(Enemy enemy) {
        if (enemy && enemyTypesToKill.Length > 0) {
            foreach (Enemy enemyType in enemyTypesToKill) {
                // Needs an exact runtime type match, so a subclass of a listed type does not
                // count.
                if (Equals(enemyType.GetType(), enemy.GetType())) {
                    progress++;

                    player.motor.ForwardSpeed = Math.Min(player.motor.ForwardSpeed + 1f, player.maxSpeed);

                    break;
                }
            }
        } else {
            progress++;

            player.motor.ForwardSpeed = Math.Min(player.motor.ForwardSpeed + 1f, player.maxSpeed);
        }
    }

    public override void RegisterPlayerHit() {
        player.motor.ForwardSpeed = Math.Max(player.motor.ForwardSpeed - 3f, player.startingSpeed);
        // Unlike the base version, progress is not floored at zero here.
        progress -= 3;
    }
}
