/*
 * Lists the socket combine recipes the player has materials for, shows the selected recipe's icon
 * and name, and prices its 1, 5 and all-available combine buttons in gold. OnOpen reads the
 * recipes and builds one list item per recipe with at least one possible combine. Clicking an item
 * selects it through a delegate wired in SetButtonEvent. A combine click collects the material
 * item ids into _requestCombine, checks gold and material counts, and sends the ids to the server
 * in a coroutine guarded by _busy. After a successful combine, OnRefreshUI only rewrites the count
 * text of the existing list items.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SocketUpgradeUI : wUIDialog 
{
    private bool _busy;
    /// <summary>
    /// Most recently created list item. SetButtonEvent wires the click delegate to whatever this
    /// holds, so it must be set first.
    /// </summary>
    private SocketDicItemUI _item;
    /// <summary>
    /// Currently selected recipe item; null when nothing is listed, which SetBtnPrice handles by
    /// disabling all three buttons.
    /// </summary>
    private SocketDicItemUI _selectItem;

    public Transform _parent;
    private List<SocketDicItemUI> _socketDicList = new List<SocketDicItemUI>();
    public UIScrollView _socketDicScrollView;

    public UILabel _attrInfoTypeLabel;
    public UILabel _attrInfoSkillLabel;

    private List<SocketCombineData> _combineData;

    public UISprite _socketCombineIcon;

    public UILabel _btn1Value;
    public UILabel _btn2Value;
    public UILabel _btn3Value;

    public UIButton _objBtn1;
    public UIButton _objBtn2;
    public UIButton _objBtn3;

    public GameObject _outofStone;

    /// <summary>
    /// One entry per material unit to send, filled by GetAvailableCount and cleared by
    /// OnSetRequestCombineList before each fill.
    /// </summary>
    public List<long> _requestCombine = new List<long>();

    public SocketUpgradeUI()
        : base(eUI.SocketUpgrade)
    {

    }

    public bool IsBusy()
    {
        return _busy;
    }

    private void Clear()
    {
        _busy = false;
    }

    void initialze()
    {     
        _combineData = ns.Single<GameInfo>.Instance.SocketCombine.GetList();
    }

    public override void OnOpen(params object[] parameters)
    {
        base.OnOpen();

        Clear();
        initialze();

        SetSocketCombineList();
    }

    public override void OnClose()
    {
        base.OnClose();
    }

    /// <summary>
    /// Number of combines the materials allow. The amounts of all four required item indexes are
    /// summed and divided by require_itemVaule with integer division, so 3 + 4 + 0 + 0 units at 2
    /// per combine gives 3.
    /// </summary>
    public int GetAvailableCombineCount(SocketCombineData data)
    {
        int retVal = 0;
        Socket_CombineInfo info = data.GetInfo();

        int item1Amount = ns.Single<GameInfo>.Instance.ItemInven.GetItemAmount_ByItemIndex(info.require1_itemIndex);
        int item2Amount = ns.Single<GameInfo>.Instance.ItemInven.GetItemAmount_ByItemIndex(info.require2_itemIndex);
        int item3Amount = ns.Single<GameInfo>.Instance.ItemInven.GetItemAmount_ByItemIndex(info.require3_itemIndex);
        int item4Amount = ns.Single<GameInfo>.Instance.ItemInven.GetItemAmount_ByItemIndex(info.require4_itemIndex);

        retVal = (item1Amount + item2Amount + item3Amount + item4Amount) / info.require_itemVaule;
        return retVal;
    }

    public void SetSocketCombineList()
    {
        for (int i = 0; i < _combineData.Count; ++i)
        {
            int allAmount = GetAvailableCombineCount(_combineData[i]);

            if (allAmount <= 0)
                continue; //소지수 0이면 리스팅 안함

            _item = UIManager.Instance.CreatePopup(eUI.SocketDicItem) as SocketDicItemUI;
            _item.transform.parent = _parent;
            UISprite item_Back = _item.GetComponent<UISprite>();
            // Items stack downward from y = 192 in steps of the item height plus 10, using the
            // recipe index i. With a height of 80, i = 2 puts the item at 192 - 180 = 12.
            _item.transform.localPosition = new Vector3(0, 192 - ((item_Back.height + 10) * i), 0);

            string nameString = StringUtil.GetString(_combineData[i].GetInfo().combine_name);
            _item._socketDicItemLabel.text = StringUtil.GetString("Socket_Upgrade_Format", nameString, StringUtil.NumberText<int>(allAmount));

            // The list item gets its own SocketCombineData built from the recipe info.
            _item.SockCombineItem = new SocketCombineData(_combineData[i].GetInfo());
            _socketDicList.Add(_item);

            if (allAmount <= 0)
                _item.GetComponent<BoxCollider>().enabled = false;

            // Must run after _item is assigned above, since the delegate takes _item as its item
            // argument.
            SetButtonEvent();
        }    

        // With no listed recipes, the out-of-stone notice is shown and prices are zeroed;
        // otherwise the first item is toggled on and selected.
        _outofStone.SetActive(false);
        if (_socketDicList.Count <= 0)
        {
            _outofStone.SetActive(true);
            _selectItem = null;
            SetBtnPrice(0);
            return;
        }

        _socketDicList[0].GetComponent<UIToggle>().Set(true);
        SetSocketCombineIcon(_socketDicList[0]);
        _selectItem = _socketDicList[0];
        SetBtnPrice(GetAvailableCombineCount(_socketDicList[0].SockCombineItem));

        _attrInfoTypeLabel.text = string.Format("{0}", StringUtil.GetString(_selectItem.SockCombineItem.GetInfo().combine_name));

        _socketDicScrollView.ResetPosition();
    }

    /// <summary>
    /// Shows the gold cost of 1, 5 and allAmount combines and enables each button only if the
    /// player has that much gold. With require_gold 100 and allAmount 7, the labels read 100, 500
    /// and 700. The bracketed prefixes are NGUI color tags, one for affordable and one for not,
    /// each closed by [-].
    /// </summary>
    public void SetBtnPrice(int allAmount)
    {
        if(_selectItem != null)
        {
            if(ns.Single<GameInfo>.Instance.User.HasGold(_selectItem.SockCombineItem.GetInfo().require_gold))
            {
                _btn1Value.text = "[CCD101]" + StringUtil.NumberText<int>(_selectItem.SockCombineItem.GetInfo().require_gold) + "[-]";
                _objBtn1.isEnabled = true;
            }
            else
            {
                _btn1Value.text = "[ff5050]" + StringUtil.NumberText<int>(_selectItem.SockCombineItem.GetInfo().require_gold) + "[-]";
                _objBtn1.isEnabled = false;
            }

            if (ns.Single<GameInfo>.Instance.User.HasGold(_selectItem.SockCombineItem.GetInfo().require_gold * 5))
            {
                _btn2Value.text = "[CCD101]" + StringUtil.NumberText<int>(_selectItem.SockCombineItem.GetInfo().require_gold * 5) + "[-]";
                _objBtn2.isEnabled = true;
            }
            else
            {
                _btn2Value.text = "[ff5050]" + StringUtil.NumberText<int>(_selectItem.SockCombineItem.GetInfo().require_gold * 5) + "[-]";
                _objBtn2.isEnabled = false;
            }

            if (ns.Single<GameInfo>.Instance.User.HasGold(_selectItem.SockCombineItem.GetInfo().require_gold * allAmount))
            {
                _btn3Value.text = "[CCD101]" + StringUtil.NumberText<int>(_selectItem.SockCombineItem.GetInfo().require_gold * allAmount) + "[-]";
                _objBtn3.isEnabled = true;
            }
            else
            {
                _btn3Value.text = "[ff5050]" + StringUtil.NumberText<int>(_selectItem.SockCombineItem.GetInfo().require_gold * allAmount) + "[-]";
                _objBtn3.isEnabled = false;
            }
        }
        else
        {
            _btn1Value.text = "[CCD101]" + StringUtil.NumberText<int>(0) + "[-]";
            _btn2Value.text = "[CCD101]" + StringUtil.NumberText<int>(0) + "[-]";
            _btn3Value.text = "[CCD101]" + StringUtil.NumberText<int>(0) + "[-]";

            _objBtn1.isEnabled = false;
            _objBtn2.isEnabled = false;
            _objBtn3.isEnabled = false;
        }
    }

    /// <summary>
    /// Starts with a default box sprite and swaps in the result item's icon when the item table has
    /// an entry for combine_index.
    /// </summary>
    public void SetSocketCombineIcon(SocketDicItemUI item)
    {
        ItemInfo itemInfo = DbManager.Instance._data_Item_List.GetData(item.SockCombineItem.GetInfo().combine_index);
        _socketCombineIcon.spriteName = "item_box_01";
        if (itemInfo != null)
        {
            _socketCombineIcon.spriteName = itemInfo.icon_resouce;
        }
    }

    /// <summary>
    /// Registers OnClick_CombineItem by name on the item's button and presets its two parameters to
    /// this dialog and the current _item, so each list item passes itself when clicked.
    /// </summary>
    public void SetButtonEvent()
    {
        EventDelegate ed = new EventDelegate(this, "OnClick_CombineItem");
        EventDelegate.Parameter p = ed.parameters[0];
        p.obj = this;
        EventDelegate.Parameter p1 = ed.parameters[1];
        p1.obj = _item;

        UIButton item_Button = _item.GetComponent<UIButton>();
        item_Button.onClick.Add(ed);
    }

    public void OnClick_Combine1() //1개 제작.
    {
        NSDebug.DebugLog("OnClick_Combine1");
        OnRequestSocketCombine(1);
    }

    /// <summary>
    /// Walks the material slots in order, adding each slot's ItemID to _requestCombine once per
    /// unit until requireVal * requireCount ids are collected, then returns that total divided by
    /// requireVal. If the materials run out first, it returns 0 and leaves the partial ids in the
    /// list. For example, requireVal 2 and requireCount 3 stop at 6 ids and return 3, while only 5
    /// units return 0.
    /// </summary>
    public int GetAvailableCount(List<List<ItemSlot>> lists, int requireVal,int requireCount) //재료를 사용할 수 있는 보유 갯수 확인.
    {
        int itemCount = 0;

        if (lists.Count > 0)
        {
            for(int i=0; i < lists.Count; ++i)
            {
                if (lists[i].Count > 0)
                {
                    for(int j=0; j <lists[i].Count; ++j)
                    {
                        // Each slot adds its own id once for every unit it holds.
                        itemCount = lists[i][j].Amount;
                        for (int k=0; k < itemCount; ++k)
                        {
                            _requestCombine.Add(lists[i][j].ItemID);
                            if(_requestCombine.Count >= (requireVal * requireCount))
                            {
                                return _requestCombine.Count / requireVal;
                            }
                        }
                    }
                }
            }
        }

        return 0;
    }

    /// <summary>
    /// Gathers the inventory slots for the selected recipe's four material indexes, empties
    /// _requestCombine and refills it for count combines; the result is either count or 0. Needs
    /// _selectItem to be set.
    /// </summary>
    public int OnSetRequestCombineList(int count) //리퀘스트 아이템 리스트 설정.
    {
        Socket_CombineInfo info = _selectItem.SockCombineItem.GetInfo();

        List<ItemSlot> item1List = ns.Single<GameInfo>.Instance.ItemInven.GetAllItem_byItemIndex(info.require1_itemIndex);
        List<ItemSlot> item2List = ns.Single<GameInfo>.Instance.ItemInven.GetAllItem_byItemIndex(info.require2_itemIndex);
        List<ItemSlot> item3List = ns.Single<GameInfo>.Instance.ItemInven.GetAllItem_byItemIndex(info.require3_itemIndex);
        List<ItemSlot> item4List = ns.Single<GameInfo>.Instance.ItemInven.GetAllItem_byItemIndex(info.require4_itemIndex);

        List<List<ItemSlot>> lists = new List<List<ItemSlot>>();
        lists.Add(item1List);
        lists.Add(item2List);
        lists.Add(item3List);
        lists.Add(item4List);

        _requestCombine.Clear();
        int availableCount = 0;
        availableCount = GetAvailableCount(lists, info.require_itemVaule,count);
 
        return availableCount;
    }

    public void OpenMessageBox(string message)
    {
        UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Socket_Upgrade"),
                                            string.Format(message),
                                            null);
    }

    public void OpenMessageBoxSuccess(string message, List<eNetData.Common.Item> itemList)
    {
        UIManager.Instance.OpenMessageBoxWithSprite(StringUtil.GetString("Socket_Upgrade"),
                                            string.Format(message),
                                            itemList,
                                            null);
    }

    /// <summary>
    /// Material ids are collected first, then gold is checked for the 1, 5 or other case, then
    /// materials. The coroutine receives the _requestCombine list itself.
    /// </summary>
    public void OnRequestSocketCombine(int count)
    {
        int currentGold = ns.Single<GameInfo>.Instance.User.Gold;
        int availableCount = OnSetRequestCombineList(count);

        if (count == 1)
        {
            if (currentGold < _selectItem.SockCombineItem.GetInfo().require_gold)
            {
                OpenMessageBox(StringUtil.GetString("NoGold"));
                return;
            }
        }
        else if (count == 5)
        {
            if (currentGold < (_selectItem.SockCombineItem.GetInfo().require_gold * 5))
            {
                OpenMessageBox(StringUtil.GetString("NoGold"));
                return;
            }
        }
        else
        {
            // For other counts, gold is checked only when count equals the current available
            // combine count, as with the all button, and the cost uses availableCount.
            if (count == GetAvailableCombineCount(_selectItem.SockCombineItem))
            {
                if (currentGold < (_selectItem.SockCombineItem.GetInfo().require_gold * availableCount))
                {
                    OpenMessageBox(StringUtil.GetString("NoGold"));
                    return;
                }
            }
        }

        // availableCount is 0 whenever the materials for count combines are missing, so this
        // catches every shortage.
        if(availableCount < count)
        {
            OpenMessageBox(StringUtil.GetString("Socket_Upgrade_NoMaterial"));
            return;
        }

        StartCoroutine(RequestSocketCombine(_requestCombine, _selectItem.SockCombineItem.GetInfo().combine_index, count));
    }

    /// <summary>
    /// Sets the last reward time, sends the material ids, result index and count, then yields each
    /// frame until the callback clears _busy.
    /// </summary>
    public IEnumerator RequestSocketCombine(List<long> itemIdList, int combine_index, int count)
    {
        _busy = true;

        ns.Single<GameInfo>.Instance.Missiont.SetLastGetRewardTime();

        GameServer.Instance.Request.request_SocketCombine(
            itemIdList, combine_index, count, delegate (object data, eNetData.Common.eResType state) {
                // Success handling runs only while the dialog is visible; any other case shows the
                // failure message.
                if (IsVisible && state == eNetData.Common.eResType.ERROR_SUCCESS)
                {
                    //성공
                    eNetData.Common.RES_COMBINE_SOCKET resCount = data as eNetData.Common.RES_COMBINE_SOCKET;

                    List<eNetData.Common.Item> _itemList = new List<eNetData.Common.Item>();
                    // Builds the reward list: each added item's count is how many times its index
                    // appears in ResultIndexList. Results [A, A, B] with added items A and B give
                    // counts 2 and 1.
                    for (int i = 0; i < resCount.AddedItemList.Count; ++i)
                    {
                        int _cnt = 0;
                        eNetData.Common.Item item = new eNetData.Common.Item();

                        item.ItemIDX = resCount.AddedItemList[i].ItemIDX;

                        for (int j = 0; j < resCount.ResultIndexList.Count; ++j)
                        {
                            if(resCount.ResultIndexList[j] == resCount.AddedItemList[i].ItemIDX)
                            {
                                _cnt++;
                            }
                        }

                        item.Count = _cnt;

                        _itemList.Add(item);
                    }

                    // The progress box uses the first result's icon, and the success box with the
                    // counted items opens from its callback.
                    ItemInfo itemInfo = DbManager.Instance._data_Item_List.GetData(resCount.ResultIndexList[0]);
                    UIManager.Instance.OpenMessageBoxWithProgress(StringUtil.GetString("Socket_Upgrade"),
                                                                StringUtil.GetString("Socket_Upgrade_Process"),
                                                                itemInfo.icon_resouce,
                                                                delegate {
                                                                    OpenMessageBoxSuccess(StringUtil.GetString("Socket_Upgrade_Success"), _itemList);
                                                                });
                    // Refreshes only the list labels; the button prices and the selection stay as
                    // they were.
                    OnRefreshUI();
                }
                else
                {
                    //실패

                    UIManager.Instance.ErrorMessage(StringUtil.GetString("Socket_Upgrade_Fail"));
                }
                // Cleared on both branches to end the wait loop.
                _busy = false;
            });

        while (_busy)
        {
            yield return null;
        }
    }

    public void OnClick_Combine5() //5개 제작.
    {
        NSDebug.DebugLog("OnClick_Combine5");
        OnRequestSocketCombine(5);
    }

    public void OnClick_CombineAll() //n개 제작.
    {
        NSDebug.DebugLog("OnClick_CombineAll");
        // Requests as many combines as the materials currently allow.
        OnRequestSocketCombine(GetAvailableCombineCount(_selectItem.SockCombineItem));
    }

    /// <summary>
    /// Invoked through the EventDelegate set up in SetButtonEvent. parent is this dialog and item
    /// is the clicked entry, which becomes the selection and reprices the buttons.
    /// </summary>
    public void OnClick_CombineItem(SocketUpgradeUI parent, SocketDicItemUI item)
    {
        _selectItem = item;

        SetBtnPrice(GetAvailableCombineCount(_selectItem.SockCombineItem));
        SetSocketCombineIcon(item);

        string nameString = StringUtil.GetString(_selectItem.SockCombineItem.GetInfo().combine_name);
        _attrInfoTypeLabel.text = string.Format("{0}", nameString);
    }

    public void OnClick_SocketCollect()
    {
        UIManager.Instance.OpenSocketStoneCollect();
        SetVisible(false);
    }

    /// <summary>
    /// Recomputes each listed recipe's available count from the inventory and rewrites its label.
    /// Items are neither added nor removed, so a recipe that drops to zero stays listed.
    /// </summary>
    public override void OnRefreshUI()
    {
        base.OnRefreshUI();

        for (int i=0; i <_socketDicList.Count; ++i)
        {
            int allAmount = GetAvailableCombineCount(_socketDicList[i].SockCombineItem);
            string nameString = StringUtil.GetString(_socketDicList[i].SockCombineItem.GetInfo().combine_name);
            _socketDicList[i]._socketDicItemLabel.text = StringUtil.GetString("Socket_Upgrade_Format", nameString, StringUtil.NumberText<int>(allAmount));
        }
    }

    public void RemoveAllItem()
    {
    }

    /// <summary>
    /// Closes this popup and shows the main socket stone dialog again if it is found, since opening
    /// this dialog from it hid it.
    /// </summary>
    public void OnClick_Close()
    {
        UIManager.Instance.ClosePopup(this);
        SocketStoneMainUI popup = UIManager.Instance.FindPopup(eUI.SocketStoneMain) as SocketStoneMainUI;

        if (popup == null)
        {
            return;
        }
        popup.SetVisible(true);
    }
}
