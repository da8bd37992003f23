/*
 * Base battle network manager. It holds the opponent name, battle key, load flags and reconnection
 * flags, plus virtual hooks that host and player subclasses override. The communicator's handlers
 * set _opponentLoadStarted and _opponentLoadCompleted on this object. Two end-of-battle paths are
 * shared. After too many reconnections, the player either gives up through the communicator or
 * returns to Territory. On disconnection the result is reported to the server with MakeReqData,
 * and the scene changes once the player dismisses the message.
 */
using System;

using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class P2PNetworkManager : MonoBehaviour
{
    // 게임 시작에 대한 기술적인 문제
    public string _opponentName;
    public string _battleKey;

    public bool _playerJoined = false;              // Host에서 Player가 들어왔나? 
    public bool _opponentLoadStarted = false;       // 상대방(Player)이 Battle씬의 Start 시작 
    public bool _opponentLoadCompleted = false;     // 상대방(Player)이 Battle씬의 Start 끝

    // Multi Scenario
    protected MatchingStateManager _matchingStateMgr = null;
    protected PlayerJoinCb _playerJoinCb = null;

    // 전투의 상태를 처리
    protected SendHostInfoCb _sendHostInfoCb = null;

    // hosting network game
    protected WaitResultFromHostCb _waitResultFromHostCb = null;

    // Battle Test Mode
    public bool _battleTestMode = false;

    [HideInInspector]
    public bool _waitForOpponentReconnection = false;

    [HideInInspector]
    public bool _waitForEndTurnByReconnection = false;

    [HideInInspector]
    public bool _opponentDisconnectedBeforeBattleScene = false;

    public void SetMatchingStateMgr(MatchingStateManager mgr)
    {
        _matchingStateMgr = mgr;
    }

    /// <summary>
    /// Both return false here; MakeReqData uses IsHost to decide whether this user is P1 or P2.
    /// </summary>
    public virtual bool IsHost() { return false; }
    public virtual bool IsPlayer() { return false; }

    // 네트워크 배틀의 전투 대한 공통의 연산들( Host, Player)
    public virtual void InitNetworkState()
    {
        _opponentLoadStarted = false;
        _opponentLoadCompleted = false;
    }

    public virtual void SendHostInfo(params object[] args)
    {
    }

    protected virtual void Reset()
    {
        _opponentName = string.Empty;
        _battleKey = string.Empty;

        _opponentLoadStarted = false;
        _opponentLoadCompleted = false;
    }

    public virtual void WaitForResultFromHost(WaitResultFromHostCb waitResultFromHostDb)
    {
    }

    public virtual void BattleEnd(params object[] args)
    {
    }

    public virtual void EndNetwork()
    {
    }

    /// <summary>
    /// Builds two entries, this user first and the opponent second, with opposite results. The host
    /// is P1. For example, a winning host with 5 P1 kills and 2 P2 kills gives [own name, WIN, 5]
    /// and [opponent, LOSS, 2].
    /// </summary>
    eNetData.Common.REQ_ARENA_BATTLE_RESULT MakeReqData(bool i_am_win)
    {
        eNetData.Common.ArenaBattleState plyaerState = null;
        eNetData.Common.REQ_ARENA_BATTLE_RESULT reqData = new eNetData.Common.REQ_ARENA_BATTLE_RESULT();
        reqData.BattleKey = _battleKey;
        reqData.StateList = new List<eNetData.Common.ArenaBattleState>();

        // status
        string theOtherUserName = ns.Single<GameInfo>.Instance.User.UserName;
        string theOppnentUserName = _opponentName;

        int theOtherKillCount = (IsHost()) ? BattleRecord.Inst.GetTotalKillCount_P1() : BattleRecord.Inst.GetTotalKillCount_P2();
        int theOppnentKillCount = (IsHost()) ? BattleRecord.Inst.GetTotalKillCount_P2() : BattleRecord.Inst.GetTotalKillCount_P1();

        plyaerState = new eNetData.Common.ArenaBattleState();
        plyaerState.Name = theOtherUserName;
        plyaerState.State = (i_am_win == true) ? (int)eNetData.Common.eArenaBattleResult.WIN : (int)eNetData.Common.eArenaBattleResult.LOSS;
        plyaerState.KillCount = theOtherKillCount;
        reqData.StateList.Add(plyaerState);

        plyaerState = new eNetData.Common.ArenaBattleState();
        plyaerState.Name = theOppnentUserName;
        plyaerState.State = (i_am_win == true) ? (int)eNetData.Common.eArenaBattleResult.LOSS : (int)eNetData.Common.eArenaBattleResult.WIN;
        plyaerState.KillCount = theOppnentKillCount;
        reqData.StateList.Add(plyaerState);

        return reqData;
    }

    public void ChangeSceneByAbusingUser(int reconnectionCount)
    {
        // The coroutine starts and the message box opens in the same frame; the scene change comes
        // 1.5 s later, and only when disconnected.
        StartCoroutine(_ChangeSceneByAbusingUser());

        int reconnectCount = reconnectionCount;
        string msg = StringUtil.GetString("Battle_PvP_RetryOverGotoLobby",
            StringUtil.NumberText<int>(reconnectCount),
            _opponentName, null, null);

        UIManager.Instance.OpenMessageBox1(
            StringUtil.GetString("BattleEndError"),
            msg,
            3f);
    }

    IEnumerator _ChangeSceneByAbusingUser()
    {
        // With TCP down, nothing can reach the opponent, so after 1.5 s it goes to Territory with
        // an empty result. While connected it gives up through the communicator instead.
        if (false == GameServer.Instance.TcpNetWork.IsConnect())
        {
            yield return new WaitForSeconds(1.5f);

            SD_RealTimePvPBattleResult sceneDataResult = new SD_RealTimePvPBattleResult();
            ns.Single<SceneManager>.Instance.ChangeScene(eScene.Territory, sceneDataResult);
            NSDebug.Log("ChangeScene to Territory by too many trying reconnections!", LogCat.P2P_NETWORK_TEST);
        }
        else
        {
            P2PNetworkCommunicator.Inst.Send(P2PSendProtocol.BATTLE_GIVEUP);
        }
    }

    public void ChangeSceneByDisconnection(bool i_am_win, int pvpConnectionError, bool sendEndRequest = true)
    {
        NSDebug.Assert(!string.IsNullOrEmpty(_battleKey), string.Empty);

        // Without a battle key no result can be reported, so it goes straight to Territory.
        if (string.IsNullOrEmpty(_battleKey))
        {
            ns.Single<SceneManager>.Instance.ChangeScene(eScene.Territory);
            return;
        }

        // Callers can skip the server report and just leave the battle.
        if (!sendEndRequest)
        {
            ns.Single<SceneManager>.Instance.ChangeScene(eScene.Territory);
            return;
        }

        ErrorCallback errorCb = (errorString) =>
        {
            UIManager.Instance.OpenMessageBox1(StringUtil.GetString("BattleEndError"), errorString, () =>
            {
                ns.Single<SceneManager>.Instance.ChangeScene(eScene.Territory);
            });
        };

        // Captured by the callback below and filled only when the request succeeds.
        BattleResultInfo resultInfo = new BattleResultInfo();

        eNetData.Common.REQ_ARENA_BATTLE_RESULT reqData = MakeReqData(i_am_win);

        GameServer.Instance.Request.request_ArenaBattleResult(
            reqData,
            (data, state) =>
            {
                if (state == eNetData.Common.eResType.ERROR_SUCCESS)
                {
                    eNetData.Common.RES_ARENA_BATTLE_RESULT resData = data as eNetData.Common.RES_ARENA_BATTLE_RESULT;
                    resultInfo._pvpResult = resData;

                    UIManager.Instance.OpenMessageBox1(
                                StringUtil.GetString("BattleEndError"),
                                StringUtil.GetString("Battle_PvP_DisconnectedCode", StringUtil.NumberText<int>(pvpConnectionError)),
                                () =>
                                {
                                    // The scene change waits until the player closes the
                                    // disconnection message.
                                    StartCoroutine(_ChangeSceneByDisconnection(resultInfo));
                                }
                        );
                }
                else
                {
                    // On failure the error text is shown, and closing it goes to Territory with no
                    // result data.
                    errorCb(state.ToString());
                }
            });
    }

    IEnumerator _ChangeSceneByDisconnection(BattleResultInfo resultInfo)
    {
        SD_RealTimePvPBattleResult data = new SD_RealTimePvPBattleResult();
        // A copy of the result is handed to the next scene.
        data.resultInfo = new BattleResultInfo(resultInfo);

        bool sceneChanged = false;
        // ChangeScene returns false when the change is not accepted, so it is retried every frame
        // until it succeeds.
        do
        {
            sceneChanged = ns.Single<SceneManager>.Instance.ChangeScene(eScene.Territory, data);
            yield return null;
        } while (false == sceneChanged);

        NSDebug.Log("ChangeScene to Territory by disconnection!", LogCat.P2P_NETWORK_TEST);
    }

    public virtual void OnTurnEnter()
    {
    }
}
