/*
 * Connects this client to the host given in its arguments through the default P2P manager, using
 * the shared connection test result, then waits for the host to send its info. Progress texts go
 * through Message. Each failure ends in a MsgBox: rejected arguments, a connect error, invalid
 * host data, or no host info within 15 seconds.
 */
using UnityEngine;
using System.Collections;

public class MatchingState_ConnectToHost 
    : MatchingState_Default
{
    public override void OnEnter(MatchingStateArgs args)
    {
        base.OnEnter(args);
        StartCoroutine(_WaitForEnd());
    }

    private IEnumerator _WaitForEnd()
    {
        // Args must be MatchingStateArgs_ConnectToHost, and the connection test must have run so
        // _conTest holds a result.
        MatchingStateArgs_ConnectToHost stateArgs = _args as MatchingStateArgs_ConnectToHost;
        HostData hd = stateArgs._hostData;
        P2PConnectionTester conTest = _stateMgr._conTest;

        NSDebug.Log("Network.Connect Try!", LogCat.P2P_NETWORK_TEST);

        NetworkConnectionError error;
        // A non-empty errorString means the call rejected its inputs; error is checked only when
        // errorString is empty.
        string errorString = _p2pNetworkMgr.ConnectToHost(conTest.connectionTestResult, hd, _stateMgr._sendHostInfoCb, out error);
        if (string.IsNullOrEmpty(errorString))
        {
            if (error == NetworkConnectionError.NoError)
            {
                NSDebug.Log("Network.Connect Success!", LogCat.P2P_NETWORK_TEST);
                _stateMgr.Message(StringUtil.GetString("MatchSuccess"));
                // Short pause so the success text stays visible before the next message.
                yield return new WaitForSeconds(0.5f);

                _stateMgr.Message(StringUtil.GetString("TCP_Battle_GetHostInfo"));
                float elapsed = 0.0f;
                // After 15 seconds the time-over box opens once and waiting stops; otherwise the
                // loop ends on host info or invalid data.
                while (!_p2pNetworkMgr._hostInfoReceived && !_p2pNetworkMgr._invalidHostData)
                {
                    elapsed += Time.deltaTime;
                    if (elapsed > 15.0f)
                    {
                        _stateMgr.MsgBox(StringUtil.GetString("MatchFail"), StringUtil.GetString("TimeOver"));
                        yield break;
                    }
                    yield return null;
                }
                // When host info arrives the coroutine just ends; nothing more happens here.
                if (_p2pNetworkMgr._hostInfoReceived)
                {
                }
                else if (_p2pNetworkMgr._invalidHostData)
                {
                    string failMsg = string.Format(_p2pNetworkMgr._invalidHostDataMsg);
                    NSDebug.Log(failMsg, LogCat.P2P_NETWORK_TEST);
                    _stateMgr.MsgBox(StringUtil.GetString("MatchFail"), failMsg);
                }
            }
            else
            {
                //接続失敗
                string failMsg = string.Format("Network.Connect Error:{0}", error.ToString());
                _stateMgr.MsgBox(StringUtil.GetString("MatchFail"), failMsg);
            }
        }
        else
        {
            //引数不正
            _stateMgr.MsgBox(StringUtil.GetString("MatchFail"), errorString);
        }
    }


    public override void OnExit()
    {
        base.OnExit();
    }
}
