using UnityEngine;

/// <summary>
/// One entry of the item navigation list; an IItemNaviItemPlace redraws itself against it, and a
/// click on the entry goes to that place.
/// </summary>
public class ItemNaviItemUI : CommonScrollItem
{
	public UILabel _placeName;

	private IItemNaviItemPlace _place;

	public IItemNaviItemPlace place
	{
		get { return _place; }
		set { _place = value; }
	}

	public override void refresh()
	{
		if (_place != null)
			_place.refresh(this);
	}
}
