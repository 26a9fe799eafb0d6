using System;

/// <summary>
/// Prepares the player's saved data: loads it once, fills a new player's defaults and gives every
/// event its record.
/// </summary>
public static class ProfileData
{
    static bool loaded;

    public static void Initialize()
    {
        if (!loaded)
        {
            SaveData.Load();
            loaded = true;
        }
    }

    public static void SetInitialAttrValues()
    {
        SaveData data = SaveData.Instance;
        if (data.newPlayer)
        {
            data.newPlayer = false;
            data.FirstTrainingFreeEnable = true;
            data.NextRewardTime = DateTime.UtcNow.AddHours(4);
        }
    }

    public static void SetDisciplinePerformances()
    {
        SaveData data = SaveData.Instance;
        int modes = Enum.GetValues(typeof(GameMaster.GameMode)).Length + 1;
        if (data.disciplines.Length < modes)
            Array.Resize(ref data.disciplines, modes);

        for (int i = 0; i < data.disciplines.Length; i++)
        {
            if (data.disciplines[i] == null)
                data.disciplines[i] = new DisciplineTimes();
        }
    }
}
