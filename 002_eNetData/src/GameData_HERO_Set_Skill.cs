using System;

using UnityEngine;
using eNetData;

/// <summary>
/// 세트스킬을 구성하는 영웅들과 해당 스킬에 대한 정보 , 타입, 대상 등을 갖고 있음
/// </summary>
[Serializable]
public class HERO_Set_SkillInfo
{
	/// <summary>
	/// 등록번호
	/// </summary>
	public int index;
	/// <summary>
	/// 영웅 정보 1
	/// </summary>
	public int hero_index1;
	/// <summary>
	/// 영웅 정보 2
	/// </summary>
	public int hero_index2;
	/// <summary>
	/// 영웅 정보 3
	/// </summary>
	public int hero_index3;
	/// <summary>
	/// 영웅 정보 4
	/// </summary>
	public int hero_index4;
	/// <summary>
	/// 영웅 정보 5
	/// </summary>
	public int hero_index5;

	/// <summary>
	/// 세트스킬로 부여할 스킬 정보
	/// </summary>
	public int skill_id;
	/// <summary>
	/// 세트스킬 발동 타입\n
	/// NONE,\n
	/// PASSIVE,\n
	/// ACTIVE,\n
	/// TOTAL
	/// </summary>
	public eSetSkillType type;
	/// <summary>
	/// 세트스킬 발동 대상\n
	/// NONE,\n
	/// ALLIANCE,	// 우리편\n
	/// ENEMY,		// 적군\n
	/// TOTAL
	/// </summary>
	public eSetSkillTarget target;
	/// <summary>
	/// 세트스킬의 이름 및 스킬의 타입 및 대상 
	/// </summary>
	public string  string_key;
	/// <summary>
	/// 설명
	/// </summary>
	public string discription_key;


}

/// <summary>
/// 해당 게임 중 사용하는 설정값 모음
/// </summary>
public class GameData_HERO_Set_Skill : GameData {

	/// <summary>
	/// 영웅 세트목록
	/// </summary>
	public HERO_Set_SkillInfo[]    _dataList;

	/// <summary>
	/// 등록번호로 데이터 정보 가져오기
	/// </summary>
	public HERO_Set_SkillInfo GetData(int setSkillIndex)
	{
		// Index 0 or below always gives null; the first row with a matching index field wins.
		if(_dataList!=null&&setSkillIndex>0)
		{
			for(int i=0; i<_dataList.Length; ++i)
			{
				HERO_Set_SkillInfo info=_dataList[i];
				
				if(info!=null&&info.index == setSkillIndex)
				{
					return info;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// data에서 index 번지수의 객체 클래스
	/// </summary>
	/// <returns>
	///	해당 클래스 
	///	</returns>
	/// <param name="index">Index.</param>
	public HERO_Set_SkillInfo GetDataAt(int index)
	{
		// Looks up by array position rather than the index field, and guards both bounds.
		if(_dataList != null && 0 <= index && index < _dataList.Length)
		{
			return _dataList[index];
		}
		return null;
	}
	
	/// <summary>
	/// 데이터 수를 int로 리턴
	/// </summary>
	public int GetDataCount()
	{
		if(_dataList != null)
		{
			return _dataList.Length;
		}
		return 0;
	}

}
