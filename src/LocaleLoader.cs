using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// The game's strings, read once from locale.txt beside the game (one key=value a line, # comments).
/// A missing key gives the key itself.
/// </summary>
public static class LocaleLoader
{
    static Dictionary<string, string> strings;

    public static string GetString(string key)
    {
        if (strings == null)
        {
            strings = new Dictionary<string, string>();
            foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "locale.txt")))
            {
                int split = line.IndexOf('=');
                if (!line.StartsWith("#") && split > 0)
                    strings[line.Substring(0, split).Trim()] = line.Substring(split + 1).Trim();
            }
        }

        string value;
        return strings.TryGetValue(key, out value) ? value : key;
    }
}
