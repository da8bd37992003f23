/*
 * Defines a gamble table of groups, indexes and inclusive value ranges. The four subclasses add no
 * members and differ from it only by type name, sharing the same rows and _dataList.
 */
using System;
using UnityEngine;

[Serializable]
public class ContentsGambleInfo
{
	public int Group;
	public int Index;
	public int Value_Min;
	public int Value_Max;
}

public class GameData_ContentsGamble : GameData
{
	public ContentsGambleInfo[] _dataList;
}
public class GameData_ContentsGambleTable_A : GameData_ContentsGamble 
{
}
public class GameData_ContentsGambleTable_C : GameData_ContentsGamble 
{
}
public class GameData_ContentsGambleTable_D : GameData_ContentsGamble 
{
}
public class GameData_ContentsGambleTable_T : GameData_ContentsGamble 
{
}
