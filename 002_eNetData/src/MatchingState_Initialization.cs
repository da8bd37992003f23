/*
 * First step of the non-TCP matching flow. If no network manager exists yet, it adds a
 * P2PNetworkManager_Default to the shared network object. It then links the manager to the state
 * manager, reports it through OnP2pNetMgrCreatedCb and initializes it and its network state. After
 * one frame it moves to FIND_HOST.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MatchingState_Initialization : MatchingState_Default
{
    public MatchingState_Initialization() { }

    override public void OnEnter(MatchingStateArgs args)
    {
        base.OnEnter(args);

        StartCoroutine(_WaitForEnd());
    }

    IEnumerator _WaitForEnd()
    {
        if(GameGlobal.Inst._p2pNetworkMgr == null)
        {
            NSDebug.Assert(GameGlobal.Inst._arenaUseTCP == false, string.Empty);
            GameGlobal.Inst._p2pNetworkMgr = GameGlobal.Inst._p2pNetworkStuffObj.AddComponent<P2PNetworkManager_Default>();
        }

        _p2pNetworkMgr = (GameGlobal.Inst._p2pNetworkMgr as P2PNetworkManager_Default);
        _p2pNetworkMgr.SetMatchingStateMgr(_stateMgr);

        _stateMgr.OnP2pNetMgrCreatedCb(_p2pNetworkMgr);

        _p2pNetworkMgr.Init();
        _p2pNetworkMgr.InitNetworkState();

        yield return null;

        _stateMgr.ChangeState(MatchingStateId.FIND_HOST, null);
    }

    override public void OnExit()
    {
        base.OnExit();
    }
}
