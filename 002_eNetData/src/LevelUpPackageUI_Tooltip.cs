/*
 * Shows a tooltip listing the items of one level-up reward, in up to five slots. Open moves the
 * panel to the given x while keeping its y and z, stores the reward, hides every slot widget, then
 * makes the panel visible and refreshes it. OnRefreshUI builds the title from the required level
 * and fills each slot through SetRewardItem. A click on the tooltip hides it.
 */
using UnityEngine;

public class LevelUpPackageUI_Tooltip : wUIElement
{
	/// <summary>
	/// Slot count filled on refresh. If the arrays are shorter, the getters return null and those
	/// widgets are skipped.
	/// </summary>
	private const int MAX_REWARD_ITEM_COUNT = 5;

	public UILabel _rewardName;
	public UILabel _rewardDesc;
	public UILabel[] _rewardItemName;
	public UISprite[] _rewardItemSlot;
	public UISprite[] _rewardItemIcon;

	LevelUpPackageRewardItem _rewardInfo = null;

	public LevelUpPackageUI_Tooltip()
	{
	}

	void HideRewardItem()
	{
		if (null != _rewardItemName)
		{
			for (int i = 0; i < _rewardItemName.Length; ++i)
			{
				if (null != _rewardItemName[i])
				{
					_rewardItemName[i].gameObject.SetActive(false);
				}
			}
		}

		if (null != _rewardItemSlot)
		{
			for (int i = 0; i < _rewardItemSlot.Length; ++i)
			{
				if (null != _rewardItemSlot[i])
				{
					_rewardItemSlot[i].gameObject.SetActive(false);
				}
			}
		}

		if (null != _rewardItemIcon)
		{
			for (int i = 0; i < _rewardItemIcon.Length; ++i)
			{
				if (null != _rewardItemIcon[i])
				{
					_rewardItemIcon[i].gameObject.SetActive(false);
				}
			}
		}
	}

	public void Open(LevelUpPackageRewardItem info, Vector3 pos)
	{
		if(null == info)
		{
			return;
		}

		Vector3 curPos = gameObject.transform.position;
		curPos.x = pos.x;
		gameObject.transform.position = curPos;

		_rewardInfo = info;

		// OnRefreshUI touches only indices 0 to 4, so this keeps any extra array elements hidden.
		HideRewardItem();

		SetVisible(true);
		RefreshUI();
	}

	/// <summary>
	/// Returns null for an index outside the array or when the array is unassigned.
	/// </summary>
	UISprite GetItemSlot(int index)
	{
		if (null != _rewardItemSlot && 0 <= index && index < _rewardItemSlot.Length)
		{
			return _rewardItemSlot[index];
		}
		return null;
	}

	UISprite GetItemIcon(int index)
	{
		if (null != _rewardItemIcon && 0 <= index && index < _rewardItemIcon.Length)
		{
			return _rewardItemIcon[index];
		}
		return null;
	}


	UILabel GetItemName(int index)
	{
		if (null != _rewardItemName && 0 <= index && index < _rewardItemName.Length)
		{
			return _rewardItemName[index];
		}
		return null;
	}

	void SetRewardItem(UISprite slot, UISprite icon, UILabel name, eDetailItemType itemType, int itemIndex, int itemCount)
	{
		ItemInfo itemInfo = null;
		// A positive item index is looked up first; otherwise, or if that lookup finds nothing,
		// the lookup falls back to the item type. If neither finds data, all three widgets are
		// hidden and the slot shows as empty.
		if (itemIndex > 0)
		{
			itemInfo = DbManager.Instance._data_Item_List.GetData(itemIndex);
		}

		if(null == itemInfo)
		{
			itemInfo = DbManager.Instance._data_Item_List.GetData_byType(itemType);
		}

		if (null != slot)
		{
			slot.gameObject.SetActive(null != itemInfo);
			if (null != itemInfo)
			{
				slot.color = ItemSlotUtil.GetSlotColor(itemInfo);
			}
		}

		if (null != icon)
		{
			icon.gameObject.SetActive(null != itemInfo);
			if (null != itemInfo)
			{
				icon.spriteName = itemInfo.icon_resouce;
				// Hidden again when the icon sprite name does not resolve.
				icon.gameObject.SetActive(icon.isValid);
			}
		}

		if (null != name)
		{
			name.gameObject.SetActive(null != itemInfo);
			if (null != itemInfo)
			{
				string itemName = StringUtil.GetString(itemInfo.name);
				// Shows the localized item name, then "x", then the count.
				name.text = string.Format("{0} x {1}", itemName, StringUtil.NumberText(itemCount));
			}
		}
	}

	public override void OnRefreshUI()
	{
		base.OnRefreshUI();

		if(null == _rewardInfo)
		{
			return;
		}

		if (null != _rewardName)
		{
			if (null != _rewardInfo)
			{
				string levelName = null;
				if (_rewardInfo.RequireLevel == 0)
				{
					levelName = StringUtil.GetString("RewardAtOnce");
				}
				else
				{
					levelName = string.Format("Lv.{0}", _rewardInfo.RequireLevel);
				}
				_rewardName.text = StringUtil.GetString("ToolTip_LevelUpPackage", levelName);
			}
			else
			{
				_rewardName.text = string.Empty;
			}
		}

		if (null != _rewardDesc)
		{
			_rewardDesc.text = StringUtil.GetString("ToolTip_LevelUpPackage_Des");
		}

		if (null != _rewardInfo)
		{
			for (int i = 0; i < MAX_REWARD_ITEM_COUNT; ++i)
			{
				SetRewardItem(GetItemSlot(i), GetItemIcon(i), GetItemName(i), _rewardInfo.GetRewardItemType(i), _rewardInfo.GetRewardItemIndex(i), _rewardInfo.GetRewardItemAmount(i));
			}
		}
	}

	public void OnClick_Me()
	{
		SetVisible(false);
	}

}
