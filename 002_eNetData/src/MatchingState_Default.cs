/*
 * Gives P2P states the manager's default P2P network manager as a property.
 */
using UnityEngine;

public class MatchingState_Default : MatchingState
{
    protected P2PNetworkManager_Default _p2pNetworkMgr { get { return _stateMgr._p2pNetworkMgrDefault; } set { _stateMgr._p2pNetworkMgrDefault = value; } }
}
