/*
 * Base turn-order strategy whose virtual methods do nothing, and whose IsLastTurnOfPhase reports
 * no phase end. TurnManager holds one subclass instance, chosen by battle mode, and drives it
 * through Init, SetUnitListInTurnOrder, DecideControlUnit and IsLastTurnOfPhase.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class UnitTurnController
{
	protected Unit _controlledUnit;
	public Unit SelectUnit;
	public int AllyTurnCheckCount;
	public int _arrayEnemyCount;
	public int _arrayCount;
	public bool _enemyTurn;
	public Unit controlledUnit
	{
		get
		{
			return _controlledUnit;
		}
	}

	protected Unit _nextUnit;
	public Unit nextUnit
	{
		get
		{
			return _nextUnit;
		}
	}
	[SerializeField]
	protected List<Unit> _unitListInTurnOrder;

	public virtual void Init()
	{
		_unitListInTurnOrder = new List<Unit>();
	}

	public virtual void SetUnitListInTurnOrder() { }

	/// <summary>
	/// The default waits one frame and leaves the controlled and next units unchanged.
	/// </summary>
	public virtual IEnumerator DecideControlUnit()
	{
		yield return null;
	}

	public virtual bool IsLastTurnOfPhase()
	{
		return false;
	}

	public virtual void OnPhaseChange() { }
	public virtual void Reset_By_PvPReconnect() { }

	public virtual void IsUnitAlreadyTurnActionInit(Unit turnEndedUnit) { }

	public virtual void TurnChange(Unit turnEndedUnit) { }
}
