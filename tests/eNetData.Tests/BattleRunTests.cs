using UnityEngine;
using Xunit;

namespace eNetData.Tests
{
	public class BattleRunTests
	{
		/// <summary>The adventure building, a stage, its deck and Start, as the player taps them.</summary>
		public static void EnterStage(string area)
		{
			PlayerCommands.Do("tap Structure.OpenUI BD_CATTLE");
			PlayerCommands.Do("tap AdventureArea.OnClick_DungeonBt " + area);
			PlayerCommands.Do("tap DungeonUIDetailInfo.OnClick_OpenAdvDeckSettingUI");
			PlayerCommands.Do("tap TroopOrganizationUI.OnClick_BattleStart");
		}

		/// <summary>
		/// The player taps the auto button on each of their units' turns (UserCommandController_TCP hands the unit to
		/// the AI) until the battle reports its result.
		/// </summary>
		public static BattleResultPanel PlayToEnd()
		{
			BattleResultPanel result = null;
			for (int frame = 0; frame < 30 * 60 * 10 && (result == null || result._resultInfo == null); frame++)
			{
				PlayerHost.Step();
				ControlButtonUI auto = ((ControlUI)BattleUI.Instance.GetUI(BattleUI_ID.CONTROL_UI))._buttonList[ControlUI.AUTO];
				if (BattleStateManager.Instance.state == BattleStateId.PLAY && auto.gameObject.activeInHierarchy && auto.GetComponent<UIEventTrigger>() != null)
				{
					Unit unit = TurnManager.Instance.GetControlledUnit();
					if (unit != null && !unit.GetIsEnemy() && unit._stageMgr.state == UnitStateId.IDLE && !unit._unitVars._isAI)
						PlayerCommands.Do("tap UIEventTrigger.OnClick Auto");
				}
				result = BattleUI.Instance.GetUI(BattleUI_ID.BATTLE_RESULT_PANEL) as BattleResultPanel;
			}
			return result;
		}

		// From Territory through the adventure to stage 1's battle: the stage's deck against its monsters on its map,
		// turns run until one side has no unit left, the result's card round, and back to Territory with the stamina
		// spent, one play less, and the gold and rewards added.
		[Fact]
		public void AnAdventureStagePlaysToAWinAndBackToTerritoryWithItsCostAndRewards()
		{
			try
			{
				GameStart.Fresh("BattleRun");
				UserInfo user = ns.Single<GameInfo>.Instance.User;
				int stamina = user.Stamina;
				long gold = user.Gold;
				EnterStage("Area0");

				Assert.Equal(GameScenes.Battle, PlayerHost.CurrentScene);
				scBattle battle = (scBattle)ns.Single<SceneManager>.Instance.CurrScene;
				Assert.Equal(BattleMode.ADVENTURE_BATTLE, battle._battleSceneInfo._battleMode);
				Assert.Equal(BattleMap_BattleMode.ADVENTURE, DbManager.Instance._data_battleMap._dataList[battle._battleSceneInfo._tiledMapIndex]._battleMode);
				GameManager gm = GameManager.Instance;
				Assert.Equal(5, gm._userUnits.Count);
				Assert.Equal(new[] { 1002, 5002 }, battle._battleSceneInfo._enemySlotList.ConvertAll(h => h.HeroID));
				// Each monster's magical defense is its monster row's value, as its other stats are.
				foreach (Unit enemy in gm._enemyUnits)
					Assert.Equal(enemy._npcStat.STAT_Magical_DEF, enemy._unitVars.magicalDefense);

				// The end-turn button ends the player's turn through the TCP command controller.
				PlayerCommands.Do("frames 300");
				Unit first = TurnManager.Instance.GetControlledUnit();
				PlayerCommands.Do("tap UIEventTrigger.OnClick EndTurn");
				Assert.True(first.isUnitAlreadyTurnAction);
				Assert.NotSame(first, TurnManager.Instance.GetControlledUnit());

				BattleResultPanel result = PlayToEnd();
				Assert.Equal(BattleStateId.END, BattleStateManager.Instance.state);
				Assert.True(result._resultInfo._isWin);
				Assert.False(gm._enemyUnits.Exists(u => u._stageMgr.state != UnitStateId.DEAD));
				PlayerCommands.Do("frames 60");
				PlayerCommands.Do("tap UIEventTrigger.OnClick Card1");
				PlayerCommands.Do("frames 100");
				Assert.True(result._cardSelect._acquisitionUIList[1]._selected);
				PlayerCommands.Do("tap BattleReward_CardSelect.OnClick_ExitBT");
				PlayerCommands.Do("tap BattleResultPanel.OnBattleExit");

				Assert.Equal(GameScenes.Territory, PlayerHost.CurrentScene);
				Assert.Equal(stamina - 6, user.Stamina);
				Assert.Equal(gold + 300, user.Gold);
				AdventureData adventure = ns.Single<GameInfo>.Instance.Adventure;
				Assert.Equal(1, adventure.GetDungeonClearCount((int)eFieldType.NORMAL, 1));
				Assert.NotNull(adventure.GetDungeonState((int)eFieldType.NORMAL, 2));
				Assert.Equal(2, ns.Single<GameInfo>.Instance.ItemInven.GetItemAmount_ByItemIndex(26001));
			}
			finally
			{
				GameStart.Reset();
			}
		}

		// With the option to show the turn strip (as it is saved by default), a battle starts with the strip shown
		// and the option kept; the button then hides it.
		[Fact]
		public void TheTurnStripStartsShownAsTheSavedOptionSaysAndItsButtonHidesIt()
		{
			try
			{
				GameStart.Fresh("BattleTurnStrip");
				Assert.True(ns.Single<LocalDB>.Instance.Option.BattleTurnUI);
				EnterStage("Area0");
				PlayerCommands.Do("frames 60");

				TurnUI turnUI = (TurnUI)BattleUI.Instance.GetUI(BattleUI_ID.TURN_UI);
				Assert.True(turnUI.charImgShow);
				Assert.True(ns.Single<LocalDB>.Instance.Option.BattleTurnUI);

				PlayerCommands.Do("tap TurnUI.OnClickShowHideButton");
				Assert.False(turnUI.charImgShow);
				Assert.False(ns.Single<LocalDB>.Instance.Option.BattleTurnUI);
			}
			finally
			{
				GameStart.Reset();
			}
		}
	}
}
