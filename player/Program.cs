/*
 * Runs the scene without a player at the keyboard. Main builds the scene from a config folder,
 * which is the first argument or a Config folder next to the program, and runs one frame. It then
 * reads standard input one line at a time and passes each command to Run until quit, end of input
 * or Engine.QuitRequested. Key, tap and click each run one frame after the input so that its
 * effect is applied. Wait runs a number of frames, and screen prints the active texts.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The start: builds the scene, then runs frames of 1/30 s and reads commands from standard input,
/// one a line (wait S, key NAME, tap X Y, click NAME, screen, quit). End of input quits too.
/// </summary>
public static class Program
{
    public const float Frame = 1f / 30f;

    public static int Main(string[] args)
    {
        Console.OutputEncoding = Encoding.UTF8;
        string configFolder = args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "Config");
        GameScene.Build(configFolder);
        // This first frame runs before any command is read, so the scene's objects have started
        // before any input reaches them.
        Engine.RunFrame(Frame);

        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            // Blank lines and lines starting with # are skipped without being echoed.
            if (line.Length == 0 || line.StartsWith("#"))
            {
                continue;
            }
            Console.WriteLine("> " + line);
            if (!Run(line))
            {
                break;
            }
        }
        Engine.Quit();
        Console.WriteLine("bye");
        return 0;
    }

    /// <summary>Runs one command; false for quit.</summary>
    public static bool Run(string line)
    {
        string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        // arg is the rest of the line after the command word, inner spaces included, so click can
        // name objects whose names hold spaces.
        string arg = line.Substring(words[0].Length).Trim();
        try
        {
            switch (words[0].ToLowerInvariant())
            {
                case "wait":
                    Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
                    return true;
                case "key":
                    // The KeyCode name is matched ignoring case; an unknown name throws
                    // ArgumentException, which the handler below reports.
                    Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
                    Engine.RunFrame(Frame);
                    return true;
                case "tap":
                    Engine.Tap(new Vector2(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture)));
                    Engine.RunFrame(Frame);
                    return true;
                case "click":
                    Click(arg);
                    Engine.RunFrame(Frame);
                    return true;
                case "screen":
                    Screen();
                    return true;
                case "quit":
                    return false;
                default:
                    Console.WriteLine("unknown command: " + line + " (wait S, key NAME, tap X Y, click NAME, screen, quit)");
                    return true;
            }
        }
        catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
        {
            // Bad numbers, unknown key names and missing arguments (words[1] or words[2] past the
            // end) are reported here, and the loop in Main goes on reading.
            Console.WriteLine("bad command: " + line + " (" + e.Message + ")");
            return true;
        }
    }

    public static void Wait(float seconds)
    {
        // The time is rounded to whole frames with at least one: 0.1 s gives 0.1 / (1/30) = 3
        // frames, and 0 or a negative value gives 1.
        int frames = Mathf.Max(1, Mathf.RoundToInt(seconds / Frame));
        // The wait stops early once a frame has asked to quit.
        for (int i = 0; i < frames && !Engine.QuitRequested; i++)
        {
            Engine.RunFrame(Frame);
        }
    }

    /// <summary>Clicks the active Button on the active object of that name or path (A/B).</summary>
    public static bool Click(string name)
    {
        // A name with slashes is looked up as a path through the hierarchy.
        GameObject go = GameObject.Find(name);
        Button button = go != null ? go.GetComponent<Button>() : null;
        if (button == null || !button.isActiveAndEnabled)
        {
            Console.WriteLine("no active button " + name);
            return false;
        }
        if (!button.interactable)
        {
            Console.WriteLine("button " + name + " is not interactable");
            return false;
        }
        // The explicit checks above give a message for each case before the click reaches the
        // button's onClick listeners.
        button.OnPointerClick(new PointerEventData(EventSystem.current));
        return true;
    }

    /// <summary>Prints each active Text: its object path and its text.</summary>
    public static void Screen()
    {
        foreach (Text t in UnityEngine.Object.FindObjectsOfType<Text>())
        {
            if (t.isActiveAndEnabled)
            {
                // Line breaks become " | " so each Text prints on one output line.
                Console.WriteLine(PathOf(t.transform) + ": " + t.text.Replace("\r", "").Replace("\n", " | "));
            }
        }
    }

    public static string PathOf(Transform t)
    {
        string path = t.name;
        for (Transform p = t.parent; p != null; p = p.parent)
        {
            // Parents are prepended while walking up, so the path reads from the root down, e.g.
            // Canvas/Panel/Text.
            path = p.name + "/" + path;
        }
        return path;
    }
}
