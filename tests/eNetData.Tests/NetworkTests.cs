using UnityEngine;
using Xunit;

namespace eNetData.Tests
{
	/// <summary>The real network path: the client's requests cross a socket to the game server stand-in.</summary>
	public class NetworkTests
	{
		[Fact]
		public void TheLoginThroughTheGameServerStandInOnAFreePortReachesTerritory()
		{
			using (GameHttpServer.Server server = new GameHttpServer.Server(0))
			{
				ClientData.GameServerUrlSetting = server.Url;
				GameScenes.UseDummyServer = false;
				try
				{
					GameStart.Fresh("Network");

					Assert.False(GameServer.Instance._useDummyServer);
					Assert.Equal(server.Url, ns.Single<ClientData>.Instance.GameServerURL);
					Assert.Equal(GameScenes.Territory, PlayerHost.CurrentScene);
					Assert.True(GameServer.Instance.IsLogined());
					Assert.Equal(6, ns.Single<GameInfo>.Instance.HeroInven.HeroCount);
				}
				finally
				{
					ClientData.GameServerUrlSetting = string.Empty;
					GameScenes.UseDummyServer = true;
					GameStart.Reset();
				}
			}
		}
	}
}
