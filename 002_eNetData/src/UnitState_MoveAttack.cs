/*
 * Runs a skill that the unit casts on itself, then waits out its buff time. WaitForEnd starts the
 * skill show and picks an animation by skill slot. It activates the slot's skill effect, marks the
 * skill ACTIVATED and starts that slot's cooldown display, then waits and switches to IDLE. OnExit
 * marks the action finished, resets the controlled unit's origin and clears the tile highlights.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UnitState_MoveAttack : UnitState
{
    protected SkillShowPlayer _skillShowPlayer;

    public UnitState_MoveAttack() { }

    public override void Init(UnitStateManager stageMgr, UnitStateId stateId, Unit unit)
    {
        base.Init(stageMgr, stateId, unit);

        // The show player is created once per state instance in Init, so every entry reuses it.
        _skillShowPlayer = new SkillShowPlayer(this);
    }
    
    public override void OnEnter(UnitStateArgs args = null)
    {
        base.OnEnter(args);

        this.StartCoroutine(WaitForEnd());
    }

    IEnumerator WaitForEnd()
    {
        UnitStateArgs_MoveAttack moveAtkArgs = _args as UnitStateArgs_MoveAttack;

        NSDebug.Assert(moveAtkArgs._skillInfo != null, string.Empty);

        StartCoroutine(_skillShowPlayer.Play(moveAtkArgs._skillInfo));

        // The four slot constants map to the four animation names below. Any other index trips the
        // assert and plays no animation.
        if(moveAtkArgs._skillSlotIndex == BattleCommonDefine.SKILL_SLOT_0)
           _unit.GetComponent<UnitAnimation>().PlayAnim("skill", false);
        else if( moveAtkArgs._skillSlotIndex == BattleCommonDefine.SKILL_SLOT_1)
           _unit.GetComponent<UnitAnimation>().PlayAnim("skill2", false);
        else if( moveAtkArgs._skillSlotIndex == BattleCommonDefine.SKILL_SLOT_2)
           _unit.GetComponent<UnitAnimation>().PlayAnim("Sskill1", false);
        else if( moveAtkArgs._skillSlotIndex == BattleCommonDefine.SKILL_SLOT_3)
           _unit.GetComponent<UnitAnimation>().PlayAnim("Sskill2", false);
        else
           NSDebug.Assert(false, string.Empty);

        // Activate skill    
        var skillComp = _unit._skillScheduler.GetSkillComp(moveAtkArgs._skillSlotIndex);

        // The target list holds only the caster, so the effect lands on the unit itself.
        var targetList = new List<Unit>();
        targetList.Add(_unit);

        skillComp.ActivateSkillEffect(targetList);
        skillComp._stateMgr.ChangeState(SkillStateId.ACTIVATED);

        var controlUI = BattleUI.Instance.GetUI(BattleUI_ID.CONTROL_UI) as ControlUI;
        var skButtonUI = controlUI.GetSkillButton(moveAtkArgs._skillSlotIndex);
        skButtonUI._statusIcon._coolTimeUI.StartCooltimeEff();
        controlUI.ShowButtonFx(false);

        float additionalDuration = 0;
        additionalDuration = moveAtkArgs._skillInfo.buffDuration;
        
        // The wait equals the global buff-state time plus the skill's buffDuration. For example, 1
        // s and 3 s make the state last 4 s.
        yield return new WaitForSeconds(BattleParam.Inst._unitActionTimeSetting._time_buffState_duration + additionalDuration);      

        _unit._stageMgr.ChangeState(UnitStateId.IDLE, new UnitStateArgs_Idle());
    }

    public override void OnExit()
    {
        _stageMgr._actionFinished = true;

        Unit controlledUnit = TurnManager.Instance.GetControlledUnit();
        controlledUnit.ResetOriginGridPosion();

        GameManager.Instance.removeTileHighlights();

        base.OnExit();
    }
}

// 스테이트 진입 인자
public class UnitStateArgs_MoveAttack : UnitStateArgs
{
    public SkillInfo _skillInfo;
    public int _skillSlotIndex;
    public MapObject _movePosObj;

    public UnitStateArgs_MoveAttack(MapObject movePosObj, SkillInfo skillInfo, int skillSlotIndex)
    {
        _movePosObj = movePosObj;
        _skillInfo = skillInfo;
        _skillSlotIndex = skillSlotIndex;
    }
}
