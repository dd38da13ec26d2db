// Stand-in for the platform's share sheet: it keeps what was handed to it, by platform; nothing is shown.
using System.Collections.Generic;

public static class NMShare
{
	public static readonly List<KeyValuePair<string, string>> shared = new List<KeyValuePair<string, string>>();

	/// <summary>A fresh launch: nothing shared yet.</summary>
	internal static void Reset() { shared.Clear(); }

	public static void Share(string platform, string text)
	{
		shared.Add(new KeyValuePair<string, string>(platform, text));
	}
}
