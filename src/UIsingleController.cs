using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The fixture's rows of competitors, in result order: the finishing order in a race, the best mark
/// in a jump. The methods that rank return the human's place, 0 first.
/// </summary>
public class UIsingleController : MonoBehaviour
{
    public UIzombie[] rows;
    public Image[] faces;
    public Image[] medalFlags;
    public Image noFlag;

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void SetStartingFaces(ZombieState me)
    {
        Fill(GameMaster.instance.GetPlayers(), me, false, false);
    }

    public void ShowFixtureFinal()
    {
        SetStartingFaces(GameMaster.instance.GetHumanPlayer());
    }

    public int SetFaces(ZombieState me)
    {
        return Fill(ResultOrder(), me, true, false);
    }

    public int SetFinalFaces(ZombieState me)
    {
        bool final = !GameMaster.RunningEvent || me.currentRound == 3;
        int place = Fill(ResultOrder(), me, true, final);
        // Only the final of a race gives medals; a jump needs a valid mark.
        return final && Result(me) > 0 ? place : Mathf.Max(place, 3);
    }

    static ZombieState[] ResultOrder()
    {
        ZombieState[] players = GameMaster.instance.GetPlayers();
        if (GameMaster.RunningEvent)
        {
            List<ZombieState> order = new List<ZombieState>(GameMaster.GetRaceMaster.stopwatch);
            order.AddRange(players.Where(player => !order.Contains(player)));
            return order.ToArray();
        }
        return players.OrderByDescending(Result).ToArray();
    }

    /// <summary>
    /// A racer's time in this race; a jumper's mark in this attempt, or its best at the end.
    /// </summary>
    public static float Result(ZombieState player)
    {
        EventMaster master = GameMaster.instance.currentEventMaster;
        if (!GameMaster.RunningEvent && master.currentStatus == EventMaster.EventStatus.Ended)
            return player.GetBestTime();
        return player.roundTimes[Mathf.Clamp(master.currentRound, 0, player.roundTimes.Length - 1)];
    }

    int Fill(ZombieState[] order, ZombieState me, bool withResults, bool withMedals)
    {
        for (int i = 0; i < rows.Length; i++)
        {
            rows[i].gameObject.SetActive(i < order.Length);
            if (i >= order.Length)
                continue;

            ZombieState zombie = order[i];
            rows[i].setName(zombie.currentName.ToString());
            rows[i].setFace(faces[(int)zombie.currentName]);
            if (withResults && Result(zombie) > 0)
                rows[i].setTime(Result(zombie));
            else
                rows[i].setTime(-1);

            if (zombie == me)
                rows[i].highlightMe();
            else
                rows[i].shutdownMe();

            rows[i].changeFlag(withMedals && i < medalFlags.Length ? medalFlags[i] : noFlag);
        }
        return System.Array.IndexOf(order, me);
    }
}
