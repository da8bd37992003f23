using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Finds, for the controlled unit, the enemy units it can reach with one move and then hit with
/// its normal attack (skill slot -1) or a skill, and marks each with a shortcut target effect on
/// the tile it would attack from. Works as TargetPreChecker_DestObjs does for map objects.
/// </summary>
[System.Serializable]
public class TargetPreChecker
{
	GameManager _gameMgr;
	int _skillSlotIndex = -1;

	public List<Unit> _shortcutTargetList = new List<Unit>();

	public TargetPreChecker()
	{
	}

	public void Init(GameManager gameMgr, int skillSlotIndex = -1)
	{
		_gameMgr = gameMgr;
		_skillSlotIndex = skillSlotIndex;
	}

	UnitTargetEffectManager GetTargetEffectMgr()
	{
		if (_skillSlotIndex == BattleCommonDefine.SKILL_SLOT_0)
			return _gameMgr._targetEffectMgr_skill1;
		if (_skillSlotIndex == BattleCommonDefine.SKILL_SLOT_1)
			return _gameMgr._targetEffectMgr_skill2;
		return _gameMgr._targetEffectMgr;
	}

	public void CheckIfShortcutTargetExists(Unit conUnit, bool isRealGridPosition = true)
	{
		int[][] rangeArray = conUnit._controller.GetRangeArray(_skillSlotIndex);
		Vector2 fromPos = isRealGridPosition ? conUnit.gridPosition : conUnit.originGridPosition;

		List<Tile> attackTiles = TileHighlight.FindHighlight(fromPos, rangeArray, rangeArray.Length, Vector3.forward);
		List<Tile> moveTiles = TileHighlight.FindHighlight(conUnit, fromPos, conUnit._unitVars.movement, isRealGridPosition);

		_shortcutTargetList.Clear();
		List<List<Tile>> tempTargetList = new List<List<Tile>>();

		// Enemies already in reach need no move, so they get no shortcut.
		foreach (Unit enemy in _gameMgr.GetEnemyUnits(conUnit, true))
		{
			if (attackTiles.Contains(enemy.GetCurrentTile()))
				continue;

			List<Tile> tiles = new List<Tile>();
			Unit aUnit = null;
			foreach (Tile surroundTile in TileHighlight.FindHighlight(enemy.gridPosition, rangeArray, rangeArray.Length, Vector3.forward))
			{
				if (_gameMgr.IsUnitOnTile(surroundTile, true, out aUnit))
					continue;
				if (moveTiles.Contains(surroundTile))
					tiles.Add(surroundTile);
			}

			if (tiles.Count > 0)
			{
				// The farthest tile still in reach comes first.
				Vector2 enemyPos = enemy.gridPosition;
				tiles.Sort((Tile a, Tile b) => Vector3.SqrMagnitude(b.gridPosition - enemyPos).CompareTo(Vector3.SqrMagnitude(a.gridPosition - enemyPos)));
				tempTargetList.Add(tiles);
				_shortcutTargetList.Add(enemy);
			}
		}

		UnitTargetEffectManager effMgr = GetTargetEffectMgr();
		for (int i = 0; i < _shortcutTargetList.Count; ++i)
		{
			Unit target = _shortcutTargetList[i];
			effMgr.SetTarget(target.GetCurrentTile(), i, target, tempTargetList[i][0], _skillSlotIndex);
		}
	}
}
