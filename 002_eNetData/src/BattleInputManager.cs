/*
 * Decides each frame whether a touch reaches the battle field. UpdateInput runs a fixed chain of
 * early exits: network check, turn change, blocked battle states, pinch, PvP turn ownership, UI
 * hits, camera scrolling, and a unit that is AI-driven or barred from acting. Only then does it
 * pass the release to the skill-radius handler and finally to the tile handler. The _ui_hit flags
 * it sets are shared with those handlers, and Init must run first so that they hold this manager.
 */
using UnityEngine;

public class BattleInputManager : MonoBehaviour
{
    [HideInInspector]
    public static BattleInputManager _instance;
    public BattleInput_TileTouch _tileTouch;
    public BattleInput_SkillRadiusTouch _skillRadiusTouch;
    public BattleInput_Pinch _pinch;
    public bool _ui_hit_up;
    public bool _ui_hit_down;
    public bool _ui_hit;
    [HideInInspector]
    public bool _popUp_closing;
    [HideInInspector]
    public bool _checkingPvpNetwork;

    public static BattleInputManager Inst
    {
        get
        {
            if (null == _instance)
            {
                _instance = BattleFacade.Inst._BattleInputManager;
                if (null == _instance) NSDebug.DebugLog("Fail to get BattleInputManager Instance");
            }
            return _instance;
        }
    }


    public void Init()
    {
        _tileTouch.Init(this);
        _skillRadiusTouch.Init(this);
    }

    /// <summary>
    /// Casts from the UI camera at the pointer with no layer mask. A hit counts as UI unless its
    /// collider carries a FlickSensor, and hitting nothing returns false.
    /// </summary>
    private bool Check_UI_Raycast()
    {
        Ray ray = UICamera.mainCamera.ScreenPointToRay(Input.mousePosition);

        RaycastHit hit;
        if (Physics.Raycast(ray, out hit))
        {
            FlickSensor sensor = hit.collider.GetComponent<FlickSensor>();

            if (sensor == null)
            {
                return true;
            }
        }
        return false;
    }

    private void Check_UI_Touch()
    {
        // All three flags are cleared on each call and set only on the frame the matching button
        // event happens. When UpdateInput returns before reaching this call, they keep their last
        // values.
        _ui_hit_up = false;
        _ui_hit_down = false;
        _ui_hit = false;

        if (Input.GetMouseButtonDown(0))
        {
            _ui_hit_down = Check_UI_Raycast();

            if (_ui_hit_down)
            {
                NSDebug.Log("ui touch down", LogCat.BATTLE_INPUT_TEST);
            }
        }

        if (Input.GetMouseButton(0))
        {
            _ui_hit = Check_UI_Raycast();
        }

        if (Input.GetMouseButtonUp(0))
        {
            _ui_hit_up = Check_UI_Raycast();

            if (_ui_hit_up)
            {
                NSDebug.Log("ui touch up", LogCat.BATTLE_INPUT_TEST);

                // 猛烈に UI タッチしたらカメラ戻し、をやめるために。
                GameManager.Instance._battleCamCtrl.On_UI_TouchUp();
            }
        }
    }

    public void UpdateInput()
    {
        if (_checkingPvpNetwork)
        {
            return;
        }

        if (TurnManager.Instance._isDoingTurnChange)
        {
            return;
        }

        if (BattleStateManager.Instance.state == BattleStateId.NONE ||
            BattleStateManager.Instance.state == BattleStateId.DIALOGUE_EVENT ||
            BattleStateManager.Instance.state == BattleStateId.SKILL_CASTING ||
            BattleStateManager.Instance.state == BattleStateId.TURN_SKIPPING_ON_P2P ||
            BattleStateManager.Instance.state == BattleStateId.END)
        {
            return;
        }

        // While a two-finger pinch is active it consumes the frame, so no tap or UI check runs.
        if (_pinch.ProcessPinch())
        {
            return;
        }

        if (GameManager.Instance._isRealTimePvP)
        {
            if (GameManager.Instance.IsMyControlInP2P() == false)
            {
                return;
            }
        }

        Check_UI_Touch();

        if (Is_Doing_UI_Input())
        {
            return;
        }

        if (IsCamScrolling())
        {
            return;
        }

        // Input is dropped when the unit whose turn it is runs under an AIUnitController or is
        // barred from acting.
        Unit currentControlledUnit = TurnManager.Instance.GetControlledUnit();

        if (currentControlledUnit._controller is AIUnitController ||
            currentControlledUnit.IsActionProhibited())
        {
            return;
        }

        if (_skillRadiusTouch.ProcessMouseButtonUp())
        {
            return;
        }

        if (GameManager.Instance._skillRadius.gameObject.activeSelf)
        {
            return;   // projector による範囲表示中はタッチイベント拾っては駄目
        }

        _tileTouch.ProcessMouseButtonUp();
    }

    bool IsCamScrolling()
    {
        BattleCameraController battleCam = GameManager.Instance._battleCamCtrl;

        // Counts as scrolling only when the camera is in its SCROLL state and that state's own
        // sub-state is also SCROLL.
        if (battleCam.state == BattleCamStateId.SCROLL)
        {
            BattleCamState_Scroll scrollCam = battleCam.GetStateComp(BattleCamStateId.SCROLL) as BattleCamState_Scroll;
            
            return (scrollCam.state == BattleCamState_Scroll.SCROLL) ? true : false;
        }

        return false;
    }

    public bool Is_Doing_UI_Input()
    {
        // UI input is in progress if a popup is closing, any of this frame's UI hit flags is set,
        // or the friend summon panel is visible.
        FriendSummonPanel panel = BattleUI.Instance.GetUI(BattleUI_ID.FRIEND_SUMMON_PANEL) as FriendSummonPanel;

        return _popUp_closing || _ui_hit || _ui_hit_down || _ui_hit_up || panel.gameObject.activeSelf;
    }
}
