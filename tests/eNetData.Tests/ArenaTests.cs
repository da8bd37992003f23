using System.Collections.Generic;
using System.Linq;
using eNetData.Common;
using UnityEngine;
using Xunit;

namespace eNetData.Tests
{
	/// <summary>
	/// The arena and the colosseum from their buildings in Territory, as the player's taps reach them.
	/// </summary>
	public class ArenaTests
	{
		static string[] ShownNames(System.Collections.Generic.List<ArenaRankingItem> rows)
		{
			return rows.Where(row => row.gameObject.activeSelf).Select(row => row._nameLb.text).ToArray();
		}

		internal static void OpenArena(string button)
		{
			PlayerCommands.Do("tap Structure.OpenUI BD_ARENA");
			PlayerCommands.Do("tap SelectArenaUI." + button);
		}

		// The arena building offers ranked and fair play; each opens the arena dialog on its top ranking, five
		// rows a page of the hundred that the offline server ranks for that mode.
		[Fact]
		public void RankedAndFairArenaOpenOnTheirTopRankingFiveRowsAPage()
		{
			try
			{
				GameStart.Fresh("ArenaRanking");
				OpenArena("OnClick_OpenArenaRankUI");

				ArenaUI ui = TerritoryUIManager.Instance.arenaUI;
				Assert.True(ui.IsVisible);
				Assert.Equal(100, GameInfo.Instance.Arena._topRankingList.Count);
				Assert.Equal(GameInfo.Instance.Arena._topRankingList.Take(5).Select(r => r.Name), ShownNames(ui._itemList));
				Assert.Equal("1 / 20", ui.pageNumLb.text);

				PlayerCommands.Do("tap ArenaUI.OnClick_Close");
				OpenArena("OnClick_OpenArenaFairRankUI");

				Assert.Equal(eArenaMode.ARENA_FAIR_RANK, ui._arenaType);
				Assert.Equal(100, GameInfo.Instance.Arena._arenaFairTopRankingList.Count);
				Assert.Equal(GameInfo.Instance.Arena._arenaFairTopRankingList.Take(5).Select(r => r.Name), ShownNames(ui._itemList));
				Assert.All(GameInfo.Instance.Arena._arenaFairTopRankingList, r => Assert.False(string.IsNullOrEmpty(r.GameId)));
			}
			finally
			{
				GameStart.Reset();
			}
		}

		// The season reward is the weekly reward of the grade that the user's score and rank reach: the first
		// claim sends it to the post box, a second one finds nothing left to give.
		[Fact]
		public void TheSeasonRewardIsGivenOnceAndThenThereIsNoneLeft()
		{
			try
			{
				GameStart.Fresh("ArenaReward");
				OpenArena("OnClick_OpenArenaRankUI");

				PlayerCommands.Do("tap ArenaUI.OnClick_RecieveReward");
				Assert.Equal(new[] { "Post_GetArenaSeasonReward" }, OnScreen.Messages());
				Assert.True(GameInfo.Instance.Post.HasPost());

				PlayerCommands.Do("tap MessageBox1.OnClick_Ok");
				PlayerCommands.Do("tap ArenaUI.OnClick_RecieveReward");
				Assert.Equal(new[] { "Arena_NoReward" }, OnScreen.Messages());
			}
			finally
			{
				GameStart.Reset();
			}
		}

		// A ranking row's tap asks the server for that user: the detail dialog shows the row's name and a deck.
		[Fact]
		public void ARankingRowOpensThatUsersDetailWithNameAndDeck()
		{
			try
			{
				GameStart.Fresh("ArenaDetail");
				OpenArena("OnClick_OpenArenaRankUI");

				PlayerCommands.Do("tap ArenaRankingItem.Click_ShowInfo 2");

				UserDetailInfoUI_Arena detail = UIManager.Instance.FindPopup<UserDetailInfoUI_Arena>(eUI.UserDetailUIArena);
				Assert.Equal(GameInfo.Instance.Arena._topRankingList[1].Name, detail.userName.text);
				Assert.Equal(5, detail._deckHeroItem.Count(item => item.gameObject.activeSelf && item._level.text == "Lv.10"));
			}
			finally
			{
				GameStart.Reset();
			}
		}

		// A ranked battle starts from the deck only while the arena's time window is open: by the server clock
		// of the offline start it is not, and matching never opens. A friendly match skips the window; without a
		// TCP link its matching dialog closes with the connection error.
		[Fact]
		public void RankedBattleOutsideTheWindowIsRefusedAndFriendlyMatchingNeedsTheTcpLink()
		{
			try
			{
				GameStart.Fresh("ArenaBattleStart");
				OpenArena("OnClick_OpenArenaRankUI");
				Assert.False(TimeEventTimer.Instance.IsActive(eTimeEvent.ARENA_OPEN));
				Assert.NotNull(TimeEventTimer.Instance.GetEventTime("Arena1"));

				PlayerCommands.Do("tap ArenaUI.OnClick_BattleStart");
				PlayerCommands.Do("tap MessageBox1.OnClick_Ok");
				PlayerCommands.Do("tap TroopOrganizationUI.OnClick_BattleStart");

				Assert.Equal(new[] { "Arena_InvalidTime" }, OnScreen.Messages());
				Assert.False(TerritoryUIManager.Instance.arenaMatchingUI.gameObject.activeSelf);

				PlayerCommands.Do("tap MessageBox1.OnClick_Ok");
				PlayerCommands.Do("tap TroopOrganizationUI.OnClick_Close");
				PlayerCommands.Do("tap ArenaUI.OnClick_FriendlyMatchStart");
				PlayerCommands.Do("tap MessageBox1.OnClick_Ok");
				PlayerCommands.Do("tap TroopOrganizationUI.OnClick_BattleStart");

				Assert.True(GameGlobal.Inst.GetIsFriendlyMatch());
				Assert.Equal(new[] { "TCP_ArenaBattle_ConnectError" }, OnScreen.Messages());
				Assert.False(TerritoryUIManager.Instance.arenaMatchingUI.gameObject.activeSelf);
			}
			finally
			{
				GameStart.Reset();
			}
		}

		// The invited side of a friendly match: the matching dialog lists the invites that the server holds for the
		// user (none) and takes the host's PIN, with which matching would start; without a TCP link it closes.
		[Fact]
		public void TheInvitedSideListsItsInvitesAndTakesThePin()
		{
			try
			{
				GameStart.Fresh("ArenaInvited");
				OpenArena("OnClick_OpenArenaRankUI");
				PlayerCommands.Do("tap ArenaUI.OnClick_FriendlyMatchStart");
				PlayerCommands.Do("tap MessageBox1.OnClick_Ok");
				PlayerCommands.Do("tap TroopOrganizationUI.OpenFriendlyMatchUI");
				PlayerCommands.Do("tap ArenaFriendlyMatchUI.OnClick_FriendlyMatchStartBt");

				ArenaMatchingUI matching = TerritoryUIManager.Instance.arenaMatchingUI;
				Assert.True(matching.IsVisible);
				Assert.True(matching.FriendlyMatchFindUserUI.activeSelf);
				Assert.Equal("0", matching.inviteMstList._InviteCount.text);

				PlayerCommands.Do("type ArenaMatchingUI._tempPIN 1234");
				PlayerCommands.Do("tap ArenaMatchingUI.OnClick_FriendlyMatchFindUser");

				Assert.Equal("1234", GameGlobal.Inst.GetFriendlyMatchInfoTempPIN());
				Assert.Equal(new[] { "TCP_ArenaBattle_ConnectError" }, OnScreen.Messages());
				Assert.False(matching.IsVisible);
			}
			finally
			{
				GameStart.Reset();
			}
		}

		// The invited side cancels and comes back: the PIN field is empty again, so Find with nothing typed asks for
		// the PIN and matching does not start.
		[Fact]
		public void AfterACancelTheEmptyPinIsAskedForAgain()
		{
			try
			{
				GameStart.Fresh("ArenaInvitedCancel");
				OpenArena("OnClick_OpenArenaRankUI");
				PlayerCommands.Do("tap ArenaUI.OnClick_FriendlyMatchStart");
				PlayerCommands.Do("tap MessageBox1.OnClick_Ok");
				PlayerCommands.Do("tap TroopOrganizationUI.OpenFriendlyMatchUI");
				PlayerCommands.Do("tap ArenaFriendlyMatchUI.OnClick_FriendlyMatchStartBt");
				PlayerCommands.Do("tap ArenaMatchingUI.OnCancelButtonClicked");
				PlayerCommands.Do("tap ArenaFriendlyMatchUI.OnClick_FriendlyMatchStartBt");

				ArenaMatchingUI matching = TerritoryUIManager.Instance.arenaMatchingUI;
				Assert.True(matching.IsVisible);
				PlayerCommands.Do("tap ArenaMatchingUI.OnClick_FriendlyMatchFindUser");

				Assert.Empty(OnScreen.Messages());
				Assert.True(matching.IsVisible);
				Assert.Equal(string.Empty, GameGlobal.Inst.GetFriendlyMatchInfoTempPIN());
			}
			finally
			{
				GameStart.Reset();
			}
		}

		/// <summary>A match of the mode as its host asks the server for it, and the result the host reports.</summary>
		static void Report(bool fair, bool won)
		{
			string me = GameInfo.Instance.User.UserName;
			GameServer.Instance.Request.request_ArenaMatch(fair, new List<string> { me, "Rival" });
			GameServer.Instance.Request.request_ArenaBattleResult(new REQ_ARENA_BATTLE_RESULT { StateList = new List<ArenaBattleState> {
				new ArenaBattleState { Name = me, State = won ? 1 : 2 }, new ArenaBattleState { Name = "Rival", State = won ? 2 : 1 } } }, null);
		}

		// The server counts each result in the account's record of the match's mode, which the arena dialog shows: a win
		// adds to the wins and the run of wins, a loss to the losses and ends the run; the other mode keeps its own.
		[Fact]
		public void EachReportedResultCountsInTheRecordOfItsMode()
		{
			try
			{
				GameStart.Fresh("ArenaRecord");
				Report(false, true);
				Report(false, true);
				Report(false, false);
				Report(true, true);

				OpenArena("OnClick_OpenArenaRankUI");
				MyAreneRankData ranked = GameInfo.Instance.Arena._myArenaRankInfo;
				Assert.Equal(new[] { 2, 1, 0 }, new[] { ranked.Win, ranked.Lose, ranked.SuccessiveWin });
				PlayerCommands.Do("tap ArenaUI.OnClick_Close");
				OpenArena("OnClick_OpenArenaFairRankUI");
				MyAreneRankData fair = GameInfo.Instance.Arena._myArenaFairRankInfo;
				Assert.Equal(new[] { 1, 0, 1 }, new[] { fair.Win, fair.Lose, fair.SuccessiveWin });
			}
			finally
			{
				GameStart.Reset();
			}
		}

		internal static ColosseumDeckSettingUI OpenColosseumDeck()
		{
			PlayerCommands.Do("tap Structure.OpenUI BD_COLOSEUM");
			PlayerCommands.Do("tap ColosseumMainUI.OnClick_OpenEntireDeckUI");
			PlayerCommands.Do("tap ColosseumEntireDeckUI.OnClick_OpenColosseumDeckSettingUI");
			return UIManager.Instance.FindPopup<ColosseumDeckSettingUI>(eUI.ColosseumDeckSettingUI);
		}

		/// <summary>The tap on the inventory cell of the hero (cells in inventory order).</summary>
		internal static void TapInventoryHero(int heroID)
		{
			int index = Enumerable.Range(0, GameInfo.Instance.HeroInven.HeroCount).First(i => GameInfo.Instance.HeroInven.GetHeroAt(i).HeroID == heroID);
			PlayerCommands.Do("tap ColosseumDeckItemUI_Inven.OnClick_Slot " + (index + 1));
		}

		// The colosseum shows its own building's name; its deck popup changes team 1 (a hero out, another in, a
		// third out) and saves both teams: the saved deck holds the new team and the overview's score follows it.
		[Fact]
		public void TheColosseumTeamOneChangesAndIsSavedWithItsNewScore()
		{
			try
			{
				GameStart.Fresh("Colosseum");
				ColosseumDeckSettingUI deckUI = OpenColosseumDeck();
				Assert.Equal("Territory_BD_COLOSEUM", Object.FindObjectOfType<ColosseumMainUI>()._uiName.text);
				ColosseumEntireDeckUI overview = UIManager.Instance.FindPopup<ColosseumEntireDeckUI>(eUI.ColosseumEntireDeckUI);
				InventoryDeck saved = GameInfo.Instance.HeroDeck.GetDeck(eHeroDeckType.Colosseum, 0);
				string scoreBefore = overview._firstDeckBattleScore.text;
				int heroOut = saved.GetSlot(0).HeroID, thirdOut = saved.GetSlot(1).HeroID;
				int heroIn = Enumerable.Range(0, GameInfo.Instance.HeroInven.HeroCount).Select(i => GameInfo.Instance.HeroInven.GetHeroAt(i).HeroID).First(id => !saved.HasHero(id));

				TapInventoryHero(heroOut);
				TapInventoryHero(heroIn);
				TapInventoryHero(thirdOut);
				PlayerCommands.Do("tap ColosseumDeckSettingUI.OnClick_Save");

				Assert.Equal(new[] { "HeroDeck_Saved" }, OnScreen.Messages());
				Assert.True(saved.HasHero(heroIn));
				Assert.False(saved.HasHero(heroOut) || saved.HasHero(thirdOut));
				Assert.NotEqual(scoreBefore, overview._firstDeckBattleScore.text);
				Assert.Equal(deckUI._myBattleScore.text, overview._firstDeckBattleScore.text);

				PlayerCommands.Do("tap MessageBox1.OnClick_Ok");
				Assert.False(UIManager.Instance.IsOpened(eUI.ColosseumDeckSettingUI));
			}
			finally
			{
				GameStart.Reset();
			}
		}

		// Save refuses a deck with no change, and a team 1 left empty.
		[Fact]
		public void TheColosseumSaveRefusesNoChangeAndAnEmptyTeamOne()
		{
			try
			{
				GameStart.Fresh("ColosseumSave");
				OpenColosseumDeck();
				InventoryDeck saved = GameInfo.Instance.HeroDeck.GetDeck(eHeroDeckType.Colosseum, 0);
				int[] team = Enumerable.Range(0, saved.Count).Select(i => saved.GetSlot(i).HeroID).Where(id => id > 0).ToArray();

				PlayerCommands.Do("tap ColosseumDeckSettingUI.OnClick_Save");
				Assert.Equal(new[] { "HeroDeck_NoChangedHero" }, OnScreen.Messages());

				PlayerCommands.Do("tap MessageBox1.OnClick_Ok");
				foreach (int hero in team)
					TapInventoryHero(hero);
				PlayerCommands.Do("tap ColosseumDeckSettingUI.OnClick_Save");

				Assert.Equal(new[] { "HeroDeck_Empty" }, OnScreen.Messages());
				Assert.Equal(team, Enumerable.Range(0, saved.Count).Select(i => saved.GetSlot(i).HeroID).Where(id => id > 0));
			}
			finally
			{
				GameStart.Reset();
			}
		}
	}
}
