/*
 * Base for skill-area indicators. It turns a square matrix with an odd side length into child tile
 * objects laid out around this object, and it can move or remove them. Subclasses call Init first
 * and ClearTiles before each MakeTiles, because MakeTiles empties the list without destroying the
 * old objects.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 스킬 범위 지시기 베이스
/// </summary>
public class SkillRadiusBase : BattleObject {
	
	public List<SkillRadiusTile> _tileList;	// 스킬 범위와는 다름
	
    public virtual void Init() {
        _tileList = new List<SkillRadiusTile>();
    }
	
	/// <summary>
	/// Non-forward directions rotate the matrix first. For a 3x3 matrix the pivot is 1, so cell
	/// [0][2] becomes (1,-1) and is placed at local (ratio, 0, +ratio); rows grow toward -z. An
	/// even side length logs an error and creates no tiles.
	/// </summary>
	protected void MakeTiles(int[][] tempArray, GameObject prefab, Vector3 direction) {
		
		var matrix = tempArray;
		
		if (direction != Vector3.forward) {
			matrix = MatrixUtils.RotateMatrix(tempArray, direction);
		}
		
		_tileList.Clear();
		
		int rangeTemp = matrix.Length;
		
		var tileDataList = new List<Vector2>();	// 인덱스 리스트
		
		if (rangeTemp % 2 != 1) {
			NSDebug.DebugLogError("SkillRadius.MakeTiles(), range % 2 != 1");
		}
		else {
			int pivot = rangeTemp / 2;
			
			for(int y = 0; y < rangeTemp; ++y) {
				for(int x = 0; x < rangeTemp; ++x) {
					if (matrix[y][x] > 0) {
						tileDataList.Add(new Vector2(x - pivot, y - pivot));
					}
				}
			}
		}
		
		GameObject radiusTile = null;
		
		foreach (var tileData in tileDataList) {
			
			radiusTile = Instantiate(prefab) as GameObject;
			radiusTile.transform.parent = this.transform;
			
			radiusTile.transform.localPosition = 
			new Vector3(
				tileData.x * BattleCommonDefine.TILE_GRID_TO_POS_RATIO,
				0.0f,
				-1.0f * tileData.y * BattleCommonDefine.TILE_GRID_TO_POS_RATIO);
			
			_tileList.Add(radiusTile.GetComponent<SkillRadiusTile>());
		}
	}

    /// <summary>
    /// Raises the indicator 0.01 above the given point.
    /// </summary>
    public override void SetPosition(Vector3 position) {
        position.y += 0.01f;
        cachedTransform.position = position;
    }
	
	protected void ClearTiles() {
		foreach (var tile in _tileList) {
			Destroy(tile.gameObject);
		}
		
		_tileList.Clear();
	}
}
