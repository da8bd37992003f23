/*
 * Carries battle commands over TCP as arena sync messages. RecvRpc takes a message from
 * P2PNetworkManager_TCP and parses its string arguments by position for the method name. It then
 * calls the matching base handler, and moves the manager's arena state forward on the two load
 * messages. Send does the reverse: inside the battle scene it builds a TCP_ARENA_SYNC with the
 * method name and string arguments and sends it through GameServer's TCP network. Some commands
 * also run the local handler. The argument order in Send and the index reads in RecvRpc must
 * match.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using eNetData;
using Common = eNetData.Common;

public class P2PNetworkCommunicator_TCP : P2PNetworkCommunicator
{
    /// <summary>
    /// Returns true when the message is consumed (handled, or dropped because this component is
    /// inactive) and false for an unknown method name, so the caller can try other handlers.
    /// </summary>
    public bool RecvRpc(bool host, TCP_ARENA_SYNC sync, P2PNetworkManager_TCP mgr)
    {
        NSDebug.Log("Communicator RECV SYNC " + sync.MethodName, LogCat.P2P_NETWORK_TEST);

        // An inactive or disabled component swallows the message by returning true rather than
        // passing it on.
        if(!isActiveAndEnabled)
        {
            NSDebug.Log("Communicator RECV script not enable", LogCat.P2P_NETWORK_TEST);
            return true;
        }

        switch (sync.MethodName)
        {
            case "CREATE_RANDOM_OBJ":
                {
                    // Arguments come in the order Send added them: index, object name, position x,
                    // y, z, then the two ints.
                    int i = Convert.ToInt32(sync.Arg[0]);
                    string objName = Convert.ToString(sync.Arg[1]);
                    float x = (float)Convert.ToDouble(sync.Arg[2]);
                    float y = (float)Convert.ToDouble(sync.Arg[3]);
                    float z = (float)Convert.ToDouble(sync.Arg[4]);
                    int sx = Convert.ToInt32(sync.Arg[5]);
                    int sy = Convert.ToInt32(sync.Arg[6]);

                    CREATE_RANDOM_OBJ(i, objName, x, y, z, sx, sy);
                }
                return true;
            case "BATTLE_LOAD_STARTED":
                BATTLE_LOAD_STARTED();

                // The opponent starting to load moves the arena to BATTLE_READY; finishing the
                // load moves it to BATTLE.
                mgr.ArenaState = Common.eArenaState.BATTLE_READY;
                return true;
            case "BATTLE_LOAD_COMPLETED":
                int avoidRandom = Convert.ToInt32(sync.Arg[0]);
                int criticalRandom = Convert.ToInt32(sync.Arg[1]);

                BATTLE_LOAD_COMPLETED(avoidRandom, criticalRandom);

                mgr.ArenaState = Common.eArenaState.BATTLE;
                return true;
            case "BATTLE_GIVEUP":
                {
                    // Arg[0] holds the PvP flag that Send writes but is not read. Receiving always
                    // treats the give-up as real-time PvP and takes the user name from Arg[1].
                    string giveUpUserName = Convert.ToString(sync.Arg[1]);

                    BATTLE_GIVEUP(true, giveUpUserName);
                }
                return true;
            case "TURN_CHANGED":
                // Started as a coroutine by name. Recv_TURN_CHANGED does all its work before its
                // only yield, so the fields are set within this call.
                StartCoroutine("Recv_TURN_CHANGED", sync);
                return true;
            case "END_TURN_BY_PVP_RECONNECT":
                {
                    bool sendSyncData = Convert.ToBoolean(sync.Arg[0]);
                    END_TURN_BY_PVP_RECONNECT(sendSyncData);
                }
                return true;
            default:
                return false;
        }
    }

    IEnumerator Recv_TURN_CHANGED(TCP_ARENA_SYNC sync)
    {
        // Five arguments: next phase, two hero sync strings, then avoid and critical random. When
        // the sender had no sync data these are empty strings and "0".
        int nextPhase = Convert.ToInt32(sync.Arg[0]);
        string p1_heroesSyncData = Convert.ToString(sync.Arg[1]);
        string p2_heroesSyncData = Convert.ToString(sync.Arg[2]);
        int avoidRandom = Convert.ToInt32(sync.Arg[3]);
        int criticalRandom = Convert.ToInt32(sync.Arg[4]);

        TURN_CHANGED(nextPhase, p1_heroesSyncData, p2_heroesSyncData, avoidRandom, criticalRandom);

        yield break;
    }

    public override void Send(P2PSendProtocol cmdId, params object[] args)
    {
        NSDebug.Log(string.Format("Commuicator Send: {0}", cmdId.ToString()), LogCat.P2P_NETWORK_TEST);

        // Commands sent outside the battle scene, or with no GameManager, are dropped silently.
        SceneBase s = ns.Single<SceneManager>.Instance.CurrScene;
        if (!(s is scBattle))
        {
            return;
        }

        GameManager gameMgr = GameManager.Instance;
        if (null == gameMgr)
        {
            return;
        }

        switch (cmdId)
        {
            case P2PSendProtocol.CREATE_RANDOM_OBJ:
                {
                    int i = Convert.ToInt32(args[0]);
                    string objName = Convert.ToString(args[1]);
                    float x = (float)Convert.ToDouble(args[2]);
                    float y = (float)Convert.ToDouble(args[3]);
                    float z = (float)Convert.ToDouble(args[4]);
                    int sx = Convert.ToInt32(args[5]);
                    int sy = Convert.ToInt32(args[6]);

                    // Only the server sends this message, with ALL_SYNC where the other commands
                    // use OTHER_SYNC. A non-server creates the object locally at once.
                    if (gameMgr.IsServer())
                    {
                        TCP_ARENA_SYNC send = new TCP_ARENA_SYNC();
                        send.Arg = new List<string>();

                        send.SyncType = eSyncType.ALL_SYNC;
                        send.MethodName = "CREATE_RANDOM_OBJ";

                        // Every argument is sent as a string in its original order, matching the
                        // index reads in RecvRpc.
                        foreach (var t in args)
                        {
                            send.Arg.Add(Convert.ToString(t));
                        }

                        GameServer.Instance.TcpNetWork.SendArenaSync(send);
                    }
                    else
                    {
                        CREATE_RANDOM_OBJ(i, objName, x, y, z, sx, sy);
                    }
                }
                break;
            case P2PSendProtocol.BATTLE_LOAD_STARTED:
                // Outside real-time PvP the load messages are not sent at all.
                if(gameMgr._isRealTimePvP)
                {
                    TCP_ARENA_SYNC send = new TCP_ARENA_SYNC();
                    send.SyncType = eSyncType.OTHER_SYNC;
                    send.MethodName = "BATTLE_LOAD_STARTED";

                    GameServer.Instance.TcpNetWork.SendArenaSync(send);
                }
                break;
            case P2PSendProtocol.BATTLE_LOAD_COMPLETED:
                if (gameMgr._isRealTimePvP)
                {
                    TCP_ARENA_SYNC send = new TCP_ARENA_SYNC();
                    send.SyncType = eSyncType.OTHER_SYNC;
                    send.MethodName = "BATTLE_LOAD_COMPLETED";
                    send.Arg = new List<string>();
                    send.Arg.Add(Convert.ToString(args[0]));
                    send.Arg.Add(Convert.ToString(args[1]));

                    GameServer.Instance.TcpNetWork.SendArenaSync(send);
                }
                break;
            case P2PSendProtocol.BATTLE_GIVEUP:
                if (gameMgr._isRealTimePvP)
                {
                    // After a give-up has been handled, further give-up sends do nothing.
                    if(_alreadyGiveUp)
                        return;

                    string myUserName = ns.Single<GameInfo>.Instance.User.UserName;

                    TCP_ARENA_SYNC send = new TCP_ARENA_SYNC();
                    send.SyncType = eSyncType.OTHER_SYNC;
                    send.MethodName = "BATTLE_GIVEUP";
                    send.Arg = new List<string>();
                    // Arg[0] is "True" and Arg[1] is this user's name, so the receiver finds a
                    // name different from its own and counts itself the winner.
                    send.Arg.Add(Convert.ToString(true));
                    send.Arg.Add(myUserName);

                    GameServer.Instance.TcpNetWork.SendArenaSync(send);

                    // 선언을 상대방보다 빨리 한사람은 
                    // 내 클라(혼)에는 상대가 선언한 것이므로 그 처리를 한다 
                    BATTLE_GIVEUP(true, myUserName);
                }
                else
                {
                    // Outside PvP the give-up is local only, with no name and no winner.
                    BATTLE_GIVEUP(false, string.Empty);
                }
                break;
            case P2PSendProtocol.TURN_CHANGED:
                NSDebug.Assert(gameMgr._isRealTimePvP, string.Empty);

                if (gameMgr._isRealTimePvP)
                {
                    TCP_ARENA_SYNC send = new TCP_ARENA_SYNC();
                    send.SyncType = eSyncType.OTHER_SYNC;
                    send.MethodName = "TURN_CHANGED";
                    send.Arg = new List<string>();

                    // args[0] chooses whether sync data goes out. For example, Send(TURN_CHANGED,
                    // false, 3) sends "3", "", "", "0", "0", so the receiver always gets five
                    // arguments.
                    bool needSyncData = Convert.ToBoolean(args[0]);
                    send.Arg.Add(Convert.ToString(args[1])); //nextPhase

                    if (needSyncData)
                    {
                        send.Arg.Add(Convert.ToString(args[2])); //saveData p1
                        send.Arg.Add(Convert.ToString(args[3])); //saveData p2
                        send.Arg.Add(Convert.ToString(args[4])); //avoidRandom
                        send.Arg.Add(Convert.ToString(args[5])); //criticalRandom
                    }
                    else
                    {
                        send.Arg.Add(Convert.ToString(string.Empty)); //saveData p1
                        send.Arg.Add(Convert.ToString(string.Empty)); //saveData p2
                        send.Arg.Add(Convert.ToString(0));
                        send.Arg.Add(Convert.ToString(0));
                    }

                    // Send_TURN_CHANGED sends before its first yield, so the message leaves during
                    // this call.
                    StartCoroutine("Send_TURN_CHANGED", send);
                }
                break;
            case P2PSendProtocol.END_TURN_BY_PVP_RECONNECT:
                if (gameMgr._isRealTimePvP)
                {
                    TCP_ARENA_SYNC send = new TCP_ARENA_SYNC();

                    send.Arg = new List<string>();
                    send.SyncType = eSyncType.OTHER_SYNC;
                    send.MethodName = "END_TURN_BY_PVP_RECONNECT";
                    // The peer receives true and ends its turn sending sync data, while this side
                    // ends its turn with false.
                    send.Arg.Add(Convert.ToString(true));

                    GameServer.Instance.TcpNetWork.SendArenaSync(send);

                    END_TURN_BY_PVP_RECONNECT(false);
                }
                break;
            default:
                break;
        }
    }

    IEnumerator Send_TURN_CHANGED(TCP_ARENA_SYNC data)
    {
        GameServer.Instance.TcpNetWork.SendArenaSync(data);

        yield break;
    }
}
