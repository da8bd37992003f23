/** @brief GuildBattleAttackDeck Data*/
public class GuildBattleAttackDeckData
{
	//------------- Field ----------------
	InventoryDeck _origDeck;
	/// <summary>
	/// Working copy that gets edited instead of the deck given to SetAttackDeck; changes reach that
	/// deck only through Save.
	/// </summary>
	InventoryDeck _AttackDeck = new InventoryDeck();
	//------------------------------------

	//------------- Function Get ---------
	public InventoryDeck getAttackDeck
	{
		get
		{
			return _AttackDeck;
		}
	}

	//------------------------------------

	//------------- Function -------------
	public void Clear()
	{
		_AttackDeck.Clear();
	}

	public void SetAttackDeck(InventoryDeck attackdeck)
	{
		_origDeck = attackdeck;
	}

	public void SetupWorkDeck()
	{
		// SetAttackDeck must run first, since the copy is taken from the stored deck; hero
		// positions are checked for duplicates only after copying.
		Clear();
		_AttackDeck.Copy(_origDeck);
		HeroPosInfoUIHeroBase.DuplicationCheck_HeroPos(_AttackDeck);
	}

	public void Save()
	{
		if(null != _origDeck)
		{
			_origDeck.Copy(_AttackDeck);
		}
	}
	//------------------------------------
}
