/*
 * Spawns coins in rounds ahead of the player and removes coins that are left far behind. Start
 * finds the object tagged "Player", which must exist. It then starts a coroutine that places zero
 * to four coins at the player's z plus 30 every spawnInterval seconds. A placement is skipped when
 * a coin, or any entry of the static Obstacle.spawnedObstacles list, is within 0.5 units. Update
 * destroys coins more than 100 units from the player.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Coin : MonoBehaviour
{
    public float spawnInterval = 2.0f;
    public GameObject[] coinPrefabs;
    public float coinHeight = 1;
    public LayerMask coinLayer;
    private Transform playerTransform;
    /// <summary>
    /// Coins destroyed elsewhere compare equal to null and stay in this list; both loops skip them.
    /// </summary>
    private List<GameObject> spawnedCoins = new List<GameObject>();
    public string obstacleTag = "obstacle";
    public float laneWidth = 2f;
    private float destroyDistance = 100f;
    private float fixedZPosition = 30f;
   public GameObject PausePanel;

    // Start is called before the first frame update
    void Start()
    {
        playerTransform = GameObject.FindGameObjectWithTag("Player").transform;
        StartCoroutine(SpawnCoinsContinuously());
    }
    void Update()
    {
        // Walking backwards lets RemoveAt run without skipping the entry that slides into index i.
        for (int i = spawnedCoins.Count - 1; i >= 0; i--)
        {
            GameObject coin = spawnedCoins[i];
            if (coin != null && Vector3.Distance(coin.transform.position, playerTransform.position) > destroyDistance)
            {
                spawnedCoins.RemoveAt(i);
                Destroy(coin);
            }
        }
    }
    private IEnumerator SpawnCoinsContinuously()
    {
        while (true)
        {
            
            // Integer Random.Range excludes its upper bound, so this yields 0 to 4.
            int numToSpawn = Random.Range(0, 5);

            for (int i = 0; i < numToSpawn; i++)
            {
                // tag is this spawner's own tag, so one branch holds for its whole life; Range(-1,
                // 1) gives -1 or 0, and Range(-1, 2) gives -1, 0 or 1.
                if (tag == obstacleTag)
                {
                    // In obstacle lanes, spawn within left and middle lanes
                    int lane = Random.Range(-1, 1);
                    SpawnCoinInLane(lane);
                }
                else
                {
                    // In other lanes, spawn in all lanes
                    int lane = Random.Range(-1, 2);
                    SpawnCoinInLane(lane);
                }
            }

            yield return new WaitForSeconds(spawnInterval);
        }
    }

    private void SpawnCoinInLane(int lane)
    {
        Vector3 spawnPosition = GetRandomPositionInLane(lane);
        // All coins in one round share one z, so a second pick of the same lane lands at distance
        // 0 and is dropped; four picks give at most three coins.
        if (!IsCoinInPosition(spawnPosition))
        {
            GameObject coinPrefab = coinPrefabs[Random.Range(0, coinPrefabs.Length)];
            GameObject spawnedCoin = Instantiate(coinPrefab, spawnPosition, Quaternion.identity);
            spawnedCoins.Add(spawnedCoin);
        }
    }

    private bool IsCoinInPosition(Vector3 position)
    {
        foreach (var coin in spawnedCoins)
        {
            if (coin != null && Vector3.Distance(coin.transform.position, position) < 0.5f)
            {
                return true;
            }
        }

        foreach (var obstacle in Obstacle.spawnedObstacles)
        {
            if (obstacle != null && Vector3.Distance(obstacle.transform.position, position) < 0.5f)
            {
                return true;
            }
        }

        return false;
    }

    private Vector3 GetRandomPositionInLane(int lane)
    {
        // With laneWidth 2 the lanes sit at x -2, 0 and 2.
        float xPosition = lane * laneWidth;
        return new Vector3(xPosition, coinHeight, playerTransform.position.z + fixedZPosition);
    }
}
