/*
 * Runs an AI unit's turn start and gives its decision code two helpers: a short range highlight
 * and a bounds-checked move. On turn entry it runs the base setup, then a coroutine. If the unit
 * is flagged for it, the coroutine first plays the friend spawn show and waits for it to end. It
 * then puts the unit's state manager into THINK, unless the battle is in COLOSSEUM_SPAWN.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

/// <summary>
/// Unit의 AI 행동 컨트롤을 위한 기본 클래스
/// - 채용예정 Unit들은 이 클래스를 상속하여 구현한다.
/// </summary>
public class AIUnitController : UnitController
{
	#region Init
	public override void Init(Unit unit, bool updateStatesComp = false)
 	{
		base.Init(unit, updateStatesComp);
	}
	#endregion
	
	#region OnTurnEnter
	protected override void _OnTurnEnter()
	{
		base._OnTurnEnter();
		// This runs as a coroutine so the friend show can span several frames before thinking
		// starts.
		StartCoroutine(WaitOnTurnEnter());
	}
	
	IEnumerator WaitOnTurnEnter()
	{
		if(_unit._readyToFriendMoveShow)
			yield return StartCoroutine(this.PlayFriendMoveShow());
		
		// During COLOSSEUM_SPAWN the unit's state is left unchanged.
		if(BattleStateManager.Instance.state != BattleStateId.COLOSSEUM_SPAWN)
			_unit._stageMgr.ChangeState(UnitStateId.THINK);
	}
	#endregion
	
	public IEnumerator ShowUnitRange(bool isAttack, bool isSkill = false, SkillInfo skillInfo = null, int skillSlotIndex = -1)
	{
		GameManager.Instance.highlightTilesAt(_unit, isAttack, isSkill, skillInfo, skillSlotIndex);
		yield return new WaitForSeconds(0.4f);
		GameManager.Instance.removeTileHighlights();
	}
	
	public bool MoveTo(Vector2 destGridPos)
	{
		List<List<Tile>> map = GameManager.Instance.map;
		// The map is jagged, so x is checked against the column count and y against that column's
		// length. The casts truncate toward zero, so (3.7, 1) picks tile [3][1].
		if (0 <= (int)destGridPos.x && (int)destGridPos.x < map.Count && 0 <= (int)destGridPos.y && (int)destGridPos.y < map[(int)destGridPos.x].Count)
		{
			Tile destTile = map[(int)destGridPos.x][(int)destGridPos.y];
			return _unit._actionSelector.DoAction(UnitActionType.MOVE, new UnitActionArgs_Move(destTile));
		}
		else
		{
			NSDebug.Log(gameObject.name + "AI reached for boundaries, ", LogCat.BATTLE_AI_TEST);
			return false;
		}
	}

	#region OnTurnExit
	public override void OnTurnExit()
	{
	}
	#endregion

	#region FriendMove
	private IEnumerator PlayFriendMoveShow()
	{
		_unit.SetModelVisible(true);
		BattleStateManager.Instance.ChangeState(BattleStateId.FRIEND_SPAWN, new BattleStateArgs_FriendSpawn(_unit));
		
		// This polls once per frame; if the battle state never leaves FRIEND_SPAWN, the coroutine
		// never finishes and THINK is never reached.
		while (BattleStateManager.Instance.state == BattleStateId.FRIEND_SPAWN)
			yield return null;
		
		// The flag is cleared only after the show ends, so a later turn does not replay it.
		_unit._readyToFriendMoveShow = false;
	}
	
	#endregion
}
