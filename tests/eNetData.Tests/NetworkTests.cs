using System;
using UnityEngine;
using Xunit;

namespace eNetData.Tests
{
	/// <summary>The real network path: the client's requests cross a socket to the game server stand-in.</summary>
	public class NetworkTests
	{
		/// <summary>The test's game on the real network path, against the game server stand-in on a free port.</summary>
		internal static void ThroughTheGameServer(Action<GameHttpServer.Server> test)
		{
			using (GameHttpServer.Server server = new GameHttpServer.Server(0))
			{
				ClientData.GameServerUrlSetting = server.Url;
				GameScenes.UseDummyServer = false;
				try
				{
					test(server);
				}
				finally
				{
					ClientData.GameServerUrlSetting = string.Empty;
					GameScenes.UseDummyServer = true;
					GameStart.Reset();
				}
			}
		}

		[Fact]
		public void TheLoginThroughTheGameServerStandInOnAFreePortReachesTerritory()
		{
			ThroughTheGameServer(server =>
			{
				GameStart.Fresh("Network");

				Assert.False(GameServer.Instance._useDummyServer);
				Assert.Equal(server.Url, ns.Single<ClientData>.Instance.GameServerURL);
				Assert.Equal(GameScenes.Territory, PlayerHost.CurrentScene);
				Assert.True(GameServer.Instance.IsLogined());
				Assert.Equal(6, ns.Single<GameInfo>.Instance.HeroInven.HeroCount);
			});
		}

		// A new account joins through the game server: the player's commands wait for the request that follows the
		// join, which goes out in the background, and the tutorial's first battle starts.
		[Fact]
		public void ANewAccountJoinsThroughTheGameServerAndTheTutorialBattleStarts()
		{
			ThroughTheGameServer(server =>
			{
				GameStart.New("NetworkNew");
				PlayerCommands.Do("type CreateAccountUI_Guest._accountName Hero8");
				PlayerCommands.Do("tap CreateAccountUI_Guest.OnClick_ConfirmAccount");

				Assert.Equal(GameScenes.Battle, PlayerHost.CurrentScene);
			});
		}
	}
}
