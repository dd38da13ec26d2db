// Plain stand-in for the game's chat server: authenticates by access token, keeps channels, answers keep-alives and relays chat, notices and user notifications, in the game's own packet envelope.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using ChatServer;
using Shared;

namespace GameServer
{
	/// <summary>An account the login handed out: what the chat server needs to know of it.</summary>
	public class ChatUser
	{
		public string Nick;
		public string Key = "";
		public bool Compress;

		/// <summary>Whether the other session is of this account: a chat-only account has one.</summary>
		public virtual bool SameAccount(ChatUser other) { return other == this; }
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

		Peer[] LoggedIn => m_socket.LoggedIn;

		/// <summary>The clients logged in now.</summary>
		public int UserCount => LoggedIn.Length;

		void OnPacket(Peer peer, int sub, string message)
		{
			lock (this) Handle(peer, sub, message);
		}

		void Handle(Peer peer, int sub, string message)
		{
			// Only the login is taken from a client not logged in.
			if (sub != (int)ChatPacket.SUB.CS_AuthentificationReq && peer.User == null) return;
			switch ((ChatPacket.SUB)sub)
			{
				case ChatPacket.SUB.CS_AuthentificationReq: Authenticate(peer, peer.Read<CS_AuthentificationReq>(message)); break;
				case ChatPacket.SUB.CS_KeepAliveReq:
					var res = new SC_KeepAliveRes { userCount = UserCount };
					lock (s_running) res.serverInfo.AddRange(s_running.Select(s => new ConnectedServerInfo { ip = "127.0.0.1", port = s.m_socket.Port }));
					Send(peer, ChatPacket.SUB.SC_KeepAliveRes, res);
					break;
				case ChatPacket.SUB.CS_EnterChannelReq:
					peer.Channel = peer.Read<CS_EnterChannelReq>(message).m_ChannelID;
					Send(peer, ChatPacket.SUB.SC_EnterChannelRes, new SC_EnterChannelRes { m_ChannelID = peer.Channel, m_ErrorCode = eChatErrorCode.ERR_NONE });
					break;
				case ChatPacket.SUB.CS_SendChatReq:
					string nick = peer.User.Nick;
					int channel = peer.Channel;
					Send(peer, ChatPacket.SUB.SC_SendChatRes, new SC_SendChatRes { m_ErrorCode = eChatErrorCode.ERR_NONE });
					var chat = new SC_BroadcastChatNotiAll { m_Nickname = nick, m_Message = "[CHAT]\t" + nick + " : " + peer.Read<CS_SendChatReq>(message).m_Message + "\t" + channel, m_ProfileImgUrl = "" };
					foreach (Peer p in LoggedIn.Where(p => p.Channel == channel))
						p.SendPlain((int)ChatPacket.SUB.SC_BroadcastChatNotiAll, chat);
					break;
				case ChatPacket.SUB.CS_UserNotify:
					var notify = new SC_UserNotifyBroadCast { userNotify = peer.Read<CS_UserNotify>(message).userNotify };
					foreach (Peer p in LoggedIn.Where(p => p != peer))
						p.SendPlain((int)ChatPacket.SUB.SC_UserNotifyBroadCast, notify);
					break;
			}
		}

		void Authenticate(Peer peer, CS_AuthentificationReq req)
		{
			ChatUser user;
			var res = new SC_AuthentificationRes { m_ErrorCode = eChatErrorCode.ERR_NONE };
			if (!Users.TryGetValue(req.m_AccessToken, out user))
				res.m_ErrorCode = eChatErrorCode.ERR_CONN_REFUSE_FAILED;
			else if (LoggedIn.Count(p => p.User?.SameAccount(user) == false) >= m_capacity)
				res.m_ErrorCode = eChatErrorCode.ERR_CONN_EXCEED_COUNT_LIMITED;
			if (res.m_ErrorCode != eChatErrorCode.ERR_NONE)
			{
				peer.SendPlain((int)ChatPacket.SUB.SC_AuthentificationRes, res);
				return;
			}
			// The same account on an older link: that one is told and logged out, the client closes it.
			SocketServer.LogIn(peer, req.m_AccessToken, user, new[] { m_socket }, (int)ChatPacket.SUB.SC_AuthentificationNoti, new SC_AuthentificationNoti { m_ErrorCode = eChatErrorCode.ERR_LOGIN_DUPPLICATED });
			res.m_ChannelID = req.m_ChannelID >= 0 ? req.m_ChannelID : DEFAULT_CHANNEL;
			peer.Channel = res.m_ChannelID;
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
					p.SendPlain((int)ChatPacket.SUB.SC_BroadcastChatNotiAll, new SC_BroadcastChatNotiAll { m_Nickname = string.Empty, m_Message = "[System] " + text, m_ProfileImgUrl = string.Empty });
		}

		static void Send(Peer peer, ChatPacket.SUB sub, object packet)
		{
			peer.SendPacket((int)sub, packet);
		}

		public void Dispose()
		{
			lock (s_running) s_running.Remove(this);
			m_socket.Dispose();
		}
	}
}
