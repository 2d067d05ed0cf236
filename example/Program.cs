// Plays the Unity player's part on the stand-in: builds the scene "EndlessTraveller" in code, as its
// scene file would (blank placeholder prefabs), then runs one command a line from standard input.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.Cameras;
using UnityStandardAssets.Utility;

/// <summary>
/// Keeps the scene's objects, made by Build, in static fields so that text commands can act on them
/// and report the result. Start registers Build and loads the scene. Loading clears the engine,
/// runs Build and wakes the objects, and the first Frame then starts the scripts. Command turns a
/// line into one action (a UI call, held input, or a contact or trigger reported to Engine), runs
/// frames and returns Status. Run repeats this until the input ends or the game quits.
/// </summary>
public static class Example
{
    public const string Usage = "commands: wait S | click play|again|quit | press|release space|a|d|s | mouse down|move X Y | mouse up | touch down|move X Y | touch up | land | air | hit | soap";

    public static GameObject player, mainMenu, gameplayUI, gameOver, levelWarning, sun;
    public static PlayerAnimatorController controller;
    public static Collider playerCollider;
    public static Rigidbody body;
    public static Animator animator;
    public static AudioSource audio;
    public static Events events;
    public static FollowTarget follow;
    public static LookatTarget look;
    /// <summary>
    /// The tile that the last land command touched, kept so that air ends that same contact; a
    /// reload destroys the tile, which makes it test false.
    /// </summary>
    private static Collider s_ground;
    private static bool s_quit;

    public static void Main()
    {
        Run(Console.In, Console.Out);
    }

    public static void Run(TextReader input, TextWriter output)
    {
        // When a script calls Application.Quit, this handler sets s_quit, and the loop stops
        // before reading another line.
        Application.quitting += () => s_quit = true;
        Start();
        for (string line; !s_quit && (line = input.ReadLine()) != null;)
        {
            output.WriteLine(Command(line));
            // Status has already been printed, so clearing here keeps each report to the triggers
            // set during its own command.
            animator.triggers.Clear();
        }
    }

    /// <summary>
    /// Loads the scene and runs its first frame, in which the scripts start.
    /// </summary>
    public static void Start()
    {
        s_quit = false;
        // Registering must come first, because LoadScene looks the builder up by name and throws
        // for an unknown one. LoadScene then clears the engine, calls Build and sends Awake and
        // OnEnable, and the Frame below sends Start.
        SceneManager.AddScene("EndlessTraveller", Build);
        SceneManager.LoadScene("EndlessTraveller");
        Engine.Frame();
    }

    public static void Build()
    {
        player = new GameObject("Player") { tag = "Player" };
        body = player.AddComponent<Rigidbody>();
        animator = player.AddComponent<Animator>();
        audio = player.AddComponent<AudioSource>();
        playerCollider = player.AddComponent<Collider>();
        controller = player.AddComponent<PlayerAnimatorController>();
        // The field is private, so it is set by reflection; GetField gives null if no such
        // instance field exists, and SetValue then throws.
        typeof(PlayerAnimatorController).GetField("character", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(controller, player.transform);
        controller.jumpAudioClip = new AudioClip("jump");
        controller.jumpAudioClip2 = new AudioClip("jump2");
        controller.jumpAudioClip3 = new AudioClip("jump3");
        controller.downAudioClip = new AudioClip("down");
        controller.sideAudioClip = new AudioClip("sides");
        controller.deadAudioClip = new AudioClip("dead");
        controller.soapAudioClip = new AudioClip("soap");
        controller.levelAudioClip = new AudioClip("level");

        GameObject canvas = new GameObject("Canvas");
        PlayerManager manager = canvas.AddComponent<PlayerManager>();
        manager.mainMenuPanel = mainMenu = Panel("main menu", true);
        manager.gameplayUIPanel = gameplayUI = Panel("gameplay UI", false);
        manager.gameOverPanel = gameOver = Panel("game over", false);
        manager.levelsPanel = levelWarning = Panel("level warning", false);
        events = canvas.AddComponent<Events>();
        events.m_scoreText = new GameObject("Score").AddComponent<Text>();
        events.m_soapScoreText = new GameObject("Soap Score").AddComponent<Text>();
        events.m_controlsText = new GameObject("Controls").AddComponent<Text>();

        TileManager tiles = new GameObject("TileManager").AddComponent<TileManager>();
        tiles.m_playerTransform = player.transform;
        // Each level has one prefab. For a length of 50, Tile adds soaps at z 5, 15, 25, 35 and
        // 45; for the length 10 of Tile 4, it adds one only at z 5.
        tiles.m_tileLevel1 = new[] { Tile("Tile 1", 50) };
        tiles.m_tileLevel1a = new[] { Tile("Tile 1a", 50) };
        tiles.m_tileLevel2 = new[] { Tile("Tile 2", 50) };
        tiles.m_tileLevel3 = new[] { Tile("Tile 3", 50) };
        tiles.m_tileLevel4 = new[] { Tile("Tile 4", 10) };

        ObstacleManager obstacles = new GameObject("ObstacleManager").AddComponent<ObstacleManager>();
        obstacles.m_playerTransform = player.transform;
        obstacles.obstaclesLevel1 = new[] { Prefab("Obstacle 1", "Obstacle") };
        obstacles.obstaclesLevel2 = new[] { Prefab("Obstacle 2", "Obstacle") };
        obstacles.obstaclesLevel3 = new[] { Prefab("Obstacle 3", "Obstacle") };

        new GameObject("SwipeManager").AddComponent<SwipeManager>();
        sun = new GameObject("Directional Light");
        sun.AddComponent<LightScript>();
        // Status reports the light's eulerAngles, where -30 shows as about 330, since they are
        // wrapped into 0 to 360.
        sun.transform.rotation = Quaternion.Euler(50, -30, 0);

        GameObject camera = new GameObject("Main Camera");
        follow = camera.AddComponent<FollowTarget>();
        follow.target = player.transform;
        look = camera.AddComponent<LookatTarget>();
        look.target = player.transform;
        camera.AddComponent<RotateAroundTarget>();
    }

    private static GameObject Panel(string name, bool active)
    {
        GameObject panel = new GameObject(name);
        panel.SetActive(active);
        return panel;
    }

    /// <summary>
    /// A prefab stays outside the scene, so it gets no messages and Tagged never finds it; only
    /// clones made by Instantiate enter the scene. The collider is what lets Tagged find those
    /// clones.
    /// </summary>
    private static GameObject Prefab(string name, string tag)
    {
        GameObject prefab = new GameObject(name, prefab: true) { tag = tag };
        prefab.AddComponent<Collider>();
        return prefab;
    }

    /// <summary>
    /// A tile of that length along z, with a soap every 10 units.
    /// </summary>
    private static GameObject Tile(string name, float length)
    {
        GameObject tile = Prefab(name, "Untagged");
        for (float z = 5; z < length; z += 10)
        {
            GameObject soap = Prefab("Soap", "Soap");
            soap.GetComponent<Collider>().isTrigger = true;
            soap.AddComponent<Soap>();
            // Parenting before placing stores the position as an offset from the tile, and clones
            // keep that offset wherever the tile is placed.
            soap.transform.parent = tile.transform;
            soap.transform.position = new Vector3(0, 1, z);
        }
        return tile;
    }

    /// <summary>
    /// Runs one command and returns what to print: the state after it, or why nothing was done.
    /// </summary>
    public static string Command(string line)
    {
        // Four padding words keep words[1] to words[3] in range. An empty line gives the unknown
        // command -, and a missing number reaches float.Parse as -, which throws FormatException.
        string[] words = (line + " - - - -").Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float Number(int index) => float.Parse(words[index], CultureInfo.InvariantCulture);
        float here = player.transform.position.z;
        // Tagged sorts by z, so this is the nearest collider with the tag at or in front of the
        // player.
        Collider Ahead(string tag) => Tagged(tag).FirstOrDefault(c => c.transform.position.z >= here);
        int frames = 1;
        try
        {
            switch (words[0] is "click" or "mouse" or "touch" ? words[0] + " " + words[1] : words[0])
            {
                // Seconds at 60 frames a second, rounded: wait 0.5 runs 30 frames, and wait 0 runs
                // none and only reports.
                case "wait": frames = (int)MathF.Round(Number(1) * 60); break;
                case "click play": events.StartPlaying(); break;
                case "click again": events.PlayAgain(); break;
                case "click quit": events.QuitGame(); break;
                case "press": Input.Hold(Enum.Parse<KeyCode>(words[1], true)); break;
                case "release": Input.Release(Enum.Parse<KeyCode>(words[1], true)); break;
                // The position is set before the button is held, so the frame that first sees the
                // button down also sees this position.
                case "mouse down": Input.mousePosition = new Vector3(Number(2), Number(3), 0); Input.Hold(KeyCode.Mouse0); break;
                case "mouse move": Input.mousePosition = new Vector3(Number(2), Number(3), 0); break;
                case "mouse up": Input.Release(KeyCode.Mouse0); break;
                // Both only set the finger; Input works out Began, Moved or Stationary by
                // comparing it with the finger of the frame before.
                case "touch down": case "touch move": Input.SetFinger(new Vector2(Number(2), Number(3))); break;
                case "touch up": Input.SetFinger(null); break;
                case "land":
                    // The tile with the largest z not beyond the player, that is, the one under
                    // it.
                    s_ground = Tagged("Untagged").LastOrDefault(c => c.transform.position.z <= here);
                    if (!s_ground) return "no tile under the player";
                    // The player gets the upward normal and the tile its opposite; the first frame
                    // sends OnCollisionEnter, and later frames send OnCollisionStay.
                    Engine.Touch(playerCollider, s_ground, Vector3.up);
                    break;
                case "air":
                    if (!s_ground) return "the player is on no tile";
                    // Marks the contact ended: the next frame sends OnCollisionExit and then drops
                    // it.
                    Engine.Untouch(playerCollider, s_ground);
                    s_ground = null;
                    break;
                case "hit":
                    Collider obstacle = Ahead("Obstacle");
                    if (!obstacle) return "no obstacle ahead";
                    // The player's normal points back along -z, as from an obstacle met head-on.
                    Engine.Touch(playerCollider, obstacle, -Vector3.forward);
                    break;
                case "soap":
                    Collider soap = Ahead("Soap");
                    if (!soap) return "no soap ahead";
                    Engine.Trigger(soap, playerCollider);
                    break;
                default: return Usage;
            }
        }
        catch (Exception e) when (e is FormatException || e is ArgumentException)
        {
            return Usage;
        }
        // Every command but wait runs one frame, because Input takes up held keys and the finger
        // only when a frame starts.
        for (; frames > 0; frames--)
        {
            Engine.Frame();
        }
        return Status();
    }

    /// <summary>
    /// The live colliders with that tag, nearest z first; the tiles are the untagged ones.
    /// </summary>
    public static Collider[] Tagged(string tag)
    {
        return UnityEngine.Object.FindObjectsOfType<Collider>().Where(c => c.tag == tag).OrderBy(c => c.transform.position.z).ToArray();
    }

    private static string Status()
    {
        Collider[] tiles = Tagged("Untagged");
        string panels = string.Join(", ", new[] { mainMenu, gameplayUI, gameOver, levelWarning }.Where(p => p.activeSelf).Select(p => p.name));
        animator.values.TryGetValue("Grounded", out object grounded);
        return $"t {Time.time:F2} | level {PlayerManager.level} | {events.m_scoreText.text} | {events.m_soapScoreText.text} | {events.m_controlsText.text} | panels: {panels}\n"
            + $"  player {player.transform.position} speed {controller.characterSpeed:F2} grounded {grounded} vy {body.velocity.y:F2} clip {audio.played.LastOrDefault()?.name}"
            + $" triggers [{string.Join(" ", animator.triggers)}] | tiles {tiles.Length} newest {tiles.Last().transform.position}"
            + $" | obstacles {Tagged("Obstacle").Length} soaps {Tagged("Soap").Length}"
            + $" | camera {follow.followMode} offset {follow.offset} range {look.m_RotationRange} | light {sun.transform.rotation.eulerAngles}";
    }
}
