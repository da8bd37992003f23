using System;
using System.Collections.Generic;

[Serializable]
public class FieldTableInfo
{
	public int FieldType;					// NetData.Table.Enum.FieldTable.FieldType;
	public int Index;							// Index
	public string Name;						// 맵 이름
	public string BackImage;				// 배경이미지
	public int NextField;						// 다른 존재 지역명으로 이동할 때 지역번호
	public int PrevField;						// 다른 존재 지역명으로 이동할 때 지역번호
	public List<int> DungeonIndex;		// 던전 번호
	public string Info;						// 설명 문구
    public int IsOutput;						// 테스트 맵 구분
}

public class GameData_FieldTable : GameData
{
	public FieldTableInfo[] _dataList;

	public FieldTableInfo GetFieldInfo(int Index)
	{
		FieldTableInfo fieldTableInfo = null;
		foreach(FieldTableInfo findFieldInfo in _dataList)
		{
			if(findFieldInfo.Index == Index)
			{
				fieldTableInfo = findFieldInfo;
				break;
			}
		}
		return fieldTableInfo;
	}

	/// <summary>
	/// Returns -1 when the field is missing or the dungeon is first (index 0) or absent (IndexOf
	/// gives -1).
	/// </summary>
	public int getPrevDungeonIndex(int fieldIndex, int dungeonIndex)
	{
		FieldTableInfo data = GetFieldInfo(fieldIndex);
		if (data == null)
		{
			return -1;
		}

		int idx = data.DungeonIndex.IndexOf(dungeonIndex);
		if(0 >= idx)
		{
			return -1;
		}

		return data.DungeonIndex[idx - 1];
	}
}
