using System.Collections.Generic;

/// <summary>
/// Popup that picks ids from a scroll view into a row of slots. Clicking an entry selects it into
/// the first empty slot, or releases it when already selected; pressing a slot releases it. The
/// scroll view is built on initialize and redrawn on every refresh.
/// </summary>
public class CommonSelectSlotScrollViewUI<TSlot, TScrollView> : wUIPopup
	where TSlot : CommonSelectSlot
	where TScrollView : CommonSelectScrollView
{
	public List<TSlot> _selectSlots = new List<TSlot>();
	public TScrollView _scrollView;

	public CommonSelectSlotScrollViewUI(eUI id) : base(id)
	{
	}

	public override void Initialize()
	{
		base.Initialize();

		foreach (TSlot slot in _selectSlots)
		{
			slot.initialize();
			slot.pressCallBack = pressSelectSlotCallBack;
		}

		_scrollView.setClickItemWindowCallBack(clickScrollItemCallBack);
		_scrollView.setupScrollView();
	}

	public override void OnRefreshUI()
	{
		base.OnRefreshUI();

		_scrollView.refreshScrollView();
	}

	protected virtual void pressSelectSlotCallBack(int itemId)
	{
		releaseSelectSlot(itemId);
		_scrollView.refreshScrollItem(itemId);
	}

	protected virtual void clickScrollItemCallBack(int itemId)
	{
		if (isSelectedSlot(itemId))
			releaseSelectSlot(itemId);
		else
			selectSlot(itemId);
	}

	public bool isSelectedSlot(int itemId)
	{
		return findSlot(itemId) != null;
	}

	protected TSlot findSlot(int itemId)
	{
		if (itemId == 0)
			return null;

		return _selectSlots.Find(x => x.id == itemId);
	}

	/// <summary>
	/// Fills the first empty slot; with every slot taken nothing is selected.
	/// </summary>
	protected void selectSlot(int itemId)
	{
		if (itemId == 0 || isSelectedSlot(itemId))
			return;

		TSlot empty = _selectSlots.Find(x => x.id == 0);
		if (empty != null)
			empty.id = itemId;
	}

	protected void releaseSelectSlot(int itemId)
	{
		TSlot slot = findSlot(itemId);
		if (slot != null)
			slot.release();
	}

	/// <summary>
	/// Moves the filled slots to the front, keeping their order, and empties the rest.
	/// </summary>
	protected void removeEmptySlot()
	{
		int filled = 0;
		for (int i = 0; i < _selectSlots.Count; ++i)
		{
			if (_selectSlots[i].id == 0)
				continue;

			if (filled != i)
			{
				_selectSlots[filled].copy(_selectSlots[i]);
				_selectSlots[i].release();
			}
			++filled;
		}
	}

	public void OnClick_Close()
	{
		UIManager.Instance.ClosePopup(this);
	}
}
