/*
 * Checks that tuning values reach the running game. This covers panel speeds and the master
 * configuration set through Play.Start's beforeAwake hook, the debug speed-up by player name, and
 * the AI panel's ratio per event. Debug.isDebugBuild and GameMaster.CurrentGameMode are static,
 * which is why Play turns off parallel test runs.
 */
using UnityEngine;
using Xunit;

public class TuningTests
{
    /// <summary>
    /// Times one 100 m round tapped every fourth frame, after tune has edited the built scene
    /// before it wakes.
    /// </summary>
    static float Race100(System.Action<Scene> tune)
    {
        Scene scene = Play.Start(GameMaster.GameMode.sprint100, null, tune);
        Play.OkAndGo(scene);
        Play.Race(scene, 4);
        return scene.human.roundTimes[0];
    }

    [Fact]
    public void TheAthleteRunsWithTheEventsPanelValues()
    {
        float standard = Race100(scene => { });
        // Capping maxRunSpeed100 at 8 is expected to add more than a second.
        float slowed = Race100(scene => scene.panel.maxRunSpeed100 = 8f);
        Assert.True(slowed > standard + 1f);
    }

    [Theory]
    [InlineData("flash", true, 3f)]
    [InlineData("Superman", true, 2f)]
    [InlineData("flash", false, 1f)]
    public void DebugBuildsSpeedUpTheNamedPlayers(string playerName, bool debugBuild, float factor)
    {
        // The static flag is restored in finally, so later tests see the original value.
        bool wasDebug = Debug.isDebugBuild;
        Debug.isDebugBuild = debugBuild;
        try
        {
            Scene scene = Play.Start(GameMaster.GameMode.sprint100, saved => saved.PlayerName = playerName);
            Assert.Equal(scene.panel.maxRunSpeed100 * factor, scene.human.runningBehaviour.maxRunSpeed);
        }
        finally
        {
            Debug.isDebugBuild = wasDebug;
        }
    }

    [Fact]
    public void TheMasterConfigurationSetsTheLongJumpsSlowMotion()
    {
        Scene scene = Play.Start(GameMaster.GameMode.longJump, null,
            built => built.gameMaster.GetComponent<MasterConfiguration>().slowMotionScaleJump = 0.5f);
        Play.OkAndGo(scene);
        // Presses the key past x 35, so slow motion has begun by x 36.
        for (int i = 0; scene.human.position.x < 36f; i++)
            scene.Frame(Play.Tap(i, 4) + (scene.human.position.x > 35f ? "s" : ""));

        Assert.Equal(0.5f, scene.gameMaster.longJumpMaster.slowMotionTimeScale);
        Assert.Equal(0.5f, Time.timeScale);
    }

    [Fact]
    public void TheAIPanelGivesTheEventsRatioAndTurnsARecordIntoAPressTime()
    {
        AIControlPanel panel = new GameObject("AI").AddComponent<AIControlPanel>();
        panel.zombieRatio100 = 1.2f;
        panel.zombieRatio400 = 0.8f;
        GameMaster.CurrentGameMode = GameMaster.GameMode.sprint400;
        Assert.Equal(0.8f, panel.GetRatio());
        GameMaster.CurrentGameMode = GameMaster.GameMode.longJump;
        // The long jump has no ratio and gets -1.
        Assert.Equal(-1f, panel.GetRatio());

        panel.LoadRatio100(12f);
        Assert.Equal(10f, panel.minPressTime, 4);
        panel.debugMode = true;
        panel.debugRatio = 3f;
        // With debugMode set, the same record gives debugRatio as the press time.
        panel.LoadRatio100(12f);
        Assert.Equal(3f, panel.minPressTime);
    }
}
