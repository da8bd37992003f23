/*
 * A confirmation popup for removing an equipped item from a hero, which costs gold. OpenUI stores
 * the hero and item, shows the popup and refreshes it. OnRefreshUI draws the item's options and
 * icon and the removal cost from the grade data. OK checks busy and gold, then starts a coroutine
 * that sends the take-off request and waits for its callback. On success it deducts the same cost
 * from the local gold and notifies the hero, equipment and inventory UIs, and the popup closes
 * either way.
 */
using 	UnityEngine;
using 	System;
using 	System.Collections;
using 	System.Collections.Generic;

public class ItemEquipmentTakeOffUI : wUIPopup
{
  #region Member Variables

	public UISprite					_item_Slot;
	public UILabel[]				_item_Options;
	public UISprite					_item_Item;
	public UILabel					_message;
	public UILabel					_cost;

	/// <summary>
	/// Raised while the request is pending. CanTakeOffItem rejects with "Busy" while it is raised.
	/// </summary>
	private	bool					_busy = false;
	private HeroSlot				_hero = new HeroSlot();
	private ItemSlot				_itemData = new ItemSlot();

  #endregion // Member Variables



  #region Main Methods

  public ItemEquipmentTakeOffUI() : base(eUI.ItemEquipmentTakeOff)
  {
  }

	private void Clear()
	{
		this._hero.Clear();
		this._itemData.Clear();
		this._busy = false;
	}

	/// <summary>
	/// A null or empty item leaves the popup hidden with its state cleared. A missing hero only
	/// leaves the hero copy empty.
	/// </summary>
	public void OpenUI(HeroSlot hero, ItemSlot item)
	{
		this.Clear();
		if (item == null || item.IsEmpty())
			return;

		if (hero != null && !hero.IsEmpty())
			this._hero.Copy(hero);

		if (item != null && !item.IsEmpty())
			this._itemData.Copy(item);

		SetVisible(true);
		RefreshUI();
	}

  #endregion // Main Methods



  #region UI Methods


	private void ClearOptions(UILabel[] options)
	{
		if (options == null)
			return;

		for (int i = 0; i < options.Length; ++i)
		{
			if (options[i] != null)
				options[i].text = string.Empty;
		}
	}

	/// <summary>
	/// Fills labels up to the smaller of the label count and the option count. Options of type None
	/// keep their label blank so labels stay aligned with option indices.
	/// </summary>
	private void SetOptions(ItemSlot item, UILabel[] options)
	{
		this.ClearOptions(options);

		if (options == null || item == null || item.IsEmpty())
			return;

		int optionCount = item.GetOptionCount();
		for (int i = 0; i < options.Length && i < optionCount; ++i)
		{
			UILabel label = options[i];
			if (label == null)
				continue;

			eItemOption optionType = item.GetOptionTypeAt(i);
			if (optionType == eItemOption.None)
				continue;

			label.text = string.Format(
				"{0} [FF8400]+{1}[-]",
				item.GetOptionNameAt(i),
				item.GetOptionValueAt(i)
				);
		}
	}

  public override void OnRefreshUI()
  {
    base.OnRefreshUI();

		if (this._itemData == null || this._itemData.IsEmpty())
			return;

		// The cost is computed from the stored item on every refresh, with the same function used
		// by the gold check and the deduction.
		int cost = ns.Single<GameInfo>.Instance.IGrade.GetRemoveEquipCost(this._itemData);
		ItemInfo itemData = this._itemData.GetItemInfo();

		this.ClearOptions(this._item_Options);
		this.SetOptions(this._itemData, this._item_Options);

		if (this._message != null)
			this._message.text = StringUtil.GetString("ItemEquip_TakeOff_Description");

		if (this._cost != null)
			this._cost.text = StringUtil.NumberText(cost);


		if (this._item_Slot != null)
		{
			this._item_Slot.color = ItemSlotUtil.GetSlotColor(itemData);
		}
		if (this._item_Item != null)
		{
			this._item_Item.spriteName = itemData != null ? itemData.icon_resouce : string.Empty;
			this._item_Item.gameObject.SetActive(this._item_Item.isValid);
		}
  }

	/// <summary>
	/// An item with ItemID 0 skips the cost test and passes. Otherwise the gold check fails, e.g.,
	/// when the cost is 500 and the user lacks 500 gold, err becomes the no-cost message.
	/// </summary>
	public bool CanTakeOffItem(ItemSlot item, out string err)
	{
		err = null;
		if (this._busy)
		{
			err = StringUtil.GetString("Busy");
			return false;
		}

		if (item != null && item.ItemID != 0)
		{
			int cost = ns.Single<GameInfo>.Instance.IGrade.GetRemoveEquipCost(item);
			if (ns.Single<GameInfo>.Instance.User.HasGold(cost) == false)
			{
				err = StringUtil.GetString("ItemEquip_TakeOff_NoCost");
				return false;
			}
		}
		return true;
	}

	public IEnumerator RequestTakeOffItem(HeroSlot hero, ItemSlot item)
	{
		string err = null;
		if (CanTakeOffItem(item, out err) == false)
		{
			Close();
			yield break;
		}

		this._busy = true;

		bool wait = true;
		bool success = false;
		// 0 is sent when no hero was stored.
		long heroID = hero != null && !hero.IsEmpty() ? hero.HeroKey : 0;
		GameServer.Instance.Request.request_TakeOffItem(
			heroID,
			item.ItemID,
			(data, state) =>
			{
				success = (state == eNetData.Common.eResType.ERROR_SUCCESS);
				wait = false;
			});

		// Yields one frame at a time until the request callback clears wait.
		while (wait)
			yield return null;

		if (success)
		{
			// The deducted amount is recomputed from the stored item, so it matches the cost shown
			// and checked.
			int cost = ns.Single<GameInfo>.Instance.IGrade.GetRemoveEquipCost(this._itemData);
			ns.Single<GameInfo>.Instance.User.DecreaseGold(cost);
			UIManager.Instance.RefreshUI(eUI.HeroInfo);
			UIManager.Instance.SendCommand(eUI.ItemEquipment, "TakeOffItemResult");
			UIManager.Instance.SendCommand(eUI.ItemInventory, "TakeOffItemResult");
			UIManager.Instance.LineMessage(StringUtil.GetString("ItemEquip_TakeOff_Success"));
		}
		else
		{
			UIManager.Instance.OpenMessageBox1(
				StringUtil.GetString("Ok"),
				StringUtil.GetString("ItemEquip_TakeOff_Fail"),
				null);
		}
		
		// Released before Close on both outcomes.
		this._busy = false;
		Close();
	}

	public void OnClick_Ok()
	{
		string message = null;
		bool result = true;

		result = CanTakeOffItem(this._itemData, out message);
		if (result)
		{
			StartCoroutine(RequestTakeOffItem(this._hero, this._itemData));
		}

		if (result == false)
		{
			if (string.IsNullOrEmpty(message) == false)
				UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), message);
			Close();
		}
	}

  public void OnClick_Cancel()
  {
    Close();
  }
  #endregion // UI Methods
}
