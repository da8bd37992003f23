using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Starts the game as Unity would: registers the scenes, loads the Intro scene and runs frames until the game quits
/// or the frame count given on the command line (default 3600) has run; then plays the commands read from standard
/// input (PlayerCommands) until its end. The environment variable LOBBY_SERVER ("host:port", e.g. 127.0.0.1:7000) gives
/// the lobby/chat server that the offline server hands out at login; without it the game runs with no TCP link.
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		int frames = (args.Length > 0) ? int.Parse(args[0]) : 3600;

		PlayerHost.DataPath = Path.Combine(AppContext.BaseDirectory, "Data");
		HttpRequest_Dummy.TcpServerSetting = Environment.GetEnvironmentVariable("LOBBY_SERVER") ?? string.Empty;
		GameScenes.Register();
		PlayerHost.LoadScene(GameScenes.Intro);

		int ran = GameScenes.Play(frames);
		Console.WriteLine(string.Format("Player: {0} frames, scene {1}", ran, PlayerHost.CurrentScene));
		PlayerCommands.Run(Console.In);
		return 0;
	}
}
