/*
 * Keeps a battle object's hp and max hp in CrushedInt wrappers behind int properties. NeedHeal is
 * true when hp is below max hp times the AI heal rate; for example, max 100 with rate 0.3 means
 * below 30.
 */
using UnityEngine;

public class InitData_BattleObject
{
}

[System.Serializable]
public class BattleObjectVars
{
	protected						CrushedInt		_hp											= new CrushedInt();
	protected						CrushedInt		_maxHp										= new CrushedInt();

	#region	: Property
	public										int			hp				{ get { return _hp.Value;						} set { _hp.Value = value;					} }
	public	virtual						int			maxHp			{ get { return _maxHp.Value;					} set { _maxHp.Value = value;				} }
	#endregion

	public bool NeedHeal()
	{
		if (hp < maxHp * BattleParam.Inst._AI_Buff._hpRate_NeedHeal)
			return true;

		return false;
	}
}
