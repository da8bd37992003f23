/*
 * Arguments for the connect-to-host state, carrying the host to connect to.
 */
using UnityEngine;

public class MatchingStateArgs_ConnectToHost 
    : MatchingStateArgs
{
    public HostData _hostData;

    public MatchingStateArgs_ConnectToHost(HostData hostData)
    {
        _hostData = hostData;
    }
}
