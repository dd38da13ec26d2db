using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Where the game servers are and how they serve, read from Data/GameServerInfo.json beside the
/// program (or the file that the environment variable GAME_SERVER_INFO names) on first use.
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
		string path = Environment.GetEnvironmentVariable("GAME_SERVER_INFO") ?? Path.Combine(AppContext.BaseDirectory, SETTINGS_FILE);
		LitJson.JsonData settings = LitJson.JsonMapper.ToObject(File.ReadAllText(path));
		s_serverAddress = (string)settings["ServerAddress"];
		s_serverInfo = LitJson.JsonMapper.ToObject<ServerInfo>(settings["serverInfo"].ToJson());
		s_serviceZone = (string)settings["ServiceZone"];
		RecommendChatServer = (string)settings["RecommendChatServer"];
		s_chatServers = LitJson.JsonMapper.ToObject<Dictionary<string, List<string>>>(settings["ChatServers"].ToJson());
		s_dirtyChatServer = false;
		s_recommendPvpServer = (string)settings["RecommendPvpServer"];
		s_pvpServers = LitJson.JsonMapper.ToObject<Dictionary<string, List<string>>>(settings["PvpServers"].ToJson());
		s_dirtyPvpServer = false;
		s_cdnAddress = (string)settings["CdnAddress"];
		s_logAddress = (string)settings["LogAddress"];
		s_helpAddress = (string)settings["HelpAddress"];
		s_updateState = (eClientUpdateState)Enum.Parse(typeof(eClientUpdateState), (string)settings["CurrentUpdateState"]);
		s_updateUrl = (string)settings["UpdateUrl"];
		s_updateNotice = (string)settings["UpdateNotice"];
	}

	static string s_serviceZone;
	static Dictionary<string, List<string>> s_chatServers;
	static bool s_dirtyChatServer;

	/// <summary>
	/// The zone whose server lists the game uses.
	/// </summary>
	public static string GetServiceZone()
	{
		if (s_serverInfo == null) Load();
		return s_serviceZone;
	}

	/// <summary>
	/// The chat server the login recommends, "ip:port", or empty.
	/// </summary>
	public static string RecommendChatServer { get; set; }

	/// <summary>
	/// The zone's chat servers, each "ip:port".
	/// </summary>
	public static string[] GetChatServerList(string zone)
	{
		return ChatServers(zone).ToArray();
	}

	public static bool IsChatExists(ServerConnectInfo info)
	{
		return IsListed(ChatServers(GetServiceZone()), info);
	}

	/// <summary>
	/// One of the service zone's chat servers, or the empty endpoint when it lists none.
	/// </summary>
	public static ServerConnectInfo GetRandomChatConnectInfo()
	{
		return RandomConnectInfo(ChatServers(GetServiceZone()));
	}

	public static void RemoveChatEndpointFromList(string zone, string ip, int port)
	{
		ChatServers(zone).Remove(ip + ":" + port);
	}

	/// <summary>
	/// Takes the running chat servers a keep-alive reply lists as the zone's list.
	/// </summary>
	public static void OverwriteChatEndpointList(string zone, List<Shared.ConnectedServerInfo> servers)
	{
		Overwrite(ChatServers(zone), servers, ref s_dirtyChatServer);
	}

	/// <summary>
	/// True once the chat list was overwritten since the last clearing call.
	/// </summary>
	public static bool IsDirtyChatServer(bool clear)
	{
		return IsDirty(ref s_dirtyChatServer, clear);
	}

	/// <summary>
	/// True when the zone's list of that kind no longer holds the server "ip:port".
	/// </summary>
	public static bool IsOffline(Shared.ServerType type, string zone, string serverID)
	{
		if (type == Shared.ServerType.CHAT)
			return ChatServers(zone).Contains(serverID) == false;
		return PvpServers(zone).Contains(serverID) == false;
	}

	static List<string> ChatServers(string zone)
	{
		if (s_serverInfo == null) Load();
		return ZoneServers(s_chatServers, zone);
	}

	static string s_cdnAddress, s_logAddress, s_helpAddress, s_updateUrl, s_updateNotice;
	static eClientUpdateState s_updateState;

	/// <summary>
	/// The CDN of the resources, the BI log service and the help pages (the terms), each ending with "/".
	/// </summary>
	public static string CdnAddress
	{
		get { if (s_serverInfo == null) Load(); return s_cdnAddress; }
		set { if (s_serverInfo == null) Load(); s_cdnAddress = value; }
	}
	public static string LogAddress
	{
		get { if (s_serverInfo == null) Load(); return s_logAddress; }
		set { if (s_serverInfo == null) Load(); s_logAddress = value; }
	}
	public static string HelpAddress
	{
		get { if (s_serverInfo == null) Load(); return s_helpAddress; }
		set { if (s_serverInfo == null) Load(); s_helpAddress = value; }
	}

	/// <summary>
	/// Whether this client may or must update, the store page of the update and the localization key of its notice.
	/// </summary>
	public static eClientUpdateState CurrentUpdateState
	{
		get { if (s_serverInfo == null) Load(); return s_updateState; }
		set { if (s_serverInfo == null) Load(); s_updateState = value; }
	}
	public static string UpdateUrl
	{
		get { if (s_serverInfo == null) Load(); return s_updateUrl; }
		set { if (s_serverInfo == null) Load(); s_updateUrl = value; }
	}
	public static string UpdateNotice
	{
		get { if (s_serverInfo == null) Load(); return s_updateNotice; }
		set { if (s_serverInfo == null) Load(); s_updateNotice = value; }
	}

	static string s_recommendPvpServer;
	static Dictionary<string, List<string>> s_pvpServers;
	static bool s_dirtyPvpServer;

	/// <summary>
	/// The PVP server the login recommends, "ip:port", or empty.
	/// </summary>
	public static string RecommendPvpServer
	{
		get { if (s_serverInfo == null) Load(); return s_recommendPvpServer; }
		set { if (s_serverInfo == null) Load(); s_recommendPvpServer = value; }
	}

	public static bool IsPVPExists(ServerConnectInfo info)
	{
		return IsListed(PvpServers(GetServiceZone()), info);
	}

	/// <summary>
	/// One of the service zone's PVP servers, or the empty endpoint when it lists none.
	/// </summary>
	public static ServerConnectInfo GetRandomPVPConnectInfo()
	{
		return RandomConnectInfo(PvpServers(GetServiceZone()));
	}

	public static void RemovePvpEndpontFromList(string zone, string ip, int port)
	{
		PvpServers(zone).Remove(ip + ":" + port);
	}

	/// <summary>
	/// Takes the running PVP servers a keep-alive reply lists as the zone's list.
	/// </summary>
	public static void OverwritePvpEndpointList(string zone, List<Shared.ConnectedServerInfo> servers)
	{
		Overwrite(PvpServers(zone), servers, ref s_dirtyPvpServer);
	}

	/// <summary>
	/// True once the PVP list was overwritten since the last clearing call.
	/// </summary>
	public static bool IsDirtyPVPServer(bool clear)
	{
		return IsDirty(ref s_dirtyPvpServer, clear);
	}

	/// <summary>
	/// The zone's PVP servers, each "ip:port".
	/// </summary>
	public static List<string> PvpServers(string zone)
	{
		if (s_serverInfo == null) Load();
		return ZoneServers(s_pvpServers, zone);
	}

	static bool IsListed(List<string> servers, ServerConnectInfo info)
	{
		return info.IsValid && servers.Contains(info.IP + ":" + info.PORT);
	}

	static ServerConnectInfo RandomConnectInfo(List<string> servers)
	{
		if (servers.Count == 0)
			return ServerConnectInfo.nullObject;
		return new ServerConnectInfo(servers[UnityEngine.Random.Range(0, servers.Count)]);
	}

	static void Overwrite(List<string> list, List<Shared.ConnectedServerInfo> servers, ref bool dirty)
	{
		list.Clear();
		foreach (Shared.ConnectedServerInfo server in servers)
			list.Add(server.ip + ":" + server.port);
		dirty = true;
	}

	static bool IsDirty(ref bool dirtyFlag, bool clear)
	{
		bool dirty = dirtyFlag;
		if (clear)
			dirtyFlag = false;
		return dirty;
	}

	/// <summary>
	/// The zone's list in the chat or PVP lists, made empty the first time it is asked for.
	/// </summary>
	static List<string> ZoneServers(Dictionary<string, List<string>> lists, string zone)
	{
		List<string> list;
		if (lists.TryGetValue(zone, out list) == false)
			lists[zone] = list = new List<string>();
		return list;
	}
}
