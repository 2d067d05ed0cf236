/*
 * Lays ground tiles end to end along z, placing each at the static zOffset and advancing it by the
 * tile length, and deletes the oldest tiles as the player moves on. The current
 * PlayerManager.level picks the tile set; level 4 uses shorter 10-unit tiles at random heights.
 * Soap also reads zOffset to place obstacles after leaving level 4.
 */
using System.Collections.Generic;
using UnityEngine;

public class TileManager : MonoBehaviour
{
    public GameObject[] m_tileLevel1;
    public GameObject[] m_tileLevel1a;
    public GameObject[] m_tileLevel2;
    public GameObject[] m_tileLevel3;
    public GameObject[] m_tileLevel4;
    public float tileLength = 49.99f;
    public int numberOfTiles = 2;

    // for level 4
    public float tileLength2 = 10;
    public int numberOfTiles2 = 4;

    List<GameObject> activeTiles = new List<GameObject>();

    public static float zOffset;
    private float lastTileLength;

    public Transform m_playerTransform;

    void Start()
    {
        // Reset because statics survive scene reloads; with two 49.99 tiles, Start leaves zOffset
        // at 99.98.
        zOffset = 0f;

        for (int i = 0; i < numberOfTiles; i++)
        {
           SpawnTile(Random.Range(0, m_tileLevel1.Length), m_tileLevel1);
        }
    }

    void Update()
    {        
        SpawnDeleteTiles();
    }

    public void SpawnTile(int tileIndex, GameObject [] tileArray)
    {
        GameObject go;

        if (PlayerManager.level<4)
        {
            go = Instantiate(tileArray[tileIndex], new Vector3(0, 0, zOffset), transform.rotation);
            // Recorded so the spawn check uses the length of the most recent tile, e.g. 49.99 on
            // the first check after entering level 4.
            lastTileLength = tileLength;
            zOffset += tileLength;
        }
        else
        {
            // Level-4 tiles are raised by a random 0.5 to 3.5 units.
            float yPos = Random.Range(0.5f, 3.5f);
            go = Instantiate(tileArray[tileIndex], new Vector3(0, yPos, zOffset), transform.rotation);
            lastTileLength = tileLength2;
            zOffset += tileLength2;
        }

        activeTiles.Add(go);

    }

    private void DeleteTile()
    {
        // Index 0 is the oldest tile, since spawns append.
        Destroy(activeTiles[0]);
        activeTiles.RemoveAt(0);
    }

    private void SpawnDeleteTiles()
    {
        // For example, with 49.99 unit tiles and 2 tiles, the next spawn comes once the player is
        // more than 49.99 units past the start of the last tile. Level 4 keeps numberOfTiles2.
        int tileCount = PlayerManager.level == 4 ? numberOfTiles2 : numberOfTiles;
        if (m_playerTransform.position.z - (lastTileLength) > zOffset - (tileCount * lastTileLength))
        {
            if (PlayerManager.level == 4)
            {
                SpawnTile(Random.Range(0, m_tileLevel4.Length), m_tileLevel4);
            }            
            else if (PlayerManager.level == 3)
            {
                SpawnTile(Random.Range(0, m_tileLevel3.Length), m_tileLevel3);
                
            }
            else if (PlayerManager.level == 2)
            {
                SpawnTile(Random.Range(0, m_tileLevel2.Length), m_tileLevel2);
            }
            else
            {
                // Level 1 switches sets every 25 soaps: counts 0 to 24 of each 50 use m_tileLevel1
                // and 25 to 49 use m_tileLevel1a, so 30 soaps picks the second set.
                if (PlayerManager.soapCount % 50 < 25)
                {
                    SpawnTile(Random.Range(0, m_tileLevel1.Length), m_tileLevel1);
                }
                else
                {
                    SpawnTile(Random.Range(0, m_tileLevel1a.Length), m_tileLevel1a);
                }
            }

            // The oldest tiles are deleted until the level's count is left, so the number of
            // active tiles stays at numberOfTiles, or numberOfTiles2 in level 4.
            while (activeTiles.Count > tileCount)
            {
                DeleteTile();
            }
        }
    }
}
