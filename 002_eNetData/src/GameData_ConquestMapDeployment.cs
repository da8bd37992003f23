/*
 * Describes the conquest map as a list of rows, each a line of area IDs. Grid width comes from the
 * first row and height from the number of rows.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class ConquestMapAreaLine
{
    public List<int> _areaLine = new List<int>();

    public int Count
    {
        get { return _areaLine.Count; }
    }

    public int this[int index]
    {
        get { return GetByIndex(index); }
    }

    private int GetByIndex(int index)
    {
        // Out-of-range positions read as 0 instead of throwing, so the indexer returns 0 past a
        // row's edge.
        if (_areaLine != null &&
            0 <= index && index < _areaLine.Count)
        {
            return _areaLine[index];
        }

        return 0;
    }

    public void Add(int areaID)
    {
        _areaLine.Add(areaID);
    }
}

public class GameData_ConquestMapDeployment : GameData 
{
	public List<ConquestMapAreaLine> _mapData;

    public int MapWidth
    {
        // Only the first row's length is used for the width. A null or empty map gives 0.
        get { return _mapData != null && _mapData.Count > 0 ? _mapData[0].Count : 0; }
    }

    public int MapHeight
    {
        get { return _mapData != null ? _mapData.Count : 0; }
    }
}
