using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public delegate void MoveEndCallback();

/// <summary>
/// This holds one candidate target for search: its distance, and whether it allows a counter
/// attack, has a type advantage or can be finished.
/// </summary>
public class SearchInfo
{
	public float _distance;
	public BattleObject _target;
	public int _counterAttack;
	public int _unitTypeAdvantage;
	public int _finishAttack;
	
	public SearchInfo(float distance, BattleObject target, int counterAttack, int unitTypeAdvantage, int finishAttack)
	{
		_distance = distance;
		_target = target;
		_counterAttack = counterAttack;
		_unitTypeAdvantage = unitTypeAdvantage;
		_finishAttack = finishAttack;
	}
	
	
	public SearchInfo(SearchInfo other)
	{
		this._distance = other._distance;
		this._target = other._target;
		this._counterAttack = other._counterAttack;
		this._unitTypeAdvantage = other._unitTypeAdvantage;
		this._finishAttack = other._finishAttack;
	}
}


/// <summary>
/// Unit 동작 제어를 위한 기본 클래스
/// - Controller는 Unit의 상태(State)에 의존하지 않고
///  Unit의 실제 동작을 구현한다.
/// - 채용예정인 각 Unit의 ai를 구현하려면 이 클래스를 상속받아서 개별 동작을 재정의한다.
/// </summary>
public class UnitController : MonoBehaviour
{
	protected Unit _unit;

	// Move
	private Vector3 _moveStartPos = Vector3.zero;
	private float _moveLerp;
	private List<Vector3> _positionQueue = new List<Vector3>();
	private MoveEndCallback _moveEndCb;	// Move 종료시 수행할 Callback

	private UnitActionArgs_Move.MoveType _eMoveType;


	// Undo
	[HideInInspector] public UnitActionUndoManager _actionUndoMgr;

	// Search
	[HideInInspector] public UnitSearch _unitSearch;
	[HideInInspector] public UnitSearchHelper _unitSearchHelper;

	[HideInInspector] public bool _isDoingMoveToTile;



	#region Get/Set
	public Unit GetUnit()
	{
		return this._unit;
	}
	#endregion


	#region Public
	/// <summary>
	/// 컨트롤러 초기화
	/// </summary>
	/// <param name="unit">이 컨트롤러를 사용하는 유닛</param>
	public virtual void Init(Unit unit, bool updateStatesComp = false)
	{
		this._unit = unit;

		// 유닛의 행동 중 undo가능한 기록을 담당하는 클래스
		_actionUndoMgr = new UnitActionUndoManager(_unit, this);

		// 그룹별 검색 클래스 등록
		_unitSearch = new UnitSearch();
		_unitSearch.Init(this);
		_unitSearchHelper = new UnitSearchHelper();
		_unitSearchHelper.Init(this);

		// 스테이트 매니저 초기화
		this._unit._stageMgr = GetComponentInChildren<UnitStateManager>();
		this._unit._stageMgr.Init(_unit, updateStatesComp);

		_isDoingMoveToTile = false;
	}

	/// <summary>
	/// 이 유닛의 턴이 되었을 때 호출됨
	/// </summary>
	public void OnTurnEnter()
	{
		// A prohibited unit skips _OnTurnEnter, so its undo history is not reset and no selection
		// ring is shown.
		if (_unit.IsActionProhibited())
		{
			StartCoroutine(this.ProcessActionProhibitedState());
			return;
		}
		
		_OnTurnEnter();

		// player only
		if(!_unit._unitVars._isAI && !_unit._readyToFriendMoveShow)
		{
			ControlUI		controlUI	= BattleUI.Instance.GetUI(BattleUI_ID.CONTROL_UI) as ControlUI;
			controlUI.ReadyToMove();
		}
	}
	/// <summary>
	/// The undo history is cleared at every turn start, so a cancel can never reach into a previous
	/// turn.
	/// </summary>
	protected virtual void _OnTurnEnter()
	{
		NSDebug.Log(string.Format("Turn Enter, {0}", this._unit.gameObject.name), LogCat.BATTLE_AI_TEST);

		_actionUndoMgr.ResetUndoInfo();

		UnitSelectionRing selectionRing = null;
		if (!_unit.GetIsEnemy())
			selectionRing = GameManager.Instance._unitSelectionRing;
		else
			selectionRing = GameManager.Instance._unitSelectionRingEnemy;
		selectionRing.Show(true, _unit);
	}
	
	/// <summary>
	/// 이 유닛의 턴이 끝났을 때 호출됨
	/// </summary>
	public virtual void OnTurnExit()
	{
	}

	/// <summary>
	/// 행동 불가 상태 처리
	/// </summary>
	private IEnumerator ProcessActionProhibitedState()
	{
		// Buttons 0 to 4 are disabled for the 4 second message and enabled again before the turn
		// ends.
		List<int> uiToToggle = new List<int>() { 0, 1, 2, 3, 4 };
		BattleUI.Instance.ToggleControlButton(false, uiToToggle);
		UIManager.Instance.LineMessage(StringUtil.GetString("PROHIBIT_ACTION"), 0f);

		yield return new WaitForSeconds(4.0f);
		BattleUI.Instance.ToggleControlButton(true, uiToToggle);
		TurnManager.Instance.EndTurn(false, false);
	}


	private List<SkillInfo> GetActiveSkillList()
	{
		List<SkillInfo> skillList = new List<SkillInfo>();

		SkillInfo skillInfo = null;
		for (int i = BattleCommonDefine.SKILL_SLOT_0; i <= BattleCommonDefine.SKILL_SLOT_5; i++)
		{
			skillInfo = _unit._unitVars.GetSkillInfo(i);
			if (skillInfo != null)
			{
				if (skillInfo.type == SkillType.ATTACK || skillInfo.type == SkillType.ACTIVE_BUFF)
					skillList.Add(skillInfo);
			}
		}

		return skillList;
	}

	public int[][] GetSkillRadiusArray(int skillSlotIndex)
	{
		int[][] skillRadiusArray = null;
		NSDebug.Assert(skillSlotIndex != -1, string.Empty);

		// This has no bounds check. The slot has to be valid in _skillRadiusInfoList.
		skillRadiusArray = _unit._unitVars._skillRadiusInfoList[skillSlotIndex].attack;

		return skillRadiusArray;
	}

	// default
	public int[][] GetRangeArray(int skillSlotIndex = -1)
	{
		int[][] rangeArray = null;
		if (skillSlotIndex >= 0 && skillSlotIndex >= 0 && skillSlotIndex < _unit._unitVars._skillRangeInfoList.Count)
		{
			UnitRangeInfo unitRangeInfo = _unit._unitVars._skillRangeInfoList[skillSlotIndex];
			NSDebug.Assert(unitRangeInfo != null, string.Format("unitRangeInfo != null, hero:{0}, skillSlot:{1}", _unit._heroSlot.HeroID, skillSlotIndex));
			rangeArray = unitRangeInfo.attack;
		}

		if (rangeArray == null)
		{
			if (_unit._unitVars._rangeInfo == null)
			{
				if (_unit._armyInfo.job == 1)
				{
					rangeArray = new int[][] 
					{
						new int[] { 0, 0, 0, 0, 0, 0, 0 },
						new int[] { 0, 0, 0, 0, 0, 0, 0 },
						new int[] { 0, 0, 0, 1, 0, 0, 0 },
						new int[] { 0, 0, 1, 0, 1, 0, 0 },
						new int[] { 0, 0, 0, 1, 0, 0, 0 },
						new int[] { 0, 0, 0, 0, 0, 0, 0 },
						new int[] { 0, 0, 0, 0, 0, 0, 0 }, 
					};
				}
				else
				{
					rangeArray = new int[][] 
					{
						new int[] { 0, 0, 0, 0, 0, 0, 0 },
						new int[] { 0, 0, 1, 1, 1, 0, 0 },
						new int[] { 0, 1, 0, 0, 0, 1, 0 },
						new int[] { 0, 1, 0, 0, 0, 1, 0 },
						new int[] { 0, 1, 0, 0, 0, 1, 0 },
						new int[] { 0, 0, 1, 1, 1, 0, 0 },
						new int[] { 0, 0, 0, 0, 0, 0, 0 }, 
					};
				}
			}
			else
			{
				rangeArray = _unit._unitVars._rangeInfo.attack;
			}
		}

		return rangeArray;
	}

	public int[][] GetDamageRadiusArray(int selectedSkillSlotIndex = -1)
	{
		int[][] damageRadiusInfo = null;
		SkillInfo skillInfo = _unit._unitVars.GetSkillInfo(selectedSkillSlotIndex);
		
		bool targetTileMaximumRadius = false;
		if (skillInfo != null)
			targetTileMaximumRadius = skillInfo.IsRadiusSkill_NoRange();

		// A non-radius normal attack uses the unit's own damage shape. Every other case hits only
		// the centre tile of the 7x7 grid.
		if (selectedSkillSlotIndex == -1 && !targetTileMaximumRadius)
			damageRadiusInfo = _unit._unitVars._dmgRangeInfo.attack;
		else
			damageRadiusInfo = new int[][] {
									new int[] {0, 0, 0, 0, 0, 0, 0},
									new int[] {0, 0, 0, 0, 0, 0, 0},
									new int[] {0, 0, 0, 0, 0, 0, 0},
									new int[] {0, 0, 0, 1, 0, 0, 0},
									new int[] {0, 0, 0, 0, 0, 0, 0},
									new int[] {0, 0, 0, 0, 0, 0, 0},
									new int[] {0, 0, 0, 0, 0, 0, 0}
								};

		return damageRadiusInfo;
	}

	/// <summary>
	/// 공격, 스킬 범위 안인지 확인하는 코드
	/// </summary>
	/// <returns><c>true</c>, if or skill range was ined, <c>false</c> otherwise.</returns>
	/// <param name="isSkill">If set to <c>true</c> is skill.</param>
	/// <param name="skillSlotIndex">Skill slot index.</param>
	/// <param name="targetBO">Target BO.</param>
	/// <param name="targetTile">Target tile.</param>
	public bool InAttackOrSkillRange(bool isSkill, int skillSlotIndex, BattleObject targetBO, out Tile targetTile, bool isChangeTurn = true)
	{
		SkillInfo skillInfo = _unit._unitVars.GetSkillInfo(skillSlotIndex);
		List<List<Tile>> mapInfoArray = GameManager.Instance.map;
		targetTile = mapInfoArray[(int)targetBO.gridPosition.x][(int)targetBO.gridPosition.y];

		// 셀프 버프인 경우
		if (isSkill && skillInfo.TargetFaction == SkillTargetType.SELF)
		{
			if (this._unit.Equals(targetBO))
				return true;
			else
				return false;
		}
		// 전체 공격인 경우
		if (isSkill && skillInfo.TargetFaction == SkillTargetType.ALL_ENEMIES)
		{
			if (this._unit.GetIsEnemy() == targetBO.GetIsEnemy())
				return false;
			else
				return true;
		}
		if (isSkill && skillInfo.TargetFaction == SkillTargetType.ALL_ALLIES)
		{
			if (this._unit.GetIsEnemy() == targetBO.GetIsEnemy())
				return true;
			else
				return false;
		}

		int[][] rangeInfoArray = null;
		List<Tile> finalTileList = null;

		if (isSkill && skillInfo.IsRadiusSkill_NoRange())
		{
			// 타일 매니저에게 타켓타일을 기준으로 스킬 타일 정보를 요청해서 스킬 타일 정보에 포함되는지 확인
			rangeInfoArray = this.GetSkillRadiusArray(skillSlotIndex);
		}
		else
		{
			//덫 스킬 관련
			if (isSkill && isChangeTurn == false)
				return true;

			// 타일 매니저에게 타켓타일을 기준으로 공격타일 정보를 요청해서 공격타일 정보에 포함되는지 확인
			rangeInfoArray = this.GetRangeArray(isSkill ? skillSlotIndex : -1);
		}
		
		// The row count of the range array is passed as the grid size, so the 7x7 tables above
		// give 7.
		finalTileList = TileHighlight.FindHighlight(this._unit.gridPosition, rangeInfoArray, rangeInfoArray.Length);
		
		if (finalTileList.Contains(targetTile))
		{
			return true;
		}

		return false;
	}



	/// <summary>
	/// Positions are appended to _positionQueue without clearing it first, so starting a move while
	/// another is running extends the queue. The grid position and undo record are updated right
	/// away, before any walking happens.
	/// </summary>
	public virtual void StartMove(Tile destTile, MoveEndCallback moveEndCb, UnitActionArgs_Move.MoveType eMoveType = UnitActionArgs_Move.MoveType.Move)
	{
		_eMoveType = eMoveType;

		StartCoroutine(destTile.PlayEffect(GameManager.Instance._battleInfo._fx_fd_moveTile_select));
		
		List<List<Tile>> map = GameManager.Instance.map;
		List<Tile> path = TilePathFinder.FindPath(this._unit,
		                                          map[(int)this._unit.gridPosition.x][(int)this._unit.gridPosition.y],
		                                          destTile);
		if (path != null)
		{
			foreach(Tile tile in path)
				_positionQueue.Add(map[(int)tile.gridPosition.x][(int)tile.gridPosition.y].transform.position);

			if (_positionQueue.Count > 0)
			{
				_moveLerp = 0f;
				_moveStartPos = transform.position;
				_moveEndCb = moveEndCb;
				_actionUndoMgr.StartRecording("MOVE", this._unit.gridPosition, this._unit.cachedTransform.position);

				this._unit.gridPosition = destTile.gridPosition;
				
				this._unit.GetComponent<UnitAnimation>().PlayAnim("run");
			}
		}
		else
		{
			if (_unit.GetIsEnemy())
				NSDebug.Log(gameObject.name + "path not found", LogCat.BATTLE_AI_TEST);
		}
	}


	/// <summary>
	/// Update Move
	/// </summary>
	public virtual void UpdateMove()
	{
		if (_positionQueue.Count > 0)
		{
			_unit.cachedTransform.LookAt(_positionQueue[0]);

			if (_eMoveType == UnitActionArgs_Move.MoveType.Move_ShortcutTarget)
			{
				_moveLerp += BattleParam.Inst._gameSpeed._unitMoveSpeed_move_shortcuttarget * Time.deltaTime;
			}
			else if (_eMoveType == UnitActionArgs_Move.MoveType.Move_Cancel)
			{
				_moveLerp += BattleParam.Inst._gameSpeed._unitMoveSpeed_clickTargetingCancel * Time.deltaTime;
			}
			else
			{
				_moveLerp += this._unit._unitVars._moveSpeed * Time.deltaTime;
			}
			
			this.UpdateUnitPos(Vector3.Lerp(_moveStartPos, _positionQueue[0], _moveLerp));

			// Each path step lerps from where the previous step ended, so a speed of s covers one
			// tile in about 1/s seconds. An overshoot past 1 is clamped by Vector3.Lerp, and the
			// remainder is dropped.
			if(_moveLerp >= 1f) {
				_moveLerp = 0f;
				_moveStartPos = transform.position;

				_positionQueue.RemoveAt(0);
				if (_positionQueue.Count == 0)
					OnMoveEnd();
			}
		}
	}
	
	
	/// <summary>
	/// The callback is cleared before it is called, so it runs at most once per move.
	/// </summary>
	private void OnMoveEnd()
	{
		_moveLerp = 0f;
		_moveStartPos = transform.position;
		
		_positionQueue.Clear();

		MoveEndCallback moveEndCb = _moveEndCb;
		_moveEndCb = null;
		
		this._unit.GetComponent<UnitAnimation>().StopAnim("run");

		if (moveEndCb != null)
			moveEndCb();
	}

	/// <summary>
	/// 유닛의 위치가 타일 위치로 이동이 끝난 이후 처리를 하도록 함
	/// </summary>
	public IEnumerator MoveToTile(Tile destTile, Vector3 lookAtPos, float moveTime)
	{
		_isDoingMoveToTile = true;

		// 현재 유닛의 위치에서 기존 타일의 위치로 이동한다.
		Vector3 destPos = destTile.transform.position;

		// 현재 위치에서 이동할 타일의 위치로 바라보도록 방향을 변경한다.
		this._unit.cachedTransform.LookAt(lookAtPos);

		NSDebug.Assert(moveTime > 0f, string.Empty);
		
		// 유닛 위치 저장
		float elapsed = 0f;
		float lerp = 0;
		Vector3 startPos = this._unit.cachedTransform.position;
		while (lerp < 1)
		{
			lerp = elapsed / moveTime;

			// 유닛 위치 수정
			this._unit.cachedTransform.position = Vector3.Lerp(startPos, destPos, lerp);

			elapsed += Time.deltaTime;
			yield return null;
		}

		// 그리드상의 위치를 이동한 타일의 위치로 바꾼다.
		this._unit.gridPosition = destTile.gridPosition;

		_isDoingMoveToTile = false;
	}


	public void UpdateUnitPos(Vector3 pos)
	{
		this._unit.cachedTransform.position = pos;


	}

	public void CancelAction()
	{
		_actionUndoMgr.RevertAction();
	}

	/// <summary>
	/// The skill click is recorded only once until it is undone or the turn resets. Starting and
	/// stopping it back to back makes it revertible right away.
	/// </summary>
	public void OnSkillBtClicked()
	{
		string undoName = "SKILL_BTN_CLICKED";
		if (!_actionUndoMgr.ContainRecord(undoName))
		{
			_actionUndoMgr.StartRecording(undoName);
			_actionUndoMgr.StopRecording(undoName);
		}
	}
	
	#endregion

	#region Search
	/// <summary>
	/// 공격 유닛과 타겟 유닛 사이의 속성 우위에 대한 int 값을 리턴한다.
	/// </summary>
	/// <returns>The unit type advantage.</returns>
	/// <param name="other">Other.</param>
	public int GetUnitTypeAdvantage(Unit other)
	{
		int advantage = 0;

		eUnitType thisUnitType = this._unit._unitVars.GetHeroInfo().GetUnitType();
		eUnitType otherUnitType = other._unitVars.GetHeroInfo().GetUnitType();
		
		if (thisUnitType == eUnitType.FIRE)
		{
			if (otherUnitType == eUnitType.NATURE) advantage = 1;
		}
		else if (thisUnitType == eUnitType.WATER)
		{
			if (otherUnitType == eUnitType.FIRE) advantage = 2;
		}
		else if (thisUnitType == eUnitType.NATURE)
		{
			if (otherUnitType == eUnitType.WATER) advantage = 3;
		}
		else if (thisUnitType == eUnitType.DARK)
		{
			if (otherUnitType == eUnitType.LIGHT) advantage = 4;
		}
		else if (thisUnitType == eUnitType.LIGHT)
		{
			if (otherUnitType == eUnitType.DARK) advantage = 5;
		}
		
		return advantage;
	}
	
	/// <summary>
	/// 기본공격이 되는 유닛의 피격데미지가 타겟 유닛의 현재 체력보다 높으면 마무리 공격 처리
	/// </summary>
	/// <returns>1 if the damage is enough to kill the target, 0 otherwise.</returns>
	/// <param name="target">Target.</param>
	public int CanDoFinishAttack(Unit target)
	{
		int targetCurrentHp = target._unitVars.hp;
		int damage = BattleStatManager.Instance.CalcuateDamage(this._unit, target, false, false);

		if (damage >= targetCurrentHp)
			return 1;
		else
			return 0;
	}
	#endregion
}
