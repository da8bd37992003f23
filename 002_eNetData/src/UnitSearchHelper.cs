/*
 * Orders SearchInfo candidate lists for UnitSearch and takes the first entry as the target. The
 * default ranking puts the highest finish-attack score first, then the lowest counter-attack
 * score, then the highest unit-type advantage; a search type sorts by its own key instead. Every
 * sort works on a new list, so the caller's list keeps its order. Init must set the controller and
 * unit before FindTargetInSortedList reads skill info.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class UnitSearchHelper
{
    private UnitController _unitController;
    private Unit _unit;
    public UnitSearchHelper()
    {
    }

    public void Init(UnitController unitController)
    {
        _unitController = unitController;
        _unit = _unitController.GetUnit();
    }

    /// <summary>
    /// Active-buff skills pick the nearest candidate, and every other action uses the combined
    /// ranking. baseList must be non-empty, because the first sorted entry is taken. With
    /// showSortInfoLog set, the choice and the whole order are logged.
    /// </summary>
    public void FindTargetInSortedList(List<SearchInfo> baseList, ref BattleObject returnedTargetBO, UnitSearch_Args searchArgs, bool showSortInfoLog = false)
    {
        List<SearchInfo> sortedTargetList = null;

        SkillInfo skillInfo = null;
        if (searchArgs._isSkill)
        {
            skillInfo = _unit._unitVars.GetSkillInfo(searchArgs._skillSlotIndex);
        }
        if (searchArgs._isSkill && skillInfo != null && skillInfo.type == SkillType.ACTIVE_BUFF)
        {
            SortTargetList(baseList, SearchType.DISTANCE, ref sortedTargetList);
        }
        else
        {
            SortTargetList(baseList, ref sortedTargetList);
        }

        returnedTargetBO = sortedTargetList[0]._target;

        // below is just log.
        if (showSortInfoLog)
        {
            NSDebug.Log("--------[ search info ]-------", LogCat.UNIT_SEARCH);
            NSDebug.Log(string.Format("searched target: {0}", returnedTargetBO.gameObject.name), LogCat.UNIT_SEARCH);
            NSDebug.Log("------- sorted list --------", LogCat.UNIT_SEARCH);
            foreach (SearchInfo info in sortedTargetList)
            {
                NSDebug.Log(string.Format("{0}, finishAtk:{1}, cntAtk:{2}, unitTypeAdv:{3}", info._target.gameObject.name, info._finishAttack, info._counterAttack, info._unitTypeAdvantage), LogCat.UNIT_SEARCH);
            }
        }
    }

    /// <summary>
    /// Example: A (finish 1, counter 1) ranks above B (finish 0, counter 0) because finish is
    /// compared first. Between C (0, 0, advantage 2) and D (0, 0, advantage 1), C comes first.
    /// List.Sort is unstable, so full ties can come out in any order.
    /// </summary>
    public void SortTargetList(List<SearchInfo> baseList, ref List<SearchInfo> targetList)
    {
        targetList = new List<SearchInfo>();
        targetList.AddRange(baseList);

        targetList.Sort(
            (a, b) =>
            {
                    if (a._finishAttack > b._finishAttack)
                    {
                        return -1;
                    }
                    else if (a._finishAttack < b._finishAttack)
                    {
                        return 1;
                    }
                    else
                    {
                        if (a._counterAttack < b._counterAttack)
                        {
                            return -1;
                        }
                        else if (a._counterAttack > b._counterAttack)
                        {
                            return 1;
                        }
                        else
                        {
                            if (a._unitTypeAdvantage > b._unitTypeAdvantage)
                            {
                                return -1;
                            }
                            else if (a._unitTypeAdvantage < b._unitTypeAdvantage)
                            {
                                return 1;
                            }
                            else
                            {
                                return 0;
                            }
                        }
                    }
                }
        );
    }

    /// <summary>
    /// UNIT_TYPE_ADVANTAGE, and any type not listed, returns the copy in input order.
    /// </summary>
    public void SortTargetList(List<SearchInfo> baseList, SearchType searchType, ref List<SearchInfo> targetList)
    {
        targetList = new List<SearchInfo>();
        targetList.AddRange(baseList);

        switch (searchType)
        {
            case SearchType.HP_LOW:
                SortByHpLow(ref targetList);
                break;

            case SearchType.ONE_WAY_ATTACK:
                SortByOneWayAtk(ref targetList);
                break;

            case SearchType.UNIT_TYPE_ADVANTAGE:
                break;

            case SearchType.DISTANCE:
                SortByDistance(ref targetList);
                break;
        }
    }

    /// <summary>
    /// Ascending hp, so the weakest target comes first.
    /// </summary>
    void SortByHpLow(ref List<SearchInfo> list)
    {
        list.Sort((a, b) =>
        {
            if (a._target.hp < b._target.hp)
            {
                return -1;
            }
            else if (a._target.hp > b._target.hp)
            {
                return 1;
            }
            return 0;
        });
    }

    /// <summary>
    /// Ascending counter-attack score, so targets that cannot hit back (0) come before those that
    /// can (1).
    /// </summary>
    void SortByOneWayAtk(ref List<SearchInfo> list)
    {
        list.Sort((a, b) =>
        {
            if (a._counterAttack < b._counterAttack)
            {
                return -1;
            }
            else if (a._counterAttack > b._counterAttack)
            {
                return 1;
            }
            return 0;
        }
        );
    }

    /// <summary>
    /// Descending type advantage, the same key as the default ranking's last tier.
    /// </summary>
    void SortByUnitTypeAdvantage(ref List<SearchInfo> list)
    {
        list.Sort((a, b) =>
        {
            if (a._unitTypeAdvantage > b._unitTypeAdvantage)
            {
                return -1;
            }
            else if (a._unitTypeAdvantage < b._unitTypeAdvantage)
            {
                return 1;
            }
            return 0;
        });
    }

    /// <summary>
    /// Ascending squared distance, nearest first; squaring keeps the same order as true distances.
    /// </summary>
    void SortByDistance(ref List<SearchInfo> list)
    {
        list.Sort((a, b) =>
        {
            if (a._distance < b._distance)
            {
                return -1;
            }
            else if (a._distance > b._distance)
            {
                return 1;
            }
            return 0;
        });
    }

    /// <summary>
    /// Descending finish-attack score, the same key as the default ranking's first tier.
    /// </summary>
    void SortByFinishAttack(ref List<SearchInfo> list)
    {
        list.Sort(
            (a, b) =>
            {
                if (a._finishAttack > b._finishAttack)
                {
                    return -1;
                }
                else if (a._finishAttack < b._finishAttack)
                {
                    return 1;
                }
                return 0;
            });
    }
}
