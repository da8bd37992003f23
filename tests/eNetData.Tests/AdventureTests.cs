using System.Linq;
using UnityEngine;
using Xunit;

namespace eNetData.Tests
{
	public class AdventureTests
	{
		static AdventureData Adventure { get { return ns.Single<GameInfo>.Instance.Adventure; } }

		// The pause button stops the battle; quitting from its menu, confirmed, leaves for Territory as a give-up:
		// nothing cleared, no stamina spent, time running again.
		[Fact]
		public void ThePauseMenusQuitLeavesTheBattleForTerritoryAsAGiveUp()
		{
			try
			{
				GameStart.Fresh("AdventurePause");
				int stamina = ns.Single<GameInfo>.Instance.User.Stamina;
				BattleRunTests.EnterStage("Area0");
				PlayerCommands.Do("frames 300");
				PlayerCommands.Do("tap UIEventTrigger.OnClick Pause");
				Assert.Equal(0f, Time.timeScale);
				Assert.True(BattleUI.Instance.GetUI(BattleUI_ID.PAUSE_MENU_PANEL).gameObject.activeSelf);

				PlayerCommands.Do("tap PauseMenuPanel.OnBattleExit");
				Assert.Equal("Warning_Giveupgame_dungeon", OnScreen.Message<MessageBox2>());
				PlayerCommands.Do("tap MessageBox2.OnClick_Ok");

				Assert.Equal(GameScenes.Territory, PlayerHost.CurrentScene);
				Assert.Equal(1f, Time.timeScale);
				Assert.Equal(stamina, ns.Single<GameInfo>.Instance.User.Stamina);
				Assert.Equal(0, Adventure.GetDungeonState((int)eFieldType.NORMAL, 1).Point);
			}
			finally
			{
				GameStart.Reset();
			}
		}

		// After a three-star win: the next stage asks a higher level, the sub mission's reward is taken, a ticket
		// clears the stage at once (its result showing the stage's account and hero experience), and the day's plays
		// are reset for cash.
		[Fact]
		public void AfterAWinTheStageIsClearedWithATicketItsSubMissionPaidAndItsPlaysReset()
		{
			try
			{
				GameStart.Fresh("AdventureTicket");
				UserInfo user = ns.Single<GameInfo>.Instance.User;
				BattleRunTests.EnterStage("Area0");
				Assert.True(BattleRunTests.PlayToEnd()._resultInfo._isWin);
				PlayerCommands.Do("tap BattleResultPanel.OnBattleExit");
				Assert.Equal(3, Adventure.GetDungeonState((int)eFieldType.NORMAL, 1).Point);

				PlayerCommands.Do("tap Structure.OpenUI BD_CATTLE");
				PlayerCommands.Do("tap AdventureArea.OnClick_DungeonBt Area1");
				Assert.StartsWith("Pop_Limitation_PlayerLevel(10)", OnScreen.Message<MessageBox1>());
				PlayerCommands.Do("tap MessageBox1.OnClick_Ok");

				PlayerCommands.Do("tap AdventureArea.OnClick_DungeonBt Area0");
				PlayerCommands.Do("tap DungeonUIDetailInfo_SubMission.OnClick_GetRewardItem");
				Assert.Equal(2, Adventure.GetDungeonState((int)eFieldType.NORMAL, 1).SMissionState);
				PlayerCommands.Do("tap MessageBox1.OnClick_Ok");

				int stamina = user.Stamina;
				PlayerCommands.Do("tap DungeonUIDetailInfo.OnClick_DungeonClearTicket");
				PlayerCommands.Do("tap MessageBox2.OnClick_Ok");
				ImmediatelyClearResultUI result = Object.FindObjectOfType<ImmediatelyClearResultUI>();
				DungeonUIDetailInfo detail = Object.FindObjectOfType<DungeonUIDetailInfo>();
				Assert.Equal(new[] { "+" + detail.labelAccountExpValue.text, "+" + detail.labelHeroExpValue.text }, new[] { result.lbAccountExp.text, result.lbHeroExp.text });
				Assert.Equal(Enumerable.Repeat(result.lbHeroExp.text, 5), result.GetComponentsInChildren<ImmediatelyClearResultUIHero>().Select(h => h._expLb.text));
				Assert.Equal(2, Adventure.GetDungeonClearCount((int)eFieldType.NORMAL, 1));
				Assert.Equal(stamina - 6, user.Stamina);
				Assert.Equal(3, ns.Single<GameInfo>.Instance.ItemInven.GetItemAmount_ByItemIndex(26001));
				Assert.Equal("3 / 5", Object.FindObjectOfType<DungeonUIDetailInfo>().labelDayClearCount.text);

				int cash = user.Cash;
				PlayerCommands.Do("tap DungeonUIDetailInfo.OnClick_ResetDayClearCount");
				PlayerCommands.Do("tap DungeonDailyClearCountUI.OnClick_Ok");
				Assert.Equal("Sys_Warning_Clear_Reset04", OnScreen.Message<MessageBox1>());
				Assert.Equal(0, Adventure.GetDungeonClearCount((int)eFieldType.NORMAL, 1));
				Assert.Equal(cash - DbManager.Instance._data_BuyCountCost._dataList[0].dungeonPlay_reset, user.Cash);
				Assert.Equal("5 / 5", Object.FindObjectOfType<DungeonUIDetailInfo>().labelDayClearCount.text);
			}
			finally
			{
				GameStart.Reset();
			}
		}

		// The day-of-week building shows today's stages (the first open, the next locked behind it) and opens one,
		// whose ticket clear finds the adventure deck and asks for a ticket; the tower building opens the stage pager.
		[Fact]
		public void TheDayOfWeekDialogShowsTodaysStagesAndOpensOneAndTheTowerOpens()
		{
			try
			{
				GameStart.Fresh("AdventureWeek");
				PlayerCommands.Do("tap Structure.OpenUI BD_WEEKDAYUNGEON");
				SelectDayOfWeekUI week = Object.FindObjectOfType<SelectDayOfWeekUI>();
				Assert.Equal("WeekField_" + (int)System.DateTime.Today.DayOfWeek, week._info.text);
				Assert.Equal(new[] { "Dungeon_101", "Dungeon_102" }, Object.FindObjectsOfType<DayOfWeekArea>().Select(a => a.name).OrderBy(n => n));

				PlayerCommands.Do("tap DayOfWeekArea.OnClick_Dungeon Dungeon_102");
				Assert.Equal("Pop_invisibility_entrance", OnScreen.Message<MessageBox1>());
				PlayerCommands.Do("tap MessageBox1.OnClick_Ok");
				PlayerCommands.Do("tap DayOfWeekArea.OnClick_Dungeon Dungeon_101");
				Assert.Equal("Dungeon_101", Object.FindObjectOfType<DungeonUIDetailInfo>().labelDungeonName.text);
				Assert.Null(Object.FindObjectOfType<SelectDayOfWeekUI>());
				PlayerCommands.Do("tap DungeonUIDetailInfo.OnClick_DungeonClearTicket");
				Assert.Equal("Sys_Warnig_ImmediatelyClear", OnScreen.Message<MessageBox1>());
				PlayerCommands.Do("tap MessageBox1.OnClick_Ok");

				PlayerCommands.Do("tap DungeonUIDetailInfo.OnClick_Close");
				PlayerCommands.Do("tap Structure.OpenUI BD_ADV_TOWER");
				Assert.StartsWith("SelectAdvTowerUI", Object.FindObjectOfType<SelectAdventureUI>().name);
			}
			finally
			{
				GameStart.Reset();
			}
		}

		// Short of stamina, Start asks to buy some and sends nothing; the offline server refuses a stage not open,
		// an auto-clear before three stars, a leave without an entry, and a reset with no clears.
		[Fact]
		public void NoEntryShortOfStaminaAndTheServerRefusesWhatItsStateDoesNotAllow()
		{
			try
			{
				GameStart.Fresh("AdventureRules");
				ns.Single<GameInfo>.Instance.User.Stamina = 5;
				BattleRunTests.EnterStage("Area0");
				Assert.Equal("Sys_AdmissionValue_Shortage", OnScreen.Message<MessageBox2>());
				Assert.Equal(GameScenes.Territory, PlayerHost.CurrentScene);
				Assert.True(Object.FindObjectOfType<TroopOrganizationUI>()._battleStartButton.isEnabled);

				HttpProcessor server = GameServer.Instance.Request;
				eNetData.Common.eResType enter = eNetData.Common.eResType.ERROR_SUCCESS, clear = enter, leave = enter;
				int reset = 0;
				server.request_EnterDungeon(2, 1, (int)eFieldType.NORMAL, (data, state) => enter = state);
				server.request_UseAutoClear(new eNetData.Common.REQ_USE_AUTOCLEAR { FieldType = 1, FieldId = 1, DungeonId = 1, ClearCount = 1, UseInfoList = new System.Collections.Generic.List<eNetData.Common.ItemUseData>() }, (data, state) => clear = state);
				server.request_LeaveDungeon(new eNetData.Common.REQ_LEAVE_DUNGEON { BattleKey = "1-1", Clear = true }, (data, state) => leave = state);
				server.request_InitClearCount(1, 1, 1, (data, state) => reset = ((eNetData.Common.RES_INIT_CLEARCOUNT)data).ResCode);
				Assert.NotEqual(eNetData.Common.eResType.ERROR_SUCCESS, enter);
				Assert.NotEqual(eNetData.Common.eResType.ERROR_SUCCESS, clear);
				Assert.NotEqual(eNetData.Common.eResType.ERROR_SUCCESS, leave);
				Assert.Equal(3, reset);
			}
			finally
			{
				GameStart.Reset();
			}
		}
	}
}
