using System;
using UnityEngine;
using eNetData;

/// <summary>
/// 길드 생성 비용 정보
/// </summary>
[Serializable]
public class Guild_CreateInfo
{
	/// <summary>
	/// 비용 종류
	/// </summary>
	public eGuildCreateReqType type;
	
	/// <summary>
	/// 비용
	/// </summary>
	public int value;
}

/// <summary>
/// 길드 생성 비용 정보 관리
/// </summary>
public class GameData_Guild_Create : GameData {
	
	#region public variables

	/// <summary>
	/// 길드 생성 비용 정보
	/// </summary>
	public Guild_CreateInfo[]    _dataList;

	#endregion public variables

	#region public methods

	/// <summary>
	/// 길드 생성 비용 타입으로 데이터 얻기
	/// </summary>
	public Guild_CreateInfo GetData(eGuildCreateReqType type)
	{
		if(_dataList != null)
		{
			for(int i = 0; i < _dataList.Length; ++i)
			{
				Guild_CreateInfo info = _dataList[i];
				// Null entries are skipped; the first row of the matching type wins.
				if(info != null && info.type == type)
				{
					return info;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// 길드 생성 비용 타입으로 비용 값 얻기
	/// </summary>
	public int GetValue(eGuildCreateReqType type)
	{
		Guild_CreateInfo info = GetData(type);
		// A missing cost type reads as a cost of 0.
		if(info == null)
			return 0;
		return info.value;
	}

	#endregion public methods
}
