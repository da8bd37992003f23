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
	/// Leaves the adventure battle for the territory with its result; the next stage's detail or the
	/// stage page opens there. A guild battle goes back to its fight dialog, a conquest battle to the conquest map with
	/// its result.
	/// </summary>
	public void OnBattleExit()
	{
		scBattle battle = ns.Single<SceneManager>.Instance.CurrScene as scBattle;
		if (battle != null && battle._battleSceneInfo._battleMode == BattleMode.GUILD_BATTLE)
			PauseMenuPanel.Process_GuildBattle_Cancel(_resultInfo);
		else if (battle != null && battle._battleSceneInfo._battleMode == BattleMode.CONQUEST)
			PauseMenuPanel.Process_ConquestBattle_Cancel(_resultInfo);
		else
			PauseMenuPanel.Process_AdventureBattle_Cancel(_resultInfo);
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
