using UnityEngine;

/// <summary>
/// Entry of a CommonScrollView, set up from the id its view gives it. A click on the entry goes to
/// the view.
/// </summary>
public class CommonScrollItem : MonoBehaviour
{
	private int _id;
	private CommonScrollView _scrollView;

	public int id
	{
		get { return _id; }
	}

	public void setup(CommonScrollView scrollView, int itemId)
	{
		_scrollView = scrollView;
		_id = itemId;
	}

	public virtual void refresh()
	{
	}

	public void OnClick()
	{
		if (_scrollView != null)
			_scrollView.clickScrollItem(this);
	}
}
