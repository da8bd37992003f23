using System.Collections.Generic;

/// <summary>
/// Side of a battle: the enemy side's NPC list is wave 1 of a dungeon.
/// </summary>
public static class gPOINT
{
	public const int ENEMY = 1;
}

/// <summary>
/// One dungeon of an adventure field: its table row and the field it belongs to.
/// </summary>
public class AdventureAreaData
{
	private DungeonTableInfo _areaInfo;
	private FieldTableInfo _parentFieldInfo;

	public AdventureAreaData(DungeonTableInfo areaInfo, FieldTableInfo parentFieldInfo)
	{
		_areaInfo = areaInfo;
		_parentFieldInfo = parentFieldInfo;
	}

	public DungeonTableInfo AreaInfo { get { return _areaInfo; } }
	public FieldTableInfo ParantFieldInfo { get { return _parentFieldInfo; } }

	public bool IsEmpty()
	{
		return _areaInfo == null;
	}

	/// <summary>
	/// Monster ids of wave 1 to 3 (Hero_ID1..3); any other wave has none.
	/// </summary>
	private List<int> GetNpcIDs(int wave)
	{
		if (_areaInfo == null)
		{
			return null;
		}
		switch (wave)
		{
		case 1: return _areaInfo.Hero_ID1;
		case 2: return _areaInfo.Hero_ID2;
		case 3: return _areaInfo.Hero_ID3;
		}
		return null;
	}

	/// <summary>
	/// The index-th monster of a wave, or null past its end or when the monster table lacks it.
	/// </summary>
	public MonsterInfo GetNpc(int wave, int index)
	{
		List<int> ids = GetNpcIDs(wave);
		if (ids == null || index < 0 || index >= ids.Count || DbManager.Instance._data_MonsterTable == null)
		{
			return null;
		}
		return DbManager.Instance._data_MonsterTable.GetMonsterInfo(ids[index]);
	}

	public List<MonsterInfo> GetNpcList(int wave)
	{
		List<int> ids = GetNpcIDs(wave);
		if (ids == null)
		{
			return null;
		}
		List<MonsterInfo> list = new List<MonsterInfo>();
		for (int i = 0; i < ids.Count; ++i)
		{
			list.Add(GetNpc(wave, i));
		}
		return list;
	}
}

/// <summary>
/// One adventure field with its dungeons, in the order of the field's DungeonIndex list.
/// </summary>
public class AdventureFieldData
{
	private FieldTableInfo _fieldInfo;
	private List<AdventureAreaData> _areaList = new List<AdventureAreaData>();

	public FieldTableInfo FieldInfo { get { return _fieldInfo; } }
	public List<AdventureAreaData> AreaList { get { return _areaList; } }

	/// <summary>
	/// Dungeon ids missing from the dungeon table are left out.
	/// </summary>
	public void Setup(FieldTableInfo fieldInfo)
	{
		_fieldInfo = fieldInfo;
		_areaList.Clear();
		if (fieldInfo == null || fieldInfo.DungeonIndex == null)
		{
			return;
		}
		foreach (int dungeonIndex in fieldInfo.DungeonIndex)
		{
			DungeonTableInfo dungeonInfo = DbManager.Instance._data_DungeonTable.GetDungeonInfo(dungeonIndex);
			if (dungeonInfo != null)
			{
				_areaList.Add(new AdventureAreaData(dungeonInfo, fieldInfo));
			}
		}
	}
}
