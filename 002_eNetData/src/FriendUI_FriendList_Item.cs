/*
 * Fills one row of the friend list from the friend record at the row's data index, and passes row
 * clicks and button presses to the enclosing FriendUI_FriendList with that index. The row's
 * UIInfiniteScrollItem supplies the index. Start subscribes to its notify and custom events, so
 * the row redraws on first Start, on a Start notification for its own index, and on a "refresh"
 * custom command. The parent and the scroll item are looked up lazily and then cached.
 */
using UnityEngine;
using System;

public class FriendUI_FriendList_Item : MonoBehaviour
{
	public UISprite						_heroPortrait;
	public UISprite						_conquestGrade;

	public UILabel						_heroName;
	public UILabel						_loginTime;

	public UIButton						_removeButton;
	public UIButton						_infoButton;
	public UIButton						_sendPointButton;



	/// <summary>
	/// Cached on the first GetParent call. A row outside any FriendUI_FriendList leaves it null,
	/// and the click and button handlers then do nothing.
	/// </summary>
	private FriendUI_FriendList			_parent;
	private UIInfiniteScrollItem		_scrollItem;

	
	
	
	
	
	
	void Start()
	{
		UIInfiniteScrollItem scrollItem = this.GetScrollItem();
		if(scrollItem != null)
		{
			// Registers before the first RefreshUI, so later notifications from the scroll view
			// reach ItemNotifyCallback.
			scrollItem.AddEvent(this.ItemNotifyCallback);
			scrollItem.GetCustomEvent().AddListener(this.ItemCustomNotifyCallback);
			this.RefreshUI(scrollItem.itemDataIndex);
		}
	}





	FriendUI_FriendList GetParent()
	{
		if(this._parent == null)
		{
			this._parent = this.GetComponentInParent<FriendUI_FriendList>();
		}
		return this._parent;
	}

	UIInfiniteScrollItem GetScrollItem()
	{
		if(this._scrollItem == null)
		{
			this._scrollItem = this.GetComponent<UIInfiniteScrollItem>();
		}
		return this._scrollItem;
	}




	public void ItemNotifyCallback(UIInfiniteScrollItem.EventType eventType, int targetItemDataIndex)
	{
		UIInfiniteScrollItem scrollItem = this.GetScrollItem();
		if(scrollItem == null)
		{
			return;
		}

		// Ignores notifications aimed at another data index, so only the row that currently shows
		// targetItemDataIndex reacts.
		if(scrollItem.itemDataIndex != targetItemDataIndex)
		{
			return;
		}
		
		switch(eventType)
		{
		case UIInfiniteScrollItem.EventType.Start:
			this.RefreshUI(scrollItem.itemDataIndex);
			break;
			
		case UIInfiniteScrollItem.EventType.OnClick:
			FriendUI_FriendList parent = this.GetParent();
			if(parent != null)
			{
				parent.OnClick_Item(scrollItem.itemDataIndex);
			}
			break;
		}
	}

	public void ItemCustomNotifyCallback(System.Object param1, System.Object param2 = null)
	{
		UIInfiniteScrollItem scrollItem = this.GetScrollItem();
		if(scrollItem == null)
		{
			return;
		}

		string cmd = param1 as string;
		if(string.IsNullOrEmpty(cmd))
		{
			return;
		}
		
		// Any command other than "refresh" is ignored.
		if(cmd == "refresh")
		{
			this.RefreshUI(scrollItem.itemDataIndex);
		}
	}



	public void RefreshUI(int itemIndex)
	{
		// The friend is read directly from GameInfo, not through the parent. An index with no
		// friend leaves the widgets showing their previous content.
		cFriend friend = ns.Single<GameInfo>.Instance.Friend.GetFriendAt(itemIndex);
		if(friend == null)
		{
			return;
		}
						
		
		
		HeroInfo heroInfo = DbManager.Instance._data_hero.GetHeroInfo(friend.HeroIndex);
		if(this._heroPortrait != null)
		{
			if(heroInfo != null)
			{
				this._heroPortrait.gameObject.SetActive(true);
				UIUtils.SetHeroFace(this._heroPortrait, heroInfo.image_face1);
			}
			else
			{
				this._heroPortrait.gameObject.SetActive(false);
			}
		}

		if(this._conquestGrade != null)
		{
			// An unknown conquest grade falls back to the lowest class icon. The sprite is hidden
			// only if that fallback lookup also returns null.
			ClassDataInfo conquestInfo = DbManager.Instance._data_ClassData.GetData(friend.ConquestGrade);
			if(conquestInfo == null)
			{
				conquestInfo = DbManager.Instance._data_ClassData.GetLowestClass();
			}

			if(conquestInfo != null)
			{
				this._conquestGrade.gameObject.SetActive(true);
				this._conquestGrade.spriteName = conquestInfo.icon;
			}
			else
			{
				this._conquestGrade.gameObject.SetActive(false);
			}
		}

		if(this._heroName != null)
		{
			// For example, Level 12 and Name "Aria" give "Lv.12 Aria".
			this._heroName.text = string.Format("Lv.{0} {1}", friend.Level, friend.Name);
		}
		if(this._loginTime != null)
		{
			this._loginTime.text = StringUtil.GetString("Friend_LastLogin", TimeUtil.ServerTimeToString(friend.LastLoginTime));
		}


		
		if(this._sendPointButton != null)
		{
			// The button is greyed out, not hidden, while the friend cannot receive points.
			this._sendPointButton.isEnabled = friend.CanSendPoint();
		}
	}






	/// <summary>
	/// Each button handler passes the row's current data index rather than a stored friend, so a
	/// recycled row acts on the entry it now shows.
	/// </summary>
	public void OnClick_FriendRemove()
	{
		FriendUI_FriendList parent = this.GetParent();
		UIInfiniteScrollItem scrollItem = this.GetScrollItem();
		if(parent != null && scrollItem != null)
		{
			parent.RemoveFriend(scrollItem.itemDataIndex);
		}
	}

	public void OnClick_FriendInfo()
	{
		FriendUI_FriendList parent = this.GetParent();
		UIInfiniteScrollItem scrollItem = this.GetScrollItem();
		if(parent != null && scrollItem != null)
		{
			parent.ShowFriendInfo(scrollItem.itemDataIndex);
		}
	}

	public void OnClick_SendPoint()
	{
		FriendUI_FriendList parent = this.GetParent();
		UIInfiniteScrollItem scrollItem = this.GetScrollItem();
		if(parent != null && scrollItem != null)
		{
			parent.SendPoint(scrollItem.itemDataIndex);
		}
	}
}
