/// <summary>
/// Peer message kinds numbered by position, CREATE_RANDOM_OBJ 0 to END_TURN_BY_PVP_RECONNECT 5.
/// </summary>
public enum P2PSendProtocol
{
    CREATE_RANDOM_OBJ,
    BATTLE_LOAD_STARTED,
    BATTLE_LOAD_COMPLETED,
    BATTLE_GIVEUP,
    TURN_CHANGED,
    END_TURN_BY_PVP_RECONNECT,
};
