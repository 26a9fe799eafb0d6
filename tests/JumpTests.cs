/*
 * Drives the long jump and pole vault through the Play helpers, one frame at a time. Each attempt
 * is OkAndGo to pass the ready screen, then Race: it taps A and D on a fixed beat and adds the
 * action key "s" while a position test holds, until the round stops playing. Ok between attempts
 * dismisses the result screen. Lap labels, round counters and bar heights carry over within one
 * scene, so the attempts must run in order.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class JumpTests
{
    /// <summary>
    /// One long jump attempt: the run-up taps, and the action button held between two marks.
    /// </summary>
    static float Attempt(Scene scene, int tapEvery, float holdFrom, float holdTo)
    {
        Play.OkAndGo(scene);
        Play.Race(scene, tapEvery, Play.Between(scene, holdFrom, holdTo));
        // currentRound is read after Race returns and the round has ended; the first test expects
        // this value in the attempt's own lap label.
        return scene.human.roundTimes[scene.gameMaster.currentEventMaster.currentRound];
    }

    [Fact]
    public void TheLongJumpKeepsEachAttemptAndRanksTheBestAfterTheLast()
    {
        Scene scene = Play.Start(GameMaster.GameMode.longJump);
        UIManager hud = scene.gameMaster.currentEventMaster.uiManager;
        Play.OkAndGo(scene);
        Assert.False(hud.actionControls.TakesInput);
        // Only taps, one key every fourth frame, with no action key, so the speed check below
        // measures the run-up alone.
        for (int i = 0; scene.human.position.x < 35f; i++)
            scene.Frame(Play.Tap(i, 4));
        Assert.True(hud.actionControls.TakesInput);
        Assert.InRange(scene.human.runningBehaviour.currentRunSpeed, 8.5f, 10f);
        Play.Race(scene, 4, Play.Between(scene, 35f, 38f));
        float fast = scene.human.roundTimes[0];
        Assert.InRange(fast, 5f, 8f);
        // The time is tied to the end position. With the human at x 52, (52 - 40) / 1.8 ≈ 6.667,
        // which falls inside the 5 to 8 range above.
        Assert.Equal((scene.human.position.x - 40f) / 1.8f, fast, 3);
        Assert.Equal(fast.ToString("n2"), Play.Laps(scene)[0]);
        // The board's first word, parsed as a number, may read up to 0.3 below the lap time but
        // never above it.
        Assert.InRange(float.Parse(hud.dataBoardLeft.value.text.Split(' ')[0]), fast - 0.3f, fast);

        Play.Ok(scene);
        float slow = Attempt(scene, 7, 35f, 38f);
        Assert.InRange(slow, 0.5f, fast - 1f);

        Play.Ok(scene);
        // Between(0, 0) is never true, because x cannot be both above and below 0. The action key
        // is never pressed, and the attempt scores 0 with an X label.
        Assert.Equal(0f, Attempt(scene, 4, 0f, 0f));
        Assert.Equal("X", Play.Laps(scene)[2]);
        Assert.Equal(Play.Key(".round_win.fault"), Play.Line(scene));

        Play.Ok(scene);
        Assert.Equal(0f, Attempt(scene, 4, 41f, 45f));
        Assert.Equal("FailLongJump", scene.human.zombieAnimator.currentAnimation);
        Assert.True(scene.gameMaster.longJumpMaster.dust.isPlaying);

        Play.Ok(scene);
        // The fifth attempt ends the event. End position 0 is first place, so the best earlier
        // result takes gold.
        Attempt(scene, 4, 35f, 38f);
        Assert.Equal(GameMaster.GameState.EndGame, Play.State);
        Assert.Equal(0, scene.human.getEndPosition());
        Assert.Equal(Play.Key(".match_win.gold"), Play.Line(scene));
        Assert.Equal(new[] { fast.ToString("n2"), slow.ToString("n2"), "X", "X" }, Play.Laps(scene).Take(4));
    }

    [Fact]
    public void ALongJumperWithNoValidJumpWinsNoMedal()
    {
        Scene scene = Play.Start(GameMaster.GameMode.longJump);
        for (int attempt = 0; attempt < 5; attempt++)
        {
            if (attempt > 0)
                Play.Ok(scene);
            // No attempt presses the action key. The first attempt needs no Ok because Play.Start
            // leaves the intro screen for OkAndGo.
            Attempt(scene, 4, 0f, 0f);
        }

        Assert.Equal(GameMaster.GameState.EndGame, Play.State);
        // End position is zero-based, so 3 or more means no medal.
        Assert.True(scene.human.getEndPosition() >= 3);
        Assert.Equal(Play.Key(".match_lose"), Play.Line(scene));
        Assert.True(scene.gameMaster.fixture.tryagainButton.activeSelf);
    }

    /// <summary>
    /// One vault: the run-up taps, and the action button held between two marks.
    /// </summary>
    static void Vault(Scene scene, int tapEvery, float holdFrom, float holdTo)
    {
        Play.OkAndGo(scene);
        Play.Race(scene, tapEvery, Play.Between(scene, holdFrom, holdTo));
    }

    [Fact]
    public void ACleanVaultRaisesTheBarAndFaultsRepeatItUntilTheEventEnds()
    {
        Scene scene = Play.Start(GameMaster.GameMode.poleVault);
        PoleVaultMaster master = scene.gameMaster.poleVaultMaster;
        Vector3 adjusters = master.heightAdjusters.localScale;
        Play.OkAndGo(scene);
        Assert.Equal("4.00m", master.uiManager.dataBoardLeft.value.text);
        for (int i = 0; scene.human.position.x < 29f; i++)
            scene.Frame(Play.Tap(i, 4) + (scene.human.position.x > 26f ? "s" : ""));
        Assert.True(scene.gameMaster.currentEventMaster.uiManager.powerBar.gaugeValue > 0.3f);
        Play.Race(scene, 4, Play.Between(scene, 26f, 40f));
        Assert.False(scene.human.onFault);
        Assert.Equal("WonPole", scene.human.zombieAnimator.currentAnimation);

        Play.Ok(scene);
        Play.OkAndGo(scene);
        // After a clean vault the next attempt is 0.20 m higher on the board, the bar and the
        // adjusters.
        Assert.Equal("4.20m", master.uiManager.dataBoardLeft.value.text);
        Assert.Equal(4.2f, master.vaultBar.localPosition.y, 3);
        Assert.NotEqual(adjusters, master.heightAdjusters.localScale);
        Play.Race(scene, 8, Play.Between(scene, 26f, 40f));
        Assert.True(scene.human.onFault);
        Assert.Equal(0f, master.vaultBar.localPosition.y);

        Play.Ok(scene);
        Vault(scene, 4, 26f, 28f);
        Assert.True(scene.human.onFault);
        Assert.True(scene.human.position.x < master.laneLength);
        Play.Ok(scene);
        // This is the third fault in a row at 4.20 m, and the event ends straight after it.
        Vault(scene, 7, 26f, 30.5f);
        Assert.Equal("FailVault", scene.human.zombieAnimator.currentAnimation);

        Assert.Equal(GameMaster.GameState.EndGame, Play.State);
        Assert.True(scene.gameMaster.fixture.faultGame.activeSelf);
        Assert.Equal(adjusters, master.heightAdjusters.localScale);
        // The five lap labels are the cleared height, three faults and one empty slot.
        Assert.Equal(new[] { "4.00", "X", "X", "X", "" }, Play.Laps(scene));
    }

    [Fact]
    public void AVaulterWhoNeverPlantsThePoleFaults()
    {
        Scene scene = Play.Start(GameMaster.GameMode.poleVault);
        // Never holding the key is a fault but leaves the event in MidGame.
        Vault(scene, 4, 0f, 0f);
        Assert.True(scene.human.onFault);
        Assert.Equal(GameMaster.GameState.MidGame, Play.State);
        Assert.True(scene.human.position.x > scene.gameMaster.poleVaultMaster.laneLength);
    }
}
