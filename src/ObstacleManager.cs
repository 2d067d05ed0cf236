/*
 * Places obstacle prefabs one after another along the z axis for levels 1, 2 and 3, keeping each
 * level's obstacles in their own list in spawn order. The static zOffset is the z of the next
 * obstacle and is shared with Soap, which moves it when leaving level 4. Each frame the oldest
 * five are recycled once the player nears zOffset, a fresh batch is spawned when Soap raises
 * isLevelStarting, and lists for levels other than the current one lose one obstacle per frame.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObstacleManager : MonoBehaviour
{
    public GameObject[] obstaclesLevel1;
    public GameObject[] obstaclesLevel2;
    public GameObject[] obstaclesLevel3;
    public float obstacleLengthMin = 4f;
    public float obstacleLengthMax = 10f;
    public int numberOfObstacles = 10;
    public static float zOffset = 10;
    List<GameObject> activeObstaclesLevel1 = new List<GameObject>();
    List<GameObject> activeObstaclesLevel2 = new List<GameObject>();
    List<GameObject> activeObstaclesLevel3 = new List<GameObject>();

    private float latestLength;
    public Transform m_playerTransform;
    public static bool isLevelStarting;


    void Start()
    {
        // Statics keep their values across scene loads, so Start resets them before spawning the
        // first level-1 batch.
        zOffset = 10f;
        isLevelStarting = false;

        for (int i = 0; i < numberOfObstacles; i++)
        {
            SpawnObstacleLevel1(Random.Range(0, obstaclesLevel1.Length));
        }
    }

    // Update is called once per frame
    void Update()
    {
        DeleteSpawnObstacles();

        if (isLevelStarting)
        {
            StartNewLevel();
        }

        DeletingObstacles();
    }

    public void SpawnObstacleLevel1(int obstacleIndex)
    {
        // A previous gap shorter than 5 in front of an obstacle with index under 6 adds 6 units of
        // room; latestLength is 0 before the first spawn, so a first pick under 6 also gets it.
        if (latestLength < 5 && obstacleIndex < 6)
        {
            zOffset += 6;
        }

        // Each obstacle is placed at x 0, two units above its prefab's height.
        GameObject go = Instantiate(obstaclesLevel1[obstacleIndex], new Vector3(0, obstaclesLevel1[obstacleIndex].transform.position.y + 2, zOffset), obstaclesLevel1[obstacleIndex].transform.rotation);
        activeObstaclesLevel1.Add(go);


        // The gap after this obstacle is a random float between obstacleLengthMin and
        // obstacleLengthMax, 4 to 10 by default.
        latestLength = Random.Range(obstacleLengthMin, obstacleLengthMax);

        zOffset += latestLength;

        if (obstacleIndex < 6)
        {
            zOffset += 2;
        }
    }

    public void SpawnObstacleLevel2(int obstacleIndex)
    {
        GameObject go = Instantiate(obstaclesLevel2[obstacleIndex], new Vector3(0, obstaclesLevel2[obstacleIndex].transform.position.y + 2, zOffset), obstaclesLevel2[obstacleIndex].transform.rotation);
        activeObstaclesLevel2.Add(go);


        // Level 2 uses a fixed 10-unit gap, or 13 after index 6.
        zOffset += 10;

        if (obstacleIndex == 6)
        {
            zOffset += 3;
        }
    }

    public void SpawnObstacleLevel3(int obstacleIndex)
    {
        // Indices 3 and 4 get an extra 2.5 to 5 units in front of them.
        if (obstacleIndex == 4 || obstacleIndex == 3)
        {
            zOffset += Random.Range(2.5f, 5f);
        }

        GameObject go = Instantiate(obstaclesLevel3[obstacleIndex], new Vector3(0, obstaclesLevel3[obstacleIndex].transform.position.y + 2, zOffset), obstaclesLevel3[obstacleIndex].transform.rotation);
        activeObstaclesLevel3.Add(go);

        latestLength = Random.Range(6, obstacleLengthMax);

        zOffset += latestLength;
    }

    private void DeleteObstacleLevel1()
    {
        // Index 0 is the oldest, since spawns append; the list must not be empty here.
        Destroy(activeObstaclesLevel1[0]);
        activeObstaclesLevel1.RemoveAt(0);
    }

    private void DeleteObstacleLevel2()
    {
        Destroy(activeObstaclesLevel2[0]);
        activeObstaclesLevel2.RemoveAt(0);
    }

    private void DeleteObstacleLevel3()
    {
        Destroy(activeObstaclesLevel3[0]);
        activeObstaclesLevel3.RemoveAt(0);
    }

    private void StartNewLevel()
    {
        if (PlayerManager.level == 1)
        {
            for (int i = 0; i < numberOfObstacles; i++)
            {
                SpawnObstacleLevel1(Random.Range(0, obstaclesLevel1.Length));
            }
        }
        else if (PlayerManager.level == 2)
        {
            for (int i = 0; i < numberOfObstacles; i++)
            {
                SpawnObstacleLevel2(Random.Range(0, obstaclesLevel2.Length));
            }
        }
        else if (PlayerManager.level == 3)
        {
            for (int i = 0; i < numberOfObstacles; i++)
            {
                SpawnObstacleLevel3(Random.Range(0, obstaclesLevel3.Length));
            }
        }

        // Cleared after one batch so the new level is spawned only once; level 4 spawns nothing
        // here.
        isLevelStarting = false;        
    }

    private void DeletingObstacles()
    {
        // Removes one obstacle per frame from each list that is not the current level's, so after
        // a level change the old lists empty over several frames; in level 4 all three empty.
        if (!(PlayerManager.level == 1))
        {
            if (activeObstaclesLevel1.Count > 0)
            {
                DeleteObstacleLevel1();
            }
        }

        if (!(PlayerManager.level == 2))
        {
            if (activeObstaclesLevel2.Count > 0)
            {
                DeleteObstacleLevel2();
            }
        }

        if (!(PlayerManager.level == 3))
        {
            if (activeObstaclesLevel3.Count > 0)
            {
                DeleteObstacleLevel3();
            }
        }
    }

    private void DeleteSpawnObstacles()
    {
        // With 10 obstacles and a minimum length of 4, this fires once the player's z passes
        // zOffset minus 30; e.g. zOffset 100 fires past z 70. Spawning five and deleting five
        // keeps the current list's size unchanged.
        if (m_playerTransform.position.z-10 > zOffset - numberOfObstacles * obstacleLengthMin)
        {
            if (PlayerManager.level == 1)
            {
                for (int i = 0; i < 5; i++)
                {
                    SpawnObstacleLevel1(Random.Range(0, obstaclesLevel1.Length));
                    DeleteObstacleLevel1();
                }
            }
            else if (PlayerManager.level == 2)
            {
                for (int i = 0; i < 5; i++)
                {
                    SpawnObstacleLevel2(Random.Range(0, obstaclesLevel2.Length));
                    DeleteObstacleLevel2();
                }
            }
            else if (PlayerManager.level == 3)
            {
                for (int i = 0; i < 5; i++)
                {
                    SpawnObstacleLevel3(Random.Range(0, obstaclesLevel3.Length));
                    DeleteObstacleLevel3();
                }
            }  
        }
    }
}
