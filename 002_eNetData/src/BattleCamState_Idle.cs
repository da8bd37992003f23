/*
 * Camera state with no behaviour beyond the base class enabling and disabling itself.
 */
using UnityEngine;

// 카메라 컨트롤 제거
public class BattleCamState_Idle : BattleCamState
{
	public override void OnEnter(BattleCamStateArgs args = null)
	{
		base.OnEnter(args);
	}

	public override void OnExit()
	{
		base.OnExit();
	}
}
