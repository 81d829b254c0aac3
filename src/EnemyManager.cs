/*
 * Spawns each enemy prefab a set number of times at random spots along the spline. When an enemy
 * is recycled, it is deactivated and, if respawning is on, brought back behind the player after a
 * delay.
 */
using System.Collections;
using System.Collections.Generic;
using SplineUtilities;
using UnityEngine;

public class EnemyManager : MonoBehaviour {
    public Enemy[] enemyPrefabs;
    public int[] spawnCounts;

    public float respawnTime = 5;

    public bool respawnEnemies;

    public int EnemyCount { get; set; }

    private Dictionary<Enemy, float> enemySpawns;
    private List<Enemy> enemies;

    private void Start() {
        enemies = new List<Enemy>();

        for (int i = 0; i < enemyPrefabs.Length; i++) {
            // spawnCounts is read with the same index, so it must be at least as long as
            // enemyPrefabs.
            for (int j = 0; j < spawnCounts[i]; j++) {
                Spline spline = GameManager.Level.spline;
                Vector3 enemySpawnPoint = spline.GetPositionOnSpline(Random.value);

                enemySpawnPoint += Random.insideUnitSphere;

                var newEnemy = Instantiate(
                    enemyPrefabs[i],
                    enemySpawnPoint,
                    Quaternion.identity) as Enemy;

                enemies.Add(newEnemy);

                newEnemy.transform.parent = transform;
            }
        }
    }

    protected IEnumerator Respawn(Enemy enemy) {
        yield return new WaitForSeconds(respawnTime);

        // Places the enemy 0.05 of the spline's parameter range behind the player, wrapped into
        // 0..1; a player at 0.02 gives 0.97.
        float respawnTimeParam = SplineUtils.WrapValue(
            GameManager.Level.player.motor.TimeParam - 0.05f,
            0,
            1,
            WrapMode.Loop);

        enemy.transform.position = GameManager.Level.spline.GetPositionOnSpline(respawnTimeParam)
                                   + Random.insideUnitSphere;

        enemy.gameObject.SetActive(true);

        enemy.Respawn();
    }

    public void Recycle(Enemy enemy) {
        enemy.gameObject.SetActive(false);

        if(respawnEnemies) {
            // The coroutine runs on this manager because the enemy's own object has just been
            // deactivated.
            StartCoroutine(Respawn(enemy));
        }
    }
}
