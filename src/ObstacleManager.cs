/*
 * Spawns numberOfObstacles copies of the obstacle at random points along the spline, each offset
 * by up to one unit and parented under this object.
 */
using UnityEngine;

public class ObstacleManager : MonoBehaviour {
    public GameObject obstacle;
    public int numberOfObstacles;

    private void Start() {
        Spline spline = GameManager.Level.spline;

        for (int i = 0; i < numberOfObstacles; i++) {
            Vector3 obstacleSpawnPoint = spline.GetPositionOnSpline(Random.value);

            obstacleSpawnPoint += Random.insideUnitSphere;

            var newObstacle = Instantiate(
                obstacle,
                obstacleSpawnPoint,
                Quaternion.identity) as GameObject;

            newObstacle.transform.parent = transform;
        }
    }
}
