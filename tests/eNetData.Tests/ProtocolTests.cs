using System;
using UnityEngine;
using Xunit;
using eNetData.Common;

namespace eNetData.Tests
{
	[Collection("Started game")]
	public class ProtocolTests
	{
		// Sends one request as the game's dialogs do and runs frames until its answer arrives.
		private static T Answer<T>(Action<HttpNotifyCallback> send) where T : class
		{
			bool answered = false;
			object answer = null;
			eResType result = eResType.ERROR_FAIL;
			send((data, state) => { answer = data; result = state; answered = true; });
			for (int frame = 0; !answered && frame < 300; frame++)
				PlayerHost.Step();

			Assert.True(answered);
			Assert.Equal(eResType.ERROR_SUCCESS, result);
			Assert.IsType<T>(answer);
			return (T)answer;
		}

		[Fact]
		public void HeroPostAndArenaAnswersOfTheOfflineServerReachTheGame()
		{
			GameInfo info = ns.Single<GameInfo>.Instance;
			HttpProcessor request = GameServer.Instance.Request;

			// Hero: the skill page raises a level 1 skill of a hero not yet enchanted (whose skills may reach 5) to 2.
			HeroSlot hero = info.HeroInven.GetHero(1001);
			hero.EnchantLevel = 0;
			SkillSlot skill = hero.GetSkill(hero.SlotHeroInfo.active_skill1);
			skill.Level = 1;
			Answer<RES_SKILL_LEVEL_UP>(cb => request.request_SkillLevelUp(hero.HeroKey, skill.SkillIndex, cb));
			Assert.Equal(2, info.HeroInven.GetHero_ByKey(hero.HeroKey).GetSkill(skill.SkillIndex).Level);

			// Item: the post box lists the posts, then takes the first one's attachment, 100 gold.
			Answer<RES_POSTLIST>(cb => request.request_PostList(cb));
			PostItem post = info.Post.GetPostAt(0);
			Assert.Equal(eDetailItemType.Gold, post.AttachItems[0].ItemType);
			int gold = info.User.Gold;
			Answer<RES_POSTITEMGET>(cb => request.request_GetPostItem(post.PostID, cb));
			Assert.Equal(gold + 100, info.User.Gold);
			Assert.Null(info.Post.GetPost(post.PostID));

			// Arena: the ranking dialog's top tab asks for ranks 1 to 100.
			RES_RANK_DATA ranks = Answer<RES_RANK_DATA>(cb => request.request_ArenaRankData((int)eArenaMode.ARENA_RANK, (int)ArenaUI.eRankType.TOP, 1, 100, cb));
			Assert.Equal(100, ranks.RankList.Count);
			Assert.Equal(1, ranks.RankList[0].Rank);
			Assert.Equal(100, ranks.RankList[99].Rank);
		}
	}
}
