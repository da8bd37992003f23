using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using eNetData.Common;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace eNetData.Tests
{
	public class GuildTests
	{
		static GameInfo Game { get { return ns.Single<GameInfo>.Instance; } }

		/// <summary>Opens the guild building and makes the guild "NewGuild", as the player types it.</summary>
		static void MakeGuild()
		{
			PlayerCommands.Do("tap Structure.OpenUI BD_GUILD");
			PlayerCommands.Do("tap NoGuildPage.OnClick_GuildMake");
			PlayerCommands.Do("type GuildMakeUI._nameInput NewGuild");
			PlayerCommands.Do("type GuildMakeUI._noticeInput Hello");
			PlayerCommands.Do("tap GuildMakeUI.OnClick_OK");
		}

		/// <summary>The guild made, its battle page open and the guild applied with a guard on the first stronghold.</summary>
		static void ApplyAndGuard()
		{
			MakeGuild();
			PlayerCommands.Do("tap GuildUI.OnClick_GuildBattlePage");
			PlayerCommands.Do("tap GuildBattlePage.OnClick_GuildBattleApply");
			PlayerCommands.Do("tap GuildBattlePage.OnClick_ShowGuardDeck");
			PlayerCommands.Do("tap UIButton.OnClick StrongHold0");
			PlayerCommands.Do("tap GuildGuardSetUI.OnClick_GuardSetBtn");
			PlayerCommands.Do("tap TroopOrganizationUIHeroInvenItem.OnClick 1");
			PlayerCommands.Do("tap TroopOrganizationUIHeroInvenItem.OnClick 2");
			PlayerCommands.Do("tap GuildBattleGuardDeckUI.OnClick_SaveArmy");
			PlayerCommands.Do("tap MessageBox1.OnClick_Ok");
		}

		/// <summary>
		/// The player's game through the game server, and beside it Bob, a second account of a game server that keeps
		/// his state (Bob's side posted by the test, as two games cannot run in one process); the two share the guilds.
		/// </summary>
		static void WithBob(Action<GameHttpServer.Server> test)
		{
			HttpRequest_Dummy.GuildsSetting = new Dictionary<string, MyGuildData>();
			using (GameHttpServer.Server server = new GameHttpServer.Server(0))
			{
				ClientData.GameServerUrlSetting = server.Url;
				GameScenes.UseDummyServer = false;
				try
				{
					GameStart.Fresh("GuildShared");
					using (GameHttpServer.Server bob = new GameHttpServer.Server(0, game => { game.User.GameID = "bob"; game.User.UserName = "Bob"; }))
						test(bob);
				}
				finally
				{
					HttpRequest_Dummy.GuildsSetting = null;
					ClientData.GameServerUrlSetting = string.Empty;
					GameScenes.UseDummyServer = true;
					GameStart.Reset();
				}
			}
		}

		/// <summary>Bob's request, posted as his client packs it; the answer unpacked, null for a refusal.</summary>
		static T Bob<T>(GameHttpServer.Server bob, eHttpRequestUrl url, REQ_BASE req) where T : class
		{
			req.KeyValue1 = "bob";
			using (HttpClient http = new HttpClient())
			{
				StringContent body = new StringContent(NSJson.Serialize(new REQ_DATA { Data = HttpData.Pack(req) }));
				RES_BASE res = NSJson.Deserialize<RES_BASE>(http.PostAsync(bob.Url + "/" + url, body).Result.Content.ReadAsStringAsync().Result);
				return (res.ResType == eResType.ERROR_SUCCESS) ? HttpData.Unpack<T>(res.ResData) : null;
			}
		}

		static RES_JOIN_GUILD BobAsks(GameHttpServer.Server bob, string guildKey)
		{
			return Bob<RES_JOIN_GUILD>(bob, eHttpRequestUrl.WcJoinGuild, new REQ_JOIN_GUILD { GuildKey = guildKey });
		}

		static RES_GET_MY_GUILD_INFO BobsGuild(GameHttpServer.Server bob)
		{
			return Bob<RES_GET_MY_GUILD_INFO>(bob, eHttpRequestUrl.WcGetMyGuildInfo, new REQ_GET_MY_GUILD_INFO());
		}

		// Through the game server Bob finds the guild the player makes and asks to join; the player's request list
		// shows him and the player accepts him: both see the two members. Bob, a plain member, may change no grade;
		// the master raises his grade and then dismisses him, each reaching Bob's guild at his next request. The guild
		// is the server's: a new start of the player's game shows it.
		[Fact]
		public void TheAccountsShareAGuildFromTheJoinRequestToTheDismissal()
		{
			WithBob(bob =>
			{
				MakeGuild();
				Guild found = Bob<RES_SEARCH_GUILD>(bob, eHttpRequestUrl.WcSearchGuild, new REQ_SEARCH_GUILD { Name = "NewGuild" }).Guild;
				Assert.NotNull(BobAsks(bob, found.Key).Request);
				PlayerCommands.Do("tap UIButton.OnClick _requestListButton");
				Assert.Contains("Bob", Object.FindObjectOfType<GuildMemberCell>()._label.text);
				PlayerCommands.Do("tap GuildMemberCell.OnClick_Accept");

				Assert.Equal(new[] { Game.User.GameID, "bob" }, Game.MyGuild.MemberList.Select(m => m.GameID));
				Assert.Empty(Game.MyGuild.GuildRequestList);
				Assert.Equal(new[] { Game.User.GameID, "bob" }, BobsGuild(bob).MemberList.Select(m => m.GameID));
				Assert.Null(Bob<RES_CHANGE_MEMBER_GRADE>(bob, eHttpRequestUrl.WcChangeGuildMemberGrade,
					new REQ_CHANGE_MEMBER_GRADE { GuildKey = found.Key, MemberGameID = Game.User.GameID, Grade = (int)eGuildGrade.NORMAL }));

				PlayerCommands.Do("tap UIButton.OnClick _memberListButton");
				PlayerCommands.Do("tap GuildMemberCell.OnClick_Grade 2");
				PlayerCommands.Do("tap UIToggle.OnClick _subMasterToggle");
				PlayerCommands.Do("tap GuildChangeGradeUI.OnClick_Ok");
				PlayerCommands.Do("tap MessageBox2.OnClick_Ok");
				Assert.Equal((int)eGuildGrade.SUB_MASTER, BobsGuild(bob).MemberList.Single(m => m.GameID == "bob").Grade);
				PlayerCommands.Do("tap GuildMemberCell.OnClick_Fire 2");
				PlayerCommands.Do("tap MessageBox2.OnClick_Ok");
				Assert.Null(Game.MyGuild.GetMember("bob"));
				Assert.Null(BobsGuild(bob).Guild);

				// A new start of the player's game finds the guild on opening the building.
				GameStart.Restart();
				PlayerCommands.Do("tap Structure.OpenUI BD_GUILD");
				Assert.Equal("NewGuild", Object.FindObjectOfType<MyGuildPage>()._nameLabel.text);
			});
		}

		// A request stands once: asking again is refused until the player refuses it; Bob's new request then goes
		// when he joins a guild that takes members at once.
		[Fact]
		public void ARequestStandsOnceAndAnInstantJoinWithdrawsIt()
		{
			WithBob(bob =>
			{
				MakeGuild();
				string key = Game.MyGuild.GuildInfo.Key;
				Assert.NotNull(BobAsks(bob, key));
				Assert.Null(BobAsks(bob, key));
				PlayerCommands.Do("tap UIButton.OnClick _requestListButton");
				PlayerCommands.Do("tap GuildMemberCell.OnClick_Refuse");
				Assert.Empty(Game.MyGuild.GuildRequestList);
				Assert.Null(Game.MyGuild.GetMember("bob"));

				Assert.NotNull(BobAsks(bob, key));
				Assert.Equal("bob", Game.MyGuild.GuildRequestList.Single().GameID);
				Assert.Equal("OtherGuild1", BobAsks(bob, "10").Guild.Name);
				Assert.Empty(Game.MyGuild.GuildRequestList);
			});
		}

		// Without a guild the page recommends the guilds that take members; a search shows the guild found.
		// Making "NewGuild" costs the creation table's gold and shows the guild page with the player as its master.
		[Fact]
		public void ANewPlayerSearchesAGuildThenMakesOneAndSeesItsPage()
		{
			try
			{
				GameStart.Fresh("GuildMake");
				PlayerCommands.Do("tap Structure.OpenUI BD_GUILD");
				NoGuildPage noGuild = Object.FindObjectOfType<NoGuildPage>();
				Assert.True(noGuild.IsVisible);
				Assert.Equal(3, Object.FindObjectsOfType<GuildSummaryCell>().Count(c => c.name.StartsWith("item")));
				PlayerCommands.Do("type NoGuildPage._searchInput guild3");
				PlayerCommands.Do("tap NoGuildPage.OnClick_Search");
				Assert.Equal(new[] { "OtherGuild3" }, Object.FindObjectsOfType<GuildSummaryCell>().Select(c => c._nameLabel.text).ToArray());

				int gold = Game.User.Gold;
				PlayerCommands.Do("tap NoGuildPage.OnClick_GuildMake");
				PlayerCommands.Do("type GuildMakeUI._nameInput NewGuild");
				PlayerCommands.Do("tap GuildMakeUI.OnClick_OK");

				Assert.Null(UIManager.Instance.FindPopup(eUI.GuildCreate));
				Assert.Equal("NewGuild", Game.MyGuild.GuildInfo.Name);
				Assert.Equal(gold - DbManager.Instance._data_GuildCreate.GetValue(eGuildCreateReqType.REQ_GOLD), Game.User.Gold);
				GuildMember me = Game.MyGuild.GetMember(Game.User.GameID);
				Assert.Equal((int)eGuildGrade.MASTER, me.Grade);
				MyGuildPage page = Object.FindObjectOfType<MyGuildPage>();
				Assert.True(page.IsVisible);
				Assert.Equal("NewGuild", page._nameLabel.text);
				Assert.Equal("1/20", page._memberLabel.text);
				Assert.Equal(Game.GuildRanking.MyGuildRanking.Rank.ToString(), page._rankingLabel.text);
				Assert.Contains(Game.User.UserName, Object.FindObjectOfType<GuildMemberCell>()._label.text);
				Assert.Contains("Guild_Master", Object.FindObjectOfType<GuildMemberCell>()._label.text);
			}
			finally
			{
				GameStart.Reset();
			}
		}

		// The master types a new notice; the join condition's toggle reaches the dialog, which sends the type chosen.
		[Fact]
		public void TheMasterChangesTheNoticeAndTheJoinCondition()
		{
			try
			{
				GameStart.Fresh("GuildNotice");
				MakeGuild();
				PlayerCommands.Do("tap MyGuildPage.OnClick_ChangeNotice");
				Assert.Equal("Hello", Object.FindObjectOfType<GuildChangeNoticeUI>()._noticeInput.value);
				PlayerCommands.Do("type GuildChangeNoticeUI._noticeInput Welcome all");
				PlayerCommands.Do("tap GuildChangeNoticeUI.OnClick_OK");

				Assert.Equal("Welcome all", Game.MyGuild.GuildInfo.Notice);
				Assert.Equal("Welcome all", Object.FindObjectOfType<MyGuildPage>()._noticeLabel.text);
				Assert.Null(UIManager.Instance.FindPopup(eUI.GuildNoticeChange));

				PlayerCommands.Do("tap MyGuildPage.OnClick_ChangeCondition");
				PlayerCommands.Do("tap GuildChangeJoinTypeUI.OnClick_OK");
				Assert.Equal((int)eGuildJoinType.REQUEST, Game.MyGuild.GuildInfo.JoinType);
				PlayerCommands.Do("tap MyGuildPage.OnClick_ChangeCondition");
				PlayerCommands.Do("tap UIToggle.OnClick _instatToggle");
				PlayerCommands.Do("tap GuildChangeJoinTypeUI.OnClick_OK");
				Assert.Equal((int)eGuildJoinType.INSTANT, Game.MyGuild.GuildInfo.JoinType);
			}
			finally
			{
				GameStart.Reset();
			}
		}

		// The master alone in the guild disbands it and the guild shows the no-guild page again.
		[Fact]
		public void TheMasterRemovesTheGuildAndIsBackWithoutOne()
		{
			try
			{
				GameStart.Fresh("GuildRemove");
				MakeGuild();
				PlayerCommands.Do("tap MyGuildPage.OnClick_Leave");
				Assert.Equal("Guild_ReleaseAsk", OnScreen.Message<MessageBox2>());
				PlayerCommands.Do("tap MessageBox2.OnClick_Ok");

				Assert.Null(Game.MyGuild.GuildInfo);
				Assert.True(Object.FindObjectOfType<NoGuildPage>().IsVisible);
				Assert.Null(Object.FindObjectOfType<MyGuildPage>());
			}
			finally
			{
				GameStart.Reset();
			}
		}

		// A guild that takes members by request keeps the player's request until it is withdrawn; one that takes
		// them at once takes the player in as a plain member, who leaves it again.
		[Fact]
		public void JoiningAsksOrJoinsAsTheGuildTakesMembersAndAMemberLeaves()
		{
			try
			{
				GameStart.Fresh("GuildJoin");
				PlayerCommands.Do("tap Structure.OpenUI BD_GUILD");
				PlayerCommands.Do("tap GuildSummaryCell.OnClick_Join item1");
				Assert.Null(Game.MyGuild.GuildInfo);
				Assert.Equal("OtherGuild2", Game.MyGuild.MyRequestList.Single().GuildName);
				PlayerCommands.Do("tap GuildSummaryCell.OnClick_CancelRequest itemPrefab_0");
				Assert.Empty(Game.MyGuild.MyRequestList);

				PlayerCommands.Do("tap GuildSummaryCell.OnClick_Join item0");
				Assert.Equal("OtherGuild1", Game.MyGuild.GuildInfo.Name);
				Assert.Equal((int)eGuildGrade.NORMAL, Game.MyGuild.GetMember(Game.User.GameID).Grade);
				Assert.Equal("2/20", Object.FindObjectOfType<MyGuildPage>()._memberLabel.text);

				PlayerCommands.Do("tap MyGuildPage.OnClick_Leave");
				PlayerCommands.Do("tap MessageBox2.OnClick_Ok");
				Assert.Null(Game.MyGuild.GuildInfo);
				Assert.True(Object.FindObjectOfType<NoGuildPage>().IsVisible);
			}
			finally
			{
				GameStart.Reset();
			}
		}

		// The day's login counts for the new guild (the guild point table's points); a buff level costs what the
		// buff table asks, and a level beyond the points left is refused with a message.
		[Fact]
		public void ABuffUpgradeSpendsTheGuildsPointsAndOneBeyondThemIsRefused()
		{
			try
			{
				GameStart.Fresh("GuildBuff");
				MakeGuild();
				PlayerCommands.Do("tap MyGuildPage.OnClick_Buff");
				Assert.Equal("100", Object.FindObjectOfType<GuildBuffUI>()._guildPointLabel.text);
				PlayerCommands.Do("tap GuildBuffCell.OnClick_Upgrade 1");

				Assert.Equal(50, Game.MyGuild.GuildPoint);
				Assert.Equal(1, Game.MyGuild.GetBuff(eGuildBuffType.PHYSICAL_ATTACK).Level);
				Assert.Equal("50", Object.FindObjectOfType<GuildBuffUI>()._guildPointLabel.text);

				PlayerCommands.Do("tap GuildBuffCell.OnClick_Upgrade 1");
				Assert.Equal("Guild_NoGuildPoint", OnScreen.Message<MessageBox1>());
				Assert.Equal(1, Game.MyGuild.GetBuff(eGuildBuffType.PHYSICAL_ATTACK).Level);
				Assert.Equal(50, Game.MyGuild.GuildPoint);
			}
			finally
			{
				GameStart.Reset();
			}
		}

		// The rules the guild rests on: an empty search sends nothing and a search that finds nothing says so; the
		// offline server lets no player in a guild make another, nor a plain member change the guild.
		[Fact]
		public void TheGuildRulesRefuseAnEmptySearchASecondGuildAndAPlainMembersChange()
		{
			try
			{
				GameStart.Fresh("GuildRules");
				PlayerCommands.Do("tap Structure.OpenUI BD_GUILD");
				PlayerCommands.Do("tap NoGuildPage.OnClick_Search");
				Assert.Equal("System_Guild_Search2", OnScreen.Message<MessageBox1>());
				PlayerCommands.Do("tap MessageBox1.OnClick_Ok");
				PlayerCommands.Do("type NoGuildPage._searchInput nothing");
				PlayerCommands.Do("tap NoGuildPage.OnClick_Search");
				Assert.Equal("System_Guild_Search1", OnScreen.Message<MessageBox1>());
				PlayerCommands.Do("tap MessageBox1.OnClick_Ok");

				PlayerCommands.Do("tap GuildSummaryCell.OnClick_Join item0");
				eResType made = eResType.ERROR_SUCCESS;
				GameServer.Instance.Request.request_MakeGuild("Second", string.Empty, 0, (data, state) => made = state);
				Assert.Equal(eResType.ERROR_FAIL, made);
				eResType modified = eResType.ERROR_SUCCESS;
				GameServer.Instance.Request.request_ModifyGuildInfo("notice", 0, (int)eGuildJoinType.INSTANT, (data, state) => modified = state);
				Assert.Equal(eResType.ERROR_FAIL, modified);
				Assert.Equal("OtherGuild1", Game.MyGuild.GuildInfo.Name);
			}
			finally
			{
				GameStart.Reset();
			}
		}

		// While applying is open the master applies the guild: the page shows it applied, and applying again only
		// tells so.
		[Fact]
		public void TheMasterAppliesTheGuildToTheGuildBattleOnce()
		{
			try
			{
				GameStart.Fresh("GuildBattleApply");
				MakeGuild();
				PlayerCommands.Do("tap GuildUI.OnClick_GuildBattlePage");
				GuildBattlePage page = Object.FindObjectOfType<GuildBattlePage>();
				Assert.Equal((int)eGuildBattleStep.Apply, Game.GuildBattle.GuildBattleInfoData.getGuildBattleStep);
				Assert.Equal("Guild_Request", page._BattleStepApplyLabel.text);
				PlayerCommands.Do("tap GuildBattlePage.OnClick_GuildBattleApply");

				Assert.True(Game.GuildBattle.GuildBattleInfoData.getisApplyCompleted);
				Assert.Equal("GuildBattleJoin_end", page._BattleStepApplyLabel.text);
				Assert.False(page._ApplyGuildBattleBtn.isEnabled);

				PlayerCommands.Do("tap GuildBattlePage.OnClick_GuildBattleApply");
				Assert.Equal("Guild_Battle_Msg2_Join", OnScreen.Message<MessageBox1>());
			}
			finally
			{
				GameStart.Reset();
			}
		}

		// The player picks a stronghold and sets a guard deck of two heroes on it: the stronghold holds the deck's
		// first hero, and the page counts one stronghold guarded.
		[Fact]
		public void ThePlayerSetsTheGuardDeckOfAStronghold()
		{
			try
			{
				GameStart.Fresh("GuildBattleGuard");
				ApplyAndGuard();

				GuildBattleSelectUnitData selected = Game.GuildBattle.GuildBattleSelectUnitData;
				Assert.Equal(0, selected.GetRESStrongHoldUnitIndex);
				Assert.Equal(Game.User.GameID, selected.GetStrongHoldUnit.GameID);
				Assert.Equal(2, selected.GetStrongHoldUnit.Heros.Count);
				Assert.Equal(selected.GetStrongHoldUnit.getMasterHeroIndex(), Game.GuildBattle.GuildBattleInfoData.getStrongHoldHeroIndexes[0]);
				Assert.Equal("1/6", Object.FindObjectOfType<GuildBattlePage>()._FormationInfoLabel.text);
			}
			finally
			{
				GameStart.Reset();
			}
		}

		// The schedule of the offline server: the battle cannot be entered while applying is open, nor the guild
		// applied once it is over; then the applied guild has been matched with the guild ranked above it.
		[Fact]
		public void TheGuildBattleFollowsItsScheduleFromApplyingToBattle()
		{
			try
			{
				GameStart.Fresh("GuildBattleSchedule");
				MakeGuild();
				PlayerCommands.Do("tap GuildUI.OnClick_GuildBattlePage");
				PlayerCommands.Do("tap GuildBattlePage.OnClick_GuildBattleApply");
				PlayerCommands.Do("tap GuildBattlePage.OnClick_GuildBattleEnt");
				Assert.Null(UIManager.Instance.FindPopup(eUI.GUildBattleFight));

				PlayerCommands.Do("frames 6000");
				PlayerCommands.Do("tap GuildBattlePage.OnClick_Refresh");
				GuildBattleInfoData info = Game.GuildBattle.GuildBattleInfoData;
				Assert.Equal((int)eGuildBattleStep.Battle, info.getGuildBattleStep);
				Assert.Equal("OtherGuild5", info.getEnemyGuildName);
				Assert.True(Object.FindObjectOfType<GuildBattlePage>()._EntranceGuildBattleBtn.gameObject.activeSelf);
				eResType applied = eResType.ERROR_SUCCESS;
				GameServer.Instance.Request.request_GuildBattleApply((data, state) => applied = state);
				Assert.Equal(eResType.ERROR_FAIL, applied);
			}
			finally
			{
				GameStart.Reset();
			}
		}

		// Once the battle is on, the player enters, picks the first guard, sets an attack deck of four heroes and
		// starts: the battle plays (the auto button each turn) to its end, the server takes the result and the won
		// stronghold's points come off the enemy; the result's exit leads back to the territory, where the page's
		// reward is taken.
		[Fact]
		public void AGuildBattleIsMatchedPlayedAndRewarded()
		{
			try
			{
				GameStart.Fresh("GuildBattleFight");
				ApplyAndGuard();
				PlayerCommands.Do("tap GuildBattleGuardDeckUI.OnClick_CloseUI");
				PlayerCommands.Do("tap GuildGuardSetUI.OnClick_CloseGuildGuardSetUI");
				PlayerCommands.Do("frames 6000");
				PlayerCommands.Do("tap GuildBattlePage.OnClick_Refresh");
				PlayerCommands.Do("tap GuildBattlePage.OnClick_GuildBattleEnt");
				Assert.Equal("Lv.1 OtherGuild5", Object.FindObjectOfType<GuildBattleFightUI>()._EnemyGuildName_Label.text);
				PlayerCommands.Do("tap GuildBattleFightDeckItemUI_Inven.OnClick_EnemyDeck");
				PlayerCommands.Do("tap GuildBattleFightUI.OnClick_EntBattle");
				PlayerCommands.Do("tap GuildBattleMatchingUI.OnClick_HeroManagement");
				for (int i = 1; i <= 4; i++)
					PlayerCommands.Do("tap TroopOrganizationUIHeroInvenItem.OnClick " + i);
				PlayerCommands.Do("tap GuildBattleGuardDeckUI.OnClick_SaveArmy");
				PlayerCommands.Do("tap MessageBox1.OnClick_Ok");
				PlayerCommands.Do("tap GuildBattleFightUI.OnClick_EntBattle");
				Assert.Equal("OtherGuild5_1", Object.FindObjectOfType<GuildBattleMatchingUI>()._targetUserName.text);
				PlayerCommands.Do("tap GuildBattleMatchingUI.OnClick_BattleStart");

				Assert.Equal(GameScenes.Battle, PlayerHost.CurrentScene);
				Assert.Equal(BattleMode.GUILD_BATTLE, ((scBattle)ns.Single<SceneManager>.Instance.CurrScene)._battleSceneInfo._battleMode);
				BattleResultPanel result = BattleRunTests.PlayToEnd();

				RES_GUILD_BATTLE_END end = result._resultInfo._guildbattleResult;
				Assert.NotNull(end);
				Assert.Equal(result._resultInfo._isWin, end.IsWin);
				Assert.True(end.IsWin);
				Assert.Equal(1000, end.OldEnemyBattlePoint);
				Assert.Equal(900, end.NewEnemyBattlePoint);
				Assert.True(Game.GuildBattle.GuildBattleEnterData.isDefeated("OtherGuild5_1"));

				PlayerCommands.Do("tap BattleResultPanel.OnBattleExit");
				Assert.Equal(GameScenes.Territory, PlayerHost.CurrentScene);
				PlayerCommands.Do("tap Structure.OpenUI BD_GUILD");
				PlayerCommands.Do("tap GuildUI.OnClick_GuildBattlePage");
				Assert.Equal("win_lose_draw(1, 0, 0)", Object.FindObjectOfType<GuildBattlePage>()._GuildBattleScoreLabel.text);
				Assert.True(Object.FindObjectOfType<GuildBattlePage>()._ReceiveBtn.isEnabled);
				PlayerCommands.Do("tap GuildBattlePage.OnClick_RecvBtn");
				Assert.Equal("Post_GetReward", OnScreen.Message<MessageBox1>());
				Assert.False(Game.GuildBattle.GuildBattleInfoData.isReward);
			}
			finally
			{
				GameStart.Reset();
			}
		}
	}
}
