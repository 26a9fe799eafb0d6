/*
 * Plays the sprint and hurdle events through the Play helpers and checks placings, stages, rival
 * pacing, false starts, ties, hurdles and 400 m stamina. Each test starts from Play.Start, with a
 * fresh save folder and one frame, then feeds keys frame by frame. Play.Race taps on a fixed beat
 * until the round stops playing; a smaller tapEvery means harder tapping, so 3 is the fastest beat
 * used and 9 the slowest. Stage names, dialog lines and lap labels are read after each step, so
 * the steps within a test depend on their order.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RaceTests
{
    /// <summary>
    /// Names of every athlete but the first, compared as a whole between rounds.
    /// </summary>
    static string[] Rivals(Scene scene)
    {
        return scene.athletes.Skip(1).Select(athlete => athlete.currentName.ToString()).ToArray();
    }

    [Fact]
    public void TheMeetGoesRoundByRoundFromThePlayersPlaceToTheMedals()
    {
        Scene scene = Play.Start(GameMaster.GameMode.sprint100);
        Assert.Equal(Play.Key(".intro"), Play.Line(scene));
        Assert.Equal("First round", Play.Shown(scene, "Stage"));
        Assert.Equal(3, Rivals(scene).Distinct().Count());
        Assert.DoesNotContain("Otto", Rivals(scene));
        string[] firstRivals = Rivals(scene);

        Play.OkAndGo(scene);
        Assert.Equal("Tap A and D in turn!", Play.Shown(scene, "Hint"));
        // A key every ninth frame places the player at end position 3, fourth since 0 is first,
        // yet the meet goes on.
        Play.Race(scene, 9);
        float slowTime = scene.human.roundTimes[0];
        Assert.Equal(GameMaster.GameState.MidGame, Play.State);
        Assert.Equal(3, scene.human.getEndPosition());
        Assert.Equal("Otto", Play.Rows(scene)[3]);
        Assert.Equal(Play.Key(".round_win.regular"), Play.Line(scene));
        Assert.Equal(slowTime.ToString("n2"), Play.Laps(scene)[0]);

        Play.Ok(scene);
        // Placing fourth leads to a "Last chance" round against a new set of rivals instead of the
        // semi-final.
        Assert.Equal("Last chance", Play.Shown(scene, "Stage"));
        Assert.NotEqual(firstRivals, Rivals(scene));
        Play.OkAndGo(scene);
        Assert.Null(Play.Shown(scene, "Hint"));
        Play.Race(scene, 4);
        // Tapping every fourth frame must beat the first round's time by more than 3 s and win the
        // heat.
        Assert.True(scene.human.roundTimes[1] < slowTime - 3);
        Assert.Equal(0, scene.human.getEndPosition());
        Assert.Equal(Play.Key(".round_win.good"), Play.Line(scene));

        Play.Ok(scene);
        Assert.Equal("Semi-final", Play.Shown(scene, "Stage"));
        Play.OkAndGo(scene);
        Play.Race(scene, 3);
        Play.Ok(scene);
        Assert.Equal("Final", Play.Shown(scene, "Stage"));
        Play.OkAndGo(scene);
        Play.Race(scene, 3);

        Assert.Equal(GameMaster.GameState.EndGame, Play.State);
        Assert.Equal(Play.Key(".match_win.gold"), Play.Line(scene));
        Assert.Equal("gold", scene.gameMaster.fixture.zController.rows[0].flag.sprite.name);
        Assert.True(scene.gameMaster.fixture.continueButton.activeSelf);
        Assert.Equal(Color.yellow, scene.gameMaster.lapTimes.GetComponentsInChildren<UnityEngine.UI.Text>()[3].color);

        // Reassigns the folder to itself before reading SaveData.Instance, as Play.Start does
        // after its save. The stored last speed is 100 over the final's time, so 10.5 s gives
        // about 9.524.
        SaveData.Folder = SaveData.Folder;
        Assert.Equal(100f / scene.human.roundTimes[3], SaveData.Instance.GetDisciplineTimes(GameMaster.GameMode.sprint100).getLastSpeed(), 3);

        scene.Frame("o");
        Assert.Equal("ZO-Training", Application.loadedLevel);
    }

    [Fact]
    public void TheRivalsEaseToThePaceOfThePlayersSavedSpeeds()
    {
        Scene scene = Play.Start(GameMaster.GameMode.sprint100);
        Play.OkAndGo(scene);
        // For 150 frames no key is pressed, so the speeds read below come from the rivals' own
        // pacing.
        Play.Frames(scene, 150);
        float[] newPlayerPace = scene.athletes.Skip(1).Select(rival => rival.runningBehaviour.currentRunSpeed).ToArray();
        Assert.All(newPlayerPace, speed => Assert.InRange(speed, 6.5f, 8f));

        // A saved 100 m result, written before the scene is built, lifts the rivals from the 6.5
        // to 8 band into 8.5 to 11 and hides the hint.
        scene = Play.Start(GameMaster.GameMode.sprint100, saved => saved.GetDisciplineTimes(GameMaster.GameMode.sprint100).AddResult(10f, 10f));
        Play.OkAndGo(scene);
        Assert.Null(Play.Shown(scene, "Hint"));
        Play.Frames(scene, 150);
        Assert.All(scene.athletes.Skip(1), rival => Assert.InRange(rival.runningBehaviour.currentRunSpeed, 8.5f, 11f));
    }

    [Fact]
    public void AFalseStartRepeatsTheRoundAndTheThirdInARowEndsTheEvent()
    {
        Scene scene = Play.Start(GameMaster.GameMode.sprint100);
        string[] rivals = Rivals(scene);
        for (int fault = 1; fault <= 3; fault++)
        {
            scene.Frame("o");
            // An A press on the frame straight after OK is flagged as a false start.
            scene.Frame("a");
            Assert.True(GameMaster.isStartFault);
            scene.Frame();
            if (fault < 3)
            {
                Assert.Equal(GameMaster.GameState.MidGame, Play.State);
                Assert.Equal(Play.Key(".round_win.fault"), Play.Line(scene));
                // Each fault fills the next lap label with X, and the first round restarts with
                // the same rivals.
                Assert.Equal("X", Play.Laps(scene)[fault - 1]);
                Play.Ok(scene);
                Assert.Equal("First round", Play.Shown(scene, "Stage"));
                Assert.Equal(rivals, Rivals(scene));
            }
        }

        Assert.Equal(GameMaster.GameState.EndGame, Play.State);
        Assert.True(scene.gameMaster.fixture.faultGame.activeSelf);
        Assert.Equal(LocaleLoader.GetString("fail"), Play.Line(scene));
    }

    [Fact]
    public void APlayerWhoPressesNothingAfterTheStartFailsTheEvent()
    {
        Scene scene = Play.Start(GameMaster.GameMode.sprint100);
        Play.OkAndGo(scene);
        // Steps just past the idle limit. With idleSeconds 5 and FrameSeconds 0.02 that is 250 + 2
        // frames, and the 2 covers truncation by the int cast.
        Play.Frames(scene, (int)(scene.gameMaster.idleSeconds / Scene.FrameSeconds) + 2);

        Assert.Equal(GameMaster.GameState.EndGame, Play.State);
        Assert.True(scene.gameMaster.fixture.faultGame.activeSelf);
        Assert.True(scene.human.position.x < 1f);
    }

    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    [InlineData(4)]
    public void TheCheatPlacesThePlayer(int place)
    {
        Scene scene = Play.Start(GameMaster.GameMode.sprint100);
        Play.OkAndGo(scene);
        Play.Frames(scene, 1);
        // Cheat takes a one-based place, while stopwatch is indexed from zero, hence place - 1
        // below.
        GameMaster.GetRaceMaster.Cheat(place);
        Play.Race(scene, 4);

        Assert.Same(scene.human, GameMaster.GetRaceMaster.stopwatch[place - 1]);
    }

    [Fact]
    public void APlayerTiedWithTheRacerAheadIsMovedAheadAndGoesOnByThatPlace()
    {
        Scene scene = Play.Start(GameMaster.GameMode.sprint100);
        Play.OkAndGo(scene);
        Play.Frames(scene, 1);
        RaceMaster race = GameMaster.GetRaceMaster;
        race.Cheat(3);
        // Stops as soon as the human has finished but while the round is still playing, so another
        // racer's time can be edited before it ends.
        for (int i = 0; !scene.human.endedRace; i++)
            scene.Frame(Play.Tap(i, 4));
        Assert.Same(scene.human, race.stopwatch[2]);
        // Copies the human's time onto the racer in stopwatch slot 1 to force an exact tie. The
        // human is then expected in slot 1, at end position 1, and to reach the semi-final.
        race.stopwatch[1].roundTimes[0] = scene.human.roundTimes[0];
        Play.Race(scene, 4);

        Assert.Same(scene.human, race.stopwatch[1]);
        Assert.Equal(1, scene.human.getEndPosition());
        Play.Ok(scene);
        Assert.Equal("Semi-final", Play.Shown(scene, "Stage"));
    }

    [Fact]
    public void HurdlesAreClearedByJumpingAndKnockedOverByRunningIntoThem()
    {
        Scene scene = Play.Start(GameMaster.GameMode.hurdling110);
        Hurdle[] hurdles = Object.FindObjectsOfType<Hurdle>();
        Hurdle[] mine = hurdles.Where(hurdle => hurdle.senda == 0).ToArray();
        Play.OkAndGo(scene);
        // The action key is held whenever one of the senda 0 hurdles lies more than 0.5 and less
        // than 2.5 ahead of the human.
        Play.Race(scene, 4, () => mine.Any(hurdle => hurdle.poss - scene.human.position.x is > 0.5f and < 2.5f));
        float clearTime = scene.human.roundTimes[0];
        Assert.DoesNotContain(mine, hurdle => hurdle.knocked);
        // None of the human's hurdles fall, but between 1 and 12 of the others are expected down.
        Assert.InRange(hurdles.Count(hurdle => hurdle.knocked), 1, 12);

        Play.Ok(scene);
        // Dismissing the result screen sets every hurdle upright again.
        Assert.DoesNotContain(hurdles, hurdle => hurdle.knocked);
        Play.OkAndGo(scene);
        Play.Race(scene, 4);
        Assert.All(mine, hurdle => Assert.True(hurdle.knocked));
        // Running through every hurdle is expected to cost more than 2 s.
        Assert.True(scene.human.roundTimes[1] > clearTime + 2);
    }

    [Fact]
    public void The400mStaminaFallsWithHardTappingComesBackWhenItEasesAndLowStaminaGainsLess()
    {
        Scene scene = Play.Start(GameMaster.GameMode.sprint400);
        GaugeBar stamina = scene.gameMaster.currentEventMaster.uiManager.staminaBar;
        Play.OkAndGo(scene);
        Assert.True(stamina.gameObject.activeSelf);

        // One frame counter runs across all three loops, so the A/D alternation never restarts
        // between beats.
        int frame = 0;
        for (; frame < 300; frame++)
            scene.Frame(Play.Tap(frame, 3));
        float tired = stamina.gaugeValue;
        float fastSpeed = scene.human.runningBehaviour.currentRunSpeed;
        Assert.InRange(tired, 0.3f, 0.7f);
        for (; frame < 500; frame++)
            scene.Frame(Play.Tap(frame, 8));
        Assert.True(stamina.gaugeValue > tired);

        for (; frame < 1400; frame++)
            scene.Frame(Play.Tap(frame, 3));
        Assert.True(stamina.gaugeValue < 0.05f);
        // Drained stamina is expected to cut the speed by over 2 below the earlier fast pace.
        Assert.True(scene.human.runningBehaviour.currentRunSpeed < fastSpeed - 2);

        Play.Race(scene, 3);
        Assert.False(stamina.gameObject.activeSelf);
        Assert.Equal(400f, GameMaster.GetRaceMaster.endingLineX);
    }
}
