/*
 * Runs the in-battle pause menu and every way out of a battle. Pausing stops game time unless the
 * battle is realtime PvP. OnBattleExit asks for confirmation and, in most cases, sends a give-up
 * over P2P. SendToServerBattleGiveUp reports the give-up to the server where the mode needs it,
 * then calls CancelBattle, which picks a Process_*_Cancel method by battle mode. Each of those
 * packs result data for the next scene and changes scene. The mode is always read from the current
 * scBattle, and the methods return early if the current scene is not one.
 */
using UnityEngine;

public class PauseMenuPanel : BattlePopUpPanel
{
	public GameObject _buttonRestart;
	public GameObject _buttonExit;

	public UISprite _allyLevelIma;
	public UISprite _EnemyLevelIma;

	public UISlider _allyPeopleBar;
	public UISlider _EnemyPeopleBar;
	public UISlider _allyFoodBar;
	public UISlider _EnemyFoodBar;
	public UISlider _allyBaseBar;
	public UISlider _EnemyBaseBar;

	public UILabel _allyPeopleLb;
	public UILabel _EnemyPeopleLb;
	public UILabel _allyFoodLb;
	public UILabel _EnemyFoodLb;
	public UILabel _allyBaseLb;
	public UILabel _EnemyBaseLb;

	public override void OnBattlePause() 
	{
		// In realtime PvP game time is left running; other modes are frozen.
		if(GameManager.Instance._battleScene._battleSceneInfo._battleMode != BattleMode.REALTIME_PVP)
		{
			Time.timeScale = 0;
		}
		
		SetActive(true);
	}

	public override void OnBattleResume() 
	{ 
		// Restores the speed kept in BattleDebugSetting rather than a fixed 1.
		Time.timeScale = BattleDebugSetting.Instance.timeScale;
		SetActive(false);
	}

	public void OnBattleRestart()
	{

	}

	public void OnBattleExit()
	{
		SceneBase currentScene = ns.Single<SceneManager>.Instance.CurrScene;
		if(currentScene is scBattle == false)
			return;		
				
		scBattle battleScene = currentScene as scBattle;

		string strMessageTitle = StringUtil.GetString("Pop_Warning");

		string strMessageBody = "";
		
		// The warning text depends on the mode; modes not listed get the generic exit question.
		if(battleScene._battleSceneInfo._battleMode == BattleMode.ADVENTURE_BATTLE)
		{
			strMessageBody = StringUtil.GetString("Warning_Giveupgame_dungeon");
		}
		else if(battleScene._battleSceneInfo._battleMode == BattleMode.REALTIME_PVP)
		{
			strMessageBody = StringUtil.GetString("Warning_Giveupgame_Arena");
		}
		else if(battleScene._battleSceneInfo._battleMode == BattleMode.CONQUEST)
		{
			strMessageBody = StringUtil.GetString("Warning_Giveupgame_Conquest");
		}
		else
		{
			strMessageBody = StringUtil.GetString("Battle_ExitAsk");
		}

		UIManager.Instance.OpenMessageBox2(strMessageTitle, strMessageBody,
			delegate() {
				//항복

				if(GameManager.Instance._isRealTimePvP)
				{
					// A PvP exit with a broken connection ends the match as a disconnection
					// instead of sending a give-up. Per the inline comments, a lost TCP link
					// counts as leaving and a waiting-for-opponent state counts as a win.
					if(GameServer.Instance.TcpNetWork.IsConnect() == false ||
					   GameGlobal.Inst._p2pNetworkMgr._waitForOpponentReconnection)
					{
						if(GameServer.Instance.TcpNetWork.IsConnect() == false)
						{
							GameGlobal.Inst._p2pNetworkMgr.ChangeSceneByDisconnection(
								false, BattleCommonDefine.PVP_CONNECTION_ERROR_TCP_CONNECTION_LOST); //이탈
						}
						else if(GameGlobal.Inst._p2pNetworkMgr._waitForOpponentReconnection)
						{
							GameGlobal.Inst._p2pNetworkMgr.ChangeSceneByDisconnection(
								true, BattleCommonDefine.PVP_CONNECTION_ERROR_OPPONENT_DISCONNECT); //승리
						}

						// Returning here skips the repeat-battle reset and the BATTLE_GIVEUP
						// message.
						return;
					}
				}

				//패배. 연전 횟수 1로 리셋.
				if(ns.Single<GameInfo>.Instance.Adventure.IsRepeatBattle == true)
				{
					ns.Single<GameInfo>.Instance.Adventure.RepeatBattleCount = 1;
					ns.Single<GameInfo>.Instance.Adventure.IsRepeatBattle = false;
				}

				// Only the message is sent here; the server report and scene change happen in
				// SendToServerBattleGiveUp.
				P2PNetworkCommunicator.Inst.Send(P2PSendProtocol.BATTLE_GIVEUP);
			},
			delegate() {
				//방치
			}
			);
	}

	public void OnSetting()
	{
		UIManager.Instance.OpenBattleOption();
	}

	/// <summary>
	/// args is read only in the realtime PvP branch, so other modes may pass null. With no battle
	/// key the battle is cancelled with no result data.
	/// </summary>
	public void SendToServerBattleGiveUp(BattleGiveUpArgs args)
	{
		SceneBase currentScene = ns.Single<SceneManager>.Instance.CurrScene;
		if(currentScene is scBattle == false)
			return;		
		
		scBattle battleScene = currentScene as scBattle;
		
		string strBattleKey = battleScene._battleSceneInfo._strBattleKey;

		if(string.IsNullOrEmpty(strBattleKey) == false)
		{	
			BattleResultInfo resultInfo = new BattleResultInfo();

			// Shared failure handler for both server requests: it shows the error and returns to
			// the territory.
			global::ErrorCallback errorCb = delegate(string errorString) {
				UIManager.Instance.OpenMessageBox1(StringUtil.GetString("BattleEndError"),
				                                   errorString,
				                                   delegate() {
					ns.Single<SceneManager>.Instance.ChangeScene(eScene.Territory, null);
				});
			};

			if(battleScene._battleSceneInfo._battleMode == BattleMode.GUILD_BATTLE)
			{
				eNetData.Common.REQ_GUILD_BATTLE_END req = new eNetData.Common.REQ_GUILD_BATTLE_END();
				
				// The guild request takes its key from the guild battle start data, not from
				// strBattleKey.
				req.BattleKey = ns.Single<GameInfo>.Instance.GuildBattle.GuildBattleStartData.getBattleKey;
				req.IsGiveUp = true;
				req.EnemyDeckList = BattleRecord.Inst._deckHeroList_Enemy;
				req.MyDeckList    = BattleRecord.Inst._deckHeroList;
				
				// Guild battles ask a second confirmation; declining (null callback) sends
				// nothing.
				UIManager.Instance.OpenMessageBox2(StringUtil.GetString("Warning"),
				                                   StringUtil.GetString("Battle_GuildBattleGiveUpAsk"),
				                                   delegate() {
					GameServer.Instance.Request.request_GuildBattleEnd(req,
					                                               delegate(object data, eNetData.Common.eResType state) {
						if(state == eNetData.Common.eResType.ERROR_SUCCESS) {
							eNetData.Common.RES_GUILD_BATTLE_END res = data as eNetData.Common.RES_GUILD_BATTLE_END;
							resultInfo._guildbattleResult = res;
							
							// The scene changes only after a successful response, carrying the
							// server result.
							CancelBattle(resultInfo);
						}
						else {
							errorCb(state.ToString());
						}
					} );
				} , null); 
			}
			else if(battleScene._battleSceneInfo._battleMode == BattleMode.ADVENTURE_BATTLE)
			{
				// Reports leaving the dungeon as not cleared, with zero content and clear points,
				// an empty item-use list and the current deck and kill count.
				eNetData.Common.REQ_LEAVE_DUNGEON req = new eNetData.Common.REQ_LEAVE_DUNGEON();
				req.ContentNo = 0;
				req.ClearPoint = 0;
				req.BattleKey = strBattleKey;
				req.BattleData = string.Empty;
				req.listDeck = BattleRecord.Inst._deckHeroList;
				req.Clear = false;
				req.KillCount = BattleRecord.Inst.GetTotalKillCount_P1();
				req.UseList = new System.Collections.Generic.List<eNetData.Common.ItemUseData>();
				// The boss death turn is narrowed to a byte for the request.
				req.BossClear = (byte)BattleRecord.Inst._enemyBossDeadTurn;
				
				GameServer.Instance.Request.request_LeaveDungeon(req,
				                                                 delegate(object data, eNetData.Common.eResType state) {
					if(state == eNetData.Common.eResType.ERROR_SUCCESS) {
						eNetData.Common.RES_LEAVE_DUNGEON res = data as eNetData.Common.RES_LEAVE_DUNGEON;
						resultInfo._adventureResult = res;
						
						CancelBattle(resultInfo);
					}
					else {
						errorCb(state.ToString());
					}
				} );	
			}
			else if(battleScene._battleSceneInfo._battleMode == BattleMode.CONQUEST)
			{
				// Conquest and PvP send no request. They move the battle state to END, whose flags
				// the END state reads, then close this panel, which also resumes the battle.
				BattleStateManager.Instance.ChangeState(BattleStateId.END, 
														new BattleStateArgs_End(false,
																				true));
				
				OnClose();
			}
			else if(battleScene._battleSceneInfo._battleMode == BattleMode.REALTIME_PVP)
			{		
				//이탈한 경우 내가 이김. 단 진행중 이탈(예를 들어 이탈했더니 상대방침공 당함)했다면 패배처리.

				NSDebug.Assert(args._isRealTimePvp, string.Empty);
				
				// _isWin comes from the caller. Per the comment above, a departing opponent gives
				// a win unless the leave came mid-action.
				bool isWin = args._isWin;
				
				if(isWin == true)
				{
					UIManager.Instance.LineMessage(StringUtil.GetString("Battle_PvP_GiveUpOtherUser"));
				}
				
				BattleStateManager.Instance.ChangeState(BattleStateId.END, 
														new BattleStateArgs_End(isWin,
																				false));
				
				OnClose();
			}
			else
			{
				CancelBattle(null);
			}
		}
		else
		{
			CancelBattle(null);
		}
	}
	
	//이탈한 경우 승패처리가 되고 난후에 시작할 수 있다. 
	//현재의 BattleStateManager는 게임종료시 더이상 등록하거나 소멸시킬 수 없음.
	internal void CancelBattle(BattleResultInfo resultInfo = null)
	{
		// Every mode ends in a scene change; resultInfo may be null when no server result exists.
		SceneBase currentScene = ns.Single<SceneManager>.Instance.CurrScene;
		
		if(currentScene is scBattle == false)
			return;		
		
		scBattle battleScene = currentScene as scBattle;
		
		if(battleScene._battleSceneInfo._battleMode == BattleMode.GUILD_BATTLE)
		{
			Process_GuildBattle_Cancel(resultInfo);
		}
		else if(battleScene._battleSceneInfo._battleMode == BattleMode.ADVENTURE_BATTLE)
		{
			Process_AdventureBattle_Cancel(resultInfo);
		}
		else if(battleScene._battleSceneInfo._battleMode == BattleMode.REALTIME_PVP)
		{
			Process_RealtimePvP_Cancel(resultInfo);
		}
		else if(battleScene._battleSceneInfo._battleMode == BattleMode.CONQUEST)
		{
			Process_ConquestBattle_Cancel(resultInfo);
		}
		else 
		{
			Process_Battle_Cancel(resultInfo);
		}
	}

	/// <summary>
	/// The exit type tells the territory what to open after the battle (a re-challenge, the next
	/// stage, the stage page); a give-up opens nothing.
	/// </summary>
	internal static void Process_AdventureBattle_Cancel(BattleResultInfo resultInfo = null, eBattleExitType exitType = eBattleExitType.NONE)
	{
		// Assumes the current scene is an adventure scBattle; the cast results are used without a
		// null check.
		scBattle _scBattle = ns.Single<SceneManager>.Instance.CurrScene as scBattle;
		scBattle_InitFromAdventureBattle _scBattle_Init = _scBattle.battleInit as scBattle_InitFromAdventureBattle;
		
		SD_AdventureBattleResult sd = new SD_AdventureBattleResult();
		sd.dungeonIndex = _scBattle_Init._dungeonIndex;
		sd.FieldId = _scBattle_Init._fieldIndex;
		sd.FieldType = _scBattle_Init._fieldType;
		// resultInfo, possibly null, goes to a new BattleResultInfo so the territory always
		// receives an object.
		sd.resultInfo = new BattleResultInfo(resultInfo);
		sd.Type = exitType;
		// The repeat-battle state is read here, after OnBattleExit may already have reset it.
		sd.IsRepeatBattle = ns.Single<GameInfo>.Instance.Adventure.IsRepeatBattle;
		sd.RepeatBattleCount = ns.Single<GameInfo>.Instance.Adventure.RepeatBattleCount;
		// The deck is placed in a new list rather than sharing BattleRecord's list.
		sd._deckHeroList = new System.Collections.Generic.List<eNetData.Common.DeckHero>();
		sd._deckHeroList.AddRange(BattleRecord.Inst._deckHeroList);
			
		ns.Single<SceneManager>.Instance.ChangeScene(eScene.Territory, sd);
	}

	/// <summary>
	/// Back to the conquest map with the battle's area and result, which scConquest shows.
	/// </summary>
	private void Process_ConquestBattle_Cancel(BattleResultInfo resultInfo)
	{
		scBattle battleScene = ns.Single<SceneManager>.Instance.CurrScene as scBattle;

		SD_AreaBattleResult sd = new SD_AreaBattleResult();
		sd.battleType = battleScene._battleSceneInfo._conquestBattleType;
		sd.areaData = battleScene._battleSceneInfo._conquestArea;
		sd.resultInfo = new BattleResultInfo(resultInfo);
		// The deck is handed over as a new list built from BattleRecord's deck.
		sd.userHeroDeckList = new System.Collections.Generic.List<eNetData.Common.DeckHero>(BattleRecord.Inst._deckHeroList);

		ns.Single<SceneManager>.Instance.ChangeScene(eScene.Conquest, sd);
	}

	private void Process_RealtimePvP_Cancel(BattleResultInfo resultInfo = null)
	{
		SD_RealTimePvPBattleResult sd = new SD_RealTimePvPBattleResult();
		sd.resultInfo = new BattleResultInfo(resultInfo);
		
		ns.Single<SceneManager>.Instance.ChangeScene(eScene.Territory, sd);
	}

	private void Process_Battle_Cancel(BattleResultInfo resultInfo = null)
	{
		SceneBase currentScene = ns.Single<SceneManager>.Instance.CurrScene;
		
		if(currentScene is scBattle == false)
			return;		
		
		scBattle battleScene = currentScene as scBattle;
		
		// The single-play tutorial returns to the conquest scene; every other mode here returns to
		// the territory, neither with scene data.
		if(battleScene._battleSceneInfo._battleMode == BattleMode.SINGLE_PLAY_TUTORIAL)
		{
			ns.Single<SceneManager>.Instance.ChangeScene(eScene.Conquest, null);
		}
		else 
		{
			ns.Single<SceneManager>.Instance.ChangeScene(eScene.Territory, null);
		}
	}

	private void Process_GuildBattle_Cancel(BattleResultInfo resultInfo = null)
	{
		SD_GuildBattleResult sd = new SD_GuildBattleResult();
		sd.resultInfo = new BattleResultInfo(resultInfo);
		
		ns.Single<SceneManager>.Instance.ChangeScene(eScene.Territory, sd);
		
		// The guild battle popup is opened right after the scene change request.
		UIManager.Instance.OpenPopup(eUI.GUildBattleFight, false);
	}

	public override void OnClose()
	{
		base.OnClose();
		// Closing the panel also resumes the battle, restoring time scale.
		BattleUI.Instance.OnBattleResume();
	}
	
	private void SetState()
	{
	}
}

/// <summary>
/// Carries the realtime PvP flag and the outcome into SendToServerBattleGiveUp.
/// </summary>
public class BattleGiveUpArgs
{
	public bool _isRealTimePvp;
	public bool _isWin;

	public BattleGiveUpArgs(bool isRealTimePvp, bool isWin)
	{
		_isRealTimePvp = isRealTimePvp;
		_isWin = isWin;
	}
}
