/*
 * Camera state that relies only on the base enable and disable behaviour.
 */
using UnityEngine;

public class BattleCamState_Zoom : BattleCamState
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
