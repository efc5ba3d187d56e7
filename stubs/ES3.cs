// Stand-in for Easy Save 3 (ES3): keeps keys and values in a plain text file, one "key=value" a
// line, under Application.persistentDataPath. Loading from a missing file or key throws, as the
// game's callers expect. Values: bool, int, float and Vector3.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public static class ES3
{
    static string PathOf(string file) => Path.Combine(Application.persistentDataPath, file);

    static Dictionary<string, string> Read(string file) => !FileExists(file) ? new Dictionary<string, string>() :
        File.ReadAllLines(PathOf(file)).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1]);

    public static bool FileExists(string file) => File.Exists(PathOf(file));
    public static bool KeyExists(string key, string file) => Read(file).ContainsKey(key);
    public static void DeleteFile(string file) => File.Delete(PathOf(file));

    public static void Save<T>(string key, T value, string file)
    {
        Dictionary<string, string> entries = Read(file);
        entries[key] = value is Vector3 v ? string.Join(",", new[] { v.x, v.y, v.z }.Select(f => f.ToString(CultureInfo.InvariantCulture)))
            : Convert.ToString(value, CultureInfo.InvariantCulture);
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllLines(PathOf(file), entries.Select(e => e.Key + "=" + e.Value));
    }

    public static T Load<T>(string key, string file)
    {
        if (!FileExists(file))
            throw new FileNotFoundException("File \"" + PathOf(file) + "\" could not be found.");
        if (!Read(file).TryGetValue(key, out string s))
            throw new KeyNotFoundException("Key \"" + key + "\" was not found in file \"" + file + "\".");
        if (typeof(T) == typeof(Vector3))
        {
            float[] f = s.Split(',').Select(x => float.Parse(x, CultureInfo.InvariantCulture)).ToArray();
            return (T)(object)new Vector3(f[0], f[1], f[2]);
        }
        return (T)Convert.ChangeType(s, typeof(T), CultureInfo.InvariantCulture);
    }
}
