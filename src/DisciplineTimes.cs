using System;
using System.Collections.Generic;

/// <summary>
/// The player's record in one event: the average speed of each run (race length / time, in the
/// units of ZombieRun.currentRunSpeed) and the best result.
/// </summary>
[Serializable]
public class DisciplineTimes
{
    public List<float> speeds = new List<float>();
    public float best;

    /// <summary>
    /// Keeps a result: the lowest time in a race, the highest mark in a distance event.
    /// </summary>
    public void AddResult(float result, float speed)
    {
        if (speed > 0)
            speeds.Add(speed);

        if (best <= 0 || (GameMaster.IsDistanceGame() ? result > best : result < best))
            best = result;
    }

    public float getAverageSpeed()
    {
        return Average(speeds.Count);
    }

    public float getAverageSpeedLastFive()
    {
        return Average(5);
    }

    public float getLastSpeed()
    {
        return Average(1);
    }

    float Average(int lastCount)
    {
        int count = Math.Min(lastCount, speeds.Count);
        if (count == 0)
            return 0f;

        float sum = 0f;
        for (int i = speeds.Count - count; i < speeds.Count; i++)
            sum += speeds[i];
        return sum / count;
    }
}
