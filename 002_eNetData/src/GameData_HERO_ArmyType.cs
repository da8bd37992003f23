using System;

using UnityEngine;

/// <summary>
/// 병사 종류 정보
/// </summary>
[Serializable]
public class HERO_ArmyTypeInfo
{
	/// <summary>
	/// 병사 종류 인덱스
	/// </summary>
	public int index;
	/// <summary>
	/// 병사 종류 이름
	/// </summary>
	public string name;
	/// <summary>
	/// 아이콘 이미지
	/// </summary>
	public string image_icon;
	/// <summary>
	/// 배경 이미지
	/// </summary>
	public string image_bg;
}

/// <summary>
/// 해당 게임 중 사용하는 설정값 모음
/// </summary>
public class GameData_HERO_ArmyType : GameData {

	/// <summary>
	/// 병사 종류에 따른 정보
	/// </summary>
	public HERO_ArmyTypeInfo[]    _dataList;
}
