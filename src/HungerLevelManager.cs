/*
 * Timed level where progress counts eaten enemies, optionally only of listed types. Each counted
 * meal adds 5 speed up to maxSpeed, and each hit costs 5 speed, down to no lower than
 * startingSpeed.
 */
using System;

internal class HungerLevelManager : LevelManager {    
    public Enemy[] enemyTypesToEat;
    
    protected override void InitLevel() {
        timeLimit = true;
        disabledEating = false;
        enemyManager.respawnEnemies = true;
    }
    
    public override void RegisterEaten(Enemy enemy) {
        if (enemy && enemyTypesToEat.Length > 0) {
            foreach (Enemy enemyType in enemyTypesToEat) {
                // Needs an exact runtime type match, so subclasses of a listed type do not count.
                if (Equals(enemyType.GetType(), enemy.GetType())) {
                    progress++;

                    player.motor.ForwardSpeed = Math.Min(player.motor.ForwardSpeed + 5f, player.maxSpeed);

                    break;
                }
            }
        } else {
            progress++;

            player.motor.ForwardSpeed = Math.Min(player.motor.ForwardSpeed + 5f, player.maxSpeed);
        }
    }

    /// <summary>
    /// Overrides the base penalty, so hits here leave progress unchanged.
    /// </summary>
    public override void RegisterPlayerHit() {
        player.motor.ForwardSpeed = Math.Max(player.motor.ForwardSpeed - 5f, player.startingSpeed);
    }
}
