/*
 * Controls the conquest map scene on top of SceneBase. OnSceneReady builds the map, opens a fixed
 * set of conquest dialogs, registers tutorial actions and scrolls the map to the last attacked
 * area. OnRecvSceneData takes a battle result and updates territory, rank, inventory, battle log
 * and last-attack state in GameInfo. It then runs the map's result coroutine, and when that
 * finishes it broadcasts UpdateConquestArea with every touched area id. RegisterDelegate wires
 * message ids to handlers that mostly refresh or close open dialogs. The open and close coroutines
 * play cloud transition effects while the touch protector is on; the close coroutine then switches
 * scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class scConquest : SceneBase
{
	[HideInInspector]
	public bool isDebug_Tutorial = false;

	public int Tutorial_Step = 0;

	public ConquestMapController _conquestMap;

	/// <summary>
	/// Holds the open effect between loading and playing in ShowSceneOpenEffect; null means it is
	/// not loaded yet, or it was already played and destroyed.
	/// </summary>
	private Animation _fxCloudOpen = null;

	public override void OnRecvSceneData(SceneData data)
	{
		switch (data.DataType)
		{
		case eSceneDataType.AreaBattleResult:
			{
				// Collects every area id whose display must be rebuilt. It is sent only after the
				// result coroutine completes.
				UpdateConquestAreaParam updateMaps = new UpdateConquestAreaParam();

				ConquestMapAreaInfo targetMapInfo = null;
				bool isWin = false;
				bool isChangeMatchingTimer = false;

				long remainedTime = 0L;
				string logID = null;

				// ---------------------------------------------------------------------------------------------
				if(_conquestMap != null)
					_conquestMap.SetAreaRealtimeUpdate(false);

				// 答辞情報を取得
				SD_AreaBattleResult battleData = data as SD_AreaBattleResult;
				// ---------------------------------------------------------------------------------------------
				if(ns.Single<GameInfo>.Instance.Conquest.LastAttackArea.HasData()) {
					// The area pending from an earlier lost attack is queued for refresh whatever
					// this battle's outcome.
					updateMaps.AddArea(ns.Single<GameInfo>.Instance.Conquest.LastAttackArea.AreaID);
				}
				// ---------------------------------------------------------------------------------------------
				if (battleData != null)
				{
					// targetMapInfo stays null when the result carries no area, and later steps
					// then fall back to index 0.
					targetMapInfo = battleData.areaData;
					if(battleData.areaData != null) {
						updateMaps.AddArea(battleData.areaData.index);
					}

					// リザルトの情報アリア場合
					ns.Single<GameInfo>.Instance.Alarm.ClearNewItemList();
					if (battleData.resultInfo != null && battleData.userHeroDeckList != null)
					{
						for (int j = 0; j < battleData.userHeroDeckList.Count; j++)
						{
							eNetData.Common.DeckHero unitInfo = battleData.userHeroDeckList[j];
							if (unitInfo == null)
								continue;
						}
					}

					if (battleData.resultInfo != null)
					{
						isWin = battleData.resultInfo._isWin;
						// When BGM volume is 0.01 or below, a sound effect signals the outcome
						// instead of a music track.
						if(PlayerPrefsManager.GetBGMVolume() > 0.01f) 
							SoundManager.Instance.PlayBgm((isWin) ?
								ns.eSoundBGM.MatchingFinish.ToString() : ns.eSoundBGM.DefeatFinish.ToString(), false);
						else
							SoundManager.Instance.PlayEffectSound((isWin) ?
								ns.eSoundSE.MatchingFinish.ToString() : ns.eSoundSE.DefeatFinish.ToString(), false);

					}

					// 勝利した場合
					if (battleData.resultInfo != null && battleData.resultInfo._isWin) 
					{
						// 뺏은 영토 수
						if(battleData.areaData != null) {
							// The conquest-area goal counts 1 only when the area was not already
							// owned, so this check must run before AddArea below.
							if(!ns.Single<GameInfo>.Instance.Conquest.Territory.CheckTerritory(battleData.areaData.index)) {
								ns.Single<GameInfo>.Instance.MissionAchi.event_GoalRequiered(eNetData.Common.eGoalType.CONQUESTAREA, 1);
							}
							
							ns.Single<GameInfo>.Instance.Conquest.Territory.AddArea(battleData.areaData.index);

							// An open review dialog redraws its info, reward and buff views to
							// match the new territory.
							ConquestReviewUI reviewUI = UIManager.Instance.FindDialog<ConquestReviewUI>(eUI.ConquestReview);
							if(null != reviewUI) {
								reviewUI.refreshSubUi(ConquestReviewUI.eSubType.Info);
								reviewUI.refreshSubUi(ConquestReviewUI.eSubType.Reward);
								reviewUI.refreshSubUi(ConquestReviewUI.eSubType.Buff);
								reviewUI.refreshGetRewardButton();
							}
						}
					}
					if (battleData.resultInfo != null && battleData.resultInfo._conquestResult != null)
					{
						MyConquestRankData rankData = ns.Single<GameInfo>.Instance.Conquest.Rank.MyRankInfo;
						// Score, wins and losses are overwritten with the server's values, not
						// added to.
						rankData.Score = battleData.resultInfo._conquestResult.LastScore;
						rankData.Win = battleData.resultInfo._conquestResult.Win;
						rankData.Lose = battleData.resultInfo._conquestResult.Lose;

						// Each reward item goes into the inventory and is flagged as new for the
						// alarm.
						foreach(eNetData.Common.Item resultItem in battleData.resultInfo._conquestResult.ItemList) 
						{
							ns.Single<GameInfo>.Instance.ItemInven.AddItem(resultItem);
							ns.Single<GameInfo>.Instance.Alarm.AddNewItem(resultItem.ID);
							ns.Single<GameInfo>.Instance.Alarm.IsNewItem();
						}

						// Only a lost battle with a log id sets logID and remainedTime, the time
						// left until the log's TimeTS plus 3600. Both gate the loss branch further
						// down.
						if(!battleData.resultInfo._isWin && battleData.resultInfo._conquestResult.Log != null 
						   && !string.IsNullOrEmpty(battleData.resultInfo._conquestResult.Log.LogID)) 
						{
							logID = battleData.resultInfo._conquestResult.Log.LogID;
							remainedTime = GameServer.Instance.GetRemainedTime(battleData.resultInfo._conquestResult.Log.TimeTS + 3600L);
						}

						// Any result with a log id, won or lost, is appended to the battle log.
						if(battleData.resultInfo._conquestResult.Log != null && !string.IsNullOrEmpty(battleData.resultInfo._conquestResult.Log.LogID)) 
						{
							ns.Single<GameInfo>.Instance.Conquest.BattleLog.AddLog(battleData.resultInfo._conquestResult.Log);
						}

						if(battleData.resultInfo._conquestResult.PlunderMissionRewardItem != null) 
						{
							eNetData.Common.Item missionReward = battleData.resultInfo._conquestResult.PlunderMissionRewardItem;
							ns.Single<GameInfo>.Instance.ItemInven.AddItem(missionReward);
							ns.Single<GameInfo>.Instance.Alarm.AddNewItem(missionReward.ID);
							ns.Single<GameInfo>.Instance.Alarm.IsNewItem();

							// Copies the map's plunder counters from the result into Plunder,
							// alongside the mission reward just granted.
							eNetData.Common.ConquestMapPlunderData conquestMapRewardData = new eNetData.Common.ConquestMapPlunderData();
							conquestMapRewardData.MapID = battleData.resultInfo._conquestResult.MapID;
							conquestMapRewardData.PlunderMissionResetTime = battleData.resultInfo._conquestResult.PlunderMissionResetTime;
							conquestMapRewardData.PlunderMissionRewardCount = battleData.resultInfo._conquestResult.PlunderMissionRewardCount;
							ns.Single<GameInfo>.Instance.Conquest.Plunder.updateData(conquestMapRewardData, true);
						}

						ConquestReviewUI reviewUI = UIManager.Instance.FindDialog<ConquestReviewUI>(eUI.ConquestReview);
						if(null != reviewUI) {
							reviewUI.refreshSubUi(ConquestReviewUI.eSubType.Rank);
						}

						ConquestMissionRewardUI conquestMissionRewardUI = UIManager.Instance.FindDialog<ConquestMissionRewardUI>(eUI.ConquestMissionReward);
						if(null != conquestMissionRewardUI) {
							conquestMissionRewardUI.RefreshUI();
						}
					}
				}
				// 攻撃結果を確認してタイルの情報を表示
				int changeMapID = 0;
				// changeMapID ends as the area passed to InactiveDatas. When both a pending attack
				// and a revenge area apply, the revenge area wins; when neither applies it stays
				// 0.
				if(isWin)
				{
					if(ns.Single<GameInfo>.Instance.Conquest.LastAttackArea.HasData()) {
						int resetAreaID = ns.Single<GameInfo>.Instance.Conquest.LastAttackArea.AreaID;

						// A win clears the pending last attack, so its timer is stopped and its
						// area queued for redraw.
						GameTimer.Instance.Stop("ConquestLastAttackEnd");
						ns.Single<GameInfo>.Instance.Conquest.LastAttackArea.ClearData();
						updateMaps.AddArea(resetAreaID);
						changeMapID = resetAreaID;
					}
					if (targetMapInfo != null && ns.Single<GameInfo>.Instance.Conquest.Revenge.HasArea(targetMapInfo.index)) {
						ns.Single<GameInfo>.Instance.Conquest.Revenge.RemoveArea(targetMapInfo.index);
						updateMaps.AddArea(targetMapInfo.index);
						changeMapID = targetMapInfo.index;
					}

					// add round tile 
					updateMaps.AddArea(_conquestMap.makeConquestNeighboringTiles());
				}
				else
				{
					// 失敗したらリセット
					if (targetMapInfo != null && targetMapInfo.index > 0
					    && remainedTime > 0L && string.IsNullOrEmpty(logID) == false)
					{
						// This branch needs a non-empty logID, which is set only when resultInfo
						// and _conquestResult exist, so the dereferences below rely on that.
						isChangeMatchingTimer = true;

						ns.Single<GameInfo>.Instance.Conquest.LastAttackArea.SetData(battleData.resultInfo._conquestResult.LastAttackMapID,
						                                                             battleData.resultInfo._conquestResult.LastAttackLog,
						                                                             battleData.resultInfo._conquestResult.LastAttackTimeTS);
						changeMapID = targetMapInfo.index;
					}
				}

				// ---------------------------------------------------------------------------------------------
				_conquestMap.InactiveDatas(changeMapID);

				// The result animation runs first. Realtime updates stay off until its callback
				// turns them back on and sends the collected ids, which
				// delegate_OnUpdateConquestArea below handles.
				base.StartCoroutine(_conquestMap.ConquestBattleResult((targetMapInfo != null ? targetMapInfo.index : 0), isWin, isChangeMatchingTimer,
				                                                      delegate {
					if(_conquestMap != null)
						_conquestMap.SetAreaRealtimeUpdate(true);
					// ---------------------------------------------------------------
					ns.Single<MessageSender>.Instance.SendMessage(eMessage.UpdateConquestArea, updateMaps);
				}));
			}
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Binds each message id to one handler below.
	/// </summary>
	protected override void RegisterDelegate()
	{
		AddMessageDelegate(eMessage.UpdateConquestArea, new MessageDelegate(this.delegate_OnUpdateConquestArea));
		AddMessageDelegate(eMessage.UpdateConquestAttackDeck, new MessageDelegate(this.delegate_OnUpdateConquestAttackDeck));
		AddMessageDelegate(eMessage.ResetConquestHeroUsing, new MessageDelegate(this.delegate_OnResetConquestHeroUsing));
		AddMessageDelegate(eMessage.ResetConquestDailyReward, new MessageDelegate(this.delegate_OnResetConquestDailyReward));
		AddMessageDelegate(eMessage.ResetConquestMatchingCount, new MessageDelegate(this.delegate_OnResetConquestMatchingCount));
		AddMessageDelegate(eMessage.ConquestShieldStart, new MessageDelegate(this.delegate_OnConquestShieldStart));
		AddMessageDelegate(eMessage.ConquestShieldStop, new MessageDelegate(this.delegate_OnConquestShieldStop));
		AddMessageDelegate(eMessage.ConquestSeasonBegin, new MessageDelegate(this.delegate_OnConquestSeasonBegin));
		AddMessageDelegate(eMessage.ConquestSeasonEnd, new MessageDelegate(this.delegate_OnConquestSeasonEnd));
		AddMessageDelegate(eMessage.ResetContentShop, new MessageDelegate(this.delegate_OnResetContentShop));
		AddMessageDelegate(eMessage.OpenAreaInfoByConquestMission, new MessageDelegate(this.delegate_OnOpenAreaInfoByConquestMission));
	}

	public void delegate_OnResetContentShop(eMessage msg, IMessageParameter param)
	{
		// Refreshes only when the shop popup exists and is visible.
		ContentShopUI dialog = (UIManager.Instance.FindPopup(eUI.ContentShop)as ContentShopUI);
		if(dialog != null && dialog.IsVisible)
			dialog.OnUpdateContentShop();
	}

	public void delegate_OnUpdateConquestArea(eMessage msg, IMessageParameter param)
	{
		UpdateConquestAreaParam args = param as UpdateConquestAreaParam;
		if(args != null && _conquestMap != null) {
			// Rebuilds each listed area in order; a parameter of another type, or a missing map,
			// does nothing.
			List<int> list = args.AreaList;
			for(int i = 0; i < list.Count; ++i) {
				 _conquestMap.UpdateArea(list[i]);
			}
		}
	}

	public void delegate_OnUpdateConquestAttackDeck(eMessage msg, IMessageParameter param)
	{
		ConquestAttackDeckUI dialog = (UIManager.Instance.FindPopup(eUI.ConquestAttackDeck)as ConquestAttackDeckUI);
		if(dialog != null)
		{
			if(true == dialog.IsVisible)
				dialog.RefreshAll();
		}

		// The matching UI is refreshed even when the deck popup is absent or hidden.
		UIManager.Instance.RefreshUI(eUI.ConquestMatchingUI);
	}

	public void delegate_OnResetConquestHeroUsing(eMessage msg, IMessageParameter param)
	{
		// Same refresh as delegate_OnUpdateConquestAttackDeck, run when the hero usage reset
		// message arrives.
		ConquestAttackDeckUI dialog = (UIManager.Instance.FindPopup(eUI.ConquestAttackDeck)as ConquestAttackDeckUI);
		if(dialog != null)
		{
			if(true == dialog.IsVisible)
				dialog.RefreshAll();
		}

		UIManager.Instance.RefreshUI(eUI.ConquestMatchingUI);
	}

	public void delegate_OnResetConquestDailyReward(eMessage msg, IMessageParameter param)
	{
		ConquestRewardUI dialog = (UIManager.Instance.FindPopup(eUI.ConquestReward)as ConquestRewardUI);
		if(dialog != null)
		{
			if(true == dialog.IsVisible)
				dialog.RefreshAll();
		}
	}

	public void delegate_OnResetConquestMatchingCount(eMessage msg, IMessageParameter param)
	{
		ConquestMatchingUI dialog = (UIManager.Instance.FindPopup(eUI.ConquestMatchingUI)as ConquestMatchingUI);
		if(dialog != null)
		{
			if(true == dialog.IsVisible)
				dialog.RefreshUI();
		}
	}

	public void delegate_OnConquestShieldStart(eMessage msg, IMessageParameter param)
	{
		setActiveConquestPreviewUIShield(true);
	}

	public void delegate_OnConquestShieldStop(eMessage msg, IMessageParameter param)
	{
		setActiveConquestPreviewUIShield(false);
	}

	private void setActiveConquestPreviewUIShield(bool active)
	{
		ConquestReviewUI reviewUI = UIManager.Instance.FindDialog<ConquestReviewUI>(eUI.ConquestReview);
		// Does nothing when the review dialog is not open.
		if(null == reviewUI) 
			return;

		reviewUI.setActiveShield(active);
	}

	public void delegate_OnConquestSeasonBegin(eMessage msg, IMessageParameter param)
	{
		UIManager.Instance.LineMessage(StringUtil.GetString("Conquest_SeasonStart"), 0.0f);
	}

	public void delegate_OnConquestSeasonEnd(eMessage msg, IMessageParameter param)
	{
		// On season end the map is refreshed and the season-dependent dialogs are closed, before
		// the rank summary refresh and the notice.
		if(null != _conquestMap) {
			_conquestMap.RefreshMap();
		}

		UIManager.Instance.CloseUI(eUI.ConquestMatchingUI);
		UIManager.Instance.CloseUI(eUI.ConquestAreaInfo);
		UIManager.Instance.CloseUI(eUI.ConquestRank);
		UIManager.Instance.CloseUI(eUI.ConquestReward);
		UIManager.Instance.CloseUI(eUI.ConquestWarLog);
		UIManager.Instance.CloseUI(eUI.ConquestAttackDeck);
		UIManager.Instance.CloseUI(eUI.ConquestDefenseDeck);
		UIManager.Instance.RefreshUI(eUI.ConquestRankMinimum);

		UIManager.Instance.LineMessage(StringUtil.GetString("Conquest_SeasonEnd"), 0.0f);
	}

	public void delegate_OnOpenAreaInfoByConquestMission(eMessage msg, IMessageParameter param)
	{
		// Expects an OpenAreaInfoUIParam; its areaId is passed to the map to open that area's
		// info.
		OpenAreaInfoUIParam args = param as OpenAreaInfoUIParam;
		_conquestMap.openAreaInfoByConquesMission(args.areaId);
	}

	private Animation CreateCloudFx(string name)
	{
		// Returns null instead of loading until the bundle table and an initialized loader exist;
		// callers treat null as no effect.
		if(string.IsNullOrEmpty(name) 
			|| BundleManager.Inst == null || BundleManager.Inst._bundleTable == null || BundleManager.Inst._bundleTable._bundleInfoList == null 
			|| BundleManager.Inst._bundleLoader == null || BundleManager.Inst._bundleLoader.Initialized == false)
		{
			return null;
		}

		GameObject fxObj = (BundleManager.Inst.Load("bd_effect.unity3d", name, typeof(GameObject)) as GameObject);
		if(null == fxObj) 
			return null;

		GameObject instObj = GameObject.Instantiate(fxObj) as GameObject;
		if(null == instObj) 
			return null;

		// Placed under the center UI anchor with scale and position reset; without an anchor the
		// instance stays where Instantiate put it.
		UIAnchor anchor = UIManager.Instance.GetAnchor(eUIAnchor.Center);
		if(null != anchor)
		{
			instObj.transform.parent  = anchor.transform;
			instObj.transform.localScale = Vector3.one;
			instObj.transform.localPosition = Vector3.zero;
		}

		// Sets sorting order 20000 on the instance before returning its Animation, which
		// GetComponent returns as null when the prefab has none.
		UIUtils.ChangeSortingOrder(instObj, 20000);
		return instObj.GetComponent<Animation>();
	}

	public override void OnSceneBegin()
	{
	}

	public override void OnSceneReady()
	{
		Tutorial.OpenUI();

		// ------------------------------------
		if(_conquestMap != null)
			_conquestMap.BuildMap();

		// ------------------------------------
		// ButtonUI
		UIManager.Instance.CreateAndOpenDialog(eUI.MenuBar, "MenuBar", eUIAnchor.TopRight);
		UIManager.Instance.CreateAndOpenDialog(eUI.UserInfo,  "UserInfo", eUIAnchor.TopLeft);
		UIManager.Instance.CreateAndOpenDialog(eUI.ConquestSceneButtonUI,  "ConquestSceneButtons", eUIAnchor.BottomRight);
		UIManager.Instance.CreateAndOpenDialog(eUI.ConquestReview, "ConquestReview", eUIAnchor.Left);
		UIManager.Instance.CreateAndOpenDialog(eUI.ConquestMissionReward, "ConquestMissionReward", eUIAnchor.Right);

		// Tutorial register action
		ns.Single<GameInfo>.Instance.Tutor.RegisterAction(isDebug_Tutorial, Tutorial_Step);

		// ------------------------------------
		moveToArea();
	}

	private void moveToArea()
	{
		// An AreaID of 0 means no last attack is recorded, so the map centers on area 207 instead.
		int centerAreaId = ns.Single<GameInfo>.Instance.Conquest.LastAttackArea.AreaID;
		if(centerAreaId == 0)
			centerAreaId = 207;

		StartCoroutine(_conquestMap.MoveToCenter_Coroutine(centerAreaId, null));
	}

	public IEnumerator ShowSceneOpenEffect()
	{
		// 事前エフェクトロード
		if(null == _fxCloudOpen) {
			// Loaded only when not already held. If loading fails the effect is skipped, but the
			// tutorial registration below still runs.
			_fxCloudOpen = CreateCloudFx("domi_cloudtransition02");
		}

		// ---------------------------------------
		if(null != _fxCloudOpen) 
		{
			// Input is blocked through the 0.2 s delay and the 2 s open animation. The instance is
			// then destroyed and the field cleared, so a later call loads a fresh one.
			UIManager.Instance.TurnOnTouchProtector();

			yield return new WaitForSeconds(0.2f);
			_fxCloudOpen.Play("domi_cloudtransition02_open_ani");

			yield return new WaitForSeconds(2.0f);
			GameObject.Destroy(_fxCloudOpen.gameObject);
			_fxCloudOpen = null;

			UIManager.Instance.TurnOffTouchProtector();
		}

		// ----------------------------------
		ns.Single<GameInfo>.Instance.Tutor.RegisterAction(isDebug_Tutorial, Tutorial_Step);

		yield break;
	}

	public IEnumerator ShowSceneCloseEffect(eScene scene, SceneData param)
	{
		// The scene change follows the 2 s close animation, or starts at once when the effect
		// could not be created.
		UIManager.Instance.TurnOnTouchProtector();

		// 事後エフェクトロード
		Animation fxCloudClose = CreateCloudFx("domi_cloudtransition");
		if(null != fxCloudClose) 
		{
			fxCloudClose.Play("domi_cloudtransition_close_ani");
			yield return new WaitForSeconds(2.0f);
		}

		ns.Single<SceneManager>.Instance.ChangeSceneAsync(scene, param);
		yield break;
	}

	public override void ChangeScene(eScene scene, SceneData data)
	{
		// Switches scene directly, without the cloud effect that ShowSceneCloseEffect plays.
		ns.Single<SceneManager>.Instance.ChangeSceneAsync(scene, data);
	}

	protected override void Update()
	{
		base.Update();
	}
}
