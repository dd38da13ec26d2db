// Stand-in for the NGUI kit's Localization: a key to text dictionary per language, read from a CSV (KEY,Language1,Language2,...) loaded from Resources/Localization or handed in; Get returns the key itself when it has no text.
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

public static class Localization
{
	static string[] s_languages;
	static Dictionary<string, string[]> s_texts;
	static int s_column;

	static void Ensure()
	{
		if (s_texts != null) return;
		s_languages = new string[0];
		s_texts = new Dictionary<string, string[]>();
		TextAsset asset = Resources.Load<TextAsset>("Localization");
		if (asset != null) LoadCSV(asset);
	}

	public static string[] knownLanguages { get { Ensure(); return s_languages; } }

	public static string language
	{
		get { Ensure(); return s_languages.Length > 0 ? s_languages[s_column] : PlayerPrefs.GetString("Language", "English"); }
		set
		{
			Ensure();
			int index = System.Array.IndexOf(s_languages, value);
			if (index >= 0) s_column = index;
			PlayerPrefs.SetString("Language", value);
		}
	}

	public static bool LoadCSV(TextAsset asset) { return LoadCSV(asset.bytes); }

	public static bool LoadCSV(byte[] bytes)
	{
		string[] lines = Encoding.UTF8.GetString(bytes).Replace("\r", "").Split('\n').Where(l => l.Length > 0).ToArray();
		if (lines.Length == 0) return false;
		s_languages = Split(lines[0]).Skip(1).ToArray();
		s_texts = new Dictionary<string, string[]>();
		s_column = 0;
		foreach (string line in lines.Skip(1))
		{
			string[] cells = Split(line);
			if (cells.Length > 1 && !s_texts.ContainsKey(cells[0])) s_texts[cells[0]] = cells.Skip(1).ToArray();
		}
		return true;
	}

	static string[] Split(string line)
	{
		var cells = new List<string>();
		var cell = new StringBuilder();
		bool quoted = false;
		for (int i = 0; i < line.Length; i++)
		{
			char c = line[i];
			if (quoted && c == '"' && i + 1 < line.Length && line[i + 1] == '"') { cell.Append('"'); i++; }
			else if (c == '"') quoted = !quoted;
			else if (c == ',' && !quoted) { cells.Add(cell.ToString()); cell.Clear(); }
			else cell.Append(c);
		}
		cells.Add(cell.ToString());
		return cells.Select(s => s.Replace("\\n", "\n")).ToArray();
	}

	public static string Get(string key)
	{
		Ensure();
		if (key != null && s_texts.TryGetValue(key, out string[] texts) && s_column < texts.Length && texts[s_column] != "") return texts[s_column];
		return key;
	}

	internal static void Reset() { s_texts = null; s_column = 0; }
}
