/*
 * Carries the setup of one battle: mode, end condition, both sides' names, civilizations and
 * heroes, formation positions, hero slots and enemy training data. It also holds one info object
 * per battle kind, and these default to null. The list-of-list and slot fields start empty so they
 * can be filled without null checks, while the hero ID and single position lists start null.
 * GetEnemyTrainingData is its only logic.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[Serializable()]
public class scBattleInfo
{
    public BattleMode _battleMode;

    /// <summary>
    /// Battles end by the ALL_KILL condition unless the field is set otherwise.
    /// </summary>
    public BattleEndCondition _endCondition = BattleEndCondition.ALL_KILL;
    public int _endCondition_value;

    public string _userName_ally;
    public string _userName_enemy;
    public deprecated.eCivilizationType _userCiv;
    public deprecated.eCivilizationType _enemeyCiv;

    public List<int> _userHeroList;
    public List<int> _enemyHeroList;
    public List<System.Collections.Generic.List<Vector2_Int>> _editedPosInfoLists_User = new List<System.Collections.Generic.List<Vector2_Int>>();
    public List<System.Collections.Generic.List<Vector2_Int>> _editedPosInfoLists_Enemy = new List<System.Collections.Generic.List<Vector2_Int>>();

    public List<Vector2_Int> _editedPosInfoList_User;
    public List<Vector2_Int> _editedPosInfoList_Enemy;

    public List<HeroSlot> _userSlotList = new List<HeroSlot>();
    public List<HeroSlot> _enemySlotList = new List<HeroSlot>();


    public List<List<HeroSlot>> _userSlotLists = new List<List<HeroSlot>>();
    public List<List<HeroSlot>> _enemySlotLists = new List<List<HeroSlot>>();

    public List<ArmyTrainingData> _enemyTrainingDataList = new List<ArmyTrainingData>();

    /// <summary>
    /// These two fields are marked NonSerialized, so they are left out when the rest of the battle
    /// info is serialized.
    /// </summary>
    [NonSerialized]
    [HideInInspector]
    public InvasionBotInfo _invasionBotInfo;
    [NonSerialized]
    [HideInInspector]
    public List<int> _heroSetBuffList;

    public int _deckScore_User;
    public int _deckScore_Enemy;
    public int _tiledMapIndex;

    /// <summary>
    /// Enemy level defaults to 1 when the battle setup does not set it.
    /// </summary>
    public int _enemyLevel = 1;

    public string _strBattleKey = string.Empty;
    public ConquestMapAreaInfo _conquestArea = null;
    public eNetData.Common.eConquestBattleType _conquestBattleType = eNetData.Common.eConquestBattleType.OCCUPY;

    public scBattle_TutorialBattleInfo     _info_TutorialBattle = null;
    public scBattle_BabelAttackInfo        _info_BabelAttack = null;
    public scBattle_GuildBattleInfo        _info_GuildBattle = null;
    public scBattle_AdventureBattleInfo	   _info_AdventureBattle = null;
    public scBattle_ConquestBattleInfo     _info_ConquestBattle = null;

    /// <summary>
    /// Linear search that returns the first entry whose nArmyIDX equals armyType, or null when none
    /// matches or the list is empty.
    /// </summary>
    public ArmyTrainingData GetEnemyTrainingData(int armyType)
    {
        ArmyTrainingData trainingData = null;

        foreach (ArmyTrainingData item in _enemyTrainingDataList)
        {
            if (item.nArmyIDX == armyType)
            {
                trainingData = item;
                return trainingData;
            }
        }
        return trainingData;
    }
}
