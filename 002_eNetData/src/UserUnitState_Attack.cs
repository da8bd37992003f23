/*
 * Adds user-side UI to the attack state: after the base entry it hides the skill info panel and
 * shows the enemy info panel.
 */
using UnityEngine;

public class UserUnitState_Attack : UnitState_Attack
{
    public override void OnEnter(UnitStateArgs args = null)
    {
        base.OnEnter(args);
        BattleUI.Instance.HideSkillInfoPanel();

        UnitInfoPanel infoPanelEnemy = BattleUI.Instance.GetUI(BattleUI_ID.UNIT_INFO_PANEL_ENEMY) as UnitInfoPanel;
        infoPanelEnemy.SetActive(true);
    }

    public override void OnExit()
    {
        base.OnExit();
    }
}
