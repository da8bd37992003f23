// The lobby server as a program: `dotnet run --project stubs/LobbyServer -- [PORT]` listens on 127.0.0.1 until stopped.
using System;
using System.Threading;

namespace LobbyServer
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			using (Server server = new Server(args.Length > 0 ? int.Parse(args[0]) : 0))
			{
				Console.WriteLine("Lobby server on 127.0.0.1:" + server.Port);
				Thread.Sleep(Timeout.Infinite);
			}
		}
	}
}
