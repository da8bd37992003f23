using System.Linq;
using eNetData.Common;
using UnityEngine;
using Xunit;

namespace eNetData.Tests
{
	public class ConquestTests
	{
		static GameInfo Info { get { return ns.Single<GameInfo>.Instance; } }

		/// <summary>From Territory to the conquest map, as the Conquest button does.</summary>
		static void EnterConquest(string testName)
		{
			GameStart.Fresh(testName);
			PlayerCommands.Do("tap TerritoryUIAccountMenu.OnClick_Conquest");
			Assert.Equal(GameScenes.Conquest, PlayerHost.CurrentScene);
		}

		/// <summary>A press and release on the map: the area under it opens.</summary>
		static ConquestAreaInfoUI TapArea()
		{
			PlayerCommands.Do("tap ConquestMapMouseEvent.OnMouseDown");
			PlayerCommands.Do("tap ConquestMapMouseEvent.OnMouseUp");
			return (ConquestAreaInfoUI)UIManager.Instance.FindPopup(eUI.ConquestAreaInfo);
		}

		static T Response<T>(System.Action<HttpNotifyCallback> request) where T : class
		{
			T result = null;
			request((data, state) => result = state == eResType.ERROR_SUCCESS ? data as T : null);
			return result;
		}

		// The map holds a tile per area of the deployment table; the user starts holding the safe zone (208), so its
		// neighbour 207 is in reach; the area opens, the match finds the NPC opponent at a ticket, a rematch another.
		[Fact]
		public void TheMapShowsItsAreasAndAMatchOnAnAreaInReachFindsAnOpponent()
		{
			try
			{
				EnterConquest("ConquestMatch");
				Assert.Equal(4, Object.FindObjectsOfType<ConquestAreaTile>().Length);
				Assert.True(Info.Conquest.Territory.CheckTerritory(208));

				ConquestAreaInfoUI area = TapArea();
				Assert.True(area.IsVisible);
				Assert.Equal("ConquestArea_207", area._areaName.text);

				PlayerCommands.Do("tap ConquestAreaInfoUI.OnClick_Matching");
				ConquestMatchingUI matching = (ConquestMatchingUI)UIManager.Instance.FindPopup(eUI.ConquestMatchingUI);
				Assert.True(matching.IsVisible);
				Assert.Equal(207, Info.Conquest.Matching.MatchingArea);
				Assert.Equal(9, Info.User.ConquestTicket);
				Assert.Equal("ConquestNpc_1", matching._targetUserName.text);
				Assert.Equal(new[] { 1002, 5002 }, Enumerable.Range(0, 2).Select(i => Info.Conquest.Matching.TargetDeck.GetHero(i).HeroID));

				string firstKey = Info.Conquest.Matching.MatchingKey;
				PlayerCommands.Do("tap ConquestMatchingUI.OnClick_Rematching");
				Assert.NotEqual(firstKey, Info.Conquest.Matching.MatchingKey);
				Assert.Equal(8, Info.User.ConquestTicket);
			}
			finally
			{
				GameStart.Reset();
			}
		}

		// A match on a plain area needs a ticket: without one the game says so and sends nothing.
		[Fact]
		public void WithoutATicketTheMatchIsRefusedAndNotSent()
		{
			try
			{
				EnterConquest("ConquestNoTicket");
				Info.User.ConquestTicket = 0;
				TapArea();
				PlayerCommands.Do("tap ConquestAreaInfoUI.OnClick_Matching");
				Assert.Equal("Conquest_NoMatchCost", OnScreen.Message<MessageBox1>());
				Assert.False(Info.Conquest.Matching.HasData());
				Assert.Equal(0, Info.Conquest.Matching.MatchingArea);
			}
			finally
			{
				GameStart.Reset();
			}
		}

		// A hero put into the attack deck is saved through the server; with it the battle starts on the matched
		// opponent: the Battle scene runs a conquest battle with the server's battle key and the opponent's heroes.
		[Fact]
		public void ASavedAttackDeckStartsTheConquestBattle()
		{
			try
			{
				EnterConquest("ConquestBattle");
				PlayerCommands.Do("tap ConquestSceneButtonUI.OnClick_AttackDeck");
				PlayerCommands.Do("tap ConquestAttackDeckItemUI_Inven.OnClick_Slot 1");
				PlayerCommands.Do("tap ConquestAttackDeckUI.OnClick_Save");
				Assert.Equal("HeroDeck_Saved", OnScreen.Message<MessageBox1>());
				Assert.False(Info.HeroDeck.GetDeck(eHeroDeckType.ConquestAttack, 0).IsEmpty());
				PlayerCommands.Do("tap MessageBox1.OnClick_Ok");

				TapArea();
				PlayerCommands.Do("tap ConquestAreaInfoUI.OnClick_Matching");
				PlayerCommands.Do("tap ConquestMatchingUI.OnClick_BattleStart");
				Assert.Equal(GameScenes.Battle, PlayerHost.CurrentScene);
				scBattle battle = (scBattle)ns.Single<SceneManager>.Instance.CurrScene;
				Assert.Equal(BattleMode.CONQUEST, battle._battleSceneInfo._battleMode);
				Assert.StartsWith("ConquestBattle", battle._battleSceneInfo._strBattleKey);
				Assert.Equal(207, battle._battleSceneInfo._conquestArea.index);
				Assert.Equal(new[] { 1002, 5002 }, battle._battleSceneInfo._enemySlotList.Select(h => h.HeroID));
			}
			finally
			{
				GameStart.Reset();
			}
		}

		/// <summary>Five heroes in the attack deck, saved; the area in reach matched and its battle started.</summary>
		static void StartBattle()
		{
			PlayerCommands.Do("tap ConquestSceneButtonUI.OnClick_AttackDeck");
			for (int slot = 1; slot <= 5; slot++)
				PlayerCommands.Do("tap ConquestAttackDeckItemUI_Inven.OnClick_Slot " + slot);
			PlayerCommands.Do("tap ConquestAttackDeckUI.OnClick_Save");
			PlayerCommands.Do("tap MessageBox1.OnClick_Ok");
			TapArea();
			PlayerCommands.Do("tap ConquestAreaInfoUI.OnClick_Matching");
			PlayerCommands.Do("tap ConquestMatchingUI.OnClick_BattleStart");
			Assert.Equal(GameScenes.Battle, PlayerHost.CurrentScene);
		}

		// The battle played to its end on auto: the server's result on the panel, whose exit goes back to the conquest
		// map, where the won area is the user's and the score, the win and the war log show it.
		[Fact]
		public void ABattlePlayedToItsEndGoesBackToTheMapWithItsResult()
		{
			try
			{
				EnterConquest("ConquestBattleEnd");
				StartBattle();
				BattleResultPanel result = BattleRunTests.PlayToEnd();
				Assert.True(result._resultInfo._isWin);
				Assert.Equal(207, result._resultInfo._conquestResult.MapID);

				PlayerCommands.Do("tap BattleResultPanel.OnBattleExit");
				Assert.Equal(GameScenes.Conquest, PlayerHost.CurrentScene);
				Assert.True(Info.Conquest.Territory.CheckTerritory(207));
				Assert.Equal(10, Info.Conquest.Rank.MyRankInfo.Score);
				Assert.Equal(1, Info.Conquest.Rank.MyRankInfo.Win);
				Assert.Equal("ConquestUI_Area(2, 3)", Object.FindObjectOfType<ConquestReviewUIInfo>()._occupyAreaValue.text);
			}
			finally
			{
				GameStart.Reset();
			}
		}

		// Given up from the pause menu, the battle still ends through the server as lost: the result panel's exit goes
		// back to the map with the loss counted and the area not taken.
		[Fact]
		public void ABattleGivenUpGoesBackToTheMapAsLost()
		{
			try
			{
				EnterConquest("ConquestGiveUp");
				StartBattle();
				PlayerCommands.Do("frames 300");
				PlayerCommands.Do("tap UIEventTrigger.OnClick Pause");
				PlayerCommands.Do("tap PauseMenuPanel.OnBattleExit");
				Assert.Equal("Warning_Giveupgame_Conquest", OnScreen.Message<MessageBox2>());
				PlayerCommands.Do("tap MessageBox2.OnClick_Ok");
				PlayerCommands.Do("frames 300");
				BattleResultPanel result = BattleUI.Instance.GetUI(BattleUI_ID.BATTLE_RESULT_PANEL) as BattleResultPanel;
				Assert.True(result._resultInfo._giveUp);

				PlayerCommands.Do("tap BattleResultPanel.OnBattleExit");
				Assert.Equal(GameScenes.Conquest, PlayerHost.CurrentScene);
				Assert.False(Info.Conquest.Territory.CheckTerritory(207));
				Assert.Equal(1, Info.Conquest.Rank.MyRankInfo.Lose);
			}
			finally
			{
				GameStart.Reset();
			}
		}

		// Two heroes picked from the defense deck's list are saved through the server, each on a place of its own; on
		// the ban page the user's class (the lowest, from the score) opens one ban slot: a first hero is saved, a second
		// refused.
		[Fact]
		public void TheDefenseDeckAndTheBanDeckAreSaved()
		{
			try
			{
				EnterConquest("ConquestDefense");
				PlayerCommands.Do("tap ConquestSceneButtonUI.OnClick_DefenseDeck");
				PlayerCommands.Do("tap ConquestDefenseDeckUI_DefDeck_InvenItem.OnClick_Me 1");
				PlayerCommands.Do("tap ConquestDefenseDeckUI_DefDeck_InvenItem.OnClick_Me 2");
				PlayerCommands.Do("tap ConquestDefenseDeckUI_DefDeck.OnClick_Save");
				Assert.Equal("Conquest_DefenseDeck_SaveSuccess", OnScreen.Message<MessageBox1>());
				InventoryDeck deck = Info.HeroDeck.GetDeck(eHeroDeckType.ConquestDefense, 0);
				Assert.Equal(2, Enumerable.Range(0, deck.Count).Count(i => deck.GetSlot(i).HeroID != 0));
				PlayerCommands.Do("tap MessageBox1.OnClick_Ok");

				PlayerCommands.Do("tap ConquestDefenseDeckUI.OnClick_BanDeckPage");
				Assert.Equal(1, Info.Conquest.UserClass);
				PlayerCommands.Do("tap ConquestDefenseDeckUI_BanDeck_InvenItem.OnClick_Me 1");
				PlayerCommands.Do("tap ConquestDefenseDeckUI_BanDeck_InvenItem.OnClick_Me 2");
				Assert.Equal("Conquest_BanDeck_ClassMaxRegister", OnScreen.Message<MessageBox1>());
				PlayerCommands.Do("tap MessageBox1.OnClick_Ok");
				PlayerCommands.Do("tap ConquestDefenseDeckUI_BanDeck.OnClick_Save");
				Assert.Equal("Conquest_BanDeck_SaveSuccess", OnScreen.Message<MessageBox1>());
				Assert.Equal(1, Info.Conquest.BanDeck.GetHeroCount());
			}
			finally
			{
				GameStart.Reset();
			}
		}

		// The server ends a conquest battle as won when the opponent has no hero standing and it was not given up;
		// the score moves by the Win or Lose row, and the battle is in the war log, also asked for by its ID.
		[Fact]
		public void TheServerScoresABattleByTheOpponentsHeroesAndLogsIt()
		{
			try
			{
				EnterConquest("ConquestLeave");
				HttpProcessor request = GameServer.Instance.Request;
				RES_CONQUEST_MATCH match = Response<RES_CONQUEST_MATCH>(cb => request.request_ConquestMatch(new REQ_CONQUEST_MATCH { MapID = 207, MatchType = 1 }, cb));
				Info.HeroDeck.GetDeck(eHeroDeckType.ConquestAttack, 0).GetSlot(0).HeroID = Info.HeroInven.GetHeroAt(0).HeroID;
				RES_CONQUEST_BATTLE battle = Response<RES_CONQUEST_BATTLE>(cb => request.request_ConquestBattle(match.MatchID, null, cb));
				var fallen = match.DeckList.Select(h => new DeckHero { HeroIndex = h.HeroIndex, HP = 0 }).ToList();
				RES_CONQUEST_BATTLE_LEAVE won = Response<RES_CONQUEST_BATTLE_LEAVE>(cb => request.request_ConquestBattleLeave(
					new REQ_CONQUEST_BATTLE_LEAVE { BattleID = battle.BattleID, TDeckInfo = fallen }, cb));
				Assert.True(won.Log.Win);
				Assert.Equal(10, won.AddScore);
				Assert.Equal(1, won.Win);
				Assert.Equal(207, won.MapID);
				Assert.Null(Response<RES_CONQUEST_BATTLE_LEAVE>(cb => request.request_ConquestBattleLeave(new REQ_CONQUEST_BATTLE_LEAVE { BattleID = battle.BattleID }, cb)));
				Assert.Equal(won.Log.LogID, Response<RES_CONQUEST_LOG_INFO>(cb => request.request_ConquestLogInfo(won.Log.LogID, cb)).Log.LogID);

				battle = Response<RES_CONQUEST_BATTLE>(cb => request.request_ConquestBattle(match.MatchID, null, cb));
				RES_CONQUEST_BATTLE_LEAVE givenUp = Response<RES_CONQUEST_BATTLE_LEAVE>(cb => request.request_ConquestBattleLeave(
					new REQ_CONQUEST_BATTLE_LEAVE { BattleID = battle.BattleID, TDeckInfo = fallen, GiveUp = true }, cb));
				Assert.False(givenUp.Log.Win);
				Assert.Equal(5, givenUp.LastScore);
				Assert.Equal(1, givenUp.Lose);
			}
			finally
			{
				GameStart.Reset();
			}
		}

		// The daily reward of the user's area count is taken once: the game marks it taken, and the server answers
		// a second request with 0, which the game shows as no reward.
		[Fact]
		public void TheDailyRewardIsTakenOnce()
		{
			try
			{
				EnterConquest("ConquestDaily");
				PlayerCommands.Do("tap ConquestSceneButtonUI.OnClick_Reward");
				PlayerCommands.Do("tap ConquestRewardUI.OnClick_GetDailyReward");
				Assert.Equal("Post_GetConquestDailyReward", OnScreen.Message<MessageBox1>());
				Assert.True(Info.Conquest.Reward.daily_GetReward);
				PlayerCommands.Do("tap MessageBox1.OnClick_Ok");

				// Told by the server only (the game's own mark cleared, as a new day would): no reward.
				Info.Conquest.Reward.daily_GetReward = false;
				PlayerCommands.Do("tap ConquestRewardUI.OnClick_GetDailyReward");
				Assert.Equal("Conquest_NoReward", OnScreen.Message<MessageBox1>());
			}
			finally
			{
				GameStart.Reset();
			}
		}

		// The attack deck's HP reset goes to the server and reports success; the war log opens; the Territory button
		// goes back.
		[Fact]
		public void HpResetWarLogAndBackToTerritory()
		{
			try
			{
				EnterConquest("ConquestHpReset");
				PlayerCommands.Do("tap ConquestSceneButtonUI.OnClick_AttackDeck");
				PlayerCommands.Do("tap ConquestAttackDeckUI.OnClick_ResetHP");
				PlayerCommands.Do("tap ConquestAttackDeckUI_ResetHP.OnClick_Ok");
				Assert.Equal("Conquest_HpReset_Success", OnScreen.Message<MessageBox1>());
				PlayerCommands.Do("tap MessageBox1.OnClick_Ok");
				PlayerCommands.Do("tap ConquestAttackDeckUI.OnClick_Close");

				PlayerCommands.Do("tap ConquestSceneButtonUI.OnClick_BattleLog");
				Assert.True(UIManager.Instance.FindPopup(eUI.ConquestWarLog).IsVisible);

				PlayerCommands.Do("tap ConquestSceneButtonUI.OnClick_Territory");
				Assert.Equal(GameScenes.Territory, PlayerHost.CurrentScene);
			}
			finally
			{
				GameStart.Reset();
			}
		}
	}
}
