using System;
using System.IO;

/// <summary>
/// Where the game servers are and how they serve, read from Data/GameServerInfo.json beside the
/// program on first use.
/// </summary>
public static class GameServerInfo
{
	public const string SETTINGS_FILE = "Data/GameServerInfo.json";

	static string s_serverAddress;
	static ServerInfo s_serverInfo;

	/// <summary>
	/// The web server's address, ending with "/".
	/// </summary>
	public static string ServerAddress
	{
		get { if (s_serverInfo == null) Load(); return s_serverAddress; }
		set { if (s_serverInfo == null) Load(); s_serverAddress = value; }
	}

	public static ServerInfo serverInfo
	{
		get { if (s_serverInfo == null) Load(); return s_serverInfo; }
	}

	/// <summary>
	/// Reads the settings file again.
	/// </summary>
	public static void Load()
	{
		LitJson.JsonData settings = LitJson.JsonMapper.ToObject(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, SETTINGS_FILE)));
		s_serverAddress = (string)settings["ServerAddress"];
		s_serverInfo = LitJson.JsonMapper.ToObject<ServerInfo>(settings["serverInfo"].ToJson());
	}

	static string s_cdnAddress, s_logAddress, s_helpAddress, s_updateUrl, s_updateNotice;
	static eClientUpdateState? s_updateState;

	/// <summary>
	/// A value of the settings file beside the game server's.
	/// </summary>
	static string Setting(string name)
	{
		return (string)LitJson.JsonMapper.ToObject(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, SETTINGS_FILE)))[name];
	}

	/// <summary>
	/// The CDN of the resources, the BI log service and the help pages (the terms), each ending with "/".
	/// </summary>
	public static string CdnAddress { get { return s_cdnAddress ?? (s_cdnAddress = Setting("CdnAddress")); } set { s_cdnAddress = value; } }
	public static string LogAddress { get { return s_logAddress ?? (s_logAddress = Setting("LogAddress")); } set { s_logAddress = value; } }
	public static string HelpAddress { get { return s_helpAddress ?? (s_helpAddress = Setting("HelpAddress")); } set { s_helpAddress = value; } }

	/// <summary>
	/// Whether this client may or must update, the store page of the update and the localization key of its notice.
	/// </summary>
	public static eClientUpdateState CurrentUpdateState
	{
		get { if (s_updateState == null) s_updateState = (eClientUpdateState)Enum.Parse(typeof(eClientUpdateState), Setting("CurrentUpdateState")); return s_updateState.Value; }
		set { s_updateState = value; }
	}
	public static string UpdateUrl { get { return s_updateUrl ?? (s_updateUrl = Setting("UpdateUrl")); } set { s_updateUrl = value; } }
	public static string UpdateNotice { get { return s_updateNotice ?? (s_updateNotice = Setting("UpdateNotice")); } set { s_updateNotice = value; } }

	/// <summary>
	/// The PVP and chat servers the login recommends, "ip:port", or empty.
	/// </summary>
	public static string RecommendPvpServer { get; set; }
	public static string RecommendChatServer { get; set; }
}
