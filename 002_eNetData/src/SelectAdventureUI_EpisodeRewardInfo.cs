/*
 * Shows a row of four star-reward slots for the adventure screen, driven by the reward step and
 * star total in GameInfo's Adventure state. Start clones the slot template four times, caches each
 * clone's widgets in parallel lists indexed by slot, places the claim and press buttons on the
 * slots, then calls RefreshUI. RefreshUI picks a window of reward entries around the current step
 * and fills icons, amounts, required stars, bars, claim buttons and blinds. A claim click sends a
 * server request from a coroutine; on success the step advances locally and RefreshUI redraws.
 * Pressing a slot opens a popup beside it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using PressButtonList;

public class SelectAdventureUI_EpisodeRewardInfo : MonoBehaviour {
    public GameObject EpisodeRewardInfoobject;
    public List<UISprite> _itemIcon = new List<UISprite>();
    public List<UISprite> _itemSlot = new List<UISprite>();
    public List<UILabel>  _itemAmount = new List<UILabel>();
    public List<GameObject> _Blind = new List<GameObject>();
    public List<GameObject> RewardItemInfoList = new List<GameObject>();
    public UIButton[] _rewardGetButton = new UIButton[0];
    public UIButtonMessage[] _rewardPressButton = new UIButtonMessage[0];
    public List<UILabel>  _starCount = new List<UILabel>();
    /// <summary>
    /// Reward entries for the visible slots, entry i belonging to slot i; rebuilt by RefreshUI and
    /// read by the Set methods.
    /// </summary>
    List<StarGetRewardInfo> _starGetRewardInfoList = new List<StarGetRewardInfo>();
    public UISlider[] _rewardBar = new UISlider[0];

    public SelectAdventureUI_EpisodeRewardList _episodeRewardList;
    public SelectAdventureUI_EpisodeRewardPopup _episodeRewardPopup;

    public GameObject ItemInfo;
    public GameObject _EpisodeRewardInfo;
    public GameObject _EpisodeRewardItem;
    public UIButton _rewardListButton;

    public UILabel _GetStarCount;

    /// <summary>
    /// Number of slots the loops fill. RefreshUI drops it to 1 once the current step passes the max
    /// step, after which those loops touch only slot 0.
    /// </summary>
    int _rewardSlotcount = 4;
    /// <summary>
    /// ItemInfo per slot, parallel to _starGetRewardInfoList; OnPress_EpisodeRewardItem reads
    /// item[id] for the popup.
    /// </summary>
    public List<ItemInfo> item = new List<ItemInfo>();
    /// <summary>
    /// Entry for the current reward step. When it is null, RefreshUI hides the whole panel;
    /// SetRewardButton compares its require_star against the star total.
    /// </summary>
    StarGetRewardInfo _starGetRewardInfo = null;

    /// <summary>
    /// True while a claim request is pending, so Req_GetRewardItem ignores further clicks until the
    /// server callback clears it.
    /// </summary>
    bool _busy = false;
    /// <summary>
    /// Set by a claim click and consumed by the next SetRewardButton, which resets the claimed
    /// slot's buttons.
    /// </summary>
    bool _ClearREWARDBUTTON = false;

    /// <summary>
    /// Empties the amount, slot, star-count and slot-object lists, then blanks icon 0. _itemIcon is
    /// not cleared, which is why setIcon can still reach slot 0.
    /// </summary>
    public void Clear()
    {
        if(_itemAmount != null)
        {
            _itemAmount.Clear();
        }
        if(_itemSlot != null)
        {
            _itemSlot.Clear();
        }    
        _starCount.Clear();
        RewardItemInfoList.Clear();
        setIcon(string.Empty, 0);
    }

    public void Start()
    {

        // Press events from the slot buttons go to OnPress_EpisodeRewardItem on
        // EpisodeRewardInfoobject.
        Transform pressBtnTransform = transform.FindChild("RewardButtonList/Press");
        SelectAdventureUI_PressButtonList pressBtnObject = pressBtnTransform.GetComponent<SelectAdventureUI_PressButtonList>();
        pressBtnObject.InitBtnMsgTarget(EpisodeRewardInfoobject, "OnPress_EpisodeRewardItem");

        if (_EpisodeRewardInfo != null)
        {
            _EpisodeRewardItem.gameObject.SetActive(false);

            int c = 0;

            // Slots sit 300 units apart on x: slot 0 at 0, slot 3 at 900.
            // OnPress_EpisodeRewardItem relies on these positions to place the popup.
            for(int i = 0; i < _rewardSlotcount; i ++)
            {
                GameObject obj = GameObject.Instantiate(_EpisodeRewardInfo) as GameObject;
                RewardItemInfoList.Add(obj);
                RewardItemInfoList[i].transform.parent = transform.FindChild("RewardInfoList").GetComponent<Transform>().transform;
                RewardItemInfoList[i].transform.localScale = new Vector3(1f, 1f, 1f);
                RewardItemInfoList[i].transform.localPosition = new Vector3(i*300, 0, 0);

                // Each list gets one entry per clone, so index i in every list refers to the same
                // slot.
                _itemIcon.Add(RewardItemInfoList[i].transform.FindChild("ItemImage").GetComponent<UISprite>());
                _itemAmount.Add(RewardItemInfoList[i].transform.FindChild("ItemCount").GetComponent<UILabel>());
                _starCount.Add(RewardItemInfoList[i].transform.FindChild("Req_Star/Group/StarCount").GetComponent<UILabel>());
                _Blind.Add(RewardItemInfoList[i].transform.FindChild("Blind").gameObject);
                _itemSlot.Add(RewardItemInfoList[i].transform.FindChild("SlotImage").GetComponent<UISprite>());

                // _rewardGetButton needs at least four entries; claim buttons take their slot's
                // position and stay hidden until SetRewardButton shows one.
                _rewardGetButton[i].transform.localPosition = RewardItemInfoList[i].transform.localPosition;
                _rewardGetButton[i].gameObject.SetActive(false);
            }

            // Non-null press buttons take the slot positions in order, so at most four non-null
            // buttons are expected.
            foreach (var btnList in pressBtnObject.btnList)
            {
                if (btnList._btn != null)
                {
                    btnList._btn.transform.localPosition = RewardItemInfoList[c].transform.localPosition;
                    c++;
                }
            }

            c = 0;
        }

        // Runs after the slot lists exist, since the Set methods index into them; the list and
        // popup panels then start hidden.
        RefreshUI();
        if (_episodeRewardList != null)
        {
            _episodeRewardList.gameObject.SetActive(false);
        }
        if (_episodeRewardPopup != null)
        {
            _episodeRewardPopup.gameObject.SetActive(false);
        }
    }
    
    public void RefreshUI ()
    {
        // Entry for the current step; later steps decide whether the panel is shown at all.
        _starGetRewardInfo = ns.Single<GameInfo>.Instance.Adventure.GetStarGetRewardInfo_ByCurRewardStep();
        int curStep = ns.Single<GameInfo>.Instance.Adventure.GetCurRewardStep();
        //재료 배열 값이 3 이상이면서  현재 스탭이 리워드 맥스 스탭보다 작거나 같으면 새로 갱신해준다.
        if (_starGetRewardInfoList.Count > 2 && curStep <= ns.Single<GameInfo>.Instance.Adventure.GetMaxRewardStep())
        {
            // The loop below appends, so clearing first keeps entry i aligned with slot i.
            _starGetRewardInfoList.Clear();
        }

        Debug.Log("curStep : " + curStep);
        //목록에 보여질 보상들의 리스트.
        int beforeListCnt = (ns.Single<GameInfo>.Instance.Adventure.GetCurRewardStep() - 1) % 4;
        for (int i = 0; i < _rewardSlotcount; i++)
        {
            // Once the current step exceeds the max step, nothing is added and only one slot stays
            // in use.
            if (ns.Single<GameInfo>.Instance.Adventure.GetMaxRewardStep() >= ns.Single<GameInfo>.Instance.Adventure.GetCurRewardStep())
            {
                //보상의 리스트에 4개의 배열에 값을 넣어준다.
                if (ns.Single<GameInfo>.Instance.Adventure.GetCurRewardStep() <= 3)//배열에 0을 넣지 않기 위한 코드.
                {
                    // Example: step 3, beforeListCnt 2, gives steps 3-2+i = 1, 2, 3, 4.
                    _starGetRewardInfoList.Add(ns.Single<GameInfo>.Instance.Adventure.GetStarGetRewardInfo(ns.Single<GameInfo>.Instance.Adventure.GetCurRewardStep() - beforeListCnt + i));
                }
                else if (ns.Single<GameInfo>.Instance.Adventure.GetMaxRewardStep() <= curStep)//마지막 4번째 스탭 이상으로 보여줄 스탭 리스트.
                {
                    if (i < 3)//4번째 배열또는 3단계 리스트 까지는 같이 보여준다.
                    {
                        // With a max step of 12, slots 0 to 2 get steps 9, 10, 11 and slot 3 gets
                        // step 12.
                        _starGetRewardInfoList.Add(ns.Single<GameInfo>.Instance.Adventure.GetStarGetRewardInfo(ns.Single<GameInfo>.Instance.Adventure.GetMaxRewardStep() - 3 + i));
                    }
                    else if (i == 3)//4번째 단계에 마지막 리워드 리스트를 보여준다.
                    {
                        _starGetRewardInfoList.Add(ns.Single<GameInfo>.Instance.Adventure.GetStarGetRewardInfo(ns.Single<GameInfo>.Instance.Adventure.GetMaxRewardStep())); 
                    }
                }
                else if(curStep % 3 - 1 == 0)       //현재 스탭을 3으로 나눴을음의 나머지가 1일 경우.
                {
                    // Windows advance in groups of three: steps 4 to 6 all show 4..7 and steps 7
                    // to 9 show 7..10, so a window's last slot opens the next one. Step 4 lands
                    // here and gets 4, 5, 6, 7.
                    _starGetRewardInfoList.Add(ns.Single<GameInfo>.Instance.Adventure.GetStarGetRewardInfo(curStep + i));
                }
                else if(curStep % 3 - 2 == 0)       //현재 스탭을 3으로 나눴을음의 나머지가 2일 경우.
                {
                    // Step 5 starts one back and gets 4, 5, 6, 7.
                    _starGetRewardInfoList.Add(ns.Single<GameInfo>.Instance.Adventure.GetStarGetRewardInfo(curStep - 1 + i));
                }
                else if(curStep / 3 > (curStep - 3)/3)   //현재 스탭을 3으로 나눴을음의 나머지가(0을 제외한) 0일 경우.
                {
                    // Step 6 starts two back and gets 4, 5, 6, 7.
                    _starGetRewardInfoList.Add(ns.Single<GameInfo>.Instance.Adventure.GetStarGetRewardInfo(curStep - 2 + i));
                }
                else
                {
                    NSDebug.DebugLogWarning("보상목록 아이템 배열값이 NULL 입니다.");
                }
            }
            else
            {
                _rewardSlotcount = 1;
            }
        }

        // The window is built before this check, but the panel is hidden whenever the current step
        // has no entry.
        if (_starGetRewardInfo == null)
        {
            NSDebug.DebugLog("starGetRewardInfo == null");
            gameObject.SetActive(false);
            return;
        }
            
        // The slot lists are filled only when this template is set, so the Set methods run under
        // the same condition. SetBlind runs last and can switch off press buttons that
        // SetRewardButton turned on.
        if (_EpisodeRewardInfo != null)
        {
            SetRewardItem();
            SetStarCount();
            SetRewardBar();
            SetRewardButton();
            SetBlind();
        } 
    }

    void SetRewardItem()
    {
        if (_starGetRewardInfo == null)
            return;
        if (_starGetRewardInfo.rewarditem_index == 0)
            return;
        //재료 배열 값이 3 이상이면서  현재 스탭이 리워드 맥스 스탭보다 작거나 같으면 새로 갱신해준다.
        if (item.Count > 2 && ns.Single<GameInfo>.Instance.Adventure.GetCurRewardStep() <= ns.Single<GameInfo>.Instance.Adventure.GetMaxRewardStep())  
        {
            item.Clear();
        }

        for (int i = 0; i < _rewardSlotcount; i++)
        {
            // Looks up each slot's item by its entry's rewarditem_index; item[i] lines up with
            // slot i only when the list was cleared above.
            item.Add(DbManager.Instance._data_Item_List.GetData(_starGetRewardInfoList[i].rewarditem_index));

            if (item == null)
                return;
            if (_itemAmount != null)
            {
                _itemAmount[i].text = StringUtil.NumberText(_starGetRewardInfoList[i].rewarditem_count);
            }
            if (_itemSlot != null)
            {
                _itemSlot[i].color = ItemSlotUtil.GetSlotColor(item[i]);
            }

            // The atlas is set before the sprite name, so the name is looked up in the item's own
            // atlas.
            setAtlas(item[i].atlas, i);
            setIcon(item[i].icon_resouce, i);
        }
    }

    void SetStarCount()
    {
        if (_starGetRewardInfo == null)
            return;
        if (_starCount == null)
            return;
        // The header shows the total star count; each slot shows the stars its reward requires.
        int totalPoint = ns.Single<GameInfo>.Instance.Adventure.GetTotalDungeonClearPoint();
        _GetStarCount.text = totalPoint.ToString();
        for (int i = 0; i < _rewardSlotcount; i++)
        {
            _starCount[i].text = _starGetRewardInfoList[i].require_star.ToString();
        }
    }

    void SetRewardBar()
    {
        if (_starGetRewardInfo == null)
            return;
        if (_starGetRewardInfo.rewarditem_index == 0)
            return;
        if (_rewardBar == null)
            return;

        int curStep = ns.Single<GameInfo>.Instance.Adventure.GetCurRewardStep();
        int myPoint = ns.Single<GameInfo>.Instance.Adventure.GetTotalDungeonClearPoint();

        float MyPoint = myPoint;        //내가 가진 별.
        float nextStepPoint = 0;        //다음 획득 스텝별.

        // The target is the require_star of the step after the current one.
        nextStepPoint = ns.Single<GameInfo>.Instance.Adventure.GetStarGetRewardInfo(curStep + 1).require_star;

        //내가 가진별이 다음스탭에 필요한 별보다 크다면 최대값으로 조정해주어 디버그를 방지해준다.
        if (MyPoint > nextStepPoint)
        {
            MyPoint = nextStepPoint;
        }

        float _BarSlider = 0f;
        // A zero or negative target leaves the bar empty instead of dividing by zero. Otherwise,
        // for example, 30 stars against a target of 40 gives 0.75.
        if (nextStepPoint <= 0f)
        {
            _BarSlider = 0f;
        }
        else
        {
            _BarSlider = MyPoint / nextStepPoint;  //내가 가진별 / 스텝 획득 필요별.
        }
        
        // For steps 1 to 3, bars before index step-1 are full, that bar holds the fraction and
        // later bars are empty; step 2 gives full, partial, empty. For later steps the remainder
        // of step divided by 3 picks the pattern: remainder 1 gives a partial bar 0; remainder 2
        // gives a full bar 0 and a partial bar 1; remainder 0 gives full bars 0 and 1 and the
        // fraction on every bar from index 2 on.
        for (int i = 0; i < _rewardBar.Length; i++ )
        {
            if(curStep == 0)
            {
                _rewardBar[i].value = 0f;
            }
            else if(0 < curStep && curStep < 4)
            {
                if(i + 1 == curStep)
                {
                      _rewardBar[i].value = Mathf.Clamp(_BarSlider, 0f, 1f);
                }   
                else if(i + 1 < curStep)
                {
                      _rewardBar[i].value = 1f;
                }
                else
                {
                     _rewardBar[i].value = 0f;
                }
            }
            else if(curStep > 3)
            {
                switch(curStep % 3 - 1)
                {
                    case 0:
		                if (curStep % 3 - 1 == i)					//현재 스탭에 나눈 나머지가 1일 경우.
		                {
			                _rewardBar[i].value = Mathf.Clamp(_BarSlider, 0f, 1f);
		                }
		                else
		                {
			                _rewardBar[i].value = 0f;
		                }
		                break;
	                case 1:												//현재 스탭에 나눈 나머지가 2일 경우.
		                if (curStep % 3 - 1 == i)
		                {
			                _rewardBar[i].value = Mathf.Clamp(_BarSlider, 0f, 1f);
		                }
		                else if (curStep % 3 - 1 > i)
		                {
			                _rewardBar[i].value = 1f;
		                }
		                else
		                {
			                _rewardBar[i].value = 0f;
		                }
		                break;
	                case -1:											//현재 스탭에 나눈 나머지가 0일 경우.
		                if (i < 2)
		                {
			                _rewardBar[i].value = 1f;
		                }
		                else
		                {
			                _rewardBar[i].value = Mathf.Clamp(_BarSlider, 0f, 1f);
		                }
		                break;
                }
            }
        }
    }

    void SetRewardButton()
    {
        // Hides every claim button and Alarm first, so only the ones switched on below remain
        // visible.
        clearSubUI();
        if (_starGetRewardInfo == null)
            return;
        if (_starGetRewardInfo.rewarditem_index == 0)
            return;
        if (_rewardListButton == null || _rewardGetButton == null)
            return;
        int myPoint = ns.Single<GameInfo>.Instance.Adventure.GetTotalDungeonClearPoint();
        float MyPoint = myPoint;
        // Unlike SetRewardBar, this uses the current-step entry's require_star as the threshold.
        float nextStepPoint = _starGetRewardInfo.require_star;
        int CurRewardStep = ns.Single<GameInfo>.Instance.Adventure.GetCurRewardStep();
        int MaxRewardStep = ns.Single<GameInfo>.Instance.Adventure.GetMaxRewardStep();
        // Slot index of the next claimable reward once the step is past 3; see ReturnArrayStep.
        int ResultArray = ReturnArrayStep(CurRewardStep);

        // At or past the max step, the list button is hidden and no claim button is shown.
        if (CurRewardStep >= MaxRewardStep)
        {
            if (_rewardListButton != null && _rewardListButton != null)
            {
                _rewardListButton.gameObject.SetActive(false);
            }
        }
        else
        {
            if (MyPoint >= nextStepPoint)
            {
                if (_rewardListButton != null)
                {
                    _rewardListButton.gameObject.SetActive(false);  //리스트UI 버튼을 비활성화 시킨다.
                }
                if (_rewardGetButton != null)
                {
                    if (CurRewardStep <= 3)
                    {
                        // For steps up to 3, the claim slot index equals the step. With step 2 the
                        // window is 1..4, so slot 2 holds step 3, the reward after the current
                        // step. Claim buttons are indexed without a range check, so both button
                        // arrays need at least four entries.
                        _rewardGetButton[CurRewardStep].gameObject.SetActive(true);  //리워드를 Clear하게 해주는 버튼을 활성화 시킨다.
                        _rewardPressButton[CurRewardStep].gameObject.SetActive(false);

                        RewardItemInfoList[CurRewardStep].transform.FindChild("Alarm").gameObject.SetActive(true);
                        if(ResultArray == -1)
                        {
                            _rewardGetButton[ResultArray].gameObject.SetActive(true); 
                            _rewardPressButton[ResultArray].gameObject.SetActive(false);
                            RewardItemInfoList[ResultArray].transform.FindChild("Alarm").gameObject.SetActive(true);
                        }
                        
                    }
                    else
                    {
                        // Past step 3 the same rule holds through ReturnArrayStep: step 5 gives
                        // slot 2, and the window 4..7 puts step 6 there.
                        _rewardGetButton[ResultArray].gameObject.SetActive(true);
                        _rewardPressButton[ResultArray].gameObject.SetActive(false);
                        RewardItemInfoList[ResultArray].transform.FindChild("Alarm").gameObject.SetActive(true);
                    }
                }
            }
            // This is not an else, so after a claim click it runs even when the branch above just
            // lit a claim button. The flag is cleared on entry.
            if (_ClearREWARDBUTTON ||MyPoint < nextStepPoint)
            {
                _ClearREWARDBUTTON = false;
                if (_rewardListButton != null)
                {
                    if (_rewardGetButton != null && CurRewardStep <= 3)
                    {
                         //리워드를 Clear했을 경우 리스트 UI를 다시 활성화 시키고 리워드 Clear 버튼을 다시 지워준다.
                        if (CurRewardStep > 0)
                        {
                            // Restores the slot just before the current step: its claim button and
                            // Alarm go off and its press button comes back.
                            _rewardGetButton[CurRewardStep - 1].gameObject.SetActive(false);
                            _rewardPressButton[CurRewardStep - 1].gameObject.SetActive(true);
                            RewardItemInfoList[CurRewardStep - 1].transform.FindChild("Alarm").gameObject.SetActive(false);
                            if (ResultArray == -1)
                            {
                                _rewardGetButton[ResultArray].gameObject.SetActive(true);
                                _rewardPressButton[ResultArray].gameObject.SetActive(false);
                                RewardItemInfoList[ResultArray].transform.FindChild("Alarm").gameObject.SetActive(true);
                            }
                        }
                        else
                        {
                            // At step 0, ReturnArrayStep(0) returns 3, so slot 3's buttons are
                            // reset here.
                            _rewardGetButton[ResultArray].gameObject.SetActive(false);
                            _rewardPressButton[ResultArray].gameObject.SetActive(true);
                            RewardItemInfoList[ResultArray].transform.FindChild("Alarm").gameObject.SetActive(false);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Always walks four slots, so both the claim button array and the slot object list must hold
    /// four entries.
    /// </summary>
    void clearSubUI()
    {
        for (int i = 0; i < 4; i++)
        {
            _rewardGetButton[i].gameObject.SetActive(false);
            RewardItemInfoList[i].transform.FindChild("Alarm").gameObject.SetActive(false);
        }
    }

    public void setAtlas(string value, int slotCount)
    {
        if (_itemIcon == null)
        {
            NSDebug.DebugLog("보상 아이템 라벨이 지정이 되어 있지 않다.");
            return;
        }

        // Loads the atlas from Resources by path. If the load fails, a warning is logged and the
        // slot keeps its current atlas.
        UIAtlas itemAtlas = Resources.Load(value, typeof(UIAtlas)) as UIAtlas;
        if(itemAtlas != null)
        {
            _itemIcon[slotCount].atlas = itemAtlas;
        }
        else
        {
            NSDebug.DebugLogWarning("UIAtlas atlas == null " + value);
        }
    }

    public void setIcon(string value, int slotCount)
    {
        if (_itemIcon == null)
        {
            NSDebug.DebugLog("보상 아이템 라벨이 지정이 되어 있지 않다.");
            return;
        }

        if (_itemIcon != null)
        {
            _itemIcon[slotCount].spriteName = value;
        }
    }

    public void setAmount(string value)
    {
        if (_itemAmount == null)
        {
            NSDebug.DebugLog("보상 아이템 라벨이 지정이 되어 있지 않다.");
        }

        // Writes the same text to the first four amount labels.
        for (int i = 0; i < 4; ++i)
        {
            _itemAmount[i].text = value;
        }
    }

    public string getAmount()
    {
        if (_itemAmount == null)
        {
            NSDebug.DebugLog("보상 아이템 라벨이 지정이 되어 있지 않다.");
            return string.Empty;
        }
        // Returns slot 0's amount text only.
        return _itemAmount[0].text;
    }

    public void SetVisible_Amount(bool value)
    {
        if (_itemAmount == null)
        {
            NSDebug.DebugLog("보상 아이템 라벨이 지정이 되어 있지 않다.");
            return;
        }

        foreach (UILabel label in _itemAmount)
        {
            if (label != null)
            {
                label.gameObject.SetActive(value);
            }
        }
    }

    public void OnPress_Item()
    {
        if (_starGetRewardInfo == null)
            return;
        if (_starGetRewardInfo.rewarditem_index == 0)
            return;

        ItemInfo item = DbManager.Instance._data_Item_List.GetData(_starGetRewardInfo.rewarditem_index);
        if (item == null)
        {
            return;
        }

        // Calls ShowItemTooltip once per non-null slot, each time with the current step's item and
        // that slot's position and size.
        foreach(var itemslot in _itemSlot)
        {
            if (itemslot != null)
            {
                UIManager.Instance.ShowItemTooltip(item, itemslot.transform.position, itemslot.localSize);
            }
        }
    }

    public void OnClick_GetRewardItem()
    {
        // The flag is set before the checks, so the next SetRewardButton resets the claimed slot
        // even when no request is sent.
        _ClearREWARDBUTTON = true;
        if (_starGetRewardInfo == null)
            return;
        if (_starGetRewardInfo.rewarditem_index == 0)
            return;
        int curStep = ns.Single<GameInfo>.Instance.Adventure.GetCurRewardStep();
        int maxStep = ns.Single<GameInfo>.Instance.Adventure.GetMaxRewardStep();
        // The request uses the adventure state's next reward step, not the current one.
        int resultStep = ns.Single<GameInfo>.Instance.Adventure.GetNextRewardStep();
        if (curStep > maxStep)
        {
            return;
        }

        StartCoroutine(Req_GetRewardItem(resultStep));
    }

    /// <summary>
    /// The coroutine only issues the request and ends; the server callback does all the remaining
    /// work and clears _busy on both success and failure.
    /// </summary>
    public IEnumerator Req_GetRewardItem(int RewardStep)
    {
        if (_busy == true)
            yield break;
        _busy = true;

        NSDebug.DebugLog("RewardStep: " + RewardStep);
        GameServer.Instance.Request.request_DungeonClearPointReward(RewardStep, (data, state) =>
        {
            if (state == eNetData.Common.eResType.ERROR_SUCCESS)
            {
                NSDebug.DebugLog("SUCCESS");
                UIManager.Instance.CreateMessageBox1(StringUtil.GetString("Guide"), StringUtil.GetString("Post_GetReward2"));
                // On success the step is advanced locally before RefreshUI, so the redraw picks
                // the window, bars and buttons for the new step.
                ns.Single<GameInfo>.Instance.Adventure.SetNextRewardStep();
                RefreshUI();
            }
            else
            {
                UIManager.Instance.OpenMessageBox1("Error", state.ToString(), () =>
                    {
                    });
            }

            _busy = false;
        });

    }

    public void OnClick_OpenRewardListUI()
    {
        if (_episodeRewardList == null)
            return;

        _episodeRewardList.Show();
    }

    /// <summary>
    /// id is the slot index 0 to 3. The popup copies that slot's current icon, frame and amount and
    /// reads item[id], so SetRewardItem must have filled item first.
    /// </summary>
    public void OnPress_EpisodeRewardItem(int id)
    {
        float _Xadjust = 0f;

        if (_episodeRewardPopup == null)
            return;

        _EpisodeRewardItem.gameObject.SetActive(true);
        _episodeRewardPopup.Show(_itemIcon[id], _itemSlot[id], _itemAmount[id], item[id]);

        // Offsets place the popup beside the slot: slot 0 at x 0 gives -235, slot 1 at 300 gives
        // 0, slot 2 at 600 gives 300, slot 3 at 900 gives 585; y is raised by 70.
        if (id == 0)
        {
            _Xadjust = 235;
        }
        else if (id == 3)
        {
            _Xadjust = 315;
        }
        else
        {
            _Xadjust = 300;
        }
        _EpisodeRewardItem.transform.localPosition = new Vector3(RewardItemInfoList[id].transform.localPosition.x - _Xadjust, RewardItemInfoList[id].transform.localPosition.y + 70, 0.0f);
    }

    public void OnRelease_EpisodeRewardItem()
    {
        _EpisodeRewardItem.SetActive(false);
    }

    void SetBlind()
    {
        int _curRewardStep = ns.Single<GameInfo>.Instance.Adventure.GetCurRewardStep();
        int _ResultArray = ReturnArrayStep(_curRewardStep);
        
        // For steps up to 3, slots below the step are blinded and lose their press button; step 2
        // blinds slots 0 and 1, which hold steps 1 and 2. Later, slot 0 (the current step, already
        // claimed) and slots below ReturnArrayStep are blinded; step 6 gives 3 and blinds slots 0
        // to 2. Unblinded press buttons are not switched back on here.
        for (int i = 0; i < _rewardSlotcount; i++)
        {
            if (_curRewardStep <= 3)
            {
                if (_curRewardStep > i)
                {
                    _Blind[i].gameObject.SetActive(true);
                    _rewardPressButton[i].gameObject.SetActive(false);
                }
                else 
                {
                    _Blind[i].gameObject.SetActive(false);
                }
            }
            else
            {
                if (i == 0)
                {
                    _Blind[0].gameObject.SetActive(true);
                    _rewardPressButton[i].gameObject.SetActive(false);
                }
                else if (_ResultArray > i)
                {
                    _Blind[i].gameObject.SetActive(true);
                    _rewardPressButton[i].gameObject.SetActive(false);
                }
                else
                {
                    _Blind[i].gameObject.SetActive(false);
                }    
            }   
        }
    }

    /// <summary>
    /// Maps a step to the slot holding the next reward within its window: a remainder of 1 gives
    /// slot 1, 2 gives slot 2 and 0 gives slot 3. For example, 4 gives 1, 5 gives 2, 6 gives 3, and
    /// 0 also gives 3.
    /// </summary>
    int ReturnArrayStep(int curRewardStep)
    {
        switch (curRewardStep % 3  - 1)
        {
            case 0:
                return 1;
            case 1:
                return 2;
            case -1:
                return 3;
            default:
                return 0;
        }
    }
}
