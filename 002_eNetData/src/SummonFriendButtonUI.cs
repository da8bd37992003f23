/*
 * Battle button whose click only runs the base handler and whose refresh does nothing.
 */
using UnityEngine;

public class SummonFriendButtonUI : BattleButtonUI
{
	public override void OnClick_BattleUI(object sender)
	{
		//현재는 아무 동작 안함.
		base.OnClick_BattleUI (sender);
	}

	public override void UpdateUI()
	{
	}
}
