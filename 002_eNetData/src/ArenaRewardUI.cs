/*
 * Switches the arena reward dialog between its reward page and its grade page. Both tab handlers
 * go through SetTab, which activates one page, colours the active tab white and the other grey,
 * and applies the colours.
 */
using UnityEngine;

public class ArenaRewardUI : wUIDialog
{
	public ArenaRewardUI() : base(eUI.ArenaReward)
	{
	}

	public UIButton _tabReward;
	public UIButton _tabGrade;

	public GameObject _gradePage = null;
	public GameObject _rewardPage = null;

	enum eArenaRewardTab
	{
		REWARD,
		GRADE,
	}
	/// <summary>
	/// Starts as REWARD without SetTab being called, so the page states come from the scene until a
	/// tab is clicked.
	/// </summary>
	eArenaRewardTab _currentTab = eArenaRewardTab.REWARD;

	void SetTab(eArenaRewardTab tab)
	{
		_currentTab = tab;
		_rewardPage.SetActive(tab == eArenaRewardTab.REWARD);
		_gradePage.SetActive(tab == eArenaRewardTab.GRADE);


		_tabReward.defaultColor = (_currentTab == eArenaRewardTab.REWARD) ? Color.white : Color.gray;
		_tabGrade.defaultColor = (_currentTab == eArenaRewardTab.GRADE) ? Color.white : Color.gray;

		// Passing true makes NGUI apply the new default colour at once instead of fading to it.
		_tabReward.UpdateColor(true);
		_tabGrade.UpdateColor(true);
	}

	public void OnClick_RewardPage()
	{
		// Clicking the tab that is already current does nothing.
		if (_currentTab == eArenaRewardTab.REWARD)
			return;

		SetTab (eArenaRewardTab.REWARD);
	}

	public void OnClick_GradePage()
	{
		if (_currentTab == eArenaRewardTab.GRADE)
			return;

		SetTab (eArenaRewardTab.GRADE);
	}
}
