/*
 * First step of the TCP matching flow. If no network manager exists, it asserts that arena TCP
 * mode is on and adds a P2PNetworkManager_TCP to the shared network object. It then links the
 * manager to the state manager, reports it through OnP2pNetMgrCreatedCb, and switches straight to
 * TCP_FIND_USER with a zero delay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MatchingState_Tcp_Initialization : MatchingState_Tcp
{
    public MatchingState_Tcp_Initialization() { }

    override public void OnEnter(MatchingStateArgs args)
    {
        base.OnEnter(args);

        StartCoroutine(_WaitForEnd());
    }

    IEnumerator _WaitForEnd()
    {
        bool tcp = true;

        if(GameGlobal.Inst._p2pNetworkMgr == null)
        {
            NSDebug.Assert(GameGlobal.Inst._arenaUseTCP == tcp, string.Empty);
            GameGlobal.Inst._p2pNetworkMgr = GameGlobal.Inst._p2pNetworkStuffObj.AddComponent<P2PNetworkManager_TCP>();
        }

        _p2pNetworkMgrTcp = (GameGlobal.Inst._p2pNetworkMgr as P2PNetworkManager_TCP);

        _p2pNetworkMgrTcp.SetMatchingStateMgr(_stateMgr);

        _stateMgr.OnP2pNetMgrCreatedCb(_p2pNetworkMgrTcp);

        _stateMgr.ChangeState(MatchingStateId.TCP_FIND_USER, new MatchingStateArgs_Tcp_FindUser(0.0f));

        yield return null;
    }

    override public void OnExit()
    {
        base.OnExit();
    }
}
