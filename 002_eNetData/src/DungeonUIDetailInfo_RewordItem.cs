/*
 * One reward slot in the dungeon detail view. Setup looks up the reward's item and fills the
 * amount, slot color, atlas and icon, while Clear empties them. The stored reward is what
 * OnPress_Item later uses to show the item tooltip at the slot's position and size.
 */
using UnityEngine;

public class DungeonUIDetailInfo_RewordItem : MonoBehaviour
{
	public UISprite				_itemIcon		= null; // 아이템 아이콘
	public UISprite				_itemSlot		= null; // 아이템 슬롯
	public UILabel				_itemAmount		= null; // 아이템 개수

	/// <summary>
	/// Set only by a successful Setup and cleared by Clear; OnPress_Item does nothing while this is
	/// null.
	/// </summary>
	private Reward_GroupInfo	 _rewardInfo	= null;

	public void Clear()
	{
		_rewardInfo = null;

		if (_itemAmount != null)
		{
			_itemAmount.text = string.Empty;
		}

		if (_itemSlot != null)
		{
			_itemSlot.color = ItemSlotUtil.GetDefaultSlotColor ();
		}

		// Clear blanks the sprite name but leaves the last atlas on the icon.
		setIcon (string.Empty);
	}

	public void Setup(Reward_GroupInfo info)
	{
		if (info == null)
		{
			Clear ();
			return;
		}

		ItemInfo itemInfo = DbManager.Instance._data_Item_List.GetData (info.reward_index);
		if (itemInfo == null)
		{
			// When the item is not in the table, the previous reward and its display are kept.
			return;
		}

		_rewardInfo = info;

		if (_itemAmount != null)
		{
			_itemAmount.text = StringUtil.NumberText(info.reward_value);
		}

		if (_itemSlot != null)
		{
			_itemSlot.color = ItemSlotUtil.GetSlotColor (itemInfo);
		}

		setAtlas (itemInfo.atlas);
		setIcon (itemInfo.icon_resouce);
	}

	// Atlas 설정
	public void setAtlas(string value)
	{
		if (_itemIcon == null)
		{
			NSDebug.DebugLog ("보상 아이템 라벨이 지정이 되어 있지 않다.");
			return;
		}
		
		// When Resources.Load finds no atlas at this path, the icon keeps its current atlas and
		// only a warning is logged.
		UIAtlas atlas = Resources.Load(value, typeof(UIAtlas)) as UIAtlas;
		if (atlas != null)
		{
			_itemIcon.atlas = atlas;
		}
		else
		{
			NSDebug.DebugLogWarning("UIAtlas atlas == null " + value);
		}
	}

	// 아이콘 설정
	public void setIcon(string value)
	{
		if (_itemIcon == null)
		{
			NSDebug.DebugLog ("보상 아이템 라벨이 지정이 되어 있지 않다.");
			return;
		}
		
		_itemIcon.spriteName = value;
	}
	
	// 아이템 개수 설정
	public void setAmount(string value)
	{
		if (_itemAmount == null)
		{
			NSDebug.DebugLog ("보상 아이템 라벨이 지정이 되어 있지 않다.");
			return;
		}
		
		_itemAmount.text = value;
	}
	
	// 아이템 개수 얻기
	public string getAmount()
	{
		if (_itemAmount == null)
		{
			NSDebug.DebugLog ("보상 아이템 라벨이 지정이 되어 있지 않다.");
			return string.Empty;
		}
		
		return _itemAmount.text;
	}
	
	public void SetVisible_Amount(bool value)
	{
		if (_itemAmount == null)
		{
			NSDebug.DebugLog ("보상 아이템 라벨이 지정이 되어 있지 않다.");
			return;
		}
		
		_itemAmount.gameObject.SetActive (value);
	}

	public void OnPress_Item ()
	{
		// A reward_index of zero or less is treated as no item.
		if (_rewardInfo == null || _rewardInfo.reward_index <= 0)
		{
			return;
		}

		ItemInfo info = DbManager.Instance._data_Item_List.GetData (_rewardInfo.reward_index);
		if (info == null)
		{
			return;
		}

		UIManager.Instance.ShowItemTooltip (
			info
			, _itemSlot.transform.position
			, _itemSlot.localSize
		                                    );
	}
};
