/*
 * Tooltip that shows a reward entry's name and its two reward items. Open moves the panel to the
 * given world x while keeping its own y and z, stores the info and refreshes. OnRefreshUI fills
 * pair 0 from the reward_*1 fields and pair 1 from the reward_*2 fields through SetRewardItem.
 * Tapping the tooltip hides it.
 */
using UnityEngine;

public class PlayTimeEventUI_Tooltip : wUIElement
{
	public UILabel _rewardName;
	public UILabel[] _rewardItemName;
	public UISprite[] _rewardItemSlot;
	public UISprite[] _rewardItemIcon;

	private LoginRewardsInfo _rewardInfo;

	public void Open(LoginRewardsInfo info, Vector3 pos)
	{
		if (info == null)
		{
			return;
		}

		Vector3 newPos = this.gameObject.transform.position;
		newPos.x = pos.x;
		this.gameObject.transform.position = newPos;

		_rewardInfo = info;
		SetVisible(true);
		RefreshUI();
	}

	/// <summary>
	/// A missing array or an out-of-range index returns null, and SetRewardItem then skips that
	/// widget.
	/// </summary>
	private UISprite GetItemSlot(int index)
	{
		if (_rewardItemSlot != null && 0 <= index && index < _rewardItemSlot.Length)
		{
			return _rewardItemSlot[index];
		}

		return null;
	}

	private UISprite GetItemIcon(int index)
	{
		if (_rewardItemIcon != null && 0 <= index && index < _rewardItemIcon.Length)
		{
			return _rewardItemIcon[index];
		}

		return null;
	}

	private UILabel GetItemName(int index)
	{
		if (_rewardItemName != null && 0 <= index && index < _rewardItemName.Length)
		{
			return _rewardItemName[index];
		}

		return null;
	}

	private void SetRewardItem(UISprite slot, UISprite icon, UILabel name, int itemType, int itemIndex, int itemCount)
	{
		ItemInfo itemInfo = null;

		// A positive item index looks up that exact item. An index of 0 or less, or one with no
		// entry, falls back to the item for the given type. If neither is found, the slot, icon
		// and name are all hidden.
		if (itemIndex > 0)
		{
			itemInfo = DbManager.Instance._data_Item_List.GetData(itemIndex);
		}
		if (itemInfo == null)
		{
			itemInfo = DbManager.Instance._data_Item_List.GetData_byType((eDetailItemType)itemType);
		}

		if (slot != null)
		{
			slot.gameObject.SetActive(itemInfo != null);
			if (itemInfo != null)
			{
				slot.color = ItemSlotUtil.GetSlotColor(itemInfo);
			}
		}

		if (icon != null)
		{
			icon.gameObject.SetActive(itemInfo != null);
			if (itemInfo != null)
			{
				icon.spriteName = itemInfo.icon_resouce;
				icon.gameObject.SetActive(icon.isValid);
			}
		}

		if (name != null)
		{
			name.gameObject.SetActive(itemInfo != null);
			if (itemInfo != null)
			{
				string itemName = StringUtil.GetString(itemInfo.name);
				// For example, a count of 3 shows as the localized item name followed by " x 3".
				name.text = string.Format("{0} x {1}", itemName, itemCount);
			}
		}
	}

	public override void OnRefreshUI()
	{
		base.OnRefreshUI();

		if (_rewardInfo == null)
		{
			return;
		}

		if (_rewardName != null)
		{
			_rewardName.text = StringUtil.GetString(_rewardInfo.name);
		}

		SetRewardItem(GetItemSlot(0), GetItemIcon(0), GetItemName(0), _rewardInfo.reward_type1, _rewardInfo.reward_index1, _rewardInfo.reward_value1);
		SetRewardItem(GetItemSlot(1), GetItemIcon(1), GetItemName(1), _rewardInfo.reward_type2, _rewardInfo.reward_index2, _rewardInfo.reward_value2);
	}

	public void OnClick_Me()
	{
		SetVisible(false);
	}
}
