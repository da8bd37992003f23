using System;
using UnityEngine;

/// <summary>
/// 길드 레이드 정보
/// </summary>
[Serializable]
public class Guild_RaidInfo
{
	/// <summary>
	/// 길드 레이드 인덱스
	/// </summary>
	public int index;
	
	/// <summary>
	/// 요구 레벨
	/// </summary>
	public int          require_level;

	/// <summary>
	/// 요구 길드 포인트
	/// </summary>
	public int          require_guildPoint;

	/// <summary>
	/// 쿨타임
	/// </summary>
	public int          reopen_cooltime;

	/// <summary>
	/// 제한 시간 시간
	/// </summary>
	public int          challengeLimit_time;

	/// <summary>
	/// 제한 시간 횟수
	/// </summary>
	public int          challengeLimit_play;

	/// <summary>
	/// 플레이 던전 인덱스
	/// </summary>
	public int          play_dungeonIndex;

	/// <summary>
	/// NPC의 총 HP
	/// </summary>
	public int          npc_totalHp;

	/// <summary>
	/// 성공 보상
	/// </summary>
	public int          reward_success;

	/// <summary>
	/// 실패 보상
	/// </summary>
	public int          reward_failure;

	/// <summary>
	/// 이름에 들어가는 문자 목록
	/// </summary>
	public string  name_stringKey;

	/// <summary>
	/// 레이드 아이콘 이름
	/// </summary>
	public string  icon;
}

/// <summary>
/// 길드 레이드 정보 관리
/// </summary>
public class GameData_Guild_Raid : GameData {
	
	#region public variables

	/// <summary>
	/// 길드 레이드 정보
	/// </summary>
	public Guild_RaidInfo[]    _dataList;

	#endregion public variables

	#region public methods

	/// <summary>
	/// 등록번호로 데이터 얻기
	/// </summary>
	public Guild_RaidInfo GetData(int index)
	{
		// Looks up by the index field, not by position; index 0 or below always gives null.
		if(_dataList != null && index > 0)
		{
			for(int i = 0; i < _dataList.Length; ++i)
			{
				Guild_RaidInfo info = _dataList[i];
				if(info != null && info.index == index)
				{
					return info;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// 레이드 목록 중 번호로 가져오기
	/// </summary>
	public Guild_RaidInfo GetDataAt(int index)
	{
		// Looks up by array position, unlike GetData; only the upper bound is checked, so a
		// negative index throws IndexOutOfRangeException.
		if(_dataList != null && index < _dataList.Length)
		{
			return _dataList[index];
		}
		// A null table or a position at or past the end gives null.
		return null;
	}

	#endregion public methods
}
