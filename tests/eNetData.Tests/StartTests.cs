using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace eNetData.Tests
{
	/// <summary>The start as the Player runs it, from the beginning as in a new process.</summary>
	public static class GameStart
	{
		public static void Fresh(string testName)
		{
			PlayerHost.Reset();
			ForgetGameSingletons();
			PlayerHost.DataPath = TableTests.ShippedData();
			PlayerHost.PersistentDataPath = Path.Combine(Path.GetTempPath(), "eNetData.Tests." + testName);
			GameScenes.Register();
			PlayerHost.LoadScene(GameScenes.Intro);
			GameScenes.Play(3600);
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
			Assert.Equal("DummyUserID", ns.Single<LocalDB>.Instance.Account.UserID);
			Assert.Equal(500000, ns.Single<GameInfo>.Instance.User.Cash);
			Assert.Equal(6, ns.Single<GameInfo>.Instance.HeroInven.HeroCount);
		}
	}
}
