/*
 * Adventure battle settings: a loop flag, a dungeon index, and test hero level, grade and enchant
 * values for each side's slots, added to the shared single-play fields.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class AdvBattle_TestHeroInfo
{
    public int _heroLevel = 1;
    public int _heroGrade = 1;
    public int _heroEnchantLevel = 1;
}

[System.Serializable]
public class scBattle_AdventureBattleInfo : scBattle_SinglePlayBattleInfo
{
    public bool _loop_battle = false;
    public List<AdvBattle_TestHeroInfo> _testHeroInfoList = null;
    public List<AdvBattle_TestHeroInfo> _testHeroInfoList_enemy = null;
    public int _dungenIndex = 0;

    /// <summary>
    /// Returns the slot's test settings, or null when the index is outside the list. The list must
    /// not be null.
    /// </summary>
    public AdvBattle_TestHeroInfo GetTestHeroInfo(int index)
    {
        if (0 <= index && index < _testHeroInfoList.Count)
        {
            return _testHeroInfoList[index];
        }

        return null;
    }

    public AdvBattle_TestHeroInfo GetTestHeroInfo_Enemy(int index)
    {
        if (0 <= index && index < _testHeroInfoList_enemy.Count)
        {
            return _testHeroInfoList_enemy[index];
        }

        return null;
    }
}
