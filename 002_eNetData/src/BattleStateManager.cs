/*
 * Runs the battle's state machine as one component per state on this object. Awake builds the
 * components in id order, all disabled, and enters the first state, which is chosen by battle
 * mode. ChangeState then exits the current component and enters the new one, so each component's
 * list index must equal its id value.
 */
using System.Collections.Generic;
using UnityEngine;

public class BattleStateManager : MonoBehaviour
{
    [HideInInspector]
    public static BattleStateManager _instance;

    List<BattleState> _stateCompList;

    [SerializeField]
    private BattleStateId _state;

    /////////////////////////////////////////////////////
    // property : begine
    /////////////////////////////////////////////////////    
    public static BattleStateManager Instance
    {
        get
        {
            if (null == _instance)
            {
                _instance = BattleFacade.Inst._BattleStateManager;
                if (null == _instance)
                    NSDebug.DebugLog("Fail to get BattleStateManager Instance");
            }
            return _instance;
        }
    }

    public BattleStateId state { get { return _state; } private set { _state = value; } }
    /////////////////////////////////////////////////////
    // property : end
    /////////////////////////////////////////////////////

    void Awake()
    {
        Init();
    }

    public void Init()
    {
        _state = BattleStateId.INVALID;
        CreateStateComponents();

        scBattle battleScene = null;
        battleScene = ns.Single<SceneManager>.Instance.CurrScene as scBattle;
        // Babel single play opens with the leader intro, and every other mode starts directly in
        // play.
        if (battleScene._battleSceneInfo._battleMode != BattleMode.SINGLE_PLAY_BABEL)
            ChangeState(BattleStateId.PLAY);
        else
            ChangeState(BattleStateId.LEADER_INTRO);
    }

    private void CreateStateComponents()
    {
        BattleState component = null;

        _stateCompList = new List<BattleState>();
        // Builds ids 0 through 7 in order so that _stateCompList[i] is the component for
        // (BattleStateId)i; each stays disabled until it is entered.
        for (int i = 0; i < 8; ++i)
        {
            switch ((BattleStateId)i)
            {
                case BattleStateId.LEADER_INTRO:
                    component = gameObject.AddComponent<BattleState_LeaderIntro>();
                    break;
                case BattleStateId.PLAY:
                    component = gameObject.AddComponent<BattleState_Play>();
                    break;
                case BattleStateId.END:
                    component = gameObject.AddComponent<BattleState_End>();
                    break;
                case BattleStateId.FRIEND_SPAWN:
                    component = gameObject.AddComponent<BattleState_FriendSpawn>();
                    break;
                case BattleStateId.COLOSSEUM_SPAWN:
                    component = gameObject.AddComponent<BattleState_ColosseumSpawn>();
                    break;
                case BattleStateId.DIALOGUE_EVENT:
                    component = gameObject.AddComponent<BattleState_DialogueEvent>();
                    break;
            }
            _stateCompList.Add(component);
            component.enabled = false;
            component.Init(this, (BattleStateId)i);
        }
    }

    public void ChangeState(BattleStateId stateId, BattleStateArgs args = null)
    {
        // The new id is stored before OnExit and OnEnter run, so code inside them already sees the
        // new state. A negative previous id skips the exit call.
        BattleStateId prevState = _state;
        _state = stateId;

        BattleState plugin = null;

        if ((int)prevState >= 0)
        {
            plugin = _stateCompList[(int)prevState];
            plugin.OnExit();
        }

        plugin = _stateCompList[(int)_state];
        plugin.OnEnter(args);
    }

    public bool IsPlayState()
    {
        // The spawn states count as play, so play checks stay true while friend or colosseum units
        // spawn.
        if (_state == BattleStateId.PLAY ||
            _state == BattleStateId.FRIEND_SPAWN ||
            _state == BattleStateId.COLOSSEUM_SPAWN)
            return true;

        return false;
    }

    public BattleState GetStateComp(BattleStateId stateId)
    {
        // Indexes the list directly by id, which relies on the order built in
        // CreateStateComponents.
        return _stateCompList[(int)stateId];
    }
}
