using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays an event's scene as a player would: the example's scene, a fresh save folder, keys by frame.
/// </summary>
public static class Play
{
    public static Scene Start(GameMaster.GameMode mode, Action<SaveData> saved = null, Action<Scene> beforeAwake = null)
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

    public static bool Playing
    {
        get { return State == GameMaster.GameState.Playing || State == GameMaster.GameState.Paused; }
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

    public static void Ok(Scene scene)
    {
        scene.Frame("o");
        scene.Frame();
    }

    /// <summary>
    /// The run buttons for frame i when tapping one every tapEvery frames, A and D in turn.
    /// </summary>
    public static string Tap(int i, int tapEvery)
    {
        return i % tapEvery != 0 ? "" : i / tapEvery % 2 == 0 ? "a" : "d";
    }

    /// <summary>
    /// Taps until the round ends, holding the action button where hold says so.
    /// </summary>
    public static void Race(Scene scene, int tapEvery, Func<bool> hold = null)
    {
        for (int i = 0; Playing; i++)
        {
            Assert.True(i < 20000, "the round does not end");
            scene.Frame(Tap(i, tapEvery) + (hold != null && hold() ? "s" : ""));
        }
    }

    /// <summary>
    /// Holds the action button while the human is between two marks.
    /// </summary>
    public static Func<bool> Between(Scene scene, float from, float to)
    {
        return () => scene.human.position.x > from && scene.human.position.x < to;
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

    public static string Key(string suffix)
    {
        return LocaleLoader.GetString("ui." + GameMaster.CurrentGameMode.ToString().ToLower() + suffix);
    }

    public static string[] Laps(Scene scene)
    {
        return scene.gameMaster.lapTimes.GetComponentsInChildren<UnityEngine.UI.Text>().Select(lap => lap.text).ToArray();
    }

    public static string[] Rows(Scene scene)
    {
        return scene.gameMaster.fixture.zController.GetComponentsInChildren<UIzombie>().Select(row => row.name.text).ToArray();
    }

    public static string Shown(Scene scene, string objectName)
    {
        return scene.root.GetComponentsInChildren<UnityEngine.UI.Text>().Where(text => text.name == objectName)
            .Select(text => text.text).SingleOrDefault();
    }
}
