using System.Linq;
using UnityEngine;
using Xunit;

public class RaceTests
{
    [Fact]
    public void The100mRoundRunsFromThePreGameScreenToTheMidGameScreen()
    {
        Scene scene = Play.Start(GameMaster.GameMode.sprint100);
        Assert.Equal(GameMaster.GameState.PreGame, Play.State);
        Assert.Equal(LocaleLoader.GetString("ui.sprint100.intro"), Play.Line(scene));

        Play.OkAndGo(scene);
        Play.Race(scene, 4);

        Assert.Equal(GameMaster.GameState.MidGame, Play.State);
        RaceMaster race = GameMaster.GetRaceMaster;
        Assert.Equal(4, race.stopwatch.Count);
        Assert.Same(scene.human, race.stopwatch[0]);
        Assert.InRange(scene.human.roundTimes[0], 10f, 13f);
    }
}
