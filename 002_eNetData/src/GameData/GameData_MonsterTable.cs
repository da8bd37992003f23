/// <summary>
/// Monster rows (MonsterInfo) looked up by index.
/// </summary>
public class GameData_MonsterTable : GameData
{
	public MonsterInfo[] _dataList;

	/// <summary>
	/// Linear scan; null when no row has the index.
	/// </summary>
	public MonsterInfo GetMonsterInfo(int index)
	{
		foreach (MonsterInfo info in _dataList)
		{
			if (info.Index == index)
			{
				return info;
			}
		}
		return null;
	}

	/// <summary>
	/// The monster's stats weighted as HeroSlot.BattleScore weights a hero's; 0 for an unknown index.
	/// </summary>
	public int GetFightingPower(int index)
	{
		MonsterInfo info = GetMonsterInfo(index);
		if (info == null)
		{
			return 0;
		}

		float star = 0.0f;
		star += info.STAT_HP / 35.0f;
		star += info.STAT_Physical_DMG / 10.0f;
		star += info.STAT_Physical_DEF / 3.0f;
		star += info.STAT_Magical_DMG / 10.0f;
		star += info.STAT_Magical_DEF / 3.0f;
		star += info.STAT_Critical / 0.75f;
		star += info.STAT_Avoid / 0.5f;
		return (int)star;
	}
}
