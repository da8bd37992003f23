/*
 * Finds a formation row by its Index field with a linear scan. It returns the first match, or null
 * when none matches.
 */
using System;

public class GameData_Formation : GameData
{
	public FormationInfo[] _dataList;

	public FormationInfo GetFormationInfo(int Index)
	{
		FormationInfo formationInfo = null;
		foreach (FormationInfo findFormationInfo in _dataList)
		{
			if (findFormationInfo.Index == Index)
			{
				formationInfo= findFormationInfo;
				break;
			}
		}
		return formationInfo;
	}
}
