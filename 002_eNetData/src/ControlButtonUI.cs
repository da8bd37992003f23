/*
 * Handles clicks and visibility for the battle control buttons in ControlUI's button list, telling
 * buttons apart by their index in that list. A click counts only while the button is active and
 * the controlled unit is IDLE, and it is then turned into a UserCommandController command.
 * UpdateUI hides buttons during friend spawn, outside IDLE, or under AI control. Otherwise it
 * places and enables each skill button according to the selected skill slot and whether the unit's
 * action is done.
 */
using UnityEngine;

public class ControlButtonUI : BattleButtonUI {

	/// <summary>
	/// Indexes 0 to 4 and 6 are read, so the button list needs at least seven entries.
	/// </summary>
	public ControlUI _controlUI;
	
	//in local position
	public Vector3 OnTargetHit_Pos_From;
	/// <summary>
	/// Used when SetLocalPostion gets forward true; OnTargetHit_Pos_From is used otherwise.
	/// </summary>
	public Vector3 OnTargetHit_Pos_To;
	
	public override void OnClick_BattleUI (object sender)
	{
		if(!this.gameObject.activeSelf)
			return;
		
		var gameObject = sender as GameObject;

		Unit controlledUnit = TurnManager.Instance.GetControlledUnit();
		// Clicks are dropped before the base handler runs while the unit is in any state other
		// than IDLE.
		if (controlledUnit._stageMgr.state != UnitStateId.IDLE)
		{
			return;
		}
		
		base.OnClick_BattleUI(sender);
		
		// Buttons 0 and 1 send BUTTON_SKILL with their own slot index, and the asserts expect them
		// to be SkillButtonUI instances; button 6 sends slot -1.
		if(gameObject.Equals(_controlUI._buttonList[0].gameObject))
		{
			NSDebug.Assert(this is SkillButtonUI, "this is SkillButtonUI");
			NSDebug.Log("[SKILL BTN TEST] skill button clicked", LogCat.SKILL_BTN_TEST);
			UserCommandController.Inst.Do(UserCommandId.BUTTON_SKILL, 0);
		}
		if(gameObject.Equals(_controlUI._buttonList[1].gameObject))
		{
			NSDebug.Assert(this is SkillButtonUI, "this is SkillButtonUI");
			NSDebug.Log("[SKILL BTN TEST] skill button clicked", LogCat.SKILL_BTN_TEST);
			UserCommandController.Inst.Do(UserCommandId.BUTTON_SKILL, 1);
		}
		if(gameObject.Equals(_controlUI._buttonList[2].gameObject))
		{
			UserCommandController.Inst.Do(UserCommandId.BUTTON_CANCEL_TARGET);
		}
		if(gameObject.Equals(_controlUI._buttonList[3].gameObject))
		{
			UserCommandController.Inst.Do(UserCommandId.BUTTON_1_TURN_AUTO);
		}
		if(gameObject.Equals(_controlUI._buttonList[4].gameObject))
		{
			UserCommandController.Inst.Do(UserCommandId.BUTTON_END_TURN);
		}
		if(gameObject.Equals(_controlUI._buttonList[6].gameObject))
		{
			UserCommandController.Inst.Do(UserCommandId.BUTTON_SKILL, -1);
		}
	}
	
	public override void UpdateUI()
	{
		var controlledUnit = TurnManager.Instance.GetControlledUnit();
		
		// Buttons 0, 1, 3, 4 and 6 share the spawn and IDLE rules; any other button, such as 2,
		// skips this block.
		if(this.gameObject.Equals(_controlUI._buttonList[3].gameObject)
			||this.gameObject.Equals(_controlUI._buttonList[0].gameObject)
			||this.gameObject.Equals(_controlUI._buttonList[1].gameObject)
			||this.gameObject.Equals(_controlUI._buttonList[4].gameObject)
			||this.gameObject.Equals(_controlUI._buttonList[6].gameObject)
			)
		{
			// 스폰연출 끝나지 않았을 때 표시 X
			if(BattleStateManager.Instance.state == BattleStateId.FRIEND_SPAWN)
			{
				if(this.gameObject.activeSelf)
				{
					SetActive(false);
				}
			}
			else
			{
				//추가 버튼들 표시 ..
				if(controlledUnit._stageMgr.state != UnitStateId.IDLE && this.gameObject.activeSelf)
				{
					SetActive(false);
				}
				
				if( ( controlledUnit._stageMgr.state == UnitStateId.IDLE && !this.gameObject.activeSelf) 
				||  ( controlledUnit._stageMgr.state == UnitStateId.IDLE && controlledUnit._isActiveDoneAction) 
				)
				{
					// Trace for slot 0: if slot 0 is selected, the button moves forward when the
					// action is done and stays back otherwise, enabled either way. With no
					// selection (-1) it stays back and is disabled only once the action is done.
					// If the other slot is selected, it stays back and is enabled only while the
					// action is not done.
					if(this.gameObject.Equals(_controlUI._buttonList[0].gameObject))
					{
						if(_controlUI.GetSelectedSkillSlotIndex() == 0 || _controlUI.GetSelectedSkillSlotIndex() == -1)
						{
							if(_controlUI.GetSelectedSkillSlotIndex() == 0)
							{
								if(controlledUnit._isActiveDoneAction)
								{
									SetLocalPostion(true, 0);
									_controlUI.SetActive_ControllUIButton(true, 0);
								}
								else
								{
									SetLocalPostion(false, 0);
									_controlUI.SetActive_ControllUIButton(true, 0);
								}
							}
							else
							{
								if(controlledUnit._isActiveDoneAction)
								{
									SetLocalPostion(false, 0);
									_controlUI.SetActive_ControllUIButton(false, 0);
								}
								else
								{
									SetLocalPostion(false, 0);
									_controlUI.SetActive_ControllUIButton(true, 0);
								}
							}
						}
						else
						{
							_controlUI.SetActive_ControllUIButton(!controlledUnit._isActiveDoneAction, 0);
							if(controlledUnit._isActiveDoneAction)
							{
								SetLocalPostion(false, 0);
							}
							else
							{
								SetLocalPostion(false, 0);
							}
						}
					}
					
					else if(this.gameObject.Equals(_controlUI._buttonList[1].gameObject))
					{
						if(_controlUI.GetSelectedSkillSlotIndex() == 1 || _controlUI.GetSelectedSkillSlotIndex() == -1)
						{
							if(_controlUI.GetSelectedSkillSlotIndex() == 1)
							{
								if(controlledUnit._isActiveDoneAction)
								{
									SetLocalPostion(true, 1);
									_controlUI.SetActive_ControllUIButton(true, 1);
								}
								else
								{
									SetLocalPostion(false, 1);
									_controlUI.SetActive_ControllUIButton(true, 1);
								}
							}
							else
							{
								if(controlledUnit._isActiveDoneAction)
								{
									SetLocalPostion(false, 1);
									_controlUI.SetActive_ControllUIButton(false, 1);
								}
								else
								{
									SetLocalPostion(false, 1);
									_controlUI.SetActive_ControllUIButton(true, 1);
								}
							}
						}
						else
						{
							_controlUI.SetActive_ControllUIButton(!controlledUnit._isActiveDoneAction, 1);
							if(controlledUnit._isActiveDoneAction)
							{
								SetLocalPostion(false, 1);
							}
							else
							{
								SetLocalPostion(false, 1);
							}
						}
					}
					else if(this.gameObject.Equals(_controlUI._buttonList[6].gameObject))
					{
						if(_controlUI.GetSelectedSkillSlotIndex() == -1)
						{
							if(controlledUnit._isActiveDoneAction)
							{
								SetLocalPostion(true, -1);
							}
							else
							{
								SetLocalPostion(false, -1);
							}
							_controlUI.SetActive_ControllUIButton(true, -1);
							
						}
						else
						{
							if(controlledUnit._isActiveDoneAction)
							{
								SetLocalPostion(false, -1);
							}
							else
							{
								SetLocalPostion(false, -1);
							}					
							_controlUI.SetActive_ControllUIButton(!controlledUnit._isActiveDoneAction, -1);
						}
					}
					else if(this.gameObject.Equals(_controlUI._buttonList[4].gameObject))
					{
						// Reads positions from list entry 4, which is this same button: To once
						// the action is done, From before it, enabled either way.
						if(controlledUnit._isActiveDoneAction)
						{
							this.gameObject.transform.localPosition = _controlUI._buttonList[4].OnTargetHit_Pos_To;
							_controlUI.SetActive_ControllUIButton(true, 4);
						}
						else
						{
							this.gameObject.transform.localPosition = _controlUI._buttonList[4].OnTargetHit_Pos_From;
							_controlUI.SetActive_ControllUIButton(true, 4);
						}
					}
					else
					{
						SetActive(true);
						
					}
				}
			}
		}
		
		// Button 3 is hidden while selecting or outside IDLE and shown otherwise. Off a real grid
		// position it is hidden again, and button 2 is turned on instead.
		if(this.gameObject.Equals(_controlUI._buttonList[3].gameObject) && !(controlledUnit._controller is AIUnitController))
		{
			if(IsSelector_DoingSelecting() || controlledUnit._stageMgr.state != UnitStateId.IDLE)
			{
				if(this.gameObject.activeSelf)
				{
					SetActive(false);
				}
			}
			if( !IsSelector_DoingSelecting() 
				&& controlledUnit._stageMgr.state == UnitStateId.IDLE 
				&& !this.gameObject.activeSelf )
			{
				SetActive(true);
				
			}
			if(this.gameObject.activeSelf && !controlledUnit._isRealGridPosition)
			{
				SetActive(false);
							if(_controlUI._buttonList[2].gameObject != null && !_controlUI._buttonList[2].gameObject.activeSelf)
							{
								_controlUI._buttonList[2].gameObject.SetActive(true);
							}
			}
		}
		
		// Last pass: under an AI controller these buttons end hidden, whatever the earlier steps
		// activated.
		if(this.gameObject.Equals(_controlUI._buttonList[4].gameObject) 
			|| this.gameObject.Equals(_controlUI._buttonList[3].gameObject)
			|| this.gameObject.Equals(_controlUI._buttonList[0].gameObject)
			|| this.gameObject.Equals(_controlUI._buttonList[1].gameObject)
			|| this.gameObject.Equals(_controlUI._buttonList[6].gameObject)
			)
		{
			if( controlledUnit._controller is AIUnitController && this.gameObject.activeSelf)
			{
				SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// True when any of the three selectors holds a selection: a selected tile, a displayed
	/// instant-buff target, or a drop-place tile.
	/// </summary>
	protected bool IsSelector_DoingSelecting()
	{
		if(BattleObjectSelector.Inst.GetSelectedTile() == null
		&& !BattleObjectSelector_InstantBuff.Inst.TargetDisplayed()
		&& DropPlaceSelector.Inst._selectedTile == null
			)
		{
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// Places this button at To or From and passes the same choice and slot index on to ControlUI,
	/// if one is assigned.
	/// </summary>
	public void SetLocalPostion(bool forward = true, int skillSlotIndex = -1)
	{
		if(forward)
		{
			this.gameObject.transform.localPosition = OnTargetHit_Pos_To;
			
			if(_controlUI != null)
			{
				_controlUI.SetLocalPostion(forward, skillSlotIndex);
			}
		}
		else
		{
			this.gameObject.transform.localPosition = OnTargetHit_Pos_From;				
			
			if(_controlUI != null)
			{
				_controlUI.SetLocalPostion(forward, skillSlotIndex);
			}
		}
	}
}
