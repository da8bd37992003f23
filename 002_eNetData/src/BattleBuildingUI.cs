/*
 * Creates one BattleBuildingInfoUI for each destructible object the game manager holds at init and
 * anchors it to a "UIPos" child when the object has one. Each UpdateUI call refreshes every entry
 * whose target still exists and deactivates the entries whose target is gone.
 */
using System.Collections.Generic;

using UnityEngine;

public class BattleBuildingUI : BattleUI_Element {

	public GameObject _battleBuildingInfoUI_Prefab;
	public List<BattleBuildingInfoUI> _buildingInfoUIList = new List<BattleBuildingInfoUI>();
	
	public override void Init (BattleUI battleUI, BUIElementArgs args = null)
	{
		base.Init (battleUI);
		
		foreach(var destObj in GameManager.Instance._destObjects)
		{
			AddBuildingInfoUI(destObj);
		}
	}

	public void AddBuildingInfoUI(DestructibleObject destObj)
	{
		var battleBuildingInfoUIObj = Object.Instantiate(_battleBuildingInfoUI_Prefab) as GameObject;
		var battleBuildingInfoUI = battleBuildingInfoUIObj.GetComponent<BattleBuildingInfoUI>();
		battleBuildingInfoUI.Init (_battleUI);
		
		var findTrsfm = destObj._cachedTransform.FindChild("UIPos");
		if(findTrsfm == null)
		{
			battleBuildingInfoUI._target = destObj._cachedTransform;
		}
		else
		{
			battleBuildingInfoUI._target = findTrsfm;
		}
		// Only the first child map object supplies target info and side, so every destructible
		// object needs at least one child map object here.
		var mapObj = destObj.GetChildMapObjList()[0];
		battleBuildingInfoUI.SetTargetInfo(mapObj);
		battleBuildingInfoUI.PostInit();
		
		battleBuildingInfoUIObj.transform.parent = this.transform;
		battleBuildingInfoUI.SetPosition();
		// Enemy-side buildings get an X scale of -1, which mirrors the info UI horizontally.
		if(mapObj.GetIsEnemy())
		{
			battleBuildingInfoUIObj.transform.localScale = new Vector3(-1,1,1);
		}
		else
		{
			battleBuildingInfoUIObj.transform.localScale = new Vector3(1,1,1);
		}
		
		this._buildingInfoUIList.Add(battleBuildingInfoUI);		
	}

	public override void UpdateUI ()
	{
		foreach(BattleBuildingInfoUI battleBuildingInfoUI in this._buildingInfoUIList)
		{
			// Entries are never removed from the list when their target disappears; they are
			// deactivated, and only if they are still active.
			if(battleBuildingInfoUI.targetObject == null)
			{
				if(battleBuildingInfoUI.gameObject.activeSelf)
					battleBuildingInfoUI.Deactivate();
			}
			else
			{
				battleBuildingInfoUI.UpdateUI();	
			}			
		}
	}
}
