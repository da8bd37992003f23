/*
 * Invisible-collision projectile that hits through physics triggers instead of polling. Init
 * disables its collider until the TURN_AROUND fly state enables it. CheckCollision always reports
 * no hit, and OnTriggerEnter damages each living unit on the opposing side once.
 */
using UnityEngine;


// 본인에게만 충돌체크
public class Projectile_InvCol_Collider : Projectile_InvisibleCollision {
    public override void Init(int index, BattleObject owner, BattleObject targetBO, InitData_BattleObject initData)
    {
        base.Init(index, owner, targetBO, initData);
        GetComponent<Collider>().enabled = false;
    }

    public override bool CheckCollision()
    {
        return false;
    }
    
    void OnTriggerEnter(Collider other)
    {
        if( _index != 0 )
            return;
		
        BattleObject prjOwner = GetOwner();
        NSDebug.Assert(prjOwner is Unit, string.Empty);
        Unit owner = prjOwner as Unit;
		Unit otherUnit	= other.GetComponent<Unit>();
        // Comparing GetIsEnemy with the owner's keeps hits to the other side, and _hitUnitList
        // stops repeat hits on the same unit.
        if (otherUnit != null && otherUnit._stageMgr.state != UnitStateId.DEAD  &&
			!_hitUnitList.Contains(otherUnit)			&& otherUnit.GetIsEnemy()	!= owner.GetIsEnemy())
        {
			PlayHitEffect();
			otherUnit.Hit(owner.cachedTransform.forward, owner, _prjInitData._targetIsMainTarget, _prjInitData._isMultipleAttack);

            _hitUnitList.Add(otherUnit);
        }
    }
}
