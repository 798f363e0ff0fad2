using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The player started afresh, as from its start command, with what it prints kept.
/// </summary>
static class Game
{
    public static StringWriter Output;

    public static void Start(Action beforeStart = null)
    {
        Engine.Reset();
        Output = new StringWriter();
        Console.SetOut(Output);
        if (beforeStart != null) beforeStart();
        PlayerHost.Start();
    }

    /// <summary>
    /// Starts the player and opens the stage from the select scene, the stage saved as unlocked.
    /// </summary>
    public static void Play(int stage)
    {
        Start(() => PlayerPrefs.SetInt("Stage" + stage, 1));
        Run("click Play", "click Stage" + stage, "wait 0.5");
    }

    public static void Run(params string[] commands)
    {
        foreach (string command in commands) PlayerHost.Execute(command);
    }

    public static GameObject Find(string name) { return PlayerHost.Find(name); }
    public static T Get<T>(string name) { return Find(name).GetComponent<T>(); }
    public static string Text(string name) { return Get<Text>(name).text; }
    public static int Coins { get { return GlobalStats.GlobalObserver.GoldMoney; } set { GlobalStats.GlobalObserver.GoldMoney = value; } }
    public static Vector3 Position(string name) { return Find(name).transform.localPosition; }
}
