/// <summary>
/// Connection states, with DISCONNECT as 0, the default value.
/// </summary>
public enum eNetState
{
    DISCONNECT,
    FAST,
    SLOW
}
