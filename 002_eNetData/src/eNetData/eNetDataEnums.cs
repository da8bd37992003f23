/*
 * Declares the network enums for chat kinds, lobby change results, callback names, sync modes and
 * TCP protocol codes.
 */
namespace eNetData
{
    /// <summary>
    /// Chat kinds are numbered implicitly from NORMAL at 0 to ARENA_CHAT at 9.
    /// </summary>
    public enum eCHAT_TYPE 
    {
        NORMAL,
        SHOUT,
		WHISPER,
		NOTICE,
		ALARM,
		GUILD_CHAT,
		BOSS_CHAT,
		SYSTEM_CHAT,
		LOBBY_CHAT,
		ARENA_CHAT
    }

    public enum eCHANGE_LOBBY_RESULT
    {
        DONE,
        OTHER_SERVER,
        NO_LOBBY,
        FULL
    }

    public enum eConquestStateSyncType
    {
        COMPLETE
    }

    public enum eCallBackName
    {
        CONNECT = 0,
        /// <summary>
        /// DISCONNECT is set to 1 explicitly, and ARENA_MATCH on the next line continues implicitly
        /// at 2.
        /// </summary>
        DISCONNECT= 1
        , ARENA_MATCH,
        ARENA_MATCH_FAIL,

        ARENA_SERVER_CONNECT,
        ARENA_SERVER_DISCONNECT,

        ARENA_PLAYER_CONNECTFAIL,
        ARENA_PALYER_CONNECT_SYNC,
        ARENA_PLAYER_DISCONNECT,
        ARENA_PLAYER_RECONNECT,
        ARENA_PLAY_READY,
        ARENA_SYNC,
        ARENA_CLOSE,
        FIND_TCP,
        RECONNECT,
        FAIL_DR
    }

    public enum eSyncType
    {
        ALL_SYNC,
        OTHER_SYNC
    }

    public enum eTcpProtocol
    {
        /// <summary>
        /// Codes are set explicitly and run without gaps from 9950 to 9969, so each member has its
        /// own distinct number.
        /// </summary>
        Chat = 9950,
        EnterLobby=9951,
        ChangeLobby = 9952,
        AnotherServer = 9953,
        Disconnection = 9954,

		ArenaMatch = 9955,
        ArenaMatchFail = 9956, 
       
        ArenaPlayerConnect = 9957, 
        ArenaPlayerConnectFail = 9958,
        ArenaPlayerConnectSync = 9959,

        ArenaPlayerDisconnect = 9960,
        
        ArenaPlayReady = 9961,
        ArenaSync = 9962, 
        ArenaSyncError = 9963,
   
        ArenaClose = 9964,
        ArenaReconnect=9965,

        ConquestStateList = 9966,
        ConquesStateSync = 9967,

        CONNECT = 9968,
        DISCONNECT = 9969,
    }
}
