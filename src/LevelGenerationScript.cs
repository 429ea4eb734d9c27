/*
 * Builds an endless level by placing tile prefabs end to end along x, levelSize apart, starting at
 * startSpawnPosition. Start places tile 0 and then one random tile. Update adds another random
 * tile whenever the camera nears the end of the placed tiles.
 */
using System;
using UnityEngine;

public class LevelGenerationScript : MonoBehaviour
{

    public GameObject[] tiles;
    public int spawnYPos;
    public float startSpawnPosition = -10;
    public float levelSize = 40;
    private int randomChoice;
    private float lastPosition;
    private float currentTilePosition;
    private bool canSpawn = true;
    private GameObject cam;

    // Use this for initialization
    void Start()
    {
        lastPosition = startSpawnPosition;
        currentTilePosition = startSpawnPosition + levelSize;

        cam = GameObject.Find("Main Camera");

        SpawnTerrain(0);

        randomChoice = UnityEngine.Random.Range(0, tiles.Length);
        SpawnTerrain(randomChoice);

    }

    // Update is called once per frame
    void Update()
    {
        if (canSpawn == true && tiles.Length > 0) {

            // With the defaults (-10 start, size 40), the first trigger is at x = 30 - 16 = 14,
            // then 54, 94 and so on.
            if (cam.transform.position.x >= currentTilePosition-16)
            {
                canSpawn = false;
                randomChoice = UnityEngine.Random.Range(0, tiles.Length);
                SpawnTerrain(randomChoice);

                currentTilePosition += levelSize;
            }

        }
    }

    void SpawnTerrain(int rand)
    {
        // Tiles land at -10, 30, 70 and so on with the defaults, each at the fixed spawnYPos
        // height.
        GameObject.Instantiate(tiles[rand], new Vector3(lastPosition, spawnYPos, 0), Quaternion.Euler(0, 0, 0));

        lastPosition += levelSize;

        canSpawn = true;
    }
}
