/*
 * Runs arena matchmaking in a standalone MonoBehaviour and shows its progress through
 * immediate-mode GUI. Awake makes sure a GameGlobal exists, then starts a coroutine. The coroutine
 * attaches a MatchingStateManager, registers this class's callbacks with it, and enters a state
 * chosen by GameGlobal's TCP flag. The manager reports back through those callbacks: status text,
 * message boxes, the created network manager, player-join events and host info. OnGUI shows a
 * modal popup while a title is set, and otherwise a status box. The popup's OK button tears down
 * the current match and restarts matching half a second later.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ArenaMatchingTest : MonoBehaviour
{
    /// <summary>
    /// Added on the first matching run and reused on every restart, because the component is only
    /// added while this field is null.
    /// </summary>
    private MatchingStateManager _matchingStateMgr;

    /// <summary>
    /// Null until OnP2pNetkMgrCreated is called, so ProcessPlayerJoinCb depends on the state
    /// manager having created a network manager first.
    /// </summary>
    private P2PNetworkManager _p2pNetworkMgrBase;

    /// <summary>
    /// A non-empty title switches OnGUI from the status box to the modal popup. PopupFunction
    /// clears it again.
    /// </summary>
    private string _popupTitle;

    private string _popupMsg;

    private string _matchingMessageText = "Message...";

    private void Awake()
    {
        this.LoadGameGlobal();
        this.StartMatching();
    }

    public void StartMatching()
    {
        base.StartCoroutine(this.FindUser_StateManaging());
    }

    private void LoadGameGlobal()
    {
        GameGlobal gameGlobal = UnityEngine.Object.FindObjectOfType(typeof(GameGlobal)) as GameGlobal;
        // The GameGlobal prefab is loaded from Resources and instantiated only when none exists in
        // the scene, so a second Awake does not create a duplicate.
        if (gameGlobal == null)
        {
            UnityEngine.Object @object = null;
            try
            {
                Resources.UnloadUnusedAssets();
                @object = Resources.Load("Prefabs/Common/GameGlobal", typeof(GameObject));
            }
            catch (Exception ex)
            {
                NSDebug.DebugLog("SceneBase Exception: " + ex.Message);
            }
            GameObject gameObject = UnityEngine.Object.Instantiate(@object) as GameObject;
            gameObject.name = "GameGlobal";
            gameGlobal = gameObject.GetComponent<GameGlobal>();
        }
    }

    private IEnumerator FindUser_StateManaging()
    {
        if (this._matchingStateMgr == null)
        {
            this._matchingStateMgr = base.gameObject.AddComponent<MatchingStateManager>();
        }
        // The same flag is read again in OnClick_Cancel to decide which network-manager type to
        // clean up, so both places must agree.
        bool arenaUseTCP = GameGlobal.Inst._arenaUseTCP;
        this._matchingStateMgr.Init(eArenaMode.ARENA_RANK, new MatchingStateMessageProc(this.MatchingMessageProcess), new MsgBoxProc(this.Open_P2PMatch_MsgBox), new P2PNetMgrCreatedCb(this.OnP2pNetkMgrCreated), new GoToBattleProc(this.GoToBattleProc), arenaUseTCP);
        this._matchingStateMgr._playerJoinCb = new PlayerJoinCb(this.ProcessPlayerJoinCb);
        this._matchingStateMgr._sendHostInfoCb = new SendHostInfoCb(this.ProcessSendHostInfoCb);
        if (!arenaUseTCP)
        {
            // Without TCP, matching begins with a connection test, and ConnectionTestCb is the
            // callback handed to it.
            this._matchingStateMgr.ChangeState(MatchingStateId.CONNECTION_TEST, new MatchingStateArgs_ConnectionTest(new MatchingStateCommonCb(this.ConnectionTestCb)));
        }
        else
        {
            this._matchingStateMgr.ChangeState(MatchingStateId.TCP_FIND_USER, new MatchingStateArgs_Tcp_FindUser(0f));
        }
        // All the setup runs before this first yield, after which the coroutine ends.
        yield return null;
    }

    public void MatchingMessageProcess(string msg)
    {
        this._matchingMessageText = msg;
    }

    public void ConnectionTestCb()
    {
        Debug.Log("Connection Test Done.");
    }

    private void GoToBattleProc(bool isHost, string opponentName, string battleKey, string heroDataString)
    {
        Debug.Log("GoToBattleProc");
    }

    /// <summary>
    /// Host side: reports the match, enters battle as host with an empty battle key, then sends
    /// this user's name and Arena deck string to the joining player.
    /// </summary>
    private void ProcessPlayerJoinCb(string playerName, string heroDataString)
    {
        string userName = ns.Single<GameInfo>.Instance.User.UserName;
        List<string> list = new List<string>();
        list.Add(userName);
        list.Add(playerName);
        NSDebug.Log("Network.Connect Success!", LogCat.P2P_NETWORK_TEST);
        this.MatchingMessageProcess(StringUtil.GetString("MatchSuccess", null, null, null, null));
        this.GoToBattleProc(true, playerName, string.Empty, heroDataString);
        GameInfo single = ns.Single<GameInfo>.Instance;
        string heroDeckDataString = single.GetHeroDeckDataString(false, -1, eHeroDeckType.Arena);
        // The four values follow the same order as ProcessSendHostInfoCb's parameters: empty fail
        // message, host name, empty battle key and deck string.
        this._p2pNetworkMgrBase.SendHostInfo(new object[]
        {
            string.Empty,
            userName,
            string.Empty,
            heroDeckDataString
        });
    }

    /// <summary>
    /// Joining side: a non-empty failMsg opens the popup with the localized MatchFail title and
    /// stops here. Otherwise the player enters battle as the non-host using the received key and
    /// deck.
    /// </summary>
    private void ProcessSendHostInfoCb(string failMsg, string hostName, string battleKey, string heroDataString)
    {
        if (!string.IsNullOrEmpty(failMsg))
        {
            this.Open_P2PMatch_MsgBox(StringUtil.GetString("MatchFail", null, null, null, null), failMsg);
            return;
        }
        this.GoToBattleProc(false, hostName, battleKey, heroDataString);
    }

    public void OnP2pNetkMgrCreated(P2PNetworkManager p2pNetworkMgrBase)
    {
        this._p2pNetworkMgrBase = p2pNetworkMgrBase;
    }

    private void Open_P2PMatch_MsgBox(string title, string msg)
    {
        this._popupTitle = title;
        this._popupMsg = msg;
    }

    private void OnGUI()
    {
        if (!string.IsNullOrEmpty(this._popupTitle))
        {
            // Offsetting by 30% and sizing at 40% centres the window; a 1920x1080 screen gives x
            // 576, y 324, width 768 and height 432.
            Rect screenRect = new Rect((float)Screen.width * 0.3f, (float)Screen.height * 0.3f, (float)Screen.width * 0.4f, (float)Screen.height * 0.4f);
            GUIStyle gUIStyle = new GUIStyle(GUI.skin.window);
            gUIStyle.alignment = TextAnchor.MiddleCenter;
            GUI.ModalWindow(0, screenRect, new GUI.WindowFunction(this.PopupFunction), this._popupTitle);
        }
        else
        {
            Rect position = new Rect((float)Screen.width * 0.3f, (float)Screen.height * 0.3f, (float)Screen.width * 0.4f, (float)Screen.height * 0.4f);
            GUIStyle gUIStyle2 = new GUIStyle(GUI.skin.box);
            gUIStyle2.alignment = TextAnchor.MiddleCenter;
            GUI.Box(position, this._matchingMessageText, gUIStyle2);
        }
    }

    private void PopupFunction(int windowID)
    {
        GUILayout.Label(this._popupMsg, new GUILayoutOption[0]);
        if (GUILayout.Button("OK", new GUILayoutOption[0]))
        {
            // Clearing the title first makes the next OnGUI pass draw the status box again while
            // the cancel coroutine runs.
            this._popupTitle = string.Empty;
            base.StartCoroutine(this._OnClick_Cancel());
        }
    }

    private IEnumerator _OnClick_Cancel()
    {
        this.OnClick_Cancel();
        // The half-second pause separates teardown of the old match from the restart.
        yield return new WaitForSeconds(0.5f);
        this.StartMatching();
    }

    private void OnClick_Cancel()
    {
        if (!GameGlobal.Inst._arenaUseTCP)
        {
            P2PNetworkManager_Default p2PNetworkManager_Default = this._p2pNetworkMgrBase as P2PNetworkManager_Default;
            // Only a host has a hosted match to cancel, so a joining client skips CancelHost but
            // still has its state components destroyed.
            if (p2PNetworkManager_Default != null && p2PNetworkManager_Default.IsHost())
            {
                p2PNetworkManager_Default.CancelHost();
            }
            if (this._matchingStateMgr != null)
            {
                this._matchingStateMgr.DestroyStateComps();
            }
        }
        else
        {
            P2PNetworkManager_TCP p2PNetworkManager_TCP = this._p2pNetworkMgrBase as P2PNetworkManager_TCP;
            // The server is asked to cancel only once a MatchID has been assigned. EndNetwork runs
            // whenever a TCP manager exists, with or without an ID.
            if (p2PNetworkManager_TCP != null && !string.IsNullOrEmpty(p2PNetworkManager_TCP.MatchID))
            {
                GameServer.Instance.Request.request_ArenaCancelHost(false, p2PNetworkManager_TCP.MatchID, null);
            }
            if (p2PNetworkManager_TCP != null)
            {
                p2PNetworkManager_TCP.EndNetwork();
            }
        }
    }
}
