using System.Collections.Generic;
using ns;

/// <summary>
/// Event mission popup: the event missions as the data of its scroll list, one row each.
/// </summary>
public class MissionEventUI : wUIPopup
{
	public UIInfiniteScrollView _scrollView;

	public MissionEventUI() : base(eUI.MissionEvent) {}

	public override void OnRefreshUI()
	{
		base.OnRefreshUI();

		List<MissionEventData> list = Single<GameInfo>.Instance.MissionEv.GetList();
		_scrollView.SetItemData(list);
		_scrollView.SetItemCount(list.Count, false);
	}

	public void OnClick_Close()
	{
		UIManager.Instance.ClosePopup(this);
	}
}
