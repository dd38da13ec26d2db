// Stand-in for the Unity engine's assets: Resources (loads what the host or tests register, else a text file under Resources beside the program), TextAsset, AudioClip and AudioSource (they keep the values set on them; no sound is played).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> s_registered = new Dictionary<string, Object>();

		/// <summary>Makes an object loadable under a path, as a prefab or asset would be.</summary>
		public static void Register(string path, Object asset)
		{
			if (asset is GameObject go) go.m_asset = true;
			s_registered[path] = asset;
		}

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		public static Object Load(string path, Type type)
		{
			if (s_registered.TryGetValue(path, out Object o) && type.IsInstanceOfType(o)) return o;
			if (type.IsAssignableFrom(typeof(TextAsset)))
			{
				string dir = Path.Combine(AppContext.BaseDirectory, "Resources");
				foreach (string ext in new[] { ".txt", ".csv", ".bytes", ".json", ".xml", "" })
				{
					string file = Path.Combine(dir, path + ext);
					if (File.Exists(file)) return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
				}
			}
			return null;
		}

		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }

		/// <summary>Every loaded object of the type, active or not (prefabs and assets left out).</summary>
		public static T[] FindObjectsOfTypeAll<T>() where T : Object
		{
			var found = new List<T>();
			foreach (GameObject go in Engine.AllObjects())
			{
				if (go is T g) found.Add(g);
				foreach (Component c in go.m_components) if (c is T t) found.Add(t);
			}
			return found.ToArray();
		}
		internal static void Reset() { s_registered.Clear(); }
	}

	public class TextAsset : Object
	{
		readonly byte[] m_bytes;
		public TextAsset(byte[] bytes) { m_bytes = bytes; }
		public TextAsset(string text) : this(System.Text.Encoding.UTF8.GetBytes(text)) { }
		public byte[] bytes => m_bytes;
	}

	public class AudioClip : Object
	{
		public float length { get; set; }
	}

	public class AudioSource : Behaviour
	{
		bool m_playing;

		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public bool isPlaying => m_playing;

		public void Play() { m_playing = true; }
		public void Stop() { m_playing = false; }
		public void PlayOneShot(AudioClip c) { PlayOneShot(c, 1f); }
		public void PlayOneShot(AudioClip c, float volumeScale) { lastOneShot = c; }

		/// <summary>The clip last played with PlayOneShot.</summary>
		public AudioClip lastOneShot { get; private set; }
	}
}
