/*
 * Matching step that looks for an existing host on the master server and branches on what it
 * finds. On enter it shows a searching message and starts FindHost. FindHost clears the host list,
 * requests a fresh one and polls it each frame for about 3.75 seconds. A host with exactly one
 * connected player leads to CONNECT_TO_HOST. Any other player count shows a match-fail box. An
 * empty or missing list leads to START_HOST, so this client hosts instead.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MatchingState_FindHost : MatchingState_Default
{
    public MatchingState_FindHost() { }

    override public void OnEnter(MatchingStateArgs args)
    {
        base.OnEnter(args);

        StartCoroutine(_WaitForEnd());
    }

    IEnumerator _WaitForEnd()
    {
        _stateMgr.Message(StringUtil.GetString("TCP_Battle_FindUser"));

        StartCoroutine(FindHost());
        yield return null;
    }

    IEnumerator FindHost()
    {
        // Nulling the shared list first stops the loop below from accepting a list left over from
        // an earlier search.
        _p2pNetworkMgr._hostDataList = null;

        MasterServer.ClearHostList();
        MasterServer.RequestHostList(_p2pNetworkMgr._gameTypeName);

        float elapsed = 0.0f;
        while (_p2pNetworkMgr._hostDataList == null || _p2pNetworkMgr._hostDataList.Length == 0)
        {
            elapsed += Time.deltaTime;
            // Elapsed time is summed from frame deltas, so the limit follows game time. Timing out
            // leaves the list empty and falls through to the START_HOST branch.
            if (elapsed > 3.75f) { break; }

            _p2pNetworkMgr._hostDataList = MasterServer.PollHostList();

            yield return null;
        }

        if (_p2pNetworkMgr._hostDataList != null && _p2pNetworkMgr._hostDataList.Length > 0)
        {
            // Only the first host in the returned list is considered.
            HostData hostData = _p2pNetworkMgr._hostDataList[0];
            if (hostData.connectedPlayers == 1)
            {
                _stateMgr.ChangeState(MatchingStateId.CONNECT_TO_HOST, new MatchingStateArgs_ConnectToHost(hostData));
            }
            else
            {
                _stateMgr.MsgBox(StringUtil.GetString("MatchFail"), string.Format("hostData.connectedPlayers: {0}", hostData.connectedPlayers));
            }
        }
        else
        {
            _stateMgr.ChangeState(MatchingStateId.START_HOST, null);
        }
    }

    override public void OnExit()
    {
        base.OnExit();
    }
}
