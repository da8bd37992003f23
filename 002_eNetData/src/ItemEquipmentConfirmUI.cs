/*
 * A confirmation popup for either equipping an item on a hero or attaching a socket stone into one
 * socket of an item. OpenEquip or OpenSocket stores the given slots in the popup's own slot
 * objects, shows the popup and triggers a refresh. OnRefreshUI then draws the currently held entry
 * (the equipped item, or the stone in the chosen socket) beside the new one. OnClick_Ok picks a
 * path by whether the new item's category is Socket, validates it, and starts a coroutine that
 * sends the server request, waits for its callback flag, notifies other UIs and closes the popup.
 * _busy is raised while a request is pending, and the Can checks reject with the "Busy" string
 * while it is raised.
 */
using 	UnityEngine;
using 	System.Collections;
using 	System.Collections.Generic;

public class ItemEquipmentConfirmUI : wUIPopup
{
  #region Member Variables

	public UISprite					_oldItem_Slot;
	public UISprite					_oldItem_Item;
	public UILabel[]				_oldItem_Options;
	public UISprite					_newItem_Slot;
	public UISprite					_newItem_Item;
	public UILabel[]				_newItem_Options;
	public UILabel					_message;

	private	bool					_busy = false;
	private HeroSlot				_hero = new HeroSlot();
	/// <summary>
	/// In equip mode this holds the item currently worn in the target slot. In socket mode it holds
	/// the item that receives the stone.
	/// </summary>
	private ItemSlot				_oldItemData = new ItemSlot();
	/// <summary>
	/// In equip mode this holds the item to equip. In socket mode it holds the socket stone, and
	/// its category is what selects the mode everywhere else.
	/// </summary>
	private ItemSlot				_newItemData = new ItemSlot();
	/// <summary>
	/// -1 means no socket was chosen. CanAttachSocket rejects any value outside 0 to socket count
	/// minus 1.
	/// </summary>
	private int						_socketIndex = -1;

  #endregion // Member Variables



  #region Main Methods



  public ItemEquipmentConfirmUI() : base(eUI.ItemEquipmentConfirm)
  {
  }

	/// <summary>
	/// Resets every field so a reused popup never shows data from its previous opening. It also
	/// releases _busy.
	/// </summary>
	private void Clear()
	{
		this._hero.Clear();
		this._oldItemData.Clear();
		this._newItemData.Clear();
		this._socketIndex = -1;
		this._busy = false;
	}

	/// <summary>
	/// When newItem is null or empty the popup stays hidden with all state cleared. Hero and
	/// oldItem are optional; a missing oldItem leaves its copy empty, which makes the refresh show
	/// the plain equip question instead of the change question.
	/// </summary>
	public void OpenEquip(HeroSlot hero,  ItemSlot oldItem, ItemSlot newItem)
	{
		this.Clear();

		if (newItem == null || newItem.IsEmpty())
			return;

		if (hero != null && !hero.IsEmpty())
			this._hero.Copy(hero);

		if (oldItem != null && !oldItem.IsEmpty())
			this._oldItemData.Copy(oldItem);

		if (newItem != null && !newItem.IsEmpty())
			this._newItemData.Copy(newItem);

		SetVisible(true);
		RefreshUI();
	}

	/// <summary>
	/// The receiving item is stored as the old data and the stone as the new data. socketIndex is
	/// kept unchecked until OK is pressed.
	/// </summary>
	public void OpenSocket(HeroSlot hero, ItemSlot item, ItemSlot socket, int socketIndex)
	{
		this.Clear();

		if (socket == null || socket.IsEmpty())
			return;

		if (hero != null && !hero.IsEmpty())
			this._hero.Copy(hero);

		if (item != null && !item.IsEmpty())
			this._oldItemData.Copy(item);

		if (socket != null && !socket.IsEmpty())
			this._newItemData.Copy(socket);

		this._socketIndex = socketIndex;

		SetVisible(true);
		RefreshUI();
	}

	public override void OnClose()
	{
		base.OnClose();
		StopCoroutine("RequestEquipItem");
		StopCoroutine("RequestEquipSocket");
	}

  #endregion // Main Methods



  #region UI Methods


	/// <summary>
	/// Blanks every label and tolerates a null array or null entries.
	/// </summary>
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
	/// Fills labels up to the smaller of the label count and the option count. For example, 4
	/// labels and 2 options fill labels 0 and 1, and labels 2 and 3 stay blank from ClearOptions.
	/// An option of type None leaves its own label blank, so labels stay aligned with option
	/// indices.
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

			// Produces the name, then "+value" wrapped in an NGUI color tag, e.g. a value of 12
			// gives "+12" inside the tag.
			label.text = string.Format(
				"{0} [FF8400]+{1}[-]",
				item.GetOptionNameAt(i),
				item.GetOptionValueAt(i)
				);
		}
	}

	/// <summary>
	/// A socket stone has two fixed option slots. Option 1 goes to label 0 and option 2 to label 1,
	/// and any further labels stay blank.
	/// </summary>
	private void SetOptions(SocketItemSlot socket, UILabel[] options)
	{
		this.ClearOptions(options);

		if (options == null || socket == null || socket.IsEmpty())
			return;

		if (options.Length > 0)
		{
			eItemOption optionType = socket.GetOption1_Type();
			UILabel label = options[0];

			if (label != null && optionType != eItemOption.None)
			{
				label.text = string.Format(
					"{0} [FF8400]+{1}[-]",
					socket.GetOption1_Name(),
					socket.GetOption1_Value()
					);
			}
		}

		if (options.Length > 1)
		{
			eItemOption optionType = socket.GetOption2_Type();
			UILabel label = options[1];
			if (label != null && optionType != eItemOption.None)
			{
				label.text = string.Format(
					"{0} [FF8400]+{1}[-]",
					socket.GetOption2_Name(),
					socket.GetOption2_Value()
					);
			}
		}

	}

  public override void OnRefreshUI()
  {
    base.OnRefreshUI();

		// Without a new item there is nothing to compare, so the previous drawing is left as it
		// was.
		if (this._newItemData == null || this._newItemData.IsEmpty())
			return;

		this.ClearOptions(this._oldItem_Options);
		this.ClearOptions(this._newItem_Options);

		ItemSlot oldItemSlot = null;
		SocketItemSlot oldSocketSlot = null;
		// A non-socket item is compared with the previously equipped item. A socket stone is
		// compared with whatever already sits in the chosen socket of the receiving item.
		if (this._newItemData.GetItemInfo().sortType != eItemCategory.Socket)
		{
			oldItemSlot = this._oldItemData;
		}
		else
		{
			if (this._oldItemData != null && !this._oldItemData.IsEmpty())
				oldSocketSlot = this._oldItemData.GetSocketAt(this._socketIndex);
		}

		// Either kind counts only when it is non-null and non-empty. This choice decides between
		// the change question and the equip question.
		bool oldItemExist = oldItemSlot != null && !oldItemSlot.IsEmpty();
		bool oldSocketExist = oldSocketSlot != null && !oldSocketSlot.IsEmpty();

		if (oldItemExist || oldSocketExist)
		{
			// 기존에 장착된 것이 있으면 이전 장비 정보를 그리고 '장착하시겠습니까?'를 출력.
			ItemInfo itemInfo = null;
			if (oldItemExist)
			{
				itemInfo = oldItemSlot.GetItemInfo();
				this.SetOptions(oldItemSlot, this._oldItem_Options);
			}
			else if (oldSocketExist)
			{
				itemInfo = oldSocketSlot.Info;
				this.SetOptions(oldSocketSlot, this._oldItem_Options);
			}

			if (this._oldItem_Slot != null)
			{
				this._oldItem_Slot.color = ItemSlotUtil.GetSlotColor(itemInfo);
			}
			if (this._oldItem_Item != null)
			{
				this._oldItem_Item.spriteName = itemInfo != null ? itemInfo.icon_resouce : string.Empty;
				// The icon object is shown only when the sprite name resolves to a valid sprite.
				// For example, it is hidden when itemInfo is null and the name is empty.
				this._oldItem_Item.gameObject.SetActive(this._oldItem_Item.isValid);
			}
			if (this._message != null)
				this._message.text = StringUtil.GetString("ItemEquip_ChangeAsk");
		}
		else
		{
			// 기존에 장착된 것이 없으면 이전 장비 슬롯을 비우고 '장착하시겠습니까?'를 출력.
			if (this._oldItem_Slot != null)
			{
				this._oldItem_Slot.color = ItemSlotUtil.GetDefaultSlotColor();
			}
			if (this._oldItem_Item != null)
			{
				this._oldItem_Item.gameObject.SetActive(false);
			}
			if (this._message != null)
				this._message.text = StringUtil.GetString("ItemEquip_EquipAsk");
		}

		// 장착할 새로운 아이템은 선택한 것을 그린다.
		if (this._newItem_Slot != null)
		{
			this._newItem_Slot.color = this._newItemData.GetSlotColor();
		}
		if (this._newItem_Item != null)
		{
			// The new item was checked as non-empty on open, so its info is read without a null
			// test.
			this._newItem_Item.spriteName = this._newItemData.GetItemInfo().icon_resouce;
			this._newItem_Item.gameObject.SetActive(this._newItem_Item.isValid);
		}
		this.SetOptions(this._newItemData, this._newItem_Options);
  }

	/// <summary>
	/// The checks run in order (busy, hero selected, then the hero's own equip rule), and the first
	/// failure supplies err.
	/// </summary>
	private bool CanEquipItem(HeroSlot hero, ItemSlot item, out string err)
	{
		err = null;
		if (this._busy)
		{
			err = StringUtil.GetString("Busy");
			return false;
		}

		if (hero == null || hero.IsEmpty())
		{
			err = StringUtil.GetString("ItemEquip_NotSelectHero");
			return false;
		}

		if (hero.CanEquipItem(item, out err) == false)
			return false;

		return true;
	}

	/// <summary>
	/// The checks run in order, and the first failure wins. For example, an item with 2 sockets and
	/// socketIndex 2 or -1 fails with the select-slot message before the stone itself is checked.
	/// </summary>
	private bool CanAttachSocket(ItemSlot item, ItemSlot socket, int socketIndex, out string err)
	{
		err = null;

		if (this._busy)
		{
			err = StringUtil.GetString("Busy");
			return false;
		}

		if (item == null || item.IsEmpty())
		{
			err = StringUtil.GetString("ItemEquip_Socket_NotSelectItem");
			return false;
		}

		int itemSocketCount = item.GetSocketCount();
		if (itemSocketCount <= 0)
		{
			err = StringUtil.GetString("ItemEquip_Socket_NoSocket");
			return false;
		}

		if (socketIndex < 0 || socketIndex >= itemSocketCount)
		{
			err = StringUtil.GetString("ItemEquip_Socket_SelectSlot");
			return false;
		}

		if (socket == null || socket.IsEmpty())
		{
			err = StringUtil.GetString("ItemEquip_Socket_NotSelectSocket");
			return false;
		}

		if (socket.GetItemInfo().sortType != eItemCategory.Socket)
		{
			err = StringUtil.GetString("ItemEquip_Socket_IsNotSocket");
			return false;
		}

		return true;
	}

	/// <summary>
	/// Polls the tutorial every frame. When it reports that the OK touch step has finished, it acts
	/// exactly as a click on OK.
	/// </summary>
	private void	Update()
	{
		if (Tutorial.IsTouchActionFinished(TutorialAction.eEventTouchType.ItemEquipmentConfirmUI_OKBtnTouch))
		{
			OnClick_Ok();
		}
	}

	/// <summary>
	/// The clip is chosen by detailed item type. Ring and necklace share one clip, and any other
	/// type plays nothing.
	/// </summary>
	private void	PlayEquipSound(ItemSlot item)
	{
		if (item == null || item.IsEmpty())
			return;

		ItemInfo info = item.GetItemInfo();
		if (info == null)
			return;

		switch (info.type)
		{
		case eDetailItemType.Weapon:	SoundManager.Instance.PlayEffectSound("wearitem_03", false); break;
		case eDetailItemType.Armor:		SoundManager.Instance.PlayEffectSound("wearitem_01", false); break;
		case eDetailItemType.Ring:		SoundManager.Instance.PlayEffectSound("wearitem_02", false); break;
		case eDetailItemType.Necklace:	SoundManager.Instance.PlayEffectSound("wearitem_02", false); break;
		}
	}

	public IEnumerator RequestEquipItem(HeroSlot hero, ItemSlot item)
	{
		string err = null;
		// A failed check still tells the tutorial that the OK step was processed, so a guided
		// sequence does not stall. The popup then closes without a request.
		if (CanEquipItem(hero, item, out err) == false)
		{
			Tutorial.SetNetworkProcess(TutorialAction.eEventTouchType.ItemEquipmentConfirmUI_OKBtnTouch);
			Close();
			yield break;
		}

		this._busy = true;

		bool wait = true;
		bool success = false;
		// 0 is sent when no hero was stored.
		long heroID = hero != null && !hero.IsEmpty() ? hero.HeroKey : 0;
		// The callback only sets the two flags. The loop below yields one frame at a time until
		// the callback clears wait.
		GameServer.Instance.Request.request_EquipItem(
			heroID,
			item.ItemID,
			item.GetEquipIndex(),
			(data, state) =>
			{
				success = (state == eNetData.Common.eResType.ERROR_SUCCESS);
				wait = false;
			});

		while (wait)
			yield return null;

		// On success this plays the sound, refreshes hero info, sends the result command to the
		// equipment and inventory UIs, advances the tutorial and shows a line message. On failure
		// the tutorial is advanced only when the message box is dismissed, with extra flags.
		if (success)
		{
			this.PlayEquipSound(this._newItemData);
			UIManager.Instance.RefreshUI(eUI.HeroInfo);
			UIManager.Instance.SendCommand(eUI.ItemEquipment, "EquipItemResult");
			UIManager.Instance.SendCommand(eUI.ItemInventory, "EquipItemResult");
			Tutorial.SetNetworkProcess(TutorialAction.eEventTouchType.ItemEquipmentConfirmUI_OKBtnTouch);
			UIManager.Instance.LineMessage(StringUtil.GetString("ItemEquip_Success"));
		}
		else
		{
			UIManager.Instance.OpenMessageBox1(
				StringUtil.GetString("Ok"),
				StringUtil.GetString("ItemEquip_Fail"),
				delegate
				{
					Tutorial.SetNetworkProcess(TutorialAction.eEventTouchType.ItemEquipmentConfirmUI_OKBtnTouch, true, false);
				});
		}

		// Released before Close so a later opening starts unblocked.
		this._busy = false;
		Close();
	}

	/// <summary>
	/// Follows the same request-and-wait pattern as RequestEquipItem, but sends the item, the stone
	/// and the socket index, and does not involve the tutorial.
	/// </summary>
	public IEnumerator RequestAttachSocket(HeroSlot hero, ItemSlot item, ItemSlot socket, int socketIndex)
	{
		string err = null;
		if (CanAttachSocket(item, socket, socketIndex, out err) == false)
		{
			Close();
			yield break;
		}

		this._busy = true;

		bool wait = true;
		bool success = false;
		long heroID = hero != null && !hero.IsEmpty() ? hero.HeroKey : 0;
		GameServer.Instance.Request.request_AttachSocket(
			heroID,
			item.ItemID,
			socket.ItemID,
			socketIndex,
			(data, state) =>
			{
				success = (state == eNetData.Common.eResType.ERROR_SUCCESS);
				wait = false;
			});

		while (wait)
			yield return null;

		if (success)
		{
			this.PlayEquipSound(this._newItemData);
			UIManager.Instance.RefreshUI(eUI.HeroInfo);
			UIManager.Instance.SendCommand(eUI.ItemEquipment, "AttachSocketResult");
			UIManager.Instance.SendCommand(eUI.ItemInventory, "AttachSocketResult");
			UIManager.Instance.LineMessage(StringUtil.GetString("ItemEquip_Socket_Success"));
		}
		else
		{
			UIManager.Instance.OpenMessageBox1(
				StringUtil.GetString("Ok"),
				StringUtil.GetString("ItemEquip_Socket_Fail"),
				delegate	{	});
		}

		this._busy = true;
		Close();
	}

	/// <summary>
	/// On success the started coroutine closes the popup itself. On failure the popup shows the
	/// reason if there is one, advances the tutorial and closes at once.
	/// </summary>
	public void OnClick_Ok()
	{
		string message = null;
		bool result = true;

		if (this._newItemData.GetItemInfo().sortType != eItemCategory.Socket)
		{
			result = this.CanEquipItem(this._hero, this._newItemData, out message);
			if (result)
			{
				StartCoroutine(RequestEquipItem(this._hero, this._newItemData));
			}
		}
		else
		{
			result = this.CanAttachSocket(this._oldItemData, this._newItemData, this._socketIndex, out message);
			if (result)
			{
				StartCoroutine(RequestAttachSocket(this._hero, this._oldItemData, this._newItemData, this._socketIndex));
			}
		}

		if (result == false)
		{
			if (string.IsNullOrEmpty(message) == false)
				UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), message);
			Tutorial.SetNetworkProcess(TutorialAction.eEventTouchType.ItemEquipmentConfirmUI_OKBtnTouch);
			Close();
		}
	}

  public void OnClick_Cancel()
  {
    Close();
  }
  #endregion // UI Methods
}
