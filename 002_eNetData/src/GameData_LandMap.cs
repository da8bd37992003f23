/*
 * LandMapInfo is a TiledMapInfo carrying a second TiledMapInfo for its border.
 */
using UnityEngine;

[System.Serializable]
public class LandMapInfo : TiledMapInfo
{
    public TiledMapInfo _borderMapInfo;
}

public class GameData_LandMap : GameData
{
    public LandMapInfo[] _dataList;
    
}
