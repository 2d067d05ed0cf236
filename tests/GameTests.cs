/*
 * Plays the game scene through text commands and checks what the scene shows afterwards. Most
 * tests call Example.Start first, then pass commands through Run to Example.Command and move time
 * on with "wait" commands or direct Engine.Frame calls. Tests also read and write the static
 * fields on PlayerManager, SwipeManager, ObstacleManager and TileManager, so values set there
 * carry through the rest of the test. Helpers read the newest played clip and the body's vertical
 * velocity, turn tagged components into game objects, and wait for tile spawns.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityStandardAssets.Utility;
using Xunit;

/// <summary>
/// Each test builds the scene with the example's builder and plays it through the example's commands
/// and the stand-in's frames.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Sends each command to Example.Command in the order given, so each command sees the state the
    /// earlier ones left. An empty call does nothing.
    /// </summary>
    private static void Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            Example.Command(command);
        }
    }

    /// <summary>
    /// Last() throws if no clip has played yet, so call this only after a command that plays a
    /// sound.
    /// </summary>
    private static string LastClip() => Example.audio.played.Last().name;
    private static float Velocity() => Example.body.velocity.y;

    /// <summary>
    /// Selects each component's gameObject so tests can compare identity and read names and
    /// positions. Tests here treat index 0 as the oldest entry and Last() as the newest.
    /// </summary>
    private static GameObject[] Tagged(string tag) => Example.Tagged(tag).Select(c => c.gameObject).ToArray();

    /// <summary>
    /// Runs frames until a new tile comes ahead, and checks how many tiles are left.
    /// </summary>
    private static GameObject NextTile(int count = 2)
    {
        GameObject newest = Tagged("Untagged").Last();
        // Stops when the newest tile differs from the one remembered, or after 3600 frames. A
        // timeout is not reported here; it shows up in the assertions that follow.
        for (int i = 0; i < 3600 && Tagged("Untagged").Last() == newest; i++)
        {
            Engine.Frame();
        }
        // count is how many untagged tiles are expected right after a spawn. It is 2 by default,
        // and 3 or 4 while level 4 platforms pile up.
        Assert.Equal(count, Tagged("Untagged").Length);
        return Tagged("Untagged").Last();
    }

    [Fact]
    public void PlayStartsTheRun()
    {
        Example.Start();
        // Before play, waiting leaves the player at z 0.
        Run("wait 1");
        Assert.Equal(0, Example.player.transform.position.z);
        Assert.True(Example.mainMenu.activeSelf);

        Run("click play", "wait 1");
        Assert.False(Example.mainMenu.activeSelf);
        Assert.True(Example.gameplayUI.activeSelf);
        Assert.Equal(10.2, PlayerManager.score, 0.1);
        Assert.Equal(2, Example.controller.characterSpeed, 0.1);

        // Score goes from about 10.2 to 30.2 in two seconds and speed from 2 to 4. That is about
        // 10 points and 1 unit of speed per second.
        Run("wait 2");
        Assert.Equal(30.2, PlayerManager.score, 0.1);
        Assert.Equal(4, Example.controller.characterSpeed, 0.05);
        Assert.True(Example.player.transform.position.z > 5);
        Assert.Equal(0, Example.player.transform.position.x, 0.001);
    }

    [Fact]
    public void HudShowsScoreSoapAndEachLevelsHint()
    {
        Example.Start();
        PlayerManager.score = 12.9f;
        PlayerManager.soapCount = 7;
        string[] hints =
        {
            "Swipe Up to Jump and Swipe Down to instantly land on the ground.",
            "Swipe Up, Down, Left and Right to move.",
            "Tap & Hold to float.",
            "Tap continuously to jump."
        };
        // One frame per level is enough for the hint text to follow PlayerManager.level.
        for (int level = 1; level <= 4; level++)
        {
            PlayerManager.level = level;
            Engine.Frame();
            Assert.Equal(hints[level - 1], Example.events.m_controlsText.text);
        }
        // 12.9 shows as "Score: 12", so the score is cut down to a whole number rather than
        // rounded.
        Assert.Equal("Score: 12", Example.events.m_scoreText.text);
        Assert.Equal("Soap: 7", Example.events.m_soapScoreText.text);
    }

    [Fact]
    public void SwipesFromTheMouseAndAFinger()
    {
        Example.Start();
        Run("mouse down 100 100");
        Assert.True(SwipeManager.tap);
        // A 50-pixel upward move already counts as a hold but not yet as a swipe.
        Run("mouse move 100 150");
        Assert.False(SwipeManager.swipeUp);
        Assert.True(SwipeManager.hold);
        // A move 150 up and 30 sideways reads as swipeUp only.
        Run("mouse move 130 250");
        Assert.True(SwipeManager.swipeUp);
        Assert.False(SwipeManager.swipeRight);
        // swipeUp reads false on the next move, so it does not stay set after the move that raised
        // it.
        Run("mouse move 100 400");
        Assert.False(SwipeManager.swipeUp);
        Run("mouse up");
        Assert.False(SwipeManager.hold);

        Run("touch down 300 300");
        Assert.True(SwipeManager.tap);
        // A move 150 left and 20 down reads as swipeLeft.
        Run("touch move 150 280");
        Assert.True(SwipeManager.swipeLeft);
        Run("wait 0.1");
        Assert.True(SwipeManager.hold);
        Run("touch up");
        Assert.False(SwipeManager.hold);
    }

    [Fact]
    public void JumpsFollowTheLevelAndTheGround()
    {
        Example.Start();
        // Before play, landing sets the Land trigger, but space gives no upward velocity.
        Run("land", "press space", "release space");
        Assert.Equal(0, Velocity());
        Assert.Equal(new[] { "Land" }, Example.animator.triggers);

        // In the air, space after play leaves velocity at 0. The animator gets the Jump trigger
        // and Grounded false.
        Run("click play", "air", "press space", "release space");
        Assert.Equal(0, Velocity());
        Assert.Equal(new[] { "Land", "Jump" }, Example.animator.triggers);
        Assert.Equal(false, Example.animator.values["Grounded"]);

        // On the ground in level 1, space gives vertical velocity 4 and plays the jump clip.
        Run("land", "press space", "release space");
        Assert.Equal(4, Velocity());
        Assert.Equal("jump", LastClip());
        Assert.Equal(true, Example.animator.values["Grounded"]);

        // Level 3: space in the air gives 6 and plays jump3. Velocity is still 6 after 0.2 s of
        // holding, and it reads 8 once space is released and 0.5 s have passed.
        PlayerManager.level = 3;
        Run("air", "wait 0.3", "press space");
        Assert.Equal(6, Velocity());
        Assert.Equal("jump3", LastClip());
        Run("wait 0.2");
        Assert.Equal(6, Velocity());
        Run("wait 0.1", "release space", "wait 0.5");
        Assert.Equal(8, Velocity());

        PlayerManager.level = 4;
        // Level 4: two taps 0.3 s apart end with velocity 16 and the jump2 clip.
        Run("press space", "release space", "wait 0.3", "press space", "release space");
        Assert.Equal(16, Velocity());
        Assert.Equal("jump2", LastClip());
    }

    [Fact]
    public void FastDropOnlyInTheAir()
    {
        Example.Start();
        // Pressing s in the air sets velocity to -0.3 and plays the down clip.
        Run("click play", "press s");
        Assert.Equal(-0.3, Velocity(), 0.001);
        Assert.Equal("down", LastClip());

        Run("release s", "land");
        float velocity = Velocity();
        int clips = Example.audio.played.Count;
        // A downward mouse swipe made on the ground changes neither the velocity nor the count of
        // played clips.
        Run("mouse down 0 300", "mouse move 0 100", "mouse up", "air");
        Assert.Equal(velocity, Velocity());
        Assert.Equal(clips, Example.audio.played.Count);
    }

    [Fact]
    public void LanesInLevelTwoOnly()
    {
        Example.Start();
        PlayerManager.level = 2;
        Run("press a", "release a");
        Assert.Equal("sides", LastClip());
        int clips = Example.audio.played.Count;
        // A second press of a at the left edge plays nothing and leaves x at -2.5.
        Run("press a", "release a", "wait 1");
        Assert.Equal(clips, Example.audio.played.Count);
        Assert.Equal(-2.5, Example.player.transform.position.x, 0.01);

        // A rightward swipe plus a press of d moves x from -2.5 to 2.5, so each move shifts x by
        // 2.5.
        Run("mouse down 100 0", "mouse move 300 0", "mouse up", "press d", "release d", "wait 1");
        Assert.Equal(2.5, Example.player.transform.position.x, 0.01);

        PlayerManager.level = 1;
        // Back in level 1, the player returns to x 0 within a second.
        Run("wait 1");
        Assert.Equal(0, Example.player.transform.position.x, 0.01);
    }

    [Fact]
    public void TouchingAnObstacleEndsTheRun()
    {
        Example.Start();
        Run("click play", "wait 1", "hit", "wait 0.5");
        Assert.Equal("dead", LastClip());
        Assert.True(Example.gameOver.activeSelf);
        Assert.False(PlayerManager.isPlaying);
        Assert.Equal(0, Example.controller.characterSpeed);
        // The z read after death must not change over the next second, because speed is 0.
        float z = Example.player.transform.position.z;
        Run("wait 1");
        Assert.Equal(z, Example.player.transform.position.z);
        // The obstacle's normal is not up, so the contact does not ground the player.
        Assert.DoesNotContain("Land", Example.animator.triggers);
        Assert.Equal(false, Example.animator.values["Grounded"]);
    }

    [Fact]
    public void SoapCountsAndSwitchesLevels()
    {
        Example.Start();
        // Counted before the pickup so the test can show that collecting removes one soap object.
        int soaps = Tagged("Soap").Length;
        Run("click play", "soap");
        Assert.Equal(1, PlayerManager.soapCount);
        Assert.Equal("soap", LastClip());
        Assert.Equal(soaps - 1, Tagged("Soap").Length);

        // One more soap takes the count from 49 to 50 and switches the level, showing the warning
        // and playing the level clip.
        PlayerManager.soapCount = 49;
        Run("soap");
        Assert.NotEqual(1, PlayerManager.level);
        Assert.True(Example.levelWarning.activeSelf);
        Assert.Equal("level", LastClip());
        // A pickup during the warning plays soap, not level, and does not end the warning early.
        // The warning clears between 4.8 s and 5 s.
        Run("soap", "wait 4.8");
        Assert.Equal("soap", LastClip());
        Assert.True(Example.levelWarning.activeSelf);
        Run("wait 0.2");
        Assert.False(Example.levelWarning.activeSelf);

        PlayerManager.level = 4;
        // With level 4, the 54th soap keeps the level and the 55th changes it. The first obstacle
        // must then lie 5 to 11 units past TileManager.zOffset.
        PlayerManager.soapCount = 53;
        Run("wait 0.5", "soap");
        Assert.Equal(4, PlayerManager.level);
        Run("soap");
        Assert.NotEqual(4, PlayerManager.level);
        Assert.InRange(Tagged("Obstacle")[0].transform.position.z, TileManager.zOffset + 5, TileManager.zOffset + 11);
    }

    [Fact]
    public void TilesComeAheadFromEachLevelsSet()
    {
        Example.Start();
        // At start there are two Tile 1 clones, at z 0 and 49.99.
        Assert.Equal(new[] { 0, 49.99f }, Tagged("Untagged").Select(t => t.transform.position.z));
        Assert.All(Tagged("Untagged"), t => Assert.Equal("Tile 1(Clone)", t.name));

        PlayerManager.soapCount = 25;
        Run("click play");
        // With 25 soaps the next level 1 tile is Tile 1a. The tile at 49.99 becomes the first, so
        // the tile at 0 is gone.
        Assert.Equal("Tile 1a(Clone)", NextTile().name);
        Assert.Equal(49.99f, Tagged("Untagged")[0].transform.position.z);
        PlayerManager.level = 2;
        Assert.Equal("Tile 2(Clone)", NextTile().name);
        PlayerManager.level = 3;
        Assert.Equal("Tile 3(Clone)", NextTile().name);

        PlayerManager.level = 4;
        // Level 4 adds raised platforms. The tile count grows to 3 and then 4, a platform sits 0.5
        // to 3.5 high, and the next platform is 10 further along z.
        GameObject platform = NextTile(3);
        Assert.Equal("Tile 4(Clone)", platform.name);
        Assert.InRange(platform.transform.position.y, 0.5f, 3.5f);
        Assert.Equal(10, NextTile(4).transform.position.z - platform.transform.position.z, 0.01);
        NextTile(4);
        // The player must stay between the two oldest tiles, both in level 4 and after the count
        // falls back to 2 in level 1.
        Assert.InRange(Example.player.transform.position.z, Tagged("Untagged")[0].transform.position.z, Tagged("Untagged")[1].transform.position.z);

        PlayerManager.level = 1;
        NextTile(2);
        Assert.InRange(Example.player.transform.position.z, Tagged("Untagged")[0].transform.position.z, Tagged("Untagged")[1].transform.position.z);
    }

    [Fact]
    public void ObstaclesRefillAndDrainOnALevelSwitch()
    {
        Example.Start();
        GameObject[] first = Tagged("Obstacle");
        // Ten obstacles exist at start, and the first is at z 10 or more.
        Assert.Equal(10, first.Length);
        Assert.True(first[0].transform.position.z >= 10);

        Run("click play");
        // Runs frames until the first obstacle is replaced, at most 6000. The count must still be
        // 10, with the newest obstacle beyond the old last one.
        for (int i = 0; i < 6000 && Tagged("Obstacle")[0] == first[0]; i++)
        {
            Engine.Frame();
        }
        Assert.Equal(10, Tagged("Obstacle").Length);
        Assert.True(Tagged("Obstacle").Last().transform.position.z > first.Last().transform.position.z);

        PlayerManager.level = 2;
        // With isLevelStarting set in level 2, one frame adds ten level 2 obstacles and removes
        // one level 1 obstacle. Each later frame removes one more.
        ObstacleManager.isLevelStarting = true;
        Engine.Frame();
        Assert.Equal(10, Tagged("Obstacle").Count(o => o.name == "Obstacle 2(Clone)"));
        Assert.Equal(9, Tagged("Obstacle").Count(o => o.name == "Obstacle 1(Clone)"));
        Engine.Frame();
        Assert.Equal(8, Tagged("Obstacle").Count(o => o.name == "Obstacle 1(Clone)"));
    }

    [Fact]
    public void CameraViewFollowsTheLevel()
    {
        Example.Start();
        RotateAroundTarget rotate = Example.follow.GetComponent<RotateAroundTarget>();
        // Level 1 view: rotation 130, offset y 2 and rotation range (30, 360).
        Assert.Equal(130, rotate.currentRotation);
        Assert.Equal(2, Example.follow.offset.y);
        Assert.Equal(new Vector2(30, 360), Example.look.m_RotationRange);

        PlayerManager.level = 2;
        // Level 2 eases the rotation toward 180 and the offset y toward 4, in Follow mode, rather
        // than jumping there.
        Run("wait 0.5");
        Assert.Equal(FollowTarget.FollowMode.Follow, Example.follow.followMode);
        Assert.InRange(rotate.currentRotation, 131, 179);
        Run("wait 2");
        Assert.InRange(rotate.currentRotation, 180, 181.4f);
        Assert.Equal(4, Example.follow.offset.y, 0.02);
        Assert.Equal(55, Example.look.m_RotationRange.x);

        PlayerManager.level = 3;
        // Level 3 switches to LockZ and eases the rotation down toward 90. About 7.5 s brings
        // offset z to 3 and the range to (-10, 270).
        Run("wait 0.5");
        Assert.Equal(FollowTarget.FollowMode.LockZ, Example.follow.followMode);
        Assert.InRange(rotate.currentRotation, 91, 179);
        Run("wait 7");
        Assert.InRange(rotate.currentRotation, 88.6f, 90);
        Assert.Equal(3, Example.follow.offset.z, 0.04);
        Assert.Equal(-10, Example.look.m_RotationRange.x, 0.2);
        Assert.Equal(270, Example.look.m_RotationRange.y, 0.5);

        PlayerManager.level = 1;
        // Returning to level 1 restores the level 1 view within one frame, with no easing.
        Engine.Frame();
        Assert.Equal(130, rotate.currentRotation);
        Assert.Equal(2, Example.follow.offset.y);
    }

    [Fact]
    public void LightEasesTowardEachLevelsAngle()
    {
        Example.Start();
        // For unit quaternions, a dot product near ±1 means the same rotation. Taking the absolute
        // value treats q and -q as equal.
        bool Near(Quaternion target) => Mathf.Abs(Quaternion.Dot(Example.sun.transform.rotation, target)) > 0.9999f;
        Run("wait 4");
        Assert.True(Near(Quaternion.Euler(60, -60, 0)));

        PlayerManager.level = 2;
        Run("wait 0.5");
        Assert.False(Near(Quaternion.Euler(45, -145, 0)));
        Run("wait 4");
        Assert.True(Near(Quaternion.Euler(45, -145, 0)));

        PlayerManager.level = 3;
        // Level 3 keeps the level 2 light angle.
        Run("wait 2");
        Assert.True(Near(Quaternion.Euler(45, -145, 0)));
    }

    [Fact]
    public void PlayAgainRebuildsTheScene()
    {
        Example.Start();
        GameObject player = Example.player;
        Run("click play", "wait 1", "soap", "hit");
        PlayerManager.level = 3;
        Run("click again");
        // Unity's bool conversion gives false for a destroyed object, so this checks that the old
        // player was destroyed by the rebuild.
        Assert.False(player);
        Assert.Equal(0, Example.player.transform.position.z);
        Assert.Equal(0, PlayerManager.score);
        Assert.Equal(0, PlayerManager.soapCount);
        Assert.Equal(1, PlayerManager.level);
        Assert.False(PlayerManager.isPlaying);
        Assert.True(Example.mainMenu.activeSelf);
        Assert.False(Example.gameplayUI.activeSelf);
        Assert.False(Example.gameOver.activeSelf);
    }

    [Fact]
    public void QuitEndsTheLoop()
    {
        float time = Time.time;
        // Example.Run reads the commands line by line. Time.time moving less than 0.1 shows that
        // the wait after quit did not play.
        Example.Run(new StringReader("click quit\nwait 1\n"), TextWriter.Null);
        Assert.InRange(Time.time - time, 0, 0.1f);
    }
}
