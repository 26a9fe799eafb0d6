using UnityEngine;

/// <summary>
/// The meet's rounds. Stage 0 is the first round, 1 the last chance, 2 the semi-final and 3 the
/// final. The human's place in each race picks the stage of its next race; the rivals of each race
/// come from the meet's field of zombies.
/// </summary>
public class RaceRounds : MonoBehaviour
{
    /// <summary>
    /// A rival of the meet, run in a race by a ZombieAI.
    /// </summary>
    public class SimPlayer
    {
        public ZombieState.ZombieNames name;

        public override string ToString()
        {
            return name.ToString();
        }
    }

    public int playerCurrentFlow;
    public int playerStage;

    SimPlayer[] field;
    int[] flow = new int[4];

    public void Init(ZombieState.ZombieNames humanName)
    {
        field = new SimPlayer[System.Enum.GetValues(typeof(ZombieState.ZombieNames)).Length - 1];
        int count = 0;
        foreach (ZombieState.ZombieNames zombie in System.Enum.GetValues(typeof(ZombieState.ZombieNames)))
        {
            if (zombie != humanName)
                field[count++] = new SimPlayer { name = zombie };
        }

        for (int i = field.Length - 1; i > 0; i--)
        {
            int j = Random.Range(0, i + 1);
            SimPlayer swap = field[i];
            field[i] = field[j];
            field[j] = swap;
        }

        playerCurrentFlow = 0;
        playerStage = 0;
        flow[0] = 0;
        LoadNewRound();
    }

    /// <summary>
    /// Puts the rivals of the human's current race on the computer athletes; the same race always
    /// gets the same rivals.
    /// </summary>
    public void LoadNewRound()
    {
        int rival = 0;
        foreach (ZombieState zombie in GameMaster.instance.GetPlayers())
        {
            if (zombie.AIControlled)
            {
                SimPlayer simPlayer = field[(playerCurrentFlow * 3 + rival++) % field.Length];
                zombie.currentName = simPlayer.name;
                zombie.zombieAI.mySimPlayer = simPlayer;
            }
        }
    }

    public int GetCurrentFlow(int race)
    {
        return flow[race];
    }

    /// <summary>
    /// From the human's place: a first round won leads to the semi-final and a lost one to the last
    /// chance; a last chance or semi-final won leads on and a lost one out; after the final, out
    /// (playerStage -2).
    /// </summary>
    public void AssignPlayersForNextRound(int round, ZombieState[] finishOrder, float humanTime)
    {
        int stage = flow[playerCurrentFlow];
        bool won = CheckPosition(stage, System.Array.IndexOf(finishOrder, GameMaster.instance.GetHumanPlayer()));

        if (stage == 0)
            playerStage = won ? 2 : 1;
        else if (stage == 3 || !won)
            playerStage = -2;
        else
            playerStage = stage + 1;

        if (playerStage != -2)
            flow[++playerCurrentFlow] = playerStage;
    }

    /// <summary>
    /// The first two of a race go through; the first three of the final win a medal.
    /// </summary>
    public bool CheckPosition(int round, int index)
    {
        return index >= 0 && index < (round == 3 ? 3 : 2);
    }
}
