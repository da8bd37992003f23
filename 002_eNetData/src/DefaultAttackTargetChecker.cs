/*
 * Works out the area targets for a unit's basic attack. CheckMultipleAttack decides from the
 * attacker's dmg_type whether the attack covers an area. If it does, GetTargetListInRadius
 * collects the main target's side's units and enemy destructible-object parts that stand on tiles
 * covered by the attacker's damage pattern, then shows the radius indicator on the main target's
 * tile.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class DefaultAttackTargetChecker
{
    Unit _unit;

    public DefaultAttackTargetChecker(Unit unit)
    {
        _unit = unit;
    }

    public void Init()
    {

    }

    /// <summary>
    /// 범위 공격 유닛인지 체크
    /// </summary>
    public bool CheckMultipleAttack(BattleObject mainTarget, out List<BattleObject> targetList)
    {
        Tile centerTile = mainTarget.GetCurrentTile();
        bool isHasMultipleTarget = false;
        targetList = null;

        if (_unit._armyInfo.dmg_type != "1x1_1")
        {
            isHasMultipleTarget = true;

            GetTargetListInRadius(out targetList, centerTile, mainTarget);
        }

        return isHasMultipleTarget;
    }

    /// <summary>
    /// 타일범위내 유닛들 찾음
    /// </summary>
    private void GetTargetListInRadius(out List<BattleObject> targetList, Tile centerTile, BattleObject mainTarget)
    {
        targetList = new List<BattleObject>();
        List<Unit> units = null;

        if (!mainTarget.GetIsEnemy())
        {
            units = GameManager.Instance._userUnits;
        }
        else
        {
            units = GameManager.Instance._enemyUnits;
        }

        int[][] arry = _unit._controller.GetDamageRadiusArray();
        Vector2 mouseHoveredTile = mainTarget.gridPosition;
        Vector3 centerData = centerTile.cachedTransform.position;

        List<Tile> highlightedTile = TileHighlight.FindHighlight(mouseHoveredTile, arry, arry.Length, _unit.cachedTransform.forward);

        Tile unitTile = null;

        foreach (Unit unit in units)
        {
            unitTile = unit.GetCurrentTile();
            if (highlightedTile.Contains(unitTile))
            {
                targetList.Add(unit);
            }
        }

        List<MapObject> childMapObjList = null;
        foreach (DestructibleObject destObj in GameManager.Instance._destObjects)
        {
            childMapObjList = destObj.GetChildMapObjList();
            foreach (MapObject mapObject in childMapObjList)
            {
                if (mapObject.GetIsEnemy() != _unit.GetIsEnemy())
                {
                    unitTile = mapObject.GetCurrentTile();
                    if (highlightedTile.Contains(unitTile))
                    {
                        targetList.Add(mapObject);
                        break;
                    }
                }
            }
        }

        if (targetList.Count > 0)
        {
            GameManager.Instance._skillRadiusSimple.SetActive(true, _unit.cachedTransform.forward, arry);
            GameManager.Instance._skillRadiusSimple.SetPosition(centerData);
        }
    }
}
