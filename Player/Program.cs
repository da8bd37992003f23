using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Starts the game as Unity would: registers the scenes, loads the Intro scene and runs frames until the game quits
/// or the frame count given on the command line (default 3600) has run; then plays the commands read from standard
/// input (PlayerCommands) until its end, where the player closes the game. The environment variable PLAYER_DATA gives
/// the player's data folder (PlayerPrefs and the offline server's accounts), so that two Players can keep two; without
/// it the folder is PlayerData in the temporary folder.
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		int frames = (args.Length > 0) ? int.Parse(args[0]) : 3600;

		PlayerHost.DataPath = Path.Combine(AppContext.BaseDirectory, "Data");
		string dataFolder = Environment.GetEnvironmentVariable("PLAYER_DATA");
		if (!string.IsNullOrEmpty(dataFolder))
			PlayerHost.PersistentDataPath = Path.GetFullPath(dataFolder);
		GameScenes.Register();
		PlayerHost.LoadScene(GameScenes.Intro);

		int ran = GameScenes.Play(frames);
		Console.WriteLine(string.Format("Player: {0} frames, scene {1}", ran, PlayerHost.CurrentScene));
		PlayerCommands.Run(Console.In);
		if (!PlayerHost.QuitRequested)
		{
			Application.Quit();
			PlayerHost.Step();
		}
		return 0;
	}
}
