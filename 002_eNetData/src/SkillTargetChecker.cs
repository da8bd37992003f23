/*
 * Resolves which battle objects a unit's skill affects, based on the skill's TargetFaction.
 * CheckMultipleAttack reports whether the skill hits several objects and collects targets for the
 * all-enemies and enemy-radius cases. CheckMultipleEffect builds the target list for each faction
 * it recognises. Both use GetTargetListInRadius for radius skills, which reads the owner's radius
 * array for the given skill slot and the unit lists held by GameManager.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class SkillTargetChecker
{
    Unit _unit;

    public SkillTargetChecker(Unit unit)
    {
        _unit = unit;
    }

    public void Init()
    {

    }

    /// <summary>
    /// 다중스킬 : 타일범위내에 모든 유닛(아군,적)들에게 발동
    /// 다중타겟 : 메인타겟과 타일범위내에 모든 유닛(아군,적)들이 효과를 겪음
    /// </summary>
    public bool CheckMultipleAttack(Tile droppedTile, BattleObject mainTarget, SkillInfo skillInfo, int skillSlotIndex, out List<BattleObject> targetList)
    {
        bool isHasMultipleSkill = false;
        targetList = null;

        if (skillInfo != null)
        {
            if (skillInfo.TargetFaction == SkillTargetType.ALL_ENEMIES)
            {
                isHasMultipleSkill = true;
                targetList = new List<BattleObject>();

                if (!_unit.GetIsEnemy())
                {
                    foreach (Unit item in GameManager.Instance._enemyUnits)
                    {
                        targetList.Add(item);
                    }
                }
                else
                {
                    foreach (Unit item in GameManager.Instance._userUnits)
                    {
                        targetList.Add(item);
                    }
                }
            }

            //타일 스킬 아이콘 사용가능
            if (skillInfo.TargetFaction == SkillTargetType.ENEMY_IN_RADIUS)
            {
                isHasMultipleSkill = true;

                NSDebug.DebugLog("GetTargetListInRadius(out targetList, droppedTile, _unit, mainTarget, skillSlotIndex);");
                GetTargetListInRadius(out targetList, droppedTile, _unit, mainTarget, skillSlotIndex);
            }
        }

        return isHasMultipleSkill;
    }

    private void GetTargetListInRadius(out List<BattleObject> targetList, Tile droppedTile, Unit skillOwner, BattleObject mainTarget, int skillSlotIndex)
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

        int[][] arry = skillOwner._controller.GetSkillRadiusArray(skillSlotIndex);
        Vector2 mouseHoveredTile = mainTarget.gridPosition;
        Vector3 centerData = mainTarget.GetCurrentTile().cachedTransform.position;

        if (skillOwner._unitVars.GetSkillInfo(skillSlotIndex).IsRadiusSkill_NoRange())
        {
            mouseHoveredTile = skillOwner.gridPosition;
            centerData = skillOwner.GetCurrentTile().cachedTransform.position;
        }
        else if (droppedTile != null)
        {
            mouseHoveredTile = droppedTile.gridPosition;
            centerData = droppedTile.transform.position;
        }

        // The pattern is rotated by the facing of the unit TurnManager reports as controlled, not
        // by the skill owner's facing.
        Unit controlledUnit = TurnManager.Instance.GetControlledUnit();
        List<Tile> highlightedTile = TileHighlight.FindHighlight(mouseHoveredTile, arry, arry.Length, controlledUnit.cachedTransform.forward);

        Tile unitTile = null;

        foreach (Unit unit in units)
        {
            unitTile = unit.GetCurrentTile();
            if (highlightedTile.Contains(unitTile))
            {
                // Units in the DEAD state are skipped even when their tile is covered.
                if (unit._stageMgr.state != UnitStateId.DEAD)
                    targetList.Add(unit);
            }
        }

        if (targetList.Count > 0)
        {
            // The radius indicator is shown only when this checker's unit is driven by an
            // AIUnitController and at least one target was found.
            if (_unit._controller is AIUnitController)
            {
                GameManager.Instance._skillRadiusSimple.SetActive(true, _unit.cachedTransform.forward, arry);
                GameManager.Instance._skillRadiusSimple.SetPosition(centerData);
            }
        }
    }

    /// <summary>
    /// 다중타겟 발동 : 메인타겟과 타일범위내에 모든 유닛(아군,적)들이 효과를 겪음
    /// </summary>
    public void CheckMultipleEffect(Tile droppedTile, BattleObject mainTarget, SkillInfo skillInfo, int skillSlotIndex, out List<BattleObject> targetList)
    {
        // skillInfo is read without a null check here, unlike in CheckMultipleAttack, so callers
        // must pass one; a faction that matches no branch leaves targetList null.
        targetList = null;

        if (skillInfo.TargetFaction == SkillTargetType.SELF || skillInfo.TargetFaction == SkillTargetType.ALLY || skillInfo.TargetFaction == SkillTargetType.ENEMY)
        {
            targetList = new List<BattleObject>();
            targetList.Add(mainTarget);
        }
        //타일 스킬 아이콘 사용가능
        else if (skillInfo.TargetFaction == SkillTargetType.ALLY_IN_RADIUS || skillInfo.TargetFaction == SkillTargetType.ENEMY_IN_RADIUS)
        {
            // Radius factions share the same search, so the same center choice and dead-unit
            // filtering apply to the effect list.
            GetTargetListInRadius(out targetList, droppedTile, _unit, mainTarget, skillSlotIndex);
        }
        //아군 전체 광역
        else if (skillInfo.TargetFaction == SkillTargetType.ALL_ALLIES)
        {
            targetList = new List<BattleObject>();
            foreach (Unit item in GameManager.Instance.GetAllyUnits(_unit))
            {
                targetList.Add(item);
            }
        }
        //적군 전체 광역
        else if (skillInfo.TargetFaction == SkillTargetType.ALL_ENEMIES)
        {
            targetList = new List<BattleObject>();
            foreach (Unit item in GameManager.Instance.GetEnemyUnits(_unit))
            {
                targetList.Add(item);
            }
        }
        //적군 아무에게나 충돌시 공격
        else if (skillInfo.TargetFaction == SkillTargetType.ENEMY_COLLISION_HIT)
        {
            targetList = new List<BattleObject>();
            // Only the first entry returned by GetEnemyUnits becomes the single target.
            targetList.Add(GameManager.Instance.GetEnemyUnits(_unit)[0]);
        }
    }
}
