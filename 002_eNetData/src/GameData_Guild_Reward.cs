using System;

using eNetData;


/// <summary>
/// 길드 랭킹에 따른 보상에 대한 정보
/// </summary>
[Serializable]
public class Guild_RewardInfo
{
	/// <summary>
	/// 보상 유형
	/// </summary>
	public eGuildRewardType type;

	/// <summary>
	/// 최소 순위
	/// </summary>
	public int min;

	/// <summary>
	/// 최대 순위
	/// </summary>
	public int max;

	public int count;

	/// <summary>
	/// 보상 아이템 타입1
	/// </summary>
	public eDetailItemType reward_type1;

	/// <summary>
	/// 보상 아이템 인덱스1
	/// </summary>
	public int reward_index1;

	/// <summary>
	/// 보상 아이템 수1
	/// </summary>
	public int reward_value1;

	/// <summary>
	/// 보상 아이템 타입2
	/// </summary>
	public eDetailItemType reward_type2;

	/// <summary>
	/// 보상 아이템 인덱스 2
	/// </summary>
	public int reward_index2;

	/// <summary>
	/// 보상 아이템 수 2
	/// </summary>
	public int reward_value2;

	/// <summary>
	/// 보상 아이템 타입 3
	/// </summary>
	public eDetailItemType reward_type3;

	/// <summary>
	/// 보상 아이템 인덱스 3
	/// </summary>
	public int reward_index3;

	/// <summary>
	/// 보상 아이템 수 3
	/// </summary>
	public int reward_value3;

	/// <summary>
	/// 보상 내용 문자열
	/// </summary>
	public string  reward_string;
}

/// <summary>
/// 길드 순위 보상에 대한 정보
/// </summary>
public class GameData_Guild_Reward : GameData {

	/// <summary>
	/// 길드 보상 정보
	/// </summary>
	public Guild_RewardInfo[]    _dataList;
	/// <summary>
	/// 순위 보상 찾기
	/// </summary>
	public Guild_RewardInfo getData(int dataIndex)
	{
		// Position-based lookup: only the upper bound is checked, so a negative dataIndex throws,
		// and a null _dataList throws NullReferenceException.
		if (_dataList.Length<=dataIndex) {
			return null;
		}
		return _dataList[dataIndex];

	}
}
