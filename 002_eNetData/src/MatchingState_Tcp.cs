/*
 * Base for TCP matching states. It exposes the state manager's TCP network manager as a property,
 * so all subclasses read and write that same instance.
 */
using UnityEngine;

public class MatchingState_Tcp : MatchingState
{
    public MatchingState_Tcp() { }

    protected P2PNetworkManager_TCP _p2pNetworkMgrTcp
    {
        get { return _stateMgr._p2pNetworkMgrTcp; }
        set { _stateMgr._p2pNetworkMgrTcp = value; }
    }
}
