/*
 * Holds per-battle network sync state and the handlers that react to opponent messages in a
 * real-time PvP battle. The single instance is looked up lazily through BattleFacade. Subclasses
 * override Send to deliver protocol commands and call the protected handlers when a matching
 * message arrives. The handlers set load flags on the shared P2P network manager and copy random
 * values into GameManager on the client. They also run the give-up flow once per Init and store
 * the latest turn data in public fields for other code to read.
 */
using UnityEngine;
using System;

public class P2PNetworkCommunicator : MonoBehaviour
{
    [HideInInspector]
    public static P2PNetworkCommunicator _instance;

    /// <summary>
    /// Stops BATTLE_GIVEUP from running twice; Init and BATTLE_LOAD_STARTED clear it.
    /// </summary>
    protected bool _alreadyGiveUp = false;

    [HideInInspector] public string _p1_heroesSyncData;
    [HideInInspector] public string _p2_heroesSyncData;

    /// <summary>
    /// -1 means no turn change has been received since Reset.
    /// </summary>
    [HideInInspector] public int _opponentTurnReceived = -1;
    [HideInInspector] public int _avoidRandom;
    [HideInInspector] public int _criticalRandom;

    // Inst
    public static P2PNetworkCommunicator Inst
    {
        get
        {
            if (null == _instance)
            {
                _instance = BattleFacade.Inst._P2PNetworkCommunicator;
                // If BattleFacade has no communicator, this logs and returns null, and the next
                // read of Inst tries the lookup again.
                if (null == _instance)
                {
                    NSDebug.DebugLog("Fail to get P2PNetworkIntializer Instance");
                }
            }

            return _instance;
        }
    }

    public virtual void Init()
    {
        _alreadyGiveUp = false;
    }

    public void Reset()
    {
        // Reset uses -1 and empty strings as the "nothing received" values; TURN_CHANGED
        // overwrites all five fields.
        _opponentTurnReceived = -1;
        _p1_heroesSyncData = string.Empty;
        _p2_heroesSyncData = string.Empty;
        _avoidRandom = -1;
        _criticalRandom = -1;
    }

    /// <summary>
    /// The base Send ignores every command; only overriding subclasses send anything.
    /// </summary>
    public virtual void Send(P2PSendProtocol cmdId, params object[] args)
    {
    }

    // 연결 시나리오와 관련된 연산들
    protected void BATTLE_LOAD_STARTED()
    {
        // A new battle load clears the give-up guard so that a give-up in this battle is handled
        // again.
        _alreadyGiveUp = false;
        NSDebug.DebugLog("===[RPC] OPPONENT BATTLE_LOAD_STARTED =============================");

        GameGlobal.Inst._p2pNetworkMgr._opponentLoadStarted = true;
    }

    protected void CREATE_RANDOM_OBJ(int i, string objName, float x, float y, float z, int sx, int sy)
    {
        NSDebug.DebugLog("===[RPC] CREATE_RANDOM_OBJ =============================");
        MapObjectManager.Instance._CreateRandomMapObj_InTilePos(i, objName, x, y, z, sx, sy);
    }

    protected void BATTLE_LOAD_COMPLETED(int avoidRandom, int criticalRandom)
    {
        NSDebug.DebugLog("===[RPC] OPPONENT BATTLE_LOAD_COMPLETED =============================");

        GameGlobal.Inst._p2pNetworkMgr._opponentLoadCompleted = true;

        // Only the client takes the random values carried in this message, so both sides end up
        // with the same avoid and critical values.
        if(GameManager.Instance.IsClient())
        {
            GameManager.Instance._avoidRandom = avoidRandom;
            GameManager.Instance._criticalRandom = criticalRandom;
        }
    }

    // Giveup 관련
    protected void BATTLE_GIVEUP(bool isRealTimePvp, string giveUpUserName)
    {
        // A repeated give-up, whether sent locally or received from the opponent, is dropped here.
        if (_alreadyGiveUp)
        {
            return;
        }

        _alreadyGiveUp = true;

        NSDebug.DebugLog("===[RPC] BATTLE_GIVEUP =============================");

        PauseMenuPanel panel = BattleUI.Instance.GetUI(BattleUI_ID.PAUSE_MENU_PANEL) as PauseMenuPanel;

        // Restores normal game time before the battle-end step, in case it was slowed or stopped.
        Time.timeScale = 1f;
        GameManager.Instance.ProcessBattleEndCommonStep();

        // 항복 플레이어가 Multi인지?
        bool battleGiverUpWinner = false;

        // In real-time PvP the name of the user who gave up decides the winner: if it differs from
        // this user's name, this side wins. Outside PvP the flag stays false.
        if (isRealTimePvp)
        {
            NSDebug.Assert((string.IsNullOrEmpty(giveUpUserName) == false),
                "string.IsNullOrEmpty(giveUpPlayerGuid) == false");
            string myUserName = ns.Single<GameInfo>.Instance.User.UserName;
            battleGiverUpWinner = (giveUpUserName != myUserName) ? true : false;
        }

        BattleGiveUpArgs battleGiveUpArgs = new BattleGiveUpArgs(isRealTimePvp, battleGiverUpWinner);
        panel.SendToServerBattleGiveUp(battleGiveUpArgs);
    }

    protected void TURN_CHANGED(int nextTurn, string p1_SyncData, string p2_SyncData, int avoidRandom, int criticalRandom)
    {
        NSDebug.Log(string.Format("TURN_CHANGED, nextTurn:{0}", nextTurn), LogCat.P2P_NETWORK_TEST);

        // Only records the turn data; nothing here acts on it.
        _opponentTurnReceived = nextTurn;
        _p1_heroesSyncData = p1_SyncData;
        _p2_heroesSyncData = p2_SyncData;
        _avoidRandom = avoidRandom;
        _criticalRandom = criticalRandom;
    }

    protected void END_TURN_BY_PVP_RECONNECT(bool sendSyncData)
    {
        TurnManager.Instance.EndTurn_By_PvPReconnect(sendSyncData);
    }
}

/// <summary>
/// Fallback communicator: Init marks it initialized, and Send drops every command.
/// </summary>
public class P2PNetworkCommunicatorDefault : P2PNetworkCommunicator
{
    [HideInInspector]
    public bool _initialized = false;

    public override void Init()
    {
        base.Init();
        _initialized = true;
    }

    public override void Send(P2PSendProtocol cmdId, params object[] args)
    {
    }
}
