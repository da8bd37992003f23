/*
 * TCP arena matchmaking step. On enter it resets the TCP manager's network state, enables arena
 * mode on the TCP connection, registers ARENA_MATCH and ARENA_MATCH_FAIL handlers and wires the
 * join and send-host callbacks, then starts FindUser. FindUser asks the server for a target. On
 * success the reply's host id is stored, and outside friendly matches a 30-second timeout starts.
 * When the server pushes a match, ArenaMatch stops that timeout, decides whether this user hosts,
 * stores the match info and switches the TCP connection to the address and port it carries. A
 * pushed failure or the timeout clears the match info and shows a retry-later box.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MatchingState_Tcp_FindUser : MatchingState_Tcp
{
    public MatchingState_Tcp_FindUser() { }

    override public void OnEnter(MatchingStateArgs args)
    {
        base.OnEnter(args);

        StartCoroutine(_WaitForEnd());
    }

    IEnumerator _WaitForEnd()
    {
        _p2pNetworkMgrTcp.InitNetworkState();

        GameServer.Instance.TcpNetWork.ArenaSet(true);
        GameServer.Instance.TcpNetWork.RegisterCallBack(eNetData.eCallBackName.ARENA_MATCH, ArenaMatch);
        GameServer.Instance.TcpNetWork.RegisterCallBack(eNetData.eCallBackName.ARENA_MATCH_FAIL, ArenaMatchFail);

        _p2pNetworkMgrTcp.SetJoinCb(_stateMgr._playerJoinCb);
        _p2pNetworkMgrTcp.SetSendHostCb(_stateMgr._sendHostInfoCb);

        StartCoroutine(FindUser(0.0f));
        yield return null;
    }

    public IEnumerator FindUser(float delay)
    {

        // The match id and retry flag are cleared before the wait, so nothing from an earlier
        // attempt stays set during the delay.
        _p2pNetworkMgrTcp.MatchID = null;
        _p2pNetworkMgrTcp.RetryFindUser = false;

        yield return new WaitForSeconds(delay);

        _stateMgr.Message(StringUtil.GetString("TCP_Battle_FindUser"));

        // The first argument is true only in fair-rank arena mode. The server's answer arrives in
        // ArenaMatchResult.
        GameServer.Instance.Request.request_ArenaTargetFind(_stateMgr._arenaMode == eArenaMode.ARENA_FAIR_RANK ? true : false, GameGlobal.Inst.GetFriendlyMatchInfoTempPIN(), ArenaMatchResult);
    }

    void ArenaMatchResult(object obj, eNetData.Common.eResType state)
    {
        if (state == eNetData.Common.eResType.ERROR_SUCCESS)
        {
            eNetData.Common.RES_ARENA_TARGET_FIND res = obj as eNetData.Common.RES_ARENA_TARGET_FIND;

            switch (res.Res)
            {
                // An unknown failure shows a box whose retry button calls FindUser again with a
                // 3-second delay.
                case (int)eNetData.Common.eResArenaTarget.FAIL_UNKNOWN:
                    {
                        UIManager.Instance.OpenMessageBox1(StringUtil.GetString("MatchFail"), StringUtil.GetString("Retry"),
                                                            () =>
                                                            {
                                                                StartCoroutine(FindUser(3.0f));
                                                            });
                        break; 
                    }

                case (int)eNetData.Common.eResArenaTarget.SUCCESS:
                case (int)eNetData.Common.eResArenaTarget.SUCCESS_FRIENDLY:
                    {
                        _p2pNetworkMgrTcp.MatchID = res.HostID;
                        if(GameGlobal.Inst.GetIsFriendlyMatch() == false)
                        {
                            // The coroutine is started by name so ArenaMatch can stop it with
                            // StopCoroutine and the same name. Unity stops string-started
                            // coroutines only that way.
                            StartCoroutine("MatchTimeOver", 30.0f);
                        }
                        else
                        {
                            // A friendly match starts no timeout and shows the server's match info
                            // text instead.
                            _stateMgr.Message(res.MatchInfo);
                        }
                       
                        _p2pNetworkMgrTcp.ArenaState = eNetData.Common.eArenaState.MATCH_STANBY;
                    }
                    break;

                default:
                    break;
            }
        }
        else
        {
            // Any response type other than success shows a match-fail message box.
            _stateMgr.MsgBox(StringUtil.GetString("MatchFail"), "방 정보를 찿을 수 없습니다. 이미 종료된 방입니다.");
        }
    }

    IEnumerator MatchTimeOver(float second)
    {
        yield return new WaitForSeconds(second);

        ArenaMatchFail(null);
    }

    void ArenaMatch(object obj)
    {
        Debug.Log("Arena ArenaMatch");

        _p2pNetworkMgrTcp.RetryFindUser = false;
        StopCoroutine("MatchTimeOver");

        _stateMgr.Message(StringUtil.GetString("TCP_Battle_TryMatch"));

        eNetData.TCP_ARENA_MATCH info = obj as eNetData.TCP_ARENA_MATCH;

        // SvrInfo is expected as address and port joined by '|', for example "host|7000". Fewer
        // than two parts reports the failure back to the server and stops.
        string[] strInfo = info.SvrInfo.Split('|');

        if( strInfo == null || strInfo.Length < 2 )
        {
            Debug.Log(string.Format("Arena ArenaMatch SvrInfo Error.data : {0}", info.SvrInfo));
            GameServer.Instance.TcpNetWork.SendArenaMatchFail(info);
            return;
        }

        _p2pNetworkMgrTcp._isHost = false;
        string id = ns.Single<GameInfo>.Instance.User.GameID;
        // This user hosts when the pushed host id equals its own game id; otherwise it joins as a
        // guest.
        if (info.HostID.Equals(id))
        {
            _p2pNetworkMgrTcp._isHost = true;
        }

        Debug.Log(string.Format("Arena ArenaMatch {0}", _p2pNetworkMgrTcp._isHost));

        _p2pNetworkMgrTcp.MatchInfo = info;

        int port = 0;
        // A port that does not parse as an integer is handled the same way as a malformed SvrInfo.
        if (!System.Int32.TryParse(strInfo[1], out port))
        {
            Debug.Log(string.Format("Arena ArenaMatch SvrInfo Error.data : {0}", info.SvrInfo));
            GameServer.Instance.TcpNetWork.SendArenaMatchFail(info);
            return;
        }

        Debug.Log("Arena ChangeServer Start");

        _stateMgr.Message(StringUtil.GetString("TCP_ArenaBattle_ConnectServer"));
        GameServer.Instance.TcpNetWork.ChangeServer(strInfo[0], port);
    }

    public void ArenaMatchFail(object obj)
    {
        Debug.Log("ArenaMatchFail call");

        // Clearing MatchInfo drops the match that ArenaMatch stored.
        _p2pNetworkMgrTcp.MatchInfo = null;

        _stateMgr.Message(StringUtil.GetString("TCP_ArenaBattle_MatchFailRetryNow"));
        if (this != null)
        {
            _stateMgr.MsgBox(StringUtil.GetString("Notification"), StringUtil.GetString("TCP_ArenaBattle_MatchFailRetryLater"));
            _p2pNetworkMgrTcp.RetryFindUser = false;
        }
    }

    override public void OnExit()
    {
        base.OnExit();
    }
}
