using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Idle state for player units. When the idle unit is the one whose turn it is, it either ends the
/// turn, hands control to auto play, or tries auto-firing a skill.
/// </summary>
public class UserUnitState_Idle : UnitState_Idle
{
    public override void OnEnter(UnitStateArgs args = null)
    {
        base.OnEnter(args);

        bool doNothing = false;
        UnitStateArgs_Idle idleArgs = args as UnitStateArgs_Idle;
        if(idleArgs != null)
        {
            doNothing = idleArgs._doNothing;
        }

        Unit ownUnit = TurnManager.Instance.GetControlledUnit();

        // Idle entered for any unit other than the controlled one, or with _doNothing set, must
        // not end the turn or trigger auto actions.
        if (ownUnit == null || !ownUnit.Equals(_unit) || doNothing)
        {
            return;
        }

		if (idleArgs != null && idleArgs._endTurn)
        {
			// The delay argument is passed but EndTurn ignores it, so the turn ends at once.
			StartCoroutine("EndTurn", 0.03f);
			return;
		}

        AutoButtonUI autoUI = BattleUI.Instance.GetUI(BattleUI_ID.AUTO_BUTTON_UI) as AutoButtonUI;
        // 유저가 ON 했다. - 액션도 끝났다. - 살아있다. - 이동도 끝났다.
        if (!_unit.GetIsEnemy() && autoUI._fx.gameObject.activeSelf && !_stageMgr._actionFinished && _stageMgr._moveFinished && _unit._stageMgr.state != UnitStateId.DEAD)
        {
            // 별도의 컨트롤러 갱신 필요함
            _unit.UpdateController(true);

            if (GameManager.Instance._isRealTimePvP)
            {
                StartCoroutine("EndTurn", 0.03f);
            }

            return;
        }

        if (_stageMgr._actionFinished)
        {
            StartCoroutine("EndTurn", 0.03f);
        }
        else
        {
            StartCoroutine(WaitForEnd());
        }
    }

    IEnumerator EndTurn(float delay)
    {
        TurnManager.Instance.EndTurn(false, false);

        yield break;
    }

    /// <summary>
    /// Used when no action has been taken yet. If no normal attack target exists, it fires the
    /// first skill slot (0 or 1) that has a target and is neither cooling down nor phase-locked.
    /// </summary>
    IEnumerator WaitForEnd()
    {
        if (!_stageMgr._actionFinished && _stageMgr._moveFinished)
        {
            Tile targetTile = null;
            BattleObject targetBO = null;

            // default attack controll - 스킬이 아닌 기본공격을 의미
            bool noAttackTarget = false;
            bool noSkillTarget = false;

            //바로 근처에 사용자가 모르는 상대 유닛이 있으면 발동하지 않는 문제점 수정
            yield return StartCoroutine(_unit._controller._unitSearch.Search(new UnitSearch_Args(), false, true));
            _unit._controller._unitSearch.GetSearchedTarget(out targetBO, out targetTile);
            if (!_unit._controller._unitSearch.targetSearched)
            {
                noAttackTarget = true;
            }

            // 스킬 슬롯별로 스킬 타겟을 따로 찾는다 (스킬 슬롯 구분 없이 공용으로 쓰던 스킬타겟이 문제)
            SkillInfo skillInfo = null;
            for (int i = BattleCommonDefine.SKILL_SLOT_0; i <= BattleCommonDefine.SKILL_SLOT_1; ++i)
            {
                noSkillTarget = false;

                skillInfo = _unit._unitVars.GetSkillInfo(i);

                if (skillInfo == null)
                {
                    noSkillTarget = true;
                }
                else if (skillInfo != null && !skillInfo.IsInstantBuff())
                {
                    yield return StartCoroutine(_unit._controller._unitSearch.Search(new UnitSearch_Args(true, skillInfo, i), false, false));
                    _unit._controller._unitSearch.GetSearchedTarget(out targetBO, out targetTile);
                    if (!_unit._controller._unitSearch.targetSearched)
                    {
                        noSkillTarget = true;
                    }
                }

                if (!noSkillTarget) // 위의 서치 후에 타겟이 있더라도, 스킬 쿨타임은 고려해야하므로 아래 부분을 실행
                {
                    SkillStateId skillState = _unit._skillScheduler.GetSkillState(i);

                    if (skillState == SkillStateId.COOL_TIME || skillState == SkillStateId.PHASE_LOCK)
                    {
                        noSkillTarget = true;
                    }
                }

                // AUTO 로 동작하는 경우, 발동 가능한 스킬 슬롯을 찾아 (적유닛 레인지 내/피탄 가능 타일 못찾는 경우 or 적유닛 레인지 내/피탄 가능 타일 찾는 경우) ON 한다.
                if (noAttackTarget && !noSkillTarget)
                {
                    SoundManager.Instance.PlayEffectSound("skillon", false);
                    ControlUI conUI = BattleUI.Instance.GetUI(BattleUI_ID.CONTROL_UI) as ControlUI;
                    // 발동 버튼 on
                    if (skillInfo.IsInstantBuff())
                    {
                        NSDebug.Assert((i == 0 || i == 1), string.Empty);
                        SkillButtonUI skillBtnUI = conUI._buttonList[i] as SkillButtonUI;
                        skillBtnUI.DoInstantBuff();
                    }
                    else
                    {
                        // Clicks slot i, the slot that passed the checks above.
                        conUI.ClickSkillBt(i);
                    }

                    break;
                }
            }

            // In real-time PvP the turn always ends after this check, whether or not a skill
            // fired.
            if (GameManager.Instance._isRealTimePvP)
            {
                TurnManager.Instance.EndTurn(false, false);
            }
        }

        yield return null;
    }

    public override void OnExit()
    {
        base.OnExit();
    }
}
