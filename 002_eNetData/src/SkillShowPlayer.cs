/*
 * Plays a skill's presentation for the unit that owns a state. Attack and active-buff skills show
 * the skill UI panel for duration seconds and then hide it. Every skill then starts its self
 * effect.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
//----------------------------------------------------------------------
// Note : 스킬 텍스트와 시전자 이펙트 효과를 보여주는 부분.
//----------------------------------------------------------------------
[System.Serializable]
public class SkillShowPlayer
{
	UnitState _unitState;

	public SkillShowPlayer(UnitState unitState)
	{
		_unitState = unitState;
	}

	/// <summary>
	/// 사용하지 않아도 됨.
	/// </summary>
	public void Init()
	{
	}

	public IEnumerator Play(SkillInfo skillInfo, float duration = 1.0f)
	{
		Unit unit = _unitState.GetUnit();

		if (skillInfo.type == SkillType.ATTACK || skillInfo.type == SkillType.ACTIVE_BUFF)
		{
			BattleShowUI.Instance.ShowUI
			(
				0,
				true,
				new BattleShowUI_Skill_Args
				(
					unit,
					unit._unitVars,
					skillInfo
				)
			);

			yield return new WaitForSeconds(duration);

			// 텍스트 창은 제거된다.
			BattleShowUI.Instance.ShowUI(0, false);
		}
        
        // Started on the state's component and not awaited, so Play finishes without waiting for
        // the effect.
        _unitState.StartCoroutine(unit.PlayEffect(skillInfo.fx_fd_self_id, false));
	}
}
