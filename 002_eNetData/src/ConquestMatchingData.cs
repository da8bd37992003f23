/*
 * Holds one conquest matchmaking result built from RES_CONQUEST_MATCH. Setup clears everything,
 * fills the target deck slot by slot from DeckList and HeroList, copies the guild buff and
 * training lists, loads a ban deck capped by grade, and sets the data flag last. Until that flag
 * is set, most getters return null, 0 or false. MatchingArea, EnemyTerritoryCount and
 * NpcGroupIndex return their stored values either way, and Clear does not reset them.
 */
using eNetData.Common;
using System.Collections.Generic;

public class ConquestMatchingData
{
	// 원래는 RES_CONQUEST_MATCH 임.
	// Setup성공 시에만 HasData를 True 로 셋팅.
	bool _hasData = false;

	bool	_availableRematching = false;
	string 	_matchingKey = null;
	string 	_targetName = null;
	int		_mapCount = 0;

	HeroDeck _targetDeck = new HeroDeck();

	int _enemyTerriCount;
	int _matchingArea;
	int _npcGroupIndex;		// NPC의 그룹.

	ConquestBanDeck _banDeck = new ConquestBanDeck();
	List<GuildBuff> _guildBuff;
	List<TrainingData> _training;


	public ConquestMatchingData()
	{
	}

	public string MatchingKey { get { return _hasData ? _matchingKey : null; } }
	public string TargetName { get { return _hasData ? _targetName : null; } }
	public int MapCount { get { return _hasData ? _mapCount : 0; } }
	public HeroDeck TargetDeck { get { return _hasData ? _targetDeck : null; } }
	public ConquestBanDeck BanDeck { get { return _hasData ? _banDeck : null; } }
	public List<GuildBuff> GuildBuff { get { return _hasData ? _guildBuff : null; } }
	public List<TrainingData> Training { get { return _hasData?_training : null; } }
	public bool AvailableRematching { get { return _hasData ? _availableRematching : false; } }
	public int MatchingArea { get { return _matchingArea; } }
	public int EnemyTerritoryCount { get { return _enemyTerriCount; } }
	public int NpcGroupIndex { get { return _npcGroupIndex; } }
	
	/// <summary>
	/// Also needs a non-empty key, so a match with an empty MatchID reports no data.
	/// </summary>
	public bool HasData()
	{
		return _hasData && HasMatchingKey();
	}

	public void Clear()
	{
		_hasData = false;
		_availableRematching = false;
		_matchingKey = null;
		_targetName = null;
		_mapCount = 0;
		_targetDeck.ClearDeck();
		_banDeck.Clear();
		_guildBuff = null;
		_training = null;
	}

	public bool HasMatchingKey()
	{
		return !string.IsNullOrEmpty(_matchingKey);
	}

	public void SetMatchingArea(int areaID) { _matchingArea = areaID; }

	/// <summary>
	/// Returns 0 for a null or empty slot, otherwise the slot's MaxHP.
	/// </summary>
	public int GetHp(HeroSlot hero)
	{
		return (hero != null && !hero.IsEmpty()) ? hero.MaxHP : 0;
	}

#region SERVER
	public void Setup( eNetData.Common.RES_CONQUEST_MATCH data )
	{
	    // Clearing first means a null response leaves the flag false.
	    Clear();
	    if (data == null)
	        return;
	
	    // heroes
		_npcGroupIndex = data.ConquestNpcGroupIndex;

		// For an NPC opponent, the response's Name is overwritten from the NPC table; this must
		// happen before Name is copied below.
		if ( 0 != data.ConquestNpcGroupIndex )
		{
			setNpcConquestData(data, data.ConquestNpcGroupIndex);
		}

		// Deck position i fills target slot i. A position is skipped when the slot or the entry is
		// null, when the hero index is not positive, or when HeroList has no such hero.
		if ( null != data.DeckList )
	    for (int i = 0; i < data.DeckList.Count; ++i)
	    {
	        HeroDeckData heroSlot = _targetDeck.GetSlot(i);
	        eNetData.Common.DeckHero heroingDeck = data.DeckList[i];
	
	        if (null == heroSlot || null == heroingDeck || heroingDeck.HeroIndex <= 0)
	            continue;

	        eNetData.Common.Hero heroInfo = util_FindHero(ref data.HeroList, heroingDeck.HeroIndex);
	        if (null == heroInfo)
	            continue;
	
	        heroSlot.Hero.Set(heroInfo);

			heroSlot.PosX = heroingDeck.PositionX;
			heroSlot.PosY = heroingDeck.PositionY;
	    }

		if ( null != data.GBuffList )
		{
			// Copied into new lists, so later changes to the response's lists do not reach this
			// object.
			_guildBuff = new List<GuildBuff>(data.GBuffList);
		}

		if ( null != data.TrainList )
		{
			_training = new List<TrainingData>(data.TrainList);
		}

		// The ban list is capped by the ban slot count for data.Grade.
		_banDeck.SetDeck(data.Grade, data.BlockList);
	    _matchingKey = data.MatchID;
	    _targetName = data.Name;
		_mapCount = data.MapCount;
		_availableRematching = data.RematchAllow;

		_hasData = true;

		_enemyTerriCount = data.MapCount;
	}


	/// <summary>
	/// Changes the response object itself, not this class's fields.
	/// </summary>
	private void setNpcConquestData(eNetData.Common.RES_CONQUEST_MATCH res, int conquestNpcGroupIndex)
	{
		Conquest_NPC_ListInfo npc_list = DbManager.Instance._data_Conquest_Npc_List.getData(conquestNpcGroupIndex);

		NSDebug.Assert(null != npc_list, string.Format("Conquest_NPC_ListInfo is null, conquestNpcGroupIndex {0}", conquestNpcGroupIndex));

		res.Name = StringUtil.GetString(npc_list.name);

	}

	public bool IsBanHero(int heroIndex)
	{
		return _banDeck.Contains(heroIndex);
	}

	/// <summary>
	/// Returns the first hero whose HeroIDX matches, or null for a null list, a non-positive idx or
	/// no match.
	/// </summary>
	private eNetData.Common.Hero util_FindHero(ref List<eNetData.Common.Hero> heroes, int idx)
	{
		if (null != heroes && 0 < idx)
		{
			for (int i = 0; i < heroes.Count; ++i)
			{
				eNetData.Common.Hero each = heroes[i];
				if (null != each && each.HeroIDX == idx)
					return each;
			}
		}
		return null;
	}
	#endregion
}
