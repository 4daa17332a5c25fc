// Runs the game as the program does: the scene built by Scene.Build, frames stepped without
// waiting, buttons tapped by name. Tests share static state, so they run one at a time.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class TestGame
{
    public static string CustomDataFile = Path.Combine(Path.GetTempPath(), "dc-tests-customdata-" + Environment.ProcessId + ".json");

    /// <summary>A new process: fresh statics, a given save file (a new one by default), the scene loaded.</summary>
    public static void Start(string prefsFile = null, int seed = 1, float seconds = 4f)
    {
        PlayerPrefs.FilePath = prefsFile ?? Path.Combine(Path.GetTempPath(), "dc-tests-" + Guid.NewGuid() + ".json");
        BrivaVia.Lantelin.Social.Server.CustomData.FilePath = CustomDataFile;
        UnityEngine.Random.InitState(seed);
        Engine.NewScene();
        Scene.Build();
        Engine.Load();
        Globals.playerStats = new PlayerStats();
        Globals.actualRoomType = RoomType.enemy;
        Globals.actualDungeon = Globals.actualRoom = Globals.enemiesKilled = 0;
        Globals.playerAlive = Globals.adForReviveWatched = Globals.mainMenuActive = false;
        Globals.revivePriceInGems = 1;
        Globals.saleKoef = 1f;
        Run(seconds);
    }

    /// <summary>A new player who picked a race and sees the main menu.</summary>
    public static void NewPlayer(string race = "Elf", int seed = 1)
    {
        Start(null, seed);
        Tap(race);
        Tap("OK");
        Run(2f);
    }

    public static void Run(float seconds)
    {
        for (int i = 0; i < (int)Math.Round(seconds * 30); i++) Engine.Step(1f / 30f);
    }

    public static void Tap(string name)
    {
        Assert.Equal("Tapped " + name + ".", Program.Tap(name));
    }

    public static string Screen { get { return Program.Screen(); } }

    public static bool CanTap(string name)
    {
        string screen = Screen;
        return Array.IndexOf(screen.Substring(screen.LastIndexOf("Buttons:")).Split(' ', '\n'), name) >= 0;
    }

    // What the game logs (Debug.Log and Application.OpenURL write to standard error).
    public static string Logged(Action action)
    {
        TextWriter old = Console.Error;
        StringWriter log = new StringWriter();
        Console.SetError(log);
        try { action(); }
        finally { Console.SetError(old); }
        return log.ToString();
    }
}
