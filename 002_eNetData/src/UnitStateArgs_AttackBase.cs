/*
 * Holds the skill data that attack states read; the defaults describe a plain attack: no skill,
 * slot -1, no tile.
 */
using UnityEngine;

public class UnitStateArgs_AttackBase : UnitStateArgs
{
	public bool _isSkillAttack;
	public SkillInfo _skillInfo;
	public int _skillSlotIndex;
	public Tile _droppedTile;

	public UnitStateArgs_AttackBase()
	{
		_isSkillAttack = false;
		_skillInfo = null;
		_skillSlotIndex = -1;
		_droppedTile = null;
    }

}
