/*
 * Finds a guild emblem row by its Index field.
 */
using System;

[Serializable]
public class EmblemInfo
{
	public int Index;
    public string Emblem_Icon;
}

public class GameData_GuildEmblem : GameData
{
	public EmblemInfo[] _dataList;

	public EmblemInfo GetEmblemInfo(int index)
	{
		EmblemInfo guildEmblemInfo = null;
		// The loop keeps going after a match, so when Index values repeat the last one wins. No
		// match gives null.
		foreach (EmblemInfo findEmblemInfo in _dataList)
		{
			if (findEmblemInfo.Index == index)
			{
				guildEmblemInfo = findEmblemInfo;
			}
		}

		return guildEmblemInfo;
	}
}
