using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays an event's scene as a player would: the example's scene, a fresh save folder, keys by frame.
/// </summary>
public static class Play
{
    public static Scene Start(GameMaster.GameMode mode, Action<Scene> beforeAwake = null, Action<SaveData> saved = null)
    {
        SaveData.Folder = Path.Combine(Path.GetTempPath(), "zombie-tests", Guid.NewGuid().ToString());
        if (saved != null)
        {
            ProfileData.SetInitialAttrValues();
            ProfileData.SetDisciplinePerformances();
            saved(SaveData.Instance);
            SaveData.Instance.Save();
            SaveData.Folder = SaveData.Folder;
        }
        Scene scene = Scene.Build(mode, beforeAwake);
        scene.Frame();
        return scene;
    }

    public static GameMaster.GameState State
    {
        get { return GameMaster.CurrentGameState; }
    }

    /// <summary>
    /// Presses OK on a screen and waits out the ready-set-go.
    /// </summary>
    public static void OkAndGo(Scene scene)
    {
        scene.Frame("o");
        while (State == GameMaster.GameState.Starting)
            scene.Frame();
    }

    /// <summary>
    /// Taps A and D in turn, one tap every tapEvery frames, until the round ends.
    /// </summary>
    public static void Race(Scene scene, int tapEvery, int maxFrames = 10000)
    {
        for (int i = 0; State == GameMaster.GameState.Playing || State == GameMaster.GameState.Paused; i++)
        {
            Assert.True(i < maxFrames, "the round does not end");
            scene.Frame(i % tapEvery != 0 ? "" : i / tapEvery % 2 == 0 ? "a" : "d");
        }
    }

    public static void Frames(Scene scene, int count, string keys = "")
    {
        for (int i = 0; i < count; i++)
            scene.Frame(keys);
    }

    public static string Line(Scene scene)
    {
        return scene.gameMaster.fixture.dialog.dialog.text;
    }
}
