using UnityEngine;

/// <summary>
/// 스킬 상태의 기본 형
/// </summary>
public class SkillState : MonoBehaviour
{
    // 이 상태를 관리하는 관리자 객체
    protected SkillStateManager _stateMgr;
    // 이 상태를 관리하는 스킬
    protected SkillComponent _skillComp;

    // 상태에 진입할 때 전달되는 정보.
    protected SkillStateArgs _args;

    // 이 상태를 관리하는 유닛
    protected Unit _unit;

    /// <summary>
    /// Must run before OnEnter, because the derived states use _stateMgr and _skillComp straight
    /// away.
    /// </summary>
    public void Init(SkillStateManager stateMgr, SkillComponent skillComp, Unit unit)
    {
        _unit = unit;
        _stateMgr = stateMgr;
        _skillComp = skillComp;
    }

    /// <summary>
    /// Toggling enabled marks which state is active; every override calls base so this flag stays
    /// correct.
    /// </summary>
    public virtual void OnEnter(SkillStateArgs args = null)
    {
        enabled = true;
        _args = args;
    }

    public virtual void OnExit(SkillStateArgs args = null)
    {
        enabled = false;
    }
}

/// <summary>
/// 스킬 상태 변경시 넘겨줄 인자에 대한 기본형
/// </summary>
public class SkillStateArgs
{
    public SkillStateArgs()
    {
    }
}
