// Plain stand-in for the game's chat server: authenticates by access token, keeps channels, answers keep-alives and relays chat, notices and user notifications, in the game's own packet envelope.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using ChatServer;
using LitJson;
using Shared;

namespace GameServer
{
	/// <summary>An account the login handed out: what the chat server needs to know of it.</summary>
	public class ChatUser
	{
		public string Nick;
		public string Key = "";
		public bool Compress;
	}

	public class ChatService : IDisposable
	{
		const int DEFAULT_CHANNEL = 1;
		static readonly List<ChatService> s_running = new List<ChatService>();

		readonly SocketServer m_socket;
		readonly int m_capacity;

		/// <summary>Logged-in accounts by access token; the login adds to it.</summary>
		public readonly ConcurrentDictionary<long, ChatUser> Users = new ConcurrentDictionary<long, ChatUser>();

		public string Endpoint => m_socket.Endpoint;

		/// <summary>Listens on 127.0.0.1 (port 0 = free); capacity = the most clients it takes at once.</summary>
		public ChatService(int port = 0, int capacity = 100)
		{
			m_capacity = capacity;
			m_socket = new SocketServer(port);
			m_socket.OnPacket = OnPacket;
			lock (s_running) s_running.Add(this);
		}

		Peer[] LoggedIn => m_socket.Peers.Where(p => p.State.ContainsKey("token")).ToArray();

		/// <summary>The clients logged in now.</summary>
		public int UserCount => LoggedIn.Length;

		void OnPacket(Peer peer, int sub, string message)
		{
			lock (this) Handle(peer, sub, message);
		}

		void Handle(Peer peer, int sub, string message)
		{
			// Only the login is taken from a client not logged in.
			if (sub != (int)ChatPacket.SUB.CS_AuthentificationReq && !peer.State.ContainsKey("token")) return;
			switch ((ChatPacket.SUB)sub)
			{
				case ChatPacket.SUB.CS_AuthentificationReq: Authenticate(peer, Read<CS_AuthentificationReq>(peer, message)); break;
				case ChatPacket.SUB.CS_KeepAliveReq:
					var res = new SC_KeepAliveRes { userCount = UserCount };
					lock (s_running) res.serverInfo.AddRange(s_running.Select(s => new ConnectedServerInfo { ip = "127.0.0.1", port = s.m_socket.Port }));
					Send(peer, ChatPacket.SUB.SC_KeepAliveRes, res);
					break;
				case ChatPacket.SUB.CS_EnterChannelReq:
					peer.State["channel"] = Read<CS_EnterChannelReq>(peer, message).m_ChannelID;
					Send(peer, ChatPacket.SUB.SC_EnterChannelRes, new SC_EnterChannelRes { m_ChannelID = (int)peer.State["channel"], m_ErrorCode = eChatErrorCode.ERR_NONE });
					break;
				case ChatPacket.SUB.CS_SendChatReq:
					string nick = User(peer).Nick;
					int channel = (int)peer.State["channel"];
					Send(peer, ChatPacket.SUB.SC_SendChatRes, new SC_SendChatRes { m_ErrorCode = eChatErrorCode.ERR_NONE });
					var chat = new SC_BroadcastChatNotiAll { m_Nickname = nick, m_Message = "[CHAT]\t" + nick + " : " + Read<CS_SendChatReq>(peer, message).m_Message + "\t" + channel, m_ProfileImgUrl = "" };
					foreach (Peer p in LoggedIn.Where(p => (int)p.State["channel"] == channel))
						SendPlain(p, ChatPacket.SUB.SC_BroadcastChatNotiAll, chat);
					break;
				case ChatPacket.SUB.CS_UserNotify:
					var notify = new SC_UserNotifyBroadCast { userNotify = Read<CS_UserNotify>(peer, message).userNotify };
					foreach (Peer p in LoggedIn.Where(p => p != peer))
						SendPlain(p, ChatPacket.SUB.SC_UserNotifyBroadCast, notify);
					break;
			}
		}

		void Authenticate(Peer peer, CS_AuthentificationReq req)
		{
			ChatUser user;
			var res = new SC_AuthentificationRes { m_ErrorCode = eChatErrorCode.ERR_NONE };
			if (!Users.TryGetValue(req.m_AccessToken, out user))
				res.m_ErrorCode = eChatErrorCode.ERR_CONN_REFUSE_FAILED;
			else if (LoggedIn.Count(p => (long)p.State["token"] != req.m_AccessToken) >= m_capacity)
				res.m_ErrorCode = eChatErrorCode.ERR_CONN_EXCEED_COUNT_LIMITED;
			if (res.m_ErrorCode != eChatErrorCode.ERR_NONE)
			{
				peer.Send((int)ChatPacket.SUB.SC_AuthentificationRes, JsonMapper.ToPacketJson(res, "", false, false));
				return;
			}
			// The same account on an older link: that one is told and closed.
			foreach (Peer old in LoggedIn.Where(p => p != peer && (long)p.State["token"] == req.m_AccessToken))
			{
				old.State.Remove("token");
				Send(old, user, ChatPacket.SUB.SC_AuthentificationNoti, new SC_AuthentificationNoti { m_ErrorCode = eChatErrorCode.ERR_LOGIN_DUPPLICATED });
				old.Close();
			}
			res.m_ChannelID = req.m_ChannelID >= 0 ? req.m_ChannelID : DEFAULT_CHANNEL;
			peer.State["channel"] = res.m_ChannelID;
			peer.State["token"] = req.m_AccessToken;
			Send(peer, ChatPacket.SUB.SC_AuthentificationRes, res);
		}

		/// <summary>An operator's notice to every logged-in client.</summary>
		public void NotifyAll(string notifyMessage)
		{
			lock (this)
				foreach (Peer p in LoggedIn)
					Send(p, ChatPacket.SUB.SC_IngameNotiAll, new SC_IngameNotiAll { notifyMessage = notifyMessage });
		}

		/// <summary>An operator's line in the chat of every logged-in client, marked as the system's.</summary>
		public void AnnounceAll(string text)
		{
			lock (this)
				foreach (Peer p in LoggedIn)
					SendPlain(p, ChatPacket.SUB.SC_BroadcastChatNotiAll, new SC_BroadcastChatNotiAll { m_Nickname = string.Empty, m_Message = "[System] " + text, m_ProfileImgUrl = string.Empty });
		}

		ChatUser User(Peer peer)
		{
			ChatUser user;
			Users.TryGetValue((long)peer.State["token"], out user);
			return user ?? new ChatUser();
		}

		T Read<T>(Peer peer, string message)
		{
			ChatUser user = peer.State.ContainsKey("token") ? User(peer) : new ChatUser();
			return JsonMapper.ToPacketObject<T>(message, user.Key, user.Compress, false);
		}

		void Send(Peer peer, ChatPacket.SUB sub, object packet) { Send(peer, User(peer), sub, packet); }

		static void Send(Peer peer, ChatUser user, ChatPacket.SUB sub, object packet)
		{
			peer.Send((int)sub, JsonMapper.ToPacketJson(packet, user.Key, user.Compress, false));
		}

		static void SendPlain(Peer peer, ChatPacket.SUB sub, object packet)
		{
			peer.Send((int)sub, JsonMapper.ToPacketJson(packet, "", false, false));
		}

		public void Dispose()
		{
			lock (s_running) s_running.Remove(this);
			m_socket.Dispose();
		}
	}
}
