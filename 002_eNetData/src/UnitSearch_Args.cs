/*
 * Carries search options: whether a skill is used, which skill, and its slot; the default is no
 * skill, with slot -1.
 */
using UnityEngine;

public class UnitSearch_Args
{
	public bool _isSkill;
	public SkillInfo _skillInfo;
	public int _skillSlotIndex;
	
	public UnitSearch_Args()
	{
		_isSkill = false;
		_skillInfo = null;
		_skillSlotIndex = -1;
	}
	
	public UnitSearch_Args(bool isSkill, SkillInfo skillInfo, int skillSlotIndex)
	{
		_isSkill = isSkill;
		_skillInfo = skillInfo;
		_skillSlotIndex = skillSlotIndex;
	}
}
