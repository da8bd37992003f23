/*
 * Draws one row of the post list held in an infinite scroll view. The row finds its post through
 * the data index in its UIInfiniteScrollItem and redraws its labels and first attachment from the
 * shared Post data. In Start it subscribes to the scroll item's notify and custom events and draws
 * itself once. After that, a Start event for its own index or a "refresh" command redraws it. A
 * tap forwards to the parent PostUI to open the post, and a press on the attachment shows an item
 * tooltip.
 */
using UnityEngine;
using eNetData;
using eNetData.Common;

public class PostItemUI : MonoBehaviour {
	public UILabel _postTitle;
	public UILabel _postMsg;
	public UILabel _remainedTime;

	public UIButton _getButton;

	public GameObject _attachItemRoot;
	public UISprite _attachItem_SlotImage;
	public UISprite _attachItem_IconImage;
	public UILabel _attachItem_Amount;
	
	/// <summary>
	/// Events carry a target data index, and the early return below makes the row ignore events for
	/// any index other than the one it currently holds.
	/// </summary>
	public void ItemNotifyCallback( UIInfiniteScrollItem.EventType eventType, int targetItemDataIndex ) {
		UIInfiniteScrollItem item = GetComponent<UIInfiniteScrollItem>();
		if( item == null ) {
			return;
		}

		if( item.itemDataIndex != targetItemDataIndex ) {
			return;
		}

		switch( eventType ) {
		case UIInfiniteScrollItem.EventType.Start: {
			RefreshUI( item.itemDataIndex );
		}
		break;

		case UIInfiniteScrollItem.EventType.OnClick: {
			PostItem postItem = ns.Single<GameInfo>.Instance.Post.GetPostAt( item.itemDataIndex );
			if( postItem != null && postItem.IsEmpty() == false ) {
				
			}
		}
		break;
		}
	}

	/// <summary>
	/// Only the string command "refresh" is handled. A null, non-string or empty first parameter is
	/// ignored, as is any other command.
	/// </summary>
	public void ItemCustomNotifyCallback( object param1, object param2 = null ) {
		UIInfiniteScrollItem item = GetComponent<UIInfiniteScrollItem>();
		if( item == null ) {
			return;
		}

		string command = param1 as string;
		if( string.IsNullOrEmpty( command ) ) {
			return;
		}

		if( command == "refresh" ) {
			RefreshUI( item.itemDataIndex );
		}
	}

	// Use this for initialization
	void Start () {
		UIInfiniteScrollItem item = GetComponent<UIInfiniteScrollItem>();
		if( item != null ) {
			item.AddEvent( new UIInfiniteScrollView.ItemNotifyCallback( ItemNotifyCallback ) );
			item.GetCustomEvent().AddListener( ItemCustomNotifyCallback );

			RefreshUI( item.itemDataIndex );
		}
	}

	/// <summary>
	/// Picks the largest unit that fits and rounds any remainder up. For example, 90000 s is 1 day
	/// plus 3600 s, so it shows 2 days, and 3601 s shows 2 hours. Values under 60, including zero
	/// or negative ones, print as raw seconds.
	/// </summary>
	public string TimeToString( long sec ) {
		string strTime = string.Empty;

		long temp = sec;
		long secondOfDay = 60 * 60 * 24;
		long secondOfHour = 60 * 60;
		long secondOfMin = 60;
		if( temp >= secondOfDay ) { // Day 이상 - # 일
			long timeOfDay = temp / secondOfDay;

			if( temp % secondOfDay != 0 ) {// 0.1일
				timeOfDay += 1;
			}
			strTime = StringUtil.GetString( "Time_DayFormat", timeOfDay.ToString() );// %d일 남음
		} else if( temp >= secondOfHour ) { // Hour 이상 - # 시간
			long timeOfHour = temp / secondOfHour;

			if( temp % secondOfHour != 0 ) {// 0.1시간
				timeOfHour += 1;
			}
			strTime = StringUtil.GetString( "Time_HourFormat", timeOfHour.ToString() );// %d시간 남음
		} else if( temp >= secondOfMin ) { // Hour 미만 - # 분
			long timeOfMin = temp / secondOfMin;

			if( temp % secondOfMin != 0 ) {// 0.1분
				timeOfMin += 1;
			}
			strTime = StringUtil.GetString( "Time_MinuteFormat", timeOfMin.ToString() );// %d분 남음
		} else { // Minute 미만 - # 초
			strTime = StringUtil.GetString( "Time_SecondFormat", temp.ToString() );// %d초 남음
		}

		return strTime;
	}

	/// <summary>
	/// A missing or empty post clears every label and hides the button and the attachment, so a
	/// reused row shows nothing stale.
	/// </summary>
	public void RefreshUI( int index ) {
		PostItem postItem = ns.Single<GameInfo>.Instance.Post.GetPostAt( index );
		if( postItem == null || postItem.IsEmpty() ) {
			if( _getButton != null ) {
				_getButton.gameObject.SetActive( false );
			}

			if( _postTitle != null ) {
				_postTitle.text = string.Empty;
			}

			if( _postMsg != null ) {
				_postMsg.text = string.Empty;
			}

			if( _remainedTime != null ) {
				_remainedTime.text = string.Empty;
			}

			if( _attachItemRoot != null ) {
				_attachItemRoot.SetActive( false );
			}

			return;
		}

		if( _postTitle != null ) {
			_postTitle.text = postItem.UserName;
		}
		
		if( _postMsg != null ) {
			_postMsg.text = postItem.Message;
		}
		
		if( _remainedTime != null ) {
			_remainedTime.text = TimeToString( GameServer.Instance.GetRemainedTime( postItem.ExpireTime ) );
		}

		// Only the first attachment is drawn, and an attachment without item info hides the
		// attachment area.
		AttachedPostItem attachedItem = postItem.GetAttachItemAt( 0 );
		if( attachedItem != null && attachedItem.IsEmpty() == false && attachedItem.GetItemInfo() != null ) {
			if( _attachItemRoot != null ) {
				_attachItemRoot.SetActive( true );
			}

			if( _attachItem_SlotImage != null ) {
				_attachItem_SlotImage.color = ItemSlotUtil.GetSlotColor( attachedItem.GetItemInfo() );
			}

			if( _attachItem_IconImage != null ) {
				_attachItem_IconImage.spriteName = attachedItem.GetItemInfo().icon_resouce;
				// The icon object is hidden when the sprite name does not resolve to a valid
				// sprite.
				_attachItem_IconImage.gameObject.SetActive( _attachItem_IconImage.isValid );
			}

			if( _attachItem_Amount != null ) {
				_attachItem_Amount.text = ItemSlot.GetAmountText( attachedItem.GetItemInfo(), (int)attachedItem.Amount );
			}
		}
		else {
			if( _attachItemRoot != null ) {
				_attachItemRoot.SetActive( false );
			}
		}

		_getButton.gameObject.SetActive( true );
	}

	public void OnPress_AttachItem() {
		if( _attachItem_SlotImage == null ) {
			return;
		}

		UIInfiniteScrollItem item = GetComponent<UIInfiniteScrollItem>();
		if( item == null ) {
			return;
		}

		PostItem postItem = ns.Single<GameInfo>.Instance.Post.GetPostAt( item.itemDataIndex );
		if( postItem == null || postItem.IsEmpty() ) {
			return;
		}

		AttachedPostItem attachedItem = postItem.GetAttachItemAt( 0 );
		if( attachedItem == null || attachedItem.IsEmpty() ) {
			return;
		}

		// The tooltip is placed using the slot image's world position and size.
		UIManager.Instance.ShowItemTooltip( attachedItem, _attachItem_SlotImage.transform.position, _attachItem_SlotImage.localSize );
	}

	public void OnClick_OpenPost() {
		UIInfiniteScrollItem item = GetComponent<UIInfiniteScrollItem>();
		if( item == null ) {
			return;
		}

		int index = item.itemDataIndex;
		// Opening is handed to the nearest PostUI up the hierarchy; without one the tap does
		// nothing.
		PostUI parentUI = GetComponentInParent<PostUI>();
		if( parentUI != null ) {
			parentUI.OpenPost( index );
		}
	}
}
