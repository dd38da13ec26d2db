// Plain stand-in for the game's socket servers (chat, PVP): a TCP listener on 127.0.0.1 that frames packets as the game's NetLib does (int32 LE length of the rest, int32 LE sub-id, UTF-8 message).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using LitJson;

namespace GameServer
{
	public class SocketServer : IDisposable
	{
		readonly TcpListener m_listener;
		readonly List<Peer> m_peers = new List<Peer>();

		/// <summary>Called for each packet a client sends, on that client's thread.</summary>
		public Action<Peer, int, string> OnPacket;

		/// <summary>Called once a client's link closes.</summary>
		public Action<Peer> OnClose;

		public int Port { get; }
		public string Endpoint => "127.0.0.1:" + Port;

		public SocketServer(int port = 0)
		{
			m_listener = new TcpListener(IPAddress.Loopback, port);
			m_listener.Start();
			Port = ((IPEndPoint)m_listener.LocalEndpoint).Port;
			new Thread(Accept) { IsBackground = true, Name = "GameServer.Socket" }.Start();
		}

		public Peer[] Peers { get { lock (m_peers) return m_peers.ToArray(); } }

		/// <summary>The clients logged in now.</summary>
		public Peer[] LoggedIn => Peers.Where(p => p.User != null).ToArray();

		/// <summary>Logs the client in as the token's account. The same account on an older link of these servers, by any session of its: that one is told (sub, notice) and logged out, its link left for the client to close.</summary>
		public static void LogIn(Peer peer, long token, ChatUser user, IEnumerable<SocketServer> servers, int sub, object notice)
		{
			foreach (Peer old in servers.SelectMany(s => s.LoggedIn).Where(p => p != peer && p.User?.SameAccount(user) == true))
			{
				old.SendPacket(sub, notice);
				old.User = null;
			}
			peer.Token = token;
			peer.User = user;
		}

		void Accept()
		{
			while (true)
			{
				Socket socket;
				try { socket = m_listener.AcceptSocket(); }
				catch (Exception) { return; }
				var peer = new Peer(socket);
				lock (m_peers) m_peers.Add(peer);
				new Thread(() => Receive(peer)) { IsBackground = true }.Start();
			}
		}

		void Receive(Peer peer)
		{
			var header = new byte[8];
			try
			{
				while (Read(peer.Socket, header, 8))
				{
					int length = BitConverter.ToInt32(header, 0), sub = BitConverter.ToInt32(header, 4);
					var message = new byte[length - 4];
					if (!Read(peer.Socket, message, message.Length)) break;
					OnPacket?.Invoke(peer, sub, Encoding.UTF8.GetString(message));
				}
			}
			catch (Exception) { }
			peer.Close();
			lock (m_peers) m_peers.Remove(peer);
			OnClose?.Invoke(peer);
		}

		static bool Read(Socket socket, byte[] buffer, int count)
		{
			int read = 0;
			while (read < count)
			{
				int n = socket.Receive(buffer, read, count - read, SocketFlags.None);
				if (n <= 0) return false;
				read += n;
			}
			return true;
		}

		public void Dispose()
		{
			m_listener.Stop();
			foreach (Peer p in Peers) p.Close();
		}
	}

	/// <summary>One connected client and what the server keeps of it.</summary>
	public class Peer
	{
		readonly object m_lock = new object();
		public Socket Socket { get; }
		/// <summary>The account logged in on this link and its access token; no account before the login.</summary>
		public ChatUser User;
		public long Token;
		/// <summary>The chat channel the client is in.</summary>
		public int Channel;
		/// <summary>The PVP invite the client was sent and has not answered: who sent it, for which slot.</summary>
		public Tuple<Peer, int> Invite;

		public Peer(Socket socket) { Socket = socket; }

		/// <summary>A packet of the client's, in the account's envelope (plain before the login).</summary>
		public T Read<T>(string message)
		{
			return JsonMapper.ToPacketObject<T>(message, User?.Key ?? "", User?.Compress ?? false, false);
		}

		/// <summary>Sends the packet in the account's envelope (plain before the login).</summary>
		public bool SendPacket(int sub, object packet)
		{
			return Send(sub, JsonMapper.ToPacketJson(packet, User?.Key ?? "", User?.Compress ?? false, false));
		}

		/// <summary>Sends the packet in a plain envelope, whatever the account's.</summary>
		public bool SendPlain(int sub, object packet)
		{
			return Send(sub, JsonMapper.ToPacketJson(packet, "", false, false));
		}

		public bool Send(int sub, string message)
		{
			byte[] body = Encoding.UTF8.GetBytes(message ?? "");
			var frame = new byte[8 + body.Length];
			BitConverter.TryWriteBytes(new Span<byte>(frame, 0, 4), 4 + body.Length);
			BitConverter.TryWriteBytes(new Span<byte>(frame, 4, 4), sub);
			Buffer.BlockCopy(body, 0, frame, 8, body.Length);
			try { lock (m_lock) Socket.Send(frame); return true; }
			catch (Exception) { return false; }
		}

		public void Close()
		{
			try { Socket.Shutdown(SocketShutdown.Both); } catch (Exception) { }
			Socket.Close();
		}
	}
}
