/*
 * Fills one row of the friend search panel from the cFriendInvite that
 * FriendUI_FriendSearch.GetData returns for the row's data index, and passes invite and info
 * presses to that panel. It hooks the row's UIInfiniteScrollItem events in Start and redraws on
 * Start notifications for its own index and on the "refresh" custom command. Because the data
 * comes through the parent, the row's content follows the panel's current show type.
 */
using UnityEngine;
using System;

public class FriendUI_FriendSearch_Item : MonoBehaviour
{
	public UISprite						_heroPortrait;
	public UISprite						_conquestGrade;

	public UILabel						_heroName;
	public UILabel						_loginTime;

	public UIButton						_inviteButton;
	public UIButton						_infoButton;



	/// <summary>
	/// Cached by GetParent. RefreshUI needs it because the row's entry is read through the parent.
	/// </summary>
	private FriendUI_FriendSearch		_parent;
	private UIInfiniteScrollItem		_scrollItem;

	
	
	
	
	
	
	void Start()
	{
		UIInfiniteScrollItem scrollItem = this.GetScrollItem();
		if(scrollItem != null)
		{
			scrollItem.AddEvent(this.ItemNotifyCallback);
			scrollItem.GetCustomEvent().AddListener(this.ItemCustomNotifyCallback);
			this.RefreshUI(scrollItem.itemDataIndex);
		}
	}





	FriendUI_FriendSearch GetParent()
	{
		if(this._parent == null)
		{
			this._parent = this.GetComponentInParent<FriendUI_FriendSearch>();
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
		
		// Ignores notifications meant for rows showing other data indices.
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
			FriendUI_FriendSearch parent = this.GetParent();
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
		
		if(cmd == "refresh")
		{
			this.RefreshUI(scrollItem.itemDataIndex);
		}
	}



	/// <summary>
	/// Nothing is redrawn when there is no parent or the index has no entry, so the widgets keep
	/// their previous content.
	/// </summary>
	public void RefreshUI(int itemIndex)
	{
		FriendUI_FriendSearch parent = this.GetParent();
		if(parent == null)
		{
			return;
		}

		cFriendInvite invite = parent.GetData(itemIndex);
		if(invite == null)
		{
			return;
		}
						
		
		
		HeroInfo heroInfo = DbManager.Instance._data_hero.GetHeroInfo(invite.HeroIndex);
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
			// An unknown grade falls back to the lowest class icon. The sprite is hidden only if
			// that lookup also fails.
			ClassDataInfo conquestInfo = DbManager.Instance._data_ClassData.GetData(invite.ConquestGrade);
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
			this._heroName.text = string.Format("Lv.{0} {1}", invite.Level, invite.Name);
		}
		if(this._loginTime != null)
		{
			// The label reuses the Friend_LastLogin text but fills it with the entry's InviteTime.
			this._loginTime.text = StringUtil.GetString("Friend_LastLogin", TimeUtil.ServerTimeToString(invite.InviteTime));
		}


		
	}






	/// <summary>
	/// Passes only the current data index, so the parent re-reads the entry and applies its own
	/// busy and validity checks.
	/// </summary>
	public void OnClick_InviteUser()
	{
		FriendUI_FriendSearch parent = this.GetParent();
		UIInfiniteScrollItem scrollItem = this.GetScrollItem();
		if(parent != null && scrollItem != null)
		{
			parent.InviteUser(scrollItem.itemDataIndex);
		}
	}

	public void OnClick_UserInfo()
	{
		FriendUI_FriendSearch parent = this.GetParent();
		UIInfiniteScrollItem scrollItem = this.GetScrollItem();
		if(parent != null && scrollItem != null)
		{
			parent.ShowUserInfo(scrollItem.itemDataIndex);
		}
	}
}
