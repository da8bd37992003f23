/// <summary>
/// Callback that passes a single string message and returns nothing.
/// </summary>
public delegate void MatchingStateMessageProc(string msg);
