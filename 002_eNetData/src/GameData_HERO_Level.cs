using System;

using UnityEngine;

[Serializable]
public class HERO_LevelInfo
{

	public int level;
	public int requireGold;
}

public class GameData_HERO_Level : GameData {

	/// <summary>
	/// 해당 게임 중 사용하는 설정값 모음
	/// </summary>
	public HERO_LevelInfo[]    _dataList;

	/// <summary>
	/// 레벨로 데이터 얻기
	/// </summary>
	/// <returns>The data.</returns>
	/// <param name="lv">Lv.</param>
	public HERO_LevelInfo GetData(int lv)
	{
		// Position-based: row k must hold level k+1, and level 0 or below gives null.
		int idx = lv - 1;
		if(_dataList != null && 0 <= idx && idx < _dataList.Length)
		{
			return _dataList[idx];
		}
		return null;
	}


	/// <summary>
	/// 레벨로 필요골드 얻기
	/// </summary>
	/// <returns>The required gold.</returns>
	/// <param name="lv">Lv.</param>
	public int GetRequiredGold(int lv)
	{
		HERO_LevelInfo data = GetData(lv);
		if(data != null)
		{
			return data.requireGold;
		}
		// A level outside the table reads as 0 gold.
		return 0;
	}
}
