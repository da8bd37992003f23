/// <summary>
/// Callback receiving a failure message string and a result data string.
/// </summary>
public delegate void WaitResultFromHostCb(string failMsg, string resultData);
