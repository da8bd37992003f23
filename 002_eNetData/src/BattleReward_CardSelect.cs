/*
 * Drives the post-battle card pick. Init stores the result panel, indexes the acquisition cards
 * and loads dummy gamble rows for a reward group derived from the battle mode. On a win,
 * On_End_BattleResultShow pauses the parent animator and starts OpenCardSelect. That coroutine
 * takes the mode's reward list, keeps only entries with TempValue 99999999 as pickable rewards,
 * and asks the panel to start selection. Each On_SelectCard click reveals the next real reward.
 * When the picks run out, the unpicked cards get random dummy rewards and the exit button appears.
 * EndSelectCard closes the selection and resumes the animator.
 */
using UnityEngine;
using System.Collections;
using eNetData.Common;
using System.Collections.Generic;

public class BattleReward_CardSelect : MonoBehaviour
{
    /// <summary>
    /// Result panel given to Init. Its _resultInfo supplies the per-mode reward lists, and it
    /// receives On_StartSelectCard, OnBattleExit_ReChallenge and the guild progress call.
    /// </summary>
    BattleResultPanel _panel;
    /// <summary>
    /// Active while a selection is pending; turned off when SetItemList rejects the list or when
    /// EndSelectCard runs.
    /// </summary>
    public GameObject _colliderBox;
    public GameObject _btnObj_Exit;
    public GameObject _btnObj_SelectCard;
    public GameObject[] _resultShowObjList;
    public GameObject _selectCardObj;
    public UILabel _cardSelectLb;
    public BattleRewardCardAcquisionUI[] _acquisitionUIList;

    public GameObject _heroCard_Front_Prefab;

    public GameObject CardReward;
    public List<ItemRewardUI> _itemRewardUIList;
    /// <summary>
    /// Rewards revealed by picks: only entries whose TempValue is 99999999, in server order. Pick N
    /// reveals entry N-1.
    /// </summary>
    private List<GameItemData> _itemList = new List<GameItemData>();
    /// <summary>
    /// Gamble table rows of the current reward group, used only to dress up the cards the player
    /// did not pick.
    /// </summary>
    private List<ContentsGambleInfo> _dummyItemList = new List<ContentsGambleInfo>();

    /// <summary>
    /// Picks made since StartSelectCard, compared against _rewardCardCount, which StartSelectCard
    /// sets to _itemList.Count.
    /// </summary>
    private int _currentSelectCount = 0;
    private int _rewardCardCount = 0;

    /// <summary>
    /// Base group numbers. The table Group value matched is this base, plus dungeonIndex / 10 for
    /// Adventure.
    /// </summary>
    public enum eRewardGroup
    {
        Adventure = 100,
        Conquest = 200,
        Arena = 300,
        ArenaFair = 400
    }

    private eRewardGroup _rewardGroup;

    /// <summary>
    /// A null panel is logged but still stored. On_End_BattleResultShow then returns at once.
    /// </summary>
    public void Init(BattleResultPanel battleResultPanel)
    {
        if (battleResultPanel == null)
        {
            NSDebug.DebugLogError("battleResultPanel is null");
        }

        _panel = battleResultPanel;

        if (_btnObj_Exit != null)
            _btnObj_Exit.SetActive(false);

        if (_btnObj_SelectCard != null)
            _btnObj_SelectCard.SetActive(false);


        // Each acquisition card receives its position in the array together with this controller.
        int i = 0;
        foreach (BattleRewardCardAcquisionUI ui in this._acquisitionUIList)
        {
            ui.Init(i, this);
            i++;
        }

        SetDummyRewardGroup();
    }

    /// <summary>
    /// Chooses the gamble table for the group and appends every row whose Group equals GroupIndex
    /// to _dummyItemList. A group value outside the four enum members leaves _data null and returns
    /// with nothing added.
    /// </summary>
    public void SetDummyItemList(eRewardGroup rewardGroup, int GroupIndex)
    {
        _itemList.Clear();

        ContentsGambleInfo[] _data = null;

        if (rewardGroup == eRewardGroup.Adventure)
        {
            _data = DbManager.Instance._data_ContentsGambleDungeon._dataList;
        }
        else if (rewardGroup == eRewardGroup.Conquest)
        {
            _data = DbManager.Instance._data_ContentsGambleConquest._dataList;
        }
        else if (rewardGroup == eRewardGroup.Arena)
        {
            _data = DbManager.Instance._data_ContentsGambleArena._dataList;
        }
        else if (rewardGroup == eRewardGroup.ArenaFair)
        {
            _data = DbManager.Instance._data_ContentsGambleArenaFair._dataList;
        }

        if (_data == null)
            return;

        foreach (ContentsGambleInfo _info in _data)
        {
            if (_info.Group == GroupIndex)
            {
                _dummyItemList.Add(_info);
            }
        }

        // In adventure battles with no matching row, only the table's first row is used, so the
        // dummy reveal still has something to draw. Other modes can end with an empty list, and
        // then StartDummCardEffect leaves unpicked cards untouched.
        scBattle scBattleScene = ns.Single<SceneManager>.Instance.CurrScene as scBattle;
        if (scBattleScene._battleSceneInfo._battleMode == BattleMode.ADVENTURE_BATTLE)
        {
            if (_dummyItemList != null && _dummyItemList.Count == 0)
            {
                foreach (ContentsGambleInfo _info in _data)
                {
                    _dummyItemList.Add(_info);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Derives the group from the battle mode. Adventure gives 100 + dungeonIndex / 10 with integer
    /// division, so dungeon 37 gives 103. Colosseum gives 200. Realtime PvP gives 400 in fair mode
    /// and 300 otherwise. Any other mode leaves _rewardGroup unchanged; on a fresh component it is
    /// 0, which matches no table, so no rows load.
    /// </summary>
    public void SetDummyRewardGroup()
    {
        scBattle scBattleScene = ns.Single<SceneManager>.Instance.CurrScene as scBattle;
        int setGroupIndex = 0;
        if (scBattleScene._battleSceneInfo._battleMode == BattleMode.ADVENTURE_BATTLE)
        {
            _rewardGroup = eRewardGroup.Adventure;

            setGroupIndex = (int)_rewardGroup;
            int dungeonIndex = 0;

            // If the init object is not the adventure type, dungeonIndex stays 0 and the group is
            // exactly 100.
            scBattle_InitFromAdventureBattle battleScene_Adventure = scBattleScene.battleInit as scBattle_InitFromAdventureBattle;
            if (battleScene_Adventure != null)
            {
                dungeonIndex = battleScene_Adventure._dungeonIndex;
            }
            int packItemType = dungeonIndex / 10;
            setGroupIndex += packItemType;
        }
        else if (scBattleScene._battleSceneInfo._battleMode == BattleMode.COLOSSEUM_BATTLE)
        {
            _rewardGroup = eRewardGroup.Conquest;
            setGroupIndex = (int)_rewardGroup;
        }
        else if (scBattleScene._battleSceneInfo._battleMode == BattleMode.REALTIME_PVP)
        {
            SD_RealTimePvPBattleStart pvpBattleScene = GameManager.Instance._battleScene.sceneData as SD_RealTimePvPBattleStart;
            if (pvpBattleScene.isFairMode)
            {
                _rewardGroup = eRewardGroup.ArenaFair;
                setGroupIndex = (int)_rewardGroup;
            }
            else
            {
                _rewardGroup = eRewardGroup.Arena;
                setGroupIndex = (int)_rewardGroup;
            }
        }

        SetDummyItemList(_rewardGroup, setGroupIndex);
    }

    /// <summary>
    /// Returns the reward for the pick just counted. After On_SelectCard raises _currentSelectCount
    /// to N, this yields _itemList[N-1] while N is at most _rewardCardCount; with 3 rewards, the
    /// first click gets index 0. Returns null on an empty list or past the last reward.
    /// </summary>
    private GameItemData GetItemData()
    {
        if (null == _itemList || 0 >= _itemList.Count)
        {
            return null;
        }

        if (_rewardCardCount > _currentSelectCount - 1)
        {
            return _itemList[_currentSelectCount - 1];
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Same slot filling as BattleReward_Base.SetReward with the filter inverted. Only entries
    /// whose TempValue is 99999999 fill slots, null entries are skipped, and slots fill from index
    /// 0 without gaps.
    /// </summary>
    protected void SetRewardItem(List<GameItemData> gameItemDataList)
    {
        if (null == gameItemDataList)
            return;

        ItemRewardUI _itemRewardUI = null;
        ItemInfo item = null;
        GameItemData gameItem = null;

        UISpriteData itemSpData = null;

        int showViewIndex = 0;

        for (int i = 0; i < gameItemDataList.Count; i++)
        {
            if (showViewIndex >= _itemRewardUIList.Count)
            {
                break;
            }

            if (null == gameItemDataList[i])
            {
                continue;
            }

            gameItem = gameItemDataList[i];
            if (gameItem.TempValue != 99999999)
            {
                continue;
            }
            _itemRewardUI = _itemRewardUIList[showViewIndex];
            _itemRewardUI.gameObject.SetActive(true);

            item = DbManager.Instance._data_Item_List.GetData(System.Convert.ToInt32(gameItem.ItemCode));

            if (null == item)
            {
                NSDebug.DebugLogError("Not Reward ItemInfo");
                // Returns with this slot already activated, so later items are not processed.
                return;
            }

            _itemRewardUI._itemIndex = System.Convert.ToInt32(gameItem.ItemCode);

            int curItemCount = ns.Single<GameInfo>.Instance.ItemInven.GetItemAmount_ByItemIndex(_itemRewardUI._itemIndex);
            // The label shows the gained amount, then the current inventory amount plus the gain
            // in brackets.
            int afterGetItemCount = curItemCount + gameItem.ItemCount;

            _itemRewardUI._itemCountLb.text = StringUtil.NumberText<int>(gameItem.ItemCount) + "(" + StringUtil.NumberText<int>(afterGetItemCount) + ")";
            
            if (null != _itemRewardUI._slotSp)
            {
                _itemRewardUI._slotSp.color = ItemSlotUtil.GetSlotColor(item);
            }

            itemSpData = _itemRewardUI._itemSp.atlas.GetSprite(item.icon_resouce);

            if (null != itemSpData)
            {
                _itemRewardUI._itemSp.spriteName = item.icon_resouce;
            }

            showViewIndex++;
        }
    }

    /// <summary>
    /// Rebuilds _itemList from the qualifying entries. Returns false, with no slots filled, when
    /// the input is null or empty or nothing qualifies. On success the full input plus the optional
    /// extra item goes to SetRewardItem. The extra item is only displayed, never added to
    /// _itemList, and is shown only if it passes the same TempValue filter.
    /// </summary>
    public bool SetItemList(List<GameItemData> itemList, GameItemData addShowRewardItem = null)
    {
        _itemList.Clear();

        if (itemList == null || itemList.Count <= 0)
        {
            return false;
        }

        for (int i = 0; i < itemList.Count; i++)
        {
            if (itemList[i].TempValue == 99999999)
            {
                _itemList.Add(itemList[i]);
            }
        }

        if (_itemList == null || _itemList.Count <= 0)
        {
            return false;
        }

        // Copying keeps the caller's list from receiving the extra item.
        List<GameItemData> newItemList = new List<GameItemData>(itemList);
        if (addShowRewardItem != null)
            newItemList.Add(addShowRewardItem);

        SetRewardItem(newItemList);

        return true;
    }

    /// <summary>
    /// Set the first time the dummy reveal shows the exit button, so the button is activated only
    /// once; nothing in this class clears it.
    /// </summary>
    private bool _exitBtOn;
    public UIButton _exitBt;
    /// <summary>
    /// Coroutine started on a normal win. It blocks input with the collider box, waits 0.5 s and
    /// plays the sound. If SetItemList accepts the mode's list, the panel starts selection; if it
    /// rejects it, only the collider box is turned off. A missing adventure or guild result, or no
    /// PvP row for this user, runs EndSelectCard directly. Battle modes outside these four leave
    /// the collider box on.
    /// </summary>
    IEnumerator OpenCardSelect()
    {
        if (_colliderBox != null)
        {
            _colliderBox.SetActive(true);
        }

        yield return new WaitForSeconds(0.5f);

        SoundManager.Instance.PlayEffectSound("appearcard");

        scBattle scBattleScene = ns.Single<SceneManager>.Instance.CurrScene as scBattle;

        List<GameItemData> itemList;

        if (scBattleScene._battleSceneInfo._battleMode == BattleMode.ADVENTURE_BATTLE)
        {
            if (_panel._resultInfo._adventureResult != null)
            {
                itemList = _panel._resultInfo._adventureResult.ItemData;
                if (SetItemList(itemList))
                {
                    if (_panel != null)
                        _panel.On_StartSelectCard();
                }
                else
                {
                    if (_colliderBox != null)
                    {
                        _colliderBox.SetActive(false);
                    }
                }
            }
            else
            {
                EndSelectCard();
            }
        }
        else if (scBattleScene._battleSceneInfo._battleMode == BattleMode.COLOSSEUM_BATTLE)
        {
            itemList = _panel._resultInfo._conquestResult.ReardList;
            if(SetItemList(itemList, _panel._resultInfo._conquestResult.PlunderMissionRewardShowItem))
            {
                if(_panel != null)
                    _panel.On_StartSelectCard();
            }
            else
            {
                if (_colliderBox != null)
                {
                    _colliderBox.SetActive(false);
                }
            }
        }
        else if (scBattleScene._battleSceneInfo._battleMode == BattleMode.GUILD_BATTLE)
        {
            if (_panel._resultInfo._guildbattleResult != null)
            {
                itemList = _panel._resultInfo._guildbattleResult.ItemData;
                if(SetItemList(itemList))
                {
                    if(_panel != null)
                        _panel.On_StartSelectCard();
                }
                else
                {
                    if (_colliderBox != null)
                    {
                        _colliderBox.SetActive(false);
                    }
                }
            }
            else
            {
                EndSelectCard();
            }
        }
        else if (scBattleScene._battleSceneInfo._battleMode == BattleMode.REALTIME_PVP)
        {
            
            bool matched = false;
            // The local player's row is found by comparing user names. If no row matches, the
            // selection is skipped through EndSelectCard.
            foreach (eNetData.Common.ArenaMemberResult result in _panel._resultInfo._pvpResult.ResultList)
            {
                if (ns.Single<GameInfo>.Instance.User.UserName.Equals(result.Name))
                {
                    matched = true;
                    itemList = result.RewardData;
                    if (SetItemList(itemList))
                    {
                        if (_panel != null)
                            _panel.On_StartSelectCard();
                    }
                    else
                    {
                        if (_colliderBox != null)
                        {
                            _colliderBox.SetActive(false);
                        }
                    }
                }
            }
            if (!matched)
            {
                EndSelectCard();
            }
        }
    }

    /// <summary>
    /// Does nothing without a panel or after a loss. On a win it sets the parent animator's speed
    /// to 0 until EndSelectCard restores 1. Normal runs open the card selection. Repeat battles
    /// raise the repeat count, load the adventure rewards without picking, end the selection at
    /// once and schedule the rechallenge exit.
    /// </summary>
    public void On_End_BattleResultShow() 
    {
        if (null == _panel)
        {
            return;
        }

        BattleResultPanel parentPanel = BattleUI.Instance.GetUI(BattleUI_ID.BATTLE_RESULT_PANEL) as BattleResultPanel;

        bool isRepeat = ns.Single<GameInfo>.Instance.Adventure.IsRepeatBattle;

        if (this._panel._resultInfo._isWin)
        {
            parentPanel._animator.speed = 0.0f;
            if (!isRepeat)
            {
                StartCoroutine(OpenCardSelect());
            }
            else
            {
              
                ns.Single<GameInfo>.Instance.Adventure.RepeatBattleCount++;
                SetItemList(this._panel._resultInfo._adventureResult.ItemData);
                EndSelectCard();
                StartCoroutine(RepeatExit());
            }
        }
    }

    /// <summary>
    /// Leaves the result on screen for 2 seconds before the panel's rechallenge exit runs.
    /// </summary>
    public IEnumerator RepeatExit()
    {
        yield return new WaitForSeconds(2f);
        this._panel.OnBattleExit_ReChallenge();
    }



    /// <summary>
    /// Resets the pick counter. The allowed pick count equals the qualifying rewards from the last
    /// SetItemList, so 2 rewards pass 0 and 2 to the Battle_Reward_Select string.
    /// </summary>
    public void StartSelectCard()
    {
        _currentSelectCount = 0;
        _rewardCardCount = 0;
        _rewardCardCount = this._itemList.Count;

        if (_selectCardObj != null)
            _selectCardObj.SetActive(true);

        if(_cardSelectLb != null)
        {
            _cardSelectLb.gameObject.SetActive(true);
            _cardSelectLb.text = StringUtil.GetString("Battle_Reward_Select", StringUtil.NumberText<int>(_currentSelectCount), StringUtil.NumberText<int>(_rewardCardCount));
        }
    }

    /// <summary>
    /// Hides the selection UI, collider box and exit button, and shows the card reward object. It
    /// then returns the parent animator to speed 1, undoing the pause from On_End_BattleResultShow,
    /// and starts the panel's guild battle progress effect when a panel exists. It runs on exit
    /// click, when a mode has no result, and in repeat battles.
    /// </summary>
    public void EndSelectCard()
    {
        if (_selectCardObj != null)
            _selectCardObj.SetActive(false);

        if (_cardSelectLb != null)
            _cardSelectLb.gameObject.SetActive(false);

        if (_colliderBox != null)
            _colliderBox.SetActive(false);

        if (this._exitBt != null)
        {
            this._exitBt.gameObject.SetActive(false);
        }

        if (CardReward != null)
        {
            CardReward.SetActive(true);
        }

        // The animator comes from the panel registered in BattleUI, not from _panel.
        BattleResultPanel parentPanel = BattleUI.Instance.GetUI(BattleUI_ID.BATTLE_RESULT_PANEL) as BattleResultPanel;

        parentPanel._animator.speed = 1.0f;

        if (null != this._panel)
            this._panel.startGuildBattleProgressBarEffect();
    }

    /// <summary>
    /// Card click handler; the card component sits on the clicked object's parent. Already selected
    /// cards are ignored. Each click counts one pick and, while picks remain, reveals the next real
    /// reward on that card: with 2 rewards, clicks 1 and 2 reveal _itemList[0] and [1]. Reaching
    /// the limit starts the dummy reveal. With no rewards, the first click goes straight to it.
    /// </summary>
    public void On_SelectCard(GameObject sender)
    {
        BattleRewardCardAcquisionUI ui = sender.transform.parent.GetComponent<BattleRewardCardAcquisionUI>();

        if (ui._selected)
        {
            return;
        }

        _currentSelectCount++;
        if (_currentSelectCount <= _rewardCardCount)
        {
            GameItemData itemData = GetItemData();
            if (itemData != null)
            {
                // ItemCode is a string parsed with int.Parse, which throws on a non-numeric code.
                int itemIndex = int.Parse(itemData.ItemCode);
                int itemCount = itemData.ItemCount;
                SoundManager.Instance.PlayEffectSound("selectcard");
                ui.StartEffect(itemIndex, itemCount);
            }

            _cardSelectLb.text = StringUtil.GetString("Battle_Gamble_Result_Message1", StringUtil.NumberText<int>(_currentSelectCount), StringUtil.NumberText<int>(_rewardCardCount));
        }

        if (_currentSelectCount >= _rewardCardCount)
        {
            StartCoroutine(StartDummCardEffect());
        }
    }

    public void OnClick_ExitBT()
    {
        EndSelectCard();
    }

    /// <summary>
    /// After 1 s, hides the select button. Each unselected card then gets a random dummy row and
    /// amount, shown only and not added to _itemList. After another 0.8 s it shows the success text
    /// and, the first time only, the exit button.
    /// </summary>
    IEnumerator StartDummCardEffect()
    {
        yield return new WaitForSeconds(1f);

        if (_btnObj_SelectCard != null)
            _btnObj_SelectCard.SetActive(false);

        if (_cardSelectLb != null)
            _cardSelectLb.text = StringUtil.GetString("Battle_Gamble_Result_Message2");

        int temp = 0;
        int itemIndex = 0;
        int itemCount = 0;

        SoundManager.Instance.PlayEffectSound("opencard");

        foreach (BattleRewardCardAcquisionUI ui in _acquisitionUIList)
        {
            if (ui._selected)
                continue;

            if(_dummyItemList.Count > 0)
            {
                // The integer Random.Range excludes the upper bound, so the index stays inside the
                // list.
                temp = UnityEngine.Random.Range(0, _dummyItemList.Count);

                itemIndex = _dummyItemList[temp].Index;
                
                NSDebug.DebugLog("selected dummy item list - group : "+ _dummyItemList[temp].Group + ", index : " + _dummyItemList[temp].Index);

                // The integer overload also excludes Value_Max, so amounts run from Value_Min to
                // Value_Max - 1; equal bounds give Value_Min.
                itemCount = UnityEngine.Random.Range(_dummyItemList[temp].Value_Min, _dummyItemList[temp].Value_Max);

                ui.StartEffect(itemIndex, itemCount, false);
            }
        }

        yield return new WaitForSeconds(0.8f);

        _cardSelectLb.text = StringUtil.GetString("Battle_Reward_Success");

        if (!_exitBtOn)
        {
            _exitBtOn = true;
            if (this._exitBt != null)
            {
                this._exitBt.gameObject.SetActive(true);
            }
        }
    }
}
