/*
 * Runs one unit's attack on other units as a state. On entry it picks the targets, registers
 * itself on the main target, and starts one of three wait coroutines, each of which returns the
 * unit to IDLE. Target reports come back through OnTargetHitEnd and OnTargetDead, which clear
 * _isWaitingForAllTargetHitEnd, or through On_InvisibleProjectileEnd for projectile_inv skills. A
 * cooperation processor runs allied follow-up attacks, and a parallel coroutine tracking targets
 * from HIT or DEAD back to IDLE arms a short fallback timeout. Dash skills also test collisions
 * every frame of the move, and OnExit undoes the entry links and clears the target lists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UnitState_UnitAttack : UnitState_AttackBase
{
    /// <summary>
    /// True when the target checker reports several targets. Only UnitState_Attack sets it, in
    /// DecideTargetList, and OnExit resets it, so counter attacks run as single-target.
    /// </summary>
    bool _isMultipleAttack;
    /// <summary>
    /// Cleared by OnTargetHitEnd or OnTargetDead; the hit-end and cooperation waits poll it every
    /// frame.
    /// </summary>
    public bool _isWaitingForAllTargetHitEnd = false;
    /// <summary>
    /// Cleared only by On_InvisibleProjectileEnd and polled by WaitFor_InvisibleProjectileEnd.
    /// </summary>
    public bool _isWaitingFor_InvisibleProjectileEnd = false;
    /// <summary>
    /// Living Unit targets of a multiple attack still being awaited; entries are removed as their
    /// hits end or they die.
    /// </summary>
    List<Unit> _unitTargetList = null;
    /// <summary>
    /// Everything the checker returned, both units and map objects; dead units are filtered out
    /// wherever it is used.
    /// </summary>
    List<BattleObject> _targetList = null;
    public TargetPreChecker _targetPreChecker;

    /// <summary>
    /// Built once in Init and kept across entries; OnEnter has it search for allies each time.
    /// </summary>
    public CooperationAttackProcessor _coopAtkProcessor = null;

    public override void Init(UnitStateManager stageMgr, UnitStateId stateId, Unit unit)
    {
        base.Init(stageMgr, stateId, unit);

        _coopAtkProcessor = new CooperationAttackProcessor(this, _unit);
    }

    public override void OnEnter(UnitStateArgs args = null)
    {
        // Once the battle has ended nothing is set up, so no wait starts and this state never
        // sends its unit back to IDLE.
        if (BattleStateManager.Instance.state == BattleStateId.END)
        {
            return;
        }

        // The search runs first because IsCooperationAvaialble, further down, asks this processor
        // whether an ally exists.
        _coopAtkProcessor.FindCooperationAvailableAllies(args);

        base.OnEnter(args);

        // This must come before the coroutines below, which read _isMultipleAttack and
        // _unitTargetList as set here.
        DecideTargetList();

        StartCoroutine(_CheckTargetStateTransition());

        if (SinglePlayScriptManager.Inst != null)
        {
            SinglePlayScriptManager.Inst.RunScript(false, "OnUnitAttackEnter");
        }

        // Links this unit to the slot on the target's state manager that matches the state type;
        // OnExit clears the same slot.
        UnitStateArgs_UnitAttack stateArgs = _args as UnitStateArgs_UnitAttack;
        if (this is UnitState_Attack)
        {
            stateArgs._target._stageMgr._attacker = _unit;
        }
        else if(this is UnitState_CounterAttack)
        {
            stateArgs._target._stageMgr._counterAttacker = _unit;
        }

        // Target Rotate
        stateArgs._target.cachedTransform.rotation = Quaternion.LookRotation(_unit.cachedTransform.forward * -1);
        
        // State Enter
        _unit._unitModel_main.OnAttackStateEnter();

        // Points the unit UI at the main target.
        UnitUI unitUI = BattleUI.Instance.GetUI(BattleUI_ID.UNIT_UI) as UnitUI;
        unitUI.SetTarget(stateArgs._target);

        // The dash collision check runs alongside whichever wait starts below.
        if (stateArgs._skillInfo != null && stateArgs._skillInfo.IsDashAttackSkill())
        {
            StartCoroutine(WaitFor_DashMoveEnd());
        }

        // Exactly one wait starts. The first two cases never hold together, because
        // Is_Proj_InvCol_Skill needs a skill attack and IsCooperationAvaialble needs a normal one.
        if (Is_Proj_InvCol_Skill())
        {
            _isWaitingFor_InvisibleProjectileEnd = true;
            StartCoroutine(WaitFor_InvisibleProjectileEnd());
        }
        else if(IsCooperationAvaialble())
        {
            _isWaitingForAllTargetHitEnd = true;
            StartCoroutine(WaitForCooperationEnd());
        }
        else
        {
            _isWaitingForAllTargetHitEnd = true;
            StartCoroutine(WaitForAllTargetHitEnd());
        }
    }

    /// <summary>
    /// Set by _CheckTargetStateTransition once every awaited target has passed through HIT or DEAD
    /// and back to IDLE. It starts the short ABNORMAL_ATTACK_WAIT_TIME countdown in the waits.
    /// </summary>
    bool _allTarget_shifted_from_HitDead_to_Idle = false;
    /// <summary>
    /// Polls in two phases, one check per frame: first until every target is HIT or DEAD, then
    /// until every target is IDLE. A multiple attack checks _unitTargetList, which shrinks as
    /// targets report, so an empty list passes at once. Disabling the state ends either loop, but
    /// the flag at the end is still set.
    /// </summary>
    IEnumerator _CheckTargetStateTransition()
    {
        _allTarget_shifted_from_HitDead_to_Idle = false;

        UnitStateArgs_UnitAttack stateArgs = _args as UnitStateArgs_UnitAttack;

        bool allTargetShiftedToHitDead = true;

        NSDebug.Log("_CheckTargetStateTransition", LogCat.BATTLE_ETC_TEST);

        while (enabled)
        {

            allTargetShiftedToHitDead = true;

            if (!_isMultipleAttack)
            {
                // Single-target and counter attacks watch only the main target.
                if (stateArgs._target._stageMgr.state != UnitStateId.HIT && stateArgs._target._stageMgr.state != UnitStateId.DEAD)
                {
                    allTargetShiftedToHitDead = false;
                }
            }
            else
            {
                foreach (Unit targetUnit in _unitTargetList)
                {
                    if (targetUnit._stageMgr.state != UnitStateId.HIT && targetUnit._stageMgr.state != UnitStateId.DEAD)
                    {
                        allTargetShiftedToHitDead = false;
                    }
                }
            }

            if (allTargetShiftedToHitDead)
            {
                break;
            }

            yield return null;
        }

        NSDebug.Log("allTargetShiftedToHitDead", LogCat.BATTLE_ETC_TEST);

        bool allTargetShiftedToIdle = true;

        while (enabled)
        {
            allTargetShiftedToIdle = true;

            if (!_isMultipleAttack)
            {
                if (stateArgs._target._stageMgr.state != UnitStateId.IDLE)
                {
                    allTargetShiftedToIdle = false;
                }
            }
            else
            {
                foreach (Unit targetUnit in _unitTargetList)
                {
                    if (targetUnit._stageMgr.state != UnitStateId.IDLE)
                    {
                        allTargetShiftedToIdle = false;
                    }
                }
            }

            if (allTargetShiftedToIdle)
            {
                break;
            }

            yield return null;
        }

        NSDebug.Log("allTargetShiftedToIdle", LogCat.BATTLE_ETC_TEST);

        _allTarget_shifted_from_HitDead_to_Idle = true;
    }

    /// <summary>
    /// Starts the processor's cooperation coroutine, then waits until both it and this unit's own
    /// hit end are done. Neither timer moves while allies are still attacking. They count only once
    /// cooperation is over and the hit end is still pending, so the worst case is measured from
    /// that moment, not from entry.
    /// </summary>
    IEnumerator WaitForCooperationEnd()
    {
        StartCoroutine(_coopAtkProcessor.StartCooperationAttack());

        float abnormalStateElapsed = 0;
        float abnormalStateElapsed_worst_case = 0;
        while ((_coopAtkProcessor.IsWaitingForCoopEnd() || _isWaitingForAllTargetHitEnd) && enabled)
        {
            if (!_coopAtkProcessor.IsWaitingForCoopEnd() && _isWaitingForAllTargetHitEnd)
            {

                // Unscaled time keeps the timeouts in real seconds whatever Time.timeScale is.
                abnormalStateElapsed_worst_case += Time.unscaledDeltaTime;
                if (abnormalStateElapsed_worst_case > BattleCommonDefine.ABNORMAL_ATTACK_WAIT_TIME_WORST_CASE)
                {
                    NSDebug.Log("[ESCAPING ABNORMAL ATTACK WAIT, WORST CASE]", LogCat.BATTLE_ETC_TEST);
                    break;
                }
                if (_allTarget_shifted_from_HitDead_to_Idle)
                {
                    abnormalStateElapsed += Time.unscaledDeltaTime;
                    if (abnormalStateElapsed > BattleCommonDefine.ABNORMAL_ATTACK_WAIT_TIME)
                    {
                        NSDebug.Log("[ESCAPING ABNORMAL ATTACK WAIT]", LogCat.BATTLE_ETC_TEST);
                        break;
                    }
                }
            }

            yield return null;
        }
        // The cooperation UI is hidden on every way out of the loop, timeouts included.
        if (BattleUI.Instance._coopUIObj.activeSelf)
        {
            BattleUI.Instance._coopUIObj.SetActive(false);
        }

        // A state that is already disabled doesn't force its unit to IDLE.
        if (enabled)
        {
            _stageMgr.ChangeState(UnitStateId.IDLE);
        }
    }

    /// <summary>
    /// The worst-case timer counts from the first frame; the shorter one counts only after
    /// _allTarget_shifted_from_HitDead_to_Idle is set. The first of the cleared flag, either
    /// timeout or disabling ends the wait.
    /// </summary>
    IEnumerator WaitForAllTargetHitEnd()
    {
        float abnormalStateElapsed = 0;
        float abnormalStateElapsed_worst_case = 0;
        while (_isWaitingForAllTargetHitEnd && enabled)
        {
            abnormalStateElapsed_worst_case += Time.unscaledDeltaTime;
            if (abnormalStateElapsed_worst_case > BattleCommonDefine.ABNORMAL_ATTACK_WAIT_TIME_WORST_CASE)
            {
                NSDebug.Log("[ESCAPING ABNORMAL ATTACK WAIT, WORST CASE]", LogCat.BATTLE_ETC_TEST);
                break;
            }
            if (_allTarget_shifted_from_HitDead_to_Idle)
            {
                abnormalStateElapsed += Time.unscaledDeltaTime;
                if (abnormalStateElapsed > BattleCommonDefine.ABNORMAL_ATTACK_WAIT_TIME)
                {
                    NSDebug.Log("[ESCAPING ABNORMAL ATTACK WAIT]", LogCat.BATTLE_ETC_TEST);
                    break;
                }
            }

            yield return null;
        }

        if (enabled)
        {
            _stageMgr.ChangeState(UnitStateId.IDLE);
        }
    }

    IEnumerator WaitFor_InvisibleProjectileEnd()
    {
        // Like the other waits this ends on On_InvisibleProjectileEnd, on the worst-case timeout,
        // or once the state is disabled.
        float abnormalStateElapsed_worst_case = 0;
        while (_isWaitingFor_InvisibleProjectileEnd && enabled)
        {
            abnormalStateElapsed_worst_case += Time.unscaledDeltaTime;
            if (abnormalStateElapsed_worst_case > BattleCommonDefine.ABNORMAL_ATTACK_WAIT_TIME_WORST_CASE)
            {
                NSDebug.Log("[ESCAPING ABNORMAL ATTACK WAIT, WORST CASE]", LogCat.BATTLE_ETC_TEST);
                break;
            }
            yield return null;
        }

        if (enabled)
        {
            _stageMgr.ChangeState(UnitStateId.IDLE);
        }
    }

    List<Unit> _targetUnitList;
    List<Unit> _hitUnitList;
    /// <summary>
    /// Enemies are gathered once when the dash starts and _hitUnitList starts empty, so each enemy
    /// is struck at most once per dash.
    /// </summary>
    IEnumerator WaitFor_DashMoveEnd()
    {
        _targetUnitList = GameManager.Instance.GetEnemyUnits(_unit, true);
        _hitUnitList = new List<Unit>();

        // wait for unit move start...
        while (enabled && !_unit._controller._isDoingMoveToTile)
        {
            // Without this wait the loop below would end at once if the move has not yet begun on
            // this frame.
            yield return null;
        }

        // wait for unit move end
        while (enabled && _unit._controller._isDoingMoveToTile)
        {
            // CheckCollision_DashAttack hits at most one new unit per call. Two units met on the
            // same frame are therefore hit on consecutive frames if they still overlap.
            CheckCollision_DashAttack();
            yield return null;
        }

    }

    /// <summary>
    /// Tests, in local space, whether a box around the attacker overlaps each enemy's square
    /// collision box of side colBoxSize. The attacker box is 2 deep in z and 2 ×
    /// TILE_GRID_TO_POS_RATIO wide in x, since only x is scaled.
    /// </summary>
    bool CheckCollision_DashAttack()
    {
        Vector3 inflation = new Vector3(2, 2, 2);
        inflation.x *= BattleCommonDefine.TILE_GRID_TO_POS_RATIO;

        Vector3 pos = _unit.cachedTransform.localPosition;

        Vector3 target_pos;
        float inflation_x_half = inflation.x / 2;
        float inflation_z_half = inflation.z / 2;
        float target_x_half;
        float target_z_half;
        foreach (Unit targetUnit in _targetUnitList)
        {
            target_pos = targetUnit.cachedTransform.localPosition;

            target_x_half = targetUnit.colBoxSize / 2;
            target_z_half = targetUnit.colBoxSize / 2;

            // Overlap if the target's left edge lies inside, its right edge lies inside, or the
            // target spans the whole box, equal edges included; edges that only touch don't count.
            if (
                (pos.x - inflation_x_half < target_pos.x - target_x_half && target_pos.x - target_x_half < pos.x + inflation_x_half)
                ||
                (pos.x - inflation_x_half < target_pos.x + target_x_half && target_pos.x + target_x_half < pos.x + inflation_x_half)
                ||
                (pos.x - inflation_x_half >= target_pos.x - target_x_half && target_pos.x + target_x_half >= pos.x + inflation_x_half)
                )
            {

                // The z test works the same way with half-depth 1. An attacker at z 0 and a target
                // at z 1.4 with colBoxSize 1 give a target span of 0.9 to 1.9; the left edge 0.9
                // lies inside (-1, 1), so this test passes.
                if (
                    (pos.z - inflation_z_half < target_pos.z - target_z_half && target_pos.z - target_z_half < pos.z + inflation_z_half)
                    ||
                    (pos.z - inflation_z_half < target_pos.z + target_z_half && target_pos.z + target_z_half < pos.z + inflation_z_half)
                    ||
                    (pos.z - inflation_z_half >= target_pos.z - target_z_half && target_pos.z + target_z_half >= pos.z + inflation_z_half)
                    )
                {
                    // Units this dash has already struck are passed over.
                    if (!_hitUnitList.Contains(targetUnit))
                    {
                        bool isSkillTarget = false;
                        foreach (BattleObject dmgTakenTarget in _targetList)
                        {
                            if (targetUnit == dmgTakenTarget)
                            {

                                // Units in the skill's own target list already take damage from
                                // the main attack; such a unit is skipped and the scan goes on.
                                isSkillTarget = true;
                                break;
                            }
                        }
                        if (isSkillTarget)
                        {
                            continue;
                        }

                        // Dash hits pass false for both flags, unlike the hits in StartAttack.
                        targetUnit.Hit(_unit.cachedTransform.forward, _unit, false, false);
                        _hitUnitList.Add(targetUnit);

                        // Returns after the first new hit, leaving the other enemies to the next
                        // frame's call.
                        return true;
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// A skill attack whose slot has a projectile_inv prefab spawns one untargeted projectile.
    /// Every other case, counter attacks included, fires per target through
    /// FireProjectileWithTargets with damage on.
    /// </summary>
    public override IEnumerator FireProjectile()
    {
        bool processed = false;

        if (this is UnitState_Attack)
        {
            UnitStateArgs_Attack attackArgs = _args as UnitStateArgs_Attack;

            // SKILL ATK
            if (Is_Proj_InvCol_Skill())
            {
                CreateProjectileNonTarget(attackArgs._skillSlotIndex);
                processed = true;
            }
        }
        
        if(!processed)
        {
            FireProjectileWithTargets(true);
        }

        yield return null;
    }

    /// <summary>
    /// Rebuilds _unitTargetList on every entry. Only UnitState_Attack asks a checker, so counter
    /// attacks keep an empty list and _isMultipleAttack false.
    /// </summary>
    void DecideTargetList()
    {
        _unitTargetList = new List<Unit>();

        if (this is UnitState_Attack)
        {
            UnitStateArgs_Attack attackArgs = _args as UnitStateArgs_Attack;

            if (attackArgs._isSkillAttack)
            {
                // A skill attack first turns the unit toward the main target, or toward the
                // dropped tile when one is given.
                Vector3 diff = attackArgs._target.cachedTransform.position - _unit.cachedTransform.position;
                if (attackArgs._droppedTile != null)
                {
                    diff = attackArgs._droppedTile.cachedTransform.position - _unit.cachedTransform.position;
                }
                Vector3 dir = diff.normalized;
                _unit.cachedTransform.rotation = Quaternion.LookRotation(dir);

                // The checkers return whether the attack hits several objects and fill _targetList
                // through the out parameter.
                _isMultipleAttack = _unit._skillTargetChecker.CheckMultipleAttack(attackArgs._droppedTile, attackArgs._target, attackArgs._skillInfo, attackArgs._skillSlotIndex, out _targetList);
            }
            else
            {
                _isMultipleAttack = _unit._defaultAttackTargetChecker.CheckMultipleAttack(attackArgs._target, out _targetList);
            }
        }

        // 합공 가능 유닛 필터링 | 내 턴에 공격했을 때 죽지 않은 유닛만 리스트에 추가
        if (_isMultipleAttack && this is UnitState_Attack)
        {
            // Map objects and dead units are left out, so the multi-target hit-end wait counts
            // only living units.
            foreach (BattleObject targetBO in _targetList)
            {
                if (targetBO is Unit)
                {
                    Unit targetUnit = targetBO as Unit;
                    if (targetUnit._stageMgr.state != UnitStateId.DEAD)
                    {
                        _unitTargetList.Add(targetUnit);
                    }
                }
            }
        }

    }

    /// <summary>
    /// Fires nothing when the unit has no projectile. A multiple attack starts one projectile
    /// coroutine per living unit or map object in _targetList; the fourth argument is true only for
    /// the main target and never for map objects. Any other case sends one projectile to the main
    /// target.
    /// </summary>
    public void FireProjectileWithTargets(bool doDamage = true)
    {
        UnitStateArgs_UnitAttack stateArgs = _args as UnitStateArgs_UnitAttack;

        UnitInfo unitInfo = _unit._unitInfo;

        if (unitInfo.projectile != null)
        {
            if (_isMultipleAttack && this is UnitState_Attack)
            {
                foreach (BattleObject targetBO in _targetList)
                {
                    if (targetBO is Unit)
                    {
                        Unit targetUnit = targetBO as Unit;
                        if (targetUnit._stageMgr.state != UnitStateId.DEAD)
                        {
                            StartCoroutine(CreateProjectile(stateArgs._target, targetUnit, true, stateArgs._target.Equals(targetUnit), doDamage));
                        }
                    }
                    else if (targetBO is MapObject)
                    {
                        StartCoroutine(CreateProjectile(stateArgs._target, targetBO, true, false, doDamage));
                    }
                }
            }
            else
            {
                StartCoroutine(CreateProjectile(stateArgs._target, stateArgs._target, false, true, doDamage));
            }
        }
    }

    /// <summary>
    /// Picks the projectile_inv prefab of skill slot 0 to 3, instantiates it at the origin, then
    /// places it at the fire position.
    /// </summary>
    void CreateProjectileNonTarget(int skillSlotIndex)
    {
        GameObject projObj = null;

        GameObject projPrefab = null;

        if(skillSlotIndex == BattleCommonDefine.SKILL_SLOT_0)
        {
            projPrefab = _unit._unitInfo.prjInfo_0.projectile_inv;
        }
        else if(skillSlotIndex == BattleCommonDefine.SKILL_SLOT_1)
        {
            projPrefab = _unit._unitInfo.prjInfo_1.projectile_inv;
        }
        else if(skillSlotIndex == BattleCommonDefine.SKILL_SLOT_2)
        {
            projPrefab = _unit._unitInfo.prjInfo_2.projectile_inv;
        }
        else if(skillSlotIndex == BattleCommonDefine.SKILL_SLOT_3)
        {
            projPrefab = _unit._unitInfo.prjInfo_3.projectile_inv;
        }

        projObj = UnityEngine.Object.Instantiate(projPrefab, new Vector3(0, 0, 0), Quaternion.Euler(new Vector3()));
        Projectile projClone = projObj.GetComponent<Projectile>();
        NSDebug.Assert(projClone != null, string.Empty);

        UnitModel unitModel = _unit._unitModelList[0].GetComponent<UnitModel>();
        Vector3 firePos = Vector3.zero;
        // A dynamic fire point on the first model is used when set; otherwise the child named
        // FirePos is used.
        if (unitModel._firePosDynamic == null)
        {
            // bullet의 발사 부위. 코드를 건드려도 되지만, 건드리지 말고 firePos라는 이름으로 유닛의 몸체 좋은 곳에 붙여놓자.
            firePos = unitModel.transform.FindChild("FirePos").transform.position;
        }
        else
        {
            firePos = unitModel._firePosDynamic.position;
        }

        // Init gets index 0 and no target object; the fire position goes in through
        // InitData_Projectile.
        projClone.Init(0, _unit, null, new InitData_Projectile(LaunchType.None, null, firePos, false, false));

        // 발사체 생성 시 발사될 지점 설정
        projClone.cachedTransform.position = firePos;
    }

    /// <summary>
    /// Applies hits directly to the targets, without projectiles. In a multiple attack every living
    /// unit and every map object in _targetList is hit with the fourth flag true, and only the main
    /// target gets the third flag true. Map objects are hit along world forward, not along the
    /// attacker's facing, and a single attack hits only the main target with true, false.
    /// </summary>
    public override IEnumerator StartAttack()
    {
        UnitStateArgs_UnitAttack stateArgs = _args as UnitStateArgs_UnitAttack;

        if (_isMultipleAttack && this is UnitState_Attack)
        {
            foreach (BattleObject bo in _targetList)
            {
                if (bo is Unit)
                {
                    Unit unit = bo as Unit;
                    if (unit._stageMgr.state != UnitStateId.DEAD)
                    {
                        if (unit.Equals(stateArgs._target))
                        {
                            unit.Hit(_unit.cachedTransform.forward, _unit, true, true);
                        }
                        else
                        {
                            unit.Hit(_unit.cachedTransform.forward, _unit, false, true);
                        }
                    }
                }
                else if (bo is MapObject)
                {
                    bo.Hit(Vector3.forward, _unit, false, true);
                }
            }
        }
        else
        {
            stateArgs._target.Hit(_unit.cachedTransform.forward, _unit, true, false);
        }

        yield return null;
    }

    /// <summary>
    /// Projectile_inv skills ignore target reports; their wait ends through
    /// On_InvisibleProjectileEnd. Single and counter attacks end the wait on the first report. A
    /// multiple attack removes the reporting unit and ends the wait when none remain; for example,
    /// three targets with two hit ends and one death empty the list. Removing a unit that is not in
    /// the list changes nothing, so a repeated report is harmless.
    /// </summary>
    public override void OnTargetHitEnd(bool isMainTarget, Unit target)
    {
        if (Is_Proj_InvCol_Skill())
        {
            return;
        }

        if (!_isMultipleAttack || this is UnitState_CounterAttack)
        {
            _isWaitingForAllTargetHitEnd = false;
        }
        else
        {
            _unitTargetList.Remove(target);

            if (_unitTargetList.Count == 0)
            {
                _isWaitingForAllTargetHitEnd = false;
            }
        }
    }

    /// <summary>
    /// Uses the same rule as OnTargetHitEnd, so a death counts as that target's end.
    /// </summary>
    public override void OnTargetDead(bool isMainTarget, Unit target)
    {
        if (Is_Proj_InvCol_Skill())
        {
            return;
        }

        if (!_isMultipleAttack || this is UnitState_CounterAttack)
        {
            _isWaitingForAllTargetHitEnd = false;
        }
        else
        {
            _unitTargetList.Remove(target);

            if (_unitTargetList.Count == 0)
            {
                _isWaitingForAllTargetHitEnd = false;
            }
        }
    }

    /// <summary>
    /// Forwarded to the processor, whose IsWaitingForCoopEnd is polled by WaitForCooperationEnd.
    /// </summary>
    public void OnCoopAllyAttackEnd(Unit coopAlly)
    {
        _coopAtkProcessor.OnCoopAllyAttackEnd(coopAlly);
    }

    public override void On_InvisibleProjectileEnd()
    {
        _isWaitingFor_InvisibleProjectileEnd = false;
    }

    /// <summary>
    /// Allows cooperation only for a normal attack with UnitStateArgs_Attack args, when the debug
    /// test flag or the army's cooperation flag is on, and only if the processor reports an ally.
    /// </summary>
    protected bool IsCooperationAvaialble()
    {
        bool cooperation = false;

        if (_args is UnitStateArgs_Attack)
        {
            UnitStateArgs_Attack attackArgs = _args as UnitStateArgs_Attack;

            if (!attackArgs._isSkillAttack)
            {
                if (BattleDebugSetting.Instance.testCoopAttack)
                {
                    cooperation = true;
                }
                else if (_unit._armyInfo.cooperation)
                {
                    cooperation = true;
                }
            }
        }

        return cooperation && _coopAtkProcessor.CooperationAllyExists();
    }

    public int GetTotalCoopDamage()
    {
        return _coopAtkProcessor.totalCoopDamage;
    }

    /// <summary>
    /// True only for a UnitState_Attack skill attack whose slot, 0 to 3, has a projectile_inv
    /// prefab; any other slot index gives false.
    /// </summary>
    protected bool Is_Proj_InvCol_Skill()
    {
        bool isProjInvColSkill = false;
        if(this is UnitState_Attack)
        {
            UnitStateArgs_Attack args = _args as UnitStateArgs_Attack;

            if (args._isSkillAttack)
            {
                if (args._skillSlotIndex == BattleCommonDefine.SKILL_SLOT_0 && _unit._unitInfo.prjInfo_0.projectile_inv != null)
                {
                    isProjInvColSkill = true;
                }
                else if (args._skillSlotIndex == BattleCommonDefine.SKILL_SLOT_1 && _unit._unitInfo.prjInfo_1.projectile_inv != null)
                {
                    isProjInvColSkill = true;
                }
                else if (args._skillSlotIndex == BattleCommonDefine.SKILL_SLOT_2 && _unit._unitInfo.prjInfo_2.projectile_inv != null)
                {
                    isProjInvColSkill = true;
                }
                else if (args._skillSlotIndex == BattleCommonDefine.SKILL_SLOT_3 && _unit._unitInfo.prjInfo_3.projectile_inv != null)
                {
                    isProjInvColSkill = true;
                }
            }
        }
        return isProjInvColSkill;
    }

    /// <summary>
    /// Projectile_inv and dash skills return the list from GameManager.GetUnits instead of the
    /// targets. A multiple attack returns _unitTargetList itself, not a copy, so the list shrinks
    /// as targets report and is emptied by OnExit.
    /// </summary>
    protected override List<Unit> GetToggleUnitList()
    {
        List<Unit> unitList = new List<Unit>();

        UnitStateArgs_UnitAttack args = _args as UnitStateArgs_UnitAttack;

        bool dashSkill = (args._skillInfo != null && args._skillInfo.IsDashAttackSkill());

        if (Is_Proj_InvCol_Skill() || dashSkill)
        {
            unitList = GameManager.Instance.GetUnits(true, _unit);
        }
        else if (_isMultipleAttack)
        {
            unitList = _unitTargetList;
        }
        else
        {
            unitList = new List<Unit>();
            unitList.Add(args._target);
        }

        return unitList;
    }

    /// <summary>
    /// Undoes OnEnter between OnExit_Pre and base.OnExit: it clears the attacker or
    /// counter-attacker slot on the target, hides the simple skill radius, and drops the args and
    /// target lists.
    /// </summary>
    public override void OnExit()
    {
        base.OnExit_Pre();

        UnitStateArgs_UnitAttack args = _args as UnitStateArgs_UnitAttack;
        if (this is UnitState_Attack)
        {
            args._target._stageMgr._attacker = null;
        }
        else if(this is UnitState_CounterAttack)
        {
            args._target._stageMgr._counterAttacker = null;
        }

        GameManager.Instance._skillRadiusSimple.SetActive(false, Vector3.zero);
        _args = null;
        _isMultipleAttack = false;
        // The list is cleared rather than replaced, so any list handed out by GetToggleUnitList is
        // emptied too.
        _unitTargetList.Clear();
        if (_targetList != null)
        {
            _targetList.Clear();
            _targetList = null;
        }

        base.OnExit();
    }
}
