using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 초반에 일정 부분 잠김
/// </summary>
public class SkillState_PhaseLock : SkillState
{
    public int _phasePassed = -1;

    // 이 상태가 해제될 때까지 남은 시간. 단, 지나간 시간에 따라 변한다.
    // 예: 초기 잠김 시간이 3이면 Init일 때 3, Phase를 1 거치면 2, 2를 거치면 1 로 변한다.
    public int _remainPhaseToUnlock = -1;

    // 초기 잠김 시간
    public int _phaseUnlockDuration = -1;

    public override void OnEnter(SkillStateArgs args = null)
    {
        base.OnEnter(args);

        StartCoroutine(WaitForUnlock());
    }

    private IEnumerator WaitForUnlock()
    {
        // 현재 몇 단계인지를 계산
        _phasePassed = 0;

        // A Phase_Unlock of 0 or less skips the loop and unlocks on the first frame of the
        // coroutine.
        _phaseUnlockDuration = _skillComp._skillInfo.Phase_Unlock;

        // Phase_Lock이 3일 때, 4부터 Ready가 되야 한다.
        _remainPhaseToUnlock = _phaseUnlockDuration;

        int prevPhase = TurnManager.Instance._phase;
        int curPhase = 0;
        while (_phasePassed < _phaseUnlockDuration)
        {
            curPhase = TurnManager.Instance._phase;
            // One phase change, whatever its size, counts as one passed phase. With a duration of
            // 3, the skill becomes READY after three changes.
            if (prevPhase != curPhase )
            {
                ++_phasePassed;
                --_remainPhaseToUnlock;
                prevPhase = curPhase;
            }
            yield return null;
        }

        // 어떤 스킬이 이 상태가 될지는 모르니까
        // 다시 발동이 가능한 준비 상태가 되도록 한다.
        _stateMgr.ChangeState(SkillStateId.READY);
    }

    public override void OnExit(SkillStateArgs args = null)
    {
        base.OnExit(args);
    }
}
