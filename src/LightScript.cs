/*
 * Turns the light smoothly toward a fixed angle chosen by the current level, covering a fraction
 * of the remaining rotation each frame.
 */
using UnityEngine;

public class LightScript : MonoBehaviour
{
    private Quaternion targetRotation;

    void Start()
    {

    }

    
    private void Update()
    {
        // Only levels 1 and 2 set a target; other levels keep the last one.
        if (PlayerManager.level == 1)
        {
            targetRotation = Quaternion.Euler(60, -60, 0);
        }
        else if (PlayerManager.level == 2)
        {
            targetRotation = Quaternion.Euler(45, -145, 0);
        }

        transform.rotation = Quaternion.Lerp(transform.rotation, targetRotation, 2 * Time.deltaTime);
    }
}
