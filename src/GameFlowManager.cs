/*
 * Pause keeps the current game state and status text, switches to Paused, and swaps the HUD for
 * the fixture. Resume swaps them back and either ends the pause at once or sets a time
 * countdownSeconds ahead. While that time is pending, Update writes the whole seconds left into
 * the status text. EndPause then restores the saved state and text and adds the pause's length to
 * the race master's pauseTime.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Pause and resume. Pausing hides the HUD and shows the fixture paused; resuming brings the HUD
/// back, after a short countdown where allowPauseCountdown allows it. The race time leaves the
/// pause out.
/// </summary>
public class GameFlowManager : MonoBehaviour
{
    public static GameFlowManager instance;
    public static bool allowPauseCountdown;

    public GameObject statusBox;
    public Text statusText;
    public float countdownSeconds = 3f;

    GameMaster.GameState pausedState;
    string pausedStatus;
    float pauseStart;
    /// <summary>
    /// Below zero means no countdown is pending, which is what IsResuming tests.
    /// </summary>
    float resumeAt = -1f;

    void Awake()
    {
        instance = this;
        allowPauseCountdown = false;
    }

    public void Pause()
    {
        GameMaster gameMaster = GameMaster.instance;
        pausedState = GameMaster.CurrentGameState;
        pausedStatus = statusText.text;
        GameMaster.CurrentGameState = GameMaster.GameState.Paused;
        GameMaster.isPaused = true;
        pauseStart = Time.time;

        gameMaster.currentEventMaster.HideAllHUD();
        statusBox.SetActive(false);
        gameMaster.fixture.gameObject.SetActive(true);
        gameMaster.fixture.Pause();
        gameMaster.fixture.showFixture(gameMaster.GetHumanPlayer());
    }

    public void Resume()
    {
        GameMaster gameMaster = GameMaster.instance;
        gameMaster.fixture.Hide();
        gameMaster.fixture.UnPause();
        gameMaster.fixture.gameObject.SetActive(false);
        gameMaster.currentEventMaster.ShowMidGUI();

        if (allowPauseCountdown)
            resumeAt = Time.time + countdownSeconds;
        else
            EndPause();
    }

    public bool IsResuming
    {
        get { return resumeAt >= 0f; }
    }

    void Update()
    {
        if (!IsResuming)
            return;

        // With 2.4 s left the text shows 3, and with 0.3 s left it shows 1.
        if (Time.time >= resumeAt)
            EndPause();
        else
            statusText.text = ((int)(resumeAt - Time.time) + 1).ToString();
    }

    void EndPause()
    {
        resumeAt = -1f;
        // Measured from the call to Pause, so any countdown also counts as paused time.
        GameMaster.GetRaceMaster.pauseTime += Time.time - pauseStart;
        GameMaster.CurrentGameState = pausedState;
        GameMaster.isPaused = false;
        statusText.text = pausedStatus;
    }
}
