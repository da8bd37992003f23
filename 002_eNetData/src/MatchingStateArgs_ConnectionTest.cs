/*
 * Arguments for the connection-test state, holding the callback run when testing ends.
 */
using UnityEngine;

public class MatchingStateArgs_ConnectionTest 
    : MatchingStateArgs
{
    public MatchingStateCommonCb _testEndCb;

    public MatchingStateArgs_ConnectionTest(MatchingStateCommonCb testEndCb)
    {
        _testEndCb = testEndCb;
    }
}
