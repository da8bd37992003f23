/*
 * Maps a user class to a ban slot count, and a ban slot count back to a class.
 */
using System;

[Serializable]
public class ConquestVenInfo
{
	public int count;
	public int limit_class;
}

public class GameData_ConquestVen : GameData
{
	public ConquestVenInfo[] _dataList;

	public int GetBanSlotCount(int userClass)
	{
		if(0 < userClass && _dataList != null && _dataList.Length > 0)
		{
			// Scans from the last row backward and returns the count of the first row whose
			// limit_class is at least userClass. A class below 1 or an empty table gives 0.
			for (int cnt = _dataList.Length - 1; cnt >= 0; cnt--)
			{
				ConquestVenInfo data = _dataList[cnt];
				if(data != null && userClass <= data.limit_class)
				{
					return data.count;
				}
			}
		}

		return 0;
	}

	/// <summary>
	/// 밴슬롯 수에 해당하는 유저 계급을 반환한다.
	/// </summary>
	public int GetRequiredUserClass(int banSlotCount)
	{
		if(banSlotCount > 0 && _dataList != null && _dataList.Length > 0)
		{
			// Returns the limit_class of the first row whose count equals banSlotCount exactly, or
			// 0 when none does.
			for(int cnt = 0; cnt < _dataList.Length; ++cnt)
			{
				ConquestVenInfo data = _dataList[cnt];
				if(data != null && banSlotCount == data.count)
				{
					return data.limit_class;
				}
			}
		}

		return 0;
	}
}
