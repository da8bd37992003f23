/// <summary>
/// Holds hero deck layouts at several levels of nesting. HeroDeckData pairs a HeroSlot with a grid
/// position, and HeroDeck holds five of them. InventoryDeckData stores only a hero id and a
/// position, and InventoryDeck holds five of those. InventoryDeckGroup keeps a growable list of
/// InventoryDecks, and InventoryDeckList keeps one group per deck type. Setup clears everything,
/// then sends each server deck to a group, which splits its flat hero list into decks of five.
/// Index-based getters return null or -1 when out of range, and setters ignore bad indexes.
/// </summary>
[System.Serializable]
public class HeroDeckData
{
	private int	_posX = 0;
	private int	_posY = 0;

	/// <summary>
	/// Created once and never replaced, since Hero has no setter; Clear and Copy change it in
	/// place, so a reference taken from Hero stays tied to this slot.
	/// </summary>
	HeroSlot _hero = new HeroSlot();

	public HeroDeckData(){}

	public int PosX
	{
		get { return _posX;}
		set	{ _posX = value;}
	}

	public int PosY
	{
		get { return _posY;}
		set { _posY = value;	}
	}

	public HeroSlot Hero { get { return _hero;}	}
	
	public int BattleScore
	{
		// An empty slot counts as 0, so deck totals in GetUnitScore ignore whatever score an empty
		// HeroSlot would report.
		get { return (IsEmpty() ? 0 : _hero.BattleScore); }
	}

	public void Clear()
	{
		_hero.Clear();

		_posX = 0;
		_posY = 0;
	}

	public bool IsEmpty()
	{
		return _hero.IsEmpty();
	}

	public void Copy(HeroDeckData from)
	{
		// A null source leaves the slot unchanged; otherwise the hero contents go into this slot's
		// own HeroSlot rather than taking the source's instance.
		if(from == null)
			return;
		
		_hero.Copy(from.Hero);
		_posX = from.PosX;
		_posY = from.PosY;
	}
}

[System.Serializable]
public class HeroDeck
{
	/// <summary>
	/// The five entries are filled in the constructor, so loops over _data read them without null
	/// checks.
	/// </summary>
	HeroDeckData[] _data = new HeroDeckData[5];

	public HeroDeck()
	{
		for(int k=0; k<_data.Length; k++)
		{
			_data[k] = new HeroDeckData();
		}		
	}

	public int SlotCount { get { return _data.Length; } }

	public static void Copy(HeroDeck from, HeroDeck to)
	{
		// Copies slot by slot for from's count; a null on either side skips the whole copy.
		if (from == null || to == null)
			return;

		for (int i = 0; i < from.SlotCount; ++i)
		{
			HeroDeckData heroData = from.GetSlot(i);
			HeroDeckData destData = to.GetSlot(i);
			if (heroData != null && destData != null)
				destData.Copy(heroData);
		}
	}

	/// <summary>
	/// Builds a new deck from the guild battle enemy lists in GameInfo. Enemy hero k is paired with
	/// entry k of the enemy deck list for its position. Heroes past the fifth are dropped because
	/// SetSlot and SetPosition ignore out-of-range indexes.
	/// </summary>
	public static HeroDeck DeckHeroConvert()
	{
		HeroDeck deck = new HeroDeck();

		for(int k=0; k< GameInfo.Instance.GuildBattle.GuildBattleStartData.getEnemyHeroList.Count; k++)
		{
			deck.SetSlot(k, GameInfo.Instance.GuildBattle.GuildBattleStartData.getEnemyHeroList[k]);
			deck.SetPosition(k, GameInfo.Instance.GuildBattle.GuildBattleStartData.getEnemyDeckList[k].PositionX, GameInfo.Instance.GuildBattle.GuildBattleStartData.getEnemyDeckList[k].PositionY);
		}
		return deck;
	}

	public bool IsEmpty()
	{
		for (int i = 0; i < SlotCount; ++i)
		{
			if (!_data[i].IsEmpty())
			{
				return false;
			}
		}

		return true;
	}

	public void ClearDeck()
	{
		int len = _data.Length;
		for (int i = 0; i < len; ++i)
		{
			_data[i].Clear();
		}
	}

	public void Clear(int index)
	{
		HeroDeckData slot = GetSlot(index);
		if (slot != null)
			slot.Clear();
	}

	/// <summary>
	/// Every index-taking method goes through this bounds check, so an index such as -1 or 5 gives
	/// null and the caller does nothing.
	/// </summary>
	public HeroDeckData GetSlot(int index)
	{
		if (0 <= index && index < _data.Length)
			return _data[index];

		return null;
	}

	/// <summary>
	/// The HeroSlot and Hero overloads replace only the hero and keep the slot's current position;
	/// the four-argument overload also sets the position.
	/// </summary>
	public void SetSlot(int index, eNetData.Common.Hero from)
	{
		HeroDeckData slot = GetSlot(index);
		if (slot != null)
			slot.Hero.Set(from);
	}

	public void SetSlot(int index, HeroSlot from)
	{
		HeroDeckData slot = GetSlot(index);
		if (slot != null)
			slot.Hero.Copy(from);
	}

	public void SetSlot(int index, HeroSlot from, int posX, int posY)
	{
		HeroDeckData slot = GetSlot(index);
		if (slot != null)
		{
			slot.Hero.Copy(from);
			slot.PosX = posX;
			slot.PosY = posY;
		}
	}

	public void SetPosition(int index, int posX, int posY)
	{
		HeroDeckData slot = GetSlot(index);
		if (slot != null)
		{
			slot.PosX = posX;
			slot.PosY = posY;
		}
	}

	/// <summary>
	/// Gives the lowest empty index, or -1 when all five slots hold heroes.
	/// </summary>
	public int GetEmptySlot()
	{
		int len = _data.Length;
		for (int i = 0; i < len; ++i)
		{
			if (_data[i].IsEmpty())
			{
				return i;
			}
		}

		return -1;
	}

	public bool HasHero(int heroID)
	{
		// Ids of zero or below never match, so an empty slot is never reported as holding a hero.
		if (heroID > 0)
		{
			int len = _data.Length;
			HeroDeckData temp;
			for (int i = 0; i < len; ++i)
			{
				temp = _data[i];
				if (temp != null && !temp.IsEmpty() && temp.Hero.HeroID == heroID)
				{
					return true;
				}
			}
		}

		return false;
	}

	public HeroSlot GetHero(int index)
	{
		HeroDeckData slot = GetSlot(index);
		// Returns the live HeroSlot, so changes made through it change the deck.
		if (slot != null)
			return slot.Hero;

		return null;
	}

	public HeroDeckData this[int index]
	{
		get { return GetSlot(index); }
	}

	/// <summary>
	/// 덱 전투력
	/// </summary>
	public int GetUnitScore()
	{
		// Sums BattleScore over all five slots, with empty slots adding 0.
		int score = 0;
		for (int i = 0; i < _data.Length; ++i)
		{
			score += _data[i].BattleScore;
		}
		return score;

	}
}

[System.Serializable]
public class InventoryDeckData
{
	/// <summary>
	/// A hero id of zero or below marks the slot empty; the position fields are kept separately so
	/// they can outlive the hero.
	/// </summary>
	private int _heroID = 0;
	private int _posX = 0;
	private int _posY = 0;

	public InventoryDeckData() { }

	public int HeroID
	{
		get { return _heroID; }
		set { _heroID = value; }
	}

	public int PosX
	{
		get { return _posX; }
		set { _posX = value; }
	}

	public int PosY
	{
		get { return _posY; }
		set { _posY = value; }
	}

	public void Clear()
	{
		_heroID = 0;
		_posX = 0;
		_posY = 0;
	}

	/// <summary>
	/// Resets only the id, leaving PosX and PosY for a later two-argument SetSlot, which sets just
	/// the id.
	/// </summary>
	public void ClearHero()
	{
		_heroID = 0;
	}

	public bool IsEmpty()
	{
		return (_heroID <= 0);
	}

	public bool IsEqual(InventoryDeckData from)
	{
		// Compares hero ids only; IsPerfectlyEqual below also requires matching positions. Both
		// treat a null argument as unequal.
		return from != null ? _heroID == from.HeroID : false;
	}

	public bool IsPerfectlyEqual(InventoryDeckData from)
	{
		return (from != null ? (_heroID == from.HeroID && _posX == from.PosX && _posY == from.PosY) : false);
	}

	public void Copy(InventoryDeckData from)
	{
		if (from == null)
			return;

		_heroID = from.HeroID;
		_posX = from.PosX;
		_posY = from.PosY;
	}

    /// <summary>
    /// Mirrors X across five columns: 0 and 4 swap, 1 and 3 swap, and 2 stays 2. A value outside
    /// 0–4 gives 0.
    /// </summary>
    public int GetReversePosX()
    {
        int returnvalue = 0;
        switch (PosX)
        {
            case 0: returnvalue = 4; break;
            case 1: returnvalue = 3; break;
            case 2: returnvalue = 2; break;
            case 3: returnvalue = 1; break;
            case 4: returnvalue = 0; break;
        }
        return returnvalue;
    }
    

    /// <summary>
    /// Mirrors Y across three rows: 0 and 2 swap and 1 stays. A value outside 0–2 gives 0.
    /// </summary>
    public int GetReversePosY()
    {
        int returnvalue = 0;
        switch (PosY)
        {
            case 0: returnvalue = 2; break;
            case 1: returnvalue = 1; break;
            case 2: returnvalue = 0; break;
        }
        return returnvalue;
    }
}

[System.Serializable]
public class InventoryDeck
{
	private InventoryDeckData[]	_data = new InventoryDeckData[5];

	public InventoryDeck()
	{
		for(int k=0; k<_data.Length; k++)
			_data[k] = new InventoryDeckData();
	}

	public int Count { get { return _data.Length; } }

	public void Clear()
	{
		int len = _data.Length;
		for(int i=0; i<len; ++i)
		{
			_data[i].Clear();
		}
	}

	public bool IsEmpty()
	{
		int len = _data.Length;
		for(int i=0; i<len; ++i)
		{
			if( !_data[i].IsEmpty() )
			{
				return false;
			}
		}

		return true;
	}

	public bool IsEqual(InventoryDeck other)
	{
		if(other == null)
			return false;

		int len = _data.Length;
		for(int i=0; i<len; ++i)
		{
			// The other deck also has five slots, so GetSlot(i) returns a real slot for each i
			// here.
			if( !_data[i].IsEqual(other.GetSlot(i)) )
			{
				return false;
			}
		}

		return true;
	}

	public bool IsPerfectlyEqual(InventoryDeck other)
	{
		if(other == null)
			return false;

		int len = _data.Length;
		for(int i=0; i<len; ++i)
		{
			if( !_data[i].IsPerfectlyEqual(other.GetSlot(i)) )
			{
				return false;
			}
		}

		return true;
	}

	public bool HasHero(int heroID)
	{
		if (heroID > 0)
		{
			int len = _data.Length;
			for (int i = 0; i < len; i++)
			{
				// Empty slots hold ids of zero or below, and the heroID > 0 guard means they
				// cannot match.
				if (_data[i].HeroID == heroID)
				{
					return true;
				}
			}
		}

		return false;
	}

	public HeroSlot GetInvenHero(int index)
	{
		InventoryDeckData slot = GetSlot(index);
		// Looks up the slot's id in GameInfo's hero inventory; an empty or out-of-range slot gives
		// null without a lookup.
		if(slot != null && !slot.IsEmpty())
			return GameInfo.Instance.HeroInven.GetHero(slot.HeroID);

		return null;
	}

	public InventoryDeckData GetSlot(int index)
	{
		if( 0 <= index && index < _data.Length )
		{
			return _data[index];
		}

		return null;
	}
	
	/// <summary>
	/// Takes the hero id before the index, unlike HeroDeck.SetSlot, and keeps the slot's position.
	/// </summary>
	public void SetSlot(int heroID, int index)
	{
		InventoryDeckData slot = GetSlot(index);
		if(slot != null)
			slot.HeroID = heroID;
	}
	
	public void SetSlot(int heroID, int index, int posX, int posY)
	{
		InventoryDeckData slot = GetSlot(index);
		if(slot != null)
		{
			slot.HeroID = heroID;
			slot.PosX = posX;
			slot.PosY = posY;
		}
	}

	public int FindSlot(int heroID)
	{
		if (heroID > 0)
		{
			int len = _data.Length;
			for (int i = 0; i < len; ++i)
			{
				InventoryDeckData temp = _data[i];
				if (!temp.IsEmpty() && temp.HeroID == heroID)
				{
					return i;
				}
			}
		}

		return -1;
	}

	public void ClearSlot(int index)
	{
		InventoryDeckData slot = GetSlot(index);
		if (slot != null)
			slot.Clear();
	}

	public void ClearHero(int index)
	{
		InventoryDeckData slot = GetSlot(index);
		if (slot != null)
			slot.ClearHero();
	}

	public int GetEmptySlot()
	{
		int len = _data.Length;
		for(int i=0; i<len; ++i)
		{
			if( _data[i].IsEmpty() )
			{
				return i;
			}
		}

		return -1;
	}

	public void Copy(InventoryDeck from)
	{
		if(from == null)
			return;

		int len = _data.Length;
		for(int i=0; i<len; ++i)
		{
			// Copies values into this deck's existing slot objects, so slots obtained earlier
			// through GetSlot stay valid and do not alias from's slots.
			_data[i].Copy( from.GetSlot(i) );
		}
	}
}

[System.Serializable]
public class InventoryDeckGroup
{
	private System.Collections.Generic.List<InventoryDeck> _deckList = new System.Collections.Generic.List<InventoryDeck>();

	/// <summary>
	/// A deckCount of zero or below gives an empty group, whose GetDeck returns null until AddDeck
	/// is called.
	/// </summary>
	public InventoryDeckGroup(int deckCount = 1)
	{
		if(0 < deckCount)
		{
			for(int i=0; i<deckCount; i++)
			{
				_deckList.Add( new InventoryDeck() );
			}
		}
	}

	public void Clear()
	{
		// Empties each deck but keeps it in the list, so Clear never reduces the number of decks.
		int count = _deckList.Count;
		for(int i=0; i<count; i++)
		{
			InventoryDeck temp = _deckList[i];
			if(temp != null)
				temp.Clear();
		}
	}

	public InventoryDeck GetDeck(int index = 0)
	{
		if(0 <= index && index < _deckList.Count)
		{
			return _deckList[index];
		}

		return null;
	}

	public InventoryDeck AddDeck()
	{
		InventoryDeck deck = new InventoryDeck();
		_deckList.Add(deck);

		return deck;
	}

	public bool HasHero(int heroID)
	{
		if (heroID > 0)
		{					
			int count = _deckList.Count;
			for (int i = 0; i < count; i++)
			{
				InventoryDeck inven = _deckList[i];
				if (inven != null && inven.HasHero(heroID))
				{
					return true;
				}
			}
		}

		return false;
	}

	public void SetDeck(System.Collections.Generic.List<eNetData.Common.DeckHero> heroes)
	{
		Clear();

		if(heroes == null || heroes.Count <= 0)
			return;

		for(int i = 0; i < heroes.Count; i++)
		{
			eNetData.Common.DeckHero deckHeroData = heroes[i];
			if(deckHeroData == null)
				continue;

			// The server list is flat, with five heroes per deck; for example, i = 7 gives deckID
			// 1 and slotID 2, the third slot of the second deck.
			int deckID = (i / 5);
			int slotID = (i % 5);

			InventoryDeck deck = GetDeck(deckID);
			// If the group has no deck at deckID, a new deck is appended and filled instead.
			if(deck == null)
				deck = AddDeck();

			if(deck != null)
			{
				// The server's HeroIndex is stored as the slot's hero id.
				deck.SetSlot(deckHeroData.HeroIndex, slotID, deckHeroData.PositionX, deckHeroData.PositionY);
			}
		}
	}
}

[System.Serializable]
public class InventoryDeckList : GameInfoEntity
{
	/// <summary>
	/// Each array index, 0 to 7, is cast to eHeroDeckType to choose the group size: Colosseum gets
	/// two decks and every other type gets one.
	/// </summary>
	private InventoryDeckGroup[] _decks = new InventoryDeckGroup[8];

	public InventoryDeckList()
	{
		for(int i=0; i<_decks.Length; ++i)
		{
			eHeroDeckType type = (eHeroDeckType)i;
			switch(type)
			{
			case eHeroDeckType.Colosseum:		_decks[i] = new InventoryDeckGroup(2);			break;
			default:							_decks[i] = new InventoryDeckGroup(1);			break;
			}
		}		
	}

	public void Initialize(HeroInventory inven)
	{
		Clear();
	}

	public void Reset()
	{
		int len = _decks.Length;
		for (int i = 0; i < len; ++i)
		{
			if (_decks[i] != null)
				_decks[i].Clear();
		}
	}

	public void Clear()
	{
		int len = _decks.Length;
		for(int i=0; i<len; ++i)
		{
			_decks[i].Clear();
		}
	}

	public void Setup(eNetData.Common.HeroData data)
	{
		// Clearing first means deck types absent from the server data end up empty rather than
		// keeping stale heroes.
		Clear();

		if(data == null || data.ListDeck == null)
			return;

		for(int i=0; i<data.ListDeck.Count; ++i)
		{			
			eNetData.Common.Deck serverDeck = data.ListDeck[i];
			if(serverDeck == null || serverDeck.ListHero == null)
				continue;

			// ContentsNo is used as the deck type index, and values outside 0–7 give null, so
			// those decks are skipped.
			InventoryDeckGroup group = GetDeckGroup(serverDeck.ContentsNo);
			if(group != null)
			{
				group.SetDeck(serverDeck.ListHero);				
			}
		}
	}

	public InventoryDeckGroup GetDeckGroup(int deckTypeIndex)
	{
		if(0 <= deckTypeIndex && deckTypeIndex < _decks.Length)
		{
			return _decks[deckTypeIndex];
		}

		return null;
	}

	public InventoryDeckGroup GetDeckGroup(eHeroDeckType deckType)
	{
		return GetDeckGroup( (int)deckType );
	}

	public InventoryDeck GetDeck(int deckTypeIndex, int deckIndex = 0)
	{
		InventoryDeckGroup group = GetDeckGroup(deckTypeIndex);				
		if(group != null)
		{
			return group.GetDeck( deckIndex );
		}

		return null;
	}

	public InventoryDeck GetDeck(eHeroDeckType deckType, int deckIndex = 0)
	{
		return GetDeck( (int)deckType, deckIndex );
	}

	/// <summary>
	/// Searches every deck of every deck type and returns true on the first match.
	/// </summary>
	public bool HasHero(int heroID)
	{
		int len = _decks.Length;
		for (int i = 0; i < len; ++i)
		{
			if (_decks[i].HasHero(heroID))
			{
				return true;
			}
		}

		return false;
	}
}
