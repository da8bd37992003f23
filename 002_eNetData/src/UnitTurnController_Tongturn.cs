/*
 * Drives a team-phase turn order: all living allies act in a phase, then enemies act one after
 * another in list order, and the phase flips back. SetUnitListInTurnOrder copies the living units
 * of each faction into separate ordered lists, and DecideControlUnit, a coroutine, uses these
 * lists, the _enemyTurn flag, _turnIndex and each unit's acted flag to pick the next unit, ending
 * the phase when its last unit is reached. When an enemy turn ends, every ally's acted flag and
 * shader are reset for the next ally phase.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class UnitTurnController_Tongturn : UnitTurnController
{
    /// <summary>
    /// During the enemy phase this indexes _enemyUnitListInTurnOrder instead, and it is reset to 0
    /// at each phase change.
    /// </summary>
    public int _turnIndex; // _unitListInTurnOrder 배열의 인덱스
    public int _allyturnIndex;

    [SerializeField] //inspectr에서 확인하려고
    List<Unit> _aliveUnitList;

    List<Unit> _enemyaliveUnitList;
    List<Unit> _enemyUnitListInTurnOrder;

    /// <summary>
    /// Set when the chosen unit is the last living enemy; IsLastTurnOfPhase reports it.
    /// </summary>
    bool _isControlledUnit_Is_LastAliveUnit;

    /// <summary>
    /// Counts consecutive skipped allies only for the debug log and is reset when an ally is
    /// picked.
    /// </summary>
    int count_i;

    /// <summary>
    /// Starts with the ally phase, no selected unit and AllyTurnCheckCount at 1.
    /// </summary>
    public override void Init()
    {
        base.Init();

        _turnIndex = 0;
        _arrayCount = 0;
        _arrayEnemyCount = 0;
        _allyturnIndex = 0;
        SelectUnit = null;

        AllyTurnCheckCount = 1;
        _aliveUnitList = new List<Unit>();
        _enemyaliveUnitList = new List<Unit>();
        _enemyUnitListInTurnOrder = new List<Unit>();

        _isControlledUnit_Is_LastAliveUnit = false;

        _enemyTurn = false;
    }

    /// <summary>
    /// Only an enemy's turn end clears the acted flag and shader of every user unit.
    /// </summary>
    public override void IsUnitAlreadyTurnActionInit(Unit turnEndedUnit)
    {
        if (turnEndedUnit.GetIsEnemy())
        {
            foreach (Unit unit in GameManager.Instance._userUnits)
            {
                unit.isUnitAlreadyTurnAction = false;
                unit.GetComponent<UnitShader>().SetDefaultValue();
            }
        }
    }

    /// <summary>
    /// The phase flips only for a unit that has already acted.
    /// </summary>
    public override void TurnChange(Unit turnEndedUnit)
    {
        if(turnEndedUnit.isUnitAlreadyTurnAction == true)
        {
            _enemyTurn = !_enemyTurn;
        }
    }

    /// <summary>
    /// Both lists keep their faction list order and leave out dead units; the do-while walks both
    /// faction lists together until both are used up.
    /// </summary>
    public override void SetUnitListInTurnOrder()
    {
        _unitListInTurnOrder.Clear();
        _enemyUnitListInTurnOrder.Clear();

        Unit unit = null;

        int ally_i = 0;
        int enemy_i = 0;

        do
        {
            if (ally_i < GameManager.Instance._userUnits.Count)
            {
                unit = GameManager.Instance._userUnits[ally_i];

                if (unit._stageMgr.state != UnitStateId.DEAD)
                {
                    _unitListInTurnOrder.Add(unit);
                }
                ally_i++;
            }

            if(enemy_i < GameManager.Instance._enemyUnits.Count)
            {
                unit = GameManager.Instance._enemyUnits[enemy_i];

                if (unit._stageMgr.state != UnitStateId.DEAD)
                {
                    _enemyUnitListInTurnOrder.Add(unit);
                }
                enemy_i++;
            }
            

        } while (ally_i < GameManager.Instance._userUnits.Count || enemy_i < GameManager.Instance._enemyUnits.Count);
    }

    /// <summary>
    /// Picks the next unit to act, settles phase changes, then enters that unit's turn; it yields
    /// one frame for each pass in which the chosen unit is dead.
    /// </summary>
    public override IEnumerator DecideControlUnit()
    {
        NSDebug.Log("DecideControlUnit", LogCat.BATTLE_AI_TEST);

        if (_enemyTurn == false)
        {
            // On the first ally turn there is no controlled unit yet, so the unit at _turnIndex in
            // the ally order is used.
            if (_controlledUnit == null)
            {
                _controlledUnit = _unitListInTurnOrder[_turnIndex];
            }
            else if (SelectUnit != null && SelectUnit.GetIsEnemy() == false && SelectUnit._stageMgr.state == UnitStateId.IDLE && SelectUnit.isUnitAlreadyTurnAction == false && SelectUnit != _controlledUnit)
            {
                // A player-selected ally is chosen only if it is idle, has not acted and is not
                // the current unit; otherwise the first living ally that has not acted is chosen.
                _controlledUnit = SelectUnit;
            }
            else
            {
                foreach (Unit unit in _unitListInTurnOrder)
                {
                    if (unit.isUnitAlreadyTurnAction || (unit._stageMgr.state == UnitStateId.DEAD))
                    {
                        count_i++;
                        NSDebug.DebugLog("_unitIndex : " + unit._unitIndex + ",  " + count_i + " unit.isUnitAlreadyTurnAction " + unit.isUnitAlreadyTurnAction + " unit._stageMgr.state  " + unit._stageMgr.state);
                    }
                    else
                    {
                        count_i = 0;
                        _controlledUnit = unit;
                        break;
                    }
                }
            }
        }
        else
        {
            // At the start of an enemy phase the allies' acted flags are reset.
            if(_turnIndex == 0)
            {
                foreach (Unit unit in GameManager.Instance._userUnits)
                {
                    unit.isUnitAlreadyTurnAction = false;
                    unit.GetComponent<UnitShader>().SetDefaultValue();
                }
            }

            // Skips dead enemies but never past the last index; for [dead A, B, C] and index 0 it
            // stops at 1, so B is chosen.
            for (int j = 0; j < _enemyUnitListInTurnOrder.Count; j++)
                {
                    if (_enemyUnitListInTurnOrder[_turnIndex]._stageMgr.state == UnitStateId.DEAD && _turnIndex < (_enemyUnitListInTurnOrder.Count -1))
                    {
                        _turnIndex += 1;
                    }
                }
            
            if(_enemyUnitListInTurnOrder[_turnIndex]._stageMgr.state != UnitStateId.DEAD)
            {
                _controlledUnit = _enemyUnitListInTurnOrder[_turnIndex];
            }
        }

        // The previous unit's OnTurnExit runs before the index moves on and the living lists are
        // rebuilt.
        if (_controlledUnit != null)
        {
            _controlledUnit.OnTurnExit();

            _isControlledUnit_Is_LastAliveUnit = false;
        }

        _turnIndex++;

        _aliveUnitList.Clear();
        _enemyaliveUnitList.Clear();

        foreach (Unit unit in _unitListInTurnOrder)
        {
            if (unit._stageMgr.state != UnitStateId.DEAD)
            {
                _aliveUnitList.Add(unit);
            }
        }

        foreach(Unit enemyunit in _enemyUnitListInTurnOrder)
        {
            if(enemyunit._stageMgr.state != UnitStateId.DEAD)
            {
                _enemyaliveUnitList.Add(enemyunit);
            }
        }

        int count = _aliveUnitList.Count;
        _arrayCount = count;

        int enemyCount = _enemyaliveUnitList.Count;
        _arrayEnemyCount = enemyCount;

        // The last living enemy marks the end of the enemy phase; it is compared with the chosen
        // unit below.
        Unit lastAliveEnemyUnit = _enemyaliveUnitList[enemyCount - 1];

        do
        {
            // A dead controlled unit is replaced by the first alive candidate of the current phase
            // (of the enemy phase only at its start), before the phase-end checks below see it.
            if (_controlledUnit._stageMgr.state == UnitStateId.DEAD)
            {
                if (_enemyTurn == true)
                {
                    if (_turnIndex == 0)
                    {
                        _controlledUnit = _enemyaliveUnitList[0];
                        _turnIndex = _enemyUnitListInTurnOrder.IndexOf(_controlledUnit) + 1;
                    }
                }
                else
                {
                    Unit nextAlly = _aliveUnitList.Find(u => u.isUnitAlreadyTurnAction == false);
                    if (nextAlly != null)
                    {
                        _controlledUnit = nextAlly;
                    }
                    else
                    {
                        // With no ally left to act, the count is raised to the living ally count
                        // so the phase-end check below fires.
                        AllyTurnCheckCount = _arrayCount;
                    }
                }
            }

            if (_enemyTurn == true)
            {
                // The enemy phase ends when the index passes the end of the list or the last
                // living enemy is chosen; both ends reset the index to 0 and clear that unit's
                // acted flag.
                if (_turnIndex >= _enemyUnitListInTurnOrder.Count || _controlledUnit == _enemyaliveUnitList[_arrayEnemyCount - 1])
                {
                    _turnIndex = 0;
                    _enemyTurn = !_enemyTurn;
                    _controlledUnit.isUnitAlreadyTurnAction = false;
                }
            }
            else
            {
                // The ally phase ends once the check count reaches the living ally count, e.g. 3
                // of 3; the count then returns to 1.
                if (AllyTurnCheckCount >= _arrayCount)
                {
                    _enemyTurn = !_enemyTurn;
                    _turnIndex = 0;
                    AllyTurnCheckCount = 1;
                    _controlledUnit.isUnitAlreadyTurnAction = false;
                }
                                                                
                NSDebug.DebugLog("_enemyTurn" +_enemyTurn);
            }

            // Waiting a frame per pass gives a dead pick time to be replaced by a later pass.
            yield return null;
        } while (_controlledUnit._stageMgr.state == UnitStateId.DEAD);
                

        if (_controlledUnit.Equals(lastAliveEnemyUnit))
        {
            _isControlledUnit_Is_LastAliveUnit = true;
        }
        else
        {
            _isControlledUnit_Is_LastAliveUnit = false;
        }

        // The first living enemy, or an AI ally first in its list, waits 2 seconds before its turn
        // starts; other units start at once.
        if (_enemyaliveUnitList.Count != 0 && _enemyaliveUnitList != null)
        {
            if (_enemyaliveUnitList[0] == _controlledUnit
                || ((controlledUnit._unitVars._isAI == true) && (_aliveUnitList[0] == controlledUnit))
                )
            {
                yield return new WaitForSeconds(2.0f);                
                _controlledUnit.OnTurnEnter();
            }
            else
            {
                _controlledUnit.OnTurnEnter();
            }
        }

        // The control UI is told about the new turn after the unit has entered it.
        ControlUI conUI = (ControlUI)BattleUI.Instance.GetUI(BattleUI_ID.CONTROL_UI);
        conUI.OnTurnEnter();
    }
    
    public override bool IsLastTurnOfPhase()
    {
        return _isControlledUnit_Is_LastAliveUnit;
    }
}
