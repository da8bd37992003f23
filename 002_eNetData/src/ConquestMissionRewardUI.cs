/*
 * Dialog that holds the conquest mission reward list and starts in the closed state through its
 * open/close controller; each UI refresh rebuilds the list in a coroutine.
 */
using UnityEngine;

public class ConquestMissionRewardUI : wUIDialog
{
	// ui ----------------------------------
	public ConquestSmoothOpenCloseUIController _controller;
	public ConquestMissionRewardScrollView	_scrollView	= new ConquestMissionRewardScrollView();
	// -------------------------------------

	public ConquestMissionRewardUI() : base( eUI.ConquestMissionReward )
	{
	}

	public override void Initialize()
	{
		base.Initialize();
		_controller.initialize( ConquestSmoothOpenCloseUIController.eState.Close );
	}

	public override void OnRefreshUI()
	{
		StartCoroutine( _scrollView.coRefresh( true ) );
	}
}
