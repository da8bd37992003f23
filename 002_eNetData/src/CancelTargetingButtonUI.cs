/*
 * Shows this button while any selector is mid-selection and hides it otherwise, but it always ends
 * hidden when an AI controls the unit.
 */
using UnityEngine;

public class CancelTargetingButtonUI : ControlButtonUI {
	
	public override void  UpdateUI ()
	{
		if( IsSelector_DoingSelecting() && !this.gameObject.activeSelf )
		{
			SetActive(true);
		}
		
		if( !IsSelector_DoingSelecting() && this.gameObject.activeSelf )
		{
			SetActive(false);
		}
		Unit controlledUnit = TurnManager.Instance.GetControlledUnit();
		if(controlledUnit._controller is AIUnitController && this.gameObject.activeSelf)
		{
			SetActive(false);
		}
		
	}
	
}
