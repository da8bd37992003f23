/*
 * Scene controller for the territory: it sets up territory UI when the scene is ready, plays cloud
 * transition effects and routes game messages to the popup or manager they concern. OnSceneReady
 * initialises structures and alarms and opens the fixed dialogs. It then either shows the
 * attendance popup or, with no attendance day, runs the conquest dashboard check, the shop package
 * check and tutorial registration. RegisterDelegate maps each eMessage to a handler, and
 * OnRecvSceneData applies a returning battle result to the shared GameInfo singletons before
 * opening the screen that the battle exit type asks for.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using eNetData;
using eNetData.Common;

public class scTerritory : SceneBase
{
	#region private 필드

	#endregion
	

	#region 인스펙터 공개 필드
	[HideInInspector]
	public bool isDebug_Tutorial;
	/// <summary>
	/// Passed with isDebug_Tutorial to Tutor.RegisterAction in OnSceneReady.
	/// </summary>
	public int Tutorial_Step = 0;
	public GameObject m_MenuBar = null;

	/// <summary>
	/// Cached cloud-open effect; it is built on demand, then destroyed and nulled after each play,
	/// so every call creates a fresh one.
	/// </summary>
	private Animation _fxCloudOpen;
	#endregion

	private Animation CreateCloudFx(string name)
	{
		// Returns null unless the bundle manager, its table, the info list and an initialized
		// loader all exist, so every caller must cope with a missing effect.
		if (string.IsNullOrEmpty(name) ||
			BundleManager.Inst == null ||
			BundleManager.Inst._bundleTable == null ||
			BundleManager.Inst._bundleTable._bundleInfoList == null ||
			BundleManager.Inst._bundleLoader == null ||
			BundleManager.Inst._bundleLoader.Initialized == false)
		{
			return null; 
		}

		var prefab = BundleManager.Inst.Load("bd_effect.unity3d", name, typeof(GameObject)) as GameObject;
		if (prefab == null)
		{
			return null;
		}

		var go = UnityEngine.Object.Instantiate<GameObject>(prefab);
		if (go == null)
		{
			return null;
		}

		// Without the center anchor the instance keeps its default transform and stays at the
		// scene root.
		var parent = UIManager.Instance.GetAnchor(eUIAnchor.Center);
		if (parent != null)
		{
			go.transform.parent = parent.transform;
			go.transform.localScale = Vector3.one;
			go.transform.localPosition = Vector3.zero;
		}

		UIUtils.ChangeSortingOrder(go, 20000);
		
		// Null if the prefab has no Animation component.
		return go.GetComponent<Animation>();
	}

	public override void OnSceneBegin()
	{
	}
	
	public override void OnSceneReady()
	{
		base.OnSceneReady();

		// 영지에서만 존재하는 일시적 구조물들 초기화
		StructureManager.Instance.Init();

		// Alarm 초기화
		ns.Single<GameInfo>.Instance.Alarm.Init();

		// The menu bar and the user info, as scConquest makes them for its scene.
		UIManager.Instance.CreateAndOpenDialog(eUI.MenuBar, "MenuBar", eUIAnchor.TopRight);
		UIManager.Instance.CreateAndOpenDialog(eUI.UserInfo,  "UserInfo", eUIAnchor.TopLeft);

		// 알람 체크
		TerritoryUIManager.Instance.territoryUIAccountMenu.SetAlarm();
		
		// 건물에 레벨업 시 보이는 알람 체크
		StructureManager.Instance.SetBuildingAlarm();
		
		UIManager.Instance.CreateAndOpenDialog(eUI.PlayTimeEventButton, "PlayEventTimeButton", -80f, -160f, eUIAnchor.TopRight);
		
		// The button is opened only when the special attendance event has valid data.
		if (ns.Single<GameInfo>.Instance.User.Event.SpecialAttendance.HasValidData() == true)
		{
			UIManager.Instance.CreateAndOpenDialog(eUI.SpecialAttendanceButton, "SpecialAttendanceButton", eUIAnchor.TopRight);
		}

		// 튜토리얼이 종료돼서 출석체크 팝업이 뜰때는 튜토리얼이 따로 등록되지 않게 한다.
		if (ns.Single<GameInfo>.Instance.User.Event.AttendanceDay > 0)
		{
			if (ns.Single<GameInfo>.Instance.User.Event.AttandanceEventData != null)
			{
				UIManager.Instance.OpenPopup(eUI.Attendance, false);
			}
		}
		else
		{
			// Reached only when AttendanceDay is 0 or less; the dashboard opens only if it is
			// flagged and no tutorial action can be registered.
			if (ns.Single<GameInfo>.Instance.Conquest.ShowDashboard == true && ns.Single<GameInfo>.Instance.Tutor.IsAbleRegisterAction() == false)
			{
				UIManager.Instance.OpenPopup(eUI.ConquestDashboard, false);
			}
						
			ShopPackageUI.TryOpen_EnterTerritory();

			// Tutorial 요청 조건을 체크하고 마지막으로 조건에 맞는 요청을 실행한다. 튜토리얼 클래스 Tutorial 참고
			ns.Single<GameInfo>.Instance.Tutor.RegisterAction(isDebug_Tutorial, Tutorial_Step);
		}
	}
	
	public IEnumerator ShowCloudOpenEffect()
	{
		if (_fxCloudOpen == null)
		{
			_fxCloudOpen = CreateCloudFx("domi_cloudtransition02");
		}

		// If the effect cannot be created, the coroutine ends at once and never touches the touch
		// protector.
		if (_fxCloudOpen != null)
		{
			UIManager.Instance.TurnOnTouchProtector();
			// Touches stay blocked through the 0.2 s lead-in and the 2 s animation, about 2.2 s in
			// all, before the effect is destroyed.
			yield return new WaitForSeconds(0.2f);
			
			_fxCloudOpen.Play("domi_cloudtransition02_open_ani");
			
			yield return new WaitForSeconds(2f);			
			Destroy(_fxCloudOpen.gameObject);
			_fxCloudOpen = null;

			UIManager.Instance.TurnOffTouchProtector();
		}
	}

	public IEnumerator ShowSceneCloseEffect(eScene scene, SceneData param = null)
	{
		// The protector stays on through the scene change; if no effect could be made, the change
		// starts right away without the 2 s wait.
		UIManager.Instance.TurnOnTouchProtector();

		var obj = CreateCloudFx("domi_cloudtransition");
		if (obj != null)
		{
			obj.Play("domi_cloudtransition_close_ani");
			yield return new WaitForSeconds(2f);
		}

		ns.Single<SceneManager>.Instance.ChangeSceneAsync(scene, param);
	}

	public override void ChangeScene(eScene scene, SceneData data)
	{
		ns.Single<SceneManager>.Instance.ChangeSceneAsync(scene, data);
	}
	
	protected override void Update()
	{
		base.Update();

		// Escape, which Unity also reports for the Android back button, toggles the quit dialog.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			UIManager.Instance.ToggleQuitDialog();
		}
	}
				
	protected override void RegisterDelegate()
	{
		// Most handlers look up their target popup and do nothing if it is absent or hidden.
		AddMessageDelegate(eMessage.UserLevelUp, delegate_OnUserLevelUp);
		AddMessageDelegate(eMessage.UpdateMissionTime, delegate_OnUpdateMissionTime);
		AddMessageDelegate(eMessage.UpdateMissionAchieve, delegate_OnUpdateMissionAchieve);
		AddMessageDelegate(eMessage.UpdateMissionEvent, delegate_OnUpdateMissionEvent);
		AddMessageDelegate(eMessage.UpdateHeroInventory, delegate_OnUpdateInvetoryAlarm);
		AddMessageDelegate(eMessage.UpdateHeroInfoAlram, delegate_OnUpdatHeroInfoAlarm);
		AddMessageDelegate(eMessage.UpdateTerritoryAlarm, delegate_OnUpdateTerritoryAlarm);
		AddMessageDelegate(eMessage.UpdateTerritoryPopup, delegate_OnUpdateTerritoryPopup);
		AddMessageDelegate(eMessage.ResetTimeEvent, delegate_OnResetTimeEvent);
		AddMessageDelegate(eMessage.ResetContentShop, delegate_OnResetContentShop);
	}

	public void delegate_OnResetContentShop(eMessage msg, IMessageParameter param)
	{
		var ui = UIManager.Instance.FindPopup(eUI.ContentShop) as ContentShopUI;
		if (ui != null && ui.IsVisible)
		{
			ui.OnUpdateContentShop();		
		}	
	}

	public void delegate_OnUpdateMissionTime(eMessage msg, IMessageParameter param)
	{
		var ui = UIManager.Instance.FindPopup(eUI.Mission) as MissionUI;
		if (ui != null && ui.IsVisible)
		{
			ui.OnUpdateMissionTime();		
		}
	}

	public void delegate_OnUpdateMissionAchieve(eMessage msg, IMessageParameter param)
	{
		var ui = UIManager.Instance.FindPopup(eUI.MissionAchieve) as MissionAchieveUI;
		if (ui != null && ui.IsVisible)
		{
			ui.OnRefreshUI();		
		}
	}

	public void delegate_OnUpdateMissionEvent(eMessage msg, IMessageParameter param)
	{
		var ui = UIManager.Instance.FindPopup(eUI.MissionEvent) as MissionEventUI;
		if (ui != null && ui.IsVisible)
		{
			ui.OnRefreshUI();		
		}
	}

	public void delegate_OnUserLevelUp(eMessage msg, IMessageParameter param)
	{
		if (StructureManager.Instance != null)
		{			
			StructureManager.Instance.SetBuildingLockState();
		}
	}

	public void delegate_OnUpdateInvetoryAlarm(eMessage msg, IMessageParameter param)
	{
		var ui = UIManager.Instance.FindPopup(eUI.HeroInventory) as HeroInventoryUI;
		if (ui != null && ui.IsVisible)
		{
			ui.RebuildItems(false);
		}
	}

	public void delegate_OnUpdatHeroInfoAlarm(eMessage msg, IMessageParameter param)
	{
		var ui = UIManager.Instance.FindDialog(eUI.HeroInfo) as HeroInfoUI;
		if (ui != null && ui.IsVisible)
		{
			ui.ReflashAlarm();
		}
	}

	public void delegate_OnUpdateTerritoryAlarm(eMessage msg, IMessageParameter param)
	{
		if (TerritoryUIManager.Instance != null)
		{
			TerritoryUIManager.Instance.territoryUIAccountMenu.SetAlarm();
		}
	}

	public void delegate_OnUpdateTerritoryPopup(eMessage msg, IMessageParameter param)
	{

	}
	public void delegate_OnResetTimeEvent(eMessage msg, IMessageParameter param)
	{
		var ui = UIManager.Instance.FindPopup(eUI.PlayTimeEvent) as PlayTimeEventUI;
		// Closes the play time event popup whenever it exists, visible or not.
		if (ui != null )
		{
			ui.Close();
		}
	}

	
	#region Dialog, Window 관련 함수
	#endregion

	#region 던전 관련 함수
	public override void OnRecvSceneData(SceneData data)
	{
		// Only the two battle result types are handled; any other DataType passes through
		// untouched.
		switch (data.DataType)
		{
		case eSceneDataType.AdventureBattleResult:
			SD_AdventureBattleResult res = data as SD_AdventureBattleResult;
			
			if (res != null)
			{
				if (res.resultInfo != null && res.resultInfo._adventureResult != null)
				{
					// Resource
					ns.Single<GameInfo>.Instance.User.IncreaseGold((int)res.resultInfo._adventureResult.Gold);

					// 사용중인 영웅들에 경험치 부여
					List<DeckHero> heroList = res._deckHeroList;
					// Deck heroes' HeroIndex values; inventory heroes whose HeroID is in this list
					// get the battle's HeroExp, so deck indexes 3 and 7 give exp to the heroes
					// with ids 3 and 7.
					List<int> heroIndOnTeamevent = new List<int>();

					foreach (var hero in heroList)
					{
						heroIndOnTeamevent.Add(hero.HeroIndex);
					}

					// 사용중인 영웅들은 경험치를 얻는다.
					List<HeroSlot> myHeroList = ns.Single<GameInfo>.Instance.HeroInven.GetHeroList();
					foreach (var hero in myHeroList)
					{
						if (heroIndOnTeamevent.Contains(hero.HeroID) == true)
						{
							hero.AddExp(res.resultInfo._adventureResult.HeroExp);
						}
					}

					// resource 로 얻은 item 을 보여줌.
					ns.Single<GameInfo>.Instance.Alarm.ClearNewItemList();
					// Each reward goes into the item inventory and the new-item list, which was
					// cleared just before so it holds only this battle's rewards; the account menu
					// alarm is re-set once per item.
					foreach (var item in res.resultInfo._adventureResult.Reward)
					{
						ns.Single<GameInfo>.Instance.ItemInven.AddItem(item);
						ns.Single<GameInfo>.Instance.Alarm.AddNewItem(item.ID);

						ns.Single<GameInfo>.Instance.Alarm.IsNewItem();
						TerritoryUIManager.Instance.territoryUIAccountMenu.SetAlarm();
					}

					// step / substep 의 승리 조건을 채우고 승리 했을 때 clear recond 를 전달 한다.
					if (res.resultInfo._isWin == true)
					{
						// Clear points, sub mission flags, the new stage check, the building alarm
						// and item use are all applied only on a win.
						ns.Single<GameInfo>.Instance.Adventure.SetClearPoint(
							res.FieldType, res.dungeonIndex,
							                                                     res.resultInfo._adventureResult.ClearPoint);
						
						ns.Single<GameInfo>.Instance.Adventure.SetSubMissionClear(
						                                                          res.FieldType, res.dungeonIndex,
						                                                          res.resultInfo._adventureResult.SubMissionClear);

						// New Stage Open 확인
						ns.Single<GameInfo>.Instance.Alarm.IsOpenAdventureNewStage();

						// 모험의 일정 스테이지를 보여줌 
						StructureManager.Instance.SetBuildingAlarm();
						
						if (res.resultInfo._adventureResult.UseList != null)
						{
							ns.Single<GameInfo>.Instance.ItemInven.UseItem(res.resultInfo._adventureResult.UseList);
						}
					}

					// 영웅 레벨이나 weight에 의한 sort
					ns.Single<GameInfo>.Instance.HeroInven.Sort();
				}
			}
				
			// Each exit-type branch below runs only while IsAbleRegisterAction(true, false) is
			// false, so a pending tutorial action keeps control of navigation; a repeat-battle
			// mismatch is only logged.
			if (res.Type == eBattleExitType.RECHALLENGE && !ns.Single<GameInfo>.Instance.Tutor.IsAbleRegisterAction(true, false))
			{
				if (res.IsRepeatBattle != ns.Single<GameInfo>.Instance.Adventure.IsRepeatBattle)
				{
					NSDebug.DebugLog("res.IsRepeatBattle != Single<GameInfo>.Instance.Adventure.IsRepeatBattle");
				}
				
				if (res.RepeatBattleCount != ns.Single<GameInfo>.Instance.Adventure.RepeatBattleCount)
				{
					NSDebug.DebugLog("res.RepeatBattleCount != Single<GameInfo>.Instance.Adventure.RepeatBattleCount");
				}
				
				// The adventure deck is rebuilt before the deck setting UI opens on the same
				// dungeon.
				TroopOrganizationInfo.Instance.SetupDeck(eHeroDeckType.Adventure);
				
				UIManager.Instance.OpenAdventureDeckSettingUI(res.dungeonIndex, ns.Single<GameInfo>.Instance.Adventure.IsRepeatBattle);
			}
			
			if (res.Type == eBattleExitType.NEXTDUNGEON && !ns.Single<GameInfo>.Instance.Tutor.IsAbleRegisterAction(true, false))
			{
				TroopOrganizationInfo.Instance.SetupDeck(eHeroDeckType.Adventure);
				
				DungeonTableInfo di = DbManager.Instance._data_DungeonTable.GetDungeonInfo(res.dungeonIndex);
				
				// Falls back to dungeon index 0 when the current dungeon is not in the table.
				int nextDungeonIndex = 0;
				
				if (di != null)
				{						
					nextDungeonIndex = di.NextDungeonTable;
				}

				UIManager.Instance.OpenDungeonInofUI(nextDungeonIndex, false);
			}
			
			if (res.Type == eBattleExitType.STAGEPAGE && !ns.Single<GameInfo>.Instance.Tutor.IsAbleRegisterAction(true, false))
			{
				// 전투 클리어 스테이지로 진입
				UIManager.Instance.OpenSelectAdventureUI(eFieldType.AUTO, null);
			}
			
			if (res.Type == eBattleExitType.HEROINFO && !ns.Single<GameInfo>.Instance.Tutor.IsAbleRegisterAction(true, false))
			{
				UIManager.Instance.OpenHeroInventory();
			}
			
			if (res.Type == eBattleExitType.INVENTORY && !ns.Single<GameInfo>.Instance.Tutor.IsAbleRegisterAction(true, false))
			{
				UIManager.Instance.OpenItemInventory();
			}
			
			if (res.Type == eBattleExitType.GUILDBATTLEPAGE && !ns.Single<GameInfo>.Instance.Tutor.IsAbleRegisterAction(true, false))
			{
				UIManager.Instance.OpenGuildBattleUI();
			}
			break;
			
		case eSceneDataType.RealTimePvPBattleResult:
			SD_RealTimePvPBattleResult res3 = data as SD_RealTimePvPBattleResult;
			
			// P2P networking ends as soon as a PvP result arrives, even when the result is empty.
			GameGlobal.Inst._p2pNetworkMgr.EndNetwork();
			
			if (res3 != null)
			{
				// 점수 정보 초기화
				if (res3.resultInfo != null)
				{
					if (res3.resultInfo._pvpResult != null)
					{
						string userName = ns.Single<GameInfo>.Instance.User.UserName;
						
						foreach(eNetData.Common.ArenaMemberResult info in res3.resultInfo._pvpResult.ResultList)
						{
							// Only the entry whose Name equals the local user's name is applied:
							// its GetScore is added to the stored arena score, so 1200 plus 35
							// gives 1235, and the scan stops there.
							if (userName.Equals(info.Name))
							{
								NSDebug.Log(string.Format("LastScore:{0}, GetScore:{1}",info.LastScore, info.GetScore), LogCat.P2P_NETWORK_TEST);
								ArenaGData arenaInst = ns.Single<GameInfo>.Instance.Arena;
								//내 점수 설정
								arenaInst._myArenaRankInfo.Score += info.GetScore;
								int temp_score = arenaInst._myArenaRankInfo.Score;
								
								NSDebug.Log(string.Format("My Arena Rank Info, Score : {0}", temp_score), LogCat.P2P_NETWORK_TEST);
								break;
							}
						}
					}
				}
			}
			break;
		}
	}	// OnRecvSceneData()
	#endregion
}	// scTerritory
