/*
 * Base animation component. Init stores the owning unit and its info; the run, dead, play and stop
 * hooks are empty virtuals that subclasses override.
 */
using SimpleJSON;
using UnityEngine;


public class UnitAnimation : MonoBehaviour 
{	
	protected UnitBase _unit = null;
	protected UnitInfo _unitInfo = null;
	
	public virtual void Init(UnitBase unit, UnitInfo unitInfo)
	{
		_unit = unit;
		_unitInfo = unitInfo;
	}
	
	protected virtual void ChangeRunAnim() {}
	protected virtual void ChangeDeadAnim() {}
	
	public virtual void PlayAnim(string animName, bool resetAnim = false) {}
	public virtual void StopAnim(string animName) {}
}
