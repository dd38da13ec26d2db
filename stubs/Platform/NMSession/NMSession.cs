// Stand-in for the platform SDK's NMSession: the signed-in player's session on this device.
using System;
using System.Collections.Generic;

public class NMSession
{
	static NMSession s_instance;

	/// <summary>The device's local player, whom sign-in signs in (env GAME_PLAYER_ID, else the servers stand-in's seeded player).</summary>
	public static string localPlayerID;

	static NMSession() { Reset(); }

	/// <summary>A fresh launch: no session yet, and the device's own local player.</summary>
	internal static void Reset()
	{
		s_instance = null;
		localPlayerID = Environment.GetEnvironmentVariable("GAME_PLAYER_ID") ?? "local-player";
	}

	/// <summary>The player id of the session; empty until someone signs in.</summary>
	public string playerID = string.Empty;

	/// <summary>The channels linked to the player in this session.</summary>
	public readonly HashSet<NMChannel> connectedChannels = new HashSet<NMChannel>();

	/// <summary>Channels already linked to other players' game accounts: the channel's player id.</summary>
	public readonly Dictionary<NMChannel, string> channelOwners = new Dictionary<NMChannel, string>();

	/// <summary>Whom the anti-tamper SDK was started for; the SDK itself is not on this machine.</summary>
	public string nmssPlayerID;

	public static NMSession GetInstance()
	{
		if (s_instance == null) s_instance = new NMSession();
		return s_instance;
	}

	public string GetPlayerID() { return playerID; }

	public string GetCountryCode() { return System.Globalization.RegionInfo.CurrentRegion.TwoLetterISORegionName.ToLowerInvariant(); }

	/// <summary>Signs the local player in; it fails when the device has none.</summary>
	public void SignIn(Action<NMResult, List<NMChannelConnectOption>> callback)
	{
		NMResult result = new NMResult();
		if (string.IsNullOrEmpty(localPlayerID)) { result.Code = 1; result.Message = "no player on this device"; }
		else playerID = localPlayerID;
		callback(result, new List<NMChannelConnectOption>());
	}

	/// <summary>Links a channel to the signed-in player; Game Center only once it has authenticated. Linking a linked channel fails; one linked to another player offers to load that player.</summary>
	public void ConnectToChannel(NMChannel channel, Action<NMResult, List<NMChannelConnectOption>> callback)
	{
		NMResult result = new NMResult();
		if (playerID == string.Empty) { result.Code = 1; result.Message = "not signed in"; }
		else if (channel == NMChannel.AppleGameCenter && !GameCenterManager.IsAuthenticated()) { result.Code = 1; result.Message = "Game Center is not signed in"; }
		else if (channelOwners.ContainsKey(channel) && channelOwners[channel] != playerID)
		{
			result.Code = 327682; result.Message = channel + " is linked to another account";
			callback(result, new List<NMChannelConnectOption> { new NMChannelConnectOption { Type = NMChannelConnectOptionType.LoadChannelConnection, Channel = channel, PlayerID = channelOwners[channel] } });
			return;
		}
		else if (!connectedChannels.Add(channel)) { result.Code = 1; result.Message = channel + " is already connected"; }
		callback(result, new List<NMChannelConnectOption>());
	}

	/// <summary>Unlinks a channel; unlinking one that isn't linked fails.</summary>
	public void DisconnectFromChannel(NMChannel channel, Action<NMResult> callback)
	{
		NMResult result = new NMResult();
		if (!connectedChannels.Remove(channel)) { result.Code = 1; result.Message = channel + " is not connected"; }
		callback(result);
	}

	/// <summary>Starts the anti-tamper SDK for the player; without the SDK nothing runs but the record of the call.</summary>
	public void NmssSaRun(string playerID) { nmssPlayerID = playerID; }

	/// <summary>The SDK's certificate for a token: without the SDK there is none, so the servers get an empty one.</summary>
	public string GetCertValue(string token) { return string.Empty; }

	/// <summary>Asks the SDK to report integrity errors; without the SDK no check is made and nothing is reported either way.</summary>
	public void DetectAppIntgError() { }
}
