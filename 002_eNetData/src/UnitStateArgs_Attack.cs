/*
 * Carries the dropped tile, skill flag, skill info and slot for a unit attack; the target goes to
 * the base constructor.
 */
using UnityEngine;

public class UnitStateArgs_Attack : UnitStateArgs_UnitAttack
{
	public UnitStateArgs_Attack(Tile droppedTile, bool isSkillAttack, Unit target, SkillInfo skillInfo = null, int skillSlotIndex = -1)
		:base(target)
	{
		_droppedTile = droppedTile;
		this._isSkillAttack = isSkillAttack;
		this._skillInfo = skillInfo;
		this._skillSlotIndex = skillSlotIndex;
	}
}
