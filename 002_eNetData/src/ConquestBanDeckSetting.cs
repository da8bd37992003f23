/// <summary>
/// Edits a ban deck through a work copy: SetupWorkDeck copies the original in, IsSaved compares the
/// two ignoring order, and Save copies the work deck back into the original reference.
/// </summary>
public class ConquestBanDeckSetting
{
	ConquestBanDeck _origDeck;
	ConquestBanDeck _workDeck = new ConquestBanDeck();
	
	public ConquestBanDeckSetting()
	{
	}
	
	public ConquestBanDeck WorkDeck
	{
		get { return _workDeck; }
	}
	
	public void Clear()
	{
		_workDeck.Clear();
	}
	
	public void SetOriginalDeck(ConquestBanDeck deck)
	{
		_origDeck = deck;
	}
	
	public bool IsSaved()
	{
		return (_workDeck.IsEqual(_origDeck) );
	}
	
	public void SetupWorkDeck()
	{
		Clear();
		if (_origDeck != null)
		{
			_origDeck.CopyTo(_workDeck);
		}
	}
	
	public void Save()
	{
		_workDeck.CopyTo(_origDeck);
	}
}
