/*
 * Resolves a projectile's impact when HIT is entered. The projectile is destroyed first, and then
 * only the one with index 0 applies results. A living Unit target takes damage through Hit, or,
 * when the init data turns damage off, gets the skill's hit effect and a damage animation. For
 * co-op attacks it also gets a damage number, its own hit effect and an end-of-hit notice to the
 * co-op state. A non-Unit target only takes Hit when damage is on.
 */
using UnityEngine;

public class Projectile_Hit : ProjectileState
{
    public override void OnEnter()
    {
        base.OnEnter();
        ProcessHit();       
    }

    void ProcessHit()
    {
        // Destroy is called before the checks, so every return path below still removes the
        // projectile.
        _projectile.DestroyProjectile();

        BattleObject target = _projectile.GetTarget();
        BattleObject owner = _projectile.GetOwner();
        // Projectiles with a non-zero index are removed without applying any result.
        if (_projectile._index != 0)
            return;

        // Nothing is applied if either the target or the owner is missing.
        if (target != null && owner != null)
        {
            if(target is Unit)
            {
                Unit unit	= target as Unit;
                // Dead units get neither an effect nor damage.
                if (unit._stageMgr.state != UnitStateId.DEAD)
                {
                    _projectile.PlayHitEffect();
                    if(_projectile._prjInitData._doDamage)
                    {
                        // The hit direction passed is the owner's facing, not the projectile's.
                        unit.Hit(owner.cachedTransform.forward, owner, _projectile._prjInitData._targetIsMainTarget, _projectile._prjInitData._isMultipleAttack);
                    }
                    else
                    {
                        if(owner is Unit)
                        {
                            UnitState_AttackBase attackState = (owner as Unit)._stageMgr.GetAttackStateCompIfAttackState(true);
                            if (attackState != null)
                            {
                                UnitStateArgs_AttackBase attackArgs = attackState.GetArgs() as UnitStateArgs_AttackBase;
                                SkillInfo skillInfo = attackArgs._skillInfo;
                                // The skill effect plays only when the skill has a non-empty hit
                                // effect id.
                                if (skillInfo != null && (!string.IsNullOrEmpty(skillInfo.fx_fd_hit_id)))
                                {
                                    StartCoroutine(unit.PlayEffect(skillInfo.fx_fd_hit_id));
                                }
                            }
                        }

						//자체 데미지 모션
						Animator[] anims		= unit.GetComponent<UnitAnimation_Generic>().anim;
						foreach (Animator anim in anims)
                        {
                            // Plays the Base Layer.damage state from its start on each of the
                            // unit's Animators.
                            anim.Play(string.Format("Base Layer.{0}", "damage"), -1, 0.0f);
                        }
					
                        if(owner is Unit)
                        {
                            Unit atkUnit = owner as Unit;
                            UnitState_AttackBase attackState = atkUnit._stageMgr.GetAttackStateCompIfAttackState(false);
                            // Only co-op attacks show a damage number and end the target's hit
                            // here, reading their args as co-op args.
                            if (attackState != null && attackState is UnitState_CoopAttack)
                            {
                                UnitState_CoopAttack coopState = attackState as UnitState_CoopAttack;
                                UnitStateArgs_CoopAttack coopArgs = coopState.GetArgs() as UnitStateArgs_CoopAttack;

                                //데미지 표시
                                UnitInfoUI unitInfo = BattleUI.Instance.GetUnitInfoUI(unit);
                                // The number is shown only while the unit's info panel is active.
                                // The coroutine runs on BattleUI, so it does not depend on this
                                // destroyed projectile.
                                if (unitInfo.gameObject.activeSelf)
                                    BattleUI.Instance.StartCoroutine(unitInfo.UpdateDamageLb(
                                                                    coopArgs._damage,
                                                                    0,                                                                    
                                                                    atkUnit,
                                                                    false,
                                                                    false,
                                                                    false, 
                                                                    false,
                                                                    true));

                                //fx 파티클 처리
                                unit.StartCoroutine(unit.PlayEffect(unit._unitInfo.fx_fd_Hit_id));

                                //코옵 공격 피격 종료 처리
                                coopState.OnTargetHitEnd_Proj();
                            }
                        }
					}
				}                
            }
            else
            {
                // Non-Unit targets get a fixed forward direction and are treated as the main
                // target of a single attack.
                if(_projectile._prjInitData._doDamage)
                    target.Hit(Vector3.forward, owner, true, false);
            }
            
        }
    }
   

    public override void OnExit()
    {
        base.OnExit();
    }
}
