/// <summary>
/// Reward groups spaced 10000 apart, from Adventure 10000 to ArenaFair 40000.
/// </summary>
public enum eRewardGroup
{
    None        = 0,
    Adventure   = 10000,
    Conquest    = 20000,
    Arena       = 30000,
    ArenaFair   = 40000,
}
