using UnityEngine;

/// <summary>
/// The event HUD: the two data boards, the run and action buttons and the power and stamina gauges.
/// </summary>
public class UIManager : MonoBehaviour
{
    public DataBoard dataBoardLeft;
    public DataBoard dataBoardRight;
    public RunningControls runningControls;
    public HUDControl actionControls;
    public GaugeBar powerBar;
    public GaugeBar staminaBar;

    public void DeactivateAllHUDGroups()
    {
        runningControls.Hide();
        actionControls.Hide();
        powerBar.Hide();
        staminaBar.Hide();
    }

    /// <summary>
    /// Logs the pace each rival starts the round with, in a debug build.
    /// </summary>
    public void LoadDebug()
    {
        foreach (ZombieState zombie in GameMaster.instance.GetPlayers())
        {
            if (zombie.AIControlled)
                Log.D(zombie.currentName + ": " + zombie.zombieAI.mySimPlayer);
        }
    }
}
