/*
 * Turns a player's drop on a tile into a default action through the unit's action selector. A
 * buff-object drop skill is sent straight through with only the destination tile. Otherwise a
 * target is chosen on the destination tile. For ally-targeted active buffs that is a living ally;
 * in all other cases it is a living opposing unit. If no unit qualifies, a destructible map object
 * can be the target for non-skill drops, and an object owned by MovePositionSet can be the target
 * in any case. With no target the method returns false; otherwise it returns the selector's
 * result.
 */
using UnityEngine;
using System;

/// <summary>
/// [전투 오브젝트 컨트롤] 아군 Unit의 제어를 위한 클래스
/// </summary>
public class UserUnitController : UnitController
{
	#region Public
	#endregion

	public bool DoActionFromTile(Tile droppedTile, Tile dest, bool isSkill = false, int skillSlotIndex = -1, SkillInfo skillInfo = null)
	{
		if (isSkill && skillInfo != null && skillInfo.IsDrop_BuffObject())
			return this._DoActionFromTile_DropBuffObject(dest, isSkill, skillSlotIndex, skillInfo);
		else
			return this._DoActionFromTile(droppedTile, dest, isSkill, skillSlotIndex, skillInfo);
	}

	// Move Position Set
	private bool _DoActionFromTile_DropBuffObject(Tile tile, bool isSkill, int skillSlotIndex, SkillInfo skillInfo)
	{
		bool result = false;
		UnitActionArgs_Default userActionArgs = new UnitActionArgs_Default(null, null, isSkill, skillSlotIndex, skillInfo);
		// The constructor receives a null tile and target, so the destination is set afterwards.
		userActionArgs._destTile = tile;
		result = _unit._actionSelector.DoDefaultAction(userActionArgs);
		return result;
	}
	
	private bool _DoActionFromTile(Tile droppedTile, Tile dest, bool isSkill = false, int skillSlotIndex = -1, SkillInfo skillInfo = null)
	{
		BattleObject targetBO = null;
		foreach (Unit unit in GameManager.Instance.Units)	// BO
		{
			if (unit.gridPosition == dest.gridPosition)
			{
				if (skillInfo != null && skillInfo.type == SkillType.ACTIVE_BUFF)
				{
					// For ally buffs, a dead or opposing unit on the tile is skipped by the
					// continue, so an enemy is never chosen for them.
					if ((skillInfo.TargetFaction == SkillTargetType.ALLY || skillInfo.TargetFaction == SkillTargetType.ALLY_IN_RADIUS))
					{
						if (unit._stageMgr.state != UnitStateId.DEAD && this._unit.GetIsEnemy() == unit.GetIsEnemy())
						{
							targetBO = unit;
							break;
						}
						else
						{
							continue;
						}
					}
				}

				// This is reached by non-buff actions and by buffs that do not target allies.
				if (unit._stageMgr.state != UnitStateId.DEAD && this._unit.GetIsEnemy() != unit.GetIsEnemy())
				{
					targetBO = unit;
					break;
				}
			}
		}

		// Check Map Object
		if (targetBO == null)
		{
			MapObject mapObject = null;
			MapObjectManager.Instance.IsMapObjectOnTile(dest.gridPosition, out mapObject);
			if (mapObject != null && mapObject.IsDestructible())
			{
				if (isSkill)
				{
					// A skill dropped on a destructible object fails here, before the
					// MovePositionSet check below is reached.
					return false;
				}
				else
				{
					targetBO = mapObject;
				}
			}
			
			// A MovePositionSet-owned object becomes the target whether or not it is destructible.
			if (mapObject != null && mapObject.owner is MovePositionSet)
			{
				targetBO = mapObject;
			}
		}
		
		// Ready to Act
		if (targetBO == null)
			return false;
		
		bool result = false;
		// The dropped tile is passed along as the action's tile, separate from the target.
		UnitActionArgs_Default actionArgs = new UnitActionArgs_Default(droppedTile, targetBO, isSkill, skillSlotIndex, skillInfo);
		result = this._unit._actionSelector.DoDefaultAction(actionArgs);
		return result;
	}
}
