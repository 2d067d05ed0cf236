using UnityEngine;
using Xunit;

/// <summary>
/// Each test builds the scene with the example's builder and plays it through the example's commands.
/// </summary>
public class GameTests
{
    private static void Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            Example.Command(command);
        }
    }

    [Fact]
    public void PlayStartsTheRun()
    {
        Example.Start();
        Run("wait 1");
        Assert.Equal(0, Example.player.transform.position.z);
        Assert.True(Example.mainMenu.activeSelf);

        Run("click play", "wait 1");
        Assert.False(Example.mainMenu.activeSelf);
        Assert.True(Example.gameplayUI.activeSelf);
        Assert.Equal(10.2, PlayerManager.score, 0.1);
        Assert.Equal(2, Example.controller.characterSpeed, 0.1);

        Run("wait 2");
        Assert.Equal(30.2, PlayerManager.score, 0.1);
        Assert.Equal(4, Example.controller.characterSpeed, 0.05);
        Assert.True(Example.player.transform.position.z > 5);
        Assert.Equal(0, Example.player.transform.position.x, 0.001);
    }
}
