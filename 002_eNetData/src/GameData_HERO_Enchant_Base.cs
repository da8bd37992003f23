using System;

using System.Linq;
using UnityEngine;
using eNetData;

/// <summary>
/// 마법부여 레벨 당 스킬 증가가능 최대치
/// </summary>
[Serializable]
public class HERO_Enchant_BaseInfo
{
	/// <summary>
	/// 마법부여 레벨
	/// </summary>
	public int enchant;
	/// <summary>
	/// 마법부여 레벨에 따른 스킬 최대 레벨
	/// </summary>
	public int limit_skillLevelUp;
	public string enchant_up_description;


}

/// <summary>
/// 해당 게임 중 사용하는 설정값 모음
/// </summary>
public class GameData_HERO_Enchant_Base : GameData {

	/// <summary>
	///마법부여 레벨에 따른 스킬 상승 가능치
	/// </summary>
	public HERO_Enchant_BaseInfo[]    _dataList;

	/// <summary>
	/// 마법 부여 레벨로 데이타 접근
	/// </summary>
	public HERO_Enchant_BaseInfo GetData(int enchantLevel)
	{
		if(_dataList!=null)
		{
			for(int i=0; i<_dataList.Length; ++i)
			{
				HERO_Enchant_BaseInfo info=_dataList[i];
				// First row with a matching enchant level wins; a missing level gives null.
				if(info!=null&&info.enchant == enchantLevel)
				{
					return info;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// 마법부여 레벨로 LimitSkillLevel접근
	/// </summary>
	/// <returns>The limit skill level.</returns>
	/// <param name="enchantLevel">Enchant.</param>
	public int  GetLimitSkillLevel(int enchantLevel)
	{
		HERO_Enchant_BaseInfo info = GetData(enchantLevel);

		// An unknown enchant level reads as a skill level limit of 0.
		return info == null ? 0:info.limit_skillLevelUp;

	}
	public int GetMaxLimitSkillLevel()
	{
		// Throws InvalidOperationException when the table is empty.
		return _dataList.Max(X =>X.limit_skillLevelUp);
	}

	/// <summary>
	/// SkillLevel로 EnchantLevel 접근
	/// </summary>
	/// <returns>The enchant level enable next skill level up.</returns>
	/// <param name="skillLevel">Skill level.</param>
	public int GetEnchantLevelEnableNextSkillLevelUp(int skillLevel)
	{
		// Finds the lowest enchant level whose limit exceeds skillLevel; with limits 0→5, 1→10 and
		// skillLevel 5 the result is 1.
		HERO_Enchant_BaseInfo info =_dataList.OrderBy(data=>data.enchant).FirstOrDefault(X=> X.limit_skillLevelUp > skillLevel);
		// 0 is returned both when no level raises the limit and when enchant 0 does, so callers
		// cannot tell these apart.
		return info == null ? 0 : info.enchant;
	}

}
