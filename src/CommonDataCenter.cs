using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The game's shared state for the running session.
/// </summary>
public static class CommonDataCenter
{
	/// <summary>True once a reply has passed validation in this session.</summary>
	public static bool isWebConnect = false;

	/// <summary>How long each server request took.</summary>
	public static List<Shared.PerfHistory> perfHistory = new List<Shared.PerfHistory>();

	public static Shared.UserInfo m_userInfo = null;

	public static Shared.eGameModeGlobal GameModeGlobal = Shared.eGameModeGlobal.GLOBAL;

	public static JALMETEC_PACKET.SC_GetFriendInfoList m_FriendInfoList = null;

	/// <summary>Sets the language that the UI texts are taken in.</summary>
	public static void SetLanguage( string language )
	{
		Localization.language = language;
	}

	/// <summary>Forgets the session's data, as before a new login.</summary>
	public static void Clear()
	{
		isWebConnect = false;
		perfHistory.Clear();
		m_userInfo = null;
		GameModeGlobal = Shared.eGameModeGlobal.GLOBAL;
		m_FriendInfoList = null;
	}

	/// <summary>Tells whether the raw text of a reply is a packet envelope at all.</summary>
	public static Shared.WWWResponseResultType CheckResponseValidation( string text )
	{
		if ( string.IsNullOrEmpty( text ) )
			return Shared.WWWResponseResultType.RESPONSE_EMPTY;
		if ( text.TrimStart().StartsWith( "{" ) == false )
			return Shared.WWWResponseResultType.RESPONSE_NOT_PACKET;
		return Shared.WWWResponseResultType.RESPONSE_VALID;
	}

	/// <summary>The localization key of the message for an invalid reply.</summary>
	public static string WWWResponseErrorCodeToString( Shared.WWWResponseResultType type )
	{
		return type.ToString();
	}
}
