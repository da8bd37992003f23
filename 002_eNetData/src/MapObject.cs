/*
 * Lets a single map object act as a BattleObject by forwarding to the MapObjectSet that owns it.
 * HP, max HP, healing need, unit type and hits come from the owner only when it is a
 * DestructibleObject. Otherwise they fall back to 0, false, -1 or nothing. The type checks are
 * false on a null owner, but IsDecoration dereferences the owner.
 */
using UnityEngine;


// for compatibility with BattleObject
public class MapObject : BattleObject
{
    [SerializeField]
    private MapObjectSet _owner;

    public MapObjectSet owner
    {
        get { return _owner; }
    }

    public override int hp
    {
        get { return IsDestructible() ? (_owner as DestructibleObject)._vars.hp : 0; }
    }

    public override int maxHp
    {
        get { return IsDestructible() ? (_owner as DestructibleObject)._vars.maxHp : 0; }
    }

    public override bool NeedHeal()
    {
        return IsDestructible() ? (_owner as DestructibleObject)._vars.NeedHeal() : false;
    }

    public override UnitTypeInfo GetUnitTypeInfo()
    {
        // With no destructible owner, the type is -1, and that value is still passed to the table
        // lookup.
        int unitType = GetUnitType();
        return DbManager.Instance._data_UnitType.GetUnitTypeInfo(unitType);
    }

    public override int GetUnitType()
	{		
        if (IsDestructible())
        {
            DestructibleObject destOwner = _owner as DestructibleObject;
            return destOwner._unitType;
        }
		return -1;
	}

    public void Init(MapObjectSet owner)
    {
        _owner = owner;
    }

	public bool IsDestructible()
	{
		return _owner is DestructibleObject;
	}

	public bool IsAttackable()
	{
		return _owner is AttackableObject;
	}

    public bool IsDecoration()
    {
        bool isDecoration = false;
        if (_owner._moInfo != null && _owner._moInfo.isDecoration == true)
        {
            isDecoration = true;
        }
        return isDecoration;
    }

	/// <summary>
	/// Every child of a set sends hits here, so damage reaches the owner's single HP pool; this
	/// object is passed on as the spot where the effect plays.
	/// </summary>
	public override void Hit(Vector3 hitDirection, BattleObject attackObject, bool isMainTarget = true, bool isMultipleAttack = false)
	{
		if(IsDestructible())
		{
			DestructibleObject owner = _owner as DestructibleObject;
			owner.Hit(this, hitDirection, attackObject, isMainTarget, isMultipleAttack);
		}
	}
}
