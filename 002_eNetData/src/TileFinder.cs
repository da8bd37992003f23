using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Picks movement goal tiles for baseUnit relative to a target. Both searches rank tiles by
/// straight-line distance, not by path length.
/// </summary>
[System.Serializable]
public class TileFinder
{
	GameManager _gameMgr;

	public TileFinder()
	{
	}

	public void Init(GameManager gameMgr)
	{
		_gameMgr = gameMgr;
	}

	/// <summary>
	/// Returns the reachable tile closest to targetTile, or null when no candidate remains.
	/// </summary>
	public Tile FindNearestTileFromTarget(Tile targetTile, Unit baseUnit, Vector2 baseGridPosition, int movement)
	{
		// 1) 해당 유닛의 putable(배치가능) 타일들을 가져옵니다.
		List<Tile> tiles = TileHighlight.FindHighlight(baseUnit, baseGridPosition, movement, isIgnoreUnitPlacement: true);

        List<List<Tile>> map = _gameMgr.map;

        // 공격거리 Tile에서 해당 유닛은 보류. -> 해당 유닛을 Position으로 prop._moveTargetTile에 넣으면, 움직인 후에도 파랑색임.
        // 공격하고자는 대상의 위치로는 이동할 수 없음.
        tiles.Remove(targetTile);

		// 현재 체스판에 있는 유닛들의 타일들은 goalTile 로 오더라도 길이 근본적으로 없기 때문에 미리 제거해줌.
		List<Unit> goalTileTooFarUnitList = GameManager.Instance.GetUnits(true);

		// Every unit's tile is removed from the candidates. Each unit's gridPosition must lie
		// inside map, because the [x][y] lookup is not guarded.
		foreach(Unit goalTileTooFarUnit in goalTileTooFarUnitList)
		{
			Tile goalTileTooFarUnitTile = map[(int)goalTileTooFarUnit.gridPosition.x][(int)goalTileTooFarUnit.gridPosition.y];
			tiles.Remove(goalTileTooFarUnitTile);
		}

        // 2) 어태커 타일하고 거리가 작은 애를 -> 10순위 출력 : 공격자가 갈수 있는 최대한 가까운 타일
        // (1거리로 거리계산안하고 Position 좌표로 하는 이유 : 만약 장애물 (ex)벽) 이 바로 옆에 있다면, 길이 없기 때문에 Position으로 잡아서 장애물을 무시하고 대상 위치를 파악 하게 만듬)
        if (tiles.Count > 0)
		{
            // Ascending squared distance ignores walls. With the target at (3,3), tile (4,4)
            // scores 2 and beats (3,5) at 4. List.Sort is not stable, so ties come back in no
            // fixed order.
            tiles.Sort((Tile a, Tile b) =>
                {
                    float aDist = Vector3.SqrMagnitude(a.gridPosition - targetTile.gridPosition);
                    float bDist = Vector3.SqrMagnitude(b.gridPosition - targetTile.gridPosition);

                    if (aDist < bDist)
                    { return -1; }
                    else if (aDist > bDist)
                    { return 1; }
                    else
                    { return 0; }
                });

			Tile goalTile = tiles[0]; // 어태커가 갈 수 있는 가장 가까운 타일

			return goalTile;
		}

        NSDebug.Log("goalTile not found", LogCat.BATTLE_AI_TEST);

		return null;
	}

    /// <summary>
    /// Returns the tile farthest from targetBO that baseUnit can reach from its current position
    /// and still attack from. Returns null for a null target or when no such tile exists.
    /// </summary>
    public Tile FindFarthestTileInAttackRange_FromTarget(BattleObject targetBO, Unit baseUnit)
    {
        if (targetBO == null)
        {
            return null;
        }

        Tile targetTile = targetBO.GetCurrentTile();

        // 1) 해당 유닛의 putable(배치가능) 타일들을 가져옵니다.
        Vector2 baseUnitGridPos = baseUnit.gridPosition;
        int baseUnitMovement = baseUnit._unitVars.movement;

        List<Tile> tiles = TileHighlight.FindHighlight(baseUnit, baseUnitGridPos, baseUnitMovement, isIgnoreUnitPlacement: true);

        List<List<Tile>> map = GameManager.Instance.map;

        // 공격거리 Tile에서 해당 유닛은 보류. -> 해당 유닛을 Position으로 prop._moveTargetTile에 넣으면, 움직인 후에도 파랑색임.
        // 공격하고자는 대상의 위치로는 이동할 수 없음.
        tiles.Remove(targetTile);

        // 현재 체스판에 있는 유닛들의 타일들은 goalTile 로 오더라도 길이 근본적으로 없기 때문에 미리 제거해줌.
        List<Unit> goalTileTooFarUnitList = GameManager.Instance.GetUnits(true);

        foreach (Unit goalTileTooFarUnit in goalTileTooFarUnitList)
        {
            Tile goalTileTooFarUnitTile = map[(int)goalTileTooFarUnit.gridPosition.x][(int)goalTileTooFarUnit.gridPosition.y];
            tiles.Remove(goalTileTooFarUnitTile);
        }

        // 해당 유닛의 최대사거리인 즉, 공격거리 들을 전부 가져옴.
        int[][] rangeArray = baseUnit._controller.GetRangeArray(-1);

        // The unit's attack pattern centered on the target marks the tiles that can reach it. Only
        // reachable, unoccupied tiles in that set are kept.
        List<Tile> attackTiles = TileHighlight.FindHighlight(targetBO.gridPosition, rangeArray, rangeArray.Length, Vector3.forward);

        List<Tile> canMoveAndAttackTileList = new List<Tile>();

        foreach (Tile tile in tiles)
        {
            if (attackTiles.Contains(tile))
            {
                canMoveAndAttackTileList.Add(tile);
            }
        }

        if (canMoveAndAttackTileList.Count > 0)
        {
            // Sorted descending, so [0] is the farthest. With the target at (3,3), tile (3,6) at 9
            // beats (4,4) at 2.
            canMoveAndAttackTileList.Sort((Tile a, Tile b) =>
            {
                float aDist = Vector3.SqrMagnitude(a.gridPosition - targetTile.gridPosition);
                float bDist = Vector3.SqrMagnitude(b.gridPosition - targetTile.gridPosition);

                if (aDist > bDist)
                { return -1; }
                else if (aDist < bDist)
                { return 1; }
                else
                { return 0; }
            });

            Tile goalTile = canMoveAndAttackTileList[0]; // 어태커가 갈 수 있으면서, 가장 멀리 공격할 수 있는 타일

            return goalTile;
        }

        NSDebug.Log("goalTile not found", LogCat.BATTLE_AI_TEST);

        return null;
    }
}
