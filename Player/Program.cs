using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Starts the game as Unity would: registers the scenes, loads the Intro scene and runs frames until the game quits
/// or the frame count given on the command line (default 3600) has run; then plays the commands read from standard
/// input (PlayerCommands) until its end, where the player closes the game. The environment variable PLAYER_DATA gives
/// the player's data folder (PlayerPrefs and the offline server's accounts), so that two Players can keep two; without
/// it the folder is PlayerData in the temporary folder. GAME_SERVER (e.g. http://127.0.0.1:8801) takes the real network
/// path to the game server stand-in at that address instead of the offline server. LOBBY_SERVER ("host:port", e.g.
/// 127.0.0.1:7000) gives the lobby/chat server that the offline server hands out at login; without it the game runs
/// with no TCP link. PLAYER_ACCOUNT names the account that the platform sign-in gives (default "local"), so that two
/// Players on one game server are two accounts.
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
		ClientData.GameServerUrlSetting = Environment.GetEnvironmentVariable("GAME_SERVER") ?? string.Empty;
		GameScenes.UseDummyServer = ClientData.GameServerUrlSetting.Length == 0;
		HttpRequest_Dummy.TcpServerSetting = Environment.GetEnvironmentVariable("LOBBY_SERVER") ?? string.Empty;
		ZalvanorSignIn.UserID = Environment.GetEnvironmentVariable("PLAYER_ACCOUNT") ?? ZalvanorSignIn.UserID;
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
