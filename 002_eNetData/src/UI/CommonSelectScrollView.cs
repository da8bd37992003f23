using System;

/// <summary>
/// Scroll view of a selection screen. A subclass builds and redraws its entries and reports a
/// clicked entry's id through the window's callback.
/// </summary>
[Serializable]
public class CommonSelectScrollView
{
	protected Action<int> _clickItemWindowCallBack;

	public void setClickItemWindowCallBack(Action<int> callBack)
	{
		_clickItemWindowCallBack = callBack;
	}

	public virtual void setupScrollView()
	{
	}

	public virtual void refreshScrollView()
	{
	}

	public virtual void refreshScrollItem(int itemId)
	{
	}
}
