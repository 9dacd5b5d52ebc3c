/*
 * Spawns obstacles ahead of the player and culls far ones. Start finds the "Player"-tagged object
 * and starts a coroutine that places zero to two obstacles at the player's z plus 30 every
 * spawnInterval seconds. Update destroys entries more than 100 units away. Each obstacle also goes
 * into the static spawnedObstacles list, which Coin reads to keep coins off obstacle positions.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Obstacle : MonoBehaviour
{
    public GameObject[] obstaclePrefabs;
    public GameObject[] coinPrefabs;
    public float spawnInterval = 2.0f;
    public float obstacleHeight = 1;
    public string[] coinTags = { "Red", "Green", "Blue" };
    public LayerMask obstacleLayer;
    private Transform playerTransform;
    public float laneWidth = 2f;
    private float destroyDistance = 100f;
    private float fixedZPosition = 30f;
   /// <summary>
   /// Because this list is static, all instances share it and it keeps its entries across scene
   /// loads.
   /// </summary>
   public static List<GameObject> spawnedObstacles = new List<GameObject>();
    // Start is called before the first frame update
    void Start()
    {
        playerTransform = GameObject.FindGameObjectWithTag("Player").transform;
        StartCoroutine(SpawnObstaclesContinuously());
    }

    void Update()
    {
        // Iterating from the end keeps RemoveAt from shifting an unvisited entry past the index.
        for (int i = spawnedObstacles.Count - 1; i >= 0; i--)
        {
            GameObject obstacle = spawnedObstacles[i];
            // Entries destroyed by the player stay as null and are never removed here.
            if (obstacle != null && Vector3.Distance(obstacle.transform.position, playerTransform.position) > destroyDistance)
            {
                spawnedObstacles.RemoveAt(i);
                Destroy(obstacle);
            }
        }
    }

    private IEnumerator SpawnObstaclesContinuously()
    {
        while (true)
        {
            // The upper bound is excluded, so this gives 0, 1 or 2 obstacles per round.
            int numToSpawn = Random.Range(0, 3);

            for (int i = 0; i < numToSpawn; i++)
            {
                // Range(-1, 1) returns -1 or 0, so obstacles only appear at x -laneWidth or 0,
                // never in the right lane.
                int lane = Random.Range(-1, 1);
                SpawnObstacleInLane(lane);
            }

            yield return new WaitForSeconds(spawnInterval);
        }
    }

    private void SpawnObstacleInLane(int lane)
    {
        // No occupancy check is made, so two picks of one lane in a round put two obstacles at the
        // same point.
        Vector3 spawnPosition = GetRandomPositionInLane(lane);
        GameObject obstaclePrefab = obstaclePrefabs[Random.Range(0, obstaclePrefabs.Length)];
        GameObject spawnedObstacle = Instantiate(obstaclePrefab, spawnPosition, Quaternion.identity);
        spawnedObstacles.Add(spawnedObstacle);
    }

    private Vector3 GetRandomPositionInLane(int lane)
    {
        float xPosition = lane * laneWidth;
        return new Vector3(xPosition, obstacleHeight, playerTransform.position.z + fixedZPosition);
    }
}
