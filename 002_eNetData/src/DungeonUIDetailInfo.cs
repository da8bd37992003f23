/*
 * Fills the dungeon detail popup with the dungeon's name, clear grade, daily count, rewards,
 * mission, entry cost and enemy lineup. It also handles the buttons for resetting the daily count,
 * starting immediately with a clear ticket, and moving to deck setup. SetDungeonData must store
 * the area and its parent field first. Until then SetUI, Update and the button handlers return
 * early or draw nothing. A clear-ticket use snapshots the user level and heroes, sends the
 * request, and on success shows the result and redraws only the counters. A daily-count reset
 * instead redraws the whole popup through SetUI.
 */
using UnityEngine;
using System.Collections.Generic;

public class DungeonUIDetailInfo : wUIDialog
{
    //던전 이름.
    public UILabel labelDungeonName;
    //클리어 등급
    public UISprite[] sprClearGrade;

    public UILabel labelWarType;
    public UISprite sprWarType;

    //일일 클리어 가능 횟수.
    public UILabel labelDayClearCount;
    //던전 설명.
    public UILabel labelDescription;
    //클리어 미션.
    public UILabel labelMission;
    //입장권 수치.
    public UILabel labelEnterValue;
    //입장권 종류.
    public UISprite sprAdmissionTypeIcon;
    //영웅 리스트
    public HeroSlotImage_Long[] heroList;
    //전투력 리스트.
    public UILabel labelFightingPower;

    //보상품 리스트.
    public UILabel labelAccountExpValue; // 계정경험치.
    public UILabel labelHeroExpValue;  // 영웅포인트.
    public UILabel labelHeroGoldValue; // 영웅골드.
    public UILabel clearTicketCount;
    public UIButton btnResetDayClearCount; // 일일 클리어 횟수 리셋 버튼.
    public UISprite sprResetDayClearCount; // 일일 클리어 횟수 리셋 버튼.

    /// <summary>
    /// Reward slots are filled in order from the dungeon's reward group. Rewards beyond the array
    /// length are not shown.
    /// </summary>
    public DungeonUIDetailInfo_RewordItem[] rewordItems;

    public UIButton btnDungeonClearTicket;
    public UISprite sprDungeonClearTicketIcon;
    public UISprite sprDungeonClearTicketBackGroud;

    //데이터 인덱스.
    AdventureAreaData _dungeonInfo;
    /// <summary>
    /// This is the parent field of the current area. Its FieldType and Index key every server-state
    /// lookup and request made here.
    /// </summary>
    FieldTableInfo _fieldInfo;
    /// <summary>
    /// This flag is passed to the deck setting UI and decides nothing inside this popup.
    /// </summary>
    bool _isDayOfWeekArea = false;

    public DungeonUIDetailInfo() : base(eUI.DungeonDetailInfo) { }

    /// <summary>
    /// A null info is ignored and keeps the previous data. Otherwise the area, its parent field and
    /// the flag are replaced together.
    /// </summary>
    public void SetDungeonData(AdventureAreaData info , bool isDayOfWeekArea_ = false)
    {
	    if(info == null) { return; }

        _isDayOfWeekArea = isDayOfWeekArea_;
        _dungeonInfo = info;
        _fieldInfo = info.ParantFieldInfo;


        checkEnableDungeonClearTicketButton();
    }

    void checkEnableDungeonClearTicketButton()
    {
        NSDebug.Assert(null != _dungeonInfo, "_dungeonInfo is null");

        // The clear-ticket button is shown only when the area's Clear_Ticket_Use equals 1. Whether
        // it looks usable is decided separately in SetEnable_btnDungeonClearTicket.
        btnDungeonClearTicket.gameObject.SetActive(1 == _dungeonInfo.AreaInfo.Clear_Ticket_Use);
    }

    void Update()
    {
        if ( IsNull_Info() ) { return ;}

        // When the tutorial reports its next-button touch for this popup, the popup moves on to
        // deck setup as if the button had been pressed.
        if ( Tutorial.IsTouchActionFinished(TutorialAction.eEventTouchType.DungeonUIDetailInfo_NextBtnTouch , false , true ) )
        {
            OnClick_OpenAdvDeckSettingUI();
        }
	}

    //적 영웅 리스트 셋팅.
    public void SetTargetDeckInfo(AdventureAreaData info, int waveNum = 1)
    {
        // Fighting power is summed over every enemy found in the wave. For example, two monsters
        // of 1200 and 800 show 2,000, formatted by NumberText.
        int fightingPower = 0;
        int heroCount = 0;
        GameData_MonsterTable monsterTable = null;

        {
            monsterTable = DbManager.Instance._data_MonsterTable;
        }

		// Every slot is visited. Slots without an NPC are given a null HeroSlot, so enemies left
		// from a previous dungeon are cleared.
		for (int i = 0; i < heroList.Length; i++) 
		{
            MonsterInfo monsterInfo =  info.GetNpc(waveNum, i);
            HeroSlot heroSlot = null;
            if (null != monsterInfo)
            {
                heroSlot = new HeroSlot(monsterInfo);

                if (monsterTable != null)
                {
                    fightingPower += monsterTable.GetFightingPower(monsterInfo.Index);
                }
                else
                {
                    NSDebug.DebugLog("_monsterTable == null");
                }//else
                ++heroCount;
            }
            heroList[i].Setup(heroSlot,  false );
            heroList[i].SetEnemy(true);
        }

        // With no enemies in the wave the fighting-power label is left unchanged.
        if (heroCount > 0)
        {
            labelFightingPower.text = StringUtil.NumberText<int>(fightingPower);
        }//if
    }//memberFuction

    public void SetClearTicketCount()
    {
        // The ticket count is read by item index. The same index is checked again in
        // isEnabled_DungeonClearTicketBtn and spent in Req_UseAutoClear.
        int clearTicketCount = GameInfo.Instance.ItemInven.GetItemAmount_ByItemIndex(26001);
        if( null != this.clearTicketCount )
        {
            this.clearTicketCount.text = clearTicketCount.ToString();
        }
    }
    public override void OnOpen(params object[] parameters)
    {        
        base.OnOpen();
        // The troop organization UI is told to close before this popup draws its contents.
        UIManager.Instance.SendCommand(eUI.TroopOrganization, "CloseUI", null);
        SetUI();
    }


    public void SetUI()

    {
        // If SetDungeonData has not stored both the area and the field, nothing is drawn.
        if(IsNull_Info()) { return;}

         SetClearCount();
         SetDescription();
         SetClearIcon();
         SetRewordItems();
         SetRewordPoints();
         SetEnterValue();
         SetMission();
         SetAdmissionType();
         SetWarType();
         SetDungeonName();
         SetTargetDeckInfo(_dungeonInfo);
         SetVisible_ResetDayclearCount();
         SetEnable_btnDungeonClearTicket();
         SetClearTicketCount();
        SetSubMissionReward();
    }

    public DungeonUIDetailInfo_SubMission subMissionReward;

    /// <summary>
    /// Sub_Mission values 0 and 1 hide the panel. Any other value shows the reward item, the
    /// amount, the mission text, and the button and blind state.
    /// </summary>
    void SetSubMissionReward()
    {
        if (null == subMissionReward) 
        {
            return;
        }

        // subMissionReward is optional, so a layout without it skips this whole section.
        if (_dungeonInfo.AreaInfo.Sub_Mission == 0 || _dungeonInfo.AreaInfo.Sub_Mission == 1)
        {
            subMissionReward.gameObject.SetActive(false);
        }
        else
        {
            subMissionReward.gameObject.SetActive(true);

            subMissionReward.SetRewardItem(_dungeonInfo.AreaInfo.Sub_Reward_Index);

            string amount = _dungeonInfo.AreaInfo.Sub_Reward_Value.ToString();

            subMissionReward.setAmount(amount);

            string missionKey = adventureData().GetClearMissionStringKey(_dungeonInfo.AreaInfo.Sub_Mission);
            string missionValue = _dungeonInfo.AreaInfo.Sub_Value.ToString();

            string missionText = StringUtil.GetString(missionKey, missionValue);

            subMissionReward.SetSubMissionLabel(missionText);

            subMissionReward.SetFieldType(_fieldInfo.FieldType);

            subMissionReward.SetDungeonID(_dungeonInfo.AreaInfo.Index);
            
            eNetData.Common.DungeonState dungeonState = adventureData().GetDungeonState(_fieldInfo.FieldType, _dungeonInfo.AreaInfo.Index);

			if (dungeonState == null) {
				// 보상수령 불가능
				subMissionReward.SetRewardButton(false);
				subMissionReward.SetClearBlind(false);
			} else {
				// SetRewardButton enables claiming only in state 1, and SetClearBlind covers the
				// panel only in state 2. A missing state or any unknown value behaves like state
				// 0.
				switch (dungeonState.SMissionState) {
				case 0:
					// 보상수령 불가능
					subMissionReward.SetRewardButton(false);
					subMissionReward.SetClearBlind(false);
					break;
				case 1:
					// 보상수령 가능
					subMissionReward.SetRewardButton(true);
					subMissionReward.SetClearBlind(false);
					break;
				case 2:
					// 보상수령 완료
					subMissionReward.SetRewardButton(false);
					subMissionReward.SetClearBlind(true);
					break;
				default:
					// 보상수령 불가능
					subMissionReward.SetRewardButton(false);
					subMissionReward.SetClearBlind(false);
					break;
				}
			}

        }
    }

    void SetVisible_ResetDayclearCount()
    {
        // VipLevel only decides between the two branches below. Any level of 0 or more behaves the
        // same way.
        int vipGrade = GameInfo.Instance.User.Vip.VipLevel;


        // A Day_Clear_Count of 0 or less means there is no daily limit, so the reset button and
        // the count label are both hidden.
        int maxClearCount = _dungeonInfo.AreaInfo.Day_Clear_Count;

        // 최대치가 있는 던전인지
        if (maxClearCount > 0)
        {

            if (vipGrade >= 0)
            {
                eNetData.Common.DungeonState dungeonState = adventureData().GetDungeonState(_fieldInfo.FieldType, _dungeonInfo.AreaInfo.Index);

                int count = 0;
                if (dungeonState != null)
                {
                    count = dungeonState.ClearCount;
                }

                // With zero clears today, a reset would change nothing, so the button stays
                // visible but disabled.
                if (count <= 0)
                {
                    // 리셋해도 횟수 변동이 없음.
                    if (btnResetDayClearCount != null)
                    {
                        btnResetDayClearCount.isEnabled = false;
                    }
                }
                else
                {
                    // 리셋이 가능한 횟수가 남아있음.
                    if (btnResetDayClearCount != null)
                    {
                        btnResetDayClearCount.isEnabled = true;
                    }
                }
            }
            else
            {
                // 리셋을 해도 Vip레벨때문에 의미가 없음.
                // 최대 횟수 리셋 상관없이 무조건 false.
                if (btnResetDayClearCount != null)
                {
                    btnResetDayClearCount.isEnabled = false;
                }
            }

            // In the limited case the button and label are shown whether or not the button is
            // enabled.
            if (btnResetDayClearCount != null)
            {
                btnResetDayClearCount.gameObject.SetActive(true);
            }

            if (labelDayClearCount != null)
            {
                labelDayClearCount.gameObject.SetActive(true);
            }
        }
        else
        {
            if (btnResetDayClearCount != null)
            {
                btnResetDayClearCount.gameObject.SetActive(false);
            }

            if (labelDayClearCount != null)
            {
                labelDayClearCount.gameObject.SetActive(false);
            }
        }
    }

    void SetEnable_btnDungeonClearTicket()
    {
        // The ticket button is always shown or hidden elsewhere. Here only its transparency
        // changes: fully opaque when usable, half transparent otherwise. A half-transparent button
        // can still be clicked and then explains why it cannot be used.
        if ( isEnabled_DungeonClearTicketBtn() )
        {
            if ( null != sprDungeonClearTicketIcon )
            {
                sprDungeonClearTicketIcon.alpha = 1.0f;
            }//if

            if (sprDungeonClearTicketBackGroud != null)
            {
                sprDungeonClearTicketBackGroud.alpha = 1.0f;
            }
        }//if
        else
        {
            if (null != sprDungeonClearTicketIcon)
            {
                sprDungeonClearTicketIcon.alpha = 0.5f;
            }//if

            if (sprDungeonClearTicketBackGroud != null)
            {
                sprDungeonClearTicketBackGroud.alpha = 0.5f;
            } 
        }//else
    }//memberFuction

    /// <summary>
    /// This is a shortcut to the shared adventure data that holds per-dungeon server state and
    /// reward lookups.
    /// </summary>
    AdventureData adventureData()
    {
        return GameInfo.Instance.Adventure;
    }

    //던전 이름 셋팅.
    void SetDungeonName()
    {
        if(labelDungeonName == null) { return; }

        labelDungeonName.text = StringUtil.GetString(_dungeonInfo.AreaInfo.Name);
    }

    //클리어 아이콘 셋팅.
    void SetClearIcon()
    {
        // The star grade comes from the state's Point value, with 0 when no state exists.
        // SetClearPoint clamps it to 0–3.
        eNetData.Common.DungeonState dungeonState = adventureData().GetDungeonState(_fieldInfo.FieldType, _dungeonInfo.AreaInfo.Index);
        int clearCount = 0;
        if (dungeonState != null)
        {
            clearCount = dungeonState.Point;
        }

        SetClearPoint(clearCount);
    }

    //일일 클리어 횟수 셋팅.
    void SetClearCount()
    {
        eNetData.Common.DungeonState dungeonState = adventureData().GetDungeonState(_fieldInfo.FieldType, _dungeonInfo.AreaInfo.Index);
        int clearCount = 0;
        if (dungeonState != null)
        {
            clearCount = dungeonState.ClearCount;
            int dayMaxClearCount = _dungeonInfo.AreaInfo.Day_Clear_Count;
            // The label shows remaining plays over the limit. For example, a limit of 10 with 3
            // clears shows "7 / 10". Without server state the first number is 0.
            clearCount = dayMaxClearCount - clearCount;
        }

        if (labelDayClearCount != null)
        {
            labelDayClearCount.text = clearCount + " / " + _dungeonInfo.AreaInfo.Day_Clear_Count;
        }
    }

    //던전 설명 셋팅.
    void SetDescription()
    {
        if (labelDescription != null)
        {
            labelDescription.text = StringUtil.GetString(_dungeonInfo.AreaInfo.Info);
        }
    }

    //보상 아이템 셋팅.
    void SetRewordItems()
    {
        // All slots are cleared first so rewards from a previously shown dungeon do not remain in
        // unused slots.
        for (int i = 0; i < rewordItems.Length; ++i)
        {
            if (rewordItems[i] != null)
            {
                rewordItems[i].Clear();
            }
        }

        //여러개의 보상 가능성이 있음.
        List<Reward_GroupInfo> rewardIndexList = adventureData().GetRewardItemList(_dungeonInfo.AreaInfo.Reward_Group);

        // A null reward list leaves every slot cleared.
        if(rewardIndexList != null)
        {
            for (int i = 0; i < rewardIndexList.Count; ++i)
            {
                if (i >= rewordItems.Length)
                {
                    break; //UI에서 보여줄 수 있는 최대 갯수 초과.
                }

                if (rewordItems[i] != null)
                {
                    rewordItems[i].Setup(rewardIndexList[i]);
                }
            }
        }
    }   

    //보상 포인트 셋팅.
    void SetRewordPoints()
    {
        if (labelAccountExpValue != null)
        {
            labelAccountExpValue.text = StringUtil.NumberText<int>(_dungeonInfo.AreaInfo.Reward_Account_Exp);
        }

        if (labelHeroExpValue != null)
        {
            labelHeroExpValue.text = StringUtil.NumberText<int>(_dungeonInfo.AreaInfo.Reward_Hero_Exp);
        }

        if (labelHeroGoldValue != null)
        {
            labelHeroGoldValue.text = StringUtil.NumberText<int>(_dungeonInfo.AreaInfo.Reward_Gold);
        }
    }

    //입장권 셋팅
    void SetEnterValue()
    {
        if (labelEnterValue != null)
        {
            labelEnterValue.text = StringUtil.NumberText<int>(_dungeonInfo.AreaInfo.Admission_Value);
        }
    }

    //클리어 미션 셋팅.
    void SetMission()
    {
        // The mission type selects a string key, and Clear_Value fills that string's parameter.
        string missionKey = adventureData().GetClearMissionStringKey((int)_dungeonInfo.AreaInfo.Clear_Mission);
        
        int missionValue = _dungeonInfo.AreaInfo.Clear_Value;

        string missionText = StringUtil.GetString(missionKey, missionValue.ToString());

        if (labelMission != null)
        {
            labelMission.text = missionText;
        }
    }

    //입장권 종류 셋팅.
    void SetAdmissionType()
    {
        int admissionType = _dungeonInfo.AreaInfo.Admission_Type;
        // The sprite name is resolved even when the icon widget is missing. Only the assignment is
        // guarded.
        string spriteName = GameInfo.Instance.Adventure.GetSpriteNameByAdmissionType(admissionType);
        if ( sprAdmissionTypeIcon != null )
        {
            sprAdmissionTypeIcon.spriteName = spriteName;
        }
    }
    void SetWarType()
    {
        if ( labelWarType == null ) { return; }

        // Only War_Type 1 and 2 set the label. Any other value leaves the text from the previous
        // dungeon.
        if( _dungeonInfo.AreaInfo.War_Type == 1)
        {
            labelWarType.text = "일반";
        }
        else if(_dungeonInfo.AreaInfo.War_Type == 2)
        {
            labelWarType.text = "요새 전투";
        }
    }

    //일일 클리어 횟수 Reset.
    public void OnClick_ResetDayClearCount()
    {
        openDungeonDailyClearCountUI();
    }

    bool IsNull_Info()
    {
        // This is true when either the field or the area is missing. Every entry point that uses
        // them checks it first.
        return !(null != _fieldInfo && null != _dungeonInfo);
    }

    //덱세팅창으로전환.
    public void OnClick_OpenAdvDeckSettingUI()
    {
        if (IsNull_Info()) { return; }

        // The deck setting UI is opened before this popup closes, passing the area, the field and
        // the day-of-week flag.
        UIManager.Instance.OpenAdventureDeckSettingUI(_dungeonInfo.AreaInfo, _fieldInfo , _isDayOfWeekArea);
        UIManager.Instance.ClosePopup(this);
    }


    /// <summary>
    /// 던전 즉시 전투.
    /// </summary>
    public void ImmediatelyBattle()
    {
        // The area and field are handed to the deck setting UI for an immediate battle, and this
        // popup stays open.
        if (IsNull_Info()) { return; }
        UIManager.Instance.SetAdventureDeckSettingUIForBattle(_dungeonInfo.AreaInfo, _fieldInfo);
    }
	
    /// <summary>
    /// This returns true only when the user has at least one ticket, the dungeon has at least 3
    /// clear points, and plays remain today or the dungeon has no daily limit.
    /// </summary>
    bool isEnabled_DungeonClearTicketBtn()
    {
        //Vip 레벨 체크. 사용자 vip 조건을 체크하지 않음. 가진 재화수만 확인함.
        long clearTicketCount = GameInfo.Instance.ItemInven.GetItemAmount_ByItemIndex(26001);

        eNetData.Common.DungeonState dungeonState = adventureData().GetDungeonState(_fieldInfo.FieldType, _dungeonInfo.AreaInfo.Index);

        int dungeonClearPoint = 0;
        if (dungeonState != null)
        {
            dungeonClearPoint = dungeonState.Point;
        }//if

        int dailyMaxClearCount = _dungeonInfo.AreaInfo.Day_Clear_Count;
        int dungeonClearCount = 0;

        if (dungeonState != null)
        {
            dungeonClearCount = dungeonState.ClearCount;
        }//if

        // For example, with a limit of 5 and 4 clears a play remains, so this is true. With 5
        // clears it is false.
        if ((clearTicketCount > 0) && (dungeonClearPoint >= 3) && (dailyMaxClearCount > dungeonClearCount))
        {
            return true;
        }//if

        // A Day_Clear_Count of 0 is treated as unlimited, so any clear count passes.
        if ((clearTicketCount > 0) && (dungeonClearPoint >= 3) && (dailyMaxClearCount == 0))
        {
            return true;
        }
        return false;
    }//memberFuction

    public void OnClick_DungeonClearTicket()
    {
        // The inventory check runs before the admission check, and both must pass before any
        // ticket logic. Each returns early, presumably having shown its own message.
        if (false == TroopOrganizationUI.CheckItemInventorySlot())
        {
            return;
        }//if

        if (false == TroopOrganizationUI.Check_AdmissionValue(_dungeonInfo.AreaInfo))
        {
            return;
        }//if

        // An empty working deck blocks the ticket and shows a warning that closes with no further
        // action.
        if (TroopOrganizationInfo.Instance.GetWorkDeckCount() <= 0)
        {
            string warningMessage = StringUtil.GetString("Sys_Warning_NotHero");
            UIManager.Instance.OpenMessageBox1(string.Empty, warningMessage,
                delegate()
                {
                    return;
                }
            );//callback
            return;
        }//if

        // When the ticket cannot be used, the three conditions are tested in the same order as the
        // enable check. The message for the first one that fails is shown.
        if (false == isEnabled_DungeonClearTicketBtn())
        {
            long clearTicketCount = GameInfo.Instance.ItemInven.GetItemAmount_ByItemIndex(26001);
            //Vip 레벨 체크. 사용자 vip 조건을 체크하지 않음. 가진 재화수만 확인함.
            eNetData.Common.DungeonState dungeonState = adventureData().GetDungeonState(_fieldInfo.FieldType, _dungeonInfo.AreaInfo.Index);

            int dungeonClearPoint = 0;
            if (dungeonState != null)
            {
                dungeonClearPoint = dungeonState.Point;
                NSDebug.DebugLog("dungeonClearPoint : " + dungeonClearPoint);
            }//if
            else
            {
                NSDebug.DebugLogError("dungeonState == null");
            }

            int dailyMaxClearCount = _dungeonInfo.AreaInfo.Day_Clear_Count;
            int dungeonClearCount = 0;

            if (dungeonState != null)
            {
                dungeonClearCount = dungeonState.ClearCount;
            }//if

            string errorMessage = null;

            // If none of the three conditions matches, errorMessage stays null and no message box
            // opens.
            if (clearTicketCount <= 0)
            {
                errorMessage = StringUtil.GetString("Sys_Warnig_ImmediatelyClear");

            }//if
            else if (dungeonClearPoint < 3)
            {
                errorMessage = StringUtil.GetString("Sys_Warnig_Entrance_clearpoint");
            }//if
            else if ((dailyMaxClearCount <= dungeonClearCount) && (dailyMaxClearCount != 0))
            {
                errorMessage = StringUtil.GetString("Sys_Warning_Clear_Count");
            }//if

            if (false == string.IsNullOrEmpty(errorMessage))
            {
                UIManager.Instance.OpenMessageBox1(string.Empty, errorMessage,
                    delegate()
                    {
                        return;
                    }
                );//callback
            }//if
        }//if
        else
        {//즉시소탕은 000입니다\n즉시소탕권 사용 -1\n보유개수 : 000개입니다.
            // The amount shown in the confirmation is counted by AutoClear item type, not by the
            // item index used in the checks.
            long ItemAmount = 0;
            GameInfo.Instance.ItemInven.GetAmount_ByItemType(eDetailItemType.AutoClear, out ItemAmount);
            string messageNote = string.Format("{0}\n\n{1}\n\n{2}",
                StringUtil.GetString("Sys_ImmediatelyClear"),
                StringUtil.GetString("Sys_Use_Ticket", "-1"),
                StringUtil.GetString("Sys_ImmediatelyClear_Ticket", ItemAmount.ToString()));
            // Only confirming sends the request. Cancelling closes the box and does nothing else.
            UIManager.Instance.OpenMessageBox2(string.Empty, messageNote,
                delegate()
                {
                    Req_UseAutoClear();
                },

                delegate()
                {
                    return;//do nothing.
                }

            );//callback
        }//else
    }//memberFuction

    void Req_UseAutoClear()
    {
        if (IsNull_Info()) { return; }
        // The adventure deck is set up before the request is built, so the server receives the
        // current lineup.
        TroopOrganizationInfo.Instance.SetupDeck(eHeroDeckType.Adventure);

        eNetData.Common.REQ_USE_AUTOCLEAR reqData = new  eNetData.Common.REQ_USE_AUTOCLEAR();
        reqData.FieldType = _fieldInfo.FieldType;
        reqData.FieldId = _fieldInfo.Index;
        reqData.DungeonId = _dungeonInfo.AreaInfo.Index;
        // Each request clears the dungeon once and spends one ticket.
        reqData.ClearCount = 1;
        // UseInfoList starts empty and is filled only when both the field list and the dungeon
        // data are found. Otherwise the request is sent with no item use entries.
        reqData.UseInfoList = new List<eNetData.Common.ItemUseData>();
        List<AdventureFieldData> dataList = GameInfo.Instance.Adventure.
        GetFieldDataList((eFieldType)(reqData.FieldType));
        if ( dataList != null )
        {
            AdventureAreaData adventureAreaData = GameInfo.Instance.Adventure.
                GetDungeonData(reqData.FieldType, reqData.DungeonId, dataList);
            if (adventureAreaData != null)
            {
                reqData.UseInfoList = GameInfo.Instance.ItemInven.GetItemUseDataList_ByReqItemAmount(
                    26001,
                    1);
            }//if            
            NSDebug.DebugLog(reqData.UseInfoList.Count.ToString());
        }//if
        //변경전 정보 백업.
        int oldUserLevel = GameInfo.Instance.User.Level;
        // The level and a copy of every hero are captured before the request. The result UI can
        // then compare them with the values after the server applies the clear.
        List<HeroSlot> oldHeroList = new List<HeroSlot>();
        List<HeroSlot> nowheroList = GameInfo.Instance.HeroInven.GetHeroList();
        foreach (HeroSlot item in nowheroList)
        {
            HeroSlot newSlot = new HeroSlot();
            newSlot.Copy(item);
            oldHeroList.Add(newSlot);
        }
        // The callback runs when the server answers. Success casts the payload to
        // RES_LEAVE_DUNGEON, and any other result shows a generic error.
        GameServer.Instance.Request.request_UseAutoClear(reqData,

            delegate(System.Object data, eNetData.Common.eResType state)
            {
                if (state == eNetData.Common.eResType.ERROR_SUCCESS)
                {
                    eNetData.Common.RES_LEAVE_DUNGEON resData
                        =  data as eNetData.Common.RES_LEAVE_DUNGEON;
                    Success_DungeonClearTicket(resData , oldUserLevel , oldHeroList);
                }//if
                else
                {
                    Error_DungeonClearTicket(state);
                }//else
                return;
            }
        );//callback
    }//memberFunction

    void Success_DungeonClearTicket(eNetData.Common.RES_LEAVE_DUNGEON res , int oldUserLevel , List<HeroSlot> oldHeroList)
    {
        //레벨업 했다면
        int newUserLevel = GameInfo.Instance.User.Level;
        // Level-up handling runs only when the level rose during the request: it records the
        // achievement, notifies the top bar and plays the effect.
        if (newUserLevel > oldUserLevel)
        {
            //업적 정보 입력.
            GameInfo.Instance.MissionAchi.event_GoalRequiered(eNetData.Common.eGoalType.LEVELUP, newUserLevel);
            //상단정보UI에 레벨업 정보 전달.
            MessageSender.Instance.SendMessage(eMessage.UserLevelUp, null);
            //레벨업 Effect 재생.
            UIManager.Instance.OpenUserLevelUpEffect();
        }//if

        // After the result UI opens, only the daily count, the ticket button state, the reset
        // button and the ticket count are redrawn, because these are what a clear changes.
        UIManager.Instance.OpenImmediatelyClearResultUI(res, oldHeroList);

        SetClearCount();
        SetEnable_btnDungeonClearTicket();
        SetVisible_ResetDayclearCount();
        SetClearTicketCount();

    }//memberFunction

    void Error_DungeonClearTicket(eNetData.Common.eResType error)
    {
        // The error code is not used. Every failure shows the same localized message.
        string warningMessage = StringUtil.GetString("Sys_Error_ImmediatelyClear_Ticket");//로컬에서 처리로 구분해 줌.
        UIManager.Instance.OpenMessageBox1(string.Empty, warningMessage,
            delegate()
            {
                return;
            }
        );//callback
    }//memberFunction

    public void CheckVipGrade()
    {
    }//memberFuction

    public void OnClick_Close()
    {
        // Closing returns day-of-week dungeons to the day-of-week selector. Other field types
        // return to the adventure selector for their field.
        if (_fieldInfo.FieldType == (byte)(eFieldType.DAYOFWEEK))
        {
            UIManager.Instance.OpenSelectDayOfWeekUI();
        }
        else
        {
            UIManager.Instance.OpenSelectAdventureUI((eFieldType)(_fieldInfo.FieldType), _fieldInfo);
        }
        UIManager.Instance.ClosePopup(this);
    }

    public void SetClearPoint(int count)
    {
        if (sprClearGrade == null)
        {
            return;
        }

        // The count is clamped to 0–3 and the first nCount sprites get the earned image. For
        // example, a count of 2 gives two earned stars and one empty star.
        int nCount = Mathf.Clamp(count, 0, 3);

        for (int i = 0; i < sprClearGrade.Length; ++i)
        {
            if (sprClearGrade[i] != null)
            {
                if (i < nCount)
                {
                    sprClearGrade[i].spriteName = "pop_img_019";
                }
                else
                {
                    sprClearGrade[i].spriteName = "pop_img_018";
                }
            }
        }
    }

    #region Open Second Popup

    /// <summary>
    /// The reset popup receives the field type, the field index and the dungeon index. On success
    /// it calls SetUI, which redraws the whole panel, including the reset button's state.
    /// </summary>
    void openDungeonDailyClearCountUI()
    {
        DungeonDailyClearCountUI ui =
            UIManager.Instance.OpenPopup(eUI.DungeonDailyClearCountUI, false, _fieldInfo.FieldType, _fieldInfo.Index, _dungeonInfo.AreaInfo.Index) as DungeonDailyClearCountUI;

        if (null != ui)
        {
            ui.callbackReqSuccess = SetUI;
        }
    }
    #endregion
}
