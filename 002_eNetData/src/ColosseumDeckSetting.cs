/// <summary>
/// Edits a colosseum deck through a work copy: SetOriginalDeck keeps the deck reference after a
/// hero position duplication check, SetupWorkDeck copies it in and checks again, IsSaved compares
/// the two, and Save writes the work deck back into the original.
/// </summary>
public class ColosseumDeckSetting
{
	InventoryDeck _origDeck;
	InventoryDeck _workDeck = new InventoryDeck();

	public ColosseumDeckSetting()
	{
	}
	
	public InventoryDeck WorkDeck
	{
		get { return _workDeck; }
	}
	
	public void Clear()
	{
		_workDeck.Clear();
	}
	
	public void SetOriginalDeck(InventoryDeck deck)
	{
		// 중복 체크
		HeroPosInfoUIHeroBase.DuplicationCheck_HeroPos( deck );
		
		_origDeck = deck;
	}

	public bool IsSaved()
	{
		return (_workDeck.IsPerfectlyEqual(_origDeck) );
	}

	public void SetupWorkDeck()
	{
		Clear();
		_workDeck.Copy(_origDeck);

		// 중복 체크
		HeroPosInfoUIHeroBase.DuplicationCheck_HeroPos( _workDeck );
	}

	public void Save()
	{
		if (_origDeck != null)
		{
			_origDeck.Copy(_workDeck);
		}
	}
}
