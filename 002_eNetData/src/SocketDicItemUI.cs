/*
 * Dialog for one socket dictionary entry, holding a label, a selection sprite and the combine data
 * it represents; opening it only clears the busy flag.
 */
using UnityEngine;

public class SocketDicItemUI : wUIDialog
{

	public UILabel _socketDicItemLabel;
	public UISprite _selectSprite;

	private bool _busy = false;

	private SocketCombineData		_sockCombineItem;


	public SocketDicItemUI() : base(eUI.SocketDicItem)
	{
	}

	public SocketCombineData SockCombineItem { get { return _sockCombineItem; } set { _sockCombineItem = value; } }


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
