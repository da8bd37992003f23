/*
 * Builds, once, a list of heroes flagged with a positive loading_view from the hero table and
 * hands out a random one, returning null when none qualify.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LoadingData : GameInfoEntity
{
	private bool _loaded = false;
	private List<HeroInfo> _heroList = new List<HeroInfo>();

	public void Reset()
	{
	}
	
	public void Load()
	{
		// The _loaded flag makes repeat calls no-ops, so the list never gets duplicates.
		if (_loaded)
			return;

		// 로딩정보 설정
		int size = DbManager.Instance._data_hero._dataList.Length;
		for (int i = 0; i < size; ++i)
		{
			HeroInfo info = DbManager.Instance._data_hero._dataList[i];
			if (info != null)
			{
				if (info.loading_view > 0)
				{
					_heroList.Add(info);
				}
			}
		}
		
		_loaded = true;
	}

	public HeroInfo GetRandomHero()
	{
		int size = _heroList.Count;
		// The upper bound is exclusive. On an empty list Range(0, 0) gives 0, which fails the
		// bound check, so null is returned.
		int index = UnityEngine.Random.Range(0, size);
		if (0 <= index && index < size)
		{
			return _heroList[index];
		}

		return null;
	}
}
