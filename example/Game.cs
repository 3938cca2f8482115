// The example does the engine's part and no more: it lays out the six scenes that the scripts load by
// build index, gives the animation events, plays an input script's keys and clicks, and runs frames.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Game
{
    private const float FrameLength = 1 / 60f;
    /// <summary>
    /// An entry's position is the build index that SceneManager.LoadScene takes: Menu is 0,
    /// JoustResult 3, Joust 4 and Score 5.
    /// </summary>
    public static readonly Action[] Scenes = { Menu, BeforeFirstRound, RoundIntro, JoustResult, Joust, Score };

    public static void Main()
    {
        Start(1);
        string line;
        // The loop ends at the end of input or once Application.Quit sets Engine.quit, so lines
        // after a quit are never read.
        while(!Engine.quit && (line = Console.ReadLine()) != null)
        {
            Command(line);
            Console.WriteLine(Report());
        }
    }

    // A new run in scene 0 and its first frame; the scripts' own singletons start empty, as in a new program.
    public static void Start(int seed)
    {
        // Engine.Begin clears only its own lists, so these static fields are reset here.
        AudioManager.instance = null;
        winLose.instance = null;
        Engine.Begin(Scenes, seed);
        // Scene 0 got Awake during Begin's load; this frame sends Start and then the first Update.
        Engine.Frame(FrameLength);
    }

    // "wait SECONDS [KEY...]" runs frames of 1/60 s holding the keys; "click NAME" presses a shown button.
    public static void Command(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if(words.Length == 2 && words[0] == "click")
        {
            // GameObject.Find skips inactive objects, so a button laid out hidden, such as Next
            // before a win, is reported as not shown.
            UIelements button = GameObject.Find(words[1])?.GetComponent<UIelements>();
            if(button == null)
            {
                Console.WriteLine(words[1] + " is not shown");
                return;
            }
            // The button's name is also the UIelements method to run, e.g. click Next calls
            // Next(). The frame after it carries out any scene load the method asks for, since
            // loads wait for the end of a frame.
            typeof(UIelements).GetMethod(words[1]).Invoke(button, null);
            Engine.Frame(FrameLength);
        }
        else if(words.Length >= 2 && words[0] == "wait")
        {
            // An unknown key name makes Enum.Parse throw. The keys stay held in every frame, so
            // GetKeyDown is true only in the first frame, and only if the key was up the frame
            // before.
            KeyCode[] keys = words.Skip(2).Select(Enum.Parse<KeyCode>).ToArray();
            // Frames are rounded from seconds at 60 per second: wait 2.1 is 126 frames, and wait
            // 0.05 is 3.
            for(int frames = (int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / FrameLength); frames > 0 && !Engine.quit; frames--)
            {
                Engine.Frame(FrameLength, keys);
            }
        }
    }

    private static string Report()
    {
        int scene = SceneManager.GetActiveScene().buildIndex;
        if(scene != 4)
        {
            return "[scene " + scene + "]";
        }
        // Each actor is written as its name and x, y to two decimals, e.g. player lance (6.50,
        // -3.00).
        Component[] actors = { GameObject.FindObjectOfType<MovementAD>(), GameObject.FindObjectOfType<MovementArrow>(), GameObject.FindObjectOfType<enemyAIShield>(), GameObject.FindObjectOfType<enemyAISpear>() };
        return "[scene 4] " + string.Join(", ", actors.Select(a => string.Format(CultureInfo.InvariantCulture, "{0} ({1:0.00}, {2:0.00})", a.gameObject.name, a.transform.position.x, a.transform.position.y)));
    }

    private static T Add<T>(string name) where T : Component, new()
    {
        return new GameObject(name).AddComponent<T>();
    }

    private static GameObject Button(string name, bool shown = true)
    {
        GameObject button = Add<UIelements>(name).gameObject;
        button.SetActive(shown);
        return button;
    }

    private static Sounds Sound(string name, float volume, bool loop)
    {
        return new Sounds { name = name, clip = new AudioClip { name = name }, volume = volume, pitch = 1, loop = loop };
    }

    private static void Menu()
    {
        Add<AudioManager>("AudioManager").sounds = new[] { Sound("theme", 0.4f, true), Sound("button", 1, false), Sound("enemyHit", 1, false), Sound("shieldHit", 0.8f, false) };
        winLose state = Add<winLose>("winLose");
        // 3 is JoustResult's index in Scenes, as the 4 given to the transition is Joust's.
        state.joustResultIndex = 3;
        // There is one entry per round: the tests expect round 2 to have attack 5 and track 1, and
        // round 3 attack 7 and track 0.5.
        state.difficulty = new[]
        {
            new difficulty { attackFrequency = 3, trackFrequency = 1.5f },
            new difficulty { attackFrequency = 5, trackFrequency = 1 },
            new difficulty { attackFrequency = 7, trackFrequency = 0.5f }
        };
        Button("Starting");
        Button("Quit");
    }

    private static void BeforeFirstRound()
    {
        Button("Starting");
    }

    private static void RoundIntro()
    {
        Add<Text>("round");
        transition fade = Add<transition>("transition");
        fade.miniGameIndex = 4;
        fade.blackScreen = new GameObject("blackScreen");
        fade.blackScreen.SetActive(false);
        Animator intro = fade.gameObject.AddComponent<Animator>();
        // Event times run on this animator's clock, which starts the frame after the scene loads;
        // the tests expect blackScreen shown after 1 s and the joust after 2 s.
        intro.AddEvent(1, "FadeToBlack");
        intro.AddEvent(2, "ChangeScene");
    }

    private static void JoustResult()
    {
        executeAnimation result = Add<executeAnimation>("result");
        result.sprites = Add<Animator>("sprites");
        result.screnText = Add<Text>("screnText");
        // Both start hidden; the tests expect Next shown after a win and Restart after a loss.
        result.buttons = new[] { Button("Next", false), Button("Restart", false) };
    }

    private static void Joust()
    {
        countdown count = Add<countdown>("countdown");
        count.gameObject.AddComponent<Text>();
        Animator numbers = count.gameObject.AddComponent<Animator>();
        // The 0 s event fires in the countdown's first frame, because a step includes its start
        // time; GO and StartGame share 3 s and run in the order added.
        numbers.AddEvent(0, "ChangeNumber", "3");
        numbers.AddEvent(1, "ChangeNumber", "2");
        numbers.AddEvent(2, "ChangeNumber", "1");
        numbers.AddEvent(3, "ChangeNumber", "GO");
        numbers.AddEvent(3, "StartGame");
        Actor<MovementAD>("player shield", "player", 2, 1);
        GameObject lance = Actor<MovementArrow>("player lance", "Untagged", 0.4f, 3).gameObject;
        // Only the enemy shield is given the player's lance; the tests move the lance and expect
        // this shield to follow its x.
        Actor<enemyAIShield>("enemy shield", "enemy", 2, 1).player = lance;
        Actor<enemyAISpear>("enemy lance", "Untagged", 0.4f, 3);
    }

    // A shield's box is 2 x 1 and a lance's 0.4 x 3, so a shield stops a lance 2 units away.
    private static T Actor<T>(string name, string tag, float width, float height) where T : Component, new()
    {
        T actor = Add<T>(name);
        actor.gameObject.tag = tag;
        actor.gameObject.AddComponent<Collider2D>().size = new Vector2(width, height);
        return actor;
    }

    private static void Score()
    {
        Add<Text>("score");
        Add<Text>("highscore");
        Button("RestartGame");
        Button("Quit");
    }
}
