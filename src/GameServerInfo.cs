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
}
