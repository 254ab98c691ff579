using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the program afresh for a test: no saved data, a seeded Random, the host's scenes.</summary>
public static class TestGame
{
    public static void Fresh(int seed = 1, bool keepPrefs = false)
    {
        Engine.Reset();
        if (!keepPrefs) PlayerPrefs.DeleteAll();
        GameManager.UserData = new UserData();
        GameManager.GameData.optionData = new OptionData();
        UnityEngine.Random.InitState(seed);
        Scenes.Register();
    }

    /// <summary>The Game scene as the host builds it, after its first frame (every Start has run).</summary>
    public static void StartGame(int seed = 1, bool keepPrefs = false)
    {
        Fresh(seed, keepPrefs);
        SceneManager.LoadScene("Game");
        Engine.Frame();
        Engine.Frame();
    }

    /// <summary>Runs the action and returns what it printed.</summary>
    public static string Output(Action action)
    {
        var old = Console.Out;
        var sw = new StringWriter();
        Console.SetOut(sw);
        try { action(); }
        finally { Console.SetOut(old); }
        return sw.ToString();
    }

    public static void Run(params string[] commands)
    {
        foreach (var c in commands) Program.Command(c);
    }
}
