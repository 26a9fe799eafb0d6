/*
 * Drives whole events frame by frame through a Scene and the Play helpers, passing the keys held
 * in each frame, and checks the game flow. The tests cover pausing and the resume countdown, when
 * a pause key is ignored, whether every coach and label key built from an event name resolves in
 * LocaleLoader, which level the training button loads, and which zombie the save puts on the
 * player. Play.Start opens an event with an optional edit to the saved data, and Play.OkAndGo
 * comes before any racing.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class FlowTests
{
    /// <summary>
    /// Runs one sprint100 race that taps as Play.Tap(i, 4) says, and returns the human's first
    /// round time. With pause set, frame 201 instead pauses, holds the pause for 100 frames,
    /// unpauses and waits out the countdown, so both runs tap on the same frame numbers.
    /// </summary>
    static float RaceWithPause(bool pause)
    {
        Scene scene = Play.Start(GameMaster.GameMode.sprint100);
        Play.OkAndGo(scene);
        for (int i = 0; Play.Playing; i++)
        {
            if (pause && i == 201)
            {
                Vector2 at = scene.human.position;
                scene.Frame("p");
                Assert.Equal(GameMaster.GameState.Paused, Play.State);
                Play.Frames(scene, 100);
                Assert.Equal(at, scene.human.position);
                Assert.False(scene.gameMaster.currentEventMaster.uiManager.runningControls.gameObject.activeSelf);
                Assert.Equal("Paused", Play.Shown(scene, "Paused"));
                Assert.Equal(4, Play.Rows(scene).Length);

                scene.Frame("p");
                // The second press starts the resume countdown: the controls already take input,
                // yet the state stays Paused until the countdown ends.
                Assert.True(scene.gameMaster.currentEventMaster.uiManager.runningControls.TakesInput);
                Assert.Equal(GameMaster.GameState.Paused, Play.State);
                // Stops 10 frames short of the countdown's end, so its last number is still shown.
                // With a 3 s countdown and 0.02 s frames, that is 150 - 10 = 140 frames.
                Play.Frames(scene, (int)(GameFlowManager.instance.countdownSeconds / Scene.FrameSeconds) - 10);
                Assert.Equal(at, scene.human.position);
                Assert.Equal("1", GameFlowManager.instance.statusText.text);
                // The frame that ends the countdown moves the athletes, as frame i would have.
                while (Play.State == GameMaster.GameState.Paused)
                    scene.Frame();
                Assert.Equal("Go!", GameFlowManager.instance.statusText.text);
                continue;
            }
            scene.Frame(Play.Tap(i, 4));
        }
        return scene.human.roundTimes[0];
    }

    [Fact]
    public void APausedRaceStandsStillAndItsTimeLeavesThePauseOut()
    {
        // The times must agree to two decimal places, so neither the paused frames nor the
        // countdown count toward the race time.
        Assert.Equal(RaceWithPause(false), RaceWithPause(true), 2);
    }

    [Fact]
    public void PauseWorksOnlyInPlayAndResumesAtOnceWhereThereIsNoCountdown()
    {
        Scene scene = Play.Start(GameMaster.GameMode.poleVault);
        scene.Frame("p");
        // Before OkAndGo the game is in PreGame, and the pause key does nothing.
        Assert.Equal(GameMaster.GameState.PreGame, Play.State);

        Play.OkAndGo(scene);
        Play.Frames(scene, 20, "a");
        scene.Frame("p");
        Assert.True(GameMaster.isPaused);
        // This frame releases p so that the next p is a fresh key-down. Two frames in a row with p
        // held count as only one press.
        scene.Frame();
        scene.Frame("p");
        // This event has no resume countdown, so a single unpause returns straight to Playing.
        Assert.False(GameMaster.isPaused);
        Assert.Equal(GameMaster.GameState.Playing, Play.State);

        Play.Race(scene, 4);
        scene.Frame("p");
        // Once the race has ended, the state is MidGame and p no longer pauses.
        Assert.Equal(GameMaster.GameState.MidGame, Play.State);
    }

    [Fact]
    public void EveryCoachLineTheGameBuildsIsInTheLocaleFile()
    {
        string[] keys =
        {
            ".intro", ".round_win", ".match_lastchance", ".match_lastchance_win", ".match_lose", ".round_win.fault",
            ".round_win.good", ".round_win.regular", ".round_win.bad", ".match_win.gold", ".match_win.silver",
            ".match_win.bronze", ".match_win.nomedal"
        };
        // Only the modes up to poleVault in the enum's order are checked.
        foreach (GameMaster.GameMode mode in Enum.GetValues<GameMaster.GameMode>().Where(mode => mode <= GameMaster.GameMode.poleVault))
        {
            foreach (string key in keys.Select(key => "ui." + mode.ToString().ToLower() + key))
                Assert.NotEqual(key, LocaleLoader.GetString(key));
        }
        foreach (string key in new[] { "ui.time", "ui.speed", "ui.distance", "ui.height", "fail" })
            Assert.NotEqual(key, LocaleLoader.GetString(key));
    }

    [Theory]
    [InlineData(true, false, "ZO-Training")]
    [InlineData(false, true, "ZO-Training")]
    [InlineData(false, false, "ZO-Profile")]
    public void TheTrainingButtonLeavesForTrainingWhenItIsDueElseForTheProfile(bool freeTraining, bool rewardDue, string level)
    {
        Scene scene = Play.Start(GameMaster.GameMode.sprint100, saved =>
        {
            saved.FirstTrainingFreeEnable = freeTraining;
            // rewardDue puts the next reward an hour in the past, so it is already due. Otherwise
            // the reward is an hour ahead.
            saved.NextRewardTime = DateTime.UtcNow.AddHours(rewardDue ? -1 : 1);
        });
        Play.OkAndGo(scene);
        Play.Race(scene, 9);
        scene.Frame("t");
        // After the first round, the button loads no level.
        Assert.Null(Application.loadedLevel);

        Play.Ok(scene);
        Play.OkAndGo(scene);
        Play.Race(scene, 12);
        scene.Frame("t");
        Assert.Equal(level, Application.loadedLevel);
        // Only the trip to the profile marks the player as coming from a discipline.
        Assert.Equal(level == "ZO-Profile", SaveData.Instance.ComingFromDiscipline);
        Assert.False(TouchBlocker.Instance.isActive);
    }

    [Fact]
    public void TheSavedZombieIsThePlayersFaceAndSkeletonAndTheIconIsTheEvent()
    {
        Scene scene = Play.Start(GameMaster.GameMode.hurdling110, saved => saved.CurrentZombiePlayer = ZombieState.ZombieNames.Fred);

        Assert.Equal("Fred's face", Play.Shown(scene, "Face"));
        Assert.Equal("hurdling110 icon", Play.Shown(scene, "Icon"));
        Assert.Equal("Fred", scene.human.zombieAnimator.skeleton.name);
        Assert.Equal("Fred", scene.avatar.zombieAnimator.skeleton.name);
        // athletes[0] is the human, so the rivals are the athletes after it, and none of them may
        // wear the player's zombie.
        Assert.DoesNotContain(scene.athletes.Skip(1), rival => rival.currentName == ZombieState.ZombieNames.Fred);
    }
}
