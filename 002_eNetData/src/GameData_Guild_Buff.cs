using System;
using System.Collections.Generic;
using UnityEngine;
using eNetData;

/// <summary>
/// 길드 버프 정보
/// </summary>
[Serializable]
public class Guild_BuffInfo
{
	/// <summary>
	/// 버프의 종류
	/// </summary>
	public eGuildBuffType type;
	
	/// <summary>
	/// 길드 버프의 레벨
	/// </summary>
	public int          level;

	/// <summary>
	/// 버프 인덱스
	/// </summary>
	public int buff_index;

	/// <summary>
	/// 요구되는 길드 포인트
	/// </summary>
	public int          require_guildPoint;

	/// <summary>
	/// 요구되어지는 길드 레벨
	/// </summary>
	public int          require_guildLevel;

	/// <summary>
	/// 버프 아이콘의 이름
	/// </summary>
	public string       buff_icon;

	/// <summary>
	/// 이름에 들어가는 문자 목록
	/// </summary>
	public string name_stringKey;

	/// <summary>
	/// 설명글의 문자 목록
	/// </summary>
	public string comment_stringKey;
}

/// <summary>
/// 길드 버프 정보 관리
/// </summary>
public class GameData_Guild_Buff : GameData {
	
	#region public variables

	/// <summary>
	/// 길드 버프 정보
	/// </summary>
	public Guild_BuffInfo[]    _dataList;

	#endregion public variables

	#region private variables

	/// <summary>
	/// 버프 종류별로 분류된 데이터
	/// </summary>
	private Dictionary<eGuildBuffType, List<Guild_BuffInfo>> _dataDic;

	#endregion private variables

	#region public methods

	private Dictionary<eGuildBuffType, List<Guild_BuffInfo>> DataDic
	{
		get
		{
			// Grouping is built once on first access and then reused, so changes to _dataList
			// after that point are not seen.
			if(_dataDic == null)
			{
				_dataDic = new Dictionary<eGuildBuffType, List<Guild_BuffInfo>>();
				foreach(Guild_BuffInfo data in _dataList)
				{
					if(_dataDic.ContainsKey(data.type) == false)
					{
						_dataDic.Add(data.type, new List<Guild_BuffInfo>());
					}
					// Rows keep their table order inside each type list, which GetNextData relies
					// on for its level-0 case.
					_dataDic[data.type].Add(data);
				}
			}
			return _dataDic;
		}
	}

	/// <summary>
	/// 길드 버프 타입과 레벨로 데이터를 가져온다.
	/// </summary>
	/// <returns>The data.</returns>
	/// <param name="level">Level.</param>
	public Guild_BuffInfo GetData(eGuildBuffType type, int level)
	{
		if(DataDic == null)
			return null;
		if(DataDic.ContainsKey(type) == false)
			return null;
		// Returns null for an unknown type or a level with no row; with duplicate levels the first
		// row in table order wins.
		return DataDic[type].Find(x => x.level == level);
	}

	/// <summary>
	/// 길드 버프 타입과 레벨로 다음 레벨 데이터를 가져온다.
	/// </summary>
	/// <param name="type">Type.</param>
	/// <param name="currentLevel">Current level.</param>
	public Guild_BuffInfo GetNextData(eGuildBuffType type, int currentLevel)
	{
		if(DataDic == null)
			return null;
		if(DataDic.ContainsKey(type) == false)
			return null;
		// Level 0 means no buff learned yet, so the first row of that type in table order is
		// returned, whatever its level field holds.
		if(currentLevel == 0)
			return DataDic[type][0];
		// Otherwise the next level is found by value, so a gap in levels (for example 1, 2, 4
		// asked with 2) returns null.
		return DataDic[type].Find(x => x.level == currentLevel + 1);
	}

	/// <summary>
	/// GUI Page에서 Index로 사용하기 위해
	/// 버프 분류 종류의 갯수
	/// </summary>
	public int GetTypeCount()
	{
		if(DataDic == null)
			return 0;
		return DataDic.Keys.Count;
	}

	/// <summary>
	/// GUI Page에서 Index를 버프분류 타입으로 가져오기
	/// </summary>
	/// <returns>The type.</returns>
	/// <param name="index">Index.</param>
	public eGuildBuffType GetType(int index)
	{
		if(DataDic == null)
			return eGuildBuffType.NONE;
		int i = 0;
		// Index order follows the order in which each type first appears in _dataList.
		foreach(eGuildBuffType type in DataDic.Keys)
		{
			if(i == index)
				return type;
			i += 1;
		}
		// An index past the number of types gives NONE.
		return eGuildBuffType.NONE;
	}

	#endregion public methods
}
