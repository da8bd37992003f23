/*
 * Draws one row of the arena friend list and forwards its buttons to the owning
 * ArenaMatchingUI_FriendList. Start hooks the row into its UIInfiniteScrollItem's notify and
 * custom events and draws it once. Every redraw reads the friend at the row's current
 * itemDataIndex from GameInfo, so the same row object can show different friends. The invite
 * button passes that friend's name to the parent's Invite.
 */
using UnityEngine;

public class ArenaMatchingUI_FriendList_Item : MonoBehaviour
{
	[SerializeField]
	public UILabel _heroName;
	[SerializeField]
	public UILabel _loginTime;

	/// <summary>
	/// Cached on first use by GetParent, which searches up the hierarchy.
	/// </summary>
	ArenaMatchingUI_FriendList _parent = null;
	UIInfiniteScrollItem _scrollItem = null;

	#region Unity Callback

	void Start()
	{
		UIInfiniteScrollItem scrollItem = GetScrollItem();
		if (scrollItem != null)
		{
			scrollItem.AddEvent(ItemNotifyCallback);
			scrollItem.GetCustomEvent().AddListener(ItemCustomNotifyCallback);

			// Draws immediately so the row shows data before any scroll view event arrives.
			RefreshUI(scrollItem.itemDataIndex);
		}
	}

	#endregion

	ArenaMatchingUI_FriendList GetParent()
	{
		if (_parent == null)
		{
			_parent = GetComponentInParent<ArenaMatchingUI_FriendList>();
		}

		return _parent;
	}

	UIInfiniteScrollItem GetScrollItem()
	{
		if (_scrollItem == null)
		{
			_scrollItem = GetComponent<UIInfiniteScrollItem>();
		}

		return _scrollItem;
	}

	// UIInfiniteScrollView.ItemNotifyCallback의 델리게이트
	public void ItemNotifyCallback(UIInfiniteScrollItem.EventType eventType, int targetItemDataIndex)
	{
		UIInfiniteScrollItem scrollItem = GetScrollItem();
		if (scrollItem == null)
			return;

		// 자신이 아닌 다른 스크롤뷰 아이템이면 리턴
		if (scrollItem.itemDataIndex != targetItemDataIndex)
			return;

		switch (eventType)
		{
		case UIInfiniteScrollItem.EventType.Start:			// start
			RefreshUI(scrollItem.itemDataIndex);
			break;
		case UIInfiniteScrollItem.EventType.OnClick:		// UI Button OnClick에서 호출
			ArenaMatchingUI_FriendList parent = GetParent();
			if (parent != null)
			{
				parent.OnClick_Item(scrollItem.itemDataIndex);
			}
			break;
		}
	}
	// UIInifiniteScrolView.BroadcastMessage로 호출된 이벤트
	// itemIndex : UIInfiniteScrollView.SendCustomEvent()의 몇번째 Item에 대한 것인지 파라메터 param1으로 넘김
	public void ItemCustomNotifyCallback(object param1, object param2 = null /*not used*/)
	{
		UIInfiniteScrollItem scrollItem = GetScrollItem();
		if (scrollItem == null)
			return;

		// Only the "refresh" command sent by the list's RefreshScrollViewItem redraws; other
		// commands and non-string params are ignored.
		string cmd = param1 as string;
		if (string.IsNullOrEmpty(cmd))
			return;

		if (cmd == "refresh")
		{
			RefreshUI(scrollItem.itemDataIndex);
		}
	}

	public void RefreshUI(int itemIndex)
	{
		cFriend friend = GameInfo.Instance.Friend.GetFriendAt(itemIndex);
		// A missing friend leaves the labels untouched, so the row keeps whatever text it showed
		// before.
		if (friend == null)
			return;

		if (_heroName != null)
		{
			// e.g. a level 12 friend renders as "Lv.12 " followed by the friend's name.
			_heroName.text = string.Format("Lv.{0} {1}", friend.Level, friend.Name);
		}

		if (_loginTime != null)
		{
			// The login time label is always hidden in this list.
			_loginTime.gameObject.SetActive(false);
		}
	}

	public void OnClick_Invite()
	{
		ArenaMatchingUI_FriendList parent = GetParent();
		UIInfiniteScrollItem scrollItem = GetScrollItem();
		if (parent != null && scrollItem != null)
		{
			cFriend friend = GameInfo.Instance.Friend.GetFriendAt(scrollItem.itemDataIndex);
			// Empty slots send nothing; otherwise the parent's Invite applies its own name, PIN
			// and busy checks.
			if (friend == null || friend.IsEmpty() == true)
				return;
			else parent.Invite(friend.Name);
		}
	}


}
