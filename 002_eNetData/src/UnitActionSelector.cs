/*
 * Turns a unit's chosen action into a change of that unit's state. DoDefaultAction sorts a request
 * by target kind and skill type, then calls DoAction with an action type. DoAction may start a
 * target marker effect, runs the matching private handler, and after a successful attack, buff or
 * move it resets the three target effect managers. Most handlers build state args and call
 * ChangeState on the unit's state manager. The passive-buff handler instead applies the skill to
 * eligible units and updates the control UI.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[System.Serializable]
public class UnitActionSelector {
    /// <summary>
    /// The unit whose transform, skill data and state manager every handler here works on; set once
    /// by the constructor.
    /// </summary>
    Unit _unit = null;

    public UnitActionSelector(Unit unit) {
        this._unit = unit;
    }

    /// <summary>
    /// The checks run in order and the first match wins. A MapObject target owned by a
    /// MovePositionSet becomes MOVE_ATTACK only with an ACTIVE_BUFF skill; otherwise it falls
    /// through to the skill or plain attack branches. A MapObject with any other owner becomes
    /// OBJECT_ATTACK.
    /// </summary>
    public bool DoDefaultAction(UnitActionArgsBase baseArgs) {
        UnitActionArgs_Default args = baseArgs as UnitActionArgs_Default;
        bool resultFlag = false;

        if (args._target is MapObject && ((MapObject)args._target).owner is MovePositionSet
            && args._skillInfo != null && args._skillInfo.type == SkillType.ACTIVE_BUFF) {
            resultFlag = DoAction(UnitActionType.MOVE_ATTACK, args);
        } else if (args._target is MapObject && ((MapObject)args._target).owner is MovePositionSet == false) {
            resultFlag = DoAction(UnitActionType.OBJECT_ATTACK, args);
        } else if (args._isSkill) {
            NSDebug.Assert(args._skillSlotIndex != -1, "args._skillSlotIndex != -1");
            // The looked-up skill info is written back into args, so the handlers DoAction calls
            // see it.
            if (args._skillInfo == null) {
                args._skillInfo = _unit._unitVars.GetSkillInfo(args._skillSlotIndex);
            }

            // A skill type other than ATTACK or ACTIVE_BUFF dispatches nothing, and the method
            // returns false.
            if (args._skillInfo.type == SkillType.ATTACK) {
                resultFlag = DoAction(UnitActionType.ATTACK, args);
            } else if (args._skillInfo.type == SkillType.ACTIVE_BUFF) {
                resultFlag = DoAction(UnitActionType.BUFF, args);
            }
        } else {
            // This branch handles a request that is neither a skill nor a MapObject target: a
            // plain attack on the target.
            resultFlag = DoAction(UnitActionType.ATTACK, args);

        }

        return resultFlag;
    }


    /// <summary>
    /// Action types without a case leave isSucceeded false. Each case casts args with `as`, so args
    /// of the wrong type arrive at the handler as null.
    /// </summary>
    public bool DoAction(UnitActionType actionType, UnitActionArgsBase args) {
        bool isSucceeded = false;
        switch (actionType) {
            case UnitActionType.ATTACK:
                UnitActionArgs_Default attackArgs = args as UnitActionArgs_Default;

                // The marker effect is skipped when the action follows a move. The effect runs as
                // a coroutine on the unit.
                if (attackArgs._actionAfterMove == false) {
                    _unit.StartCoroutine(attackArgs._target.PlayEffect("fd_target_atk", false, true));
                }
                isSucceeded = _DoAttack(attackArgs);
                break;

            case UnitActionType.BUFF:
                UnitActionArgs_Default buffArgs = args as UnitActionArgs_Default;

                if (buffArgs._actionAfterMove == false && buffArgs._target != null) {
                    _unit.StartCoroutine(buffArgs._target.PlayEffect("fd_target_atk", false, true));
                }
                isSucceeded = _DoBuff(buffArgs);
                break;

            case UnitActionType.PASSIVE_BUFF:
                UnitActionArgs_Default passiveBuffArgs = args as UnitActionArgs_Default;
                isSucceeded = _DoPassiveBuff(passiveBuffArgs);
                break;

            case UnitActionType.MOVE:
                UnitActionArgs_Move moveArgs = args as UnitActionArgs_Move;
                if (moveArgs._shortcutAtkTarget != null) {
                    _unit.StartCoroutine(moveArgs._shortcutAtkTarget.PlayEffect("fd_target_atk", false, true));
                }
                isSucceeded = _DoMove(moveArgs);
                break;

            case UnitActionType.OBJECT_ATTACK:
                UnitActionArgs_Default objAtkArgs = args as UnitActionArgs_Default;
                isSucceeded = _DoObjectAttack(objAtkArgs);
                break;

            case UnitActionType.MOVE_ATTACK:
                UnitActionArgs_Default moveAtkArgs = args as UnitActionArgs_Default;
                isSucceeded = _DoMoveAttack(moveAtkArgs);
                break;
        }

        // Only ATTACK, BUFF and MOVE clear the target markers. Passive buff, object attack and
        // move attack leave them as they are.
        if (isSucceeded) {
            if (actionType == UnitActionType.ATTACK || actionType == UnitActionType.BUFF
                || actionType == UnitActionType.MOVE) {
                GameManager.Instance._targetEffectMgr.ResetTarget();

                GameManager.Instance._targetEffectMgr_skill1.ResetTarget();
                GameManager.Instance._targetEffectMgr_skill2.ResetTarget();
            }
        }

        return isSucceeded;
    }

    /// <summary>
    /// Faces the target, clears leftover tile highlights, fills in missing skill info, then enters
    /// the ATTACK state. A target that is not a Unit reaches the state args as null.
    /// </summary>
    bool _DoAttack(UnitActionArgsBase baseArgs) {
        UnitActionArgs_Default atkArgs = baseArgs as UnitActionArgs_Default;

        Tile atkTile = atkArgs._droppedTile;
        BattleObject target = atkArgs._target;
        bool isSkill = atkArgs._isSkill;
        SkillInfo skInfo = atkArgs._skillInfo;
        int slotIndex = atkArgs._skillSlotIndex;

        NSDebug.Assert(target != null, "target != null");

        //타겟 방향으로 회전
        Vector3 v = _unit.cachedTransform.position;
        Vector3 t = target.cachedTransform.position;

        // Only the XZ plane is used, so the unit turns on yaw alone. For example, with the unit at
        // (0,0,0) and the target at (3,5,4), dir is (3,4) and the unit looks along (3,0,4),
        // ignoring the height difference of 5.
        Vector2 sPos = new Vector2(v.x, v.z);
        Vector2 tPos = new Vector2(t.x, t.z);

        Vector2 dir = tPos - sPos;
        _unit.cachedTransform.rotation = Quaternion.LookRotation(new Vector3(dir.x, 0, dir.y));

        // 타일하이라이트 잔상을 없앤다.
        GameManager.Instance.removeTileHighlights();

        // This lookup stays local, unlike in DoDefaultAction, so args are left unchanged.
        if (isSkill && skInfo == null) {
            skInfo = _unit._unitVars.GetSkillInfo(slotIndex);
        }

        UnitStateArgs_Attack stateArgs = new UnitStateArgs_Attack(atkTile, isSkill, target as Unit, skInfo, slotIndex);
        _unit._stageMgr.ChangeState(UnitStateId.ATTACK, stateArgs);

        return true;
    }

    bool _DoBuff(UnitActionArgsBase baseArgs) {
        UnitActionArgs_Default agrs = baseArgs as UnitActionArgs_Default;

        // The dropped tile goes to the constructor, while the destination tile is set separately
        // as the selected tile.
        UnitStateArgs_Buff castingArg = new UnitStateArgs_Buff(agrs._droppedTile, agrs._target as Unit, agrs._skillInfo, agrs._skillSlotIndex);
        castingArg._selectedTile = agrs._destTile;

        _unit._stageMgr.ChangeState(UnitStateId.BUFF, castingArg);

        return true;
    }

    /// <summary>
    /// Gathers the skill's targets, keeps the Units that can activate it, and if any remain,
    /// applies the effect and marks the skill ACTIVATED. Always returns true.
    /// </summary>
    bool _DoPassiveBuff(UnitActionArgsBase baseArgs) {
        UnitActionArgs_Default args = baseArgs as UnitActionArgs_Default;

        BattleObject target = args._target;
        SkillInfo skillInfo = args._skillInfo;

        int slotIndex = args._skillSlotIndex;

        List<BattleObject> targets = null;
        // targets is filled through the out parameter. The first argument is passed as null here.
        _unit._skillTargetChecker.CheckMultipleEffect(null, target as Unit, skillInfo, slotIndex, out targets);

        List<Unit> passiveUnits = new List<Unit>();

        Unit targetUnit = null;
        foreach (BattleObject _targetObj in targets) {
            if (_targetObj is Unit) {
                targetUnit = _targetObj as Unit;

                if (targetUnit.CanActivatePassiveSkill(skillInfo, slotIndex) == true) {
                    passiveUnits.Add(targetUnit);
                }
            }
        }

        // passiveUnits is never null at this point, so the count alone decides whether the skill
        // fires.
        if (passiveUnits != null && passiveUnits.Count > 0) {
            SkillComponent skillComp = _unit._skillScheduler.GetSkillComp(slotIndex);
            skillComp.ActivateSkillEffect(passiveUnits);
            skillComp._stateMgr.ChangeState(SkillStateId.ACTIVATED);

            ControlUI controlUI = BattleUI.Instance.GetUI(BattleUI_ID.CONTROL_UI) as ControlUI;

            // Only skill slot 0 starts the cooldown effect on its button. Button effects are
            // hidden for any slot.
            if (slotIndex == BattleCommonDefine.SKILL_SLOT_0) {
                SkillButtonUI skillButton = controlUI.GetSkillButton(slotIndex);

                skillButton._statusIcon._coolTimeUI.StartCooltimeEff();
            }
            controlUI.ShowButtonFx(false);
        }

        // Runs whether or not any unit received the buff. The control UI is readied only when this
        // unit is the one the turn manager controls.
        Unit movableUnit = TurnManager.Instance.GetControlledUnit();
        if (_unit.Equals(movableUnit)) {
            ControlUI controlUI = BattleUI.Instance.GetUI(BattleUI_ID.CONTROL_UI) as ControlUI;
            controlUI.ReadyToMove();
        }

        return true;
    }

    bool _DoMove(UnitActionArgsBase baseArgs) {
        UnitActionArgs_Move args = baseArgs as UnitActionArgs_Move;

        Unit unit = null;
        // An occupied destination refuses the move. Returning false also makes DoAction skip the
        // marker reset.
        if (GameManager.Instance.IsUnitOnTile(args._destTile, true, out unit) == true) {
            return false;
        }

        UnitStateArgs_Move stateArgs = new UnitStateArgs_Move(args._destTile, args._moveFinished, args._eMoveType);

        // The caller's exit callback goes to ChangeState along with the move state args.
        _unit._stageMgr.ChangeState(UnitStateId.MOVE, stateArgs, args._stateExitCb);

        return true;
    }

    /// <summary>
    /// Does the same facing turn as _DoAttack. It does not clear highlights or look up skill info,
    /// and it keeps the target as a BattleObject.
    /// </summary>
    bool _DoObjectAttack(UnitActionArgsBase baseArgs) {
        UnitActionArgs_Default atkArgs = baseArgs as UnitActionArgs_Default;

        Tile atkTile = atkArgs._droppedTile;
        BattleObject target = atkArgs._target;
        bool isSkill = atkArgs._isSkill;
        SkillInfo skInfo = atkArgs._skillInfo;
        int slotIndex = atkArgs._skillSlotIndex;

        //타겟 방향으로 회전
        Vector3 v = _unit.cachedTransform.position;
        Vector3 t = target.cachedTransform.position;

        Vector2 sPos = new Vector2(v.x, v.z);
        Vector2 tPos = new Vector2(t.x, t.z);

        Vector2 dir = tPos - sPos;
        _unit.cachedTransform.rotation = Quaternion.LookRotation(new Vector3(dir.x, 0, dir.y));

        UnitStateArgs_ObjectAttack stateArgs = new UnitStateArgs_ObjectAttack(atkTile, isSkill, target, skInfo, slotIndex);

        _unit._stageMgr.ChangeState(UnitStateId.OBJECT_ATTACK, stateArgs);

        return true;
    }

    bool _DoMoveAttack(UnitActionArgsBase baseArgs) {
        UnitActionArgs_Default agrs = baseArgs as UnitActionArgs_Default;
        // The MapObject requirement is only asserted. A target of another type reaches the state
        // args as null through the `as` cast.
        NSDebug.Assert(agrs._target is MapObject, string.Empty);

        UnitStateArgs_MoveAttack stateArgs = new UnitStateArgs_MoveAttack(agrs._target as MapObject, agrs._skillInfo, agrs._skillSlotIndex);

        _unit._stageMgr.ChangeState(UnitStateId.MOVE_ATTACK, stateArgs);

        return true;
    }

}
