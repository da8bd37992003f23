/*
 * Keeps a per-unit list of undoable steps and an index pointing at the newest one. StartRecording
 * appends an entry and moves the index to it. A matching StopRecording marks that entry complete,
 * and only a completed entry can be reverted. RevertAction undoes only the newest entry. For MOVE
 * it restores the grid and world position and returns the control UI to moving. For
 * SKILL_BTN_CLICKED it returns the UI to attacking or moving, depending on whether the move
 * already finished. The reverted entry is then removed.
 */
using UnityEngine;
using System.Collections.Generic;

public class UnitActionUndoInfo
{
	public bool _isRecordCompleted;
	public string _undoDefine;
	
	public Vector2 _gridPosition;
	public Vector3 _position;
	
	public UnitActionUndoInfo(string undoDefine, params object[] paramList)
	{
		this._undoDefine = undoDefine;
		_isRecordCompleted = false;
		
		// MOVE expects paramList[0] to be a Vector2 grid position and paramList[1] a Vector3 world
		// position; any other type fails the unboxing cast.
		if (undoDefine == "MOVE")
		{
			this._gridPosition = (Vector2)paramList[0];
			this._position = (Vector3)paramList[1];
		}
		else if (undoDefine == "SKILL_BTN_CLICKED")
		{
		}
	}
}

public class UnitActionUndoManager
{
	private Unit _unit;
	private UnitController _controller;
	
	// Undo
	private List<UnitActionUndoInfo> _actionUndoInfos;
	private int _currentUndoIndex;

	
	public UnitActionUndoManager(Unit unit, UnitController controller)
	{
		this._unit = unit;
		this._controller = controller;
		
		_actionUndoInfos = new List<UnitActionUndoInfo>();
		_currentUndoIndex = -1;
	}
	
	public void ResetUndoInfo()
	{
		_actionUndoInfos.Clear();
		_currentUndoIndex = -1;
	}
	
	public bool ContainRecord(string undoDefine)
	{
		foreach (UnitActionUndoInfo undoInfo in _actionUndoInfos)
			if (undoInfo._undoDefine == undoDefine)
				return true;
		
		return false;
	}
	
	public void StartRecording(string undoDefine, params object[] paramList)
	{
		_actionUndoInfos.Add(new UnitActionUndoInfo(undoDefine, paramList));
		_currentUndoIndex = _actionUndoInfos.Count - 1;
	}
	
	public void StopRecording(string undoDefine)
	{
		// Only the newest entry can be completed, and its name must match the one given here.
		NSDebug.Assert(_currentUndoIndex >= 0 && _currentUndoIndex < _actionUndoInfos.Count, "_currentUndoIndex >= 0 && _currentUndoIndex < _actionUndoInfos.Count");
		UnitActionUndoInfo undoInfo = _actionUndoInfos[_currentUndoIndex];
		NSDebug.Assert(undoInfo._undoDefine == undoDefine, "undoInfo._undoDefine == undoDefine");
		undoInfo._isRecordCompleted = true;
	}
	
	public void RevertAction()
	{
		if ( _currentUndoIndex < 0 || _currentUndoIndex >= _actionUndoInfos.Count)
			return;
		
		UnitActionUndoInfo undoInfo = _actionUndoInfos[_currentUndoIndex];

		// An incomplete newest entry blocks the revert, and older completed entries are not
		// reached.
		if (undoInfo != null && undoInfo._isRecordCompleted)
		{
			if (undoInfo._undoDefine == "MOVE")
			{
				_unit.gridPosition = undoInfo._gridPosition;
				_controller.UpdateUnitPos(undoInfo._position);
				
				ControlUI controlUI = BattleUI.Instance.GetUI(BattleUI_ID.CONTROL_UI) as ControlUI;
				controlUI.ReadyToMove();
				// Clearing this flag lets the unit move again after the undo.
				_unit._stageMgr._moveFinished = false;
			}
			else if (undoInfo._undoDefine == "SKILL_BTN_CLICKED")
			{
				ControlUI controlUI = BattleUI.Instance.GetUI(BattleUI_ID.CONTROL_UI) as ControlUI;
				if (_unit._stageMgr._moveFinished)
					controlUI.ReadyToAttack();
				else
					controlUI.ReadyToMove();
			}

			_actionUndoInfos.Remove(undoInfo);
			// With three entries, reverting the third leaves Count 2 and index 1, so the next
			// revert undoes the second; an empty list gives -1.
			_currentUndoIndex = _actionUndoInfos.Count-1;
		}
	}
}
