/*
 * Holds an ordered list of banned hero indices. AddHero keeps entries positive and unique, while
 * SetDeck copies its input as it is, with an optional cap from the grade's ban slot count.
 */
using System.Collections.Generic;

public class ConquestBanDeck
{
	List<int> _heroes = new List<int>();
	
	public ConquestBanDeck()
	{
	}
	
	public void Clear()
	{
		_heroes.Clear();
	}
	
	public int GetHeroCount()
	{
		return _heroes.Count;
	}

	/// <summary>
	/// Returns 0 for an out-of-range slot.
	/// </summary>
	public int GetHero(int slotIndex)
	{
		if (0 <= slotIndex && slotIndex < _heroes.Count)
			return _heroes[slotIndex];
		
		return 0;
	}
	
	public void AddHero(int heroIndex)
	{
		// Non-positive indices and heroes already in the list are ignored.
		if (heroIndex > 0)
		{
			if (!Contains(heroIndex))
			{
				_heroes.Add(heroIndex);
			}
		}
	}
	
	public void RemoveHero(int heroIndex)
	{
		if (heroIndex > 0)
		{
			_heroes.Remove(heroIndex);
		}
	}

	/// <summary>
	/// Linear search; returns -1 when the hero is absent or heroIndex is not positive.
	/// </summary>
	public int FindHero(int heroIndex)
	{
		if (heroIndex > 0)
		{
			for (int i = 0; i < _heroes.Count; ++i)
			{
				if (heroIndex == _heroes[i])
				{
					return i;
				}
			}
		}
		return -1;
	}

	public void SetDeck(List<int> heroList)
	{
		Clear();
		if (heroList != null)
		{
			for (int i = 0; i < heroList.Count; ++i)
			{
				_heroes.Add(heroList[i]);
			}
		}
	}

	public void SetDeck(int userGrade, List<int> heroList)
	{
		Clear();
		if (heroList != null)
		{
			// Example: with a limit of 3, a five-hero list keeps only its first three.
			int maxCount = DbManager.Instance._data_ConquestBan.GetBanSlotCount(userGrade);
			for (int i = 0; i < heroList.Count && i < maxCount; ++i)
			{
				_heroes.Add(heroList[i]);
			}
		}
	}

	public bool IsEmpty()
	{
		return GetHeroCount() == 0;
	}

	/// <summary>
	/// Checks against a fixed 5, separate from the grade limit that SetDeck uses.
	/// </summary>
	public bool HasEmptySlot()
	{
		return _heroes.Count < 5;
	}

	public bool Contains(int heroIndex)
	{
		return FindHero(heroIndex) >= 0;
	}

	/// <summary>
	/// Goes through AddHero, so the copy drops non-positive and repeated indices.
	/// </summary>
	public void CopyTo(ConquestBanDeck to)
	{
		if (to == null)
			return;

		to.Clear();
		for (int i = 0; i < _heroes.Count; ++i)
		{
			to.AddHero(_heroes[i]);
		}
	}

	public void CopyTo(List<int> to)
	{
		if (to == null)
			return;
		
		to.Clear();
		for (int i = 0; i < _heroes.Count; ++i)
		{
			if (_heroes[i] > 0)
				to.Add(_heroes[i]);
		}
	}

	/// <summary>
	/// Each hero becomes a DeckHero with zero HP and a zero position.
	/// </summary>
	public void CopyTo(List<eNetData.Common.DeckHero> to)
	{
		if (to == null)
			return;
		
		to.Clear();
		for (int i = 0; i < _heroes.Count; ++i)
		{
			eNetData.Common.DeckHero deck = new eNetData.Common.DeckHero();
			deck.HeroIndex = _heroes[i];
			deck.HP = 0;
			deck.PositionX = 0;
			deck.PositionY = 0;

			to.Add(deck);
		}
	}
	
	/// <summary>
	/// Ignores order: the counts must match and every hero in this deck must be found in other.
	/// </summary>
	public bool IsEqual(ConquestBanDeck other)
	{
		if (other == null)
			return false;

		if (GetHeroCount() != other.GetHeroCount())
			return false;

		for (int i = 0; i < _heroes.Count; ++i)
		{
			if (!other.Contains(_heroes[i]))
				return false;
		}

		return true;
	}
}
