// Stand-in for the game's servers: starts GameServer.Server (see Server.cs) on 127.0.0.1:PORT for a game run
// with http_proxy=http://127.0.0.1:PORT, until stdin closes or Ctrl+C. Arguments: [PORT [USERS_FILE]].
using System;
using System.Threading;

namespace GameServer
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			int port = args.Length > 0 ? int.Parse(args[0]) : 8089;
			using (Server server = new Server(port, usersPath: args.Length > 1 ? args[1] : null))
			{
				server.Start();
				Console.WriteLine("listening on 127.0.0.1:" + port);

				ManualResetEventSlim done = new ManualResetEventSlim();
				Console.CancelKeyPress += (sender, e) =>
				{
					e.Cancel = true;
					done.Set();
				};
				new Thread(() =>
				{
					while (Console.In.ReadLine() != null)
					{
					}
					done.Set();
				}) { IsBackground = true }.Start();
				done.Wait();
			}
			return 0;
		}
	}
}
