/*
 * Matching step for hosting a game. It shows a waiting-for-opponent message, asserts this client
 * is neither connected as a client nor running as a server, and starts a host. StartHost receives
 * the connection test result, an empty registration callback and the state manager's player-join
 * callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MatchingState_StartHost : MatchingState_Default
{
    public MatchingState_StartHost() { }

    override public void OnEnter(MatchingStateArgs args)
    {
        base.OnEnter(args);

        StartCoroutine(_WaitForEnd());
    }

    IEnumerator _WaitForEnd()
    {
        _stateMgr.Message(StringUtil.GetString("TCP_Battle_WaitUser"));

        NSDebug.Assert(Network.isClient == false && Network.isServer == false, string.Empty);
        _p2pNetworkMgr.StartHost(_stateMgr._conTest.connectionTestResult, new RegistHostCallback(RegistHostCb), _stateMgr._playerJoinCb);
        yield return null;
    }

    void RegistHostCb()
    {

    }

    override public void OnExit()
    {
        base.OnExit();
    }
}
