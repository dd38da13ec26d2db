// Stand-in for the Unity engine's Application and PlayerPrefs: scenes by name, device settings the host and tests set, URLs and quit recorded, prefs kept in the persistent data folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = "";
		public static bool isLoadingLevel => Engine.IsLoading;
		public static int targetFrameRate { get; set; } = -1;
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.IPhonePlayer;

		/// <summary>The URLs opened, in order.</summary>
		public static readonly List<string> openedURLs = new List<string>();

		/// <summary>Set once Quit is called.</summary>
		public static bool quitRequested { get; private set; }

		/// <summary>The folder kept across runs: the GAME_PERSISTENT_DATA_PATH environment variable, else PersistentData beside the program.</summary>
		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("GAME_PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(path)) path = Path.Combine(AppContext.BaseDirectory, "PersistentData");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		public static string dataPath => AppContext.BaseDirectory;

		public static void LoadLevel(string name) { Engine.LoadScene(name, false); }
		public static AsyncOperation LoadLevelAsync(string name) { return Engine.LoadScene(name, true); }
		public static void OpenURL(string url) { openedURLs.Add(url); Debug.Log("OpenURL: " + url); }
		public static void Quit() { quitRequested = true; Debug.Log("Application.Quit"); }

		internal static void Reset()
		{
			loadedLevelName = "";
			systemLanguage = SystemLanguage.English;
			internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			platform = RuntimePlatform.IPhonePlayer;
			openedURLs.Clear();
			quitRequested = false;
		}
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, string> s_values;
		static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

		static Dictionary<string, string> Values
		{
			get
			{
				if (s_values != null) return s_values;
				s_values = new Dictionary<string, string>();
				if (File.Exists(FilePath))
					foreach (string line in File.ReadAllLines(FilePath))
					{
						int tab = line.IndexOf('\t');
						if (tab > 0) s_values[Uri.UnescapeDataString(line.Substring(0, tab))] = Uri.UnescapeDataString(line.Substring(tab + 1));
					}
				return s_values;
			}
		}

		internal static void Reload() { s_values = null; }

		public static bool HasKey(string key) => Values.ContainsKey(key);
		public static string GetString(string key) => GetString(key, "");
		public static string GetString(string key, string def) => Values.TryGetValue(key, out string v) ? v : def;
		public static void SetString(string key, string value) { Values[key] = value ?? ""; }
		public static int GetInt(string key, int def) => Values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : def;
		public static void SetInt(string key, int value) { Values[key] = value.ToString(); }

		public static void Save()
		{
			File.WriteAllLines(FilePath, Values.Select(p => Uri.EscapeDataString(p.Key) + "\t" + Uri.EscapeDataString(p.Value)));
		}
	}

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown, Hungarian = 18
	}
}
