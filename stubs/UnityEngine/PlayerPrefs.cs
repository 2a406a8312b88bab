// Part of the plain Unity engine stand-in: not Unity, only what the scripts call.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine;
// Kept in playerprefs.json under persistentDataPath as key -> [type, value].
public static class PlayerPrefs {
    internal static Dictionary<string, string[]> prefs;
    static string dir;

    static Dictionary<string, string[]> Prefs {
        get {
            if (prefs == null) {
                dir = Application.persistentDataPath;
                string f = Path.Combine(dir, "playerprefs.json");
                prefs = File.Exists(f) ? JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(f)) : new Dictionary<string, string[]>();
            }
            return prefs;
        }
    }

    static string Get(string key, string type) {
        string[] v;
        return Prefs.TryGetValue(key, out v) && v[0] == type ? v[1] : null;
    }

    static void Set(string key, string type, string value) {
        string[] v;
        if (Prefs.TryGetValue(key, out v) && v[0] == type && v[1] == value)
            return;
        prefs[key] = new[] { type, value };
        Save();
    }

    public static int GetInt(string key, int defaultValue = 0) {
        string v = Get(key, "int");
        return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture);
    }
    public static float GetFloat(string key, float defaultValue = 0f) {
        string v = Get(key, "float");
        return v == null ? defaultValue : float.Parse(v, CultureInfo.InvariantCulture);
    }
    public static string GetString(string key, string defaultValue = "") => Get(key, "string") ?? defaultValue;
    public static void SetInt(string key, int value) { Set(key, "int", value.ToString(CultureInfo.InvariantCulture)); }
    public static void SetFloat(string key, float value) { Set(key, "float", value.ToString("R", CultureInfo.InvariantCulture)); }
    public static void SetString(string key, string value) { Set(key, "string", value ?? ""); }
    public static bool HasKey(string key) => Prefs.ContainsKey(key);
    public static void DeleteKey(string key) {
        if (Prefs.Remove(key))
            Save();
    }
    public static void Save() {
        var p = Prefs;
        Directory.CreateDirectory(dir);
        File.WriteAllText(Path.Combine(dir, "playerprefs.json"), JsonSerializer.Serialize(p));
    }
}
