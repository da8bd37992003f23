/*
 * Picks a target for a unit's attack, skill, buff-move or drop action. Search builds SearchInfo
 * entries for candidates of the right faction, each holding a squared distance and counter-attack,
 * type-advantage and finish-attack scores. It filters them by range and by skill need, then hands
 * the survivors to the controller's UnitSearchHelper for ranking. Results live in private fields
 * and are read back through GetSearchedTarget and targetSearched. Init must run first, because
 * every search reads _unitController and _unit; the radius and drop searches scan tiles in the
 * skill's range array instead.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class UnitSearch
{
    [HideInInspector]
    public UnitController _unitController;
    [HideInInspector]
    public Unit _unit;

    /// <summary>
    /// Result of the last Search or SearchRadiusSkillAvaliableTile. Both reset it to null before
    /// they start.
    /// </summary>
    BattleObject _returnedTargetBO = null;
    [HideInInspector]
    public Tile _searchedDroppedTile = null;

    /// <summary>
    /// True only when a target passed every filter. Search's nearest-candidate fallback sets
    /// _returnedTargetBO but leaves this false.
    /// </summary>
    bool _targetSearched = false;
    public bool targetSearched { get { return _targetSearched; } }

    public UnitSearch()
    {
    }

    /// <summary>
    /// Caches the controller and its unit, which every search below reads.
    /// </summary>
    public void Init(UnitController unitController)
    {
        _unitController = unitController;
        _unit = _unitController.GetUnit();
    }

    /// <summary>
    /// Reads back the last search result. targetTile is the target's current tile, or null when no
    /// target was stored.
    /// </summary>
    public void GetSearchedTarget(out BattleObject returnedTargetBO, out Tile targetTile)
    {
        returnedTargetBO = _returnedTargetBO;
        if (_returnedTargetBO != null)
        {
            targetTile = _returnedTargetBO.GetCurrentTile();
        }
        else
        {
            targetTile = null;
        }
    }

    private List<SearchInfo> _finalList = new List<SearchInfo>();

    /// <summary>
    /// The whole pipeline runs synchronously and then yields once, so a caller can run it as a
    /// coroutine and read the result afterwards. The steps run in order: faction filter, then range
    /// filter, then skill-need filter, then ranking.
    /// </summary>
    public IEnumerator Search(UnitSearch_Args args, bool showSortInfoLog = false, bool isAI = true)
    {
        _targetSearched = false;
        _returnedTargetBO = null;

        List<SearchInfo> baseList = new List<SearchInfo>();
        GetAvailableTargetsByFaction(ref baseList, args);

        List<SearchInfo> targetsInRange = new List<SearchInfo>();
        GetTargetsInRange(ref targetsInRange, baseList, args, isAI);

        List<SearchInfo> finalTargets = new List<SearchInfo>();
        GetFinalTarget(ref finalTargets, targetsInRange, args);

        if (finalTargets.Count > 0)
        {
            _unitController._unitSearchHelper.FindTargetInSortedList(finalTargets, ref _returnedTargetBO, args, showSortInfoLog);
            NSDebug.Assert(_returnedTargetBO != null, "returnedTargetBO != null");
            _targetSearched = true;
        }
        else
        {
            // When nothing is in range, the nearest faction-valid candidate is stored so the
            // caller still has something to approach, while _targetSearched stays false.
            List<SearchInfo> targetList = null;
            // SortTargetList always assigns a new list, so starting from null is fine. An empty
            // baseList gives an empty list and leaves the target null.
            _unitController._unitSearchHelper.SortTargetList(baseList, SearchType.DISTANCE, ref targetList);
            if (targetList.Count > 0)
            {
                _returnedTargetBO = targetList[0]._target;
            }
        }
        yield return null;
    }

    /// <summary>
    /// Replaces list with allies of selfUnit sorted nearest first, using squared distance.
    /// </summary>
    public void GetAllyUnitsInDistanceOrder(ref List<SearchInfo> list, Unit selfUnit)
    {
        List<SearchInfo> baseList = new List<SearchInfo>();
        List<Unit> allyList = GameManager.Instance.GetAllyUnits(selfUnit, true, true);
        foreach (Unit ally in allyList)
        {
            baseList.Add(MakeSearchInfo(ally));
        }

        _unitController._unitSearchHelper.SortTargetList(baseList, SearchType.DISTANCE, ref list);
    }

    /// <summary>
    /// Candidates are units that pass the faction check and are not DEAD, plus child map objects of
    /// destructible objects not already processing their death. The children go through the same
    /// faction check, which rejects them for skills that have skill info.
    /// </summary>
    void GetAvailableTargetsByFaction(ref List<SearchInfo> list, UnitSearch_Args searchArgs)
    {
        foreach (Unit other in GameManager.Instance.Units)
        {
            if (Check_SearchTarget_Faction(other, searchArgs) && other._stageMgr.state != UnitStateId.DEAD)
            {
                list.Add(MakeSearchInfo(other));
            }
        }
        
        List<MapObject> childList = null;
        foreach (DestructibleObject dest in GameManager.Instance._destObjects)
        {
            if (true == dest._isProcessingDeadState)
            {
                // dead processing
                continue;
            }

            childList = dest.GetChildMapObjList();
            foreach (MapObject other in childList)
            {
                if (Check_SearchTarget_Faction(other, searchArgs))
                {
                    list.Add(MakeSearchInfo(other));
                }
            }
        }
    }

    /// <summary>
    /// Distance is squared, so it orders correctly but is not in world units; for example,
    /// positions (0,0,0) and (3,0,4) give 25. Non-unit targets keep all three scores at 0.
    /// </summary>
    SearchInfo MakeSearchInfo(BattleObject other)
    {
        float distance = Vector3.SqrMagnitude(other.cachedTransform.position - _unit.cachedTransform.position);
        int counterAttack = 0;
        int unitTypeAdvantage = 0;
        int finishAttack = 0;

        Tile destTile = null;
        if (other is Unit)
        {
            Unit otherUnit = (Unit)other;
            // The value is 1 if the other unit could reach this unit with its own attack or skill,
            // else 0; the Convert call turns the bool into 1 or 0.
            counterAttack = System.Convert.ToInt32(otherUnit._controller.InAttackOrSkillRange(false, -1, _unit, out destTile, true));
            unitTypeAdvantage = _unitController.GetUnitTypeAdvantage(otherUnit);
            finishAttack = _unitController.CanDoFinishAttack(otherUnit);
        }
        return new SearchInfo(distance, other, counterAttack, unitTypeAdvantage, finishAttack);
    }

    /// <summary>
    /// Ally-type skills accept units on the same side, and SELF skills accept only this unit. Other
    /// skill factions fall through to the enemy check. A non-unit object never passes for a skill
    /// with skill info, while plain attacks target the opposite side.
    /// </summary>
    bool Check_SearchTarget_Faction(BattleObject other, UnitSearch_Args searchArgs)
    {
        SkillInfo skillInfo = _unit._unitVars.GetSkillInfo(searchArgs._skillSlotIndex);
        if (searchArgs._isSkill && other is Unit && skillInfo != null)
        {
            if (skillInfo.TargetFaction == SkillTargetType.ALLY ||
                skillInfo.TargetFaction == SkillTargetType.ALLY_IN_RADIUS ||
                skillInfo.TargetFaction == SkillTargetType.ALL_ALLIES)
            {
                return _unit.GetIsEnemy() == other.GetIsEnemy();
            }
            else if (skillInfo.TargetFaction == SkillTargetType.SELF)
            {
                return this._unit.Equals(other);
            }
        }

        if (searchArgs._isSkill && (other is Unit) == false && skillInfo != null)
        {
            return false;
        }
        else
        {
            return _unit.GetIsEnemy() != other.GetIsEnemy();
        }
    }

    /// <summary>
    /// Keeps only entries the controller reports as reachable with the chosen attack or skill; the
    /// out tile is ignored. Kept entries go through the SearchInfo copy constructor.
    /// </summary>
    void GetTargetsInRange(ref List<SearchInfo> list, List<SearchInfo> baseList, UnitSearch_Args searchArgs, bool isAI = true)
    {
        Tile dummy = null;
        foreach (SearchInfo info in baseList)
        {
            if (_unitController.InAttackOrSkillRange(searchArgs._isSkill, searchArgs._skillSlotIndex, info._target, out dummy, isAI))
            {
                list.Add(new SearchInfo(info));
            }
        }
    }

    /// <summary>
    /// Only ACTIVE_BUFF skills are narrowed further; every other action passes its in-range list
    /// through unchanged.
    /// </summary>
    void GetFinalTarget(ref List<SearchInfo> finalList, List<SearchInfo> targetsInRange, UnitSearch_Args searchArgs)
    {
        SkillInfo skillInfo = _unit._unitVars.GetSkillInfo(searchArgs._skillSlotIndex);
        if (searchArgs._isSkill && skillInfo != null && skillInfo.type == SkillType.ACTIVE_BUFF)
        {
            #region search active skill target
            // A heal skill keeps only targets that report NeedHeal.
            if (skillInfo.IsHealSkill())
            {//if skill is healskill
                foreach (SearchInfo searchInfo in targetsInRange)
                {
                    if (searchInfo._target.NeedHeal())
                    {
                        finalList.Add(new SearchInfo(searchInfo));
                    }
                }
            }
            else if (skillInfo.IsCancelActiveBuffSkill())
            {//if skill is cancel active buff skill
                List<SkillEffect> tempSkillEffects = null;
                bool hasOtherSkillEffect = false;
                foreach (SearchInfo searchInfo in targetsInRange)
                {
                    hasOtherSkillEffect = false;
                    tempSkillEffects = searchInfo._target.GetSkillEffects();
                    foreach (SkillEffect effect in tempSkillEffects)
                    {
                        // An effect counts only if it is an active buff with a known owner on the
                        // opposite side from the target; an enemy's buff on an ally is an example.
                        if (effect.skillInfo.type == SkillType.ACTIVE_BUFF && effect.args._skillOwner != null && 
                            effect.args._skillOwner.GetIsEnemy() != searchInfo._target.GetIsEnemy())
                        {
                            hasOtherSkillEffect = true;
                            break;
                        }
                    }
                    // A target is kept at most once, because the inner loop breaks on the first
                    // matching effect.
                    if (hasOtherSkillEffect)
                    {
                        finalList.Add(new SearchInfo(searchInfo));
                    }
                }
            }
            else
            {
                //find targets which dont have same skill Group effect
                SkillEffect skillEffect = null;
                foreach (SearchInfo searchInfo in targetsInRange)
                {
                    // Any other buff skips targets that already carry an effect from the same
                    // skill group, so the same buff is not stacked.
                    if (SkillEffectTrigger.CheckTargetHasSameGroupSkillEffect(searchInfo._target, skillInfo.Group, out skillEffect) == false)
                    {
                        finalList.Add(new SearchInfo(searchInfo));
                    }
                }
            }
            #endregion search active skill target
        }
        else
        {
            finalList.AddRange(targetsInRange);
        }
    }


    public bool SearchItem(out MapItem searchedMapItem)
    {
        searchedMapItem = null;
        return false;
    }

    /// <summary>
    /// Ranks the pre-checker's shortcut units with default args, which means the plain-attack
    /// ranking. It returns the best unit and its tile through the ref parameters, and the shortcut
    /// list is expected to be non-empty.
    /// </summary>
    public bool SearchMoveAndDefaultAttackTarget(TargetPreChecker targetPreChecker, ref BattleObject returnedTargetBO, ref Tile targetTile)
    {
        NSDebug.Assert(targetPreChecker._shortcutTargetList.Count > 0, "targetPreChecker._shorcutTargetList.Count > 0");

        List<SearchInfo> list = new List<SearchInfo>();
        foreach (Unit other in targetPreChecker._shortcutTargetList)
        {
            list.Add(MakeSearchInfo(other));
        }

        if (list.Count > 0)
        {
            _unitController._unitSearchHelper.FindTargetInSortedList(list, ref returnedTargetBO, new UnitSearch_Args(), true);
            targetTile = returnedTargetBO.GetCurrentTile();
            NSDebug.Assert(returnedTargetBO != null, "returnedTargetBO != null");
            return true;
        }
        NSDebug.Assert(false, string.Empty);
        return false;
    }

    /// <summary>
    /// Finds a free spawn tile within the skill's range that lies closest to the nearest enemy. The
    /// result is false when there is no enemy or no free tile.
    /// </summary>
    public bool SearchDropAvaliableTile(int skillSlotIndex, out Tile searchedTile)
    {
        searchedTile = null;
        bool ret = false;
        int[][] rangeArr = _unit._controller.GetRangeArray(skillSlotIndex);
        List<Tile> tiles = TileHighlight.FindHighlight(_unit.gridPosition, rangeArr, rangeArr.Length);
        List<Tile> spawnAvaliableTiles = new List<Tile>();
        foreach (Tile tile in tiles)
        {
            if (GameManager.Instance.IsSpawnAvaliablePosition(tile.gridPosition, true))
            {
                spawnAvaliableTiles.Add(tile);
            }
        }
        
        List<Unit> enemyUnits = GameManager.Instance.GetEnemyUnits(_unit, true);
        // Enemies are ordered by squared grid distance from this unit, nearest first. For example,
        // enemies at squared distances 9 and 4 come out in the order 4, 9.
        enemyUnits.Sort(
        (a,b) =>
        {
            float sqrDistanceA = Vector3.SqrMagnitude(a.gridPosition - _unit.gridPosition);
            float sqrDistanceB = Vector3.SqrMagnitude(b.gridPosition - _unit.gridPosition);

            if (sqrDistanceA < sqrDistanceB)
            {
                return -1;
            }
            else if (sqrDistanceA > sqrDistanceB)
            {
                return 1;
            }
            return 0;
        });
        
        if (enemyUnits != null && enemyUnits.Count > 0)
        {
            Tile targetTile = enemyUnits[0].GetCurrentTile();
            // Candidate tiles are ordered by squared distance to the nearest enemy's tile, so
            // index 0 is the closest free tile to that enemy.
            spawnAvaliableTiles.Sort(
                    (a, b) =>
                    {
                        float sqrDistanceA = Vector3.SqrMagnitude(a.gridPosition - targetTile.gridPosition);
                        float sqrDistanceB = Vector3.SqrMagnitude(b.gridPosition - targetTile.gridPosition);

                        if (sqrDistanceA < sqrDistanceB)
                        {
                            return -1;
                        }
                        else if (sqrDistanceA > sqrDistanceB)
                        {
                            return 1;
                        }
                        return 0;
                    });  

            if (spawnAvaliableTiles.Count > 0)
            {
                ret = true;
                searchedTile = spawnAvaliableTiles[0];
            }
        }
        return ret;
    }

    /// <summary>
    /// Turns a 2D step into a world direction, checking x before y. Positive y maps to back and
    /// negative y to forward, and equal points default to forward; for example, (2,5) to (2,7)
    /// gives diff (0,2), which maps to Vector3.back.
    /// </summary>
    Vector3 calcSrcToDestTileFindDir(Vector2 src, Vector2 dest)
    {
        Vector2 diff = dest - src;
        if (0f < diff.x) return Vector3.right;
        else if (0f > diff.x) return Vector3.left;
        else if (0f < diff.y) return Vector3.back;
        else if (0f > diff.y) return Vector3.forward;
        else return Vector3.forward;
    }

    /// <summary>
    /// Coroutine that walks the range tiles in order, stops at the first hit and yields one frame
    /// after each tile without one. It writes the same result fields as Search, plus
    /// _searchedDroppedTile.
    /// </summary>
    public IEnumerator SearchRadiusSkillAvaliableTile(SkillInfo skillInfo, int skillSlotIndex)
    {
        _targetSearched = false;
        _returnedTargetBO = null;
        _searchedDroppedTile = null;

        int[][] rangeArr = _unit._controller.GetRangeArray(skillSlotIndex);
        List<Tile> tiles = TileHighlight.FindHighlight(_unit.gridPosition, rangeArr, rangeArr.Length);
        // Buff-move skills take the first tile available for spawning and create a move-position
        // object there to stand in as the target.
        if (skillInfo.IsBuffMove())
        {
            foreach (Tile tile in tiles)
            {
                if (GameManager.Instance.IsSpawnAvaliablePosition(tile.gridPosition, false))
                {
                    _targetSearched = true;
                    _returnedTargetBO = MapObjectManager.Instance.GenerateMovePositionObj(tile.gridPosition, GameManager.Instance._movePosSet);
                    _searchedDroppedTile = tile;
                }

                if (_targetSearched)
                {
                    break;
                }
                yield return null;
            }
        }
        else
        {
            // Only enemy-radius and ally-radius skills are expected here; the assert marks any
            // other faction.
            List<Unit> targetAliveUnits = null;
            if (skillInfo.TargetFaction == SkillTargetType.ENEMY_IN_RADIUS)
            {
                targetAliveUnits = GameManager.Instance.GetEnemyUnits(_unit, true);
            }
            else if (skillInfo.TargetFaction == SkillTargetType.ALLY_IN_RADIUS)
            {
                targetAliveUnits = GameManager.Instance.GetAllyUnits(_unit, true, false);
            }
            else
            {
                NSDebug.Assert(false, string.Empty);
            }

            // A tile counts as a hit when a living unit of the chosen faction stands on it, and
            // that unit becomes the target.
            foreach (Tile tile in tiles)
            {
                foreach (Unit enemy in targetAliveUnits)
                {
                    if (enemy.gridPosition == tile.gridPosition)
                    {
                        _targetSearched = true;
                        _returnedTargetBO = enemy;
                        _searchedDroppedTile = tile;
                        break;
                    }
                }

                if (_targetSearched)
                {
                    break;
                }
                yield return null;
            }
        }
    }
}
