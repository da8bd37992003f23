/*
 * Shows the socket stone gathering slots. It fills each slot's hero portraits and picks between
 * the setup, cancel and reward buttons, using the gathering list and hero inventory held in
 * GameInfo. OnOpen and OnRefreshUI both reload that data and rebuild every slot through SetupSlot.
 * Update rewrites each active slot's remaining-time label from the game timer every frame. Button
 * handlers turn the clicked slot object's name into a 1-based slot number, then either open the
 * reserve dialog or run a server request coroutine. The _busy flag stays raised for the life of a
 * request and is lowered in its callback, and a successful request ends in OnRefreshUI, which also
 * refreshes the main socket stone dialog.
 */
using eNetData;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SocketStoneCollectUI : wUIDialog
{
    /// <summary>
    /// True from the start of a complete or cancel request until its server callback runs; the
    /// request coroutines wait on it and IsBusy exposes it.
    /// </summary>
    private bool _busy;
    /// <summary>
    /// Gathering entries from GameInfo; each carries a 1-based SlotNum, the hero ids sent to that
    /// slot and a Complete flag.
    /// </summary>
    private List<SocketGatheringData> _slotList;
    private List<HeroSlot> _heroList;

    /// <summary>
    /// Number of slots Update polls timers for; the initial 3 is replaced from
    /// socketGathering.SlotSize on every open and refresh.
    /// </summary>
    private int _slotSize = 3;

    public int _slotNum;
    /// <summary>
    /// Slot roots indexed 0 to 4, where index i is slot number i + 1; Update reads the first
    /// _slotSize of them and SetupSlot reads all of them.
    /// </summary>
    public GameObject[] _objSlot = new GameObject[5];

    private MissionHelper _missionHelper = new MissionHelper();

    public SocketStoneCollectUI()
        : base(eUI.SocketStoneCollect)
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

    public override void OnOpen(params object[] parameters)
    {
        base.OnOpen();

        Clear();
        // Re-reads the slot count, gathering list and heroes each time the dialog opens, before
        // SetupSlot uses them.
        _slotSize = ns.Single<GameInfo>.Instance.socketGathering.SlotSize;
        _slotList = ns.Single<GameInfo>.Instance.socketGathering.GetList();
        _heroList = ns.Single<GameInfo>.Instance.HeroInven.GetHeroList();

        SetupSlot();
    }

    public override void OnClose()
    {
        base.OnClose();
    }

    /// <summary>
    /// Runs every frame. Timer tasks are named with the 1-based slot number, so index 0 looks up
    /// "SocketGathering_1". Slots without a running task are skipped and keep their current label
    /// text.
    /// </summary>
    void Update()
    {
        string remainTime = null;

        for (int i = 0; i < _slotSize; ++i)
        {
            TimeTask task = GameTimer.Instance.FindTask("SocketGathering_" + (i + 1));
            if (task == null)
            {
                continue;
            }
            else
            {
                remainTime = StringUtil.GetString("Socket_Collect_RemainTime", TimeUtil.RemainedTimeToString(task.Remained));
            }

            // The label sits under BlindSprite, which SetupSlot shows only for slots in progress
            // or locked.
            Transform blindSprite = _missionHelper.Search(_objSlot[i].transform, "BlindSprite");
            Transform label = _missionHelper.Search(blindSprite, "RemainTime");
            label.gameObject.GetComponent<UILabel>().text = remainTime;
        }
    }

    public override void OnRefreshUI()
    {
        base.OnRefreshUI();

        _slotSize = ns.Single<GameInfo>.Instance.socketGathering.SlotSize;
        _slotList = ns.Single<GameInfo>.Instance.socketGathering.GetList();
        _heroList = ns.Single<GameInfo>.Instance.HeroInven.GetHeroList();

        SetupSlot();

        GameInfo gInfo = ns.Single<GameInfo>.Instance;

        // Recomputes the completed-collection alarm and the building alarms after the slot change.
        // It then refreshes the main socket stone dialog so its SetAlarm badge picks up the new
        // state.
        gInfo.Alarm.IsCompleteSocketCollect();
        StructureManager.Instance.SetBuildingAlarm();

        UIManager.Instance.RefreshUI(eUI.SocketStoneMain);
    }

    public void ResetSlot()
    {
        
    }

    /// <summary>
    /// Rebuilds all five slots. For slot index i it collects the hero ids of every gathering entry
    /// whose SlotNum is i + 1, fills up to four hero positions, then picks the buttons. For
    /// example, an entry with SlotNum 2 and heroes [10, 20] fills positions 1 and 2 of index 1 and
    /// leaves positions 3 and 4 empty.
    /// </summary>
    public void SetupSlot()
    {
        // Shared across slots and cleared at the end of each slot pass, so ids from one slot never
        // carry over to the next.
        List<long> idList = new List<long>();
        bool inProgress = false;
        bool isFinish = false;

        for (int i = 0; i < _objSlot.Length; ++i)
        {
            inProgress = false;
            isFinish = false;

            Transform blindSprite = _missionHelper.Search(_objSlot[i].transform, "BlindSprite");
            blindSprite.gameObject.SetActive(false);

            if (_slotList != null)
            {
                for (int j = 0; j < _slotList.Count; ++j)
                {
                    // SlotNum is 1-based while i is 0-based. If several entries match, all their
                    // hero ids are appended, while isFinish keeps the last entry's Complete.
                    if (_slotList[j].GetInfo().SlotNum - 1 == i)
                    {
                        isFinish = _slotList[j].Complete;

                        for (int k = 0; k < _slotList[j].GetInfo().HeroIdList.Count; ++k)
                        {
                            idList.Add(_slotList[j].GetInfo().HeroIdList[k]);
                        }
                    }
                }
            }

            Transform objSlot = _missionHelper.Search(this.transform, "Collect_Slot_" + (i + 1));
            Transform objLockSprite = _missionHelper.Search(objSlot, "LockSprite");
            objLockSprite.gameObject.SetActive(false);

            // Each slot has four hero positions named Slot_1 to Slot_4. Every overlay sprite and
            // label is disabled first and re-enabled only when a matching hero is found.
            for (int j = 0; j < 4; ++j)
            {
                Transform objHeroSlot = _missionHelper.Search(objSlot, "Slot_" + (j + 1));

                UISprite heroIcon = _missionHelper.Search(objHeroSlot, "HeroIcon").gameObject.GetComponent<UISprite>();
                UISprite heroType = _missionHelper.Search(objHeroSlot, "HeroTypeSprite").gameObject.GetComponent<UISprite>();
                heroType.enabled = false;
                UISprite heroGrade = _missionHelper.Search(objHeroSlot, "HeroGradeSprite").gameObject.GetComponent<UISprite>();
                heroGrade.enabled = false;

                UISprite heroEnchant = _missionHelper.Search(objHeroSlot, "HeroEnchantBack").gameObject.GetComponent<UISprite>();
                heroEnchant.enabled = false;
                UISprite heroLevel = _missionHelper.Search(objHeroSlot, "HeroLevelLabelBack").gameObject.GetComponent<UISprite>();
                heroLevel.enabled = false;

                UILabel heroGradeText = _missionHelper.Search(objHeroSlot, "HeroGradeLabel").gameObject.GetComponent<UILabel>();
                heroGradeText.enabled = false;
                UILabel heroEnchantText = _missionHelper.Search(objHeroSlot, "HeroEnchantLabel").gameObject.GetComponent<UILabel>();
                heroEnchantText.enabled = false;
                UILabel heroLevelText = _missionHelper.Search(objHeroSlot, "HeroLevelLabel").gameObject.GetComponent<UILabel>();
                heroLevelText.enabled = false;

                // Position j is filled when the slot has more than j hero ids; any filled position
                // marks the slot as in progress.
                if (idList != null && idList.Count > j)
                {
                    inProgress = true;

                    // Heroes are matched by HeroKey, and the loop stops at the first match.
                    for (int k = 0; k < _heroList.Count; ++k)
                    {
                        if (idList[j] == _heroList[k].Data.HeroKey)
                        {
                            heroIcon.enabled = true;                           
                            heroType.enabled = true;
                            heroGrade.enabled = true;

                            heroEnchant.enabled = true;
                            heroLevel.enabled = true;

                            heroGradeText.enabled = true;
                            heroEnchantText.enabled = true;
                            heroLevelText.enabled = true;

                            // Maps the hero's job to a type sprite; a job outside these four cases
                            // leaves the sprite name as it was.
                            switch ((eHeroBattleType)_heroList[k].SlotArmyInfo.job)
                            {
                                case eHeroBattleType.Power:
                                    heroType.spriteName = "pop_img_021";
                                    break;
                                case eHeroBattleType.Defense:
                                    heroType.spriteName = "pop_img_022";
                                    break;
                                case eHeroBattleType.Strategy:
                                    heroType.spriteName = "pop_img_023";
                                    break;
                                case eHeroBattleType.Support:
                                    heroType.spriteName = "pop_img_024";
                                    break;
                            }

                            heroGradeText.text = _heroList[k].Grade.ToString();
                            heroEnchantText.text = string.Format("+{0}", _heroList[k].EnchantLevel);
                            heroLevelText.text = string.Format("Lv.{0}", _heroList[k].Level);
 
                            heroIcon.spriteName = _heroList[k].HeroID + "_Icon";
                            break;
                        }
                    }
                }
                else
                {
                    // Empty positions show SetupBtn and hide Cancel and Reward. For a slot in
                    // progress, the block after this loop overrides these, since an in-progress
                    // slot can still have empty positions.
                    heroIcon.enabled = false;

                    _missionHelper.Search(objSlot, "SetupBtn").gameObject.SetActive(true);
                    _missionHelper.Search(blindSprite, "CancelBtn").gameObject.SetActive(false);
                    _missionHelper.Search(blindSprite, "RewardBtn").gameObject.SetActive(false);
                }
            }

            if (idList != null)
            {
                idList.Clear();
            }

            // Final button state: a completed gathering shows RewardBtn and a running one shows
            // CancelBtn, and both cover the slot with BlindSprite. A slot with no heroes keeps the
            // setup button set in the loop above.
            if (inProgress)
            {
                if (isFinish)
                {
                    _missionHelper.Search(objSlot, "SetupBtn").gameObject.SetActive(false);
                    _missionHelper.Search(blindSprite, "CancelBtn").gameObject.SetActive(false);
                    _missionHelper.Search(blindSprite, "RewardBtn").gameObject.SetActive(true);
                }
                else
                {
                    _missionHelper.Search(objSlot, "SetupBtn").gameObject.SetActive(false);
                    _missionHelper.Search(blindSprite, "CancelBtn").gameObject.SetActive(true);
                    _missionHelper.Search(blindSprite, "RewardBtn").gameObject.SetActive(false);
                }
  
                blindSprite.gameObject.SetActive(true);            
            }
            else
            {
                blindSprite.gameObject.SetActive(false);               
            }

            // Indexes 3 and 4 (slot numbers 4 and 5) are always shown locked, overriding whatever
            // was set above. The blind is shown with its time, cancel and reward children hidden,
            // and LockSprite is turned on.
            if(i > 2)
            {
                blindSprite.gameObject.SetActive(true);
                       
                Transform obj = _missionHelper.Search(blindSprite, "RemainTime");
                obj.gameObject.SetActive(false);
                obj = _missionHelper.Search(blindSprite, "CancelBtn");
                obj.gameObject.SetActive(false);
                obj = _missionHelper.Search(blindSprite, "RewardBtn");
                obj.gameObject.SetActive(false);

                objLockSprite.gameObject.SetActive(true);
            }
        }  
    }

    /// <summary>
    /// Maps a slot object's name to its 1-based slot number; any other name gives 0.
    /// </summary>
    public int GetSlotNumByObj(GameObject obj)
    {
        int slotNum = 0;

        switch (obj.name)
        {
            case "Collect_Slot_1":
                slotNum = 1;
                break;
            case "Collect_Slot_2":
                slotNum = 2;
                break;
            case "Collect_Slot_3":
                slotNum = 3;
                break;
            case "Collect_Slot_4":
                slotNum = 4;
                break;
            case "Collect_Slot_5":
                slotNum = 5;
                break;
        }
        return slotNum;
    }

    /// <summary>
    /// Opens the reserve dialog for the clicked slot and only hides this dialog rather than closing
    /// it.
    /// </summary>
    public void OnClick_SocketCollectReserve(GameObject obj)
    {
        UIManager.Instance.OpenSocketCollectReserve(GetSlotNumByObj(obj));
        SetVisible(false);
    }

    /// <summary>
    /// Asks for confirmation with the slot number in the text. Only the first delegate, the confirm
    /// one, sends the cancel request; the second does nothing.
    /// </summary>
    public void Onclick_SocketGatheringCancel(GameObject obj)
    {
        UIManager.Instance.OpenMessageBox2(StringUtil.GetString("Socket_Collect"), 
                                                StringUtil.GetString("Socket_Collect_CancelAsk", StringUtil.NumberText<int>(GetSlotNumByObj(obj))), 
                                                delegate {
                                                    SocketGatheringCancel(GetSlotNumByObj(obj));
                                                },
                                                delegate {                                                    
                                                });
    }

    public void OnClick_SocketGatheringComplete(GameObject obj)
    {
        SocketGatheringComplete(GetSlotNumByObj(obj));
    }

    #region REQUEST_SOCKETGATHERINGCOMPLETE

    void SocketGatheringComplete(int socketNum)
    {
        StartCoroutine(RequestSocketGatheringComplete(socketNum));
    }

    /// <summary>
    /// Sends the end-gathering request, then yields each frame until the callback clears _busy, so
    /// the coroutine finishes only after the response is handled.
    /// </summary>
    public IEnumerator RequestSocketGatheringComplete(int slotNum)
    {
        _busy = true;

        GameServer.Instance.Request.request_EndSocketGathering(
            slotNum, delegate (object data, eNetData.Common.eResType state) {
                // The success branch runs only while this dialog is visible; otherwise, or on any
                // error state, the failure message is shown.
                if (IsVisible && state == eNetData.Common.eResType.ERROR_SUCCESS)
                {
                    //성공

                    OnRefreshUI();

                    // The slot display is rebuilt before the reward box opens; the box lists the
                    // socket items from the response.
                    eNetData.Common.RES_END_SOCKET_GATHERING resEndSocketGathering = data as eNetData.Common.RES_END_SOCKET_GATHERING;

                    UIManager.Instance.OpenMessageBoxWithSprite(StringUtil.GetString("Socket_Collect"), 
                                                                StringUtil.GetString("Socket_Collect_CompleteSuccess"),
                                                                resEndSocketGathering.SocketItemList,
                                                                delegate {                                                                    
                                                                });
                }
                else
                {
                    //실패

                    UIManager.Instance.ErrorMessage(StringUtil.GetString("Socket_Collect_CompleteFail"));
                }
                // Cleared on both branches, which releases the wait loop below.
                _busy = false;
            });

        while (_busy)
        {
            yield return null;
        }
    }
    #endregion

    #region REQUEST_SOCKETGATHERINGCANCEL
    void SocketGatheringCancel(int socketNum)
    {
        StartCoroutine(RequestSocketGatheringCancel(socketNum));
    }

    /// <summary>
    /// Same wait pattern as the complete request. On success the slot is removed from local data
    /// before the refresh, so SetupSlot no longer sees it.
    /// </summary>
    public IEnumerator RequestSocketGatheringCancel(int slotNum)
    {
        _busy = true;

        GameServer.Instance.Request.request_CancelSocketGathering(
            slotNum, delegate (object data, eNetData.Common.eResType state) {
                if (IsVisible && state == eNetData.Common.eResType.ERROR_SUCCESS)
                {
                    //성공

                    ns.Single<GameInfo>.Instance.socketGathering.RemoveSlot(slotNum);
                    ns.Single<GameInfo>.Instance.socketGathering.UpdateData();

                    OnRefreshUI();
                    
                    UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Socket_Collect"),
                                                                StringUtil.GetString("Socket_Collect_CancelSuccess", StringUtil.NumberText<int>(slotNum)),
                                                                null);
                }
                else
                {
                    //실패

                    UIManager.Instance.ErrorMessage(StringUtil.GetString("Socket_Collect_CancelFail"));
                }
                _busy = false;
            });

        while (_busy)
        {
            yield return null;
        }
    }
    #endregion

    /// <summary>
    /// Closes this popup and makes the main socket stone dialog visible again, since
    /// SocketStoneMainUI hides itself when opening this dialog. Nothing more happens if the main
    /// popup is not found.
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

    public enum eSlotStatusType : int
    {
        EMPTY = 0,
        GARHERING,
        FINISH
    }
}
