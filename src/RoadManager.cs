/*
 * Keeps roadCount road tiles laid end to end along this object's forward axis. Spawnz holds the
 * distance of the next tile and grows by roadLength on each spawn. Each time a new tile is added,
 * the oldest tile is destroyed.
 */
using System.Collections.Generic;
using UnityEngine;

public class RoadManager : MonoBehaviour
{
    public GameObject[] RoadPrefab;

    public float roadLength = 30.0f;

    public int roadCount = 5;

    public float Spawnz;

    public Transform PlayerTransform;
    private List<GameObject> activeRoads = new List<GameObject>();

    // Start is called before the first frame update
    void Start()
    {
        for (int i = 0; i < roadCount; i++)
        {
            if (i == 0)
            {
                // The first tile is always prefab 0; later tiles are random.
                SpawnTile(0);
            }
            else
                SpawnTile(Random.Range(0, RoadPrefab.Length));

        }
    }

    // Update is called once per frame
    void Update()
    {
        // With 5 tiles of length 30 and Spawnz starting at 0, Spawnz is 150 after Start. The first
        // swap happens once the player passes z 35, and the next once it passes 65.
        if (PlayerTransform.position.z - 35 > Spawnz - (roadCount * roadLength))
        {
            SpawnTile(Random.Range(0, RoadPrefab.Length));
            DeleteTile();
        }
    }

    public void SpawnTile(int roadindex)
    {
        GameObject Road = Instantiate(RoadPrefab[roadindex], transform.forward * Spawnz, transform.rotation);
        activeRoads.Add(Road);
        Spawnz += roadLength;

    }

    private void DeleteTile()
    {
        // Tiles are appended in spawn order, so index 0 is the oldest.
        Destroy(activeRoads[0]);
        activeRoads.RemoveAt(0);

    }
}
