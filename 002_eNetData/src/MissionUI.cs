/*
 * Popup listing the daily, weekly or monthly time missions, one MissionItemUI cell per mission,
 * plus one group mission whose bonus is unlocked when the others are complete. SetMissionTime
 * reads the list for a tab and builds each cell through AddItem, InitCellInfo and
 * SetMissionProgress, then SetCompleteRewardProgress counts completed cells into _progress, which
 * gates the group button. A claim goes from a click handler through a confirmation box to
 * RequestMissionTimeReward, which is guarded by _busy and redraws either the clicked cell or the
 * group button, depending on _selectItem. Switching tabs or refreshing destroys every cell first,
 * because SetMissionTime only adds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using eNetData;
using eNetData.Common;
//======================================================
using JsonFx.Json;
using System;
using System.Text;
//=====================================================
public class MissionUI : wUIPopup
{

    //================================
    private bool _busy = false;

    //==================================
    private static class Constants
    {
        public const float _ITEM_MARGINE = 3f;
        /// <summary>
        /// Percentage, on the same 0 to 100 scale as _progress, that opens the group reward.
        /// </summary>
        public const float _COMPLETEALLMISSION = 100f;
    }

    /// <summary>
    /// Cells of the tab on display, in the order they were added; SetCompleteRewardProgress counts
    /// them and DeleteAllItem destroys them.
    /// </summary>
    private List<MissionItemUI> _currentMissionTimeList = new List<MissionItemUI>();

    private MissionTimeData _completeMissionData = null;
    public Transform _parent = null;
    /// <summary>
    /// The cell built or redrawn most recently. SetMissionProgress writes to this cell rather than
    /// to one passed in.
    /// </summary>
    private MissionItemUI _Item = null;
    /// <summary>
    /// Set by a cell click and cleared by the group button click; the reward reply uses it to
    /// decide which part to redraw.
    /// </summary>
    private MissionItemUI _selectItem = null;
    private int _addCount = 0;
    private eTimeType _currentMissionType;
    /// <summary>
    /// Share of completed missions in percent, recomputed by SetCompleteRewardProgress.
    /// </summary>
    public float _progress = 0;
    private GameObject _itemPrefab = null;
    public UIGrid _grid = null;

    public MissionUI()
        : base(eUI.Mission)
    {
    }

    /// <summary>
    /// True from the moment a mission data or reward request is sent until its reply has been
    /// handled.
    /// </summary>
    public bool IsBusy()
    {
        return _busy;
    }

    //------------------------------------
    private void Clear()
    {
        _busy = false;
    }

    //------------------------------------
    public override void OnInitialize()
    {
        base.OnInitialize();
        // The cell prefab is loaded only once and kept for later openings of the popup.
        if (_itemPrefab == null)
        {
            _itemPrefab = Resources.Load("Prefabs/NGUI_Prefabs/MissionTimeItem") as GameObject;
        }
        //==============================
        //------------uiroot-----------
        GameObject go = GameObject.Find("UI Root (2D)");
        if (go == null)
        {
            go = GameObject.Find("UI Root");
        }

        _uiRoot = go.GetComponent<UIRoot>();
        // Product of the root's and the UI camera's vertical scales; it goes into _param for the
        // cells' particle clippers.
        _uiScaleFactor = _uiRoot.transform.localScale.y * UICamera.mainCamera.transform.localScale.y;
        // Every cell's ParticleSystemClipper receives this array in InitCellInfo, so it has to
        // exist before any cell is built.
        _param = new object[] { _uiPanel, _uiScaleFactor, _uiRoot };
        //==============================
    }
    public override void OnOpen(params object[] parameters)
    {
        base.OnOpen();
        Clear();

        // Resets the cell count and starts the countdown from the server's daily reset time before
        // the list is built.
        initialze();

        SetMissionTime(eTimeType.E_TIME_TYPE_DAILY);
        // Has to follow SetMissionTime, which sets both _completeMissionData and _progress read
        // here.
        SetCompleteReceiveBtn(_completeMissionData);
    }

    public void Update()
    {
        // The countdown loses the frame time on every frame in this same expression and is then
        // shown as remaining time.
        _resetTimeLabel.text = string.Format("{0}", TimeUtil.RemainedTimeToString(_countdownTime -= Time.deltaTime));
    }

    public override void OnClose()
    {
        base.OnClose();
    }


    private void initialze()
    {
        _addCount = 0;
        _Item = null;
        _countdownTime = GameServer.Instance.GetRemainedTime(ns.Single<GameInfo>.Instance.Missiont.DailyResetTime);
    }
    public void SetCompleteReceiveBtn(MissionTimeData data)
    {

        // All missions done and the group reward taken gives a disabled "Complete" button; all
        // done and not taken gives an enabled claim button; any other case disables the button and
        // leaves its label as it was.
        if (_progress >= Constants._COMPLETEALLMISSION && data != null && data.IsGetReward)
        {
            _completeReceiveBtn.isEnabled = false;
            _completeBtnLabel.text = StringUtil.GetString("Complete");
        }
        else if (_progress >= Constants._COMPLETEALLMISSION && data != null && !data.IsGetReward)
        {
            _completeReceiveBtn.isEnabled = true;
            _completeBtnLabel.text = StringUtil.GetString("Mission_GetReward2");
        }
        else
        {
            _completeReceiveBtn.isEnabled = false;
        }
    }

    public UILabel _missionRewardCountLabel = null;
    public UILabel _missionProgressLabel = null;
    public UILabel _missionPercentageLabel = null;

    private MissionTimeData GetGroupMission(List<MissionTimeData> missions)
    {
        // Returns the first group mission in the list, or null for a null list or one without a
        // group mission.
        if (missions != null)
        {
            for (int i = 0; i < missions.Count; ++i)
            {
                MissionTimeData mission = missions[i];
                if (mission != null && mission.IsGroupMission == true)
                    return mission;
            }
        }

        return null;
    }


    private void SetMissionTime(eTimeType type)
    {
        List<MissionTimeData> missions = ns.Single<GameInfo>.Instance.Missiont.GetList(type);
        SetMissionType(type);

        // The group (all-complete bonus) mission is kept apart from the list and never gets a
        // cell. It stays null when the list has none, and the group reward button then stays
        // inactive.
        _completeMissionData = GetGroupMission(missions);
        if (missions != null)
        {
            for (int i = 0; i < missions.Count; ++i)
            {
                MissionTimeData mission = missions[i];
                // Null entries, empty entries and the group mission get no cell.
                if (mission != null && mission.IsNull() == false && mission.IsGroupMission == false)
                {
                    AddItem(mission);
                }
            }
        }

        // The grid is laid out once, after every cell has been parented.
        _grid.Reposition();
        SetCompleteRewardProgress();
    }

    void SetCompleteRewardProgress()
    {
        if (_completeMissionData != null)
        {
            // The group reward amount is shown only when a group mission exists; otherwise the
            // label is left as it was.
            _missionRewardCountLabel.text = _completeMissionData.GetInfo().reward_value1.ToString();
        }
        int CompleteCount = 0;
        for (int i = 0; i < _currentMissionTimeList.Count; i++)
        {

            MissionTimeData data = _currentMissionTimeList[i].MissionTimeItem;

            if (data.IsCompleted)
            {
                CompleteCount = CompleteCount + 1;
            }
        }
        // The denominator is a fixed 5, whatever the number of cells. Example: 3 completed cells
        // give "3 / 5" and _progress 60; 5 give 100, which opens the group reward.
        _missionProgressLabel.text = CompleteCount + " / 5";
        _progress = (((float)CompleteCount) / 5) * 100;
        //color hex
        _missionPercentageLabel.text = "[01efec]" + "[" + _progress + "%]";
    }

    string GetMissionTypeString(int type)
    {
        // The place type number picks a key of the form "Mission_Type_{n}".
        return StringUtil.GetString(string.Format("Mission_Type_{0}", type));
    }

    public override void OnRefreshUI()
    {
        base.OnRefreshUI();
    }

    public UILabel _resetTimeLabel = null;

    object[] _param;
    //----------------------------
    public void InitCellInfo(MissionItemUI missionItem, MissionTimeData data)
    {
        //mission name
        missionItem._missionNameLabel.text = "[01efb4]" + StringUtil.GetString(data.GetInfo().name);
        //mision mode
        missionItem._missionModeLabel.text = "[f37d00]" + "-" + GetMissionTypeString((int)data.GetInfo().place_type) + "-";
        missionItem._missionRewardLabel.text = data.GetInfo().reward_value1.ToString();
        missionItem._missionExplainLabel.text = "[efd7a1]" + StringUtil.GetString(data.GetInfo().info, StringUtil.NumberText(data.GoalValue));

        // Both effects are switched off first, so that a cell redrawn after a claim loses any
        // effect left from its earlier state.
        if (missionItem._rewardBtnParticleEffect != null)
        {
            missionItem._rewardBtnParticleEffect.SetActive(false);
        }
        if (missionItem._reawrd_Tween_FX != null)
        {
            missionItem._reawrd_Tween_FX.SetActive(false);
        }
        missionItem._rewardParticleEffect.Initialize(_param);
        // The button is disabled only once the reward has been taken; an incomplete mission keeps
        // it enabled so that a click can offer a move to the target place.
        missionItem._receiveResultBtn.isEnabled = true;
        if (data.IsGetReward)
        {
            missionItem._missionReceiveResultLabel.text = StringUtil.GetString("Complete");
            missionItem._receiveResultBtn.isEnabled = false;
        }
        else if (data.IsCompleted)
        {
            missionItem._missionReceiveResultLabel.text = StringUtil.GetString("Mission_GetReward");

            if (missionItem._rewardBtnParticleEffect != null)
            {
                missionItem._rewardBtnParticleEffect.SetActive(false);
            }
            if (missionItem._reawrd_Tween_FX != null)
            {
                missionItem._reawrd_Tween_FX.SetActive(true);
            }
        }
        else
        {
            missionItem._missionReceiveResultLabel.text = StringUtil.GetString("Mission_GotoTargetArea");
        }

        // Must be set before SetMissionProgress, which writes to _Item.
        _Item = missionItem;
        SetMissionProgress(data);
        missionItem._missionRewardIcon.spriteName = data.GetInfo().icon;
        // Old handlers are cleared before one new one is added, so repeated redraws of a cell
        // never stack click handlers.
        if (missionItem._receiveResultBtn.onClick.Count > 0)
        {
            missionItem._receiveResultBtn.onClick.Clear();
            missionItem._onClickEvent.Clear();
            missionItem._onClickEvent = null;
        }

        // The delegate calls OnClick_ReceiveReward by name; its two parameters are filled with
        // this popup and the cell, matching that method's (MissionUI, MissionItemUI) signature.
        missionItem._onClickEvent = new EventDelegate(this, "OnClick_ReceiveReward");

        EventDelegate.Parameter param1 = missionItem._onClickEvent.parameters[0];
        param1.obj = this;
        EventDelegate.Parameter param2 = missionItem._onClickEvent.parameters[1];
        param2.obj = missionItem;
        missionItem._receiveResultBtn.onClick.Add(missionItem._onClickEvent);
        //===========================
    }

    // MissionTimeData데이터를 갖고 TableView Cell에 추가함
    private void AddItem(MissionTimeData data)
    {
        // A missing prefab or component skips the mission without any message, so the list and the
        // 5-mission count may then differ.
        if (data == null || _itemPrefab == null)
            return;

        GameObject instance = GameObject.Instantiate(_itemPrefab) as GameObject;
        if (instance == null)
            return;

        MissionItemUI item = instance.GetComponent<MissionItemUI>();
        if (item == null)
            return;
        _Item = item;
        // The cell is added to the list before it is filled, so the progress count in
        // SetCompleteRewardProgress includes it.
        _currentMissionTimeList.Add(_Item);

        _Item.MissionTimeItem = data;
        // SetParent keeps world transforms by default, so the local scale is set back to 1
        // afterwards.
        _Item.transform.SetParent(_parent);
        _Item.transform.localScale = new Vector3(1, 1, 1);

        InitCellInfo(item, data);

        _addCount++;
    }

    [HideInInspector]
    public UIRoot _uiRoot = null;
    public UIPanel _uiPanel = null;
    [HideInInspector]
    public float _uiScaleFactor;

    // 미션 진행 데이터 값 갱신
    public void SetMissionProgress(MissionTimeData data)
    {
        // Example: Value 7 of 10 gives a bar at 0.7 and "70%"; Value 12 of 10 gives a bar value of
        // 1.2, while the label is capped at "100%".
        float _progressAmount = (float)data.Value / (float)data.GoalValue;
        _Item._missionProgress.value = _progressAmount;
        float _percentage = _progressAmount * 100;
        if(_percentage >= 100)
        {
            _percentage = 100;
        }
        _Item._progressLabel.text = string.Format("{0}%", _percentage);
    }

    public void SetMissionType(eTimeType type)
    {
        _currentMissionType = type;
    }

    public eTimeType GetMissionType()
    {
        return _currentMissionType;
    }


    public void OnRequestMissionTimeData()
    {
        // Entry point for UI events, which cannot start a coroutine themselves.
        StartCoroutine(RequestMissionTimeData());
    }

    public IEnumerator RequestMissionTimeData()
    {
        // Only one request at a time: a second call while one is pending shows "Busy" and ends.
        if (_busy == true)
        {
            UIManager.Instance.LineMessage(StringUtil.GetString("Busy"), 0f);
            yield break;
        }

        _busy = true;
        GameServer.Instance.Request.request_MissionData(
        delegate(object data, eResType state)
        {
            // After a successful response the list of the current tab is rebuilt. SetMissionTime
            // adds cells without calling DeleteAllItem first, so the old cells are removed here.
            if (IsVisible == true && state == eResType.ERROR_SUCCESS)
            {
                //Update Item
                DeleteAllItem();
                SetMissionTime(GetMissionType());
            }
            else
            {
                // This also runs after a successful reply if the popup was hidden meanwhile, so
                // the failure message appears in that case too.
                UIManager.Instance.ErrorMessage(StringUtil.GetString("Mission_GetTimeDataFail"));
            }

            // Cleared on every path, which ends the wait loop below.
            _busy = false;
        }
        );

        // Keeps the coroutine running until the reply arrives, so a caller that yields on it waits
        // for the request to finish.
        while (_busy == true)
            yield return null;
    }

    void DeleteAllItem()
    {
        for (int i = 0; i < _currentMissionTimeList.Count; i++)
        {
            // DestroyImmediate removes the cells at once, so the grid layout done by the following
            // SetMissionTime no longer sees them as children.
            DestroyImmediate(_currentMissionTimeList[i].gameObject);
        }
        // Cleared as well, so a tab without a group mission never shows the previous tab's group
        // reward.
        _completeMissionData = null;
        _currentMissionTimeList.Clear();
        _addCount = 0;
    }

    private void InitItemInfo()
    {


    }

    public UIButton _completeReceiveBtn = null;

    public UILabel _completeBtnLabel = null;

    float _countdownTime = 0;



    /// <summary>
    /// Rebuilds the current tab and restarts the reset countdown, for example once the server
    /// mission time has changed.
    /// </summary>
    public void OnUpdateMissionTime()
    {
        DeleteAllItem();
        initialze();

        SetMissionTime(GetMissionType());
    }

    public void OnClick_CompleteReceiveReward(MissionUI item)
    {
        // Clearing the cell selection makes the reward reply redraw the group button instead of a
        // cell.
        _selectItem = null;

        if(ns.Single<GameInfo>.Instance.Missiont.IsGetRewardCooltime())
        {
            UIManager.Instance.LineMessage(StringUtil.GetString("Busy"), 0f);
            return;
        }

        if (_completeMissionData == null || _completeMissionData.IsGetReward == true)
        {
            return;
        }

        // A confirmation box appears only at 100 percent; below that a notice says not all
        // missions are complete.
        if (_progress >= Constants._COMPLETEALLMISSION)
        {
            SoundManager.Instance.PlayEffectSound("itemget", false);
            UIManager.Instance.OpenMessageBox2(StringUtil.GetString("Mission_GetReward"), StringUtil.GetString("Mission_GetRewardAskName", StringUtil.GetString(_completeMissionData.GetInfo().name)),
                delegate()
                {
                    SoundManager.Instance.PlayEffectSound("itemget", false);
                    SetReceiveReward(_completeMissionData);
                },
                delegate()
                {
                });
        }
        else
        {
            UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Notification"), StringUtil.GetString("Mission_NotCompleteAllMission"), null);
        }
    }

    public void OnClick_ReceiveReward(MissionUI item, MissionItemUI item2)
    {

        // Stored before any check, so the cell is remembered even when the claim stops at the
        // cooldown.
        _selectItem = item2;
        if (ns.Single<GameInfo>.Instance.Missiont.IsGetRewardCooltime())
        {
            UIManager.Instance.LineMessage(StringUtil.GetString("Busy"), 0f);
            return;
        }
        if (item2.MissionTimeItem.IsGetReward)
        {
            return;
        }
        //mission get
        if (item2.MissionTimeItem.IsCompleted == true)
        {
            UIManager.Instance.OpenMessageBox2(StringUtil.GetString("Mission_GetReward"), StringUtil.GetString("Mission_GetRewardAskName", StringUtil.GetString(item2.MissionTimeItem.GetInfo().name)),
                delegate()
                {
                    SoundManager.Instance.PlayEffectSound("itemget", false);
                    SetReceiveReward(item2.MissionTimeItem);
                },
                delegate()
                {
                });
            return;
        }
        else
        {
            UIManager.Instance.OpenMessageBox2(StringUtil.GetString("Mission_GotoArea"), StringUtil.GetString("Mission_GotoTargetAreaAsk"),
                delegate()
                {
                    // SetMovePlace closes this popup before it opens the target screen.
                    SetMovePlace(item2.MissionTimeItem.GetInfo().place_type, 1);
                },
                delegate()
                {
                });
        }
    }
    //=============================
    public bool openUI(StruntureType type)
    {
        // Returns true only when the building info exists, the type is not BD_NONE, the user may
        // use the building and it is not flagged with IsOutput 1; in each other case a lock notice
        // opens at the popup's position.
        StructureInfo info = DbManager.Instance._data_TerritoryG.GetStructureInfo((int)type);
        if (info == null || type == StruntureType.BD_NONE)
        {
            return false;
        }

        if (ns.Single<GameInfo>.Instance.User.BuildingAvaliable(type, info) == false)
        {
            string name = StringUtil.GetString(info.Name);
            string desc = StringUtil.GetString("Mission_UnlockUserLevel", StringUtil.NumberText(info.UserLevel));
            TerritoryUIManager.Instance.contentsLockUI.OpenUI(name, desc, this.transform.position, 1f);
            return false;
        }

        if (info.IsOutput == 1)
        {
            TerritoryUIManager.Instance.contentsLockUI.OpenUI(StringUtil.GetString("Mission_Prepare"), StringUtil.GetString("Content_Build_preparing"), this.transform.position, 1f);
            return false;
        }

        return true;
    }

    private void SetMovePlace(ePlaceType placeType, int placeIndex)
    {
        Close();

        // Place types with an empty case only close the popup and open nothing.
        switch (placeType)
        {
            case ePlaceType.E_PLACE_TYPE_ADVENTURENORMAL:
                {
                    UIManager.Instance.OpenSelectAdventureNormalUI();
                }
                break;
            case ePlaceType.E_PLACE_TYPE_ADVENTUREHARD:
                {
                    UIManager.Instance.OpenSelectAdventureHardUI();
                }
                break;
            case ePlaceType.E_PLACE_TYPE_COLOSSEUM:
                {
                }
                break;
            case ePlaceType.E_PLACE_TYPE_ARENA:
                {
                    if (openUI(StruntureType.BD_ARENA) == true)
                    {
                        TerritoryUIManager.Instance.arenaUI.OpenUI(eArenaMode.ARENA_RANK);
                    }
                }
                break;
            case ePlaceType.E_PLACE_TYPE_CONQUEST:
                {
                    if (openUI(StruntureType.BD_CONQUEST) == true)
                    {
                        ns.Single<SceneManager>.Instance.ChangeScene(eScene.Conquest, null);
                    }
                }
                break;
            case ePlaceType.E_PLACE_TYPE_HEROINVEN:
                {
                    UIManager.Instance.OpenHeroInventory();
                }
                break;
            case ePlaceType.E_PLACE_TYPE_ITEMSUMMON:
                {
                    if (openUI(StruntureType.BD_ITEMSUMMON) == true)
                    {

                        UIManager.Instance.OpenItemSummonUI();
                    }
                }
                break;
            case ePlaceType.E_PLACE_TYPE_SHOP:
                {
                    UIManager.Instance.OpenCashShopDialog(eCashShopTab.TAB_CASH);
                }
                break;
            case ePlaceType.E_PLACE_TYPE_ITEMINVEN:
                {
                    UIManager.Instance.OpenItemInventory();
                }
                break;
            case ePlaceType.E_PLACE_TYPE_ADVTOWER:
                {
                    if (openUI(StruntureType.BD_ADV_TOWER) == true)
                    {
                        UIManager.Instance.OpenAdvTowerUI();
                    }
                }
                break;
            case ePlaceType.E_PLACE_TYPE_BARRACKS:
                {
                }
                break;
            case ePlaceType.E_PLACE_TYPE_GACHA:
                {
                }
                break;
            case ePlaceType.E_PLACE_TYPE_GUILDRAID:
                {
                }
                break;
            case ePlaceType.E_PLACE_TYPE_GUILDBATTLE:
                {
                }
                break;
            case ePlaceType.E_PLACE_TYPE_FORTRESS:
                {
                }
                break;
            case ePlaceType.E_PLACE_TYPE_DAILYDUNGEON:
                {
                }
                break;
            case ePlaceType.E_PLACE_TYPE_ALLIANCEPOST:
                {
                }
                break;
        }

    }


    private void SetReceiveReward(MissionTimeData item)
    {
        StartCoroutine(RequestMissionTimeReward(item));

    }





    // 획득한 미션 보상을 서버에 알림
    //
    public IEnumerator RequestMissionTimeReward(MissionTimeData item)
    {


        if (_busy == true)
        {
            UIManager.Instance.LineMessage(StringUtil.GetString("Busy"), 0f);
            yield break;
        }

        _busy = true;


        //====Cooltltme
        ns.Single<GameInfo>.Instance.Missiont.SetLastGetRewardTime();

        // Time mission claims send type 0 with the mission info index, while achievement cells
        // send the ACHIEVEMENT type with the data ID.
        GameServer.Instance.Request.request_MissionReward(0, item.GetInfo().index,
        delegate(object data, eResType state)
        {
            RES_MISSION_REWARD res = data as RES_MISSION_REWARD;
            if (res != null )
            {
                if (state == eResType.ERROR_SUCCESS)
                {
                    // A result code of 0 is the only success; any other code is shown in the error
                    // message.
                    if (res.ResCode == 0)
                    {
                        // 미션 데이터에 이미 보상을 받았다는 정보 추가 (서버에서 데이터 동기화하기 전까지 중복 획득 방지)
                        ns.Single<GameInfo>.Instance.Missiont.SetReward(item.ID);
                        ns.Single<GameInfo>.Instance.Alarm.IsMissionReward();
                        ns.Single<GameInfo>.Instance.Post.SetNewPost();
                        ns.Single<MessageSender>.Instance.SendMessage(eMessage.UpdateTerritoryAlarm, null);

                        // A claim from a cell redraws only that cell; a group claim redraws only
                        // the group button.
                        if (_selectItem != null)
                        {
                            InitCellInfo(_selectItem, item);
                        }
                        else
                        {
                            SetCompleteReceiveBtn(_completeMissionData);
                        }

                        // Recounted after the redraw so the progress labels and _progress match
                        // the new data.
                        SetCompleteRewardProgress();
                        UIManager.Instance.LineMessage(StringUtil.GetString("Post_GetReward"), 0f);
                        // The level is read before and after the experience is added, so a level
                        // up is detected even when the experience adds several levels at once.
                        int _oldUserLevel = ns.Single<GameInfo>.Instance.User.Level;
                          ns.Single<GameInfo>.Instance.User.IncreaseExp(item.GetInfo().reward_exp);
                        int _newUserLevel = ns.Single<GameInfo>.Instance.User.Level;
                        if (_newUserLevel > _oldUserLevel)
                        {
                            ns.Single<GameInfo>.Instance.MissionAchi.event_GoalRequiered(eNetData.Common.eGoalType.LEVELUP, _newUserLevel);
                            ns.Single<MessageSender>.Instance.SendMessage(eMessage.UserLevelUp, null);
                            UIManager.Instance.OpenUserLevelUpEffect();
                        }
                    }
                    else
                    {
                        UIManager.Instance.ErrorMessage(StringUtil.GetString("Mission_GetRewardInfoFail") + " " + res.ResCode);
                    }
                }
                else
                {
                    // A failed transport state is shown together with the message.
                    UIManager.Instance.ErrorMessage(StringUtil.GetString("Mission_GetRewardInfoFail") + " " + state);
                }
            }
            else
            {
                UIManager.Instance.ErrorMessage(StringUtil.GetString("Mission_GetRewardInfoFail"));
            }

            _busy = false;
        }
        );

        while (_busy == true)
            yield return null;
    }



    //============================Button OnClick===~======

    public void OnClick_DailyMissionTime()
    {
        // Every tab button destroys the current cells first, because SetMissionTime only adds
        // cells.
        DeleteAllItem();
        SetMissionTime(eTimeType.E_TIME_TYPE_DAILY);
    }

    public void OnClick_WeeklyMissionTime()
    {
        DeleteAllItem();
        SetMissionTime(eTimeType.E_TIME_TYPE_WEEKLY);
    }
    public void OnClick_MonthlyMissionTime()
    {
        DeleteAllItem();
        SetMissionTime(eTimeType.E_TIME_TYPE_MONTHLY);
    }

    public void OnClick_Close()
    {
        Close();
    }

}
