/*
 * Describes each civilization's starting heroes and first area, and maps the Asia, Europe and
 * MiddleEast enum values to table indexes 1, 2 and 3. Any other enum value returns null, as does
 * an index that is not in the table.
 */
using System;

[System.Serializable]
public class CivilizationTableInfo
{
	public int index;
	public string name;
	public string info;
	public int startHero1;
	public int startHero2;
	public int startHero3;
	public int startHero4;
	public int startHero5;
	public int startHero6;
	public int firstArea;
}

public class GameData_Civilization : GameData
{
	public CivilizationTableInfo[] _dataList;


	public CivilizationTableInfo GetCivilization (deprecated.eCivilizationType civType)
	{
		switch (civType) {
		case deprecated.eCivilizationType.Asia:
			return FindData (1);

		case deprecated.eCivilizationType.Europe:
			return FindData (2);

		case deprecated.eCivilizationType.MiddleEast:
			return FindData (3);
		}

		return null;
	}

	CivilizationTableInfo FindData (int civ)
	{
		for (int i = 0; i < _dataList.Length; ++i) {
			if (_dataList [i].index == civ) {
				return _dataList [i];
			}
		}

		return null;
	}
}
