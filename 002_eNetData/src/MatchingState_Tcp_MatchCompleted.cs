/*
 * State entered once a TCP match is complete. Entering starts a coroutine that only waits one
 * frame, and exiting just runs the base exit.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MatchingState_Tcp_MatchCompleted : MatchingState_Tcp
{
    public MatchingState_Tcp_MatchCompleted() { }

    override public void OnEnter(MatchingStateArgs args)
    {
        base.OnEnter(args);

        StartCoroutine(_WaitForEnd());
    }

    IEnumerator _WaitForEnd()
    {
       yield return null;
    }

    override public void OnExit()
    {
        base.OnExit();
    }
}
