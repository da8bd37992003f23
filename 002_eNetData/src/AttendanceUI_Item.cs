/*
 * Draws one day slot of the attendance popup: the reward count, a mark for days already attended,
 * a VIP mark, and an icon taken from either the item table or the money table.
 */
using UnityEngine;

public class AttendanceUI_Item : MonoBehaviour
{
	public UILabel _day;
	public UILabel _rewardValue;
	public UILabel _lbVip;
	public UISprite _rewardIcon;
	public UISprite _attendanceMark;
	public UISprite _rewardSlot;
	public UISprite _sprVipMark;

	private eNetData.Common.AttandanceEventData _data;

	public AttendanceUI_Item()
	{

	}

	public void Setup(eNetData.Common.AttandanceEventData data)
	{
		_data = data;
	}

	/// <summary>
	/// i is the slot's day index. The slot hides when no data was set. If the entry for i is null,
	/// the method returns after the mark and day label but leaves the active state unchanged.
	/// </summary>
	public void RefreshUI( int i )
	{
		if(_data == null)
		{
			gameObject.SetActive(false);
			return;
		}

		int AttendanceDay = ns.Single<GameInfo>.Instance.User.Event.AttendanceDay;

		if(_day != null)
		{
			_day.text = AttendanceDay.ToString();
		}

		// mark
		if( AttendanceDay > i )
		{
			if(_attendanceMark != null)
				_attendanceMark.gameObject.SetActive(true);
		}
		else
		{
			if(_attendanceMark != null)
				_attendanceMark.gameObject.SetActive(false);
		}

		// ItemInfo
		var ItemData = _data.ItemList[i];
		if(ItemData == null)
		{
			return;
		}

		//reward count
		if( _rewardValue != null )
		{
			// Shows the first reward's count, or 0 when the entry has no rewards.
			int count = 0;
			if(ItemData.ItemList != null && ItemData.ItemList.Count > 0)
				count = ItemData.ItemList[0].ItemCount;
			_rewardValue.text = StringUtil.NumberText(count);
		}

		//indicate vip-exclusive item
		gameObject.SetActive(true);
		if(ItemData.ItemList == null || ItemData.ItemList.Count == 0)
			return;
		if(ItemData.ItemList[0] != null)
		{
			// Exclusive VIP Level.
			if( ItemData.ItemList[0].ItemSubType == 2)
			{
				if(_sprVipMark != null)
					_sprVipMark.gameObject.SetActive(true);
				if(_lbVip != null)
					_lbVip.gameObject.SetActive(true);
			}
			else
			{
				if(_sprVipMark != null)
					_sprVipMark.gameObject.SetActive(false);
				if(_lbVip != null)
					_lbVip.gameObject.SetActive(false);
			}

		}


		// A nonzero code is an item with its own atlas and slot color. Code 0 is a currency, whose
		// icon comes from the money table by ItemType in the contents atlas.
		if(System.Convert.ToInt32(ItemData.ItemList[0].ItemCode) != 0)
		{
			// Item Icon
			ItemInfo data = DbManager.Instance._data_Item_List.GetData(System.Convert.ToInt32(ItemData.ItemList[0].ItemCode));
			if(data == null)
			{
				NSDebug.DebugLogError("item code : " + ItemData.ItemList[0].ItemCode + " == null");
				return;
			}

			if(_rewardSlot != null)
			{
				_rewardSlot.color = ItemSlotUtil.GetSlotColor(data);
			}

			setAtlas(data.atlas);
			setIcon(data.icon_resouce);

		}
		else
		{
			setAtlas("Atlas/Contents/Contents");
			setIcon(GetSpriteName(ItemData.ItemList[0].ItemType));
		}

	}//RefreshUI()

	public void setAtlas(string value)
	{
		if(_rewardIcon == null)
			return;

		// If the atlas is not found, a warning is logged and the previous atlas stays in place.
		UIAtlas atlas = Resources.Load(value, typeof(UIAtlas)) as UIAtlas;
		if(atlas != null)
		{
			_rewardIcon.atlas = atlas;
		}
		else
		{
			NSDebug.DebugLogWarning("UIAtlas atlas == null " + value);
		}
		
	}//	setAtlas()

	public void setIcon(string value)
	{
		if(_rewardIcon == null)
			return;

		_rewardIcon.spriteName = value;

	}//	setIcon()

	public void setAmount(string value)
	{
		if(_rewardValue != null)
		{
			_rewardValue.text = value;
		}

	}//	setAmount()

	/// <summary>
	/// Searches the money table linearly and returns the icon of the first entry with this type, or
	/// an empty string if none matches.
	/// </summary>
	public string GetSpriteName(int Type_)
	{
		foreach(MoneyInfo info in DbManager.Instance._data_Money._dataList)
		{
			if(Type_ == info.type)
			{
				return info.icon;
			}
		}
		return string.Empty;
	}

}//	// AttendanceUI_Item
