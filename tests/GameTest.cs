using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine stand-in is one static world, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// Each test starts the game as the host does, from nothing, with a save folder of its own.
public abstract class GameTest : IDisposable
{
    protected readonly string saveDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", saveDir);
        Restart();
    }

    /// Ends the run and starts the program again on the same save folder, as a player reopening the game.
    protected void Restart()
    {
        EngineHost.Reset();
        EngineHost.SetOnline(true);
        Scenes.RegisterAll();
        EngineHost.LoadNow("MainMenu");
        EngineHost.Run(0.1f);
    }

    /// Runs the player's commands through the host and returns the screen it prints.
    protected string Do(params string[] commands)
    {
        foreach (string command in commands) Commands.Execute(command);
        return ScreenPrinter.Render();
    }

    /// From the main menu: Play, a slot's New, a race, (a difficulty,) Start; returns the map's screen.
    protected string NewGame(string race, string level = null, int slot = 1)
    {
        Do("click Play", "click New" + slot, "click " + race);
        if (level != null) Do("click " + race + "Difficulty", "click " + level);
        return Do("click " + race + "Start");
    }

    protected static string Scene { get { return SceneManager.GetActiveScene().name; } }

    protected static Game_Resources Res { get { return Game_Resources.FindGameResources(); } }

    protected static UM_GameServiceManager Services { get { return SA_Singleton<UM_GameServiceManager>.Instance; } }

    public void Dispose()
    {
        EngineHost.Reset();
        try { Directory.Delete(saveDir, true); } catch (IOException) { }
    }
}
