using System.IO;
using UnityEngine;
using Xunit;

namespace eNetData.Tests
{
	public class StartTests
	{
		[Fact]
		public void TheStartRunsTheIntroLogsInThroughTheOfflineServerAndReachesTerritory()
		{
			PlayerHost.Reset();
			PlayerHost.DataPath = TableTests.ShippedData();
			PlayerHost.PersistentDataPath = Path.Combine(Path.GetTempPath(), "eNetData.Tests.Start");
			GameScenes.Register();
			PlayerHost.LoadScene(GameScenes.Intro);

			GameScenes.Play(3600);

			Assert.Equal(GameScenes.Territory, PlayerHost.CurrentScene);
			Assert.Equal("DummyUserID", ns.Single<LocalDB>.Instance.Account.UserID);
			Assert.Equal(500000, ns.Single<GameInfo>.Instance.User.Cash);
			Assert.Equal(6, ns.Single<GameInfo>.Instance.HeroInven.HeroCount);
		}
	}
}
