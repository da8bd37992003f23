/// <summary>
/// Estimates server time by anchoring a server timestamp to Unity's realtimeSinceStartup clock.
/// SetupBaseTime must run first; after that, current server time is the base plus the whole seconds
/// elapsed locally.
/// </summary>
public class ServerTimeSync
{
    private long _serverBaseTime = 0;
    private double _clientBaseTime = 0.0;

    public ServerTimeSync()
    {}

    public void SetupBaseTime(long srvTime)
    {
        _serverBaseTime = srvTime;
        _clientBaseTime = UnityEngine.Time.realtimeSinceStartup;
    }

    public double BaseClientTime()
    {
        return _clientBaseTime;
    }

    public double ElapsedClientTime()
    {
        return (UnityEngine.Time.realtimeSinceStartup - _clientBaseTime);
    }

    public long BaseServerTime()
    {
        return _serverBaseTime;
    }

    public long CurrentServerTime()
    {
        // The cast truncates, so 2.9 elapsed seconds adds 2, and RemainedServerTime clamps past
        // deadlines to zero.
        return _serverBaseTime + (long)ElapsedClientTime();
    }

    public long RemainedServerTime(long srvTime)
    {
        long remain = srvTime - CurrentServerTime();
        if (remain < 0)
        {
            remain = 0;
        }
        return remain;
    }
}
