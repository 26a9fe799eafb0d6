using UnityEngine;

/// <summary>
/// Tuning of the rivals' pacing: the speed floor of each event, the top speed of each stage of the
/// meet and how a rival answers the human's lead.
/// </summary>
public class IAmanager
{
    public static readonly IAmanager Instance = new IAmanager();

    /// <summary>
    /// Lowest pace in metres a second, by game mode value; the jumps have none.
    /// </summary>
    public float[] disciplinesFloor = { 0f, 7.5f, 6.5f, 6f, 0f, 0f, 0f, 0f };

    /// <summary>
    /// Factor on the pace by stage (first round, last chance, semi-final, final), sampled at random.
    /// </summary>
    public AnimationCurve[] IARunningTopSpeed =
    {
        AnimationCurve.Linear(0f, 0.9f, 1f, 1.02f),
        AnimationCurve.Linear(0f, 0.92f, 1f, 1.04f),
        AnimationCurve.Linear(0f, 0.95f, 1f, 1.06f),
        AnimationCurve.Linear(0f, 0.97f, 1f, 1.08f)
    };

    /// <summary>
    /// Change of pace of a rival ahead of the human, and of one behind it.
    /// </summary>
    public AnimationCurve IARunningSpeedWinning = AnimationCurve.Linear(0f, -0.06f, 1f, 0.02f);
    public AnimationCurve IARunningSpeedLosing = AnimationCurve.Linear(0f, 0f, 1f, 0.08f);

    public AnimationCurve IARunningFinal = AnimationCurve.Linear(0f, 1f, 1f, 1.04f);

    public float secondsToCheckInRunning = 2f;

    /// <summary>
    /// Share of its speed that a rival keeps after knocking a hurdle.
    /// </summary>
    public float hurdlePenalization = 0.6f;

    public float EvaluateFinal()
    {
        return IARunningFinal.Evaluate(Random.Range(0f, 1f));
    }
}
