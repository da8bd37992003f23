using UnityEngine;
using Xunit;

namespace eNetData.Tests
{
	public class BattleRunTests
	{
		// From Territory into a single play battle on the shipped data: scBattle sets up the map and both sides,
		// the player taps the auto button each turn (UserCommandController_TCP hands the unit to the AI), and turns
		// run until one side has no unit left and the battle reports its result.
		[Fact]
		public void ASinglePlayBattleRunsTurnsUntilOneSideFallsAndReportsTheResult()
		{
			try
			{
				GameStart.Fresh("BattleRun");
				Assert.Equal(GameScenes.Territory, PlayerHost.CurrentScene);
				ns.Single<SceneManager>.Instance.ChangeScene(eScene.Battle, null);
				BattleResultPanel result = null;
				for (int frame = 0; frame < 30 * 60 * 10 && (result == null || result._resultInfo == null); frame++)
				{
					PlayerHost.Step();
					if (UnityEngine.Object.FindObjectOfType(typeof(BattleUI)) == null)
						continue;
					// The auto button on screen, wired once the battle interface is set up.
					ControlButtonUI auto = ((ControlUI)BattleUI.Instance.GetUI(BattleUI_ID.CONTROL_UI))._buttonList[ControlUI.AUTO];
					if (BattleStateManager.Instance.state == BattleStateId.PLAY && auto.gameObject.activeInHierarchy && auto.GetComponent<UIEventTrigger>() != null)
					{
						Unit unit = TurnManager.Instance.GetControlledUnit();
						if (unit != null && !unit.GetIsEnemy() && unit._stageMgr.state == UnitStateId.IDLE && !unit._unitVars._isAI)
							PlayerCommands.Do("tap UIEventTrigger.OnClick Auto");
					}
					result = BattleUI.Instance.GetUI(BattleUI_ID.BATTLE_RESULT_PANEL) as BattleResultPanel;
				}

				Assert.Equal(GameScenes.Battle, PlayerHost.CurrentScene);
				Assert.Equal(BattleStateId.END, BattleStateManager.Instance.state);
				Assert.NotNull(result._resultInfo);
				Assert.True(result.gameObject.activeSelf);
				GameManager gm = GameManager.Instance;
				bool userAlive = gm._userUnits.Exists(u => u._stageMgr.state != UnitStateId.DEAD);
				bool enemyAlive = gm._enemyUnits.Exists(u => u._stageMgr.state != UnitStateId.DEAD);
				Assert.NotEqual(userAlive, enemyAlive);
				Assert.Equal(userAlive, result._resultInfo._isWin);
			}
			finally
			{
				PlayerHost.Reset();
				GameStart.ForgetGameSingletons();
			}
		}
	}
}
