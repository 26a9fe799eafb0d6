using UnityEngine;

/// <summary>
/// Base of the event controllers. GameMaster drives the rounds through it: Reset, the starting UI,
/// EventStart, EventLoop while eventOngoing, EventEnd, then AdvanceRound for the next one.
/// </summary>
public abstract class EventMaster : MonoBehaviour
{
    public enum EventStatus
    {
        Playing,
        Ended,
        Fault
    }

    public GameMaster gameMaster;
    public UIManager uiManager;
    public ZombieState humanPlayer;

    public int currentRound;
    public int matchRounds = 5;
    public int faultCount;
    public int maxFailures = 3;

    public bool noOneIsPLaying;
    public bool eventOngoing;
    public bool startFault;

    public EventStatus currentStatus;

    void Start()
    {
        gameMaster = GameMaster.instance;
        if (gameMaster.currentEventMaster == this)
        {
            Initialize();
        }
    }

    protected virtual void Initialize()
    {
    }

    /// <summary>
    /// Resets every player and the round's flags; a full reset goes back to the first round.
    /// </summary>
    public virtual void Reset(bool fullReset)
    {
        if (fullReset)
        {
            currentRound = 0;
        }

        humanPlayer = gameMaster.GetHumanPlayer();
        noOneIsPLaying = false;
        eventOngoing = false;
        startFault = false;
        currentStatus = EventStatus.Playing;
        gameMaster.playerEndedRound = false;

        foreach (ZombieState player in gameMaster.GetPlayers())
        {
            player.Reset(fullReset);
        }
    }

    /// <summary>
    /// Moves on to the next round, or repeats this one after a fault.
    /// </summary>
    public virtual void AdvanceRound()
    {
        if (!startFault)
        {
            currentRound++;
        }
    }

    protected virtual void UpdateStatusText()
    {
    }

    public abstract void ShowStartingUI();
    public abstract void EventStart();
    public abstract void EventLoop();
    public abstract void EventEnd();
    public abstract void HideAllHUD();
    public abstract void ShowMidGUI();
    public abstract void EndRound();

    public void FailRound()
    {
        FailRound(1);
    }

    /// <summary>
    /// Counts faults against the player: the round is repeated, and at maxFailures the event ends
    /// on a fault.
    /// </summary>
    public void FailRound(int faults)
    {
        humanPlayer.Fault();
        startFault = true;
        faultCount += faults;
        if (faultCount >= maxFailures)
        {
            setCurrentStatus(EventStatus.Fault);
        }
    }

    public void setCurrentStatus(EventStatus status)
    {
        currentStatus = status;
    }

    public void EndGameDelay(float seconds)
    {
        Invoke("EndEvent", seconds);
    }

    void EndEvent()
    {
        eventOngoing = false;
    }
}
