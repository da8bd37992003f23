/*
 * Describes map buff spawn rules: a spawn turn window plus lists of object prefabs, skill IDs,
 * phase durations and spawn rates.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[System.Serializable]
public class BattleMap_BuffInfo
{    
    public int index;

    public int spawn_turn_min;
    public int spawn_turn_max;
    public List<string> list_objectPrefab;
    public List<int> list_skillId;
    public List<int> list_phase_duration;
    public List<int> list_spawn_rate;

    /// <summary>
    /// The spawn turn window starts as 0 to 0 until loaded data overwrites it.
    /// </summary>
    public BattleMap_BuffInfo()
    {
        index = -1; // 인덱싱은 0부터 시작해서, -1 이면 에러!
        spawn_turn_min = 0;
        spawn_turn_max = 0;
    }
}

public class GameData_BattleMap_Buff : GameData
{
    public BattleMap_BuffInfo[] _dataList;
}
