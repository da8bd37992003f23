/*
 * Manages allies who join a unit's attack. FindCooperationAvailableAllies collects living allies
 * whose default attack range covers the target's tile. StartCooperationAttack then switches each
 * of them into COOP_ATTACK with its computed damage, adds up that damage and raises the waiting
 * flag. Each ally reports back through OnCoopAllyAttackEnd, and the flag drops once the list is
 * empty. The find call must come first, since the start call only uses the stored list.
 */
using System.Collections.Generic;
using System.Collections;
using System;
using UnityEngine;

[Serializable]
public class CooperationAttackProcessor
{
    private bool _isWaitingFor_CooperationEnd = false;  // 협력의 끝을 기다리는 중.
    public bool IsWaitingForCoopEnd() { return _isWaitingFor_CooperationEnd; }
    private UnitState_UnitAttack _atkStateObj;
    private Unit _unit;

    /// <summary>
    /// Allies currently taking part; filled by FindCooperationAvailableAllies and emptied ally by
    /// ally through OnCoopAllyAttackEnd.
    /// </summary>
    private List<Unit> _coopAllyList;
    public CooperationAttackProcessor(UnitState_UnitAttack atkStateObj, Unit unit)
    {
        _atkStateObj = atkStateObj;
        _unit = unit;
        _coopAllyList = new List<Unit>();
    }


    int _totalCoopDamage = 0;
    /// <summary>
    /// Sum of the damage handed to allies in StartCooperationAttack. It is reset to zero when the
    /// last ally reports back, so it must be read before that: two allies dealing 30 and 45 give 75
    /// until both have ended.
    /// </summary>
    public int totalCoopDamage { get { return _totalCoopDamage; } }

    public void FindCooperationAvailableAllies(UnitStateArgs arg)
    {
        // 공격 대상자 타일
        _coopAllyList.Clear();

        // 공격 데이터를 가져온다.
        UnitStateArgs_UnitAttack unitAttackArg = arg as UnitStateArgs_UnitAttack;
        List<Tile> overlapRangeTiles = null;

        int[][] attackRange = null;
        Tile attackTargetTile = unitAttackArg._target.GetCurrentTile();

        List<Unit> allyUnitList = GameManager.Instance.GetAllyUnits(_unit, true, true);
        if (allyUnitList.Count > 0)
        {
            foreach (Unit unit in allyUnitList)
            {
                // 범위.
                attackRange = unit._controller.GetRangeArray(-1);
                // Each living ally's default range (slot -1) is laid out around its grid position
                // facing Vector3.forward, and the ally qualifies if the resulting tiles contain
                // the target's tile.
                overlapRangeTiles = TileHighlight.FindHighlight(unit.gridPosition, attackRange, attackRange.Length, Vector3.forward);


                // 공격 범위에 대상 타일이 겹치면 협력 가능.
                if (overlapRangeTiles.Contains(attackTargetTile))
                {
                    _coopAllyList.Add(unit);
                }
            }
        }
    }

    public bool CooperationAllyExists()
    {
        return _coopAllyList.Count > 0 ? true : false;
    }

    public IEnumerator StartCooperationAttack()
    {
        if (_coopAllyList.Count > 0)
        {
            UnitStateArgs_UnitAttack atkStateArgs = _atkStateObj.GetArgs() as UnitStateArgs_UnitAttack;

            // 협력 기다림 활성화.
            _isWaitingFor_CooperationEnd = true;

            // This class is not a MonoBehaviour, so the one-second UI timer runs on the unit and
            // is not awaited.
            _unit.StartCoroutine(DisplayCoopUI());

            int damage = 0;
            _totalCoopDamage = 0;
            foreach (Unit u in _coopAllyList)
            {
                damage = BattleStatManager.Instance.CalcuateCoopDamage(u, atkStateArgs._target, u._armyInfo.cooperation_attack);
                u._stageMgr.ChangeState(UnitStateId.COOP_ATTACK, new UnitStateArgs_CoopAttack(_unit, atkStateArgs._target, damage));
                _totalCoopDamage += damage;
            }
        }

        yield return null;
    }

    IEnumerator DisplayCoopUI()
    {
        BattleUI.Instance._coopUIObj.SetActive(true);
        yield return new WaitForSeconds(1.0f);
        BattleUI.Instance._coopUIObj.SetActive(false);
    }

    public void OnCoopAllyAttackEnd(Unit coopAlly)
    {
        _coopAllyList.Remove(coopAlly);

        if (_coopAllyList.Count == 0)
        {
            // 협력 기다림 비활성화.
            _isWaitingFor_CooperationEnd = false;
            _totalCoopDamage = 0;
        }
    }
}
