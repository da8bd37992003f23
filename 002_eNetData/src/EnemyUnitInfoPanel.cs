/*
 * Shows the controlled unit's info only when that unit is an enemy and the battle is not real-time
 * PvP. The check runs at Init and on every turn enter, and the panel hides on every turn exit.
 * Attack and hit effects start tweens with -1 played once and 1 played ping-pong.
 */
using UnityEngine;
using ns;

public class EnemyUnitInfoPanel : UnitInfoPanel {

	public override void Init(BattleUI battleUI, BUIElementArgs args = null) {
		base.Init(battleUI, args);

		Unit curControlledUnit = TurnManager.Instance.GetControlledUnit();
		if (!curControlledUnit.GetIsEnemy()  ||  GameManager.Instance._isRealTimePvP) {
			SetActive(false);
		}
		else {
			SetUnitInfo(curControlledUnit);
		}
	}

	public override void OnTurnExit() {
		base.OnTurnExit();
		SetActive(false);
	}

	public override void OnTurnEnter() {
        NSDebug.Log("OnTurnEnter[Enemy]", LogCat.UNIT_INFO_PANEL);
		base.OnTurnEnter();

		Unit curControlledUnit = TurnManager.Instance.GetControlledUnit();
		if (!curControlledUnit.GetIsEnemy() || GameManager.Instance._isRealTimePvP) {
			SetActive(false);
		}
		else {
			SetUnitInfo(curControlledUnit);
		}
	}

	public override void DoAttackEff(float duration) {
		StartTweenEff(-1f, duration, false, UITweener.Style.Once);
	}

	public override void DoHitEff(float duration) {
		StartTweenEff(1f, duration, true, UITweener.Style.PingPong);
	}
}
