/*
 * Keeps the game's shared state in static fields that other scripts read and write, and shows or
 * hides UI panels from it each frame. While playing, the score grows by 10 per second, e.g. 35
 * after 3.5 s.
 */
using UnityEngine;


public class PlayerManager : MonoBehaviour
{
    public static bool gameOver;
    public static bool isPlaying;
    public static bool isLevelWarningShowing;

    public GameObject gameOverPanel;
    public GameObject mainMenuPanel;
    public GameObject gameplayUIPanel;
    public GameObject levelsPanel;

    public static int soapCount;
    public static float score;
    public static int level;

    private void Start()
    {
        // Statics keep their values across scene loads such as PlayAgain's reload, so Start resets
        // them.
        gameOver = false;
        isPlaying = false;
        isLevelWarningShowing = false;

        soapCount = 0;
        level = 1;
        score = 0;
    }

    private void Awake()
    {
        level = 1;
    }

    void Update()
    {
        if (gameOver)
        {
            gameOverPanel.SetActive(true);
            isPlaying = false;
        }

        if (isPlaying)
        {
            mainMenuPanel.SetActive(false);
            gameplayUIPanel.SetActive(true);

            score += 10 * Time.deltaTime;
        }

        if (isLevelWarningShowing)
        {
            levelsPanel.SetActive(true);
            // Hides the panel five seconds later; hideChangingLevelsPanel clears the flag, which
            // stops further scheduling.
            Invoke("hideChangingLevelsPanel", 5);
        }
    }

    private void hideChangingLevelsPanel()
    {
        levelsPanel.SetActive(false);
        isLevelWarningShowing = false;
    }
}
