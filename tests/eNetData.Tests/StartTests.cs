using System;
using System.IO;
using System.Linq;
using System.Reflection;
using eNetData.Common;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

namespace eNetData.Tests
{
	/// <summary>The start as the Player runs it, from the beginning as in a new process.</summary>
	public static class GameStart
	{
		/// <summary>
		/// A returning player's start: the sign-in account has joined the offline server and finished the tutorial,
		/// so the start logs in and reaches Territory.
		/// </summary>
		public static void Fresh(string testName)
		{
			Joined(testName, LastTutorialStep());
		}

		/// <summary>A start whose account has joined and reached the tutorial step given.</summary>
		public static void Joined(string testName, int tutorialStep)
		{
			NewFolder(testName);
			// The offline server's joined accounts, as it keeps them beside the player's settings.
			Directory.CreateDirectory(PlayerHost.PersistentDataPath);
			File.WriteAllText(Path.Combine(PlayerHost.PersistentDataPath, "OfflineServer.json"),
				new JObject { [ZalvanorSignIn.UserID] = new JObject { ["Name"] = "Tester", ["Tutorial"] = tutorialStep } }.ToString());
			Start();
		}

		/// <summary>A new player's start: an empty data folder.</summary>
		public static void New(string testName)
		{
			NewFolder(testName);
			Start();
		}

		/// <summary>The player closes the game and starts it again on the same data folder.</summary>
		public static void Restart()
		{
			Application.Quit();
			PlayerHost.Step();
			Start();
		}

		static void NewFolder(string testName)
		{
			PlayerHost.PersistentDataPath = Path.Combine(Path.GetTempPath(), "eNetData.Tests." + testName);
			if (Directory.Exists(PlayerHost.PersistentDataPath))
				Directory.Delete(PlayerHost.PersistentDataPath, true);
			PlayerPrefs.DeleteAll();
		}

		static void Start()
		{
			Reset();
			PlayerHost.DataPath = TableTests.ShippedData();
			GameScenes.Register();
			PlayerHost.LoadScene(GameScenes.Intro);
			GameScenes.Play(3600);
		}

		/// <summary>
		/// The Player's objects and the game's singletons dropped: what a start begins with, and what a test that
		/// started the game leaves behind.
		/// </summary>
		public static void Reset()
		{
			PlayerHost.Reset();
			ForgetGameSingletons();
		}

		/// <summary>The shipped tutorial table's last step: the tutorial is over once it is reached.</summary>
		public static int LastTutorialStep()
		{
			string table = Path.Combine(TableTests.ShippedData(), "Bundle", "win", "bd_gamedata", "GameData_Tutorial.json");
			return JObject.Parse(File.ReadAllText(table))["_dataList"].Max(row => (int)row["step"]);
		}

		/// <summary>
		/// The game keeps its state (initialise steps, login, user data) in ns.Single singletons for the whole
		/// process; they are dropped so that a start runs from the beginning and leaves none behind.
		/// </summary>
		public static void ForgetGameSingletons()
		{
			foreach (Type type in typeof(GameServer).Assembly.GetTypes())
				if (typeof(ns.ISingleton).IsAssignableFrom(type) && !type.IsAbstract && !type.ContainsGenericParameters && type.GetConstructor(Type.EmptyTypes) != null)
					typeof(ns.Single<>).MakeGenericType(type).GetField("m_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		}
	}

	/// <summary>What the started game shows: its message boxes and its labels.</summary>
	public static class OnScreen
	{
		/// <summary>The message of the newest message box of that type on screen, null with none.</summary>
		public static string Message<T>() where T : wUISystemPopup
		{
			T box = UnityEngine.Object.FindObjectsOfType<T>().LastOrDefault();
			return box != null ? box._message.text : null;
		}

		/// <summary>The messages of the one-button message boxes on screen, oldest first.</summary>
		public static string[] Messages()
		{
			return UnityEngine.Object.FindObjectsOfType<MessageBox1>().Select(box => box._message.text).ToArray();
		}

		/// <summary>Whether an active label on screen shows the text (a line message, a message box).</summary>
		public static bool Shows(string text)
		{
			return UnityEngine.Object.FindObjectsOfType<UILabel>().Any(label => label.text != null && label.text.Contains(text));
		}
	}

	/// <summary>The game started once for the tests of the "Started game" collection.</summary>
	public class StartedGame
	{
		public StartedGame()
		{
			GameStart.Fresh("Start");
		}
	}

	[CollectionDefinition("Started game")]
	public class StartedGameCollection : ICollectionFixture<StartedGame>
	{
	}

	[Collection("Started game")]
	public class StartTests
	{
		[Fact]
		public void TheStartRunsTheIntroLogsInThroughTheOfflineServerAndReachesTerritory()
		{
			Assert.Equal(GameScenes.Territory, PlayerHost.CurrentScene);
			Assert.Equal(ZalvanorSignIn.UserID, ns.Single<LocalDB>.Instance.Account.UserID);
			Assert.Equal(500000, ns.Single<GameInfo>.Instance.User.Cash);
			Assert.Equal(6, ns.Single<GameInfo>.Instance.HeroInven.HeroCount);
		}
	}
}
