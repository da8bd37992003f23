/*
 * Finds building rows either by Name or by Index. Each lookup is a linear scan that returns the
 * first match, or null.
 */
using System;

public class GameData_Building : GameData
{
	public BuildingInfo[] _dataList;


	public BuildingInfo GetBuildingInfo (string name)
	{
		BuildingInfo data = null;

		foreach (BuildingInfo item in _dataList) {
			if (item.Name == name) {
				data = item;
				break;
			}
		}

		return data;
	}

	public BuildingInfo GetBuildingInfo (int ID)
	{
		BuildingInfo data = null;
		
		foreach (BuildingInfo item in _dataList) {
			if (item.Index == ID) {
				data = item;
				break;
			}
		}
		
		return data;
	}
}
