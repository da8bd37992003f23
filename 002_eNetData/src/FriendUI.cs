/*
 * Hosts the friend popup, which shows one child page at a time out of _pageList, indexed by the
 * integer value of eFriendPage, and highlights the matching tab in _tabButtons. OnOpen takes the
 * page from its first parameter, hides every page and shows the chosen one. Commands go to the
 * current page first, and then accept or refuse commands update the invite mark and alarm. OnClose
 * hides the current page and sends "cleanup" to every page.
 */
using UnityEngine;
using System;
using eNetData.Common;


public class FriendUI : wUIPopup
{
	#region class member variable
	
	/// <summary>
	/// Tab i belongs to the page whose eFriendPage value is i, the same indexing _pageList uses.
	/// </summary>
	public UIButton[] _tabButtons;
	public wUIElement[] _pageList;
	public GameObject _invitedMark;
	
	/// <summary>
	/// ShowPage sets both fields together, so the recorded type can point at a null page when the
	/// index is out of range.
	/// </summary>
	eFriendPage _currentPageType;
	wUIElement _currentPage;
	
	#endregion
	
	
	#region constructor/destructor
	
	public FriendUI() : base(eUI.Friend) {}
	
	#endregion
	
	
	#region，class member function
	
	public override void OnOpen(params object[] parameters)
	{
		base.OnOpen();
		
		eFriendPage pageType = eFriendPage.FriendList;
		if (parameters != null &&
			parameters.Length > 0)
			pageType = (eFriendPage)parameters[0];
		
		_currentPageType = pageType;
		// Dropped so ShowPage starts with no previous page, because HidePages has already hidden
		// every entry.
		_currentPage = null;
		
		// Pages shown during an earlier open would otherwise stay visible next to the chosen one.
		HidePages();
		
		ShowPage(pageType);
	}
	
	public override void OnClose()
	{
		base.OnClose();
		
		if (_currentPage != null)
			_currentPage.SetVisible(false);
		
		if (_pageList != null) {
			for (int i = 0; i < _pageList.Length; ++i) {
				wUIElement page = _pageList[i];
				if (page != null)
					page.OnCommand("cleanup");
			}
		}
	}
	
	void HidePages()
	{
		if (_pageList != null) {
			for (int i = 0; i < _pageList.Length; ++i) {
				wUIElement page = _pageList[i];
				if (page != null)
					page.SetVisible(false);
			}
		}
	}
	
	/// <summary>
	/// Hides the old page, shows the new one, records both and refreshes, so the tab highlight
	/// matches the new page.
	/// </summary>
	void ShowPage(eFriendPage pageType)
	{
		if (_currentPage != null)
			_currentPage.SetVisible(false);
		
		wUIElement page = GetPage(pageType);
		if (page != null)
			page.SetVisible(true);
		
		_currentPageType = pageType;
		_currentPage = page;
		
		RefreshUI();
	}
	
	wUIElement GetPage(eFriendPage pageType)
	{
		if (_pageList != null) {
			// The enum value is the array index; a value outside the array returns null instead of
			// throwing.
			int index = (int)pageType;
			if (0 <= index &&
				index < _pageList.Length)
				return _pageList[index];
		}
		
		return null;
	}
	
	bool IsCurrentPage(eFriendPage pageType)
	{
		return (_currentPageType == pageType);
	}
	
	void UpdateInviteMark()
	{
		// When _invitedMark is null, the alarm is not updated and no message is sent.
		if (_invitedMark != null) {
			int inviteCount = ns.Single<GameInfo>.Instance.Friend.InviteCount;
			// Any pending invite, even one, turns on both the mark and the HasInviteUser alarm.
			bool visible = (inviteCount > 0);
			_invitedMark.SetActive(visible);
			ns.Single<GameInfo>.Instance.Alarm.SetAlarm(eAlarm.HasInviteUser, visible);
			ns.Single<MessageSender>.Instance.SendMessage(eMessage.UpdateTerritoryAlarm);
		}
	}
	
	#endregion
	
	
	#region，wUIElement
	
	public override void OnCommand(string cmd, string param)
	{
		// While the popup is hidden, its pages receive no commands either.
		if (!IsVisible)
			return;
		
		base.OnCommand(cmd, param);
		
		// Only the visible page gets the command, so it can rebuild its list before the mark is
		// recounted.
		if (_currentPage != null)
			_currentPage.OnCommand(cmd, param);
		
		if (!string.IsNullOrEmpty(cmd)) {
			switch (cmd) {
			case "on_invite_accept":
			case "on_invite_refuse":
				UpdateInviteMark();
				break;
			}
		}
	}
	
	public override void OnRefreshUI()
	{
		base.OnRefreshUI();
		
		if (_currentPage != null)
			_currentPage.RefreshUI();
		
		if (_tabButtons != null) {
			// The selected tab gets "btn_015" and every other tab gets "btn_017".
			int currentPageIndex = (int)_currentPageType;
			for (int i = 0; i < _tabButtons.Length; ++i) {
				UIButton tabButton = _tabButtons[i];
				if (tabButton != null)
					tabButton.normalSprite = (i == currentPageIndex) ? "btn_015" : "btn_017";
			}
		}
		
		UpdateInviteMark();
	}
	
	#endregion
	
	
	#region，callback
	
	public void OnClick_FriendList()
	{
		// Clicking the tab that is already open does nothing, so the page is not reshown or
		// refreshed.
		if (!IsCurrentPage(eFriendPage.FriendList))
			ShowPage(eFriendPage.FriendList);
	}
	
	public void OnClick_FriendInvite()
	{
		if (!IsCurrentPage(eFriendPage.FriendInvite))
			ShowPage(eFriendPage.FriendInvite);
	}
	
	public void OnClick_FriendSearch()
	{
		if (!IsCurrentPage(eFriendPage.FriendSearch))
			ShowPage(eFriendPage.FriendSearch);
	}
	
	public void OnClick_FriendShop()
	{
	
	}
	
	public void OnClick_ContentShop()
	{
		UIManager.Instance.OpenContentShopUI(eContentsType.AllianceShop);
	}
	
	public void OnClick_Close()
	{
		Close();
	}
	
	#endregion
}
