using UnityEngine;

/// <summary>
/// The game's small helpers.
/// </summary>
public static class NSUtils
{
	/// <summary>Logs the text in the colour and size of the console's rich text.</summary>
	public static void Log(string text, eHTMLColor color, int size)
	{
		Debug.Log(string.Format("<color={0}><size={1}>{2}</size></color>", color, size, text));
	}

	public static void LOOOG(string text)
	{
		Debug.Log(text);
	}
}
