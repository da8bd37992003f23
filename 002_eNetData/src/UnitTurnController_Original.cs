/*
 * Keeps one list that alternates user and enemy units, living at build time. DecideControlUnit
 * walks _turnIndex cyclically, skipping units that have died since. It reports a phase end when
 * the controlled unit is the last living unit in list order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

[Serializable]
public class UnitTurnController_Original : UnitTurnController
{
	public int _turnIndex;

	[SerializeField]
	private List<Unit> _aliveUnitList;
	bool _isControlledUnit_Is_LastAliveUnit;

	public override void Init()
	{
		base.Init();
		_turnIndex = 0;
		_aliveUnitList = new List<Unit>();
		_isControlledUnit_Is_LastAliveUnit = false;
	}

	/// <summary>
	/// Takes user i then enemy i on each pass, skipping dead units. Users [U0, U1, U2] and enemies
	/// [E0] give U0, E0, U1, U2.
	/// </summary>
	public override void SetUnitListInTurnOrder()
	{
		_unitListInTurnOrder.Clear();

		Unit unit = null;
		int iUserIndex = 0, iEnemyIndex = 0;
		do
		{
			if (iUserIndex < GameManager.Instance._userUnits.Count)
			{
				unit = GameManager.Instance._userUnits[iUserIndex];
				if(unit._stageMgr.state != UnitStateId.DEAD)
				{
					_unitListInTurnOrder.Add(unit);
				}
				iUserIndex++;
			}

			if (iEnemyIndex < GameManager.Instance._enemyUnits.Count)
			{
				unit = GameManager.Instance._enemyUnits[iEnemyIndex];
				if (unit._stageMgr.state != UnitStateId.DEAD)
				{
					_unitListInTurnOrder.Add(unit);
				}
				iEnemyIndex++;
			}

		} while (iUserIndex < GameManager.Instance._userUnits.Count || iEnemyIndex < GameManager.Instance._enemyUnits.Count);
	}

	/// <summary>
	/// Each unit skipped costs one frame. Afterwards _turnIndex points one past the chosen unit.
	/// The next-unit search starts from a copy of it, so looking ahead does not advance the turn.
	/// </summary>
	public override IEnumerator DecideControlUnit()
	{
		NSDebug.Log("DecideControlUnit", LogCat.BATTLE_AI_TEST);

		if (_controlledUnit != null)
		{
			_controlledUnit.OnTurnExit();
			_isControlledUnit_Is_LastAliveUnit = false;
		}

		// 다음 턴 유닛 선정을 위한 루틴
		do
		{
			_controlledUnit = _unitListInTurnOrder[_turnIndex];

			_turnIndex++;

			if (_turnIndex >= _unitListInTurnOrder.Count)
			{
				_turnIndex = 0;
			}

			yield return null;

		} while (_controlledUnit._stageMgr.state == UnitStateId.DEAD);

		// NextTurnUnit을 구하기 위한 루틴
		int tempIndex = _turnIndex;
		do
		{
			_nextUnit = _unitListInTurnOrder[tempIndex];

			tempIndex++;
			if (tempIndex >= _unitListInTurnOrder.Count)
			{
				tempIndex = 0;
			}
			yield return null;

		} while (_nextUnit._stageMgr.state == UnitStateId.DEAD);

		GameManager.Instance.OnTurnEnterBeforeUnit(true);	// for PvP
		yield return null;

		// LAST ALIVE UNIT CHECK
		_aliveUnitList.Clear();
		foreach(Unit unit in _unitListInTurnOrder)
		{
			if (unit._stageMgr.state != UnitStateId.DEAD)
			{
				_aliveUnitList.Add(unit);
			}
		}
		// In the example order U0, E0, U1, U2 with U2 dead, the phase ends on U1's turn.
		int count = _aliveUnitList.Count;
		Unit lastAliveUnit = _aliveUnitList[count - 1];
		_isControlledUnit_Is_LastAliveUnit = _controlledUnit.Equals(lastAliveUnit) ? true : false;


		_controlledUnit.OnTurnEnter();
		
	}

	public override bool IsLastTurnOfPhase()
	{
		return _isControlledUnit_Is_LastAliveUnit;
	}
}
