/*
 * Drives the TCP arena variant of the P2P network manager: it registers server callbacks, enters
 * the arena instance once the server connects, and exchanges RPCs wrapped in TCP_ARENA_SYNC
 * messages with the opponent. ArenaState gates everything: RecvRpc ignores traffic while it is
 * NONE, disconnect handling depends on the matching or battle phase, and Reset returns it to NONE.
 * The host waits for PLAYER_JOIN, replies with SEND_HOST_INFO and later sends BATTLE_END, while
 * the client joins after ARENA_PLAY_READY and consumes those replies through one-shot callbacks.
 * Battle RPCs that arrive before the battle objects exist are buffered and replayed by SyncUpdate.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using ns;
using eNetData;

public class P2PNetworkManager_TCP : P2PNetworkManager
{
    /// <summary>
    /// Selects the role: IsHost and IsPlayer both read this flag, and the host-only paths
    /// (PLAYER_JOIN handling, SendHostInfo, BattleEnd) do nothing when it is false.
    /// </summary>
    public bool _isHost = false;
    /// <summary>
    /// Phase of the arena session: ArenaEnter sets it to MATCH_COMPLEAT, the BATTLE_END RPC sets it
    /// to BATTLE_END, and InitNetworkState and Reset put it back to NONE.
    /// </summary>
    public eNetData.Common.eArenaState ArenaState = eNetData.Common.eArenaState.NONE;

    public string MatchID = string.Empty;


    /// <summary>
    /// Must be set before the server connects, because ArenaEnter and the reconnect path read its
    /// MatchID. ConnectFail and Reset clear it, and Reset uses a non-null value to decide whether
    /// to ask the server to close the arena.
    /// </summary>
    private eNetData.TCP_ARENA_MATCH _matchInfo = null;
    public eNetData.TCP_ARENA_MATCH MatchInfo { get { return _matchInfo; } set { _matchInfo = value; } }


    /// <summary>
    /// Holds battle RPCs received before BattleFacade and its TCP communicator and controller
    /// exist; SyncUpdate replays them in arrival order and then empties the list.
    /// </summary>
    private List<eNetData.TCP_ARENA_SYNC> ArenaSyncList = new List<eNetData.TCP_ARENA_SYNC>();

    /// <summary>
    /// When set, one connection failure restarts the user search at once. ConnectFail clears it
    /// afterwards, so each time it is set it gives a single automatic retry.
    /// </summary>
    public bool RetryFindUser = false;

    /// <summary>
    /// Called with null on every matching-phase failure: the join timeout, a server drop during
    /// matching, and a refused instance entry. InitNetworkState points it at ConnectFail.
    /// </summary>
    public System.Action<object> ArenaMatchFailCb = null;

    private enum eArenaMatchingResult
    { SUCCESS, RETRY, ERROR, }
   
    public override bool IsHost()
    {
        return _isHost;
    }

    public override bool IsPlayer()
    {
        return !_isHost;
    }

    public override void InitNetworkState()
    {
        // Role and state are reset before the callbacks are registered, so an event that arrives
        // right away is handled as a fresh session.
        base.InitNetworkState();

        _isHost = false;
        ArenaState = eNetData.Common.eArenaState.NONE;

        GameServer.Instance.TcpNetWork.RegisterCallBack(eNetData.eCallBackName.ARENA_SYNC, RecvRpc);
        GameServer.Instance.TcpNetWork.RegisterCallBack(eNetData.eCallBackName.ARENA_PALYER_CONNECT_SYNC, ArenaUserConnect);
        GameServer.Instance.TcpNetWork.RegisterCallBack(eNetData.eCallBackName.ARENA_PLAYER_DISCONNECT, ArenaUserDisconnect);
        GameServer.Instance.TcpNetWork.RegisterCallBack(eNetData.eCallBackName.ARENA_PLAY_READY, ArenaPlayRead);
        GameServer.Instance.TcpNetWork.RegisterCallBack(eNetData.eCallBackName.ARENA_PLAYER_RECONNECT, ArenaUserReconnect);
        GameServer.Instance.TcpNetWork.RegisterCallBack(eNetData.eCallBackName.ARENA_SERVER_CONNECT, SvrConnect);
        GameServer.Instance.TcpNetWork.RegisterCallBack(eNetData.eCallBackName.ARENA_SERVER_DISCONNECT, SvrDisConnect);
        GameServer.Instance.TcpNetWork.RegisterCallBack(eNetData.eCallBackName.ARENA_PLAYER_CONNECTFAIL, ArenaInstanceEnterFail);
        GameServer.Instance.TcpNetWork.RegisterCallBack(eNetData.eCallBackName.ARENA_CLOSE, ArenaClose);
        // In arena mode the TCP client reports its connects as RECONNECT and its drops as FAIL_DR.
        GameServer.Instance.TcpNetWork.RegisterCallBack(eNetData.eCallBackName.RECONNECT, SvrConnect);
        GameServer.Instance.TcpNetWork.RegisterCallBack(eNetData.eCallBackName.FAIL_DR, SvrDisConnect);

        ArenaMatchFailCb = ConnectFail;

        _opponentDisconnectedBeforeBattleScene = false;
    }

    public void SetJoinCb(PlayerJoinCb cb)
    {
        _playerJoinCb = cb;
    }

    public void SetSendHostCb(SendHostInfoCb cb)
    {
        _sendHostInfoCb = cb;
    }



    /// <summary>
    /// A null GameManager means the battle has not been set up yet, so the connection belongs to
    /// matching: enter the arena and arm a 30-second join timeout. If a GameManager exists, is
    /// retrying and a match is known, the same event re-enters the existing arena instead.
    /// </summary>
    private void SvrConnect(object obj)
    {
        var gm = GameManager.Instance;
        // 대전 매칭 단계 => 연결 성공 후 바로.
        if (gm == null)
        {
            NSDebug.Log("[SvrConnect] Arena SvrConnect", LogCat.P2P_NETWORK_TEST);
            // The ArenStartCheck timeout started next is stopped by ArenaPlayRead; if it elapses
            // before any player has joined, the fail callback runs.
            ArenaEnter();
            // 대기 체크 코루틴.
            StartCoroutine("ArenStartCheck", 30);
        }
        else if (gm != null && gm._isRetryingConnection && MatchInfo != null)
        {
            NSDebug.Log("[SvrConnect] Reconnect", LogCat.P2P_NETWORK_TEST);
            GameServer.Instance.TcpNetWork.SendArenaReEnter(MatchInfo.MatchID, StringUtil.GetString("Battle_PvP_SendData"));
        }
    }

    private void SvrDisConnect(object obj)
    {

        NSDebug.Log("ArenaSvr DisConnect: " + ArenaState, LogCat.P2P_NETWORK_TEST);

        // 메인 상태에 따른 처리. 

        switch (ArenaState)
        {
            case eNetData.Common.eArenaState.NONE:
                break;
            // Only a drop during matching is acted on: the fail callback runs first, then the main
            // server connection is retried. Drops in NONE or in the battle states are ignored
            // here.
            case eNetData.Common.eArenaState.MATCH_STANBY:
            case eNetData.Common.eArenaState.MATCH_COMPLEAT:
                if (ArenaMatchFailCb != null)
                {
                    ArenaMatchFailCb(null);
                }

                //Mainserver 재등록 후.
                GameServer.Instance.TcpNetWork.RetryConnect();
                break;
            case eNetData.Common.eArenaState.BATTLE_READY:
            case eNetData.Common.eArenaState.BATTLE:
                break;
            default:
                break;
        }
    }

    void ArenaClose(object obj)
    {
        NSDebug.Log("ArenaSvr DisConnect: " + ArenaState, LogCat.P2P_NETWORK_TEST);

        switch (ArenaState)
        {
            case eNetData.Common.eArenaState.NONE:
                break;
            case eNetData.Common.eArenaState.MATCH_STANBY:
                break;
            case eNetData.Common.eArenaState.MATCH_COMPLEAT:
                break;
            case eNetData.Common.eArenaState.BATTLE_READY:
                break;
            // Arena close matters only mid-battle: this side leaves the battle with the
            // arena-close error code, while earlier phases ignore it.
            case eNetData.Common.eArenaState.BATTLE:
                // 팅겨낸다..
                // 배틀중 아레나서버 끊김 : 양측 .
                ChangeSceneByDisconnection(false, BattleCommonDefine.PVP_CONNECTION_ERROR_ARENA_CLOSE);
                break;
        }
    }


    /// <summary>
    /// Recovery for a failed match: MatchInfo is dropped, and if a matching state manager exists
    /// the user sees a retry message and then either the search restarts or a message box is shown.
    /// </summary>
    public void ConnectFail(object obj)
    {
        Debug.Log("ConnectFail call");
        MatchInfo =  null;
        if (_matchingStateMgr != null)
        {
            _matchingStateMgr.Message(StringUtil.GetString("Battle_PvP_ConnectionFailRetry"));
            if (this != null)
            {
                if (RetryFindUser)
                {
                    // If the search state is already active, its FindUser coroutine is restarted
                    // with no delay; otherwise the manager switches into that state with a zero
                    // delay argument.
                    if (_matchingStateMgr.state == MatchingStateId.TCP_FIND_USER)
                    {
                        var state = _matchingStateMgr.GetStateComp(MatchingStateId.TCP_FIND_USER) as MatchingState_Tcp_FindUser;
                        StartCoroutine(state.FindUser(0.0f)); 
                    }
                    else
                    {
                        _matchingStateMgr.ChangeState(MatchingStateId.TCP_FIND_USER, new MatchingStateArgs_Tcp_FindUser(0.0f));
                    }
                }
                else
                {
                    _matchingStateMgr.MsgBox(StringUtil.GetString("Notification"), StringUtil.GetString("Battle_PvP_ConnectionFailRetry2"));


                }
                // Cleared on both paths, so the next failure shows the message box unless a caller
                // sets the flag again.
                RetryFindUser = false;
            }
        }
        else
        {
            // Without a matching state manager there is no search to restart, so the player is
            // sent out of the scene with the connect-fail code.
            ChangeSceneByDisconnection(false, BattleCommonDefine.PVP_CONNECTION_ERROR_CONNECT_FAIL);
        }
    }

    /// <summary>
    /// Matching timeout: after delay seconds it reports failure only if no PLAYER_JOIN has been
    /// accepted by then.
    /// </summary>
    private System.Collections.IEnumerator ArenStartCheck(float delay)
    {
        yield return new WaitForSeconds(delay);
        if (!_playerJoined)
        {
            if (ArenaMatchFailCb != null)
            {
                ArenaMatchFailCb(null);
            }
        }
    }

    /// <summary>
    /// Marks matching complete and asks the server to place this user in the arena for
    /// MatchInfo.MatchID, so MatchInfo must be non-null here. A player that has already joined
    /// sends the re-enter request instead of the first-enter one.
    /// </summary>
    public void ArenaEnter()
    {
        ArenaState = eNetData.Common.eArenaState.MATCH_COMPLEAT;
        if (_playerJoined)
        {
            // 재접속이면
            Debug.Log("ArenaEnter reconnect");
            GameServer.Instance.TcpNetWork.SendArenaReEnter(MatchInfo.MatchID, StringUtil.GetString("Battle_PvP_SendData"));
        }
        else
        {
            Debug.Log("ArenaEnter connect");
            GameServer.Instance.TcpNetWork.SendArenaEnter(MatchInfo.MatchID, StringUtil.GetString("Battle_PvP_SendData"));
        }
    }

    /// <summary>
    /// The server refused entry to the arena instance; this is handled like any other matching
    /// failure.
    /// </summary>
    void ArenaInstanceEnterFail(object obj)
    {
        Debug.Log("ArenaInstanceEnterFail");

        if (ArenaMatchFailCb != null)
        {
            ArenaMatchFailCb(null);
        }
    }
    private void ArenaUserConnect(object obj)
    {
        Debug.Log("ArenaUserConnect");
        // Only logs the connecting user's GameID; a payload of another type is ignored.
        eNetData.TCP_ARENA_CONNECT arena_connect = obj as eNetData.TCP_ARENA_CONNECT;

        if (arena_connect != null)
        {
            Debug.Log("ArenaUserConnect " + arena_connect.GameID);
        }
    }

    /// <summary>
    /// Play-ready cancels the matching timeout on both sides; only the client then sends
    /// PLAYER_JOIN, since the host waits to receive it.
    /// </summary>
    private void ArenaPlayRead(object obj)
    {
        StopCoroutine("ArenStartCheck");
        Debug.Log("ArenaPlayRead");
        if (_isHost)
            return;

        // Client 에서....
        JoinToHost();
    }


    /// <summary>
    /// Three outcomes: before the battle scene or its singletons exist, the flag is recorded and
    /// the scene is left; in the battle scene but before _battleLoaded, the scene is left too; once
    /// loaded, the match waits for the opponent to return.
    /// </summary>
    private void ArenaUserDisconnect(object obj)
    {
        string gameID = obj as string;
        NSDebug.Log("[ArenaUser Disconnect] Client: " + gameID, LogCat.P2P_NETWORK_TEST);

        SceneBase currScene = ns.Single<SceneManager>.Instance.CurrScene;
        if ((currScene is scBattle) == false || BattleStateManager.Instance == null || GameManager.Instance == null)
        {
            // 전투씬 아님, scBattle 전이면.. BattleStateManager.Instance, GameManager.Instance 아직 null..
            _opponentDisconnectedBeforeBattleScene = true;
            ChangeSceneByDisconnection(true, BattleCommonDefine.PVP_CONNECTION_ERROR_OPPONENT_DISCONNECT);
        }
        else if ( GameManager.Instance._battleLoaded == false )
        {
            // 전투 아직 시작 전임.
            ChangeSceneByDisconnection(true, BattleCommonDefine.PVP_CONNECTION_ERROR_OPPONENT_DISCONNECT);
        }
        else
        {
            StartCoroutine(_WaitForOpponentReconnection());
        }
    }


    /// <summary>
    /// Runs at most one wait at a time, guarded by _waitForOpponentReconnection, and only while a
    /// BattleUI exists. It polls every 0.5 s and ends when _ArenaUserReconnect clears the flag, or
    /// when the scene is no longer scBattle, in which case it clears the flag itself.
    /// </summary>
    private IEnumerator _WaitForOpponentReconnection()
    {
        if (_waitForOpponentReconnection == false && BattleUI.Instance != null)
        {
            _waitForOpponentReconnection = true;            
            NSDebug.Log("[START, WAIT FOR ARENA USER RECONNECTION]", LogCat.P2P_NETWORK_TEST);

            SceneBase currScene = null;
            while (_waitForOpponentReconnection)
            {
                currScene = ns.Single<SceneManager>.Instance.CurrScene;
                if ((currScene is scBattle) == false)
                {
                    _waitForOpponentReconnection = false;
                    break;
                }
    
                yield return new WaitForSeconds(0.5f);
            }

            NSDebug.Log("[END, WAIT FOR ARENA USER RECONNECTION]", LogCat.P2P_NETWORK_TEST);
        }
    }

    /// <summary>
    /// Acts only once a GameManager exists, since the coroutine writes to its battle manager and
    /// reconnection flags.
    /// </summary>
    private void ArenaUserReconnect(object obj)
    {
        StopCoroutine("_ArenaUserReconnect");

        if (GameManager.Instance != null)
        {
            StartCoroutine(_ArenaUserReconnect(obj));
        }
    }

    private IEnumerator _ArenaUserReconnect(object obj)
    {
        TCP_ARENA_CONNECT connect = obj as TCP_ARENA_CONNECT;
        NSDebug.Log("[ArenaUserReconnect] ArenaUserDisconnect Client " + connect.GameID, LogCat.P2P_NETWORK_TEST);
     
        // Tells the battle manager that a reconnection has just happened.
        GameManager.Instance._p2pBattleMgr._reconnectedJustBefore = true;

        //recon 된 UI 껏다 다시켜기
        if (_waitForOpponentReconnection == true)
        {
            // Ends the loop in _WaitForOpponentReconnection; the side that holds control also
            // resets its turn state.
            _waitForOpponentReconnection = false;
            if(GameManager.Instance.IsMyControlInP2P())
            {
                TurnManager.Instance.Reset_By_PvPReconnection();
            }
        }

        // This branch runs on the side that was retrying the connection. It clears both retry
        // flags and then ends the turn with END_TURN_BY_PVP_RECONNECT: at once if it holds
        // control, otherwise when the turn timer shows a fresh turn, unless OnTurnEnter clears
        // _waitForEndTurnByReconnection first, which ends the wait without sending.
        if (GameManager.Instance._isRetryingConnection == true)
        {
            GameManager.Instance._isRetryingConnection = false;
            GameManager.Instance._isReconnectionStarted = false;

            // 재접속 성공 => 끊어진 사람 턴이당...
            if (GameManager.Instance.IsMyControlInP2P() == true)
            {
                P2PNetworkCommunicator.Inst.Send(P2PSendProtocol.END_TURN_BY_PVP_RECONNECT);
            }
            else if (BattleUI.Instance != null)
            {
                TurnCountUI turnCountUI = BattleUI.Instance.GetUI(BattleUI_ID.TURNCOUNT_UI) as TurnCountUI;

                _waitForEndTurnByReconnection = true;
                
                while (true)
                {
                    if(_waitForEndTurnByReconnection == false)
                    {
                        NSDebug.Log("break _waitForEndTurnByReconnection" + connect.GameID, LogCat.P2P_NETWORK_TEST);
                        break;
                    }
                        
                    // A turnTimeSinceTurnEnter at or below zero is taken as the start of a turn;
                    // the loop checks this once per frame.
                    if (turnCountUI.turnTimeSinceTurnEnter <= 0.0f)//턴시작이면
                    {
                        P2PNetworkCommunicator.Inst.Send(P2PSendProtocol.END_TURN_BY_PVP_RECONNECT);
                        break;
                    }
                    yield return null;
                }
            }
        }
    }

    /// <summary>
    /// Entering a turn cancels the pending end-turn wait in _ArenaUserReconnect without a send.
    /// </summary>
    public override void OnTurnEnter()
    {
        this._waitForEndTurnByReconnection = false;
    }

    /// <summary>
    /// Handles the session RPCs itself and forwards every other method name to the battle layer:
    /// the TCP communicator gets it first, and what it does not consume goes to the user command
    /// controller. If BattleFacade or either object is missing, the message is queued and
    /// SyncUpdate is scheduled 0.3 s later. Any exception, such as a null payload or missing Arg
    /// entries, is logged and swallowed.
    /// </summary>
    private void RecvRpc(object obj)
    {
        UnityEngine.Debug.Log("Recv MainSync");

        if (ArenaState == eNetData.Common.eArenaState.NONE)
        {
            UnityEngine.Debug.Log("Recv MainSync current disable");
            return;
        }

        try
        {
            eNetData.TCP_ARENA_SYNC sync = obj as eNetData.TCP_ARENA_SYNC;
            UnityEngine.Debug.Log("Recv MainSync " + sync.MethodName);
            switch (sync.MethodName)
            {
                case "ALREADY_STARTED":
                    ALREADY_STARTED();
                    break;
                case "PLAYER_JOIN":
                    PLAYER_JOIN(sync.Arg[0], sync.Arg[1]);
                    break;
                case "SEND_HOST_INFO":
                    SEND_HOST_INFO(sync.Arg[0], sync.Arg[1], sync.Arg[2], sync.Arg[3]);
                    break;
                case "BATTLE_END":
                    // Set before the result callback runs, so a later ARENA_CLOSE no longer ejects
                    // the player, since ArenaClose acts only in BATTLE.
                    ArenaState = eNetData.Common.eArenaState.BATTLE_END;
                    BATTLE_END(sync.Arg[0], sync.Arg[1]);
                    break;
                default:
                    BattleFacade battle_face = BattleFacade.Inst;
                    if (battle_face == null)
                    {
                        ArenaSyncList.Add(sync);
                        //전투처리는 아직 안됨
                        StartCoroutine("SyncUpdate", 0.3f);
                        break;
                    }

                    P2PNetworkCommunicator_TCP communicator =
                        battle_face._P2PNetworkCommunicator as P2PNetworkCommunicator_TCP;
                    if (communicator == null)
                    {
                        ArenaSyncList.Add(sync);
                        StartCoroutine("SyncUpdate", 0.3f);
                        break;
                    }

                    if (communicator.RecvRpc(_isHost, sync, this))
                    {
                        break;
                    }

                    UserCommandController_TCP userControl =
                        battle_face._UserCommandController as UserCommandController_TCP;

                    if (userControl == null)
                    {
                        ArenaSyncList.Add(sync);
                        StartCoroutine("SyncUpdate", 0.3f);
                        break;
                    }

                    userControl.RecvRpc(sync);
                    break;
            }
        }
        catch (Exception ex)
        {
            UnityEngine.Debug.Log(ex.Message);
            UnityEngine.Debug.Log(ex.StackTrace);
        }
    }

    public void SendRpc(string rpcName, params object[] args)
    {
        UnityEngine.Debug.Log("SendSync " + rpcName + " " + _isHost);

        // Each argument becomes a string through Convert.ToString, so an int 3 arrives as "3" and
        // the receiver parses strings; a null args leaves Arg unset. Names outside the switch keep
        // the default SyncType.
        eNetData.TCP_ARENA_SYNC sync = new eNetData.TCP_ARENA_SYNC();

        sync.MethodName = rpcName;
        if (args != null)
        {
            sync.Arg = new System.Collections.Generic.List<string>();
            foreach (var e in args)
            {
                sync.Arg.Add(Convert.ToString(e));
            }
        }

        switch (rpcName)
        {

            //Host 상태에서 ALL ( ALREADY_STARTED )방어는 서버에서 한다.
            // 나머지는 지가 보내면 자기도 받음
            case "ALREADY_STARTED":
                sync.SyncType = eNetData.eSyncType.OTHER_SYNC;
                break;
            case "PLAYER_JOIN":
                sync.SyncType = eNetData.eSyncType.ALL_SYNC;
                break;
            case "SEND_HOST_INFO":
                sync.SyncType = eNetData.eSyncType.OTHER_SYNC;
                break;
            case "BATTLE_END":
                sync.SyncType = eNetData.eSyncType.OTHER_SYNC;
                break;
        }

        GameServer.Instance.TcpNetWork.SendArenaSync(sync);
    }

    /// <summary>
    /// Re-arms itself every 0.3 s until the battle objects exist. An empty list also re-arms, so
    /// polling continues until ArenaState returns to NONE, which drops the queue and stops the
    /// chain.
    /// </summary>
    private IEnumerator SyncUpdate(float delay)
    {
        yield return new WaitForSeconds(delay);

        if (ArenaState == eNetData.Common.eArenaState.NONE)
        {
            ArenaSyncList.Clear();
            yield break;
        }


        if (ArenaSyncList.Count == 0)
        {
            StartCoroutine("SyncUpdate", 0.3f);
            yield break;
        }


        BattleFacade battle_face = BattleFacade.Inst;
        if (battle_face == null)
        {
            StartCoroutine("SyncUpdate", 0.3f);
            yield break;
        }

        P2PNetworkCommunicator_TCP communicator = battle_face._P2PNetworkCommunicator as P2PNetworkCommunicator_TCP;
        if (communicator == null)
        {
            StartCoroutine("SyncUpdate", 0.3f);
            yield break;
        }

        UserCommandController_TCP userControl = battle_face._UserCommandController as UserCommandController_TCP;

        if (userControl == null)
        {
            StartCoroutine("SyncUpdate", 0.3f);
            yield break;
        }

        // Replays in arrival order with the same routing as RecvRpc: the communicator first, the
        // controller only for messages it did not consume.
        foreach (var element in ArenaSyncList)
        {
            if (communicator.RecvRpc(_isHost, element, this))
            {
                continue;
            }

            userControl.RecvRpc(element);
        }

        ArenaSyncList.Clear();
    }

    /// <summary>
    /// Does nothing while the battle scene is current; otherwise the replay coroutine is stopped
    /// before Reset runs.
    /// </summary>
    public override void EndNetwork()
    {
        var currScene = ns.Single<SceneManager>.Instance.CurrScene;
        if (currScene is scBattle)
            return;

        UnityEngine.Debug.Log("CALL END NETWORK");
        StopCoroutine("SyncUpdate");
        Reset();
    }

    /// <summary>
    /// Also does nothing in scBattle. If a match was assigned, the server is asked to close the
    /// arena, and when that send returns false ArenaCloseReconnect is called instead. Callbacks,
    /// join flag, role, state and match are then cleared before the base reset.
    /// </summary>
    protected override void Reset()
    {
        var currScene = ns.Single<SceneManager>.Instance.CurrScene;
        if (currScene is scBattle)
            return;

        // 서버에 알리자
        if (MatchInfo != null)
        {
            // Arena 가 열린 경우는... 보내고 닫자.
            if (GameServer.Instance.TcpNetWork.SendArenaClose() == false)
            {
                GameServer.Instance.ArenaCloseReconnect();
            }
        }

        _playerJoinCb = null;
        _sendHostInfoCb = null;
        _playerJoined = false;
        _isHost = false;
        ArenaState = eNetData.Common.eArenaState.NONE;
        MatchInfo = null;

        _opponentDisconnectedBeforeBattleScene = false;

        base.Reset();
    }

 

    /// <summary>
    /// Client only: sends the user name and the hero deck string, using the ArenaFair deck when the
    /// matching mode is ARENA_FAIR_RANK and the Arena deck otherwise.
    /// </summary>
    public void JoinToHost()
    {
        UnityEngine.Debug.Log(string.Format("JoinToHost {0}", _isHost));

        if (_isHost == true)
            return;

        string playerName = GameInfo.Instance.User.UserName;
        GameInfo gameInfo = GameInfo.Instance;
        eHeroDeckType deckType = _matchingStateMgr._arenaMode == eArenaMode.ARENA_FAIR_RANK? eHeroDeckType.ArenaFair : eHeroDeckType.Arena;
        eHeroDeckType deckInfo = (eHeroDeckType)(deckType); //PVP는 기존 덱에서 추가덱으로 바뀌었다.)
        // 우선 기존꺼를 사용하고 파일럿 선택도 추가덱으로 바꿔준다.
        string heroDataString = gameInfo.GetHeroDeckDataString(_isHost, deckType: deckInfo);
        
        SendRpc("PLAYER_JOIN", playerName, heroDataString);
    }

    /// <summary>
    /// RPC Handling functions
    /// </summary>
    /// <param name="playerName"></param>
    /// <param name="heroDataString"></param>
    void PLAYER_JOIN(string playerName, string heroDataString)
    {
        // Only the host reacts; the client also receives its own PLAYER_JOIN because it is sent to
        // all, and ignores it. The first join sets _playerJoined and fires the join callback once,
        // and any later join is answered with ALREADY_STARTED.
        if (_isHost == true)
        {
            if (this._playerJoined == false)
            {
                NSDebug.DebugLog("===[RPC] PLAYER_JOIN  =============================");
                this._playerJoined = true;

                if (_playerJoinCb != null)
                {
                    _playerJoinCb(playerName, heroDataString);
                    _playerJoinCb = null;
                }
            }
            else
            {
                NSDebug.DebugLog("===Already started game  =============================");
                SendRpc("ALREADY_STARTED");
            }
        }
    }

    void ALREADY_STARTED()
    {
        // Only logged; nothing changes state.
        NSDebug.Log(string.Format("ALREADY_STARTED host"), LogCat.P2P_NETWORK_TEST);
    }

    /// <summary>
    /// Host only; expects at least four args in the order fail message, host name, battle key, hero
    /// data, each sent as a string.
    /// </summary>
    public override void SendHostInfo(params object[] args)
    {
        if (_isHost == true)
        {
            string failMsg = Convert.ToString(args[0]);
            string hostName = Convert.ToString(args[1]);
            string battleKey = Convert.ToString(args[2]);
            string heroDataString = Convert.ToString(args[3]);
            SendRpc("SEND_HOST_INFO", failMsg, hostName, battleKey, heroDataString);
        }
    }

    void SEND_HOST_INFO(string failMsg, string hostName, string battleKey, string heroDataString)
    {
        NSDebug.DebugLog("===[RPC] HOST_INFO received =============================");
        NSDebug.Assert(_sendHostInfoCb != null, string.Empty);
        // One-shot: the callback is cleared after use, so a repeated SEND_HOST_INFO is ignored.
        if (_sendHostInfoCb != null)
        {
            _sendHostInfoCb(failMsg, hostName, battleKey, heroDataString);
            _sendHostInfoCb = null;
        }
    }

    /// <summary>
    /// Stores the client's result callback; BATTLE_END calls it once and clears it.
    /// </summary>
    public override void WaitForResultFromHost(WaitResultFromHostCb waitResultFromHostDb)
    {
        //vs [Host] -------------------
        _waitResultFromHostCb = waitResultFromHostDb;
    }

    /// <summary>
    /// Host only; args[0] and args[1] are sent as the fail message and the result data.
    /// </summary>
    public override void BattleEnd(params object[] args)
    {
        if (_isHost == true)
        {
            string failMsg = Convert.ToString(args[0]);
            string resultData = Convert.ToString(args[1]);
            SendRpc("BATTLE_END", failMsg, resultData);
        }
    }

    void BATTLE_END(string failMsg, string resultData)
    {
        NSDebug.DebugLog("===[RPC] BATTLE_END delivered from HOST =============================");
        //vs [Client] -------------------
        NSDebug.Assert(_waitResultFromHostCb != null, string.Empty);
        // One-shot like SEND_HOST_INFO: a second BATTLE_END finds no callback and is ignored.
        if (_waitResultFromHostCb != null)
        {
            _waitResultFromHostCb(failMsg, resultData);
            _waitResultFromHostCb = null;
        }
    }
}
