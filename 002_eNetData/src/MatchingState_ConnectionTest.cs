/*
 * Runs the P2P connection test with the manager's tester, adding one if missing, and polls each
 * frame until it finishes. It then calls the args callback and enters INITIALIZATION.
 */
using UnityEngine;
using System.Collections;

public class MatchingState_ConnectionTest : MatchingState_Default
{
    public override void OnEnter(MatchingStateArgs args)
    {
        base.OnEnter(args);
        StartCoroutine(_WaitForEnd());
    }

    private IEnumerator _WaitForEnd()
    {
        MatchingStateArgs_ConnectionTest stateArg = _args as MatchingStateArgs_ConnectionTest;

        _stateMgr.Message(StringUtil.GetString("TCP_Battle_CheckConnection"));
        // The tester is stored on the manager so ConnectToHost can read its result later.
        if (_stateMgr._conTest == null)
        {
            _stateMgr._conTest = gameObject.AddComponent<P2PConnectionTester>();
        }
        _stateMgr._conTest.Test();
        while (!_stateMgr._conTest._doneTesting)
        {
            yield return null;
        }

        stateArg._testEndCb();
        _stateMgr.ChangeState(MatchingStateId.INITIALIZATION);
    }

    public override void OnExit()
    {
        base.OnExit();
    }
}
