using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A record line of the fixture: the event's world record, or the player's own best.
/// </summary>
public class FixtureRecords : MonoBehaviour
{
    public Text text;
    public bool ownRecord;

    /// <summary>
    /// World records by game mode value: seconds for the races, metres for the jumps and throws.
    /// </summary>
    public float[] worldRecords = { 0f, 9.58f, 12.80f, 43.03f, 8.95f, 6.26f, 98.48f, 86.74f };

    public void UpdateText()
    {
        float record = ownRecord
            ? SaveData.Instance.GetDisciplineTimes(GameMaster.CurrentGameMode).best
            : worldRecords[(int)GameMaster.CurrentGameMode];
        text.text = record > 0 ? record.ToString("N2") : "-";
    }

    public void UpdatePause(bool paused)
    {
        gameObject.SetActive(paused);
    }
}
