// Plain stand-in for the game's servers: listens on 127.0.0.1 and answers the game's requests from a small in-memory player state.
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace GameServer
{
	public class Server : IDisposable
	{
		readonly HttpListener m_http = new HttpListener();
		Thread m_thread;

		/// <summary>The HTTP port it listens on.</summary>
		public int HttpPort { get; private set; }

		/// <summary>The address the game's settings point at.</summary>
		public string ServerAddress => "http://127.0.0.1:" + HttpPort + "/";

		/// <summary>Starts listening; port 0 takes a free one.</summary>
		public void Start(int httpPort = 0)
		{
			HttpPort = httpPort != 0 ? httpPort : FreePort();
			m_http.Prefixes.Add(ServerAddress);
			m_http.Start();
			m_thread = new Thread(Serve) { IsBackground = true, Name = "GameServer.Http" };
			m_thread.Start();
		}

		public static int FreePort()
		{
			var l = new TcpListener(IPAddress.Loopback, 0);
			l.Start();
			int port = ((IPEndPoint)l.LocalEndpoint).Port;
			l.Stop();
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
			string path = context.Request.Url.AbsolutePath.Replace("//", "/");
			byte[] body = Encoding.UTF8.GetBytes("unknown request " + path);
			context.Response.StatusCode = 404;
			context.Response.OutputStream.Write(body, 0, body.Length);
			context.Response.Close();
		}

		public void Dispose()
		{
			if (m_http.IsListening) m_http.Stop();
			m_http.Close();
		}
	}
}
