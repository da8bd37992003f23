/*
 * Holds the default maximum value for each resource type and exposes the row array through
 * DataList.
 */
using System;

[Serializable]
public class Default_ResourceInfo
{
	public int resourcetype;
	public int default_max_value;
}

public class GameData_Default_Resource : GameData
{
    public Default_ResourceInfo[] _dataList;

    public Default_ResourceInfo[] DataList
    {
        get { return this._dataList; }
    }
}
