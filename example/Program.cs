// The host's part of the game, what Unity's player does: it builds scene 0, runs frames (30 to a
// second of game time), takes typed commands, one a line, and prints the screen.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Printed once at start and again after any line that fits no command or has the wrong
    /// arguments.
    /// </summary>
    private const string Usage = "commands: click NAME [N] | key Escape | drag X Y X Y ... | wait S | pause | show";

    public static void Main()
    {
        // The scene builder is set before LoadScene is called, and one Frame runs before any
        // command is read.
        Player.buildScene = Scene0.Build;
        Player.LoadScene();
        Player.Frame();
        Console.WriteLine(Usage);

        string line;
        while (!Player.quit && (line = Console.ReadLine()) != null)
        {
            // Echoes each line read from a file or pipe, so the output shows which command
            // produced it.
            if (Console.IsInputRedirected)
            {
                Console.WriteLine("> " + line);
            }
            Run(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
        }
        // End of input also ends the loop; the game is quit here only if it has not quit itself.
        if (!Player.quit)
        {
            Application.Quit();
        }
    }

    public static void Run(string[] words)
    {
        // Every word after the command becomes a number, NaN where it does not parse, so
        // numbers[i] stays words[i + 1]; click PlayButton 2 gives NaN, 2.
        float[] numbers = words.Skip(1).Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out float n) ? n : float.NaN).ToArray();
        string command = words.FirstOrDefault();

        if (command == "click" && words.Length > 1)
        {
            // The word after the name, truncated to int, or 0 when none is given.
            Click(words[1], numbers.Skip(1).Select(n => (int)n).FirstOrDefault());
        }
        else if (command == "key" && words.Length == 2 && Enum.TryParse(words[1], out KeyCode key))
        {
            Player.Key(key);
            Player.Frame();
        }
        else if (command == "drag" && numbers.Length >= 4 && numbers.Length % 2 == 0 && !numbers.Any(float.IsNaN))
        {
            for (int i = 0; i < numbers.Length; i += 2)
            {
                // Each x y pair is one frame; the finger stays down for all but the last pair,
                // which lifts it, so drag 500 300 500 900 presses at (500, 300) and lifts at (500,
                // 900).
                Player.Touch(i + 2 < numbers.Length, new Vector3(numbers[i], numbers[i + 1], 0));
                Player.Frame();
            }
        }
        else if (command == "wait" && numbers.Length == 1 && numbers[0] >= 0)
        {
            // Thirty frames to a second: wait 0.5 runs 15 frames, and wait 0.55 runs 17, as i goes
            // from 0 to 16 below 16.5.
            for (int i = 0; i < numbers[0] * 30; i++)
            {
                Player.Frame();
            }
        }
        else if (command == "pause")
        {
            Player.Pause();
        }
        else if (command == "show")
        {
            Show();
        }
        else
        {
            Console.WriteLine(Usage);
        }
    }

    /// <summary>A tap on the active, enabled button of that name calls the GameController method of that name.</summary>
    private static void Click(string name, int argument)
    {
        GameController gc = Singleton<GameController>.Instance;
        // The first button of that name that is enabled and active in the hierarchy wins, so a
        // name used on several screens, such as BackButton, resolves to the visible one.
        Button button = gc.canvasTransform.GetComponentsInChildren<Button>().FirstOrDefault(b => b.gameObject.name == name && b.enabled && b.gameObject.activeInHierarchy);
        var method = typeof(GameController).GetMethod(name);
        if (button == null || method == null)
        {
            Console.WriteLine("no button " + name + " on the screen");
            return;
        }
        // The typed number is passed only to a method that takes a parameter.
        method.Invoke(gc, method.GetParameters().Length == 0 ? null : new object[] { argument });
        Player.Frame();
    }

    private static void Show()
    {
        foreach (Text text in Singleton<GameController>.Instance.canvasTransform.GetComponentsInChildren<Text>().Where(t => t.enabled && t.gameObject.activeInHierarchy))
        {
            Vector3 p = text.transform.position;
            Console.WriteLine($"{text.gameObject.name}: {text.text} ({p.x:0}, {p.y:0})");
        }
        var room = (SortingOrder)UnityEngine.Object.FindObjectOfType(typeof(SortingOrder));
        Console.WriteLine("room: " + (room ? room.transform.root.gameObject.name : "none"));
        // The sources' GameObjects are named after SoundManager.Sources members, so those names
        // are what gets printed.
        var playing = Singleton<SoundManager>.Instance.GetComponentsInChildren<AudioSource>().Where(s => s.isPlaying).Select(s => s.gameObject.name);
        Console.WriteLine("sounds: " + string.Join(", ", playing));
    }
}
