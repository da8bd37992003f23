/*
 * Decides whether a unit falls under a buff tower's skill. The tower's range pattern is expanded
 * into tiles around its first child map object, and those tiles are flashed briefly. The unit
 * counts only if it stands on one of those tiles and is on the side the skill targets.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class BuffTowerObject : RangeTowerObject
{
	public SkillInfo	_buffSkillInfo = null;

	public BuffTowerObject()
	{
	}

	public bool InRange(Unit unit)
	{
		Vector2 unitPos = unit.gridPosition;
		bool inRange = false;
		
		List<List<Tile>> map = GameManager.Instance.map;
		// The grid position is truncated to integers, and the map is indexed column first, then
		// row.
		Tile unitTile = map[(int)unitPos.x][(int)unitPos.y];

		int[][]		rangeTiles = GetRangeArray();
		List<Tile>	tiles = TileHighlight.FindHighlight(_childMapObjList[0].gridPosition, rangeTiles, rangeTiles.Length);
		StartCoroutine(_ShowRangeTiles(tiles));

		if(tiles.Contains(unitTile)) // in range
		{   
            SkillInfo sInfo = DbManager.Instance._data_skill.GetData(_moInfo.buffSkillId);
            NSDebug.Assert(sInfo != null, string.Empty);

			// Ally Unit & Ally Skill
			if((sInfo.IsForAlly() && unit.GetIsEnemy() == this.enemy) ||
               (!sInfo.IsForAlly() && unit.GetIsEnemy() != this.enemy))
			{
				inRange = true;
			}

		}

		return inRange;
	}

	// for debug
	private IEnumerator _ShowRangeTiles(List<Tile> tiles)
	{
		foreach(Tile t in tiles)
		{
			t.ShowAttackSp(true, false, null, -1);
		}
		
		yield return new WaitForSeconds(0.5f);
		
		foreach(Tile t in tiles)
		{
			t.ShowAttackSp(false, false, null, -1);
		}
	}
}
