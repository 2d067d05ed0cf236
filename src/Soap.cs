/*
 * Spins a collectible; when the player touches it, the soap is counted, the shared level may
 * switch, and the object destroys itself. Each level's array lists the other three levels, so a
 * switch never picks the current one.
 */
using UnityEngine;

public class Soap : MonoBehaviour
{
    private int[] level1 = { 2, 3, 4 };
    private int[] level2 = { 1, 3, 4 };
    private int[] level3 = { 1, 2, 4 };
    private int[] level4 = { 1, 2, 3 };

    private void Update()
    {
        transform.Rotate(0, 60 * Time.deltaTime, 0);
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            PlayerManager.soapCount++;

            // Level 4 ends on every 5th soap and is checked first, so a count of 50 in level 4
            // takes this branch; other levels change on every 50th. E.g. the 100th soap in level 2
            // picks from 1, 3 and 4.
            if (PlayerManager.soapCount % 5 == 0 && PlayerManager.level == 4)
            {
                // Obstacles resume 5 units past the end of the tiles spawned so far.
                ObstacleManager.zOffset = TileManager.zOffset+5;
                PlayerManager.level = level4[Random.Range(0, level4.Length)];
                ObstacleManager.isLevelStarting = true;
                PlayerManager.isLevelWarningShowing = true;
            }
            else if (PlayerManager.soapCount % 50 == 0)
            {
                if (PlayerManager.level==1)
                {
                    PlayerManager.level = level1[Random.Range(0, level1.Length)];
                }
                else if (PlayerManager.level==2)
                {
                    PlayerManager.level = level2[Random.Range(0, level2.Length)];
                }
                else if (PlayerManager.level == 3)
                {
                    PlayerManager.level = level3[Random.Range(0, level3.Length)];
                }
                
                ObstacleManager.isLevelStarting = true;
                PlayerManager.isLevelWarningShowing = true;
            }

            Destroy(this.gameObject);
        }
    }

}
