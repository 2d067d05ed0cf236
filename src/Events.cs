/*
 * Drives the game UI each frame: shows the shared score, cut down to a whole number, and the soap
 * count from PlayerManager's static fields, and swaps the controls hint for the current level. Its
 * public methods reload the game scene, quit the application, or set the shared playing flag that
 * PlayerManager and the player controller read.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class Events : MonoBehaviour
{
    public Text m_scoreText;
    public Text m_soapScoreText;
    public Text m_controlsText;

    /// <summary>
    /// Loads the game scene
    /// </summary>
    public void PlayAgain()
    {
        SceneManager.LoadScene("EndlessTraveller");
    }

    /// <summary>
    /// Quits the game
    /// </summary>
    public void QuitGame()
    {
        Application.Quit();
    }

    public void StartPlaying()
    {
        PlayerManager.isPlaying = true;
    }

    protected virtual void Update()
    {
        // Update the displayed score and soap count
        m_scoreText.text = "Score: " + (int)PlayerManager.score;
        m_soapScoreText.text = "Soap: " + PlayerManager.soapCount;

        // Only levels 1 to 4 set a hint; any other level keeps the last text shown.
        if (PlayerManager.level == 1)
        {
            m_controlsText.text = "Swipe Up to Jump and Swipe Down to instantly land on the ground.";
        }
        
        if (PlayerManager.level == 2)
        {
            m_controlsText.text = "Swipe Up, Down, Left and Right to move.";
        }

        if (PlayerManager.level == 3)
        {
            m_controlsText.text = "Tap & Hold to float.";
        }

        if (PlayerManager.level == 4)
        {
            m_controlsText.text = "Tap continuously to jump.";
        }
    }
}
