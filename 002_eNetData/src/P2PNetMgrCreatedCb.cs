/*
 * Callback that receives a P2PNetworkManager instance as its only argument.
 */
using UnityEngine;

public delegate void P2PNetMgrCreatedCb(P2PNetworkManager p2pNetMgrBase);
