/*
 * Level mode where progress comes from picking up collectables scattered along the spline. Each
 * pickup also speeds the player up, and on untimed levels a hit kills the player.
 */
using System.Collections.Generic;
using UnityEngine;

internal class CollectionLevelManager : LevelManager {
    public Collectable collectablePrefab;
    public int spawnCount;

    private List<Collectable> collectables;
    
    protected override void InitLevel() {
        collectables = new List<Collectable>();

        if (spawnCount > 0 && collectablePrefab) {
            for (int i = 0; i < spawnCount; i++) {
                Spline spline = GameManager.Level.spline;
                // Picks a random point anywhere along the spline, and the next line adds up to one
                // unit of random offset.
                Vector3 collectableSpawnPoint = spline.GetPositionOnSpline(Random.value);

                collectableSpawnPoint += Random.insideUnitSphere;

                var newCollectable = Instantiate(
                    collectablePrefab,
                    collectableSpawnPoint,
                    Quaternion.identity) as Collectable;

                collectables.Add(newCollectable);
                
                newCollectable.transform.parent = transform;

                newCollectable.motor.ForwardSpeed = -10f;
            }
        }
    }

    public override void RegisterPickup(Collectable collectable) {
        progress++;

        // Speed rises by one per pickup but never goes past maxSpeed.
        player.motor.ForwardSpeed = Mathf.Min(player.motor.ForwardSpeed + 1f, player.maxSpeed);
    }

    public override void RegisterPlayerHit() {
        // Without a time limit, time counts up from zero, so hits in the first two seconds are
        // ignored.
        if(!timeLimit && time > 2) {
            player.Kill();
        }
    }
}
