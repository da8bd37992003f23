/*
 * Manages one equipment slot of a hero. It shows the item in that slot, lets the player pick a
 * replacement or a socket item from a list, and passes equip, take-off and socket requests to
 * confirmation popups. Open(hero, oldItem, slotType) stores copies of its inputs and then opens
 * the window. OnOpen resets the grade, mix and stat calculators, draws the slot panel, sets the
 * enchant, promotion and composite buttons, and resets the list to the slot type. Result commands
 * arrive through OnCommand; each result handler reloads the hero from the inventory, re-reads the
 * slot, drops the pending candidate and rebuilds the list.
 */
using UnityEngine;
using System;

public class ItemEquipmentUI : wUIPopup {

    // 장착 정보.
    public GameObject _noOldItemInfo;
    public UILabel _noOldItemLabel;
    /// <summary>
    /// Besides showing the slot's item, this panel supplies the selected socket index that
    /// EquipSocket reads.
    /// </summary>
    public ItemEquipmentUI_ItemInfo_OldItem _oldItemInfo;
    /// <summary>
    /// Shows the candidate picked from the list. It is visible only from OnSelect_Item until a
    /// result handler, ShowItemList or OnSelect_Socket hides it again.
    /// </summary>
    public ItemEquipmentUI_ItemInfo_NewItem _newItemInfo;

    // 아이템 목록.
    public ItemEquipmentUI_ItemList _itemList;

    // 상태.
    private HeroSlot _heroData = new HeroSlot();
    /// <summary>
    /// Item currently in the slot, or empty when the slot is vacant. After equip and socket results
    /// it is re-read from the reloaded hero.
    /// </summary>
    private ItemSlot _oldItemData = new ItemSlot();
    /// <summary>
    /// Candidate chosen from the list. After an equip result, its equip index is used to find which
    /// slot of the hero to re-read.
    /// </summary>
    private ItemSlot _newItemData = new ItemSlot();


    // 열릴 창 타입.
    private eDetailItemType _slotType = eDetailItemType.None;

    // 버튼 동작 시작.
    private bool _isBusy = false;


    public UIButton _itemEnchantButton;
    public UIButton _itemPromotionButton;
    public UIButton _itemCompositeButton;

    /// <summary>
    /// Registers the popup under eUI.ItemEquipment with the base class.
    /// </summary>
    public ItemEquipmentUI()
        : base(eUI.ItemEquipment)
    {
    }

    /// <summary>
    /// 상태 초기화.
    /// </summary>
    private void Clear() {
        // The slot objects are cleared in place and never reassigned, so these fields are never
        // null after construction.
        _isBusy = false;

        // 데이터 초기화.
        _heroData.Clear();
        _oldItemData.Clear();
        _newItemData.Clear();

        _slotType = eDetailItemType.None;
    }

    public void Open(HeroSlot hero, ItemSlot oldItem, eDetailItemType slotType) {
        // Clearing first means that a null or empty argument leaves an empty slot rather than data
        // from an earlier opening.
        Clear();

        // null 체크.
        if (hero != null && !hero.IsEmpty()) {
            // The hero's data goes into this window's own slot object through Copy; the caller's
            // reference is not kept.
            _heroData.Copy(hero);
        }

        if (oldItem != null && !oldItem.IsEmpty()) {
            _oldItemData.Copy(oldItem);
        }

        // 열릴 창 타입.
        _slotType = slotType;

        // 창 열기.
        Open();
    }

    /// <summary>
    /// 초기화 처리.
    /// </summary>
    public override void OnInitialize() {
        // base_ 호출.
        base.OnInitialize();

        // 장착 정보 UI (구).
        if (_oldItemInfo != null) {
            // Each sub-panel is optional, and unassigned ones are skipped.
            _oldItemInfo.Initialize();
        }

        // 장착 정보 UI (신).
        if (_newItemInfo != null) {
            _newItemInfo.Initialize();
        }

        // 아이템 목록 초기화.
        if (_itemList != null) {
            _itemList.Initialize();
        }
    }

    /// <summary>
    /// 창 열릴 때 처리.
    /// </summary>
    public override void OnOpen(params object[] parameters) {
        // base_처리.
        base.OnOpen(parameters);

        // 계산 초기화.
        GameInfo.Instance.IGrade.Initialize();
        // The three calculators are reset on every opening, before any panel or button below is
        // set up.
        GameInfo.Instance.IMix.Initialize();
        GameInfo.Instance.IStat.Initialize();

        // 구 아이템 정보 UI 갱신.
        UpdateOldItemInfo();

        // 하단 버튼.
        SetActiveButton(_oldItemData);

        // 새 아이템 정보 숨김.
        if (_newItemInfo != null) {
            // The candidate panel always starts hidden; OnSelect_Item shows it.
            _newItemInfo.SetVisible(false);
        }

        // 아이템 목록 원래 모드로 환원.
        if (_itemList != null) {
            // The list goes back to the slot type stored by Open.
            _itemList.Setup(_slotType);
        }
    }

    /// <summary>
    /// Reloads the hero from the inventory by HeroID. If the inventory no longer returns it, the
    /// hero is cleared, so later checks report that no hero is selected. An empty hero is left
    /// untouched.
    /// </summary>
    private void UpdateHeroData() {
        if (_heroData != null && !_heroData.IsEmpty()) {
            HeroSlot info = GameInfo.Instance.HeroInven.GetHero(_heroData.HeroID);
            if (info != null && !info.IsEmpty()) {
                _heroData.Copy(info);
            } else {
                _heroData.Clear();
            }
        }
    }

    /// <summary>
    /// 구 아이템 정보 UI 갱신.
    /// </summary>
    private void UpdateOldItemInfo() {
        if (_oldItemData != null && !_oldItemData.IsEmpty()) {
            if (_noOldItemInfo != null) {
                _noOldItemInfo.SetActive(false);
            }

            if (_oldItemInfo != null) {
                _oldItemInfo.Setup(_oldItemData);
            }
        } else {
            // 비우기
            if (_noOldItemLabel != null) {
                // With no item in the slot, the label is refilled from the string table each time
                // before the placeholder is shown.
                _noOldItemLabel.text = StringUtil.GetString("Hero_ItemSlot_Empty");
            }

            if (_noOldItemInfo != null) {
                _noOldItemInfo.SetActive(true);
            }

            if (_oldItemInfo != null) {
                _oldItemInfo.SetVisible(false);
            }
        }
    }


    #region 장착/탈착/소켓

    /// <summary>
    /// 아이템 장착 가능한지 체크.
    /// </summary>
    /// <param name="item">Item.</param>
    private bool CanEquipItem(ItemSlot item, out string err) {
        // The checks run in order (busy, hero present, then the hero's own rules) and return at
        // the first failure. The hero's check writes err itself.
        err = null;

        if (_isBusy) {
            err = StringUtil.GetString("Busy");
            return false;
        }

        if (_heroData == null || _heroData.IsEmpty()) {
            err = StringUtil.GetString("ItemEquip_NotSelectHero");
            return false;
        }

        if (!_heroData.CanEquipItem(item, out err)) {
            return false;
        }

        return true;
    }

    /// <summary>
    /// 아이템 탈착 가능한지 체크.
    /// </summary>
    public bool CanTakeOffItem(ItemSlot item, out string err) {
        // Only an item with a nonzero ItemID is checked for the gold cost, so a null item or an ID
        // of 0 passes.
        err = null;

        if (_isBusy) {
            err = StringUtil.GetString("Busy");
            return false;
        }

        if (item != null && item.ItemID != 0) {
            // 비용 체크
            int cost = GameInfo.Instance.IGrade.GetRemoveEquipCost(item);
            if (!GameInfo.Instance.User.HasGold(cost)) {
                err = StringUtil.GetString("ItemEquip_TakeOff_NoCost");
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// 아이템 목록.
    /// </summary>
    public void ShowItemList() {
        // Drops the pending candidate and returns from its detail panel to the list.
        _newItemData.Clear();

        if (_newItemInfo != null && _newItemInfo.IsVisible) {
            _newItemInfo.SetVisible(false);
        }

        if (_itemList != null) {
            _itemList.SetVisible(true);
        }
    }

    /// <summary>
    /// 커멘드.
    /// </summary>
    public override void OnCommand(string cmd, string param) {
        // The base class handles the command first. An empty command or an unknown name does
        // nothing here.
        base.OnCommand(cmd, param);

        if (string.IsNullOrEmpty(cmd)) {
            return;
        }

        if (cmd == "EquipItemResult") {
            // 아이템 장착 결과.
            OnEquipItemResult();

        } else if (cmd == "TakeOffItemResult") {
            // 아이템 탈착 결과.
            OnTakeOffItemResult();

        } else if (cmd == "AttachSocketResult") {
            // 소켓 부착 결과.
            OnAttachSocketResult();
        }
    }

    public override void OnRefreshUI() {
     base.OnRefreshUI();
    }
    /// <summary>
    /// Called with the item after an enhancement. Unlike the result handlers, the slot is taken
    /// from the argument rather than from the reloaded hero. The buttons are set from that item
    /// before the hero is reloaded, and a null or empty item clears the slot. The list returns to
    /// equip mode.
    /// </summary>
    public void OnEnchantItemRefreshUI(ItemSlot item)
    {
        SetActiveButton(item);
        
        UpdateHeroData();
        
        ItemSlot equipItem=item;
        if (equipItem != null && !equipItem.IsEmpty())
        {
            _oldItemData.Copy(equipItem);
        }
        else
        {
            _oldItemData.Clear();
        }
        UpdateOldItemInfo();

        if (_itemList != null)
        {
            _itemList.RebuildItemList();
            _itemList.ShowEquipItems();
        }
    }
    /// <summary>
    /// 아이템 장착 결과.
    /// </summary>
    private void OnEquipItemResult() {
        // 선택한 히어로 갱신.
        UpdateHeroData();

        // 대상 아이템 갱신.
        ItemSlot equipItem = null;
        // The slot is found through the candidate's equip index on the reloaded hero. If the hero
        // or the candidate is empty, equipItem stays null, so all three buttons are turned off and
        // the slot is cleared.
        if (_heroData != null && !_heroData.IsEmpty() &&
            _newItemData != null && !_newItemData.IsEmpty()) {
            equipItem = _heroData.GetEquipItemAt(_newItemData.GetEquipIndex());
        }

        SetActiveButton(equipItem);
        
        if (equipItem != null && !equipItem.IsEmpty()) {
            _oldItemData.Copy(equipItem);
        } else {
            _oldItemData.Clear();
        }

        // The candidate is cleared only after the lookup above has used its equip index.
        _newItemData.Clear();

        // 구 아이템 정보 UI 갱신.
        UpdateOldItemInfo();

        // 신 아이템 정보 숨김.
        if (_newItemInfo != null) {
            _newItemInfo.SetVisible(false);
        }

        // 아이템 목록 갱신.
        if (_itemList != null) {
            _itemList.RebuildItemList();
            _itemList.ShowEquipItems();
        }
    }

    /// <summary>
    /// 아이템 탈착 결과.
    /// </summary>
    private void OnTakeOffItemResult() {
        // 선택한 히어로 갱신.
        UpdateHeroData();

        // After a take-off the slot is vacant, so both the slot item and the candidate are dropped
        // without a lookup.
        _oldItemData.Clear();
        _newItemData.Clear();

        // The slot is empty now, so the item buttons are turned off.
        SetActiveButton(null);

        // 구 아이템 정보 UI 갱신.
        UpdateOldItemInfo();

        // 신 아이템 정보 숨김.
        if (_newItemInfo != null) {
            _newItemInfo.SetVisible(false);
        }

        // 아이템 목록 갱신.
        if (_itemList != null) {
            _itemList.RebuildItemList();
            _itemList.ShowEquipItems();
        }
    }
    /// <summary>
    /// 소켓 부착 결과.
    /// </summary>
    private void OnAttachSocketResult() {
        // 선택한 히어로 갱신.
        UpdateHeroData();

        // 대상 아이템 갱신.
        ItemSlot equipItem = null;
        // A socket result re-reads the same slot through the current item's equip index, so the
        // slot item must still be set. The buttons are not changed here.
        if (_heroData != null && !_heroData.IsEmpty() &&
            _oldItemData != null && !_oldItemData.IsEmpty()) {
            equipItem = _heroData.GetEquipItemAt(_oldItemData.GetEquipIndex());
        }

        if (equipItem != null && !equipItem.IsEmpty()) {
            _oldItemData.Copy(equipItem);
        } else {
            _oldItemData.Clear();
        }

        _newItemData.Clear();

        // 구 아이템 정보 UI 갱신 (장착 슬롯 + 소켓 부착 결과 갱신).
        UpdateOldItemInfo();

        // 신 아이템 정보 숨김.
        if (_newItemInfo != null) {
            _newItemInfo.SetVisible(false);
        }

        // 아이템 목록 갱신.
        if (_itemList != null) {
            _itemList.RebuildItemList();
            // After a socket result the list stays in socket mode, while equip and take-off
            // results switch it to equip items.
            _itemList.ShowSocketItems();
        }
    }

    /// <summary>
    /// 장착 아이템과 무기/방패/투구 등 사운드 재생.
    /// </summary>
    /// <param name="item">Item.</param>
    private void PlayEquipSound(ItemSlot item) {
        if (item == null || item.IsEmpty()) {
            return;
        }

        ItemInfo info = item.GetItemInfo();
        if (info == null) {
            return;
        }

        // Weapon and Armor each have their own sound, and Ring and Necklace share one. Any other
        // type, or an item without info, plays nothing.
        switch (info.type) {
            case eDetailItemType.Weapon:
                SoundManager.Instance.PlayEffectSound("wearitem_03");
                break;
            case eDetailItemType.Armor:
                SoundManager.Instance.PlayEffectSound("wearitem_01");
                break;
            case eDetailItemType.Ring:
            case eDetailItemType.Necklace:
                SoundManager.Instance.PlayEffectSound("wearitem_02");
                break;
        }
    }

    /// <summary>
    /// 장착.
    /// </summary>
    /// <param name="equipItem">Equip item.</param>
    public void EquipItem(ItemSlot equipItem) {
        string err = null;
        // Nothing changes here. If the check passes, a confirmation popup gets the hero, the
        // current slot item and the candidate. If it fails, the message is shown in a one-button
        // box, and an empty message shows nothing.
        if (CanEquipItem(equipItem, out err)) {

            // 확인창 띄우기.
            ItemEquipmentConfirmUI popup = UIManager.Instance.CreatePopup(eUI.ItemEquipmentConfirm) as ItemEquipmentConfirmUI;
            if (popup != null) {
                popup.OpenEquip(_heroData, _oldItemData, equipItem);
            }
        } else {
            if (!string.IsNullOrEmpty(err)) {
                UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), err, null);
            }
        }
    }

    /// <summary>
    /// 탈착.
    /// </summary>
    /// <param name="equipItem">Equip item.</param>
    public void TakeOffItem(ItemSlot equipItem) {
        string err = null;
        if (CanTakeOffItem(equipItem, out err)) {
            // 확인창 띄우기.
            ItemEquipmentTakeOffUI popup = UIManager.Instance.CreatePopup(eUI.ItemEquipmentTakeOff) as ItemEquipmentTakeOffUI;
            if (popup != null) {
                // The popup receives the current slot item, not the argument; the argument is used
                // only for the gold check.
                popup.OpenUI(_heroData, _oldItemData);
            }
        } else {
            if (!string.IsNullOrEmpty(err)) {
                UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), err, null);
            }
        }
    }

    /// <summary>
    /// 소켓 장착.
    /// </summary>
    private bool CanEquipSocket(ItemSlot oldItem, ItemSlot socketItem, int socketIndex, out string err) {
        // The checks run in order and return at the first failure. Example: an item with 3 sockets
        // accepts indexes 0 to 2, while -1 or 3 fails with ItemEquip_Socket_SelectSlot. An item
        // with 0 sockets fails earlier with ItemEquip_Socket_NoSocket.
        err = null;

        if (_isBusy) {
            err = StringUtil.GetString("Busy");
            return false;
        }

        if (oldItem == null || oldItem.IsEmpty()) {
            err = StringUtil.GetString("ItemEquip_Socket_NotSelectItem");
            return false;
        }

        // 소켓 슬롯 체크.
        int socketSlotCount = oldItem.GetSocketCount();
        if (socketSlotCount <= 0) {
            // 소켓 슬롯 없음.
            err = StringUtil.GetString("ItemEquip_Socket_NoSocket");
            return false;
        }

        if (socketIndex < 0 || socketSlotCount <= socketIndex) {
            err = StringUtil.GetString("ItemEquip_Socket_SelectSlot");
            return false;
        }

        // 소켓 아이템 체크.
        if (socketItem == null || socketItem.IsEmpty()) {
            err = StringUtil.GetString("ItemEquip_Socket_NotSelectSocket");
            return false;
        }

        // The chosen item must be in the socket category to go into a socket.
        if (socketItem.GetItemInfo().sortType != eItemCategory.Socket) {
            err = StringUtil.GetString("ItemEquip_Socket_IsNotSocket");
            return false;
        }

        return true;
    }

    /// <summary>
    /// 소켓 장착.
    /// </summary>
    /// <param name="socketItem">Socket item.</param>
    public void EquipSocket(ItemSlot socketItem) {
        // Without the slot panel the index stays -1. For an item that has sockets, CanEquipSocket
        // then reports that no socket slot is selected.
        int index = -1;
        if (_oldItemInfo != null) {
            index = _oldItemInfo.SelectedSocketIndex();
        }

        string err = null;
        if (CanEquipSocket(_oldItemData, socketItem, index, out err)) {
            // 확인창 띄우기.
            ItemEquipmentConfirmUI popup = UIManager.Instance.CreatePopup(eUI.ItemEquipmentConfirm) as ItemEquipmentConfirmUI;
            if (popup != null) {
                popup.OpenSocket(_heroData, _oldItemData, socketItem, index);
            }
        } else {
            if (!string.IsNullOrEmpty(err)) {
                UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), err, null);
            }
        }
    }

    #endregion


    #region UI선택할 때마다

    /// <summary>
    /// 아이템 선택.
    /// </summary>
    /// <param name="item">Item.</param>
    public void OnSelect_Item(ItemSlot item) {
        // Empty picks are ignored. Otherwise the candidate is stored, the list is hidden, and the
        // detail panel is set up with the caller's item.
        if (item == null || item.IsEmpty()) {
            return;
        }

        _newItemData.Copy(item);

        // 목록을 숨기고 신규 아이템 정보 UI 표시.
        if (_itemList != null) {
            _itemList.SetVisible(false);
        }

        if (_newItemInfo != null) {
            _newItemInfo.Setup(item);
        }
    }


    /// <summary>
    /// 소켓 선택.
    /// </summary>
    /// <param name="index">Index.</param>
    public void OnSelect_Socket(int index) {
        // The index is not used here. The list switches to socket items only if it is hidden or in
        // another mode, and is otherwise left as is.
        if (_newItemInfo != null && _newItemInfo.IsVisible) {
            _newItemInfo.SetVisible(false);
        }

        if (_itemList != null) {
            if (!_itemList.IsVisible || !_itemList.IsSocketMode()) {
                // 목록을 숨기고 있거나 소켓 장착 모드가 아니면.
                _itemList.ShowSocketItems();
            }
        }
    }
    #endregion

    #region 버튼(10/01 추가)
    public void SetActiveButton(ItemSlot slot)
    {

        // All three buttons start disabled, so null, an item without info, or a type other than
        // Weapon, Armor, Ring or Necklace leaves them off. For those four types, an item below
        // maximum experience enables only enchant, and one at maximum enables promotion and
        // composite instead.
        _itemCompositeButton.isEnabled = false;
        _itemPromotionButton.isEnabled = false;
        _itemEnchantButton.isEnabled = false;
        
        if (slot == null || slot.GetItemInfo() == null) return;

        if (slot.GetItemInfo().type == eDetailItemType.Weapon || slot.GetItemInfo().type == eDetailItemType.Armor ||
            slot.GetItemInfo().type == eDetailItemType.Ring || slot.GetItemInfo().type == eDetailItemType.Necklace)
        {
            if (slot.GetIsMAXExp() == false)
            {
                _itemEnchantButton.isEnabled = true;
            }
            else if (slot.GetIsMAXExp() == true)
            {
                _itemPromotionButton.isEnabled = true;
                _itemCompositeButton.isEnabled = true;
            }
        }
    }
    public void OnClick_InfuseItem()
    {
        // Passes the slot item and then the hero in a two-element array. This window is hidden
        // rather than closed, so its slot data stays as it is; OnEnchantItemRefreshUI can refresh
        // it from the item it is given.
        object[] param = new object[2] { _oldItemData,_heroData};
        UIManager.Instance.OpenInfuseItem(param);
        this.SetVisible(false);
    }

    public void OnClick_CompositeItem()
    {
        // Same argument order as the infuse button: the slot item first, then the hero.
        object[] param = new object[2] { _oldItemData,_heroData };
        UIManager.Instance.OpenCompositeItem(param);
        this.SetVisible(false);
    }

    public void OnClick_PromotionItem()
    {
        // Same argument order as the other two buttons; this window is hidden, not closed.
        object[] param = new object[2] { _oldItemData,_heroData};
        UIManager.Instance.OpenPromotionItem(param);
        this.SetVisible(false);
    }
    #endregion
    #region 버튼
    // 닫기 버튼.
    public void OnClick_Close() {
        // Closes through the base popup.
        this.Close();
    }
    #endregion
}
