using System;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;


// 개별 유닛의 Animation Clip 데이터
[System.Serializable]
public class UnitAnimClipInfo
{						
	public string name;														// 이름
	public int frameCount;													// 프레임 수
	public AnimationClip animClip;
	
	public UnitAnimClipInfo() {}

	/// <summary>
	/// Both keys must be present, or the dictionary lookup throws KeyNotFoundException; frameCount
	/// must also convert to an int.
	/// </summary>
	public void parse(Dictionary<string, object> dict)
	{
		name = dict["animClip"].ToString();
		frameCount = Convert.ToInt32(dict["frameCount"]);	
	}
}

// 유닛 애니메이션 정보
[System.Serializable]
public class UnitAnimInfo
{						
	public string unitName;												// 유닛 이름
	public UnitAnimClipInfo[] _animClipList;
}

/// 배속 처리를 위한 유닛 애니메이션 데이터 (Animation Speed)
public class UnitAnimData : GameData 
{
	public UnitAnimInfo[] _dataList;

	/// <summary>
	/// Linear search that returns the first entry whose unitName matches exactly, or null when none
	/// does.
	/// </summary>
	public UnitAnimInfo GetUnitAnimInfo(string unitName)
	{
		UnitAnimInfo unitAnimInfo = null;
		foreach( UnitAnimInfo animInfo in _dataList )
		{
			if ( animInfo.unitName == unitName )
			{
				unitAnimInfo = animInfo;
				break;
			}
		}
		return unitAnimInfo;
	}
}
