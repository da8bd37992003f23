using System;

using UnityEngine;
using eNetData;

/// <summary>
/// 영웅 회수를 위해서 필요한 인덱스 등의 정보 
/// </summary>
[Serializable]
public class HeropersuadeGroupInfo
{
	/// <summary>
	/// 등록번호
	/// </summary>
	public int index;
	/// <summary>
	/// group1~group3 group type을 변경 sequencial하에서 필요한 정보를 따와야한다.
	/// </summary>
	public int group;
	public int item_type;
	public int item_index;
	public int item_value;
	/// <summary>
	/// 회수 대상 영웅
	/// </summary>
	public int hero;
	
	public int back_grade;
	
	/// <summary>
	/// 영웅 설득 확률
	/// </summary>
	public int probability;
	
	/// <summary>
	/// 설득 실패 시 잃는 Cash 정보
	/// </summary>
	public int persuade_cashCost;
	
	public int persuade1_probability;
	
	public int persuade1_gold;
	
	public int persuade2_probability;
	
	public int persuade2_gold;
	
	public int persuade3_probability;
	
	public int persuade3_gold;
}

/// <summary>
/// 해당 게임 중 사용하는 설정값 모음
/// </summary>
public class GameData_HeropersuadeGroup : GameData {

	/// <summary>
	/// 영웅 회수를 위해서 필요한 인덱스 등의 정보 
	/// </summary>
	public HeropersuadeGroupInfo[]    _dataList;

	/// <summary>
	/// 등록번호로 데이터 얻어오기
	/// </summary>
	/// <returns>
	/// 해당 클래스 인스턴스 
	///	</returns>
	/// <param name="index">Index.</param>
	public HeropersuadeGroupInfo GetData(int index)
	{
		// Index 0 or below always gives null; the first row with a matching index wins.
		if(_dataList!=null&&index>0)
		{
			for(int i=0; i<_dataList.Length; ++i)
			{
				HeropersuadeGroupInfo info=_dataList[i];
				if(info!=null&&info.index == index)
				{
					return info;
				}
			}
		}
		return null;
	}
}
