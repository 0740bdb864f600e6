using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using Microsoft.AspNetCore.Builder;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts scene 0 afresh, as the example does, with empty PlayerPrefs kept in a folder
/// of the test run's own.
/// </summary>
public abstract class GameTest
{
    private static WebApplication server;

    static GameTest()
    {
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId));
        Player.buildScene = Scene0.Build;
    }

    protected GameTest()
    {
        PlayerPrefs.DeleteAll();
        UnityEngine.Random.InitState(1);
        FlickThrowTouch.catchesInRow = 0;
        Player.quit = false;
        Player.Touch(false, Vector3.zero);
        Player.LoadScene();
        Player.Frame();
    }

    protected static GameController Gc => Singleton<GameController>.Instance;
    protected static SaveData Data => Singleton<GameSettings>.Instance.data;

    /// <summary>A command of the example's: click, key, drag, wait, pause or show.</summary>
    protected static void Do(string command) => Program.Run(command.Split(' '));

    protected static void Wait(float seconds) => Do("wait " + seconds.ToString(CultureInfo.InvariantCulture));

    protected static Achievement Achievement(Achievements a) => Singleton<AchievementsManager>.Instance.achievements[(int)a];

    protected static TargetScript Target(int index) => Gc.catchTextPivot[index] ? Gc.catchTextPivot[index].transform.parent.GetComponent<TargetScript>() : null;

    protected static Vector3 OnScreen(Transform t) => Camera.main.WorldToScreenPoint(t.position);

    /// <summary>Flicks up from the bottom of the screen, lifting dx pixels beside the target; bend pulls the middle of the path sideways.</summary>
    protected static void Flick(int index, float dx = 0, float bend = 0)
    {
        for (int i = 0; i < 300 && (!Target(index) || !GameObject.FindGameObjectWithTag("Ball")); i++)
        {
            Player.Frame();
        }
        Vector3 end = OnScreen(Target(index).transform) + new Vector3(dx, 0, 0);
        Do(FormattableString.Invariant($"drag {end.x} 300 {end.x + bend} {(300 + end.y) / 2} {end.x} {end.y}"));
    }

    protected static string Output(Action action)
    {
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    /// <summary>The score server stand-in on this machine; the game's requests reach it as their proxy.</summary>
    protected static string Server()
    {
        server ??= ScoreServer.Start(new[] { "--urls", "http://127.0.0.1:0" });
        HttpClient.DefaultProxy = new WebProxy(server.Urls.First());
        return new HttpClient().GetStringAsync(server.Urls.First() + "/wars/getScores.php").Result;
    }
}
