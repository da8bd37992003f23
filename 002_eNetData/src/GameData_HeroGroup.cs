using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 영웅 그룹 정보
/// </summary>
[Serializable]
public class HeroGroupInfo
{
	/// <summary>
	/// 영웅 그룹의 구별 번호
	/// </summary>
	public int herogroup_id;

	/// <summary>
	/// 영웅 그룹에 소속된 영웅 목록
	/// </summary>
	public List<int> heroGroup;    

	/// <summary>
	/// 영웅그룹의 이름
	/// </summary>
	public string                herogoup_name;

	public void Parse(Dictionary<string, object> dic)
	{
		// 딕셔너리에서 모두 추출해 옵니다.
		// 문자열 형태일 수 있으니 ToString을 습관화 하는게 좋다.
		herogroup_id    = Convert.ToInt32(dic["HeroGroup_ID"]); // string 형태로 넘어오는것을 int로 변환
		// A missing key throws KeyNotFoundException.
		herogoup_name   = dic["HeroGoup_Name"].ToString();

		heroGroup = new List<int>();
		string heroGroup_formula;

		int heroID = 0;

		//최대값을 지정함으로 너무 느리면 반복문을 줄여야함
		for(int i=0;i<100;i++)
		{

			// Columns Hero1 to Hero100 must all exist in the row, or the indexer throws
			// KeyNotFoundException.
			heroGroup_formula = string.Format("Hero{0}",i+1);

			// Convert.ToInt32 gives 0 for a null value, and that slot is then skipped by the check
			// below.
			heroID = Convert.ToInt32(dic[heroGroup_formula]);

			// Only positive IDs are kept, so empty slots in the middle drop out and later IDs move
			// up in the list.
			if(heroID>0)
			heroGroup.Add(heroID);
		}
	}
}

/// <summary>
/// 영웅 그룹 정보 관리
/// </summary>
public class GameData_HeroGroup : GameData {
	
	#region public variables

	/// <summary>
	/// 영웅 그룹 정보
	/// </summary>
	public HeroGroupInfo[]    _dataList;

	#endregion public variables

	#region Public Functions

	/// <summary>
	/// 영웅 그룹 찾기
	/// </summary>
	public HeroGroupInfo FindGroup(int id)
	{
		if (id>0)
		{
			// Throws if _dataList is null; the first group with a matching id wins.
			for(int i=0; i<_dataList.Length; ++i)
			{
				if(_dataList[i].herogroup_id == id)
				{
					return	_dataList[i];
				}
			}
		}
		return null;
	}
	#endregion Public Functions

}
