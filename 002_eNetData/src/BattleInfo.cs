/*
 * Serializable battle setup holding each player's food pool, the unit prefab, effect prefabs and
 * effect id strings; BattleInfo.Init resets both players' pools.
 */
using UnityEngine;
using System;

[Serializable]
public class PlayerInfo
{
    public int _totalfood;
    public int _food;

    public void Init()
    {
        // Refills current food to the configured total, so calling Init again mid-battle discards
        // any food already spent.
        _food = _totalfood;
    }
}

[Serializable]
public class BattleInfo
{
    public PlayerInfo _player1Info;
    public PlayerInfo _player2Info;

    public UnitAnimData _unitAnimData;
    public GameObject _unitPrefab;
    public GameObject _cloudEffPrefab;
    public GameObject _flameEffPrefab;
    public GameObject _flameEff3_Prefab;

    public string _fx_ui_hit_normal;
    public string _fx_ui_atk_skill_normal;
    public string _fx_ui_atk_skill_screen;
    public string _fx_ui_dead_normal;
    public string _fx_ui_target_select;
    public string _fx_fd_hit_normal;
    public string _fx_fd_hit_skill;
    public string _fx_fd_dead;
    public string _fx_fd_moveTile_select;

    public void Init()
    {
        _player1Info.Init();
        _player2Info.Init();
    }

    public void ConsumeFood(Unit unit) {}
    public void ConsumeFoodBySkill(Unit unit, SkillInfo skillInfo) {}
}
