/*
 * Holds a working copy of a hero deck for editing: SetOriginalDeck binds the source deck,
 * SetupWorkDeck copies it into WorkDeck, IsSaved compares the two, and Save copies WorkDeck back
 * into the bound source.
 */
using UnityEngine;

public class GuildRaidDeckSetting
{
	private InventoryDeck _origDeck;
	private InventoryDeck _workDeck = new InventoryDeck();

	public InventoryDeck WorkDeck { get { return _workDeck; } }

	public void Clear()
	{
		_workDeck.Clear();
	}

	public void SetOriginalDeck(InventoryDeck deck)
	{
		HeroPosInfoUIHeroBase.DuplicationCheck_HeroPos(deck);
		this._origDeck = deck;
	}

	public bool IsSaved()
	{
		return _workDeck.IsPerfectlyEqual(_origDeck);
	}

	public void SetupWorkDeck()
	{
		Clear();
		_workDeck.Copy(_origDeck);
		HeroPosInfoUIHeroBase.DuplicationCheck_HeroPos(_workDeck);
	}

	public void Save()
	{
		if(_origDeck != null)
		{
			_origDeck.Copy(_workDeck);
		}
	}
}
