/// <summary>
/// Ranks numbered in order, S as 0 down to D as 4.
/// </summary>
public enum eRank
{
    S,
    A,
    B,
    C,
    D
}
