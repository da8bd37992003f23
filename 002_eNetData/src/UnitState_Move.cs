/*
 * Moves a unit to a destination tile and, once the controller reports the move ended, picks the
 * next state from what lies within reach. OnEnter prepares the controlled unit's origin position
 * and tile highlights. It then passes the destination to _unit._controller.StartMove with
 * MoveEndCb as the callback. OnExit passes the finished flag to the state manager, then either
 * re-arms the move UI or fires a script event.
 */
using UnityEngine;

public class UnitState_Move : UnitState
{
    UnitActionArgs_Move.MoveType _eMoveType;
    bool _moveFinished = true;

    public UnitState_Move()
    {
    }

    public override void OnEnter(UnitStateArgs args = null)
    {
        base.OnEnter(args);

        var a = args as UnitStateArgs_Move;
        _moveFinished = a._moveFinished;
        _eMoveType = a._eMoveType;

        Unit controlledUnit = TurnManager.Instance.GetControlledUnit();

        // A completed plain move clears the stored origin. A partial move or a move attack records
        // the current grid position as the new origin instead.
        if (_moveFinished == true && _eMoveType != UnitActionArgs_Move.MoveType.Move_Attack)
        {
            controlledUnit.ResetOriginGridPosion();
            GameManager.Instance.removeTileHighlights();
        }
        else
        {
            // 기준 위치 초기화
            if(_eMoveType == UnitActionArgs_Move.MoveType.Move_Attack)
            {
                GameManager.Instance.removeTileHighlights();
            }

            controlledUnit.SetOriginGridPosition(controlledUnit.gridPosition);
        }

        _unit._controller.StartMove(a._destTile, MoveEndCb, a._eMoveType);
    }

    private void MoveEndCb()
    {
        BuffTowerObject buffTowerObject = null;
        MapItem targetMapItem = null;
        // The order of these checks sets priority: a buff tower in range beats an item in range,
        // which beats an item lying on the unit's own tile.
        if(MapObjectManager.Instance.InRangeOfBuffTower(_unit, out buffTowerObject))
        {
            _stageMgr.ChangeState(UnitStateId.ITEM_ACQUISITION, new UnitStateArgs_ItemAcquisition(null, true, buffTowerObject));
        }
        else if (MapItemManager.Inst.InRangeOfMapItem(_unit, _unit.gridPosition, out targetMapItem))
        {
            _stageMgr.ChangeState(UnitStateId.ITEM_ACQUISITION, new UnitStateArgs_ItemAcquisition(targetMapItem));
        }
        else if (MapItemManager.Inst.IsMapItemOnTile(_unit.gridPosition, out targetMapItem))
        {
            _stageMgr.ChangeState(UnitStateId.ITEM_ACQUISITION, new UnitStateArgs_ItemAcquisition(targetMapItem));
        }
        else
        {
            _stageMgr.ChangeState(UnitStateId.IDLE);
        }
    }

    public override void OnExit()
    {
        GameManager.Instance.CheckIf_WeakTargetExists(false);
        _unit._controller._actionUndoMgr.StopRecording("MOVE");

        _stageMgr._moveFinished = _moveFinished;

        // An unfinished move means the unit may still move, so the control UI is put back into its
        // move-ready mode.
        if (!_moveFinished)
        {
            ControlUI controlUI = BattleUI.Instance.GetUI(BattleUI_ID.CONTROL_UI) as ControlUI;
            controlUI.ReadyToMove();
        }
        else
        {
            // Process Battle Scene Script EVENT
            if(SinglePlayScriptManager.Inst != null)
                SinglePlayScriptManager.Inst.RunScript(false, "OnUnitMoveExit");
        }

        base.OnExit();
    }
}

// 스테이트 진입 인자
public class UnitStateArgs_Move : UnitStateArgs
{
    public Tile _destTile;
    public UnitActionArgs_Move.MoveType _eMoveType;
    public bool _moveFinished = true;

    public UnitStateArgs_Move(Tile destTile, bool moveFinished = true, UnitActionArgs_Move.MoveType eMoveType = UnitActionArgs_Move.MoveType.Move)
    {
        _destTile = destTile;
        _moveFinished = moveFinished;
        _eMoveType = eMoveType;
    }
}
