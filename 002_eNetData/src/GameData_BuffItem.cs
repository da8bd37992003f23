/*
 * Describes buff item rows (name, model prefab, buff skill, spawn phase) and finds one by name or
 * by array position. Every field carries a "no_csv" description attribute.
 */
using System;

[System.Serializable]
public class BuffItemInfo
{
	[System.ComponentModel.DescriptionAttribute("no_csv")]
	public string name;

	[System.ComponentModel.DescriptionAttribute("no_csv")]
	public string nameKor;

	[System.ComponentModel.DescriptionAttribute("no_csv")]
	public string test;

	[System.ComponentModel.DescriptionAttribute("no_csv")]
	public string modelPrefab;

	[System.ComponentModel.DescriptionAttribute("no_csv")]
	public int buffSkillId;

	[System.ComponentModel.DescriptionAttribute("no_csv")]
	public int spawn_phase;
}

public class GameData_BuffItem : GameData
{
	public BuffItemInfo[] _dataList;


	/// <summary>
	/// Exact, case-sensitive name match; returns the first match, or null.
	/// </summary>
	public BuffItemInfo GetBuffItem (string name)
	{
		BuffItemInfo data = null;

		foreach (BuffItemInfo item in _dataList) {
			if (item.name == name) {
				data = item;
				break;
			}
		}

		return data;
	}

	/// <summary>
	/// Returns null when the list is empty or index is at least Length.
	/// </summary>
	public BuffItemInfo GetBuffItem (int index)
	{
		BuffItemInfo data = null;

		if (_dataList.Length > 0) {
			if (index < _dataList.Length)
				data = _dataList [index];
		}

		return data;
	}
}
