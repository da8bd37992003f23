using System.Collections.Generic;
using Xunit;
using eNetData.Common;

namespace eNetData.Tests
{
	public class PacketTests
	{
		[Fact]
		public void RequestComesBackWhole()
		{
			CNLib.AES128.Init();
			var req = new REQ_START_SOCKET_GATHERING { SlotNum = 2, Hour = 8, HeroIdList = new List<long> { 11L, 12L } };

			var back = HttpData.Unpack<REQ_START_SOCKET_GATHERING>(HttpData.Pack(req));

			Assert.Equal(2, back.SlotNum);
			Assert.Equal(8, back.Hour);
			Assert.Equal(new List<long> { 11L, 12L }, back.HeroIdList);
		}

		[Fact]
		public void LargeResponseComesBackThroughCompression()
		{
			CNLib.AES128.Init();
			var res = new RES_GET_GUILD_RANKING { RankingList = new List<GuildRank>(), MyGuildRanking = new GuildRank { Rank = 3, GuildName = "Mine" } };
			for (int i = 1; i <= 100; ++i)
				res.RankingList.Add(new GuildRank { Rank = i, GuildKey = "key" + i, GuildName = "Guild " + i, Point = 1000 - i });

			var back = HttpData.Unpack<RES_GET_GUILD_RANKING>(HttpData.Pack(res));

			Assert.Equal(100, back.RankingList.Count);
			Assert.Equal("Guild 57", back.RankingList[56].GuildName);
			Assert.Equal(943, back.RankingList[56].Point);
			Assert.Equal("Mine", back.MyGuildRanking.GuildName);
		}
	}
}
