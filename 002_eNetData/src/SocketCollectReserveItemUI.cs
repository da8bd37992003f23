/// <summary>
/// Holds the widgets and state of one hero entry in the socket-gathering reserve list: sprites and
/// labels for type, grade, level, enchant, a disabled mark and a check mark, plus the hero it
/// shows, whether it is selected and which slot index it occupies. Opening it only resets the busy
/// flag; the reserve dialog fills in and drives everything else.
/// </summary>
public class SocketCollectReserveItemUI : wUIDialog
{
	public UISprite _heroTypeSprite;
	public UISprite _heroGradeSprite;
	public UISprite _disableSprite;
	public UISprite _checkSprite;

	public UILabel _heroGradeLabel;
	public UILabel _heroLevelLabel;
	public UILabel _heroEnchantLabel;

	private bool _busy = false;
	private bool _isSelected = false;
	private int _selectIndex;

	private HeroSlot _heroData = null;

	private SocketCollectReserveItemUI _reserveItem;

	public SocketCollectReserveItemUI() : base(eUI.SocketCollectReserveItem)
	{
	}

	public int SelectIndex { get { return _selectIndex; } set { _selectIndex = value; } }
	public HeroSlot HeroData { get { return _heroData; } set { _heroData = value; } }
	public bool IsSelected { get { return _isSelected; } set { _isSelected = value; } }
	public SocketCollectReserveItemUI ReserveItem { get { return _reserveItem; } set { _reserveItem = value; } }

	public bool IsBusy()
	{
		return _busy;
	}

	void Clear()
	{
		_busy = false;
	}

	public override void OnOpen(params object[] parameters)
	{
		base.OnOpen();

		Clear();
	}

	public override void OnClose()
	{
		base.OnClose();
	}


}
