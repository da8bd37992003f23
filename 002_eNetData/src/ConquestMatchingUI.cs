/*
 * Popup that compares the player's conquest attack deck with a matched opponent and lets the
 * player either look for a new opponent or start the battle. OnInitialize builds one item under
 * each slot anchor once. OnOpen resets the per-open state, and Setup stores the area and
 * last-attack key and then redraws both sides from the shared GameInfo conquest state. The rematch
 * and battle-start buttons each run a validation method and then a coroutine that sends a server
 * request and polls a wait flag, once per frame, until the callback runs. While either request is
 * in flight, the shared _busy flag makes both validations fail. A nested tooltip element fades
 * itself out on a fixed timer.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using eNetData.Common;

public class ConquestMatchingUI : wUIPopup
{
    /// <summary>
    /// Tooltip that stays fully visible for two seconds after ShowTooltip, fades linearly during
    /// the third second, and then hides itself.
    /// </summary>
    public class RematchingTooltip : wUIElement
    {
        public UISprite _tooltipBack;           // 툴팁백그라운드
        public UILabel _tooltipMessage;         // 툴팁 텍스트

        private float _startTime = 0;           // 시작 시간
        private float _fadeOutTime = 0;         // 정지상태 --> 사라짐으로 변화하는 시점
        private float _endTime = 0;             // 종료시간
        /// <summary>
        /// Alphas authored on the widgets, captured in OnInitialize; the fade multiplies these
        /// instead of writing absolute values.
        /// </summary>
        private float _alpha_tooltipBack = 1f;
        private float _alpha_tooltipMessage = 1f;


        /// <summary>
        /// 툴팁을 보인다
        /// </summary>
        public void ShowTooltip()
        {
            // A second call while the tooltip is visible returns here without restarting the
            // timer, so the tooltip still disappears three seconds after the first call.
            if (this.IsVisible)
                return;

            // realtimeSinceStartup is unaffected by Time.timeScale, so the fade runs at the same
            // speed when the game is slowed or paused.
            _startTime = Time.realtimeSinceStartup;
            _endTime = _startTime + 3f;
            _fadeOutTime = _startTime + 2f;

            // Restores the full authored alpha, because a previous fade may have left the widgets
            // near zero.
            if (_tooltipBack != null)
                _tooltipBack.alpha = _alpha_tooltipBack;

            if (_tooltipMessage != null)
            {
                _tooltipMessage.text = StringUtil.GetString("Sys_ConquestMode_Tip_FreeCount");
                _tooltipMessage.alpha = _alpha_tooltipMessage;
            }

            this.SetVisible(true);
        }

        /// <summary>
        /// UI가 처음 초기화될 때 한번 호출된다.
        /// </summary>
        public override void OnInitialize()
        {
            base.OnInitialize();

            // Records the widgets' authored alphas so the fade scales relative to them; for
            // example, a background authored at 0.8 fades from 0.8 down to 0.
            if (_tooltipBack != null)
                _alpha_tooltipBack = _tooltipBack.alpha;

            if (_tooltipMessage != null)
                _alpha_tooltipMessage = _tooltipMessage.alpha;
        }

        /// <summary>
        /// 매 프레임 호출됨
        /// </summary>
        public override void OnUpdate()
        {
            base.OnUpdate();

            float curTime = Time.realtimeSinceStartup;
            // Before the first ShowTooltip, _endTime is 0, so any update hides the element.
            if (curTime >= _endTime)
            {
                this.SetVisible(false);
                return;
            }

            float alpha = 0f;

            if (curTime < _fadeOutTime)
            {
                alpha = 1f;
            }
            else if (curTime < _endTime)
            {
                // Example: 2.5 s after the start, curFadeTime is 0.5 and maxFadeTime is 1, so
                // alpha is 0.5; the clamp keeps the result within 0..1.
                float maxFadeTime = _endTime - _fadeOutTime;
                float curFadeTime = curTime - _fadeOutTime;

                alpha = Mathf.Clamp((1f - (curFadeTime / maxFadeTime)), 0f, 1f);
            }

            if (_tooltipBack != null)
                _tooltipBack.alpha = _alpha_tooltipBack * alpha;

            if (_tooltipMessage != null)
                _tooltipMessage.alpha = _alpha_tooltipMessage * alpha;

        }
    }


    public RematchingTooltip _rematchingTooltip;                        // 자동으로 새로운 대전 상대를 찾으려할 때 '무료 시도 횟수' 표시

    public UILabel _myBattleScore;                                      // 내 공격덱의 전투력
    public UILabel _targetUserName;                                     // 대전 상대의 이름
    public UILabel _targetBattleScore;                                  // 대전 상대의 전투력
    public UILabel _rematchingCost;                                     // 자동으로 새로운 대전 상대를 찾을 때 필요한 비용 텍스트
    public UISprite _rematchingTicketIcon;
    public GameObject _hpRechargeLabel;                                 // HP회복
    public UIButton _heroManagementButton;                              // 출전덱 변경
    public UIButton _targetHeroButton;                                  // 대전 상대 덱 보기
    public UIButton _targetBanButton;                                   // 대전 상대 금지 덱 보기
    public UIButton _rematchingButton;                                  // 자동으로 새로운 대전 상대를 찾는다
    public UIButton _battleStartButton;                                 // 대전을 시작한다

    public GameObject[] _myHeroes;                                      // 내 영웅들 ( 현재 선정된 5명의 영웅이 출력된다 )
    public GameObject[] _targetHeroes;                                  // 상대방 영웅들 ( 상대방 출전덱 혹은 상대방 금지 덱이 출력된다 )

    public SetBuffIconController _mySetIcon;
    public SetBuffIconController _enemySetIcon;	

    private GameObject _itemPrefab;                                     // 영웅아이템 프리팹

    /// <summary>
    /// Entry i of each list matches entry i of _myHeroes or _targetHeroes, including null entries
    /// for missing anchors or components, so deck slot i is always drawn under anchor i.
    /// </summary>
    private List<ConquestMatchingItemUI> _myHeroSlots = new List<ConquestMatchingItemUI>();             // 내 영웅 슬롯
    private List<ConquestMatchingItemUI> _targetHeroSlots = new List<ConquestMatchingItemUI>();         // 타겟 영웅 슬롯

    private ConquestMapAreaInfo _area = null;                           // 정복지역
    private string _lastAttackAreaKey = null;                           // 마지막 공격 지역 로컬기록 ( 영토가 없을 때 지역 배틀을 시작한지 확인하는 용도 )
    private bool _showBanDeck = false;                                  // 금지덱을 보여줄지 여부
    private bool _busy = false;                                         // t true이면 바쁜 상태임



    /// <summary>
    /// 생성자
    /// </summary>
    public ConquestMatchingUI() : base(eUI.ConquestMatchingUI)
    {

    }

    /// <summary>
    /// UI가 처음 초기화될 때 한번 호출된다.
    /// </summary>
    public override void OnInitialize()
    {
        base.OnInitialize();

        // Cleared before rebuilding so the lists keep exactly one entry per anchor if OnInitialize
        // runs again.
        _myHeroSlots.Clear();
        _targetHeroSlots.Clear();

        if (_rematchingTooltip != null)
            _rematchingTooltip.Initialize();

        // The prefab is loaded once and reused for every slot in both rows.
        if (_itemPrefab == null)
            _itemPrefab = Resources.Load("Prefabs/NGUI_Prefabs/ConquestMatchingItemUI") as GameObject;

        if (_myHeroes != null)
        {
            for (int i = 0; i < _myHeroes.Length; ++i)
            {
                ConquestMatchingItemUI comp = null;

                GameObject parent = _myHeroes[i];
                if (parent != null)
                {
                    GameObject obj = GameObject.Instantiate(_itemPrefab) as GameObject;
                    // Parenting and then resetting scale and position places each item exactly on
                    // its anchor.
                    obj.transform.parent = parent.transform;
                    obj.transform.localScale = Vector3.one;
                    obj.transform.localPosition = Vector3.zero;

                    comp = obj.GetComponent<ConquestMatchingItemUI>();
                    if (comp != null)
                    {
                        // The enemy flag is set before the item's own OnInitialize runs; the
                        // target row repeats this with true.
                        comp.SetEnemy(false);
                        comp.OnInitialize();
                    }
                }

                // comp may be null here, so later loops that call Clear() skip null entries.
                _myHeroSlots.Add(comp);
            }
        }

        if (_targetHeroes != null)
        {
            for (int i = 0; i < _targetHeroes.Length; ++i)
            {
                ConquestMatchingItemUI comp = null;

                GameObject parent = _targetHeroes[i];
                if (parent != null)
                {
                    GameObject obj = GameObject.Instantiate(_itemPrefab) as GameObject;
                    obj.transform.parent = parent.transform;
                    obj.transform.localScale = Vector3.one;
                    obj.transform.localPosition = Vector3.zero;

                    comp = obj.GetComponent<ConquestMatchingItemUI>();
                    if (comp != null)
                    {
                        comp.SetEnemy(true);
                        comp.OnInitialize();
                    }
                }

                _targetHeroSlots.Add(comp);
            }
        }

        setReMatchingTicketIcon();

        // HP 충전 텍스트를 보이지 않게 한다
        _hpRechargeLabel.SetActive(false);

        // Both side panels are closed while this popup is initialized; OnClose reopens only the
        // review panel.
        closeConquestReviewUI();
        cloaseConquestMissionRewardUI();
    }

    /// <summary>
    /// Each of these four helpers does nothing when UIManager has no such dialog.
    /// </summary>
    void openConquestReviewUI()
    {
        var ui = UIManager.Instance.FindDialog<ConquestReviewUI>(eUI.ConquestReview);
        if (null == ui) return;
        ui._controller.OnClickOpen();
    }

    void closeConquestReviewUI()
    {
        var ui = UIManager.Instance.FindDialog<ConquestReviewUI>(eUI.ConquestReview);
        if (null == ui) return;
        ui._controller.OnClickClose();
    }

    void openConquestMissionRewardUI()
    {
        var ui = UIManager.Instance.FindDialog<ConquestMissionRewardUI>(eUI.ConquestMissionReward);
        if (null == ui) return;
        ui._controller.OnClickOpen();
    }

    void cloaseConquestMissionRewardUI()
    {
        var ui = UIManager.Instance.FindDialog<ConquestMissionRewardUI>(eUI.ConquestMissionReward);
        if (null == ui) return;
        ui._controller.OnClickClose();
    }

    /// <summary>
    /// Uses the fixed item id's atlas and icon; when the item table has no row for that id, it
    /// leaves the sprite unchanged and logs a warning.
    /// </summary>
    private void setReMatchingTicketIcon()
    {
        if (null == _rematchingTicketIcon) return;
        var info = DbManager.Instance._data_Item_List.GetData(61001);
        if (null == info)
        {
            NSDebug.DebugLogWarning("Not found conquest ticket item");
            return;
        }
        UIUtils.SetSprite(_rematchingTicketIcon, info.atlas, info.icon_resouce);
    }

    /// <summary>
    /// UI가 보일 때 한번 호출된다.
    /// </summary>
    /// <param name="parameters">UIManager.OpenUI를 할 때 추가로 넘길 수 있는 인자가 있다.</param>
    public override void OnOpen(params object[] parameters)
    {
        base.OnOpen();

        // _area and _lastAttackAreaKey stay null until Setup runs, so Setup must be called after
        // the popup opens, and rematching fails no later than the area check until then.
        _lastAttackAreaKey = null;
        _showBanDeck = false;
        _busy = false;
        _area = null;

        // 22.07.27 작업덱 셋업
        ns.Single<GameInfo>.Instance.Conquest.AttackDeckSetting.SetupWorkDeck();

        if (_rematchingTooltip != null)
            _rematchingTooltip.SetVisible(false);
    }

    /// <summary>
    /// UI 닫기
    /// </summary>
    public override void OnClose()
    {
        base.OnClose();

        StopCoroutine("RequestBattleStart");
        StopCoroutine("RequestRematching");

        // The review panel closed in OnInitialize is reopened when this popup closes.
        openConquestReviewUI();
    }

    /// <summary>
    /// 나의 전투력 계산
    /// </summary>
    /// <returns></returns>
    private int CalcMyBattleScore()
    {
        // Sums BattleScore over the non-empty slots of attack deck 0; for example, heroes of 1200,
        // an empty slot and 800 give 2000, and a missing deck gives 0.
        int score = 0;

        InventoryDeck deck = ns.Single<GameInfo>.Instance.HeroDeck.GetDeck(eHeroDeckType.ConquestAttack, 0);
        if (deck != null)
        {
            for (int i = 0; i < deck.Count; ++i)
            {
                HeroSlot hero = deck.GetInvenHero(i);
                if (hero == null || hero.IsEmpty())
                    continue;

                score += hero.BattleScore;
            }
        }

        return score;
    }

    /// <summary>
    /// 상대의 전투력 계산
    /// </summary>
    /// <returns></returns>
    private int CalcTargetBattleScore()
    {
        // Same sum, taken over the matched target deck through SlotCount and GetHero instead of
        // the inventory deck accessors.
        int score = 0;

        HeroDeck deck = ns.Single<GameInfo>.Instance.Conquest.Matching.TargetDeck;
        if (deck != null)
        {
            for (int i = 0; i < deck.SlotCount; ++i)
            {
                HeroSlot hero = deck.GetHero(i);
                if (hero == null || hero.IsEmpty())
                    continue;

                score += hero.BattleScore;
            }
        }

        return score;
    }

    /// <summary>
    /// Target Info를 갱신한다
    /// </summary>
    public void UpdateTargetInfo()
    {
        // 먼저 청소
        for (int i = 0; i < _targetHeroSlots.Count; ++i)
        {
            // Clearing first means a slot shows nothing, instead of the previous opponent's hero,
            // when the ban deck or target deck is missing.
            if (_targetHeroSlots[i] != null)
                _targetHeroSlots[i].Clear();
        }

        if (_targetHeroButton != null)
            _targetHeroButton.normalSprite = _showBanDeck == false ? "btn_015" : "btn_017";
        if (_targetBanButton != null)
            _targetBanButton.normalSprite = _showBanDeck == true ? "btn_015" : "btn_017";

        // 대전 상대의 이름 표시
        if (_targetUserName != null)
        {
            string targetName = ns.Single<GameInfo>.Instance.Conquest.Matching.TargetName;
            _targetUserName.text = StringUtil.GetString(targetName);
        }

        // 전투력 표시
        if (_targetBattleScore != null)
        {
            // The score always comes from the target deck, even while the ban tab is shown.
            int targetScore = CalcTargetBattleScore();
            _targetBattleScore.text = StringUtil.NumberText(targetScore);
        }

        if (_targetHeroSlots != null)
        {
            if (_showBanDeck == true)
            {
                ConquestBanDeck banDeck = ns.Single<GameInfo>.Instance.Conquest.Matching.BanDeck;
                if (banDeck != null)
                {
                    for (int i = 0; i < _targetHeroSlots.Count; ++i)
                    {
                        var slot = _targetHeroSlots[i];
                        if (slot != null)
                        {
                            // Ban deck entries are hero ids, drawn slot by slot at the same index.
                            int heroID = banDeck.GetHero(i);
                            slot.ShowBanSlot(heroID);
                        }
                    }
                }
            }
            else
            {
                HeroDeck targetDeck = ns.Single<GameInfo>.Instance.Conquest.Matching.TargetDeck;
                if (targetDeck != null)
                {
                    // The enemy set-bonus icons are updated only when the deck tab is shown.
                    _enemySetIcon.Setup(targetDeck);

                    for (int i = 0; i < _targetHeroSlots.Count; ++i)
                    {
                        var slot = _targetHeroSlots[i];
                        if (slot != null)
                        {
                            HeroSlot hero = targetDeck.GetHero(i);
                            slot.ShowHeroSlot(hero);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// UI refresh
    /// </summary>
    public override void OnRefreshUI()
    {
        base.OnRefreshUI();

        // 먼저 청소
        for (int i = 0; i < _myHeroSlots.Count; ++i)
        {
            if (_myHeroSlots[i] != null)
                _myHeroSlots[i].Clear();
        }

        // My slots are filled only when both the attack deck and the ban deck exist, because each
        // hero's ban mark is looked up in the ban deck.
        InventoryDeck deck = ns.Single<GameInfo>.Instance.HeroDeck.GetDeck(eHeroDeckType.ConquestAttack, 0);
        ConquestBanDeck banDeck = ns.Single<GameInfo>.Instance.Conquest.Matching.BanDeck;
        if (deck != null && banDeck != null)
        {
            for (int i = 0; i < _myHeroSlots.Count; ++i)
            {
                var slot = _myHeroSlots[i];
                if (slot != null)
                {
                    HeroSlot hero = deck.GetInvenHero(i);
                    // Null or empty slots never get a ban mark. A hero whose HeroID is in the ban
                    // deck is drawn with the mark, and AvailableBattleStart then refuses the
                    // battle.
                    bool isBanHero = (hero != null && hero.IsEmpty() == false && banDeck.Contains(hero.HeroID));
                    slot.ShowHeroSlot(hero);
                    slot.SetBanMark(isBanHero);
                }
            }
        }

        // 전투력 표시
        if (_myBattleScore != null)
        {
            int myScore = CalcMyBattleScore();

            _myBattleScore.text = StringUtil.NumberText(myScore);
        }

        _mySetIcon.Setup(deck);

        int cost = 0;
        // When GetMatchingCost reports no cost, hasGold is false, which keeps the rematch button
        // disabled.
        bool isCost = ns.Single<GameInfo>.Instance.Conquest.GetMatchingCost(out cost);
        bool hasGold = isCost && ns.Single<GameInfo>.Instance.User.HasGold(cost);

        if (_rematchingCost != null)
        {	// 도전권이 필요한 개수보다 적다면 빨간색으로 표시
            // '무료' -> '횟수(1)'로 수정, 19.06.25
            int reMatchingTicketCount = 1;
            // Example: with 0 tickets, 1 <= 0 fails and the label gets the colour-tagged text. The
            // ticket count only changes this label, not whether the button is enabled.
            if (reMatchingTicketCount <= ns.Single<GameInfo>.Instance.User.ConquestTicket)
            {
                _rematchingCost.text = string.Format("x {0}", StringUtil.NumberText(reMatchingTicketCount));
            }
            else
            {
                _rematchingCost.text = string.Format("[FF0000]x {0}[-]", StringUtil.NumberText(reMatchingTicketCount));
            }
        }

        if (_rematchingButton != null)
        {
            bool hasRematchingCount = ns.Single<GameInfo>.Instance.Conquest.Matching.AvailableRematching;
            // Enabled only with enough gold for the matching cost and the remaining-rematch flag;
            // OnClick_Rematching applies its own checks on click.
            _rematchingButton.isEnabled = (hasGold && hasRematchingCount);
        }

        // Every refresh also redraws the target side.
        UpdateTargetInfo();
    }

    /// <summary>
    /// Setup
    /// </summary>
    public void Setup(ConquestMapAreaInfo area, string lastAttackAreaKey)
    {
        _area = area;
        _lastAttackAreaKey = lastAttackAreaKey;
        RefreshUI();
    }

    // ================================================================================
    #region Rematching
    
    /// <summary>
    /// 리매칭 가능한지 판단한다
    /// </summary>
    /// <returns></returns>
    private bool AvailableRematching(out string err)
    {
        // Checks run in this order, and the first failure sets err: matching data, area, user
        // level against limit_level, tickets, busy. For example, level 20 against a limit_level of
        // 25 returns User_LowLevel even when the user also has no tickets.
        err = null;

        if (ns.Single<GameInfo>.Instance.Conquest.Matching.HasData() == false)
        {
            err = StringUtil.GetString("Conquest_NoMatchData");
            return false;
        }

        if (_area == null)
        {
            err = StringUtil.GetString("Conquest_NoMatchAreaInfo");
            return false;
        }

        if (ns.Single<GameInfo>.Instance.User.Level < _area.limit_level)
        {
            err = StringUtil.GetString("User_LowLevel");
            return false;
        }

        // The ticket check applies only when Setup received no last-attack area key; with a key,
        // this method needs no ticket.
        if (string.IsNullOrEmpty(_lastAttackAreaKey) == true)
        {
            // 도전권이 없는지 체크
            if (ns.Single<GameInfo>.Instance.User.ConquestTicket < 1)
            {
                err = StringUtil.GetString("Conquest_NoRematchCost");
                return false;
            }
        }
        
        if (_busy == true)
        {
            err = StringUtil.GetString("Busy");
            return false;
        }

        return true;
    }

    /// <summary>
    /// 리매칭 요청
    /// </summary>
    /// <returns></returns>
    public IEnumerator RequestRematching()
    {
        string err;
        // Repeats the click-time checks, so the coroutine ends without any message if the state
        // changed or it was started some other way.
        if (AvailableRematching(out err) == false)
            yield break;

        if (_area == null)
            yield break;

        // Setting _busy makes both AvailableRematching and AvailableBattleStart fail until the
        // callback has run.
        _busy = true;

        bool wait = true;

        // 기록된 작업 데이터가 없을 수도 있으니 여기서 한 번 더 확인
        bool isLastAttackArea = ns.Single<GameInfo>.Instance.Conquest.LastAttackArea.CheckLastAttackArea(_area.index);
        // Both flags are read before the request is sent, so MatchingError reports against the
        // state at request time.
        bool isRevenge = ns.Single<GameInfo>.Instance.Conquest.Revenge.HasArea(_area.index);


        // Request matching
        GameServer.Instance.Request.request_ConquestRematch(ns.Single<GameInfo>.Instance.Conquest.Matching.MatchingKey, 
            delegate(object data, eResType state)
            {
                if (state == eResType.ERROR_SUCCESS)
                {
                    RES_CONQUEST_MATCH response = data as RES_CONQUEST_MATCH;
                    if (response != null)
                    {
                        if (response.ResCode == (int)eConquestMatchErrorCode.SUCCESS)
                        {
                            // Success redraws both decks, the scores and the cost display.
                            RefreshUI();
                        }
                        else
                        {
                            // 매칭이 실패 했을 경우
                            MatchingError(response.ResCode, isLastAttackArea, isRevenge);

                            // 매칭 데이터가 만료되었을 때에는 팝업을 닫는다
                            if (response.ResCode == (int)eConquestMatchErrorCode.UNKNOWN_MATCH_KEY)
                            {
                                this.Close();
                            }
                        }
                    }
                }
                else
                {
                    // Any non-success state shows the no-target message, whatever the data
                    // contains.
                    UIManager.Instance.OpenMessageBox1(
                        StringUtil.GetString("Ok"),
                        StringUtil.GetString("Conquest_NoMatchTarget"), null);
                }

                // Cleared on every path through the callback, so the polling loop below ends once
                // the server answers.
                wait = false;
            });

        // Polls once per frame; _busy is released only after the callback has run.
        while (wait == true)
        {
            yield return null;
        }

        _busy = false;
    }

    #endregion

    // ================================================================================
    #region BattleStart

    /// <summary>
    /// BattleStart 가능한 지 판단한다
    /// </summary>
    /// <returns></returns>
    private bool AvailableBattleStart(out string err)
    {
        // Order: matching key, busy, attack deck, ban deck, non-empty deck, no banned hero. For
        // example, a deck holding one hero whose HeroID is in the ban deck fails with
        // Conquest_ExistBanHero.
        err = null;

        if (ns.Single<GameInfo>.Instance.Conquest.Matching.HasMatchingKey() == false)
        {
            err = StringUtil.GetString("Conquest_NoMatchData");
            return false;
        }

        if (_busy == true)
        {
            err = StringUtil.GetString("Busy");
            return false;
        }

        InventoryDeck deck = ns.Single<GameInfo>.Instance.HeroDeck.GetDeck(eHeroDeckType.ConquestAttack, 0);
        if (deck == null)
        {
            err = StringUtil.GetString("Conquest_NoHeroDeckInfo");
            return false;
        }

        ConquestBanDeck banDeck = ns.Single<GameInfo>.Instance.Conquest.Matching.BanDeck;
        if (banDeck == null)
        {
            err = StringUtil.GetString("Conquest_NoBanHeroInfo");
            return false;
        }

        if (deck.IsEmpty() == true)
        {
            err = StringUtil.GetString("Conquest_SelectHero");
            return false;
        }

        for( int i=0; i<deck.Count; ++i)
        {
            HeroSlot hero = deck.GetInvenHero(i);
            if (hero == null || hero.IsEmpty() == true)
                continue;

            if (banDeck.Contains(hero.HeroID) == true)
            {
                err = StringUtil.GetString("Conquest_ExistBanHero");
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Bounds-checked slot access that returns null for any index outside 0..Count-1.
    /// </summary>
    private ConquestMatchingItemUI GetMyHeroItem(int index)
    {
        if (index >= 0 && index < _myHeroSlots.Count)
            return _myHeroSlots[index];

        return null;
    }

    private ConquestMatchingItemUI GetTargetHeroItem(int index)
    {
        if (index >= 0 && index < _targetHeroSlots.Count)
            return _targetHeroSlots[index];

        return null;
    }

    private void MatchingError(int resultCode, bool isLastAttack, bool isRevenge)
    {
        // Only NOT_FOUND_POSSIBLE_MATCH gets area-specific text, and when both flags are set the
        // last-attack message wins over the revenge one.
        string msg = null;

        if (resultCode == (int)eConquestMatchErrorCode.IS_NOT_CONQUEST_TIME)
        {
            msg = StringUtil.GetString("Conquest_IsNotConquestTime");
        }
        else if (resultCode == (int)eConquestMatchErrorCode.NOT_FOUND_POSSIBLE_MATCH)
        {
            // 영토가 없어, 마지막 공격 지역을 선택했는데 그 해당 지역에 같이 클랜의 조건을 맞는 에너미가 없을 수 있습니다.
            if (isLastAttack == true || isRevenge == true)
            {
                // 마지막 공격 지역 또는 복수에서만
                if (isLastAttack == true)
                {
                    msg = StringUtil.GetString("Conquest_IsNotLastAttackArea");
                }
                else
                {
                    msg = StringUtil.GetString("Conquest_IsNotRevengeArea");
                }
            }
            else
            {
                // All other cases show a generic message with the numeric code inserted.
                msg = StringUtil.GetString("Conquest_MatchingErrorCode", resultCode.ToString());
            }
        }
        else
        {
            msg = StringUtil.GetString("Conquest_MatchingErrorCode", resultCode.ToString());
        }

        UIManager.Instance.OpenMessageBox1(
            StringUtil.GetString("Ok"),
            msg, null);
    }

    /// <summary>
    /// BattleStart 요청
    /// </summary>
    /// <returns></returns>
    public IEnumerator RequestBattleStart()
    {
        string err;
        if (AvailableBattleStart(out err) == false)
            yield break;

        // Disabled for the whole request; it is re-enabled only on failure, because success
        // changes the scene.
        if (_battleStartButton != null)
            _battleStartButton.isEnabled = false;

        _busy = true;

        bool wait = true;

        // Runs before the save, so the deck that gets saved has already gone through the duplicate
        // position check.
        HeroPosInfoUIHeroBase.DuplicationCheck_HeroPos(ns.Single<GameInfo>.Instance.Conquest.AttackDeckSetting.WorkDeck);
        if (AvailableSave() == true)
        {
            // 배틀 시작하면서 잠시 보관한 덱을 자동저장한다
            ns.Single<GameInfo>.Instance.Conquest.AttackDeckSetting.Save();
        }

        ConquestMatchingData matchingData = ns.Single<GameInfo>.Instance.Conquest.Matching;
        GameServer.Instance.Request.request_ConquestBattle(matchingData.MatchingKey, 
            null, 
            delegate(object data, eResType state)
            {
                // A non-success state, or data of another type, leaves response null and takes the
                // failure branch.
                RES_CONQUEST_BATTLE response = null;
                if (state == eResType.ERROR_SUCCESS)
                {
                    response = data as RES_CONQUEST_BATTLE;
                }

                if (response != null)
                {
                    SD_AreaBattleStart sceneData = new SD_AreaBattleStart();
                    sceneData.battleType    = (eConquestBattleType)response.MatchType;
                    sceneData.battleKey     = response.BattleID;		
                    // _area is the area passed to Setup; map count, territory count and NPC group
                    // come from the matching data when the callback runs.
                    sceneData.areaData      = _area;
                    sceneData.mapCount      = matchingData.MapCount;                // 서버에서 주는 것으로 변경
                    sceneData.myDeckIndex   = 3;                                    // 레거시
                    sceneData.target        = new AttackTargetInfo();
                    sceneData.target.Name   = matchingData.TargetName;
                    sceneData._myTerritoryCount = ns.Single<GameInfo>.Instance.Conquest.Territory.AreaCount;
                    sceneData._enemyTerritoryCount = matchingData.EnemyTerritoryCount;
                    sceneData._conquestNpcGroupIndex = matchingData.NpcGroupIndex;

                    // The deck object belongs to the new AttackTargetInfo and is filled from the
                    // matching data's TargetDeck; the enemy set skills below are computed from
                    // this filled deck.
                    HeroDeck targetDeck = sceneData.target.GetDeck();
                    HeroDeck.Copy(matchingData.TargetDeck, targetDeck);

                    InventoryDeck attackDeck = ns.Single<GameInfo>.Instance.HeroDeck.GetDeck(eHeroDeckType.ConquestAttack, 0);

                    // new List<T>(collection) builds a separate list, and a null source becomes an
                    // empty list, so the scene data never holds null here.
                    if (matchingData.GuildBuff != null)
                    {
                        sceneData._enemyGuildBuff = new List<GuildBuff>(matchingData.GuildBuff);
                    }
                    else
                    {        
                        sceneData._enemyGuildBuff = new List<GuildBuff>();
                    }
                    sceneData._myGuildBuff = ns.Single<GameInfo>.Instance.MyGuild.BuffList;

                    if (matchingData.Training != null)
                    {
                        sceneData._training = new List<TrainingData>(matchingData.Training);
                    }
                    else
                    {
                        sceneData._training = new List<TrainingData>();
                    }

                    // Set skills are computed for both sides from the decks that go into battle.
                    ns.Single<GameInfo>.Instance.Skill.GetSetSkill(attackDeck, ref sceneData.mySetSkillList);
                    ns.Single<GameInfo>.Instance.Skill.GetSetSkill(targetDeck, ref sceneData.enemySetSkillList);



                    // 씬을 변경한다
                    var scene = ns.Single<SceneManager>.Instance.CurrScene as scConquest;
                    // The scene changes only when the current scene is scConquest; otherwise
                    // nothing further happens in this callback.
                    if(scene != null)
                        scene.ChangeScene(eScene.Battle, sceneData);
                }
                else
                {
                    // Re-enabling the button lets the player retry after a failed start.
                    if (_battleStartButton != null)
                        _battleStartButton.isEnabled = true;

                    UIManager.Instance.OpenMessageBox1(
                        StringUtil.GetString("Ok"),
                        StringUtil.GetString("Conquest_CannotBattleStart"), null);
                }

                wait = false;
            });

        while (wait == true)
        {
            yield return null;
        }

        _busy = false;
    }

    /// <summary>
    /// Saves only when the setting is not already saved and the work deck exists and holds at least
    /// one hero.
    /// </summary>
    private bool AvailableSave()
    {
        if (ns.Single<GameInfo>.Instance.Conquest.AttackDeckSetting.IsSaved() == true)
            return false;

        InventoryDeck workDeck = ns.Single<GameInfo>.Instance.Conquest.AttackDeckSetting.WorkDeck;
        if (workDeck == null)
            return false;

        if (workDeck.IsEmpty() == true)
            return false;

        return true;
    }

    #endregion

    // ================================================================================
    #region Action

    /// <summary>
    /// 내 덱 변경 버튼을 클릭했을 때
    /// </summary>
    public void OnClick_HeroManagement()
    {
        UIManager.Instance.OpenPopup(eUI.ConquestAttackDeck, false);
    }

    /// <summary>
    /// 새로운 대전 상대를 찾는다 버튼을 클릭했을 때
    /// </summary>
    public void OnClick_Rematching()
    {
        string err;
        // The error box appears only when validation failed with a non-empty message.
        if (AvailableRematching(out err) == true)
        {
            StartCoroutine(RequestRematching());
        }
        else if (string.IsNullOrEmpty(err) == false)
        {
            UIManager.Instance.OpenMessageBox1(
                StringUtil.GetString("Error"),
                err, null);
        }
    }

    /// <summary>
    /// 새로운 대전 상대를 찾는다 버튼 툴팁을 띄우기
    /// </summary>
    public void OnClick_RematchingTooltip()
    {
        if (_rematchingTooltip != null)
            _rematchingTooltip.ShowTooltip();
    }

    /// <summary>
    /// 배틀을 시작한다 버틀 클림했을 때
    /// </summary>
    public void OnClick_BattleStart()
    {
        string err;
        if (AvailableBattleStart(out err) == true)
        {
            StartCoroutine(RequestBattleStart());
        }
        else if (string.IsNullOrEmpty(err) == false)
        {
            UIManager.Instance.OpenMessageBox1(
                StringUtil.GetString("Error"),
                err, null);
        }
    }

    /// <summary>
    /// 타겟의 출전 덱 보기 버튼 클릭
    /// </summary>
    public void OnClick_TargetHero()
    {
        // Only a change of tab redraws the target side; clicking the tab already shown does
        // nothing.
        if (_showBanDeck == true)
        {
            _showBanDeck = false;
            UpdateTargetInfo();
        }
    }

    /// <summary>
    /// 타겟의 금지 덱 보기 버튼 클릭
    /// </summary>
    public void OnClick_TargetBan()
    {
        if (_showBanDeck == false)
        {
            _showBanDeck = true;
            UpdateTargetInfo();
        }
    }

    public void OnClick_Close()
    {
        Close();
    }

    /// <summary>
    /// 매 프레임 호출됨
    /// </summary>
    public override void OnUpdate()
    {
        // After the base update, the tooltip's UpdateFrame runs only while the tooltip is visible.
        base.OnUpdate();

        // 리매칭 툴팁 표시?
        if (_rematchingTooltip != null)
            if (_rematchingTooltip.IsVisible == true)
                _rematchingTooltip.UpdateFrame();

        // 튜토리얼
        if (Tutorial.IsTouchActionFinished(TutorialAction.eEventTouchType.Conquest_MatchingUIClose) == true)
        {
            // Closes the popup once the tutorial's touch action for closing the matching UI has
            // finished.
            OnClick_Close();
        }
    }

    #endregion
}
