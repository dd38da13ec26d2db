// Plain stand-in for the game's servers: listens on 127.0.0.1 and answers the game's requests from a small in-memory player state.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using JALMETEC_PACKET;

namespace GameServer
{
	public partial class Server : IDisposable
	{
		readonly HttpListener m_http = new HttpListener();
		Thread m_thread;

		/// <summary>The request handlers by page ("DIR/Name.aspx"): each gets the request's message and returns the reply.</summary>
		readonly Dictionary<string, Func<string, SCPacket>> m_handlers = new Dictionary<string, Func<string, SCPacket>>(StringComparer.OrdinalIgnoreCase);

		/// <summary>The player's state.</summary>
		public PlayerState Player { get; } = PlayerState.Load();

		/// <summary>The status sent with every reply: 0 open, 1 maintenance (whitelisted players pass), 2 down.</summary>
		public int ServerStatus { get; set; }

		/// <summary>The client reports received, in order.</summary>
		public List<CS_ClientReport> Reports { get; } = new List<CS_ClientReport>();

		/// <summary>The chat server: on HttpPort + 1 when a port is given, else a free one.</summary>
		public ChatService Chat { get; private set; }

		/// <summary>The PVP server: on HttpPort + 2 when a port is given, else a free one.</summary>
		public PvpService Pvp { get; private set; }

		/// <summary>The HTTP port it listens on.</summary>
		public int HttpPort { get; private set; }

		/// <summary>The address the game's settings point at.</summary>
		public string ServerAddress => "http://127.0.0.1:" + HttpPort + "/";

		public Server()
		{
			// The game's data tables, which the handlers read, loaded once from the files shipped beside the program.
			TableLoader.Load(System.IO.Path.Combine(AppContext.BaseDirectory, "Data"));
			HandleAccount();
			HandleFriendsAndSkins();
			HandleStage();
			HandleLobby();
			HandleMail();
			HandlePvpLobby();
			HandleInGame();
			Handle<CS_ClientReport>("SYSTEM/ClientReport.aspx", r => { lock (Reports) Reports.Add(r); return new SC_ClientReport(); });
		}

		/// <summary>Answers the page with the handler: the request is decoded as TRequest.</summary>
		public void Handle<TRequest>(string page, Func<TRequest, SCPacket> handler)
		{
			m_handlers[page] = message => handler(LitJson.JsonMapper.ToPacketObject<TRequest>(message, Player.asy, false, false));
		}

		/// <summary>Starts listening; port 0 takes a free one.</summary>
		public void Start(int httpPort = 0, int chatPort = 0, int pvpPort = 0)
		{
			HttpPort = httpPort != 0 ? httpPort : FreePort();
			m_http.Prefixes.Add(ServerAddress);
			m_http.Start();
			m_thread = new Thread(Serve) { IsBackground = true, Name = "GameServer.Http" };
			m_thread.Start();
			Chat = new ChatService(chatPort);
			Pvp = new PvpService(pvpPort);
		}

		public static int FreePort()
		{
			var listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			int port = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			return port;
		}

		void Serve()
		{
			while (m_http.IsListening)
			{
				HttpListenerContext context;
				try { context = m_http.GetContext(); }
				catch (Exception) { return; }
				ThreadPool.QueueUserWorkItem(_ => Answer(context));
			}
		}

		void Answer(HttpListenerContext context)
		{
			string page = context.Request.Url.AbsolutePath.Replace("//", "/").TrimStart('/');
			if (AnswerWeb(page, context)) return;
			int status = 404;
			string text = "unknown request " + page;
			try
			{
				Func<string, SCPacket> handler;
				if (m_handlers.TryGetValue(page, out handler))
				{
					string form;
					using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8)) form = reader.ReadToEnd();
					string message = Field(form, "message");
					// The reply is packed as the request's envelope says it was: encrypted, compressed.
					LitJson.JsonData envelope = LitJson.JsonMapper.ToObject(message);
					SCPacket reply;
					lock (Player) reply = handler(message);
					text = PacketJsonMapper.Pack(reply.GetType().Name, LitJson.JsonMapper.ToJson(reply), (int)envelope["e"] != 0 ? Player.asy : "", (int)envelope["z"] != 0, ServerStatus);
					status = 200;
				}
			}
			catch (Exception e)
			{
				status = 500;
				text = e.Message;
			}
			byte[] body = Encoding.UTF8.GetBytes(text);
			context.Response.StatusCode = status;
			context.Response.OutputStream.Write(body, 0, body.Length);
			context.Response.Close();
		}

		static string Field(string form, string name)
		{
			foreach (string pair in form.Split('&'))
			{
				int eq = pair.IndexOf('=');
				if (eq > 0 && Uri.UnescapeDataString(pair.Substring(0, eq)) == name)
					return Uri.UnescapeDataString(pair.Substring(eq + 1).Replace('+', ' '));
			}
			return string.Empty;
		}

		public void Dispose()
		{
			if (m_http.IsListening) m_http.Stop();
			m_http.Close();
			Chat?.Dispose();
			Pvp?.Dispose();
		}
	}
}
