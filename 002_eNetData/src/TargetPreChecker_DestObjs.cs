/*
 * Finds opposing destructible objects that the controlled unit cannot hit from where it stands but
 * could hit after moving, and marks each one as a target with a suggested tile.
 * CheckIfShortcutTargetExists builds the unit's full attack range and hands it to _Check. _Check
 * clears and refills _shortcutTargetList_DestObj and keeps a parallel list of candidate tiles for
 * each object. Init must supply the GameManager first.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[System.Serializable]
public class TargetPreChecker_DestObjs
{
    GameManager _gameMgr;

    /// <summary>
    /// Rebuilt on every check; entry i pairs with candidate list i inside _Check.
    /// </summary>
    public List<MapObject> _shortcutTargetList_DestObj = new List<MapObject>();

    public TargetPreChecker_DestObjs()
    {
    }

    public void Init(GameManager gameMgr)
    {
        _gameMgr = gameMgr;
    }

    public void CheckIfShortcutTargetExists(Unit conUnit, bool isRealGridPosition = true)
    {
        int[][] rangeArray = conUnit._controller.GetRangeArray(-1);

        List<Tile> attackTiles = TileHighlight.FindHighlight(conUnit.gridPosition, rangeArray, rangeArray.Length, Vector3.forward);

        NSDebug.Log("CheckIfShortcutTargetExists", LogCat.BATTLE_AI_TEST);

        // The same range array is reused around each object in _Check to find the tiles from which
        // that object could be hit.
        _Check(rangeArray, attackTiles, isRealGridPosition);
    }

    void _Check(int[][] array2D, List<Tile> attackTiles, bool isRealGridPosition = true)
    {
        // Reads the controlled unit from TurnManager rather than taking the unit passed to
        // CheckIfShortcutTargetExists.
        Unit conUnit = TurnManager.Instance.GetControlledUnit();

        List<Tile> moveTiles = TileHighlight.FindHighlight(conUnit, conUnit.gridPosition, conUnit._unitVars.movement, isIgnoreUnitPlacement: true);

        // When isRealGridPosition is false, reachable tiles are measured from originGridPosition
        // instead of the current position.
        if (isRealGridPosition)
        {
            moveTiles = TileHighlight.FindHighlight(conUnit, conUnit.gridPosition, conUnit._unitVars.movement, isIgnoreUnitPlacement: true);
        }
        else
        {
            moveTiles = TileHighlight.FindHighlight(conUnit, conUnit.originGridPosition, conUnit._unitVars.movement, false);
        }

        _shortcutTargetList_DestObj.Clear();

        var tempTargetList = new List<List<Tile>>();
        List<Tile> tiles = null;

        List<DestructibleObject> destObjList = _gameMgr._destObjects;
        List<MapObject> childMapObjList = null;

        // 바리케이트 같은 경우는 DestructibleObject 로 처리됨.
        foreach (DestructibleObject destObj in destObjList)
        {
            // Objects on the unit's own side are skipped.
            if (destObj.enemy == conUnit.GetIsEnemy())
            {
                continue;
            }

            childMapObjList = destObj.GetChildMapObjList();

            foreach (MapObject childMapObj in childMapObjList)
            {
                Tile childTargetTile = childMapObj.GetCurrentTile();
                tiles = new List<Tile>();

                // Objects already inside the current attack range get no candidate tiles, so they
                // are not listed.
                if (attackTiles.Contains(childTargetTile) == false)
                {
                    List<Tile> surroudTiles = TileHighlight.FindHighlight(childMapObj.gridPosition, array2D, array2D.Length, Vector3.forward);
                    Unit aUnit = null;

                    foreach (Tile surroundTile in surroudTiles)
                    {
                        // Tiles holding a unit are excluded, and the remaining tiles must also be
                        // reachable.
                        if (_gameMgr.IsUnitOnTile(surroundTile, true, out aUnit))
                        {
                            continue;
                        }
                        if (moveTiles.Contains(surroundTile))
                        {
                            tiles.Add(surroundTile);
                        }
                    }
                }

                if (tiles.Count > 0)
                {
                    tempTargetList.Add(tiles);
                    _shortcutTargetList_DestObj.Add(childMapObj);
                }
            }
        }


        if (_shortcutTargetList_DestObj.Count > 0)
        {
            int si = 0;
            foreach (List<Tile> tList in tempTargetList)
            {
                // Sorts farthest first by squared grid distance, so element 0 is the reachable
                // tile that hits the object from the greatest distance. For example, tiles at
                // squared distances 1 and 4 end up ordered 4, then 1.
                tList.Sort((Tile a, Tile b) =>
                {
                    float aDist = Vector3.SqrMagnitude(a.gridPosition - _shortcutTargetList_DestObj[si].gridPosition);
                    float bDist = Vector3.SqrMagnitude(b.gridPosition - _shortcutTargetList_DestObj[si].gridPosition);

                    if (aDist > bDist)
                    { return -1; }
                    else if (aDist < bDist)
                    { return 1; }
                    else
                    { return 0; }
                });
                si++;
            }

            int si2 = 0;
            foreach (MapObject menu in _shortcutTargetList_DestObj)
            {
                Tile goalTile = menu.GetCurrentTile(); // 해당 유닛의 타일.
                // Each listed object gets its own tile, its list index offset by 7, and its
                // farthest candidate tile.
                _gameMgr._targetEffectMgr.SetTarget(goalTile, si2 + 7, menu, tempTargetList[si2][0], -1);
                si2++;
            }
        }
    }



}
