/*
 * Alternates turns between the user side and the enemy side. Each side keeps its own list of
 * living units and cycles through it from that side's last controlled unit. DecideControlUnit
 * flips sides on every call and picks the next unit from the opposite side. A phase ends on an
 * enemy turn once both sides have reached their list's last index since the previous
 * OnPhaseChange.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

[Serializable]
public class UnitTurnController_New : UnitTurnController
{
	private List<Unit> _userAliveUnitList_TurnOrder;
	private List<Unit> _enemyAliveUnitList_TurnOrder;

	private bool _is_enemy_Turn;

	private Unit _userLastConUnit;
	private Unit _enemyLastConUnit;
	private bool _isLastTurnOfPhase;
	private bool _isLastUnitOfPhase_unit;
	private bool _isLastUnitOfPhase_enemy;

	public override void Init()
	{
		base.Init();
		_userAliveUnitList_TurnOrder = new List<Unit>();
		_enemyAliveUnitList_TurnOrder = new List<Unit>();

		_is_enemy_Turn = false;
		_isLastTurnOfPhase = false;
		_isLastUnitOfPhase_unit = false;
		_isLastUnitOfPhase_enemy = false;
	}

	/// <summary>
	/// Each pass adds at most one living unit per side, skipping dead ones. Because the lists are
	/// separate, each ends up holding its side's living units in original order, e.g. users [A,
	/// dead B, C] become [A, C].
	/// </summary>
	public override void SetUnitListInTurnOrder()
	{

		_userAliveUnitList_TurnOrder.Clear();
		_enemyAliveUnitList_TurnOrder.Clear();
		Unit unit = null;
		int iUserIndex = 0;
		int iEnemyIndex = 0;
		List<Unit> userUnits = GameManager.Instance._userUnits;
		List<Unit> enemyUnits = GameManager.Instance._enemyUnits;
		do
		{
			if (iUserIndex < userUnits.Count)
			{
				while (iUserIndex < userUnits.Count)
				{
					unit = userUnits[iUserIndex];
					if (unit._stageMgr.state != UnitStateId.DEAD)
					{
						_userAliveUnitList_TurnOrder.Add(unit);
						iUserIndex++;
						break;
					}
					iUserIndex++;
				}
			}
			if (iEnemyIndex < enemyUnits.Count)
			{
				while (iEnemyIndex < enemyUnits.Count)
				{
					unit = enemyUnits[iEnemyIndex];
					if (unit._stageMgr.state != UnitStateId.DEAD)
					{
						_enemyAliveUnitList_TurnOrder.Add(unit);
						iEnemyIndex++;
						break;
					}
					iEnemyIndex++;
				}
			}
		} while (iUserIndex < userUnits.Count || iEnemyIndex < enemyUnits.Count);
	}

	/// <summary>
	/// If the last controlled user unit is no longer in the alive list, this scans _userUnits for
	/// the first other living unit with a higher _unitIndex, falling back to the last living one
	/// scanned. It returns that unit's alive-list index. Otherwise it takes the index after the
	/// last unit and wraps: with 3 units and the last at index 2, 3 wraps to 0. With no previous
	/// unit, FindIndex gives -1, so the first unit is chosen.
	/// </summary>
	int DecideUnit_user(out Unit returnedUnit)
	{
		Unit unitToReturn = null;
		int idx = -1;

		if (_userLastConUnit != null && !_userAliveUnitList_TurnOrder.Contains(_userLastConUnit))
		{
			List<Unit> tempUnitList = GameManager.Instance._userUnits;
			Unit tempUnitToFind = null;
			foreach (Unit tempUnit in tempUnitList)
			{
				if (tempUnit.Equals(_userLastConUnit)) continue;
				if (tempUnit._stageMgr.state == UnitStateId.DEAD) continue;

				tempUnitToFind = tempUnit;
				if (tempUnit._unitIndex > _userLastConUnit._unitIndex) break;
			}
			unitToReturn = tempUnitToFind;
			idx = _userAliveUnitList_TurnOrder.FindIndex(delegate(Unit temp) { return temp.Equals(unitToReturn); });
		}
		else
		{
			idx = _userAliveUnitList_TurnOrder.FindIndex(delegate (Unit temp) { return temp.Equals(_userLastConUnit); });

			idx++;
			if (idx < _userAliveUnitList_TurnOrder.Count)
			{
				unitToReturn = _userAliveUnitList_TurnOrder[idx];
			}
			else
			{
				idx = 0;
				unitToReturn = _userAliveUnitList_TurnOrder[idx];
			}
		}

		returnedUnit = unitToReturn;
		return idx;
	}

	/// <summary>
	/// Same selection rules as DecideUnit_user, applied to _enemyLastConUnit and _enemyUnits.
	/// </summary>
	int DecideUnit_enemy(out Unit returnedUnit)
	{
		Unit unitToReturn = null;
		int idx = -1;

		if (_enemyLastConUnit != null && !_enemyAliveUnitList_TurnOrder.Contains(_enemyLastConUnit))
		{
			List<Unit> tempUnitList = GameManager.Instance._enemyUnits;
			Unit tempUnitToFind = null;
			foreach (Unit tempUnit in tempUnitList)
			{
				if (tempUnit.Equals(_enemyLastConUnit)) continue;
				if (tempUnit._stageMgr.state == UnitStateId.DEAD) continue;

				tempUnitToFind = tempUnit;
				if (tempUnit._unitIndex > _enemyLastConUnit._unitIndex) break;
			}
			unitToReturn = tempUnitToFind;
			idx = _enemyAliveUnitList_TurnOrder.FindIndex(delegate (Unit temp) { return temp.Equals(unitToReturn); });
		}
		else
		{
			idx = _enemyAliveUnitList_TurnOrder.FindIndex(delegate (Unit temp) { return temp.Equals(_enemyLastConUnit); });

			idx++;
			if (idx < _enemyAliveUnitList_TurnOrder.Count)
			{
				unitToReturn = _enemyAliveUnitList_TurnOrder[idx];
			}
			else
			{
				idx = 0;
				unitToReturn = _enemyAliveUnitList_TurnOrder[idx];
			}
		}

		returnedUnit = unitToReturn;
		return idx;
	}

	/// <summary>
	/// The first call after Init picks a user unit. The last-index flags stay set until
	/// OnPhaseChange. Example with 2 users and 3 enemies: the user flag is set on call 3 (the
	/// user's second turn), and the enemy flag on call 6. So call 6 marks the last turn of the
	/// phase. The next unit does not update the last-controlled fields, so it is chosen again when
	/// that side's turn comes.
	/// </summary>
	public override IEnumerator DecideControlUnit()
	{
		NSDebug.Log("DecideControlUnit", LogCat.BATTLE_AI_TEST);

		if (_controlledUnit != null)
		{
			_controlledUnit.OnTurnExit();
		}
		
		_isLastTurnOfPhase = false;
		if (!_is_enemy_Turn)
		{
			int idx = DecideUnit_user(out _controlledUnit);
			if (idx == _userAliveUnitList_TurnOrder.Count - 1) _isLastUnitOfPhase_unit = true;

			_userLastConUnit = _controlledUnit;
			DecideUnit_enemy(out _nextUnit);
		}
		else
		{
			int idx = DecideUnit_enemy(out _controlledUnit);
			if (idx == _enemyAliveUnitList_TurnOrder.Count - 1) _isLastUnitOfPhase_enemy = true;

			_enemyLastConUnit = _controlledUnit;
			DecideUnit_user(out _nextUnit);
		}

		if (_is_enemy_Turn)
		{
			_isLastTurnOfPhase = (_isLastUnitOfPhase_unit && _isLastUnitOfPhase_enemy);
		}
		_is_enemy_Turn = !_is_enemy_Turn;

		// The GameManager hook runs, then one frame passes, before the chosen unit's OnTurnEnter.
		GameManager.Instance.OnTurnEnterBeforeUnit(true);	// for PvP
		yield return null;
		
		_controlledUnit.OnTurnEnter();
	}

	public override bool IsLastTurnOfPhase()
	{
		return _isLastTurnOfPhase;
	}

	public override void OnPhaseChange()
	{
		_isLastUnitOfPhase_unit = false;
		_isLastUnitOfPhase_enemy = false;
	}

	/// <summary>
	/// Reconnection leaves all ordering state as it is.
	/// </summary>
	public override void Reset_By_PvPReconnect()
	{
		
	}
}
