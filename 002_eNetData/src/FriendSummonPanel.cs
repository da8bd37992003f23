/*
 * Popup panel for friend summons whose methods all have empty bodies.
 */
using UnityEngine;
using eNetData.Common;

public class FriendSummonPanel : BattlePopUpPanel
{
	private void InitData()
	{
	}

	private void SortFriendList()
	{
	}

	private void CreateFriendSummonInfoUIList()
	{
	}

	public void Update_FriendHero_NextUseTime(string friendKey, long nextUseTime)
	{
	}
}
