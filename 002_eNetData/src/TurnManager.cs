/*
 * Runs the battle turn cycle. Init picks a turn-order controller by battle mode, has it build its
 * order and choose the first unit. EndTurn then starts EndTurnCoroutine, which waits for units to
 * finish acting, runs tower and buff-object routines on the last turn of a phase, and announces
 * turn exit and entry to the UI, GameManager, selector and camera, one frame apart.
 * _isDoingTurnChange blocks overlapping end-turn requests. In real-time PvP, exit bookkeeping is
 * deferred until after PvP_TurnSync, and _continueCoroutine decides whether the rest of the
 * sequence runs. Init must finish before any other call, since it creates _turnCtrl.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TurnManager : MonoBehaviour
{
	[HideInInspector]
	public static TurnManager _instance;
	/// <summary>
	/// Lazy lookup: the first access copies the manager from BattleFacade.Inst. If that is still
	/// null, it logs and returns null, and the next access tries again.
	/// </summary>
	public static TurnManager Instance
	{
		get
		{
			if (null == _instance)
			{
				_instance = BattleFacade.Inst._TurnManager;
				if (null == _instance)
				{
					NSDebug.DebugLog("Fail to get Manager Instance");
				}
			}
			return _instance;
		}
	}

	[SerializeField]
	private UnitTurnController _turnCtrl;

	public UnitTurnController turnCtrl
	{
		get
		{
			return this._turnCtrl;
		}
	}

	[SerializeField]
	private PvP_TurnSync _pvpTurnSync;
	public PvP_TurnSync pvpTurnSync
	{
		get
		{
			return _pvpTurnSync;
		}
	}

	/// <summary>
	/// Set only through WaitForDeadProcess. While true, EndTurnCoroutine stays in its per-frame
	/// wait loop and does not exit the turn.
	/// </summary>
	private bool _isWaitingForDeadProcess;

	public int _entireTurn = 1;		// 전체 턴 횟수, 턴 갱신때마다 1씩 증가
	public int _phase = 1;			// 단위 타입이 증가하면 1씩 증가(= 전열과 후열 분리 시스템)
	/// <summary>
	/// True from the first step of EndTurnCoroutine until its last step. EndTurn returns at once
	/// while it is set, so a second end-turn request made during a turn change is dropped rather
	/// than queued.
	/// </summary>
	public bool _isDoingTurnChange;
	/// <summary>
	/// Set true at the start of every EndTurnCoroutine. If it is false once the PvP TurnSync step
	/// returns, the entire exit/enter sequence is skipped. Reset_By_PvPReconnection clears it.
	/// </summary>
	public bool _continueCoroutine;

	/// <summary>
	/// Returns null until Init has created the controller.
	/// </summary>
	public Unit GetControlledUnit()
	{
		if (_turnCtrl == null)
		{
			return null;
		}
		
		return _turnCtrl.controlledUnit;
	}

	public Unit GetNextUnit()
	{
		
		if (_turnCtrl == null)
		{
		
			return null;
		}
		return _turnCtrl.nextUnit;
	}

	/// <summary>
	/// Coroutine that must be run to completion before the turn flow starts. REALTIME_PVP gets the
	/// alternating-sides controller; the five single/adventure/guild modes get Tongturn; any other
	/// mode gets Original. The order matters: Init creates the lists that SetUnitListInTurnOrder
	/// fills, and DecideControlUnit reads them before the first turn-enter notification.
	/// </summary>
	public IEnumerator Init()
	{
		if (GameManager.Instance._isRealTimePvP)
		{
			_pvpTurnSync = new PvP_TurnSync();
			_pvpTurnSync.Init(this);
		}

		if (GameManager.Instance._battleScene._battleSceneInfo._battleMode == BattleMode.REALTIME_PVP)
			_turnCtrl = new UnitTurnController_New();
		else if(GameManager.Instance._battleScene._battleSceneInfo._battleMode == BattleMode.ADVENTURE_BATTLE ||
				GameManager.Instance._battleScene._battleSceneInfo._battleMode == BattleMode.NONE ||
				GameManager.Instance._battleScene._battleSceneInfo._battleMode == BattleMode.SINGLE_PLAY ||
				GameManager.Instance._battleScene._battleSceneInfo._battleMode == BattleMode.SINGLE_PLAY_TUTORIAL ||
				GameManager.Instance._battleScene._battleSceneInfo._battleMode == BattleMode.GUILD_BATTLE)
			_turnCtrl = new UnitTurnController_Tongturn();
		else
			_turnCtrl = new UnitTurnController_Original();

		_turnCtrl.Init();
		_turnCtrl.SetUnitListInTurnOrder();

		yield return StartCoroutine(_turnCtrl.DecideControlUnit());

		GameManager.Instance.OnTurnEnterFirst();
	}

	/// <summary>
	/// Requires _pvpTurnSync, which exists only when Init ran in real-time PvP. Clearing the three
	/// flags here lets a following EndTurn pass its _isDoingTurnChange guard.
	/// </summary>
	public void Reset_By_PvPReconnection()
	{
		_turnCtrl.Reset_By_PvPReconnect();	// _controlledUnit, _nextUnit, _turnIndex
		_pvpTurnSync.Reset_By_PvPReconnect();
		_isWaitingForDeadProcess = false;
		_isDoingTurnChange = false;
		_continueCoroutine = false;
	}

	/// <summary>
	/// Resetting first clears _isDoingTurnChange, so EndTurn cannot drop this call even if a turn
	/// change was in progress.
	/// </summary>
	public void EndTurn_By_PvPReconnect(bool sendSyncData)
	{
		Reset_By_PvPReconnection();
		EndTurn(true, sendSyncData);
	}

	/// <summary>
	/// Only acts in the five non-PvP modes. If the controller's SelectUnit has not yet acted
	/// (OnTurnExit sets that flag for allies), it reruns DecideControlUnit and refreshes the UI
	/// without ending the turn.
	/// </summary>
	public void OnClickChangeCharacter()
	{
		if (GameManager.Instance._battleScene._battleSceneInfo._battleMode == BattleMode.ADVENTURE_BATTLE ||
			GameManager.Instance._battleScene._battleSceneInfo._battleMode == BattleMode.NONE ||
			GameManager.Instance._battleScene._battleSceneInfo._battleMode == BattleMode.SINGLE_PLAY ||
			GameManager.Instance._battleScene._battleSceneInfo._battleMode == BattleMode.SINGLE_PLAY_TUTORIAL ||
			GameManager.Instance._battleScene._battleSceneInfo._battleMode == BattleMode.GUILD_BATTLE)
		{
			if (SinglePlayScriptManager.Inst != null)
				SinglePlayScriptManager.Inst.RunScript(false, nameof(OnClickChangeCharacter));

			Unit unit = TurnManager.Instance.turnCtrl.SelectUnit;
			if (!unit.isUnitAlreadyTurnAction)
			{
				StartCoroutine(ChangeCharacterCoroutine());
			}
		}
	}

	private IEnumerator ChangeCharacterCoroutine()
	{
		yield return StartCoroutine(_turnCtrl.DecideControlUnit());
		BattleUI.Instance.OnTurnEnter();
	}

	/// <summary>
	/// The controlled unit is captured before anything else runs. EndTurnCoroutine therefore works
	/// on the unit whose turn is ending, even after DecideControlUnit has moved control to the next
	/// unit.
	/// </summary>
	public void EndTurn(bool calledFromReconnection = false, bool sendSyncData = false)
	{
		Unit prevControlledUnit = GetControlledUnit();

		if (_isDoingTurnChange)
		{
			NSDebug.Log(" _isDoingTurnChange", LogCat.P2P_NETWORK_TEST);
			return;
		}

		if (!GameManager.Instance._isRealTimePvP)		// PvP는 턴 시뮬레이션에서 OnTurnExit을 할수 없으므로 나중에 하도록한다
		{
			// Outside real-time PvP, exit bookkeeping runs synchronously, so the end-of-battle and
			// alive-unit checks below see its effects before any coroutine starts.
			OnTurnExit();

			if (BattleStateManager.Instance.state == BattleStateId.END) return;		// Battle End

			if (!ExistsAliveUnit()) return;		// 살아있는 유닛이 없나? Game Over
		}

		StartCoroutine(this.EndTurnCoroutine(prevControlledUnit, calledFromReconnection, sendSyncData));
	}

	/// <summary>
	/// Order: optional PvP sync, end-of-turn skills, phase-end routines, waiting until no unit is
	/// busy or dying, PvP exit bookkeeping, phase change, exit notifications, choosing the next
	/// unit, then enter notifications. Each stage is separated by a yielded frame.
	/// </summary>
	private IEnumerator EndTurnCoroutine(Unit turnEndedUnit, bool calledFromReconnection = false, bool sendSyncData = false)
	{
		_isDoingTurnChange = true;

		GameManager.Instance.GenerateRandomValues();
		_continueCoroutine = true;

		if (GameManager.Instance._isRealTimePvP)
		{
			yield return StartCoroutine(_pvpTurnSync.TurnSync(calledFromReconnection, sendSyncData));
		}

		if (_continueCoroutine)
		{
			turnEndedUnit.OnTurnExit_Pre();				//before end turn, play skill that happens at end turn.
			// On a phase's last turn, attack towers, buff towers and buff objects run in that
			// order, each yielded to completion before the next.
			if (_turnCtrl.IsLastTurnOfPhase())			// 이번이 이단위 Phase의 마지막 턴 인가?
			{
				yield return StartCoroutine(this._Routine_AttackTower());
				yield return StartCoroutine(this._Routine_BuffTower());
				yield return StartCoroutine(this._Routine_BuffObject());
			}

			while (_isWaitingForDeadProcess || ExistsActiveUnit())	// 모든 행동이 끝난 상태여야 한다.
			{
				NSDebug.Log("Wait....EndTurnCoroutine", LogCat.BATTLE_AI_TEST);
				yield return null;
			}

			if (GameManager.Instance._isRealTimePvP)
			{
				OnTurnExit(); //for pvp, OnTurnExit is delied to hooking turn end through action list 
			}

			// On a phase change, the ended unit's acted flag and gray shader are cleared and
			// AllyTurnCheckCount is reset to 1. A fresh UnitTurnController_Tongturn instance runs
			// TurnChange and IsUnitAlreadyTurnActionInit for the ended unit. The phase number is
			// then shown, e.g. "2TURN" when leaving phase 1, with a half-second pause.
			if (_turnCtrl.IsLastTurnOfPhase())			// Phase 변경
			{
				turnEndedUnit.isUnitAlreadyTurnAction = false;
				turnEndedUnit.GetComponent<UnitShader>().SetDefaultValue();
				turnCtrl.AllyTurnCheckCount = 1;
				UnitTurnController turnCont = new UnitTurnController_Tongturn();
				turnCont.TurnChange(turnEndedUnit);
				turnCont.IsUnitAlreadyTurnActionInit(turnEndedUnit);
				_phase++;
				_turnCtrl.OnPhaseChange();
				UIManager.Instance.LineMessage(_phase + "TURN");
				yield return new WaitForSeconds(0.5f);
			}

			// Counts every completed turn change, whether or not the phase changed.
			_entireTurn++;

			NSDebug.Log("EndTurnCoroutine", LogCat.BATTLE_AI_TEST);
			// Exit notifications go to the UI, then GameManager, then the selector, each a frame
			// apart, all before the next unit is chosen.
			BattleUI.Instance.OnTurnExit();
			yield return null;

			GameManager.Instance.OnTurnExit();
			yield return null;

			BattleObjectSelector.Inst.OnTurnExit();
			yield return null;

			OnTurnEnter();
			NSDebug.Log(string.Format("EndTurn: {0} {1} {2}", turnEndedUnit.gameObject.name, calledFromReconnection, sendSyncData), LogCat.P2P_NETWORK_TEST);
			// The enter notifications below come after this call, so they all see the newly chosen
			// controlled unit.
			yield return StartCoroutine(_turnCtrl.DecideControlUnit());

			if (GameManager.Instance._isRealTimePvP)
			{
				GameGlobal.Inst._p2pNetworkMgr.OnTurnEnter();
			}

			if(SinglePlayScriptManager.Inst != null)
				SinglePlayScriptManager.Inst.RunScript(false, nameof(OnTurnEnter));

			yield return null;

			BattleUI.Instance.OnTurnEnter();
			BattleStatManager.Instance.OnTurnEnter();
			yield return null;

			GameManager.Instance.OnTurnEnter();
			yield return null;

			GameManager.Instance._battleCamCtrl.OnTurnEnter();
			yield return null;
			// Cleared only here, so the guard in EndTurn stays closed for the whole sequence.
			_isDoingTurnChange = false;
		}
	}

	/// <summary>
	/// Resets the ending unit's grid position and action target, hides the selected skill's action
	/// button and the simulation UI, and clears the skill selection to -1. Called from EndTurn
	/// outside PvP, or from EndTurnCoroutine in real-time PvP.
	/// </summary>
	public void OnTurnExit()
	{
		Unit turnEndUnit = GetControlledUnit();
		turnEndUnit.ResetOriginGridPosion();
		turnEndUnit.ResetDoneActionTargetPosition();

		ControlUI controlUI = BattleUI.Instance.GetUI(BattleUI_ID.CONTROL_UI) as ControlUI;
		SkillButtonUI selectBtn = controlUI.GetSkillButton( controlUI.GetSelectedSkillSlotIndex() );
		if (selectBtn != null)
		{
			selectBtn._btSkillAction.SetActive(false);
		}

		BattleSimulationUI simulationUI = BattleUI.Instance.GetUI(BattleUI_ID.BATTLE_SIMULATION_UI) as BattleSimulationUI;
		simulationUI.gameObject.SetActive ( false );

		controlUI.SetSelectedSkillSlotIndex( -1 );

		if (GameManager.Instance._battleScene._battleSceneInfo._battleMode == BattleMode.ADVENTURE_BATTLE ||
			GameManager.Instance._battleScene._battleSceneInfo._battleMode == BattleMode.NONE ||
			GameManager.Instance._battleScene._battleSceneInfo._battleMode == BattleMode.SINGLE_PLAY ||
			GameManager.Instance._battleScene._battleSceneInfo._battleMode == BattleMode.SINGLE_PLAY_TUTORIAL ||
			GameManager.Instance._battleScene._battleSceneInfo._battleMode == BattleMode.GUILD_BATTLE)
		{
			Unit controlledUnit = _instance.GetControlledUnit();
			// Only ally units are marked as having acted, grayed and counted in
			// AllyTurnCheckCount; enemy units are left unchanged.
			if (!controlledUnit.GetIsEnemy())
			{
				_turnCtrl.AllyTurnCheckCount++;
				controlledUnit.isUnitAlreadyTurnAction = true;
				controlledUnit.GetComponent<UnitShader>().SetGrayValue();
			}
		}

		NSDebug.Log(string.Format("EndTurn: {0}, {1}", turnEndUnit.gameObject.name, StackTraceUtility.ExtractStackTrace()), LogCat.BATTLE_AI_TEST);
	}

	/// <summary>
	/// Outside real-time PvP this does nothing.
	/// </summary>
	public void OnTurnEnter()
	{
		if (GameManager.Instance._isRealTimePvP)
		{
			_pvpTurnSync.OnTurnEnter();
		}
	}

	/// <summary>
	/// While set true, EndTurnCoroutine waits frame by frame before finishing the turn.
	/// </summary>
	public void WaitForDeadProcess(bool wait)
	{
		_isWaitingForDeadProcess = wait;
	}

	/// <summary>
	/// For each attackable destructible object that is not dying, this picks the first unit of the
	/// object's own side, asks GameManager for the units opposing it, and attacks the first of
	/// those standing in range. It waits until the attack ends before moving on. Each object
	/// attacks at most one unit per call.
	/// </summary>
	private IEnumerator _Routine_AttackTower()
	{
		Unit oppositeUnit = null;

		List<Unit> aliveUserUnit = null;
		AttackableObject attObj = null;

		// 파괴되는 오브젝트도 있으므로 복사본을 순회토록한다
		List<DestructibleObject> destObjectList = new List<DestructibleObject>();
		destObjectList.AddRange(GameManager.Instance._destObjects);
		foreach (DestructibleObject destObj in destObjectList)
		{
			if (destObj != null)
			{
				if ( ( destObj is AttackableObject) && ( destObj._isProcessingDeadState == false ) )
				{
					attObj = destObj as AttackableObject;
					if (destObj.enemy)
						oppositeUnit = GameManager.Instance._enemyUnits[0];
					else
						oppositeUnit = GameManager.Instance._userUnits[0];

					aliveUserUnit = GameManager.Instance.GetEnemyUnits(oppositeUnit, true);

					MapObject attObjMainChildObj = (attObj.GetChildMapObjList())[0];
					GameManager.Instance.SetUnitSelectionRing(true, attObjMainChildObj);

					foreach (Unit targetUnit in aliveUserUnit)
					{
						if (attObj.InAttackRange(targetUnit.GetCurrentTile()))
						{
							GameManager.Instance._battleCamCtrl.StartEncounterCamera("dungeon_object", attObjMainChildObj, targetUnit, true);

							attObj.Attack(targetUnit);
							while (attObj != null && attObj._isDoingAttack)
							{
								yield return null;
							}
							GameManager.Instance._battleCamCtrl.StopEncounterCamera();

							// Stops at the first target in range, so later units in the list are
							// never hit by this object in the same pass.
							break;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Buff objects with _applyType 1 put every living unit in range into ITEM_ACQUISITION. Only
	/// the first unit affected gets true in its state args. Objects are handled one at a time, each
	/// waiting until its units have left that state.
	/// </summary>
	private IEnumerator _Routine_BuffObject()
	{
		List<Unit> aliveUnitList = GameManager.Instance.GetUnits(true);
		BuffObject buffObject = null;
		List<Unit> appliedUnitList = new List<Unit>();

		List<MapItem> itemList = new List<MapItem>();

		if(MapItemManager.Inst.mapItemList!=null)
			itemList.AddRange(MapItemManager.Inst.mapItemList);

		foreach (MapItem item in itemList)
		{
			if (item != null)
			{
				if (item is BuffObject)
				{
					buffObject = item as BuffObject;
					if (buffObject._applyType == 1)
					{
						appliedUnitList.Clear();

						for(int i = 0; i < aliveUnitList.Count; i++)
						{
							Unit targetUnit = aliveUnitList[i];
							if (buffObject.InRange(targetUnit))
							{
								// 출현 이펙트도 있으니까..바로 삭제할순 없다.
								targetUnit._stageMgr.ChangeState(UnitStateId.ITEM_ACQUISITION, new UnitStateArgs_ItemAcquisition(buffObject, appliedUnitList.Count == 0 ? true : false));
								appliedUnitList.Add(targetUnit);
							}
						}
						// Polls once per frame until no affected unit is still in
						// ITEM_ACQUISITION. With no unit in range the list is empty and the loop
						// exits immediately.
						bool itemAcqState_Ended = true;
						while (true)
						{
							itemAcqState_Ended = true;
							foreach (Unit unit in appliedUnitList)
							{
								if(unit._stageMgr.state == UnitStateId.ITEM_ACQUISITION)
								{
									itemAcqState_Ended = false;
									break;
								}
							}
							if (itemAcqState_Ended) break;
							yield return null;
						}
					}
				}
			}
		}

		yield return null;
	}

	/// <summary>
	/// Same flow as _Routine_BuffObject, but for buff towers with an EVERY_TURN trigger that are
	/// not dying. The state args carry the tower instead of an item.
	/// </summary>
	private IEnumerator _Routine_BuffTower()
	{
		List<Unit> aliveUnitList = GameManager.Instance.GetUnits(true);
		List<Unit> appliedUnitList = new List<Unit>();

		List<BuffTowerObject> buffTowerList = new List<BuffTowerObject>();
		if(GameManager.Instance._buffTowers != null)
			buffTowerList.AddRange(GameManager.Instance._buffTowers);

		foreach (BuffTowerObject bufftower in buffTowerList)
		{
			if (bufftower != null)
			{
				if (bufftower._moInfo.triggerType == BuffTowerTriggerType.EVERY_TURN && bufftower._isProcessingDeadState == false)
				{
					appliedUnitList.Clear();

					for (int i=0; i< aliveUnitList.Count; i++)
					{
						Unit targetUnit = aliveUnitList[i];
						if (bufftower.InRange(targetUnit))
						{
							// 출현 이펙트도 있으니까..바로 삭제할순 없다.
							targetUnit._stageMgr.ChangeState(UnitStateId.ITEM_ACQUISITION, new UnitStateArgs_ItemAcquisition(null, appliedUnitList.Count == 0 ? true : false, bufftower));
							appliedUnitList.Add(targetUnit);
						}
					}

					bool itemAcqState_Ended = true;
					while (true)
					{
						itemAcqState_Ended = true;
						foreach (Unit unit in appliedUnitList)
						{
							if (unit._stageMgr.state == UnitStateId.ITEM_ACQUISITION)
							{
								itemAcqState_Ended = false;
								break;
							}
						}
						if (itemAcqState_Ended) break;
						yield return null;
					}
				}
			}
		}

		yield return null;
	}

	/// <summary>
	/// True while any unit is in a state other than DEAD or IDLE.
	/// </summary>
	private bool ExistsActiveUnit()
	{
		bool ret = false;
		foreach (Unit u in GameManager.Instance.Units)
		{
			if (u._stageMgr.state != UnitStateId.DEAD && u._stageMgr.state != UnitStateId.IDLE)
			{
				ret = true;
				break;
			}
		}
		return ret;
	}

	/// <summary>
	/// True if any unit is not DEAD. An empty unit list yields false, which makes EndTurn stop
	/// before starting the coroutine.
	/// </summary>
	private bool ExistsAliveUnit()
	{
		bool ret = false;
		foreach (Unit u in GameManager.Instance.Units)
		{
			if (u._stageMgr.state != UnitStateId.DEAD)
			{
				ret = true;
				break;
			}
		}
		return ret;
	}
	
	public void UpdateManager()
	{
	}
	
	/// <summary>
	/// Only the alternating PvP controller rebuilds its lists on a death. The Original controller
	/// instead skips dead units while choosing the next one.
	/// </summary>
	public void OnTargetDead(Unit deadUnit)
	{
		if(_turnCtrl is UnitTurnController_New)
		{
			_turnCtrl.SetUnitListInTurnOrder();
		}
	}
}
