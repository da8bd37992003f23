using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 스킬의 현재 상태를 저장하고 상태 변경을 관리한다.
/// </summary>
public class SkillStateManager : MonoBehaviour
{
    // 이 상태를 관리하는 스킬
    protected SkillComponent _skillComp;

    [SerializeField]
    private SkillStateId _state;
    public SkillStateId state
    {
        get { return _state; }
        private set { _state = value; }
    }

    // 상태 컴포넌트 리스트
    private List<SkillState> _stateCompList;

    // 스킬을 가진 유닛
    private Unit _unit;

    /// <summary>
    /// Passive skills start READY and active skills start PHASE_LOCK. _state starts as INVALID so
    /// the first ChangeState calls no OnExit.
    /// </summary>
    public void Init(SkillComponent skillComp, Unit unit)
    {
        _unit = unit;
        _skillComp = skillComp;
        _state = SkillStateId.INVALID;
        CreateStateComps();

        if (skillComp._skillInfo.type ==(int) SkillType.PASSIVE)
        {
            ChangeState(SkillStateId.READY);
        }
        else
        {
            ChangeState(SkillStateId.PHASE_LOCK);
        }
    }

    private void CreateStateComps()
    {
        SkillState newStateComp = null;
        _stateCompList = new List<SkillState>();


        // The list is indexed by SkillStateId, so every id below LAST_INDEX needs a case. A missing case
        // would add the previous component again, or throw if it is the first.
        for (int stateIndex = 0; stateIndex < (int)SkillStateId.LAST_INDEX; ++stateIndex)
        {
            // 상태 모두 만들어낸다.
            switch (stateIndex)
            {
                case (int)SkillStateId.READY:
                    {
                        newStateComp = gameObject.AddComponent<SkillState_Ready>();
                    }
                    break;
                case (int)SkillStateId.COOL_TIME:
                    {
                        newStateComp = gameObject.AddComponent<SkillState_Cooltime>();
                    }
                    break;
                case (int)SkillStateId.ACTIVATED:
                    {
                        newStateComp = gameObject.AddComponent<SkillState_Activated>();
                    }
                    break;
                case (int)SkillStateId.PHASE_LOCK:
                    {
                        newStateComp = gameObject.AddComponent<SkillState_PhaseLock>();
                    }
                    break;
            }

            _stateCompList.Add(newStateComp);
            newStateComp.enabled = false;
            newStateComp.Init(this, _skillComp, _unit);
        }
    }

    /// <summary>
    /// 상태를 변경하고 실행시킨다.
    /// </summary>
    public void ChangeState(SkillStateId stateId, SkillStateArgs stateArgs = null)
    {
        // _state is updated before OnExit/OnEnter, so a nested ChangeState called from OnEnter
        // (Activated to COOL_TIME) sees the right previous state.
        SkillStateId prevStateId = _state;
        _state = stateId;

        SkillState prevState = null;
        if (prevStateId != SkillStateId.INVALID)
        {
            prevState = _stateCompList[(int)prevStateId];
                prevState.OnExit();
            }

        SkillState currState = _stateCompList[(int)_state];

        currState.OnEnter(stateArgs);
    }

    public SkillState GetSkillStateComp(SkillStateId stateId)
    {
        return _stateCompList[(int)stateId];
    }
}
