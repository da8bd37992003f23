/*
 * Shows the area pattern of the controlled unit's skill slot as tiles and resolves a drop of that
 * pattern onto a map tile. SetActive(true) records the slot and skill and builds tiles facing the
 * unit's forward. OnDrop checks that the tile is within the slot's range, moves the pattern there
 * and asks the user controller to act from each tile in the pattern until one action succeeds,
 * then hides itself. UpdateObject hides the indicator once control passes from the user's unit to
 * an AI unit.
 */
using System;
using UnityEngine;

public class SkillRadius : SkillRadiusBase {
	
	public GameObject _radiusTilePrefab;
	
	int _skillSlotIndex;
	SkillInfo _skillInfo;
	
	UnitController _ownerUnitCtrl;
	
	public override void Init() {
		
		base.Init();
		
		SetActive(false, null);
	}
	
	/// <summary>
	/// Turning it off resets the slot to -1, which RemakeTiles treats as nothing to rebuild.
	/// </summary>
	public void SetActive(bool active, SkillInfo skillInfo = null, int skillSlotIndex = -1) {
		
		gameObject.SetActive(active);
		
		if (active == true) {
			// 기존거 치우고
			ClearTiles();
			
			_skillSlotIndex = skillSlotIndex;
			_skillInfo = skillInfo;
			
			var unit = TurnManager.Instance.GetControlledUnit();
						
			var tempArray = unit._controller.GetSkillRadiusArray(_skillSlotIndex);
			MakeTiles(tempArray, _radiusTilePrefab, unit.cachedTransform.forward);
			
			_ownerUnitCtrl = unit._controller;
		}
		else {
			_skillSlotIndex = -1;
			_skillInfo = null;
			_ownerUnitCtrl = null;
			
			ClearTiles();
		}
	}
	
	/// <summary>
	/// Rebuilds the pattern against the current forward of whichever unit is controlled now.
	/// </summary>
	public void RemakeTiles() {
			
		if (_skillSlotIndex == -1) {
			return;
		}
			
		ClearTiles();

        var unit = TurnManager.Instance.GetControlledUnit();

        var tempArray = unit._controller.GetSkillRadiusArray(_skillSlotIndex);
        MakeTiles(tempArray, _radiusTilePrefab, unit.cachedTransform.forward);
	}
	
	// 드랍 조건에 맞지 않으면 false 리턴
	public bool OnDrop(Tile droppedTile) {
		
		// The range check uses the unit's grid position, while the pattern below is centred on the
		// dropped tile.
		var unit = TurnManager.Instance.GetControlledUnit();
		
		NSDebug.Assert(_skillSlotIndex != -1, String.Empty);
		
		var range = unit._controller.GetRangeArray(_skillSlotIndex);
		var highlightedTiles = TileHighlight.FindHighlight(unit.gridPosition, range, range.Length);
		
		if (highlightedTiles.Contains(droppedTile) == false) {
			return false;
		}
		
		SetPosition(droppedTile.cachedTransform.position);
		
		var withTileHightlight = true;
		
		NSDebug.Assert(unit._controller is UserUnitController, String.Empty);
		var controller = unit._controller as UserUnitController;
			
		NSDebug.Assert(
			(_skillInfo.TargetFaction == SkillTargetType.ALLY_IN_RADIUS ||
				_skillInfo.TargetFaction == SkillTargetType.ENEMY_IN_RADIUS)
			, "_skillInfo.TargetFaction == SkillTargetType.ALLY_IN_RADIUS || _skillInfo.TargetFaction == SkillTargetType.ENEMY_IN_RADIUS"
			);
		
		var tempArray = unit._controller.GetSkillRadiusArray(_skillSlotIndex);
		var highlightedTiles2 = TileHighlight.FindHighlight(droppedTile.gridPosition, tempArray, tempArray.Length);
		
		// Stops at the first tile for which the controller reports a successful action.
		foreach (var tile in highlightedTiles2) {
			if (controller.DoActionFromTile(droppedTile, tile, withTileHightlight, _skillSlotIndex, _skillInfo)) {
				
				SetActive(false);
				return true;
			}
		}
		// 사용하지 못했으면 false 리턴
		return false;
	}
	
	/// <summary>
	/// Same range test as OnDrop, but true means the tile is outside the range.
	/// </summary>
	public bool CheckOutOfRange(Tile droppedTile) {
	
		var unit = TurnManager.Instance.GetControlledUnit();
		var range = unit._controller.GetRangeArray(_skillSlotIndex);
		var highlightedTiles = TileHighlight.FindHighlight(unit.gridPosition, range, range.Length);
		
		if (highlightedTiles.Contains(droppedTile) == false) {
			return true;
		}
		return false;
	}
	
	// 프레임 검사..
	public override void UpdateObject() {
		
		if (this.gameObject.activeSelf == false) {
			return;
		}
		
		var currentControlledUnit = TurnManager.Instance.GetControlledUnit();
		
		// Hides the indicator only when it was opened for a user-controlled unit and control now
		// belongs to a different, AI-controlled unit.
		if (_ownerUnitCtrl is UserUnitController && 
				Equals(currentControlledUnit._controller, _ownerUnitCtrl) == false &&
				currentControlledUnit._controller is AIUnitController) {
			
			SetActive(false);
		}
	}
}
