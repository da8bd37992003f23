/*
 * Holds a skill in cooldown until the turn manager's phase has changed a set number of times, then
 * returns it to READY.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 스킬 쿨타임 상태
/// Active 타입일 때만 쿨타임을 진행한다.
/// </summary>
public class SkillState_Cooltime : SkillState
{
    public int _remainPhaseToBeReady = -1;
    public int _phasePassed = -1;

    // 쿨타임의 지속시간. 쿨타임이 해제될 때까지 얼마나 걸리는지
    public int _coolDownDuration = -1;

    public override void OnEnter(SkillStateArgs args = null)
    {
        base.OnEnter(args);

        // Passive 타입은 쿨타임을 진행하지 않는다.
        if (_skillComp._skillInfo.type == (int)SkillType.PASSIVE)
        {
            // A passive skill starts no coroutine, so it stays in this state until something else
            // changes it.
            return;
        }
        else
        {
            StartCoroutine(WaitUntilCooltimeEnd());
        }
    }

    private IEnumerator WaitUntilCooltimeEnd()
    {
        // 현재 몇 단계인지를 계산
        _phasePassed = 0;

        _coolDownDuration = _skillComp._skillInfo.Cooldown;
        // Waits for at least one phase change, so a Cooldown of 0 or less still waits for one.
        _coolDownDuration = System.Math.Max(1, _coolDownDuration);

        _remainPhaseToBeReady = _coolDownDuration;

        int prevPhase = TurnManager.Instance._phase;
        int curPhase = 0;
        // Polls once per frame and counts the phase changes seen between frames, so Cooldown 3
        // waits for three changes. Several changes within one frame count as one.
        while (_phasePassed < _coolDownDuration)
        {
            curPhase = TurnManager.Instance._phase;
            if (prevPhase != curPhase)
            {
                ++_phasePassed;
                --_remainPhaseToBeReady;
                prevPhase = curPhase;
            }
            yield return null;
        }
        _stateMgr.ChangeState(SkillStateId.READY);
    }

    public override void OnExit(SkillStateArgs args = null)
    {
        base.OnExit(args);
    }
}
