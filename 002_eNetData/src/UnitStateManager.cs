/*
 * Runs a unit's state machine with one UnitState component per state id, kept in a list indexed by
 * the id's integer value, so ids and list positions must line up. Init builds the components,
 * using AI or user variants for idle, move and attack, and an AI-only think state, then enters
 * IDLE. ChangeState exits the current component, then either fires a pending exit callback or
 * enters the next one. OnTurnExit clears the per-turn flags and attacker references, and
 * OnTargetDead feeds the kill records.
 */
using UnityEngine;
using System.Collections.Generic;

public class UnitStateManager : MonoBehaviour
{
	public bool _moveFinished; // target을 범위 안에 둔 상황에서도 계속 이동할 것인지
	public bool _actionFinished; // 액션을 끝냈는지
	[HideInInspector]public Unit _attacker; // 현재 공격중인 유닛
	[HideInInspector]public Unit _counterAttacker; // 반격 유닛

	/// <summary>
	/// Owning unit; its _unitVars._isAI picks the AI or user variant of some states when components
	/// are built.
	/// </summary>
	protected Unit _unit;
	/// <summary>
	/// One component per state id, indexed by (int)UnitStateId; built by CreateStateComponents and
	/// rebuilt by Init(unit, true).
	/// </summary>
	List<UnitState> _stateCompList;
	/// <summary>
	/// Callback registered by the last ChangeState; it runs once, when that state is left, in place
	/// of entering the next state.
	/// </summary>
	StateExitCallback _stateExitCb;

	[SerializeField] UnitStateId _state;
	public UnitStateId state{
		get{return _state;} 
		private set{_state = value;}
	}
	public void Init(Unit unit, bool updateStatesComp = false)
	{
		_unit = unit;
		_state = UnitStateId.INVALID;
		// Old components are destroyed before new ones are added, so pass true only after an
		// earlier Init has built the list; calling Init again with false would leave duplicate
		// state components on the GameObject.
		if(updateStatesComp){
			foreach(var cmp in _stateCompList)		Destroy(cmp);
		}
		
		CreateStateComponents();

		UnitStateArgs_Idle argsIdle = new UnitStateArgs_Idle(true, false, false);
		ChangeState(UnitStateId.IDLE, argsIdle);
	}
	void CreateStateComponents()
	{
		UnitState component = null;
		_stateCompList = new List<UnitState>();
		// Adds components for ids 0 to 13 in order, so each list position equals its id, which
		// GetStateComp and ChangeState rely on; each component starts disabled and is told its own
		// id.
		for(int i=0; i<14; ++i){
			switch((UnitStateId) i){
			case UnitStateId.IDLE:
				if(_unit._unitVars._isAI)	component = gameObject.AddComponent<AIUnitState_Idle>();
				else						component = gameObject.AddComponent<UserUnitState_Idle>();
				break;
			case UnitStateId.MOVE:
				if(_unit._unitVars._isAI)	component = gameObject.AddComponent<UnitState_Move>();
				else						component = gameObject.AddComponent<UserUnitState_Move>();
				break;
			case UnitStateId.ATTACK:
				if(_unit._unitVars._isAI)	component = gameObject.AddComponent<UnitState_Attack>();
				else						component = gameObject.AddComponent<UserUnitState_Attack>();
				break;
			case UnitStateId.HIT:
				component = gameObject.AddComponent<UnitState_Hit>();
				break;
			case UnitStateId.DEAD:
				component = gameObject.AddComponent<UnitState_Dead>();
				break;
			case UnitStateId.COUNTER_ATTACK:
				component = gameObject.AddComponent<UnitState_CounterAttack>();
				break;
			case UnitStateId.COUNTER_HIT:
				component = gameObject.AddComponent<UnitState_CounterHit>();
				break;
			case UnitStateId.BUFF:
				component = gameObject.AddComponent<UnitState_Buff>();
				break;
			case UnitStateId.ITEM_ACQUISITION:
				component = gameObject.AddComponent<UnitState_ItemAcquisition>();
				break;
			case UnitStateId.OBJECT_ATTACK:
				component = gameObject.AddComponent<UnitState_ObjectAttack>();
				break;
			case UnitStateId.HIT_BY_OBJECT:
				component = gameObject.AddComponent<UnitState_HitByObject>();
				break;
			case UnitStateId.MOVE_ATTACK:
				component = gameObject.AddComponent<UnitState_MoveAttack>();
				break;
			case UnitStateId.THINK:
				if(_unit._unitVars._isAI) 	component = gameObject.AddComponent<AIUnitState_Think>();
				break;
			case UnitStateId.COOP_ATTACK:
				component = gameObject.AddComponent<UnitState_CoopAttack>();
				break;
			}

			_stateCompList.Add(component);
			component.enabled = false;
			component.Init(this, (UnitStateId)i, _unit);
		}
	}

	public void ChangeStateForced(UnitStateId stateId){		// 강제로 state만 바꿔버림. 주의해서 사용
		_state = stateId;
	}

	public void ChangeState(UnitStateId stateId, UnitStateArgs stateArgs = null, StateExitCallback stateExitCb = null){
		// Ignored once the battle has reached END.
		if(BattleStateManager.Instance.state == BattleStateId.END)
			return;
		UnitStateId preStateId = _state;

		if(_state == UnitStateId.HIT && stateId == UnitStateId.HIT){
			NSDebug.DebugLog(string.Empty);
		}
		// _state is updated before the old state's OnExit runs, so code reached from OnExit
		// already sees the new id.
		_state = stateId;
		
		UnitState curState = null;
		// A negative previous id means no current state, so only the enter step runs.
		if((int)preStateId >=0){
			curState = _stateCompList[(int)preStateId];
			curState.OnExit();
			
			// The pending callback is cleared before it is invoked, so it can call ChangeState
			// itself without firing twice; the requested state is then not entered, although
			// _state already holds its id.
			if(_stateExitCb != null){
				StateExitCallback cb = _stateExitCb;
				_stateExitCb = null;
				cb();
				return;
			}
		}
		
		UnitState nextState = _stateCompList[(int)_state];
		nextState.OnEnter(stateArgs);
		// The new callback belongs to the state just entered and fires when that state is left.
		_stateExitCb = stateExitCb;
	}
	public void OnTurnExit(){
		_moveFinished = false;
		_actionFinished = false;
		_attacker = null;
		_counterAttacker = null;
	}

	/// <summary>
	/// With ifCurrentStateMatch set, returns null unless the unit is in stateId right now;
	/// otherwise returns that id's component whatever the current state is.
	/// </summary>
	public UnitState GetStateComp(UnitStateId stateId, bool ifCurrentStateMatch = false){
		UnitState comp = null;
		if(ifCurrentStateMatch){
			if(_state == stateId){
				comp = _stateCompList[(int)stateId];
			}
		}
		else{
			comp = _stateCompList[(int)stateId];
		}
		return comp;
	}
	/// <summary>
	/// Returns the current component as UnitState_AttackBase for ATTACK, COUNTER_ATTACK,
	/// OBJECT_ATTACK or COOP_ATTACK, and null in any other state; passing false skips the state
	/// assertion.
	/// </summary>
	public UnitState_AttackBase GetAttackStateCompIfAttackState(bool checkAssert = true)
	{
		UnitState_AttackBase comp = null;

		if(checkAssert)
			NSDebug.Assert(state == UnitStateId.ATTACK || state == UnitStateId.COUNTER_ATTACK || state == UnitStateId.OBJECT_ATTACK || state == UnitStateId.COOP_ATTACK
				, string.Format("state == UnitStateId.ATTACK || state == UnitStateId.COUNTER_ATTACK || state == UnitStateId.OBJECT_ATTACK || state == UnitStateId.COOP_ATTACK, {0}, state: {1}", _unit.gameObject.name, state.ToString()));

		if(state == UnitStateId.ATTACK)				comp = GetStateComp(UnitStateId.ATTACK, false) as UnitState_AttackBase;
		if(state == UnitStateId.COUNTER_ATTACK)		comp = GetStateComp(UnitStateId.COUNTER_ATTACK, false) as UnitState_AttackBase;
		if(state == UnitStateId.OBJECT_ATTACK)		comp = GetStateComp(UnitStateId.OBJECT_ATTACK, false) as UnitState_AttackBase;
		if(state == UnitStateId.COOP_ATTACK)		comp = GetStateComp(UnitStateId.COOP_ATTACK, false) as UnitState_AttackBase;

		return comp;
	}
	
	/// <summary>
	/// Called when this unit kills target: it stores the phase of an enemy boss's death and adds 1
	/// to this unit's KILL_COUNT. In adventure battles it also passes the kill to the unit, but
	/// only for deployed user units.
	/// </summary>
	public void OnTargetDead(bool isMainTarget, Unit target) //! 오브젝트는 죽으면 안됨
	{
		if(target.isEnemyBoss) {
			BattleRecord.Inst._enemyBossDeadTurn = TurnManager.Instance._phase;
		}
		var record = new BattleRecordData();
		record.value = 1;
		BattleRecord.Inst.UpdateHeroRecord(BattleRecordType.KILL_COUNT, this._unit, record);

		scBattle _battleScene = GameManager.Instance._battleScene;

		if(_battleScene._battleSceneInfo._battleMode == BattleMode.GUILD_BATTLE)
		{
            // 길드배틀의 경우는 서버로부터 스탯이 정해지므로 여기서 계산의 여지는 없음.
		}
		else if (_battleScene._battleSceneInfo._battleMode == BattleMode.ADVENTURE_BATTLE) {
			if(_unit.GetIsEnemy()==false)
			{
				// - 유저 유닛일 때
				if(0 <= _unit._unitIndex && _unit._unitIndex < _battleScene._battleSceneInfo._userSlotList.Count)	// 배치된 유닛
				{
					_unit.OnTargetDead(target);
				}
				else
				{
					// - 용병 유닛일 때는 카운트하지 않음
				}
			}
			else
			{
				// - 적 유닛일 때는 통계 적용하지 않음.
			}
		}
	}
}
