using UnityEngine;

/// <summary>
/// The game's shared state for the running session.
/// </summary>
public static class CommonDataCenter
{
	/// <summary>Sets the language that the UI texts are taken in.</summary>
	public static void SetLanguage( string language )
	{
		Localization.language = language;
	}
}
