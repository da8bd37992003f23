using System;
using UnityEngine;

/// <summary>
/// 길드 레벨 정보
/// </summary>
[Serializable]
public class Guild_LevelInfo
{
	/// <summary>
	/// 길드 레벨, 숫자정보 1부터 시작을 권장함
	/// </summary>
	public int level;
	
	/// <summary>
	/// 길드원 수
	/// </summary>
	public int guild_member;
}

/// <summary>
/// 길드 레벨 정보 관리
/// </summary>
public class GameData_Guild_Level : GameData {
	
	#region public variables

	/// <summary>
	/// 길드 레벨 정보
	/// </summary>
	public Guild_LevelInfo[]    _dataList;

	#endregion public variables

	#region public methods

	/// <summary>
	/// 레벨로 데이터 얻기
	/// </summary>
	/// <returns>The data.</returns>
	/// <param name="lv">Lv.</param>
	public Guild_LevelInfo GetData(int lv)
	{
		if(_dataList != null)
		{
			// Rows are looked up by position, not by their level field, so row k must hold level
			// k+1; level 1 reads row 0.
			int idx = lv - 1;
			// Level 0, negative levels or levels past the table give null.
			if(0 <= idx && idx < _dataList.Length)
			{
				return _dataList[idx];
			}
		}
		return null;
	}

	#endregion public methods
}
