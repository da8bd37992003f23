using UnityEngine;

/// <summary>
/// 스킬 스크립트에 넘겨줄 정보.
/// 반드시 유닛 정보여야 할 필요는 없다. 유닛이 아닌 BattleObject에서도 사용될 수 있도록 한다.
/// </summary>
public class SkillScriptInfo : ScriptParam
{
    // 인자로 받은 skillSlotIndex 다루는 skill의 level.
    private int _skilLevel;

	/// <summary>
	/// Non-unit owners, such as other battle objects, always get skill level 1.
	/// </summary>
	public SkillScriptInfo(object engine, BattleObject skillOwner, Unit unit, int skillSlotIndex)
        : base(engine, unit)
	{
        if (skillOwner is Unit)
        {
            _skilLevel = (skillOwner as Unit)._unitVars.GetSkillLevel(skillSlotIndex);
        }
        else
        {
            _skilLevel = 1;
        }
	}

    public int skilLevel
    {
        get
        {
            return _skilLevel;
        }
    }
}
