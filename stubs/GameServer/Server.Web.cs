// Plain stand-in for the game's servers: the web side that carries no packets — the CDN's files and the help pages, served from Data/web, and the BI log service, which keeps what it gets.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Text;

namespace GameServer
{
	public partial class Server
	{
		/// <summary>The folder the CDN files ("cdn/...") and help pages ("help/...") are served from.</summary>
		public string WebFolder { get; set; } = Path.Combine(AppContext.BaseDirectory, "Data", "web");

		/// <summary>The BI logs received ("log/Name" posts), in order: the log's name and its form fields.</summary>
		public List<KeyValuePair<string, string>> Logs { get; } = new List<KeyValuePair<string, string>>();

		/// <summary>Answers a page that is a file, a folder asked for as a zip, or a log; false for any other page.</summary>
		bool AnswerWeb(string page, HttpListenerContext context)
		{
			byte[] body;
			string path = Path.Combine(WebFolder, page);
			if (page.StartsWith("log/", StringComparison.OrdinalIgnoreCase))
			{
				using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
					lock (Logs) Logs.Add(new KeyValuePair<string, string>(page.Substring(4), reader.ReadToEnd()));
				body = new byte[0];
			}
			else if (File.Exists(path))
				body = File.ReadAllBytes(path);
			else if (path.EndsWith(".zip") && Directory.Exists(path.Substring(0, path.Length - 4)))
			{
				using (var zip = new MemoryStream())
				{
					ZipFile.CreateFromDirectory(path.Substring(0, path.Length - 4), zip);
					body = zip.ToArray();
				}
			}
			else
				return false;
			context.Response.StatusCode = 200;
			context.Response.OutputStream.Write(body, 0, body.Length);
			context.Response.Close();
			return true;
		}
	}
}
