using System;
using System.Collections.Generic;

using UnityEngine;
using eNetData;

[Serializable]
public class Hero_ExpInfo
{
	/// <summary>
	/// 최대 레벨
	/// </summary>
	public const int		MAX_LEVEL = 100;

	/// <summary>
	/// 이 데이터는 .euphoria_charExpTable.xml의 name attribute 값을 자동으로 임시 저장, 게임 작동에는 문제 없음. 값의 형태 : MER, EPC, ..., DOWN
	/// </summary>
	public string	_name = string.Empty;

	/// <summary>
	/// Lv.1 ~ Lv.100
	/// </summary>
	public int[]	_exp = new int[MAX_LEVEL];

	public int GetExp(int level)
	{
		// Levels are 1-based: level 1 reads _exp[0], and levels outside 1 to 100 give 0.
		int	idx = level - 1;
		if(0 <= idx && idx < _exp.Length)
		{
			return _exp[idx];
		}
		return 0;
	}

	/// <summary>
	/// 리스트 급으로 한방에 가져오기
	/// </summary>
	/// <returns>The exp list.</returns>
	public int[] GetExpList()
	{
		// Returns the internal array itself, so changes made by the caller alter the table.
		return _exp;
	}
	public Hero_ExpInfo Parse(Dictionary<string, object> dic)
	{
		if(dic != null)
		{
			// Names are stored lowercased so that GetData can match keys without regard to case.
			_name = dic["Name"].ToString().ToLower();
			for(int i = 0; i < _exp.Length; ++i)
			{
				// Columns Lv1 to Lv100 must all exist, or the indexer throws KeyNotFoundException.
				_exp[i] = Convert.ToInt32(dic[string.Format("Lv{0}", i + 1)]);
			}
		}
		return this;
	}
}


/// <summary>
/// 해당 게임 중 사용하는 설정값 모음, 각 영혼석의 종류에 따라 레벨 up에 필요한 exp의 양에 변화를 줌
/// </summary>
public class GameData_Hero_StatTable : GameData {


	/// <summary>
	/// 영혼석action에 의해 업데이트되는 영웅의 상태를 gameData로부터 불러옴
	/// </summary>
	public Hero_ExpInfo[]		_dataList;

	/// <summary>
	/// 키값 불러오기
	/// </summary>
	/// <returns>
	///	 목록 중 key값이 일치하는 id
	///	</returns>
	/// <param name="key">Key.</param>
	public Hero_ExpInfo GetData(string key)
	{
		if(_dataList != null && !string.IsNullOrEmpty(key))
		{
			// The key is lowercased to match the lowercased _name stored by Parse.
			string	lowKey = key.ToLower();
			for(int i = 0; i < _dataList.Length; ++i)
			{
				Hero_ExpInfo	data = _dataList[i];
				if(lowKey.Equals(data._name))
				{
					return data;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// key값과 레벨로 exp값 얻기
	/// </summary>
	/// <returns>The exp.</returns>
	/// <param name="key">Key.</param>
	/// <param name="level">Level.</param>
	public int GetExp(string key, int level)
	{
		Hero_ExpInfo	data = GetData(key);
		if(data != null)
		{
			return data.GetExp(level);
		}
		// An unknown key or a level out of range reads as 0 exp.
		return 0;
	}

	/// <summary>
	/// key로 리스트 급으로 한방에 가져오기
	/// </summary>
	/// <returns>The exp list.</returns>
	public int[] GetExpList(string key)
	{
		Hero_ExpInfo data=GetData(key);
		if(data!=null)
		{
			return data.GetExpList();
		}
		return null;
	}
}
