/*
 * Handles a long press on the battle field. BattleInput_Base stores the input manager passed to
 * Init. While the button is held off UI, ProcessMouseButton counts time and, after one second,
 * raycasts units and tiles. It then opens the info panel once, for the unit or, if no unit was
 * hit, for the tile. ProcessMouseButtonUp clears that state and closes the panel.
 */
using UnityEngine;

public class BattleInput_Base : MonoBehaviour
{
    protected BattleInputManager _inputMgr;

    public virtual void Init(BattleInputManager inputMgr)
    {
        _inputMgr = inputMgr;
    }
}

public class BattleInput_LongTouch : BattleInput_Base
{
    private float _clickTime;
    private bool _onClickTile = false;
    private bool _onClickUnit = false;
    private bool _bshowinfoPanel = false;
    private Tile _tile = null;
    private Unit _unit = null;

    public void ProcessMouseButtonUp()
    {
        if (Input.GetMouseButtonUp(0))
        {
            // Any release restarts the one-second count, so the press must be held without
            // lifting.
            _clickTime = 0;
            if (_onClickTile || _onClickUnit)
            {
                _onClickTile = false;
                _onClickUnit = false;
                _bshowinfoPanel = false;
                _tile = null;
                _unit = null;
                BattleUI.Instance.ShowInfoPanel(false, null);
            }
        }
    }

    public void ProcessMouseButton()
    {
        if (Input.GetMouseButton(0) && !_inputMgr._ui_hit)
        {
            if (_clickTime < 1)
            {
                _clickTime += Time.deltaTime;
            }
            if (_clickTime >= 1)
            {
                bool touchMoving = false;

                if (!touchMoving)
                {
                    Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

                    // Layer mask bits for the Player and BattleTile layers, so the ray ignores
                    // every other layer.
                    LayerMask mask = (1 << LayerMask.NameToLayer("Player")) | (1 << LayerMask.NameToLayer("BattleTile"));
                    RaycastHit[] hitInfos = Physics.RaycastAll(ray, Mathf.Infinity, mask);

                    foreach (RaycastHit hitInfo in hitInfos)
                    {
                        // Unit and tile keep the first value found, even across later frames of
                        // the same hold. RaycastAll returns hits in no set order, so "first" means
                        // first in the array, not nearest.
                        if (_unit == null)
                        {
                            _unit = hitInfo.collider.GetComponent<Unit>();
                        }
                        if (_tile == null)
                        {
                            _tile = hitInfo.collider.GetComponent<Tile>();
                        }
                        if (_unit != null)
                        {
                             _onClickUnit = true;
                        }
                        else
                        {
                            if (_tile != null && _unit == null)
                            {
                                _onClickTile = true;
                            }
                        }
                    }
                    ShowInfopanel();
                }
            }
        }
    }
    private void ShowInfopanel()
    {
        // _bshowinfoPanel keeps the panel from reopening on every frame of the hold, and a unit
        // hit takes priority over a tile hit.
        if (_onClickUnit && !_bshowinfoPanel)
        {
            _bshowinfoPanel = true;
            BattleUI.Instance.ShowInfoPanel(true, _unit);
        }
        if (!_onClickUnit && _onClickTile && !_bshowinfoPanel)
        {
            _bshowinfoPanel = true;
            BattleUI.Instance.ShowInfoPanel(true, _tile);
        }
    }
}
