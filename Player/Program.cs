using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Starts the game as Unity would: registers the scenes, loads the Intro scene and runs frames until the game quits
/// or the frame count given on the command line (default 3600) has run; then plays the commands read from standard
/// input (PlayerCommands) until its end.
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		int frames = (args.Length > 0) ? int.Parse(args[0]) : 3600;

		PlayerHost.DataPath = Path.Combine(AppContext.BaseDirectory, "Data");
		GameScenes.Register();
		PlayerHost.LoadScene(GameScenes.Intro);

		int ran = GameScenes.Play(frames);
		Console.WriteLine(string.Format("Player: {0} frames, scene {1}", ran, PlayerHost.CurrentScene));
		PlayerCommands.Run(Console.In);
		return 0;
	}
}
