/*
 * Runs the matching flow as a state machine of MatchingState components on this GameObject. Init
 * stores the mode, flags and delegates, then builds a list with one slot per state id, adding
 * components only for the P2P states or only for the TCP states, depending on arenaUseTcp.
 * ChangeState exits the old state and enters the new one by indexing that list, so Init must run
 * first. States report back through Message, MsgBox and the P2P-created callback, each forwarded
 * only when a delegate was given. They share objects such as _conTest through public fields.
 */
using UnityEngine;
using System.Collections.Generic;

public class MatchingStateManager : MonoBehaviour
{
    public MatchingStateId state { get { return _state; } private set { _state = value; } }

    /// <summary>
    /// Indexed by (int)MatchingStateId; entry i belongs to state i.
    /// </summary>
    private List<MatchingState> _stateCompList;
    [SerializeField]
    private MatchingStateId _state;

    public P2PNetworkManager_Default _p2pNetworkMgrDefault;
    public P2PNetworkManager_TCP _p2pNetworkMgrTcp;

    private MatchingStateMessageProc _msgProc;
    private MsgBoxProc _msgBoxProc;
    private P2PNetMgrCreatedCb _p2pNetMgrCreatedCb;

    public PlayerJoinCb _playerJoinCb;
    public SendHostInfoCb _sendHostInfoCb;

    private bool _arenaUseTcp;
    /// <summary>
    /// Connection tester shared between states; the connection-test state adds it on first use.
    /// </summary>
    public P2PConnectionTester _conTest;

    public eArenaMode _arenaMode;

    public void Init(eArenaMode arenaMode,
        MatchingStateMessageProc msgProc, 
        MsgBoxProc msgBoxProc, 
        P2PNetMgrCreatedCb p2pNetMgrCreatedCb,
        GoToBattleProc goToBattleProc, 
        bool arenaUseTcp)
    {
        _arenaMode = arenaMode;

        _state = MatchingStateId.INVALID;
        _msgProc = msgProc;
        _msgBoxProc = msgBoxProc;
        _p2pNetMgrCreatedCb = p2pNetMgrCreatedCb;
        // _arenaUseTcp must be stored before CreateStateComponents, which reads it.
        _arenaUseTcp = arenaUseTcp;
        CreateStateComponents();
    }

    /// <summary>
    /// Walks every id below LAST_INDEX and adds a list entry for each one, keeping the list aligned
    /// with the enum. Each new component starts disabled and gets Init with this manager and its
    /// id.
    /// </summary>
    private void CreateStateComponents()
    {
        MatchingState stateComp = null;
        _stateCompList = new List<MatchingState>();
        for (int i = 0; i < (int)MatchingStateId.LAST_INDEX; i++)
        {
            switch (i)
            {
                case (int)MatchingStateId.CONNECTION_TEST: 
                    if (!_arenaUseTcp) { 
                        stateComp = gameObject.AddComponent<MatchingState_ConnectionTest>(); 
                    } 
                    break;
                case (int)MatchingStateId.INITIALIZATION: 
                    if (!_arenaUseTcp) { 
                        stateComp = gameObject.AddComponent<MatchingState_Initialization>(); 
                    } 
                    break;
                case (int)MatchingStateId.FIND_HOST: 
                    if (!_arenaUseTcp) { 
                        stateComp = gameObject.AddComponent<MatchingState_FindHost>(); 
                    } 
                    break;
                case (int)MatchingStateId.CONNECT_TO_HOST: 
                    if (!_arenaUseTcp) { 
                        stateComp = gameObject.AddComponent<MatchingState_ConnectToHost>(); 
                    } 
                    break;
                case (int)MatchingStateId.START_HOST: 
                    if (!_arenaUseTcp) { 
                        stateComp = gameObject.AddComponent<MatchingState_StartHost>(); 
                    } 
                    break;


                case (int)MatchingStateId.TCP_INITIALIZATION:
                    if (_arenaUseTcp)
                    {
                        stateComp = gameObject.AddComponent<MatchingState_Tcp_Initialization>();
                    }
                    break;
                case (int)MatchingStateId.TCP_FIND_USER:
                    if (_arenaUseTcp)
                    {
                        stateComp = gameObject.AddComponent<MatchingState_Tcp_FindUser>();
                    }
                    break;
                case (int)MatchingStateId.TCP_MATCH_COMPLETED:
                    if (_arenaUseTcp)
                    {
                        stateComp = gameObject.AddComponent<MatchingState_Tcp_MatchCompleted>();
                    }
                    break;
            }
            // Added on every iteration, even when nothing was created, so list positions stay
            // equal to ids.
            _stateCompList.Add(stateComp);
            if (stateComp != null)
            {
                stateComp.enabled = false;
                stateComp.Init(this, (MatchingStateId)i);
            }
        }
    }

    /// <summary>
    /// Sets the new id first, then calls OnExit on the previous state's component and OnEnter with
    /// args on the new one. A negative previous id gets no OnExit. Args default to null, and states
    /// such as ConnectToHost cast them to their own argument type.
    /// </summary>
    public void ChangeState(MatchingStateId stateId, MatchingStateArgs args = null)
    {
        MatchingStateId prevStateId = _state;
        _state = stateId;

        MatchingState stateComp;
        if ((int)prevStateId >= 0)
        {
            stateComp = _stateCompList[(int)prevStateId];
            stateComp.OnExit();
        }

        stateComp = _stateCompList[(int)_state];
        stateComp.OnEnter(args);
    }

    public MatchingState GetStateComp(MatchingStateId stateId)
    {
        return _stateCompList[(int)stateId];
    }

    /// <summary>
    /// Forwards a status text to the delegate given to Init; does nothing if none was given.
    /// </summary>
    public void Message(string msg)
    {
        if (_msgProc != null)
        {
            _msgProc(msg);
        }
    }

    public void MsgBox(string title, string msg)
    {
        if (_msgBoxProc != null)
        {
            _msgBoxProc(title, msg);
        }
    }

    public void OnP2pNetMgrCreatedCb(P2PNetworkManager p2pNetMgrBase)
    {
        if (_p2pNetMgrCreatedCb != null)
        {
            _p2pNetMgrCreatedCb(p2pNetMgrBase);
        }
    }
    /// <summary>
    /// Destroys every state component and empties the list; ChangeState and GetStateComp need Init
    /// again afterwards.
    /// </summary>
    public void DestroyStateComps()
    {
        foreach (var stateComp in _stateCompList)
        {
            Destroy(stateComp);
        }
        _stateCompList.Clear();
    }
}
