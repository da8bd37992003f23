using System.Collections.Generic;
using UnityEngine;
using ns;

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
		scBattle battleScene = Single<SceneManager>.Instance.CurrScene as scBattle;
		scBattle_InitFromAdventureBattle init = battleScene.battleInit as scBattle_InitFromAdventureBattle;

		SD_AdventureBattleResult sd = new SD_AdventureBattleResult();
		sd.dungeonIndex = init._dungeonIndex;
		sd.FieldId = init._fieldIndex;
		sd.FieldType = init._fieldType;
		sd.resultInfo = new BattleResultInfo(_resultInfo);
		sd._deckHeroList = new List<eNetData.Common.DeckHero>(BattleRecord.Inst._deckHeroList);

		Single<SceneManager>.Instance.ChangeScene(eScene.Territory, sd);
	}
}
