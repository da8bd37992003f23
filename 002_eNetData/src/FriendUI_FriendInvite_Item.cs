/*
 * Draws one invite row inside an infinite scroll view and forwards its button clicks to the parent
 * FriendUI_FriendInvite. The row's invite is chosen by itemDataIndex on the UIInfiniteScrollItem
 * on the same GameObject, so the object is reused for different invites as it scrolls. Start
 * registers for both scroll notifications and custom events, then draws once. The row redraws on a
 * Start notification for its own index or on the "refresh" custom event.
 */
using UnityEngine;
using System;
using eNetData.Common;


public class FriendUI_FriendInvite_Item : MonoBehaviour
{
	#region class member variable
	
	// item
	public UISprite _heroPortrait;
	public UISprite _conquestGrade;
	public UILabel _heroName;
	
	public UIButton _refuseButton;
	public UIButton _acceptButton;
	public UIButton _infoButton;
	
	/// <summary>
	/// Both references are looked up on first use and cached.
	/// </summary>
	FriendUI_FriendInvite _parent;
	UIInfiniteScrollItem _scrollItem;
	
	#endregion
	
	
	#region object member function

	void Start()
	{
		UIInfiniteScrollItem item = GetScrollItem();
		if (item != null)
		{
			item.AddEvent(new UIInfiniteScrollView.ItemNotifyCallback(ItemNotifyCallback));
			// Custom events carry the "refresh" string that the parent sends through
			// SendCustomEvent.
			item.GetCustomEvent().AddListener(new UnityEngine.Events.UnityAction<object, object>(ItemCustomNotifyCallback));
			
			RefreshUI(item.itemDataIndex);
		}
	}
	
	FriendUI_FriendInvite GetParent()
	{
		if (_parent == null)
			_parent = GetComponentInParent<FriendUI_FriendInvite>();
		
		return _parent;
	}
	
	UIInfiniteScrollItem GetScrollItem()
	{
		if (_scrollItem == null) {
			_scrollItem = GetComponent<UIInfiniteScrollItem>();
		}
		return _scrollItem;
	}
	
	public void ItemNotifyCallback(UIInfiniteScrollItem.EventType eventType, int targetItemDataIndex) {
		UIInfiniteScrollItem item = GetScrollItem();
		if (item == null)
			return;
		
		// Notifications go to every row, so a row showing index 3 ignores one meant for index 5.
		if (item.itemDataIndex != targetItemDataIndex)
			return;
		
		switch (eventType) {
		case UIInfiniteScrollItem.EventType.Start:
			RefreshUI(item.itemDataIndex);
			break;
		case UIInfiniteScrollItem.EventType.OnClick:
			FriendUI_FriendInvite parent = GetParent();
			if (parent != null)
				parent.OnClick_Item(item.itemDataIndex);
			break;
		}
	}
	
	public void ItemCustomNotifyCallback(object param1, object param2 = null) {
		UIInfiniteScrollItem item = GetScrollItem();
		if (item == null) {
			return;
		}
		
		// Only the string "refresh" is handled; other payloads and non-string payloads are
		// ignored.
		string strParam1 = param1 as string;
		if (string.IsNullOrEmpty(strParam1))
			return;
		
		if (strParam1 == "refresh") {
			RefreshUI(item.itemDataIndex);
		}
	}
	
	#endregion
	
	
	#region class member function
	
	/// <summary>
	/// Fills the row from the invite at itemIndex and the hero and class tables.
	/// </summary>
	public void RefreshUI(int itemIndex)
	{
		cFriendInvite user = ns.Single<GameInfo>.Instance.Friend.GetInviteAt(itemIndex);
		// A missing invite leaves the widgets as they were.
		if (user == null)
			return;
	
		// hero face
		HeroInfo heroInfo = DbManager.Instance._data_hero.GetHeroInfo(user.HeroIndex);
		if (_heroPortrait != null) {
			if (heroInfo != null) {
				_heroPortrait.gameObject.SetActive(true);
				UIUtils.SetHeroFace(_heroPortrait, heroInfo.image_face1);
			} else {
				_heroPortrait.gameObject.SetActive(false);
			}
		}
		
		// conquestGrade
		if (_conquestGrade != null) {
			ClassDataInfo classDataInfo = DbManager.Instance._data_ClassData.GetData(user.ConquestGrade);
			// An unknown grade falls back to the lowest class, so the icon is hidden only when
			// that lookup is null too.
			if (classDataInfo == null)
				classDataInfo = DbManager.Instance._data_ClassData.GetLowestClass();
			
			if (classDataInfo != null) {
				_conquestGrade.gameObject.SetActive(true);
				_conquestGrade.spriteName = classDataInfo.icon;
			} else {
				_conquestGrade.gameObject.SetActive(false);
			}
		}
		
		// heroName
		if (_heroName != null) {
			// For example, Level 12 and Name "Abc" give "Lv.12 Abc".
			_heroName.text = string.Format("Lv.{0} {1}", user.Level, user.Name);
		}
	}
	
	#endregion
	
	
	#region，callback
	
	public void OnClick_Accept()
	{
		FriendUI_FriendInvite parent = GetParent();
		UIInfiniteScrollItem item = GetScrollItem();
		
		// A click is dropped when the row has no parent page or scroll item.
		if (parent != null && item != null) {
			parent.InviteAccept(item.itemDataIndex);
		}
	}
	
	public void OnClick_Refuse()
	{
		FriendUI_FriendInvite parent = GetParent();
		UIInfiniteScrollItem item = GetScrollItem();
		
		if (parent != null && item != null) {
			parent.InviteRefuse(item.itemDataIndex);
		}
	}
	
	public void OnClick_UserInfo()
	{
		FriendUI_FriendInvite parent = GetParent();
		UIInfiniteScrollItem item = GetScrollItem();
		
		if (parent != null && item != null) {
			parent.ShowUserInfo(item.itemDataIndex);
		}
	}
	
	#endregion
}
