/*
 * A shared battle settings asset: a map and test deck and map flags, plus NPC stats and gold kept
 * out of serialization.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[System.Serializable]
public class scBattle_SinglePlayBattleInfo : ScriptableObject
{
    public BattleMapInfo _mapInfo = null;

    public bool _use_test_deck = false;
    public bool _use_test_map  = false; 

    /// <summary>
    /// Not saved with the asset; each new instance starts with an empty list.
    /// </summary>
    [NonSerialized]
    public List<SinglePlay_NPCStat> _npcStatList = new List<SinglePlay_NPCStat>();

    [NonSerialized]
    public int _acquiredGold = 0;
}
