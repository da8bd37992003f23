using System;
using System.Linq;
using UnityEngine;
using eNetData;

/// <summary>
/// 해당 영웅의 마법부여 레벨에 따른 속성 rate 값data의 정보\n
/// 마법부여 레벨에 따른 필요 골드 값\n
/// 개당 1~4의 아이템
/// </summary>
[Serializable]
public class HERO_EnchantInfo
{
	/// <summary>
	/// 영웅 등록번호
	/// </summary>
	public int index;
	/// <summary>
	/// 마법부여 레벨
	/// </summary>
	public int enchant;
	/// <summary>
	/// 필요 골드값
	/// </summary>
	public int require_gold;

	public int item_id1;
	public int item_value1;
	public int item_id2;
	public int item_value2;
	public int item_id3;
	public int item_value3;
	public int item_id4;
	public int item_value4;
}

/// <summary>
/// 해당 게임 중 사용하는 설정값 모음\n
///영웅 정보와 마법부여 레벨 별로 들어가는 속성의 변화율 정보
/// </summary>
public class GameData_HERO_Enchant : GameData {

	/// <summary>
	/// 영웅 부여 속성 변화율 정보
	/// </summary>
	public HERO_EnchantInfo[]    _dataList;
	/// <summary>
	/// 해당 영웅(index)와 마법부여 레벨(enchantStep)의 정보를 반환한다.
	/// </summary>
	/// <returns>
	///	해당 HERO_EnchantInfo, 없으면 null
	///	</returns>
	/// <param name="index">Index.</param>
	/// <param name="enchantStep">Enchant step.</param>
	public HERO_EnchantInfo GetData(int index, int enchantStep){
		// Hero index 0 or below is never looked up; both hero and enchant level must match, and
		// the first matching row wins.
		if (_dataList!=null&&index>0)
		{
			for(int i=0; i<_dataList.Length; ++i)
			{
				HERO_EnchantInfo info=_dataList[i];
				if(info!=null&&info.index == index&&info.enchant==enchantStep)
				{
					return info;
				}
			}
		}
		return null;
	}
	/// <summary>
	/// Gets the next data
	/// </summary>
	/// <returns>The next data.</returns>
	/// <param name="index">Index.</param>
	/// <param name="enchantStep">Enchant step.</param>
	public int GetNextData(int index, int enchantStep)
	{
		// Picks the smallest enchant level above enchantStep for this hero; for rows 0, 2, 5 and
		// enchantStep 2 the result is 5.
		HERO_EnchantInfo info =_dataList.Where(data => data.index == index).OrderBy(data => data.enchant).FirstOrDefault(X => X.enchant > enchantStep);

		// 0 means there is no higher enchant level for this hero, including when the hero has no
		// rows.
		if(info == null)
			return 0;

		return info.enchant;

	}
}
