/*
 * Building info UI that hides the unit-type disadvantage effect on init and, when its target is a
 * map object owned by a destructible object, takes that object's UI offsets.
 */
using UnityEngine;

public class BattleBuildingInfoUI : BattleObjectInfoUI {
	
	public override void Init (BattleUI battleUI, BUIElementArgs args = null)	{
		base.Init (battleUI);
		
		_unitTypeDisadvantageFxObj.SetActive(false);
	}
	public override void SetTargetInfo (BattleObject bo)
	{
		base.SetTargetInfo(bo);
		
		if(bo is MapObject)
		{
			var mapObj = bo as MapObject;
			if(mapObj.owner is DestructibleObject)
			{
				var destObj = mapObj.owner as DestructibleObject;
				_ui_offset_y = destObj._ui_offset_y;
				_ui_offset_x = destObj._ui_offset_x;
			}		
		}
		
	}
}
