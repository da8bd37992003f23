using System.Linq;
using UnityEngine;
using Xunit;

namespace eNetData.Tests
{
	/// <summary>
	/// The adventure's episode star reward, the battle's skills by their phase lock, and the colosseum battle, as the
	/// player's taps reach them.
	/// </summary>
	public class BattleModeTests
	{
		static AdventureData Adventure { get { return ns.Single<GameInfo>.Instance.Adventure; } }

		static ControlUI Controls { get { return (ControlUI)BattleUI.Instance.GetUI(BattleUI_ID.CONTROL_UI); } }

		/// <summary>The player's unit whose turn it is, once it waits for the player's command.</summary>
		static Unit NextUserTurn()
		{
			for (int frame = 0; frame < 30 * 60; frame++)
			{
				Unit unit = TurnManager.Instance.GetControlledUnit();
				if (BattleStateManager.Instance.state == BattleStateId.PLAY && !TurnManager.Instance._isDoingTurnChange && unit != null && !unit.GetIsEnemy()
					&& unit._stageMgr.state == UnitStateId.IDLE && Controls._buttonList[ControlUI.END_TURN].gameObject.activeInHierarchy)
					return unit;
				PlayerHost.Step();
			}
			return null;
		}

		/// <summary>The player ends each of their units' turns until the given phase (round) comes.</summary>
		static Unit EndTurnsUntilPhase(int phase)
		{
			Unit unit;
			while ((unit = NextUserTurn()) != null && TurnManager.Instance._phase < phase)
				PlayerCommands.Do("tap UIEventTrigger.OnClick EndTurn");
			return unit;
		}

		// Every active skill starts locked for as many phases as its row says (Phase_Unlock): on the first phase
		// Skill1 (unlocked from phase 2) does nothing; on the second it is armed and shows its range, a second tap
		// puts it away; on the third Skill2, the caster's own heal (unlocked from phase 3), is confirmed by its
		// second tap on the caster's cell and acts: the unit casts it, the skill cools down and the turn passes.
		[Fact]
		public void SkillsUnlockByPhaseAndASelfHealActsOnItsSecondTap()
		{
			try
			{
				GameStart.Fresh("BattleSkill");
				BattleRunTests.EnterStage("Area0");
				Unit unit = NextUserTurn();
				PlayerCommands.Do("tap UIEventTrigger.OnClick Skill1");
				Assert.Equal(SkillStateId.PHASE_LOCK, unit._skillScheduler.GetSkillState(0));
				Assert.Equal(-1, Controls.GetSelectedSkillSlotIndex());

				unit = EndTurnsUntilPhase(2);
				Assert.Equal("2", ((TurnCountUI)BattleUI.Instance.GetUI(BattleUI_ID.TURNCOUNT_UI))._turnCountLb.text);
				Assert.Equal(SkillStateId.READY, unit._skillScheduler.GetSkillState(0));
				Assert.Equal(SkillStateId.PHASE_LOCK, unit._skillScheduler.GetSkillState(1));
				PlayerCommands.Do("tap UIEventTrigger.OnClick Skill1");
				Assert.Equal(0, Controls.GetSelectedSkillSlotIndex());
				Assert.True(Controls._buttonFx != null);
				PlayerCommands.Do("tap UIEventTrigger.OnClick Skill1");
				Assert.True(Controls._buttonFx == null);

				unit = EndTurnsUntilPhase(3);
				PlayerCommands.Do("tap UIEventTrigger.OnClick Skill2");
				Assert.Equal(1, Controls.GetSelectedSkillSlotIndex());
				Assert.True(BattleObjectSelector_InstantBuff.Inst.TargetDisplayed());
				PlayerCommands.Do("tap UIEventTrigger.OnClick Skill2");
				Assert.Equal(UnitStateId.BUFF, unit._stageMgr.state);
				PlayerCommands.Do("frames 300");
				Assert.Equal(SkillStateId.COOL_TIME, unit._skillScheduler.GetSkillState(1));
				Assert.True(unit.isUnitAlreadyTurnAction);
				Assert.NotSame(unit, TurnManager.Instance.GetControlledUnit());
			}
			finally
			{
				GameStart.Reset();
			}
		}

		// Stage 1 won with three stars: the adventure dialog's star reward panel counts them against the first
		// step's three, its claim takes the step, and the list shows every step.
		[Fact]
		public void TheEpisodeStarRewardIsClaimedAfterAThreeStarClear()
		{
			try
			{
				GameStart.Fresh("EpisodeReward");
				BattleRunTests.EnterStage("Area0");
				Assert.True(BattleRunTests.PlayToEnd()._resultInfo._isWin);
				PlayerCommands.Do("tap BattleResultPanel.OnBattleExit");

				PlayerCommands.Do("tap Structure.OpenUI BD_CATTLE");
				SelectAdventureUI_EpisodeRewardInfo reward = Object.FindObjectOfType<SelectAdventureUI_EpisodeRewardInfo>();
				Assert.Equal("3", reward._GetStarCount.text);
				Assert.Equal(new[] { "3", "9", "15", "21" }, reward._starCount.Select(label => label.text));
				Assert.True(reward._rewardGetButton[0].gameObject.activeSelf);

				PlayerCommands.Do("tap SelectAdventureUI_EpisodeRewardInfo.OnClick_GetRewardItem");
				Assert.Equal(new[] { "Post_GetReward2" }, OnScreen.Messages());
				Assert.Equal(1, Adventure.GetCurRewardStep());
				Assert.True(reward._Blind[0].activeSelf);
				Assert.False(reward._rewardGetButton[1].gameObject.activeSelf);

				PlayerCommands.Do("tap MessageBox1.OnClick_Ok");
				PlayerCommands.Do("tap SelectAdventureUI_EpisodeRewardInfo.OnClick_OpenRewardListUI");
				Assert.Equal(4, Object.FindObjectsOfType<SelectAdventureUI_EpisodeRewardList_Item>().Length);
			}
			finally
			{
				GameStart.Reset();
			}
		}

		// Before any clear the first step's three stars are not reached: the offline server refuses the claim and
		// the step stays.
		[Fact]
		public void TheEpisodeStarRewardIsRefusedShortOfItsStars()
		{
			try
			{
				GameStart.Fresh("EpisodeRewardShort");
				PlayerCommands.Do("tap Structure.OpenUI BD_CATTLE");
				Assert.False(Object.FindObjectOfType<SelectAdventureUI_EpisodeRewardInfo>()._rewardGetButton[0].gameObject.activeSelf);
				PlayerCommands.Do("tap SelectAdventureUI_EpisodeRewardInfo.OnClick_GetRewardItem");
				Assert.NotEqual(new[] { "Post_GetReward2" }, OnScreen.Messages());
				Assert.Equal(0, Adventure.GetCurRewardStep());
			}
			finally
			{
				GameStart.Reset();
			}
		}

		// The colosseum's two teams: three heroes of team 1 and the one left over go to team 2 and both are saved;
		// the overview's battle start plays team 1 against its copy on the colosseum's map; the battle is played
		// with the auto button to its result, whose exit leaves for Territory.
		[Fact]
		public void AColosseumBattleOfTheSavedTeamsPlaysToItsResultAndBackToTerritory()
		{
			try
			{
				GameStart.Fresh("ColosseumBattle");
				ArenaTests.OpenColosseumDeck();
				InventoryDeck first = GameInfo.Instance.Colosseum.FirstDeckSettingData.WorkDeck;
				int[] moved = Enumerable.Range(2, 3).Select(i => first.GetSlot(i).HeroID).ToArray();
				int left = Enumerable.Range(0, GameInfo.Instance.HeroInven.HeroCount).Select(i => GameInfo.Instance.HeroInven.GetHeroAt(i).HeroID).First(id => !first.HasHero(id));
				foreach (int hero in moved)
					ArenaTests.TapInventoryHero(hero);
				PlayerCommands.Do("tap ColosseumDeckSettingUI.OnClick_ShowSecondCeck");
				foreach (int hero in moved.Concat(new[] { left }))
					ArenaTests.TapInventoryHero(hero);
				PlayerCommands.Do("tap ColosseumDeckSettingUI.OnClick_Save");
				Assert.Equal(new[] { "HeroDeck_Saved" }, OnScreen.Messages());
				PlayerCommands.Do("tap MessageBox1.OnClick_Ok");
				Assert.Equal(4, Enumerable.Range(0, 5).Count(i => GameInfo.Instance.HeroDeck.GetDeck(eHeroDeckType.Colosseum, 1).GetSlot(i).HeroID > 0));

				PlayerCommands.Do("tap ColosseumEntireDeckUI.TempBattleStart");
				Assert.Equal(GameScenes.Battle, PlayerHost.CurrentScene);
				scBattle battle = (scBattle)ns.Single<SceneManager>.Instance.CurrScene;
				Assert.Equal(BattleMode.COLOSSEUM_BATTLE, battle._battleSceneInfo._battleMode);
				Assert.Equal(BattleMap_BattleMode.COLOSSEUM, DbManager.Instance._data_battleMap._dataList[battle._battleSceneInfo._tiledMapIndex]._battleMode);
				Assert.Equal(2, GameManager.Instance._userUnits.Count);
				Assert.Equal(2, GameManager.Instance._enemyUnits.Count);

				BattleResultPanel result = BattleRunTests.PlayToEnd();
				Assert.Equal(BattleStateId.END, BattleStateManager.Instance.state);
				Assert.Equal(result._resultInfo._isWin, GameManager.Instance._userUnits.Exists(u => u._stageMgr.state != UnitStateId.DEAD));
				PlayerCommands.Do("frames 300");
				PlayerCommands.Do("tap BattleResultPanel.OnBattleExit");
				Assert.Equal(GameScenes.Territory, PlayerHost.CurrentScene);
			}
			finally
			{
				GameStart.Reset();
			}
		}
	}
}
