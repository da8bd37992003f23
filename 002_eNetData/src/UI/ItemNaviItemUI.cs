using UnityEngine;

/// <summary>
/// One entry of the item navigation list: a place where the item can be found. A click sends the
/// player there.
/// </summary>
public class ItemNaviItemUI : MonoBehaviour
{
	public UILabel _placeLabel;

	private IItemNaviItemPlace _place;

	public void Setup(IItemNaviItemPlace place)
	{
		_place = place;
		_place.refresh(this);
	}

	public void OnClick_GoTo()
	{
		if (_place != null)
			_place.goTo();
	}
}
