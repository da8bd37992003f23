/*
 * Drives the arena matchmaking dialog. OnOpen reads the arena mode and picks one of three panels:
 * friendly-match host, friendly-match PIN entry, or plain opponent search. In every case except
 * PIN entry it starts matching at once. StartMatching checks the TCP link and hands control to a
 * MatchingStateManager component, which reports back through callbacks registered here for status
 * text, error boxes, the created P2PNetworkManager, a joined player, or host info. On a match,
 * GoToBattleProc turns the opponent's JSON hero data into a battle start description and switches
 * scenes, while OnCancel tears down whichever network path is in use and closes the dialog.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using eNetData.Common;
using ns;

/// <summary>
/// The base constructor ties this dialog to eUI.ArenaMatching. _uiType records which eUIType panel
/// is showing, so cancel can hide the right one.
/// </summary>
public class ArenaMatchingUI : wUIDialog
{
    public enum eUIType
    {
        FriendlyMatchFindUser,      // 초대받는 사람
        FindUser,
        FriendlyMatchRegistHost,    // 초대하는 사람
        Max,
    };

    public GameObject FriendlyMatchFindUserUI;
    public ArenaMatchingUI_FriendList friendList;
    public GameObject FindUserUI;
    public GameObject FriendlyMatchRegistHostUI;
    public ArenaMatchingUI_InviteMsgList inviteMstList;
    public UIInput _tempPIN;                      // 임시 핀 입력받는 텍스트
    public GameObject _cancelBtnObj;
    public UILabel _matchingMessage;

    /// <summary>
    /// Starts as FindUser, and OnOpen overwrites it in each branch. OnClick_FriendlyMatchFindUser
    /// leaves it as FriendlyMatchFindUser even after switching to the search panel, so a later
    /// cancel still goes through that case.
    /// </summary>
    private eUIType _uiType = eUIType.FindUser;
    /// <summary>
    /// Stays -1 until ProcessPlayerJoinCb picks a map on the host side; GoToBattleProc asserts it
    /// is set when acting as host.
    /// </summary>
    private int _randomMapIndex = -1;
    /// <summary>
    /// Supplied by OnP2pNetkMgrCreated from the state manager. GoToBattleProc, ProcessPlayerJoinCb
    /// and OnCancel all read it, so matching must have created it before a match or join is
    /// reported.
    /// </summary>
    private P2PNetworkManager _p2pNetworkMgrBase;
    private eArenaMode _arenaMode;
    private bool _isGoingToBattle;                // 대전 장면으로 이동중인가
    private MatchingStateManager _matchingStateMgr;
    private bool _p2pMatchMsgBoxOpened;           // 이미 메시지 박스를 연 경우 다시 열지 않음

    public ArenaMatchingUI()
        : base(eUI.ArenaMatching)
    {
    }
    void Start()
    {
        // Hides the dialog at startup; OnOpen is the place here that shows it again.
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows or hides the PIN entry panel together with the invite message list. The list receives
    /// the current _arenaMode before OnShow, so _arenaMode must already be set when this is called
    /// with true.
    /// </summary>
    private void SetActive_FriendlyMatchFindUserUI(bool value)
    {
        if (FriendlyMatchFindUserUI != null)
            FriendlyMatchFindUserUI.gameObject.SetActive(value);

        if (inviteMstList != null)
        {
            if (value)
            {
                inviteMstList.SetArenaMode(_arenaMode);
                inviteMstList.OnShow();
            }
            else
                inviteMstList.OnHide();
        }
    }
    /// <summary>
    /// Same pairing for the host panel and its friend list, with the same need for _arenaMode to be
    /// set first.
    /// </summary>
    private void SetActive_FriendlyMatchRegistHostUI(bool value)
    {
        if (FriendlyMatchRegistHostUI != null)
            FriendlyMatchRegistHostUI.gameObject.SetActive(value);

        if (friendList != null)
        {
            if (value)
            {
                friendList.SetArenaMode(_arenaMode);
                friendList.OnShow();
            }
            else
                friendList.OnHide();
        }
    }

    /// <summary>
    /// Shows exactly one of the three panels and hides the other two; a type with no case, such as
    /// Max, changes nothing.
    /// </summary>
    private void OpenUI_SetActive(eUIType type)
    {
        switch (type)
        {
            // 친선경기 찾기
            case eUIType.FriendlyMatchFindUser:
                SetActive_FriendlyMatchFindUserUI(true);
                if (FindUserUI != null)
                    FindUserUI.gameObject.SetActive(false);
                SetActive_FriendlyMatchRegistHostUI(false);
                break;

            // 상대방 찾기
            case eUIType.FindUser:
                SetActive_FriendlyMatchFindUserUI(false);
                if (FindUserUI != null)
                    FindUserUI.gameObject.SetActive(true);
                SetActive_FriendlyMatchRegistHostUI(false);
                break;

            // 친선경기 대기방
            case eUIType.FriendlyMatchRegistHost:
                SetActive_FriendlyMatchFindUserUI(false);
                if (FindUserUI != null)
                    FindUserUI.gameObject.SetActive(false);
                SetActive_FriendlyMatchRegistHostUI(true);
                break;
        }
    }

    public override void OnOpen(params object[] parameters)
    {
        gameObject.SetActive(true);

        // parameters[0] must be present and convertible to int. The mode is stored before any
        // panel is shown because the panel helpers pass it on to their lists.
        _arenaMode = (eArenaMode)System.Convert.ToInt32(parameters[0]);

        // 친선경기
        if (GameGlobal.Inst.GetIsFriendlyMatch())
        {
            // pin번호가 없어서 초대하는 사람이라면
            // 바로 초대받기 시작함
            if (string.Equals(eUIType.FriendlyMatchRegistHost.ToString(),
                GameGlobal.Inst.GetFriendlyMatchInfoTempPIN()))
            {
                // A stored PIN equal to the text "FriendlyMatchRegistHost" marks this user as the
                // host. The PIN is cleared right after, so the marker does not stay stored, and
                // matching starts immediately.
                _uiType = eUIType.FriendlyMatchRegistHost;
                SetMatchingMessage(isActive: true);
                GameGlobal.Inst.SetFriendlyMatchInfoTempPIN(string.Empty);
                OpenUI_SetActive(_uiType);

                StartMatching();
            }
            // pin 번호가 있어서 초대받는 사람이라면
            // pin 번호를 통해 매치 시도함
            else
            {
                // Guest path: the status message stays hidden, and nothing starts until the user
                // enters a PIN and presses the find button.
                _uiType = eUIType.FriendlyMatchFindUser;
                SetMatchingMessage(isActive: false);
                OpenUI_SetActive(_uiType);
            }
        }
        else
        {
            // Ordinary match: the message is shown with its fade tween, the search panel is shown,
            // and matching starts.
            SetMatchingMessage(true, true);
            _uiType = eUIType.FindUser;
            OpenUI_SetActive(_uiType);
            // 매칭 시작
            StartMatching();
        }
    }

    // 친선경기 찾기
    public void OnClick_FriendlyMatchFindUser()
    {
        if (_tempPIN != null)
        {
            // 입력한 핀 번호를 가지고 있기
            string enteredPIN = _tempPIN.value;
            // An empty PIN stops here with an error, leaving the entry panel shown and no matching
            // started.
            if (string.IsNullOrEmpty(enteredPIN))
            {
                UIManager.Instance.ErrorMessage("핀번호를 입력해주세요.");
                return;
            }
            // The entered PIN is stored globally before matching starts; _uiType is not changed
            // here.
            GameGlobal.Inst.SetFriendlyMatchInfoTempPIN(_tempPIN.value);

            OpenUI_SetActive(eUIType.FindUser);

            StartMatching();
        }
    }

    public void StartMatching()
    {
        // Without a live TCP connection, a reconnect is requested, an error box is shown and the
        // dialog closes, so the user must open it again to retry.
        if (!GameServer.Instance.TcpNetWork.IsConnect())
        {
            GameServer.Instance.TcpNetWork.RetryConnect();
            UIManager.Instance.OpenMessageBox1(
                StringUtil.GetString("ConnectionError"),
                StringUtil.GetString("TCP_ArenaBattle_ConnectError"),
                null);
            Close();
            return;
        }

        // base.OnOpen is reached only once the connection check passes. The going-to-battle flag
        // is cleared so cancel works for the new attempt.
        SetMatchingMessage(true, true);
        base.OnOpen();
        _isGoingToBattle = false;
        StartCoroutine(FindUser_StateManaging(_arenaMode));
    }
       
    /// <summary>
    /// Creates the MatchingStateManager on first use and reuses it afterwards, registering every
    /// callback again on each call. _arenaUseTCP chooses the first state: CONNECTION_TEST with
    /// ConnectionTestCb for the non-TCP path, TCP_INITIALIZATION otherwise. All of this runs before
    /// the single yield, so it happens during the StartCoroutine call itself.
    /// </summary>
    private IEnumerator FindUser_StateManaging(eArenaMode arenaMode)
    {
        if (_matchingStateMgr == null)
            _matchingStateMgr = gameObject.AddComponent<MatchingStateManager>();

        var arenaUseTCP = GameGlobal.Inst._arenaUseTCP;
        _matchingStateMgr.Init(
            arenaMode,
            MatchingMessageProcess,
            Open_P2PMatch_MsgBox,
            OnP2pNetkMgrCreated,
            GoToBattleProc,
            arenaUseTCP);
        _matchingStateMgr._playerJoinCb = ProcessPlayerJoinCb;
        _matchingStateMgr._sendHostInfoCb = ProcessSendHostInfoCb;
        if (!arenaUseTCP)
        {
            _matchingStateMgr.ChangeState(
                MatchingStateId.CONNECTION_TEST,
                new MatchingStateArgs_ConnectionTest(ConnectionTestCb));
        }
        else
        {
            _matchingStateMgr.ChangeState(MatchingStateId.TCP_INITIALIZATION);
        }

        yield return null;
    }

    /// <summary>
    /// Does nothing when the dialog has no label. Otherwise it re-enables the label component if it
    /// was disabled, then shows the text with its fade enabled.
    /// </summary>
    public void MatchingMessageProcess(string msg)
    {
        if (_matchingMessage == null)
            return;

        // _matchingMessage 비활성화된 상태라면 보여짐.
        if (!_matchingMessage.enabled)
            _matchingMessage.enabled = true;

        SetMatchingMessage(true, true, msg);
    }

    public void ConnectionTestCb()
    {
        // Called from the connection test state; on that path the cancel button is revealed only
        // here.
        _cancelBtnObj.SetActive(true);
    }

    /// <summary>
    /// Holds _isGoingToBattle true for two seconds after a battle start, so OnCancelButtonClicked
    /// ignores clicks while the scene is changing.
    /// </summary>
    IEnumerator _CheckGoingToBattle()
    {
        _isGoingToBattle = true;
        yield return new WaitForSeconds(2.0f);
        _isGoingToBattle = false;
    }

    /// <summary>
    /// Builds the battle start description from the opponent's JSON (P2P_ArenaData) and switches to
    /// the battle scene. ProcessPlayerJoinCb calls it with isHost true and ProcessSendHostInfoCb
    /// with false. _p2pNetworkMgrBase must already be set, and its battle key and opponent name are
    /// updated here.
    /// </summary>
    private void GoToBattleProc(bool isHost, string opponentName, string battleKey, string heroDataString)
    {
        StartCoroutine(_CheckGoingToBattle());

        bool isFairMode = _arenaMode == eArenaMode.ARENA_FAIR_RANK ? true : false;
        _p2pNetworkMgrBase._battleKey = battleKey;
        _p2pNetworkMgrBase._opponentName = opponentName;
        NSDebug.Assert(isHost == _p2pNetworkMgrBase.IsHost(), "isHost == _p2pNetworkMgrBase.IsHost()");
        SD_RealTimePvPBattleStart battleScene = new SD_RealTimePvPBattleStart();
        battleScene.isFairMode = isFairMode;
        battleScene.battleKey = battleKey;
        battleScene.opponentName = opponentName;
        battleScene.opponentHeroList = new List<HeroSlot>();
        battleScene.opponentPosList = new List<Vector2_Int>();

        var deserialized = NSJson.Deserialize<P2P_ArenaData>(heroDataString);
        List<P2P_HeroData> heroes = deserialized._heros;
        battleScene._enemyTerritoryCount = deserialized._territoryCount;            // 적팀 영지 개수
        battleScene._enemyGuildBuff = deserialized._guildBuff;                      // 적팀 길드 버프
        battleScene._myGuildBuff = ns.Single<GameInfo>.Instance.MyGuild.BuffList;   // 우리팀 길드 버프
        // In fair rank mode our territory count is forced to 0, while the enemy count is taken as
        // received.
        battleScene._myTerritoryCount = _arenaMode == eArenaMode.ARENA_FAIR_RANK ? // 우리팀 영지 개수
            0 : ns.Single<GameInfo>.Instance.Conquest.Territory.AreaCount;

        // Both sides must fight on the same map. The host uses the index it chose in
        // ProcessPlayerJoinCb, and the guest uses the index carried in the host's data.
        if (isHost)
        { 
            // host가 맵 결정한 결과로 설정해준 _randomMapIndex 사용
            NSDebug.Assert(_randomMapIndex != -1, "_randomMapIndex != -1");
            battleScene.mapIndex = _randomMapIndex;
        }
        else
        {
            // 참여한 경우 상대방으로부터 받은 데이터로 인덱스 체크함.
            battleScene.mapIndex = deserialized._randomMapIndex;
        }

        HeroSlot hero;
        HeroInfo heroInfo;
        eNetData.Common.Item item;
        eNetData.Common.ItemSocket socket;
        eNetData.Common.ItemStatData itemOption;
        eNetData.Common.Skill skill;
        int slotNum;

        // Each received hero becomes a HeroSlot built from local hero DB info, then overwritten
        // with the received key, exp, level, grade and enchant values.
        foreach (P2P_HeroData heroItem in heroes)
        {
            heroInfo = DbManager.Instance._data_hero.GetHeroInfo(heroItem.heroId);
            hero = new HeroSlot(heroInfo);
            hero.Data.HeroKey = heroItem._key;
            hero.Data.Exp = heroItem._exp;
            hero.Data.Level = heroItem._level;
            hero.Data.Grade = heroItem._grade;
            hero.Data.EnchantLevel = heroItem._enchantLevel;
            hero.Data.GradeUpAddRate = heroItem._gradeUpAddRate;

            // 영웅 스킬
            int skillCount = Math.Min(heroItem._skills.Count, System.Linq.Enumerable.Count(hero.Skills));
            // Copies only as many skills as both sides have. For example, 5 received skills and 4
            // slots copies indices 0 to 3 and drops the fifth; fewer received skills leave the
            // remaining slots as built.
            for (int i = 0; i < skillCount; i++)
            {
                skill = new eNetData.Common.Skill();
                skill.SkillIDX = heroItem._skills[i]._id;
                skill.Level = heroItem._skills[i]._level;
                hero.Skills[i].Set(skill);
            }

            // 장비 세팅
            int itemCount = Math.Min(heroItem._items.Count, System.Linq.Enumerable.Count(hero.EquipItems));
            // Items are clipped the same way. Item i goes to equip slot i and gets SocketNum i +
            // 1, so socket numbers are 1-based here (the first item gets 1).
            for (int i = 0; i < itemCount; i++)
            {
                item = new eNetData.Common.Item();
                item.ID = heroItem._items[i]._id_server;
                item.ItemIDX = heroItem._items[i]._id;
                item.Grade = heroItem._items[i]._grade;
                item.EnchantLevel = heroItem._items[i]._enchantLevel;
                item.SocketNum = i + 1;
                item.SocketItemList = new List<eNetData.Common.ItemSocket>();

                // Socket slot numbers restart at 0 for each item and follow the received order; a
                // null socket list leaves SocketItemList empty.
                slotNum = 0;
                if (heroItem._items[i]._sockets != null)
                {
                    foreach (var socketItem in heroItem._items[i]._sockets)
                    {
                        socket = new eNetData.Common.ItemSocket();
                        socket.ItemIDX = socketItem._socketItemId;
                        socket.Enchant = socketItem._enchantLevel;
                        socket.SlotNum = slotNum;
                        item.SocketItemList.Add(socket);
                        slotNum++;
                    }
                }

                // A null option list likewise leaves StatList empty; the option type is stored as
                // its int value.
                item.StatList = new List<eNetData.Common.ItemStatData>();
                if (heroItem._items[i]._options != null)
                {
                    foreach (var optionItem in heroItem._items[i]._options)
                    {
                        itemOption = new eNetData.Common.ItemStatData();
                        itemOption.StatType = (int)optionItem._optionType;
                        itemOption.StatValue = optionItem._optionValue;
                        itemOption.EnchantValue = optionItem._enchantValue;
                        item.StatList.Add(itemOption);
                    }
                }

                hero.EquipItems[i].Set(item);
            }
            battleScene.opponentHeroList.Add(hero);
            // Both branches add the received position unchanged, so host and guest place opponent
            // heroes the same way.
            if (isHost)
            {
                // 적의 비공개 위치 포지션 생성
                battleScene.opponentPosList.Add(new Vector2_Int(heroItem._posx, heroItem._posy));
            }
            else
            {
                battleScene.opponentPosList.Add(new Vector2_Int(heroItem._posx, heroItem._posy));
            }
        }

        // Our own set skills come from deck 0 of the Arena or ArenaFair deck type, matching
        // isFairMode; the enemy's come from the heroes just built.
        InventoryDeck deck = ns.Single<GameInfo>.Instance.HeroDeck.GetDeck(isFairMode ? eHeroDeckType.ArenaFair : eHeroDeckType.Arena, 0);
        ns.Single<GameInfo>.Instance.Skill.GetSetSkill(deck, ref battleScene.mySetSkillList);
        ns.Single<GameInfo>.Instance.Skill.GetSetSkill(battleScene.opponentHeroList, ref battleScene.enemySetSkillList);

        // 전투장 진입
        scTerritory scTerritory = ns.Single<SceneManager>.Instance.CurrScene as scTerritory;
        // The scene changes only when the current scene is the territory scene; otherwise the
        // built description is dropped.
        if (scTerritory != null)
        {
            scTerritory.ChangeScene(eScene.Battle, battleScene);
        }
    }

    /// <summary>
    /// Host side, called when a player joins. It asks the server to register a match between our
    /// user name and the joiner. On ResCode 100 it counts the arena play mission, chooses the map,
    /// enters battle, and sends our deck data and the battle key to the guest. Any other result, or
    /// a request error, sends only an error message to the guest and shows a fail box here.
    /// </summary>
    void ProcessPlayerJoinCb(string playerName, string heroDataString)
    {
        string userName = ns.Single<GameInfo>.Instance.User.UserName;
        List<string> names = new List<string>();
        names.Add(userName);
        names.Add(playerName);

        // HttpNotifyCallback
        GameServer.Instance.Request.request_ArenaMatch(
             _arenaMode == eArenaMode.ARENA_FAIR_RANK ? true : false,
            names,
            (object data, eNetData.Common.eResType state) =>
            {
                if (state == eNetData.Common.eResType.ERROR_SUCCESS)
                {
                    var res = data as RES_ARENA_MATCH;

                    if (res.ResCode == 100)
                    {
                        NSDebug.Log("Network.Connect Success!", LogCat.P2P_NETWORK_TEST);
                        ns.Single<GameInfo>.Instance.Missiont.event_GoalRequiered(eGoalType.ARENAPLAYCOUNT, 1);

                        MatchingMessageProcess(StringUtil.GetString("MatchSuccess"));

                        GameInfo gameInfo = ns.Single<GameInfo>.Instance;

                        // The map index must be set before GoToBattleProc, whose host branch reads
                        // _randomMapIndex. It is also passed into the deck string sent to the
                        // guest.
                        _randomMapIndex = gameInfo.GetMapIndex(BattleMap_BattleMode.ARENA);

                        // 장면 변경
                        GoToBattleProc(true, playerName, res.BattleKey, heroDataString);

                        eHeroDeckType deckType = _arenaMode == eArenaMode.ARENA_FAIR_RANK ?
                            eHeroDeckType.ArenaFair : eHeroDeckType.Arena;

                        string inventoryDeckDataForBattleStr = gameInfo.
                                GetHeroDeckDataString(true, _randomMapIndex, deckType);

                        // 상대방으로 데이터 보내기
                        _p2pNetworkMgrBase.SendHostInfo(string.Empty, userName, res.BattleKey, inventoryDeckDataForBattleStr);
                    }
                    else
                    {
                        string errorMsg = string.Format(
                            "RES_ARENA_MATCH failed, ResCode:{0}", res.ResCode);

                        // A non-empty message with empty name, key and data is the failure form
                        // that ProcessSendHostInfoCb checks for.
                        _p2pNetworkMgrBase.SendHostInfo(errorMsg, string.Empty, string.Empty, string.Empty);

                        _matchingStateMgr.MsgBox(StringUtil.GetString("MatchFail"), errorMsg);
                    }
                }
                else
                {
                    string errorMsg = string.Format(
                        "REQ_ARENA_MATCH failed, error:{0}", state.ToString());

                    _p2pNetworkMgrBase.SendHostInfo(errorMsg, string.Empty, string.Empty, string.Empty);

                    _matchingStateMgr.MsgBox(StringUtil.GetString("MatchFail"), errorMsg);
                }
            });
    }

    /// <summary>
    /// Guest side: a non-empty failMsg means the host's match request failed. Otherwise the host's
    /// name, battle key and deck data start the battle as non-host.
    /// </summary>
    void ProcessSendHostInfoCb(string failMsg, string hostName, string battleKey, string heroDataString)
    {
        if (!string.IsNullOrEmpty(failMsg))
        {
            Open_P2PMatch_MsgBox(StringUtil.GetString("MatchFail"), failMsg);
        }
        else
        {
            GoToBattleProc(false, hostName, battleKey, heroDataString);
        }
    }

    public void OnP2pNetkMgrCreated(P2PNetworkManager p2pNetworkMgrBase)
    {
        _p2pNetworkMgrBase = p2pNetworkMgrBase;
    }

    /// <summary>
    /// Hides the friendly panel matching _uiType along with its list, then cancels; FindUser needs
    /// no extra hiding.
    /// </summary>
    public void OnCancelButtonClicked()
    {
        // 대전 진입까지 걸리는 시간(2초) 동안 Cancel 버튼 클릭한 것에 대한 버그 방지
        if (_isGoingToBattle)
            return;

        switch (_uiType)
        {
            case eUIType.FriendlyMatchFindUser:
                SetActive_FriendlyMatchFindUserUI(false);
                break;
            case eUIType.FriendlyMatchRegistHost:
                SetActive_FriendlyMatchRegistHostUI(false);
                break;

            case eUIType.FindUser:
            default:
                break;
        }

        OnCancel();
    }

    /// <summary>
    /// Tears down matching for whichever transport _arenaUseTCP selects, clears the PIN field and
    /// closes the dialog. Non-TCP: a hosting default manager cancels its room, then the state
    /// components are destroyed. TCP: the server cancel request is sent only if a MatchID was
    /// assigned, and the network is ended either way.
    /// </summary>
    public void OnCancel()
    {
        GameServer.Instance.TcpNetWork.ArenaSet(false);
       
        if (!GameGlobal.Inst._arenaUseTCP)
        {
            var _p2pNetworkMgrBase_StunServer = _p2pNetworkMgrBase as P2PNetworkManager_Default;
            if (_p2pNetworkMgrBase_StunServer != null)
            {
                // 서버로 Stun Server 방 목록 제거 요청을 보냄.
                if (_p2pNetworkMgrBase_StunServer.IsHost())
                {
                    _p2pNetworkMgrBase_StunServer.CancelHost();
                }
            }

            if (_matchingStateMgr != null)
                _matchingStateMgr.DestroyStateComps();
        }
        else
        {
            var _p2pNetworkMgrBase_TCP = _p2pNetworkMgrBase as P2PNetworkManager_TCP;
            if (_p2pNetworkMgrBase_TCP != null)
            {
                if (!string.IsNullOrEmpty(_p2pNetworkMgrBase_TCP.MatchID))
                {

                    GameServer.Instance.Request.request_ArenaCancelHost(
                        _arenaMode == eArenaMode.ARENA_FAIR_RANK ? true : false,
                        _p2pNetworkMgrBase_TCP.MatchID);
                }

                _p2pNetworkMgrBase_TCP.EndNetwork();
            }
        }

        if (_tempPIN != null)
            _tempPIN.value = string.Empty;

        Close();
    }

    /// <summary>
    /// Release builds only log the message and cancel at once. Debug builds show one box at a time,
    /// and confirming it cancels and allows the next box.
    /// </summary>
    void Open_P2PMatch_MsgBox(string title, string msg)
    {
        if (!UnityEngine.Debug.isDebugBuild)
        {
            NSDebug.Log(msg, LogCat.P2P_NETWORK_TEST);
            OnCancel();
        }
        else
        {
            if (_p2pMatchMsgBoxOpened)
            {
                return;
            }

            _p2pMatchMsgBoxOpened = true;

            UIManager.Instance.OpenMessageBox1(
               title,
               msg,
               () => { OnCancel(); _p2pMatchMsgBoxOpened = false; });
        }
    }

	public void OnClick_OpenChatUI()
	{
        UIManager.Instance.OpenChat(true);
	}

    // isActive : 메시지 오브젝트 활성화 여부
    // isEnabled : TweenAlpha 활성화 여부
    // text : null이 아니면 메시지 텍스트 변경
    public void SetMatchingMessage(bool isActive, bool isEnabled = true, string text=null)
    {
        // Applies the same visibility, fade and text to this dialog's label and to the friend list
        // and invite list labels, so every panel shows the same status. Each label's object is
        // expected to carry a TweenAlpha component.
        if (_matchingMessage != null)
        {
            _matchingMessage.gameObject.SetActive(isActive);
            _matchingMessage.gameObject.GetComponent<TweenAlpha>().enabled = isEnabled;
            if (text != null)
                _matchingMessage.text = text;
        }
        
        if(friendList != null)
        {
            friendList._matchingMessage.gameObject.SetActive(isActive);
            friendList._matchingMessage.gameObject.GetComponent<TweenAlpha>().enabled = isEnabled;
            if (text != null)
                friendList._matchingMessage.text = text;
        }

        if (inviteMstList != null)
        {
            inviteMstList._matchingMessage.gameObject.SetActive(isActive);
            inviteMstList._matchingMessage.gameObject.GetComponent<TweenAlpha>().enabled = isEnabled;
            if (text != null)
                inviteMstList._matchingMessage.text = text;
        }
    }
}
