using System;
using System.IO;
using System.Text.Json;

/// <summary>
/// The player's saved data, kept in save.json between runs. Its folder is the ZOMBIE_SAVE_DIR
/// setting, else the user's local application data.
/// </summary>
[Serializable]
public class SaveData
{
    static string folder = Environment.GetEnvironmentVariable("ZOMBIE_SAVE_DIR") ??
        Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ZombieAthletics");
    static SaveData instance;
    static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

    public bool newPlayer = true;
    public ZombieState.ZombieNames CurrentZombiePlayer;
    public string PlayerName = "";
    public bool FirstTrainingFreeEnable;
    public bool ComingFromDiscipline;
    public bool HasFingerTapped;
    public DateTime NextRewardTime;
    public DisciplineTimes[] disciplines = new DisciplineTimes[0];

    /// <summary>
    /// Setting the folder drops the loaded data, so the next use reads that folder's file.
    /// </summary>
    public static string Folder
    {
        get { return folder; }
        set { folder = value; instance = null; }
    }

    public static SaveData Instance
    {
        get
        {
            if (instance == null)
                Load();
            return instance;
        }
    }

    static string FilePath
    {
        get { return Path.Combine(folder, "save.json"); }
    }

    public static void Load()
    {
        instance = File.Exists(FilePath)
            ? JsonSerializer.Deserialize<SaveData>(File.ReadAllText(FilePath), options)
            : new SaveData();
    }

    public void Save()
    {
        Directory.CreateDirectory(folder);
        File.WriteAllText(FilePath, JsonSerializer.Serialize(this, options));
    }

    public DisciplineTimes GetDisciplineTimes(GameMaster.GameMode mode)
    {
        return disciplines[(int)mode];
    }
}
