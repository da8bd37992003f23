using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class Hero_SkinInfo
{
	/// <summary>
	/// 스킨 인덱스
	/// </summary>
	public int										index;

	/// <summary>
	/// 스킨에 따른 공격력 보정치
	/// </summary>
	public int										attack;

	/// <summary>
	/// 스킨에 따른 hp 보정치
	/// </summary>
	public int										hp;

	/// <summary>
	/// 모델
	/// </summary>
	public string									model;

	/// <summary>
	/// 스킨 미리보기 이미지
	/// </summary>
	public string                                   model_image;

	/// <summary>
	/// 스킨 특수 스킬1
	/// </summary>
	public int                                      special_Skill1;

	/// <summary>
	/// 스킨 특수 스킬2
	/// </summary>
	public int                                      special_Skill2;
     
	/// <summary>
	/// 스킨 별 스킬
	/// </summary>
	public List<int> 								Active_Skill;

	/// <summary>
	/// 스킨 해당 치장
	/// </summary>
	public List<int>	                            Hero_Index_List;


	/// <summary>
	/// 해당 등급에 스킨 활성 스킬 획득
	/// </summary>
	public int GetActiveSkill( int curGrade)
	{
		int result = 0;

		// Grades are 1-based: grade 1 reads Active_Skill[0]; out of range or a null list gives 0.
		if(Active_Skill != null && (curGrade - 1) < Active_Skill.Count && (curGrade - 1) >= 0)
		{
			result = Active_Skill[curGrade - 1];
		}
		return result;
	}
}

public class GameData_Hero_Skin : GameData
{
	public Hero_SkinInfo[]										_dataList;
	
	public Hero_SkinInfo GetSkin(int id)
	{
		// IDs 0 or below give null; a null table or a null entry throws.
		if(id > 0)
		{
			for(int i = 0; i < _dataList.Length; ++i)
			{
				if(_dataList[i].index == id)
				{
					return _dataList[i];
				}
			}
		}
		
		return null;
	}

	public Hero_SkinInfo GetSkin_ByHeroIndex(int heroId)
	{
		Hero_SkinInfo ret = null;
		for(int i = 0; i < _dataList.Length; ++i)
		{
			// A skin with a null Hero_Index_List throws; the first skin listing the hero wins.
			if(_dataList[i].Hero_Index_List.Contains(heroId))
			{
				ret = _dataList[i];
				break;
			}
		}

		return ret;
	}

	public bool HasSkin(int heroId)
	{
		bool ret = false;
		for(int i = 0; i < _dataList.Length; ++i)
		{
			// The same scan as GetSkin_ByHeroIndex, so both agree on whether a hero has a skin.
			if(_dataList[i].Hero_Index_List.Contains(heroId))
			{
				ret = true;
				break;
			}
		}
		
		return ret;
	}
}
