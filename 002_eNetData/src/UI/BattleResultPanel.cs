using UnityEngine;

/// <summary>
/// Battle result panel. Ready prepares it hidden at the end of a battle; SetBattleResultInfo shows
/// it with the result, and its animation hands over to the reward card round. A guild battle also
/// fills the guild battle reward part.
/// </summary>
public class BattleResultPanel : BattleUI_Element
{
	public Animator _animator;
	public BattleReward_CardSelect _cardSelect;
	public BattleReward_GuildBattle _guildBattleReward;

	[HideInInspector]
	public BattleResultInfo _resultInfo;

	public void Ready()
	{
		_resultInfo = null;
		_cardSelect.Init(this);
		SetActive(false);
	}

	public void SetBattleResultInfo(BattleResultInfo info)
	{
		_resultInfo = info;

		if (_guildBattleReward != null && info._guildbattleResult != null)
			_guildBattleReward.SetGuildBattleResult(info);

		SetActive(true);
		_animator.speed = 1.0f;
	}

	public void On_StartSelectCard()
	{
		_cardSelect.StartSelectCard();
	}

	public void startGuildBattleProgressBarEffect()
	{
		if (_guildBattleReward != null && _resultInfo != null && _resultInfo._guildbattleResult != null)
			_guildBattleReward.startProgressBarEffect();
	}

	/// <summary>
	/// Leaves a repeated adventure battle for the territory with its result, where the next round
	/// is started.
	/// </summary>
	public void OnBattleExit_ReChallenge()
	{
		PauseMenuPanel.Process_AdventureBattle_Cancel(_resultInfo, eBattleExitType.RECHALLENGE);
	}

	/// <summary>
	/// Leaves the battle with its result as the pause menu leaves each mode: an adventure battle for the
	/// territory, where the next stage's detail or the stage page opens, a guild battle for its fight
	/// dialog, a conquest battle for the conquest map, a mode with no result scene for the territory as
	/// it is.
	/// </summary>
	public void OnBattleExit()
	{
		((PauseMenuPanel)BattleUI.Instance.GetUI(BattleUI_ID.PAUSE_MENU_PANEL)).CancelBattle(_resultInfo);
	}

	public void OnBattleExit_NextDungeon()
	{
		PauseMenuPanel.Process_AdventureBattle_Cancel(_resultInfo, eBattleExitType.NEXTDUNGEON);
	}

	public void OnBattleExit_StagePage()
	{
		PauseMenuPanel.Process_AdventureBattle_Cancel(_resultInfo, eBattleExitType.STAGEPAGE);
	}
}
