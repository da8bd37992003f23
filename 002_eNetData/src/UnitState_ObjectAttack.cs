/*
 * Carries out a unit's attack on a battle object, with chain hits that can also reach units and
 * other map objects. StartAttack applies hits directly, and FireProjectile launches projectiles
 * instead. Both ask the skill target checker or the default one whether the attack spreads and to
 * which targets. Units that are hit stay in _unitTargetList until OnTargetHitEnd or OnTargetDead
 * removes them. WaitForEnd moves to IDLE only once that list is empty, OnDestructibleHitEnd has
 * fired and at least 2 s have passed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// 오브젝트 공격
public class UnitState_ObjectAttack : UnitState_AttackBase
{
    bool _targetHitEnd = false;
    List<Unit> _unitTargetList;

    public UnitState_ObjectAttack() { }

    public override void OnEnter(UnitStateArgs args = null)
    {
        base.OnEnter(args);

        // The list is rebuilt on each entry so units from an earlier attack cannot hold up the end
        // check.
        _unitTargetList = new List<Unit>();
        
        this.StartCoroutine(WaitForEnd());
    }

    IEnumerator WaitForEnd()
    {
        _targetHitEnd = false;

        _unit._unitModel_main.OnAttackStateEnter();

        float duration = 2f;
        float elapsed = 0f;

        while(true)
        {
            elapsed += Time.deltaTime;

            // All three conditions must hold in the same frame. If OnDestructibleHitEnd is never
            // called, the state keeps polling.
            if( elapsed >= duration && _targetHitEnd && _unitTargetList.Count == 0)
            {       
                break;
            }

            yield return null;
        }

        _stageMgr.ChangeState(UnitStateId.IDLE);
    }

    public override IEnumerator StartAttack()
    {
        var attackArgs = _args as UnitStateArgs_ObjectAttack;

        // 연쇄 공격 처리
        var targetList = default(List<BattleObject>);
        var isMultipleAttack = false;

        // Skill attacks use the dropped tile, skill and slot to gather chain targets. Plain
        // attacks look only from the target.
        if(attackArgs._isSkillAttack)
        {
            isMultipleAttack = _unit._skillTargetChecker.CheckMultipleAttack(
                attackArgs._droppedTile,
                attackArgs._target,   
                attackArgs._skillInfo, attackArgs._skillSlotIndex, out targetList);
        }
        else
        {
            isMultipleAttack = _unit._defaultAttackTargetChecker.CheckMultipleAttack(attackArgs._target, out targetList);
        }

        if(isMultipleAttack)
        {
            foreach(var bo in targetList)
            {
                if( bo is Unit )
                {
                    var unit = bo as Unit;

                    // Dead units are skipped and never enter the list, so they cannot stall
                    // WaitForEnd.
                    if( unit._stageMgr.state != UnitStateId.DEAD )
                    {
                        unit.Hit(_unit.cachedTransform.forward, _unit, false, true);
                        _unitTargetList.Add(unit);
                    }                      
                }
                else if (bo is MapObject)
                {
                    // Only the map object equal to the chosen target is hit as the main target.
                    bo.Hit(Vector3.forward, _unit, bo.Equals(attackArgs._target), true);
                }
            }
        }
        else
        {
            // Without a chain, only the chosen target is hit and no unit is tracked. The end check
            // then waits only on OnDestructibleHitEnd and the timer.
            attackArgs._target.Hit(Vector3.forward, _unit, true, false);
        }

        yield return null;
    }

    public override IEnumerator FireProjectile()
    {
        var attackArgs = _args as UnitStateArgs_ObjectAttack;

        var targetList = default(List<BattleObject>);
        var isMultipleAttack = false;

        if(attackArgs._isSkillAttack)
        {
            isMultipleAttack = _unit._skillTargetChecker.CheckMultipleAttack(
                attackArgs._droppedTile,
                attackArgs._target,   
                attackArgs._skillInfo, attackArgs._skillSlotIndex, out targetList);
        }
        else
        {
            isMultipleAttack = _unit._defaultAttackTargetChecker.CheckMultipleAttack(attackArgs._target, out targetList);
        }
        
        // 투사체 생성
        var unitinfo = _unit._unitInfo;

        // Units without projectile data fire nothing, and no targets are tracked.
        if(unitinfo.projectile != null)
        {
            if( isMultipleAttack)
            {
                foreach( var bo in targetList)
                {
                    if( bo is Unit)
                    {
                        var unit = bo as Unit;

                        if( unit._stageMgr.state != UnitStateId.DEAD )
                        {
                            StartCoroutine(CreateProjectile(attackArgs._target, unit, true, false, true));
                            _unitTargetList.Add(unit);
                        }
                    }            
                    else if( bo is MapObject )
                    {
                        StartCoroutine(CreateProjectile(
                            attackArgs._target, bo, 
                            true,
                            attackArgs._target.Equals(bo),
                            true));
                    }
                }
            }
            else
            {
                StartCoroutine(CreateProjectile(
                    attackArgs._target,
                    attackArgs._target,                         
                    false,
                    true,
                    true));
            }
        }

        yield return null;
    }

    public void OnDestructibleHitEnd(DestructibleObject destObj)
    {
        _targetHitEnd = true;
    }

    public override void OnTargetHitEnd(bool isMainTarget, Unit target)
    {
        // Removing a unit that is not in the list does nothing, so a hit end and a death for the
        // same unit are both harmless.
        _unitTargetList.Remove(target);
    }

    public override void OnTargetDead(bool isMainTarget, Unit target)
    {
        _unitTargetList.Remove(target);
    }
    
    public override void OnExit()
    {
        _stageMgr._actionFinished = true;

        base.OnExit();
    }
}

// 스테이트 진입 인자
public class UnitStateArgs_ObjectAttack : UnitStateArgs_AttackBase
{
    public BattleObject _target;

    public UnitStateArgs_ObjectAttack(Tile droppedTile, 
    bool isSkillAttack, BattleObject target, SkillInfo skillInfo = null, int skillSlotIndex = -1)
    {
        _target = target;
        _droppedTile = droppedTile;
        _isSkillAttack = isSkillAttack;
        _skillInfo = skillInfo;
        _skillSlotIndex = skillSlotIndex;
    }
}
