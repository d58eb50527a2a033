// A small working replacement for the PlayerPrefsPro preferences plug-in: the keys are kept in a
// plain text file, one "key=value" a line (arrays comma-separated), readable and editable by hand.
// The file is named by the environment variable PREFS_FILE, else PlayerPrefs.txt in the working folder.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

public static class PlayerPrefsPro
{
	static string FilePath
	{
		get
		{
			string path = Environment.GetEnvironmentVariable("PREFS_FILE");
			return string.IsNullOrEmpty(path) ? "PlayerPrefs.txt" : path;
		}
	}

	static Dictionary<string, string> Load()
	{
		Dictionary<string, string> keys = new Dictionary<string, string>();
		if (File.Exists(FilePath))
			foreach (string line in File.ReadAllLines(FilePath).Where(l => l.Contains('=')))
				keys[line.Substring(0, line.IndexOf('='))] = line.Substring(line.IndexOf('=') + 1);
		return keys;
	}

	static void Save(Dictionary<string, string> keys) => File.WriteAllLines(FilePath, keys.Select(k => k.Key + "=" + k.Value));

	static void Set(string key, string value)
	{
		Dictionary<string, string> keys = Load();
		keys[key] = value;
		Save(keys);
	}

	static string[] Items(string key) => Load().TryGetValue(key, out string v) && v != "" ? v.Split(',') : new string[0];

	public static bool HasKey(string key) => Load().ContainsKey(key);

	public static void DeleteKey(string key)
	{
		Dictionary<string, string> keys = Load();
		if (keys.Remove(key))
			Save(keys);
	}

	public static int GetInt(string key) => Items(key).Select(i => int.Parse(i, CultureInfo.InvariantCulture)).FirstOrDefault();
	public static void SetInt(string key, int value) => Set(key, value.ToString(CultureInfo.InvariantCulture));
	public static bool GetBool(string key) => Items(key).Select(bool.Parse).FirstOrDefault();
	public static void SetBool(string key, bool value) => Set(key, value.ToString());
	public static int[] GetIntArray(string key) => Items(key).Select(i => int.Parse(i, CultureInfo.InvariantCulture)).ToArray();
	public static void SetIntArray(string key, int[] value) => Set(key, string.Join(",", value.Select(i => i.ToString(CultureInfo.InvariantCulture))));
	public static bool[] GetBoolArray(string key) => Items(key).Select(bool.Parse).ToArray();
	public static void SetBoolArray(string key, bool[] value) => Set(key, string.Join(",", value));
}
