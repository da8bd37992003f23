/*
 * Runs a one-to-one peer-to-peer match over Unity's legacy networking, with a master server for
 * listing hosts. The host starts a server, advertises its address, NAT status and client version
 * in a '$'-separated host comment, and stops taking connections after the first PLAYER_JOIN. A
 * client parses that comment, checks the version, connects, and on connection sends its name and
 * hero deck through PLAYER_JOIN. The host then answers with SEND_HOST_INFO and later BATTLE_END,
 * each handed once to a stored client callback. Reset clears every callback and flag, so each
 * session must start from Init or a prior Reset.
 */
using System;
using UnityEngine;

public class P2PNetworkManager_Default : P2PNetworkManager
{
    private const string MASTER_SERVER_IP = "203.0.113.10";
    private const int    MASTER_SERVER_PORT = 21472;
    private const string FACILITATOR_IP = "203.0.113.10";
    private const int    FACILITARTOR_PORT = 21471;
    private const string PROXY_IP     = "203.0.113.10";
    private const int    PROXY_PORT   = 21470;

    /// <summary>
    /// Stored by StartHost and written as the fourth token of the host comment in
    /// OnServerInitialized.
    /// </summary>
    public ConnectionTesterStatus _serverStauts = ConnectionTesterStatus.Undetermined;
    public ConnectionTesterStatus _clientStauts = ConnectionTesterStatus.Undetermined;
    /// <summary>
    /// Game type passed to MasterServer.RegisterHost, so only hosts registered under this exact
    /// string share a listing.
    /// </summary>
    public string _gameTypeName = "WorldConqeustG_Arena";
    public string _gameName;

    /// <summary>
    /// Set only when SEND_HOST_INFO arrives with an empty failMsg; OnDisconnectedFromServer reads
    /// it to tell a drop before host info from one after.
    /// </summary>
    public bool _hostInfoReceived = false;
    public bool _invalidHostData = false;
    public string _invalidHostDataMsg;
    [HideInInspector]
    public HostData[] _hostDataList;

    private RegistHostCallback _registHostCb;
    

    //=========================================================

    public override bool IsHost()
    {
        return Network.isServer;
    }

    public override bool IsPlayer()
    {
        return Network.isClient;
    }

    /// <summary>
    /// Reset runs first so that leftover callbacks and flags from an earlier session cannot fire
    /// against the new master server and NAT settings.
    /// </summary>
    public void Init()
    {
        this.Reset();

        MasterServer.ipAddress = MASTER_SERVER_IP;
        MasterServer.port = MASTER_SERVER_PORT;
        Network.natFacilitatorIP = FACILITATOR_IP;
        Network.natFacilitatorPort = FACILITARTOR_PORT;
        Network.proxyIP = PROXY_IP;
        Network.proxyPort = PROXY_PORT;
    }

    /// <summary>
    /// Caps the server at one connection, then drops any live session; a host is also removed from
    /// the master server listing so no client finds a dead entry.
    /// </summary>
    public override void InitNetworkState()
    {
        Network.maxConnections = 1;
        if (Network.isClient || Network.isServer)
        {
            Network.Disconnect();
            if (Network.isServer)
            {
                MasterServer.UnregisterHost();
            }
        }

        NSDebug.Assert(!Network.isClient && !Network.isServer, string.Empty);
    }

    /// <summary>
    /// Callbacks are stored before InitializeServer because OnServerInitialized and
    /// OnMasterServerEvent may fire only after this returns.
    /// </summary>
    public void StartHost(ConnectionTesterStatus serverStatus, RegistHostCallback registHostCb = null, PlayerJoinCb playerJoinCb = null)
    {
        _serverStauts = serverStatus;
        _registHostCb = registHostCb;
        _playerJoinCb = playerJoinCb;

        bool canConnect = false;
        canConnect = true; // 초기 디버깅 단계동안은 forced

        // Battle test mode always turns the proxy off; otherwise the proxy is on, because
        // canConnect is always true here.
        if (_battleTestMode)
        {
            Network.useProxy = false;
        }
        else
        {
            Network.useProxy = canConnect;
        }

        // NAT punchthrough is asked for only when the machine has no public address; the server
        // accepts one connection on port 25001.
        bool aggressive = (!Network.HavePublicAddress());
        Network.InitializeServer(1, 25001, aggressive);
    }

    /// <summary>
    /// Returns false for a port-restricted and symmetric pair in either order and for two symmetric
    /// peers; every other pairing returns true.
    /// </summary>
    private bool CanConnectTo(ConnectionTesterStatus type1, ConnectionTesterStatus type2)
    {
        if ((type1 == ConnectionTesterStatus.LimitedNATPunchthroughPortRestricted && type2 == ConnectionTesterStatus.LimitedNATPunchthroughSymmetric))
            return false;

        if ((type1 == ConnectionTesterStatus.LimitedNATPunchthroughSymmetric && type2 == ConnectionTesterStatus.LimitedNATPunchthroughPortRestricted))
            return false;

        if ((type1 == ConnectionTesterStatus.LimitedNATPunchthroughSymmetric && type2 == ConnectionTesterStatus.LimitedNATPunchthroughSymmetric))
            return false;

        return true;
    }

    /// <summary>
    /// Returns an empty string once a connect attempt has been made, with the attempt's result in
    /// the out parameter; a non-empty return is an error message and no connection was tried.
    /// </summary>
    public string ConnectToHost(ConnectionTesterStatus clientStatus, HostData hd, SendHostInfoCb sendHostInfoCb, out NetworkConnectionError result)
    {
        result = NetworkConnectionError.NoError;

        _clientStauts = clientStatus;
        _sendHostInfoCb = sendHostInfoCb;

        string ipAddress;
        int port;
        bool natUsed;
        ConnectionTesterStatus serverStatus;
        string serverVersion;

        string comment = hd.comment;
        // Expects the five tokens written by OnServerInitialized: ip, port, proxy flag, numeric
        // status, version. Fewer than five tokens rejects the host; a non-numeric port or status
        // makes Convert throw.
        string[] tokens = comment.Split('$');
        if (tokens.Length < 5)
        {
            return "host comment data, not valid";
        }

        ipAddress = tokens[0];
        port = Convert.ToInt32(tokens[1]);
        // Parses the host's Network.useProxy text, such as "True" or "False".
        natUsed = Convert.ToBoolean(tokens[2]);
        serverStatus = (ConnectionTesterStatus)Convert.ToInt32(tokens[3]);
        serverVersion = tokens[4];

        NSDebug.Log(string.Format("serverStatus: {0}", serverStatus.ToString()), LogCat.P2P_NETWORK_TEST);

        string serVer = ns.Single<ClientData>.Instance.GetClientVersion().ToString();
        // Versions must match as exact strings, so a host on "1.2" refuses a client on "1.2.0".
        if (!serverVersion.Equals(serVer))
        {
            return string.Format("client version not match: host{0}, my{1}", serverVersion, serVer);
        }
        else if (!natUsed)
        {
            result = Network.Connect(hd.guid); 
        }
        else
        {
            result = Network.Connect(ipAddress, port);
        }

        return string.Empty;
    }

    /// <summary>
    /// Prefers the user name over the device name, so a host named "Kim" on model "X" registers the
    /// game name "arena$X$Kim".
    /// </summary>
    private void OnServerInitialized(NetworkPlayer player)
    {
        NSDebug.Log(string.Format("Server Initialized! {0},{1}", player.ipAddress, player.port), LogCat.P2P_NETWORK_TEST);

        string deviceName = SystemInfo.deviceName;
        if (!string.IsNullOrEmpty(ns.Single<GameInfo>.Instance.User.UserName))
        {
            deviceName = ns.Single<GameInfo>.Instance.User.UserName;
        }

        _gameName = string.Format("arena${0}${1}", SystemInfo.deviceModel, deviceName);

        string cliVer = ns.Single<ClientData>.Instance.GetClientVersion().ToString();
        MasterServer.RegisterHost(_gameTypeName, _gameName,
            string.Format("{0}${1}${2}${3}${4}", 
                player.ipAddress, player.port, Network.useProxy, (int)_serverStauts, cliVer));

        NSDebug.Log(string.Format("[start p2p server] game: {0}", _gameName), LogCat.P2P_NETWORK_TEST);
    }

    /// <summary>
    /// Runs on the client only, so the join RPC is sent as soon as the link exists; battle test
    /// mode also announces the battle load start right away.
    /// </summary>
    private void OnConnectedToServer() 
    {
        this.JoinToHost();

        if (_battleTestMode)
        {
            P2PNetworkCommunicator.Inst.Send(P2PSendProtocol.BATTLE_LOAD_STARTED);
        }
    }

    private void OnMasterServerEvent(MasterServerEvent mse)
    {
        // The registration callback fires once and is then cleared, so a repeated success event
        // does not run it twice.
        if (mse == MasterServerEvent.RegistrationSucceeded)
        {
            NSDebug.Log("Registrated Server!", LogCat.P2P_NETWORK_TEST);
            if (_registHostCb != null)
            {
                _registHostCb();
                _registHostCb = null;
            }
        }
        else
        {
            NSDebug.Log(mse.ToString(), LogCat.P2P_NETWORK_TEST);
        }
    }

    /// <summary>
    /// In scTerritory, a drop before host info arrived is recorded as invalid host data, unless a
    /// failure was already recorded.
    /// </summary>
    private void OnDisconnectedFromServer()
    {
        NSDebug.Log("OnDisconnectedFromServer!", LogCat.P2P_NETWORK_TEST);

        SceneBase curScene = ns.Single<SceneManager>.Instance.CurrScene;

        // 알림 없이 에러나는 경우 (04-14) 신고받은 예(대륙점령) P2P Play -> 최초 화면에서 튕김
        if (curScene is scTerritory)
        {
            if (_hostInfoReceived == false && _invalidHostData == false)
            {
                _invalidHostData = true;
                _invalidHostDataMsg = "OnDisconnectedFromServer, in scTerritory";
            }
        }
        // 알림 없이 에러나는 경우 05-04 한참 pvp동안(7~20턴까지) P2P 튕김
        else if (curScene is scBattle)
        {
            BattleStateManager battleStateMgr = BattleStateManager.Instance;
            NSDebug.Assert(battleStateMgr != null, "battleStateMgr != null");
        }
    }
    
    /// <summary>
    /// Marks the session invalid so code polling _invalidHostData can show the connection error
    /// text.
    /// </summary>
    private void OnFailedToConnect(NetworkConnectionError error) 
    {
        string msg = string.Format("OnFailedToConnect: {0}", error.ToString());
        NSDebug.Log(msg, LogCat.P2P_NETWORK_TEST);
        _invalidHostData = true;
        _invalidHostDataMsg = msg;
    }


    /// <summary>
    /// Disables the proxy before disconnecting and unregisters the host so it no longer shows in
    /// the master server list, then clears session state.
    /// </summary>
    public void CancelHost()
    {
        NSDebug.Assert(Network.isServer, "Network.isServer");

        if (Network.isServer)
        {
            Network.useProxy = false;
            Network.Disconnect();
            MasterServer.UnregisterHost();

            this.Reset();
        }
    }

    /// <summary>
    /// Tears down either role; Reset runs even when neither a server nor a client is active.
    /// </summary>
    public override void EndNetwork()
    {
        if (Network.isServer)
        {
            Network.useProxy = false;
            Network.Disconnect();
            MasterServer.UnregisterHost();
        }

        if (Network.isClient)
        {
            Network.useProxy = false;
            Network.Disconnect();
        }

        this.Reset();
    }

    /// <summary>
    /// Clears this class's callbacks and flags before base.Reset, including _playerJoined, so the
    /// next host accepts a new PLAYER_JOIN.
    /// </summary>
    protected override void Reset()
    {
        _gameName = string.Empty;
        _hostDataList = null;
        _registHostCb = null;
        _playerJoinCb = null;
        _sendHostInfoCb = null;
        _waitResultFromHostCb = null;

        _playerJoined = false;
        _hostInfoReceived = false;
        _invalidHostData = false;
        _invalidHostDataMsg = string.Empty;

        _battleTestMode = false;

        _serverStauts = ConnectionTesterStatus.Undetermined;
        _clientStauts = ConnectionTesterStatus.Undetermined;

        base.Reset();
    }

    /// <summary>
    /// The deck type follows the arena mode: ARENA_FAIR_RANK sends the ArenaFair deck, any other
    /// mode sends the Arena deck.
    /// </summary>
    private void JoinToHost()
    {
        NSDebug.Assert(Network.isClient, string.Empty);

        string playerName = ns.Single<GameInfo>.Instance.User.UserName;

        eHeroDeckType heroDeckType = this._matchingStateMgr._arenaMode == eArenaMode.ARENA_FAIR_RANK ? eHeroDeckType.ArenaFair : eHeroDeckType.Arena;

        string heroDataString = ns.Single<GameInfo>.Instance.GetHeroDeckDataString(false, -1, heroDeckType);

        this.CallRPC
        (
            "PLAYER_JOIN",
            playerName,
            heroDataString
        );
    }

    [RPC]
    private void PLAYER_JOIN(
        string playerName,
        string heroDataString
    )
    {
        // PLAYER_JOIN is sent AllBuffered, so it also runs on the sending client; only the server
        // acts on it.
        if (Network.isServer)
        {
            // The first join unregisters the host and stops new connections, then hands the player
            // data to the join callback once.
            if (_playerJoined == false)
            {
                MasterServer.UnregisterHost();
                Network.maxConnections = 0;  // 최대 연결 수 1로 하려면 이렇게

                NSDebug.DebugLog("===[RPC] PLAYER_JOIN  =============================");

                _playerJoined = true;

                if (_playerJoinCb != null)
                {
                    _playerJoinCb(playerName, heroDataString);
                    _playerJoinCb = null;
                }
            }
            else
            {
                NSDebug.DebugLog("===Already started game  =============================");
                this.CallRPC("ALREADY_STARTED");
            }
        }
    }

    [RPC]
    private void ALREADY_STARTED()
    {
        NSDebug.Assert(Network.isClient, string.Empty);

        string msg = string.Format("ALREADY_STARTED host");

        NSDebug.Log(msg, LogCat.P2P_NETWORK_TEST);
        _invalidHostData = true;
        _invalidHostDataMsg = msg;
    }
    //====================================================

    public override void SendHostInfo(params object[] args)
    {
        NSDebug.Assert(Network.isServer, string.Empty);
        if (Network.isServer)
        {
            string failMsg = Convert.ToString(args[0]);
            string hostName= Convert.ToString(args[1]);
            string battleKey = Convert.ToString(args[2]);
            string heroDataString = Convert.ToString(args[3]);

            this.CallRPC("SEND_HOST_INFO", failMsg, hostName, battleKey, heroDataString);
        }
    }

    [RPC]
    private void SEND_HOST_INFO(string failMsg, string hostName, string battleKey, string heroDataString)
    {
        NSDebug.DebugLog("===[RPC] HOST_INFO received =============================");
        NSDebug.Assert(_sendHostInfoCb != null, string.Empty);
        // The callback is used once and cleared; host info counts as received only when failMsg is
        // empty.
        if (_sendHostInfoCb != null)
        {
            _sendHostInfoCb(failMsg, hostName, battleKey, heroDataString);
            _sendHostInfoCb = null;
            if (string.IsNullOrEmpty(failMsg))
            {
                _hostInfoReceived = true;
            }
        }
    }
    //====================================================

    public override void WaitForResultFromHost(WaitResultFromHostCb waitResultFromHostDb)
    {
        NSDebug.Assert(Network.isClient, string.Empty);
        _waitResultFromHostCb = waitResultFromHostDb;
    }

    //===== BATTLE_END ===================================
    public override void BattleEnd(params object[] args)
    {
        NSDebug.Assert(Network.isServer, string.Empty);
        if (Network.isServer)
        {
            string failMsg = Convert.ToString(args[0]);
            string resultData = Convert.ToString(args[1]);

            this.CallRPC("BATTLE_END", failMsg, resultData);
        }
    }

    [RPC]
    private void BATTLE_END(string failMsg, string resultData)
    {
        NSDebug.DebugLog("===[RPC] BATTLE_END delivered from HOST =============================");

        NSDebug.Assert(Network.isClient, string.Empty);
        NSDebug.Assert(_waitResultFromHostCb != null, string.Empty);
        if (_waitResultFromHostCb != null)
        {
            _waitResultFromHostCb(failMsg, resultData);
            _waitResultFromHostCb = null;
        }
    }

    //====================================================
    private void CallRPC(string rpcName, params object[] args)
    {
        if (Network.isServer == false && Network.isClient == false)
        {
            return;
        }

        NetworkView netView = this.GetComponent<NetworkView>();

        switch (rpcName)
        {
            case "ALREADY_STARTED":
                netView.RPC(rpcName, RPCMode.OthersBuffered);
            break;


            // AllBuffered runs the RPC on the sender too and keeps it buffered for peers that
            // connect later.
            case "PLAYER_JOIN":
                string playerName = Convert.ToString(args[0]);
                string heroDataString = Convert.ToString(args[1]);

                netView.RPC(rpcName, RPCMode.AllBuffered, playerName, heroDataString);
            break;

            
            case "SEND_HOST_INFO":
                string failMsg = Convert.ToString(args[0]);
                string hostName = Convert.ToString(args[1]);
                string battleKey = Convert.ToString(args[2]);
                string heroDataString_ = Convert.ToString(args[3]);
                netView.RPC(rpcName, RPCMode.OthersBuffered, failMsg, hostName, battleKey, heroDataString_);
            break;


            case "BATTLE_END":
                string failMsg_ = Convert.ToString(args[0]);
                string resultData = Convert.ToString(args[1]);
                netView.RPC(rpcName, RPCMode.OthersBuffered, failMsg_, resultData);
            break;
        }
    }
}
