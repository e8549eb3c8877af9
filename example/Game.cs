//The host's part, which Unity's scene files and player loop do in the editor: builds the Menu, Credits and Level1 scenes
//on the stand-in for the Unity engine, runs the frame loop in real time, passes the arrow keys and the buttons' digit keys,
//and prints what changed instead of rendering it
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

//A button of a scene, clicked by its number
public class Button : Component
{
    /// <summary>
    /// Set by AddButton to a method of the script on the same object; Click calls it.
    /// </summary>
    public Action onClick;
}

public static class Game
{
    /// <summary>
    /// Each entry is a builder that LoadScene runs after clearing the objects, so a scene is built
    /// fresh on every load; assigning by key means calling this again only overwrites.
    /// </summary>
    public static void AddScenes()
    {
        SceneManager.Scenes["Menu"] = () =>
        {
            AddButton<StartClick>("Start", Script => Script.StartGame);
            AddButton<CreditsClick>("Credits", Script => Script.ShowCredits);
            AddButton<ExitClick>("Exit", Script => Script.ExitGame);
        };
        SceneManager.Scenes["Credits"] = () => AddButton<BackClick>("Back", Script => Script.BackToMenu);
        SceneManager.Scenes["Level1"] = Level1;
    }

    /// <summary>
    /// Makes an object named by the label with script T and a Button whose onClick is the method
    /// Click picks from that script, e.g. "Start" calls StartClick.StartGame.
    /// </summary>
    static void AddButton<T>(string Label, Func<T, Action> Click) where T : MonoBehaviour, new()
    {
        GameObject Object = new GameObject(Label);
        Object.AddComponent<Button>().onClick = Click(Object.AddComponent<T>());
    }

    /// <summary>
    /// Engine.Objects keeps creation order, so buttons are numbered in the order AddButton made
    /// them: Menu gives 1 Start, 2 Credits, 3 Exit.
    /// </summary>
    public static List<Button> Buttons() => Engine.Objects.Select(Object => Object.GetComponent<Button>()).Where(Button => Button != null).ToList();

    //Clicks the current scene's button of that number, from 1
    public static void Click(int Number)
    {
        // A copied list, so an onClick that loads another scene and clears Engine.Objects does not
        // disturb it.
        List<Button> SceneButtons = Buttons();
        // Numbers out of range, such as 0 from the zero key or 4 in the menu, do nothing.
        if (Number >= 1 && Number <= SceneButtons.Count)
        {
            SceneButtons[Number - 1].onClick();
        }
    }

    /// <summary>
    /// The collider is centred on (X, Y) with full width and height, e.g. 0.5 wide at x 7 covers
    /// 6.75 to 7.25.
    /// </summary>
    public static GameObject Box(string Name, string Tag, float X, float Y, float Width, float Height)
    {
        GameObject Object = new GameObject(Name) { tag = Tag };
        Object.transform.position = new Vector2(X, Y);
        Object.AddComponent<BoxCollider2D>().size = new Vector2(Width, Height);
        return Object;
    }

    /// <summary>
    /// Frames x from -7 to 7 and y from -3.5 to 3.5; the "Border" tag keeps these boxes out of
    /// Screen.
    /// </summary>
    public static void Borders()
    {
        Box("Border left", "Border", -7, 0, 0.5f, 8);
        Box("Border right", "Border", 7, 0, 0.5f, 8);
        Box("Border top", "Border", 0, 3.5f, 14.5f, 0.5f);
        Box("Border bottom", "Border", 0, -3.5f, 14.5f, 0.5f);
    }

    static void Level1()
    {
        Borders();
        // The player starts at Pink left's x and the top row's y.
        GameObject PlayerObject = new GameObject("Player") { tag = "Player" };
        PlayerObject.transform.position = new Vector2(-5.5f, 1.15f);
        PlayerObject.AddComponent<Player>();
        Box("Blue top", "Blue", -3.8f, 1.15f, 2.4f, 0.8f).AddComponent<HorizontalPiece>().PlayerObject = PlayerObject;
        Box("Blue bottom", "Blue", 3, -1.15f, 2.4f, 0.8f).AddComponent<HorizontalPiece>().PlayerObject = PlayerObject;
        Box("Green top", "Green", 3, 1.15f, 2.4f, 0.8f).AddComponent<HorizontalPiece>().PlayerObject = PlayerObject;
        Box("Green bottom", "Green", -3, -1.15f, 2.4f, 0.8f).AddComponent<HorizontalPiece>().PlayerObject = PlayerObject;
        Box("Red", "Red", 0, 0, 4.5f, 0.7f).AddComponent<HorizontalPiece>().PlayerObject = PlayerObject;
        Box("Yellow top", "Yellow", 0, 2.65f, 11.6f, 0.5f).AddComponent<HorizontalPiece>().PlayerObject = PlayerObject;
        Box("Yellow bottom", "Yellow", 0.85f, -2.65f, 11.6f, 0.5f).AddComponent<HorizontalPiece>().PlayerObject = PlayerObject;
        Box("Pink left", "Pink", -5.5f, -0.9f, 0.8f, 4.6f).AddComponent<VerticalPiece>().PlayerObject = PlayerObject;
        Box("Pink right", "Pink", 5.5f, 0, 0.8f, 4.6f).AddComponent<VerticalPiece>().PlayerObject = PlayerObject;
        new GameObject("GameManager").AddComponent<GameManager>();
        GameObject Score = new GameObject("Score");
        // The score script is given the text on its own object as output; Screen reads the first
        // text it finds.
        Score.AddComponent<ShowScore>().Output = Score.AddComponent<TextMeshProUGUI>();
    }

    //What a level shows: the score text, then the player and each piece with its position; empty where there is no text
    public static string Screen()
    {
        TextMeshProUGUI Text = Engine.Objects.Select(Object => Object.GetComponent<TextMeshProUGUI>()).FirstOrDefault(Text => Text != null);
        // Untagged objects such as the GameManager and Score are left out, as are borders; "0.##"
        // prints -5.5 and 1.15 as they are.
        IEnumerable<string> Positions = Engine.Objects.Where(Object => Object.tag != "Untagged" && Object.tag != "Border")
            .Select(Object => $"{Object.name} ({Object.transform.position.x:0.##}, {Object.transform.position.y:0.##})");
        // Menu and Credits have no text, so they show "".
        return Text == null ? "" : string.Join("  ", Positions.Prepend(Text.text));
    }

    static void Main()
    {
        AddScenes();
        SceneManager.LoadScene("Menu");
        // SceneShown starts null so the first frame prints the menu's header.
        string SceneShown = null, ScreenShown = "";
        Stopwatch Clock = Stopwatch.StartNew();
        double LastFrame = 0;
        while (Application.isPlaying)
        {
            List<KeyCode> Keys = new List<KeyCode>();
            // All waiting keys are read before the frame; digits click at once, so a scene loaded
            // by a button is in place for this frame.
            while (Console.KeyAvailable)
            {
                ConsoleKeyInfo Key = Console.ReadKey(true);
                if (char.IsDigit(Key.KeyChar))
                {
                    Click(Key.KeyChar - '0');
                }
                else if (Enum.TryParse(Key.Key.ToString(), out KeyCode Code))
                {
                    Keys.Add(Code);
                }
            }
            // The step is real time since the last frame, so Invoke delays run in wall-clock
            // seconds.
            double Now = Clock.Elapsed.TotalSeconds;
            Engine.Frame(Now - LastFrame, Keys.ToArray());
            LastFrame = Now;

            if (SceneManager.GetActiveScene().name != SceneShown)
            {
                SceneShown = SceneManager.GetActiveScene().name;
                // e.g. "== Menu ==  1 Start  2 Credits  3 Exit".
                Console.WriteLine($"== {SceneShown} ==  " + string.Join("  ", Buttons().Select((Button, Index) => $"{Index + 1} {Button.gameObject.name}")));
            }
            string Shown = Screen();
            if (Shown != ScreenShown)
            {
                Console.WriteLine(ScreenShown = Shown);
            }
            // 1000 / 60 is 16 ms in integer division, about 60 frames a second before each frame's
            // work.
            Thread.Sleep(1000 / 60);
        }
    }
}
