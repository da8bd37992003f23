using System;
using UnityEngine;

/// <summary>
/// 길드 포인트 정보
/// </summary>
[Serializable]
public class Guild_PointInfo
{
	/// <summary>
	/// 길드 포인트 타입
	/// </summary>
	public int          guild_point_type;
	
	/// <summary>
	/// 길드 포인트
	/// </summary>
	public int          point;

	/// <summary>
	/// 일일 한계치
	/// </summary>
	public int         day_limits;
}

/// <summary>
/// 길드 포인트 정보 관리
/// </summary>
public class GameData_Guild_Point : GameData {
	
	#region public variables

	/// <summary>
	/// 길드 포인트 정보
	/// </summary>
	public Guild_PointInfo[]    _dataList;

	#endregion public variables

	#region public methods

	/// <summary>
	/// 포인트 종류로 데이터 얻기
	/// </summary>
	public Guild_PointInfo GetData(int pointType)
	{
		// Point type 0 or below is never looked up and always gives null.
		if(_dataList != null && pointType > 0)
		{
			for(int i = 0; i < _dataList.Length; ++i)
			{
				Guild_PointInfo info = _dataList[i];
				if(info != null && info.guild_point_type == pointType)
				{
					return info;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// 포인트 종류로 포인트 값 얻기
	/// </summary>
	public int GetPoint(int pointType)
	{
		Guild_PointInfo info = GetData(pointType);
		// An unknown point type gives a point value of 0.
		if(info != null)
		{
			return info.point;
		}
		return 0;
	}

	/// <summary>
	/// 포인트 종류로 일일한계점 얻기
	/// </summary>
	public int GetDayLimit(int pointType)
	{
		Guild_PointInfo info = GetData(pointType);
		if(info != null)
		{
			// An unknown point type gives a daily limit of 0, so callers cannot tell it apart from
			// a real zero limit.
			return info.day_limits;
		}
		return 0;
	}

	#endregion public methods
}
