// Replacement for the SecurePlayerPrefs plug-in (not the plug-in): keeps the values and saves them,
// unencrypted, to a plain file named by SECURE_PLAYER_PREFS_FILE, else SecurePlayerPrefs.txt in the
// working directory, so that a second run reads what the first saved.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

public static class SecurePlayerPrefs
{
    private static readonly Dictionary<string, string> values = new Dictionary<string, string>();

    private static string FilePath => Environment.GetEnvironmentVariable("SECURE_PLAYER_PREFS_FILE") ?? "SecurePlayerPrefs.txt";

    public static void Init()
    {
        values.Clear();
        if (!File.Exists(FilePath)) return;
        foreach (string line in File.ReadAllLines(FilePath))
        {
            int split = line.IndexOf('=');
            if (split > 0) values[line.Substring(0, split)] = line.Substring(split + 1);
        }
    }

    public static int GetInt(string key, int defaultValue) => values.TryGetValue(key, out string v) ? int.Parse(v) : defaultValue;
    public static void SetInt(string key, int value) => values[key] = value.ToString();
    public static bool GetBool(string key, bool defaultValue) => values.TryGetValue(key, out string v) ? v == "1" : defaultValue;
    public static void SetBool(string key, bool value) => values[key] = value ? "1" : "0";

    public static void DeleteAll()
    {
        values.Clear();
        Save();
    }

    public static void Save() => File.WriteAllLines(FilePath, values.Select(p => p.Key + "=" + p.Value));
}
