/*
 * Plain argument holders passed along with unit actions. The default action carries the dropped
 * tile, the target and optional skill-slot data. The move action carries a destination, an exit
 * callback, a shortcut attack target and the kind of move.
 */
using UnityEngine;

public class UnitActionArgsBase
{
}

public class UnitActionArgs_Default : UnitActionArgsBase
{
	public Tile _droppedTile;
	public Tile _destTile;
	public BattleObject _target;
	public bool _isSkill;
	public int _skillSlotIndex;
	public SkillInfo _skillInfo;
	public bool _actionAfterMove;
	
	/// <summary>
	/// The defaults describe a plain, non-skill action with skill slot -1 and no skill info.
	/// _destTile is not set here and keeps its default.
	/// </summary>
	public UnitActionArgs_Default(
		Tile droppedTile,
		BattleObject target,
		bool isSkill = false,
		int skillSlotIndex = -1,
		SkillInfo skillInfo = null,
		bool actionAfterMove = false)
	{
		_droppedTile = droppedTile;
		_target = target;
		_isSkill = isSkill;
		_skillSlotIndex = skillSlotIndex;
		_skillInfo = skillInfo;
		_actionAfterMove = actionAfterMove;
	}
}

public class UnitActionArgs_Move : UnitActionArgsBase
{	
	public Tile _destTile;
	public StateExitCallback _stateExitCb;
	public BattleObject _shortcutAtkTarget;
	/// <summary>
	/// Both the field initializer and the constructor default give true, so the move counts as
	/// finished unless a caller passes false.
	/// </summary>
	public bool _moveFinished = true;
	public enum MoveType { Move, Move_Attack, Move_ShortcutTarget, Move_Cancel }
	public MoveType _eMoveType;
	
	public UnitActionArgs_Move(Tile destTile,
		StateExitCallback stateExitCb = null,
		BattleObject shortcutAtkTarget = null,
		bool moveFinished = true,
		MoveType eMoveType = MoveType.Move
	)
	{
		_destTile = destTile;
		_stateExitCb = stateExitCb;
		_shortcutAtkTarget = shortcutAtkTarget;
		_moveFinished = moveFinished;
		_eMoveType = eMoveType;
	}
}
