/// <summary>
/// Holds the delay value passed along when switching to the TCP find-user matching state.
/// </summary>
public class MatchingStateArgs_Tcp_FindUser : MatchingStateArgs
{
    public float _findUserDalay = 0.0f;

    public MatchingStateArgs_Tcp_FindUser(float findUserDalay)
    {
        _findUserDalay = findUserDalay;
    }
}
