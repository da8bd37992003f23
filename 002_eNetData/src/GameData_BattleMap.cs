/*
 * Defines battle map settings: a Tiled map asset with materials, spawn points for each side and
 * for buffs, an optional border map, and lighting and color defaults. GetTotalList copies the
 * whole array into a new list. GetDataList returns a new list holding only the maps whose
 * _battleMode equals the given mode, or an empty list if none do.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[System.Serializable]
public class TiledMapInfo
{
    public string _mapName = "map name";
    public TextAsset _tiledMapAsset;

    public Material[] _materialList;
}

[System.Serializable]
public class BattleMapInfo : TiledMapInfo
{
    // Basic
    public BattleMap_BattleMode _battleMode;

    public Vector2[] _userSpawnPosList;
    public Vector2[] _enemySpawnPosList;
    public Vector2[] _buffSpawnPosList;

    public string _environmentPrefab;
    public TiledMapInfo _borderMapInfo;

    // Render
    public bool _onWaterLayer;
    public bool _showBorderLine;

    // light
    public float _lightIntensity = 0.28f;
    public Color _lightColor = Color.white;
    public Color _shadowColor = new Color(0.35f, 0.35f, 0.35f); // shadow color, darker backround color.
    public Color _backgroundColor = new Color(0.395f, 0.412f, 0.145f);
    public Color _ambientColor = new Color(1, 1, 1);
    public float _ambientIntensity = 1.0f;
}

public class GameData_BattleMap : GameData
{
    public BattleMapInfo[] _dataList;

    /// <summary>
    /// The caller may change the returned list without touching _dataList, but the map rows
    /// themselves are shared.
    /// </summary>
    public List<BattleMapInfo> GetTotalList()
    {
        List<BattleMapInfo> retList = new List<BattleMapInfo>();
        foreach (BattleMapInfo info in _dataList)
        {
            retList.Add(info);
        }

        return retList;
    }

    public List<BattleMapInfo> GetDataList(BattleMap_BattleMode mapMode)
    {
        List<BattleMapInfo> retList = new List<BattleMapInfo>();
        foreach (BattleMapInfo info in _dataList)
        {
            if (info._battleMode == mapMode)
                retList.Add(info);
        }

        return retList;
    }
}
