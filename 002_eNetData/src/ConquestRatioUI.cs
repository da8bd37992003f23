/*
 * Shows the player's conquest territory as two progress bars and a count. While the dialog is
 * open, a coroutine calls RefreshUI once a second, and each refresh runs SetProgress, which reads
 * area counts from the shared conquest state.
 */
using System.Collections;
using UnityEngine;

[System.Obsolete("UserInfoUI로 대체되었습니다.")]
public class ConquestRatioUI : wUIDialog
{
	public UIProgressBar AttackedArea;

	public UIProgressBar OccupyArea;

	public UILabel TerritoryCountLb;

	/// <summary>
	/// Loop condition for UpdateProgressBar; OnOpen sets it and OnClose clears it, so the loop ends
	/// at its next check after closing.
	/// </summary>
	private bool _timeUpdate = true;

	public ConquestRatioUI()
		: base(eUI.ConquestRatio)
	{
	}

	public override void OnOpen(params object[] parameters)
	{
		base.OnOpen();
		_timeUpdate = true;
		StartCoroutine(UpdateProgressBar());
	}

	public override void OnRefreshUI()
	{
		base.OnRefreshUI();
		SetProgress();
	}

	public override void OnUpdate()
	{
		base.OnUpdate();
		// A finished tutorial touch step for the buff info opens that dialog as if its button were
		// clicked.
		if (Tutorial.IsTouchActionFinished(TutorialAction.eEventTouchType.Conquest_ShowBuffUITouch, false, true))
		{
			OnClick_OpenBuffUI();
		}
	}

	public override void OnClose()
	{
		base.OnClose();
		_timeUpdate = false;
		StopCoroutine("UpdateProgressBar");
	}

	public void SetProgress()
	{
		float activeAreaCount = ns.Single<GameInfo>.Instance.Conquest.ActiveAreas.AreaCount;
		float territoryAreaCount = ns.Single<GameInfo>.Instance.Conquest.Territory.AreaCount;
		float revengeAreaCount = ns.Single<GameInfo>.Instance.Conquest.Revenge.RevengeAreaCount;
		// Both bars are fractions of the active areas: 20 active, 5 owned and 2 revenge give
		// occupy 0.25, attacked 0.15 and the label "5 / 20".
		float occupyRatio = territoryAreaCount / activeAreaCount;
		float attackedRatio = (territoryAreaCount - revengeAreaCount) / activeAreaCount;
		AttackedArea.value = attackedRatio;
		OccupyArea.value = occupyRatio;
		TerritoryCountLb.text = territoryAreaCount + " / " + activeAreaCount;
	}

	private IEnumerator UpdateProgressBar()
	{
		while (_timeUpdate)
		{
			RefreshUI();
			yield return new WaitForSeconds(1f);
		}
	}

	public void OnClick_OpenBuffUI()
	{
		UIManager.Instance.OpenConquestBuffInfoUI();
	}
}
