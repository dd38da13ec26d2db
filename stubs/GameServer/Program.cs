// Plain stand-in for the game's servers: the program. Usage: dotnet run --project stubs/GameServer -- [--port N]
using System;
using System.Threading;

namespace GameServer
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			int port = 8080;
			for (int i = 0; i + 1 < args.Length; i++)
				if (args[i] == "--port") port = int.Parse(args[i + 1]);
			using (var server = new Server())
			{
				server.Start(port);
				Console.WriteLine("Game servers stand-in listening on " + server.ServerAddress + ", chat on " + server.Chat.Endpoint + ", PVP on " + server.Pvp.Endpoint);
				var quit = new ManualResetEvent(false);
				Console.CancelKeyPress += (s, e) => { e.Cancel = true; quit.Set(); };
				quit.WaitOne();
			}
			return 0;
		}
	}
}
