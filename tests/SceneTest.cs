using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the example's scene by its typed commands, with the data folder in a fresh temporary
/// folder; a test fails too when the game logged an error.
/// </summary>
public abstract class SceneTest : IDisposable
{
    readonly string dataDir = Path.Combine(Path.GetTempPath(), "blending-test-" + Guid.NewGuid().ToString("N"));
    readonly int errorsBefore = EngineHost.Errors;
    protected ScenePlayer player;

    protected SceneTest()
    {
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", dataDir);
        Environment.SetEnvironmentVariable("PLAYGAMES_USER", null);
        Environment.SetEnvironmentVariable("PLAYGAMES_PRIVATE", null);
    }

    /// <summary>Runs the commands, starting the game first if it isn't running, and returns the last screen.</summary>
    protected string Run(params string[] commands)
    {
        if (player == null)
            player = new ScenePlayer();
        string screen = player.Screen();
        foreach (string command in commands)
            screen = player.Run(command);
        return screen;
    }

    protected void Restart(string user = null)
    {
        player?.Close();
        player = null;
        Environment.SetEnvironmentVariable("PLAYGAMES_USER", user);
    }

    protected T Get<T>(string name) => player.Find(name).GetComponent<T>();

    protected static int Count(string screen, string line) => screen.Split('\n').Count(l => l == line);

    /// <summary>Starts scenario 1 and holds the buttons named by number until the tank is full.</summary>
    protected string FillTank(params int[] buttons)
    {
        Run("click StartButton", "click StartGame");
        foreach (int b in buttons)
            Run("press ButtonPrefab(Clone)#" + b);
        string screen = Run("show");
        while (GameLogic.Instance.activeState == GameState.InGame)
            screen = Run("show");
        return screen;
    }

    public void Dispose()
    {
        player?.Close();
        if (Directory.Exists(dataDir))
            Directory.Delete(dataDir, true);
        Assert.Equal(errorsBefore, EngineHost.Errors);
    }
}
