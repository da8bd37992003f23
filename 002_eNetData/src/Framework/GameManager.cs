using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The battle scene's manager. Init (called by scBattle once its initializer has filled the scene
/// info) loads the map, builds the tile grid, places both sides' units, readies the battle UI and
/// starts the battle states and the turns. It keeps the units, the tiles and the scene parts the
/// battle scripts reach through Instance, and the turn hooks that mark move and attack ranges.
/// </summary>
public class GameManager : MonoBehaviour
{
	private static GameManager _instance = null;

	public static GameManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(GameManager)) as GameManager;
			}
			return _instance;
		}
	}

	// Scene parts, set on the scene object.
	public BattleInfo _battleInfo;
	public BattleFacade _facade;
	public Camera _battleMainCam;
	public BattleCameraController _battleCamCtrl;
	public SecondCameraController _secondCamCtrl;
	public SkillCameraController _skillCamCtrl;
	public SkillRadius _skillRadius;
	public SkillRadiusSimple _skillRadiusSimple;
	public UnitTargetEffectManager _targetEffectMgr;
	public UnitTargetEffectManager _targetEffectMgr_skill1;
	public UnitTargetEffectManager _targetEffectMgr_skill2;
	public UnitSelectionRing _unitSelectionRing;
	public UnitSelectionRing _unitSelectionRingEnemy;
	public MovePositionSet _movePosSet;
	/// <summary>
	/// One tile of the grid (a Tile with its move, attack and skill markers), copied for every cell.
	/// </summary>
	public GameObject _tilePrefab;

	[HideInInspector] public scBattle _battleScene;
	[HideInInspector] public P2PNetworkManager _p2pNetMgr;
	[HideInInspector] public P2PBattleState _p2pBattleMgr = new P2PBattleState();

	[HideInInspector] public bool _isRealTimePvP = false;
	/// <summary>
	/// The enemy side is played by the AI, except in live versus.
	/// </summary>
	[HideInInspector] public bool _isEnemyAI = true;
	[HideInInspector] public bool _isReconnectionStarted = false;
	[HideInInspector] public bool _isRetryingConnection = false;
	[HideInInspector] public int _reconnectionCount = 0;
	[HideInInspector] public bool _unitsLoaded = false;
	[HideInInspector] public bool _battleLoaded = false;

	/// <summary>
	/// This turn's rolls for avoid and critical, 0..9999, against chances in hundredths of a percent.
	/// </summary>
	[HideInInspector] public int _avoidRandom;
	[HideInInspector] public int _criticalRandom;

	/// <summary>
	/// The grid: map[x][y].
	/// </summary>
	[HideInInspector] public List<List<Tile>> map = new List<List<Tile>>();

	[HideInInspector] public List<Unit> Units = new List<Unit>();
	[HideInInspector] public List<Unit> _userUnits = new List<Unit>();
	[HideInInspector] public List<Unit> _enemyUnits = new List<Unit>();
	[HideInInspector] public List<Unit> _allUnitList = new List<Unit>();
	[HideInInspector] public List<Unit> _allUnitList_User = new List<Unit>();
	[HideInInspector] public List<Unit> _allUnitList_Enemy = new List<Unit>();
	[HideInInspector] public List<DestructibleObject> _destObjects = new List<DestructibleObject>();
	[HideInInspector] public List<BuffTowerObject> _buffTowers = new List<BuffTowerObject>();
	/// <summary>
	/// Enemies the controlled unit has the type advantage over.
	/// </summary>
	[HideInInspector] public List<Unit> _weakTargetList = new List<Unit>();

	public TargetPreChecker _targetPreChecker = new TargetPreChecker();
	public TargetPreChecker _targetPreCheckerSkill1 = new TargetPreChecker();
	public TargetPreChecker _targetPreCheckerSkill2 = new TargetPreChecker();
	public TargetPreChecker_DestObjs _targetPreCheckerDestObjs = new TargetPreChecker_DestObjs();
	public TileFinder _tileFinder = new TileFinder();

	private UnitManager _unitMgr = null;
	private int _colosseumTeamUser = 0;
	private int _colosseumTeamEnemy = 0;

	void Awake()
	{
		_instance = this;
	}

	void OnDestroy()
	{
		if (_instance == this)
		{
			_instance = null;
		}
	}

	public void Init()
	{
		StartCoroutine(InitBattle());
	}

	/// <summary>
	/// Each frame the units walk their paths and the skill radius follows control; in play, the battle
	/// ends once a side has no living unit, won by the user when the enemy side fell.
	/// </summary>
	void Update()
	{
		if (!_battleLoaded)
		{
			return;
		}
		foreach (Unit unit in Units.ToArray())
		{
			unit.UpdateObject();
		}
		_skillRadius.UpdateObject();

		if (BattleStateManager.Instance.state == BattleStateId.PLAY && !TurnManager.Instance._isDoingTurnChange)
		{
			bool userAlive = _userUnits.Exists(unit => !IsDead(unit));
			bool enemyAlive = _enemyUnits.Exists(unit => !IsDead(unit));
			if (!userAlive || !enemyAlive)
			{
				BattleStateManager.Instance.ChangeState(BattleStateId.END, new BattleStateArgs_End(userAlive));
			}
		}
	}

	IEnumerator InitBattle()
	{
		_battleScene = ns.Single<SceneManager>.Instance.CurrScene as scBattle;
		_unitMgr = FindObjectOfType(typeof(UnitManager)) as UnitManager;

		_tileFinder.Init(this);
		_targetPreChecker.Init(this);
		_targetPreCheckerSkill1.Init(this, BattleCommonDefine.SKILL_SLOT_0);
		_targetPreCheckerSkill2.Init(this, BattleCommonDefine.SKILL_SLOT_1);
		_targetPreCheckerDestObjs.Init(this);

		BattleUI.Instance.PreInit(this);

		yield return StartCoroutine(BattleMapLoader.Instance.Init());
		BuildMap();

		_battleCamCtrl.Init(_battleMainCam);
		_targetEffectMgr.Init();
		_targetEffectMgr_skill1.Init();
		_targetEffectMgr_skill2.Init();
		_unitSelectionRing.Init();
		_unitSelectionRingEnemy.Init();
		_skillRadius.Init();
		_skillRadiusSimple.Init();

		// The units work out their stats from the stat script and play effects as they are set up.
		BattleStatManager.Instance.Init();
		SkillScriptManager.Inst.Init();
		EffectManager.Instance.Init();
		CreateUnits(false);
		CreateUnits(true);
		_unitsLoaded = true;

		MapItemManager.Inst.Init();
		BattleStateManager.Instance.Init();
		// The panels show the unit whose turn it is, so the first turn is chosen before they are set up.
		yield return StartCoroutine(TurnManager.Instance.Init());

		BattleUI.Instance.Init(this);
		BattleInputManager.Inst.Init();
		BattleObjectSelector.Inst.Init();
		BattleObjectSelector_InstantBuff.Inst.Init();
		DropPlaceSelector.Inst.Init();
		BattleUI.Instance.PostInit();
		_battleLoaded = true;
	}

	/// <summary>
	/// One tile per cell of the map, under the TileManager; grid (x, y) lies at (x, 0, -y) times the
	/// grid ratio, as the units do.
	/// </summary>
	void BuildMap()
	{
		Vector2 mapSize = BattleMapLoader.Instance.GetMapSize();
		Transform parent = (_facade != null && _facade._TileManager != null) ? _facade._TileManager.transform : transform;
		float ratio = BattleCommonDefine.TILE_GRID_TO_POS_RATIO;

		map = new List<List<Tile>>();
		for (int x = 0; x < (int)mapSize.x; ++x)
		{
			List<Tile> column = new List<Tile>();
			for (int y = 0; y < (int)mapSize.y; ++y)
			{
				GameObject obj = Instantiate(_tilePrefab);
				obj.name = string.Format("Tile_{0}_{1}", x, y);
				obj.transform.parent = parent;
				obj.transform.position = new Vector3(x * ratio, 0f, -y * ratio);

				Tile tile = obj.GetComponent<Tile>();
				if (tile == null)
				{
					tile = obj.AddComponent<Tile>();
				}
				tile.gridPosition = new Vector2(x, y);
				column.Add(tile);
			}
			map.Add(column);
		}
		removeTileHighlights();
	}

	void CreateUnits(bool isEnemy)
	{
		List<UnitPlacementInfo> placements = _battleScene.Get_UnitPlacementInfoList(isEnemy);
		for (int i = 0; i < placements.Count; ++i)
		{
			CreateUnit(i, placements[i], isEnemy, false);
		}
	}

	Unit CreateUnit(int index, UnitPlacementInfo info, bool isEnemy, bool summoned)
	{
		scBattleInfo sceneInfo = _battleScene._battleSceneInfo;
		deprecated.eCivilizationType civ = isEnemy ? sceneInfo._enemeyCiv : sceneInfo._userCiv;
		PlayerInfo playerInfo = isEnemy ? _battleInfo._player2Info : _battleInfo._player1Info;
		bool isAI = isEnemy && _isEnemyAI;

		Unit unit = _unitMgr.CreateUnit(index, info, isEnemy, _battleInfo._unitPrefab, isAI, civ, summoned);
		_unitMgr.InitUnit(index, unit, info, playerInfo, isEnemy, civ, summoned);
		return unit;
	}

	/// <summary>
	/// Adds a hero to a side in the middle of the battle, on that side's first free spawn cell.
	/// </summary>
	public IEnumerator SummonUnit(int heroId, HeroSummonInfo heroUnit, deprecated.eCivilizationType civ, bool isEnemy)
	{
		List<UnitPlacementInfo> placements = _battleScene.Get_UnitPlacementInfoList(isEnemy);
		Vector2 position = Vector2.zero;
		for (int i = 0; i < placements.Count; ++i)
		{
			if (IsSpawnAvaliablePosition(placements[i].position, true))
			{
				position = placements[i].position;
				break;
			}
		}

		UnitPlacementInfo info = new UnitPlacementInfo();
		info.heroID = heroId;
		info.position = position;

		List<Unit> side = isEnemy ? _enemyUnits : _userUnits;
		CreateUnit(side.Count, info, isEnemy, true);
		yield return null;
	}

	/// <summary>
	/// Colosseum: the side whose team fell is replaced by its next team, and play goes on.
	/// </summary>
	public IEnumerator PrepareNextColosseumBattle(bool isSpawningEnemy)
	{
		scBattleInfo sceneInfo = _battleScene._battleSceneInfo;
		List<Unit> side = isSpawningEnemy ? _enemyUnits : _userUnits;
		for (int i = side.Count - 1; i >= 0; --i)
		{
			Units.Remove(side[i]);
			Destroy(side[i].gameObject);
		}
		side.Clear();
		yield return null;

		if (isSpawningEnemy)
		{
			++_colosseumTeamEnemy;
			if (_colosseumTeamEnemy < sceneInfo._enemySlotLists.Count)
			{
				sceneInfo._enemySlotList = sceneInfo._enemySlotLists[_colosseumTeamEnemy];
				sceneInfo._editedPosInfoList_Enemy = sceneInfo._editedPosInfoLists_Enemy[_colosseumTeamEnemy];
			}
		}
		else
		{
			++_colosseumTeamUser;
			if (_colosseumTeamUser < sceneInfo._userSlotLists.Count)
			{
				sceneInfo._userSlotList = sceneInfo._userSlotLists[_colosseumTeamUser];
				sceneInfo._editedPosInfoList_User = sceneInfo._editedPosInfoLists_User[_colosseumTeamUser];
			}
		}

		CreateUnits(isSpawningEnemy);
		TurnManager.Instance.turnCtrl.SetUnitListInTurnOrder();
		BattleStateManager.Instance.ChangeState(BattleStateId.PLAY);
	}

	//---------------------------------------------------------------------------------------------
	// Units

	public List<Unit> GetUnits(bool aliveOnly, Unit exclude = null)
	{
		List<Unit> result = new List<Unit>();
		foreach (Unit unit in Units)
		{
			if (unit != exclude && (!aliveOnly || !IsDead(unit)))
			{
				result.Add(unit);
			}
		}
		return result;
	}

	/// <summary>
	/// The units on the side of unit, unit itself included unless excludeSelf.
	/// </summary>
	public List<Unit> GetAllyUnits(Unit unit, bool aliveOnly = false, bool excludeSelf = false)
	{
		List<Unit> result = new List<Unit>();
		foreach (Unit other in unit.GetIsEnemy() ? _enemyUnits : _userUnits)
		{
			if ((!excludeSelf || other != unit) && (!aliveOnly || !IsDead(other)))
			{
				result.Add(other);
			}
		}
		return result;
	}

	public List<Unit> GetEnemyUnits(Unit unit, bool aliveOnly = false)
	{
		List<Unit> result = new List<Unit>();
		foreach (Unit other in unit.GetIsEnemy() ? _userUnits : _enemyUnits)
		{
			if (!aliveOnly || !IsDead(other))
			{
				result.Add(other);
			}
		}
		return result;
	}

	/// <summary>
	/// The unit, or else the map object (a piece of a destructible object or tower), with the given
	/// global index; null when there is none.
	/// </summary>
	public BattleObject GetBO_ByGlobalIndex(int indexGlobal)
	{
		foreach (Unit unit in _allUnitList)
		{
			if (unit._indexGlobal == indexGlobal)
			{
				return unit;
			}
		}

		// Buff towers are destructible objects too, so they are in _destObjects.
		foreach (DestructibleObject set in _destObjects)
		{
			foreach (MapObject obj in set.GetChildMapObjList())
			{
				if (obj._indexGlobal == indexGlobal)
				{
					return obj;
				}
			}
		}
		return null;
	}

	static bool IsDead(Unit unit)
	{
		return unit._stageMgr.state == UnitStateId.DEAD;
	}

	public bool IsUnitOnTile(Tile tile, bool aliveOnly, out Unit unit)
	{
		unit = null;
		foreach (Unit other in Units)
		{
			if (other.gridPosition == tile.gridPosition && (!aliveOnly || !IsDead(other)))
			{
				unit = other;
				return true;
			}
		}
		return false;
	}

	public bool IsMapObjectOnTile(Vector2 gridPos, bool exceptDeadObject)
	{
		MapObject mapObject = null;
		return MapObjectManager.Instance.IsMapObjectOnTile(gridPos, out mapObject, exceptDeadObject);
	}

	/// <summary>
	/// A cell on the map with no unit and no map object on it.
	/// </summary>
	public bool IsSpawnAvaliablePosition(Vector2 gridPos, bool aliveOnly = true)
	{
		int x = (int)gridPos.x;
		int y = (int)gridPos.y;
		if (x < 0 || x >= map.Count || y < 0 || y >= map[x].Count)
		{
			return false;
		}
		Unit unit = null;
		return !IsUnitOnTile(map[x][y], aliveOnly, out unit) && !IsMapObjectOnTile(map[x][y].gridPosition, aliveOnly);
	}

	/// <summary>
	/// Logs a placement outside the map or on a cell already taken by a living unit.
	/// </summary>
	public void CheckSpawnPos(Unit unit, Vector2 position)
	{
		int x = (int)position.x;
		int y = (int)position.y;
		bool onMap = 0 <= x && x < map.Count && 0 <= y && y < map[x].Count;
		Unit other = null;
		NSDebug.Assert(onMap && !IsUnitOnTile(map[x][y], true, out other), string.Format("spawn position {0} is not free for {1}", position, unit.name));
	}

	public void ToggleUnitModel(bool visible, List<Unit> excludeList)
	{
		foreach (Unit unit in Units)
		{
			if ((excludeList == null || !excludeList.Contains(unit)) && !IsDead(unit))
			{
				unit.SetModelVisible(visible);
			}
		}
	}

	/// <summary>
	/// New rolls for avoid and critical, drawn once per turn.
	/// </summary>
	public void GenerateRandomValues()
	{
		_avoidRandom = Random.Range(0, 10000);
		_criticalRandom = Random.Range(0, 10000);
	}

	//---------------------------------------------------------------------------------------------
	// Live versus: the host plays the user side, the guest the enemy side.

	public bool IsServer()
	{
		return _p2pNetMgr != null && _p2pNetMgr.IsHost();
	}

	public bool IsClient()
	{
		return _p2pNetMgr != null && !_p2pNetMgr.IsHost();
	}

	public bool IsMyControlInP2P()
	{
		Unit unit = TurnManager.Instance.GetControlledUnit();
		return unit != null && unit.GetIsEnemy() != IsServer();
	}

	//---------------------------------------------------------------------------------------------
	// Turns and tile marks

	/// <summary>
	/// The first turn's enter hooks, as a turn change runs them once the next unit is chosen.
	/// </summary>
	public void OnTurnEnterFirst()
	{
		BattleUI.Instance.OnTurnEnter();
		BattleStatManager.Instance.OnTurnEnter();
		OnTurnEnter();
		_battleCamCtrl.OnTurnEnter();
	}

	/// <summary>
	/// Finds, for the unit about to act, the targets it can reach (from where it stands, or from
	/// where it started this turn) and the enemies it is strong against.
	/// </summary>
	public void OnTurnEnterBeforeUnit(bool isRealGridPosition)
	{
		Unit conUnit = TurnManager.Instance.GetControlledUnit();
		if (conUnit == null)
		{
			return;
		}
		_targetPreChecker.CheckIfShortcutTargetExists(conUnit, isRealGridPosition);
		_targetPreCheckerSkill1.CheckIfShortcutTargetExists(conUnit, isRealGridPosition);
		_targetPreCheckerSkill2.CheckIfShortcutTargetExists(conUnit, isRealGridPosition);
		_targetPreCheckerDestObjs.CheckIfShortcutTargetExists(conUnit, isRealGridPosition);
		CheckIf_WeakTargetExists(isRealGridPosition);
	}

	/// <summary>
	/// The unit that acts shows where it can move.
	/// </summary>
	public void OnTurnEnter()
	{
		Unit conUnit = TurnManager.Instance.GetControlledUnit();
		removeTileHighlights();
		if (conUnit != null && !IsDead(conUnit))
		{
			highlightTilesAt(conUnit, false);
		}
	}

	public void OnTurnExit()
	{
		removeTileHighlights();
		_weakTargetList.Clear();
		_targetEffectMgr.ResetTarget();
		_targetEffectMgr_skill1.ResetTarget();
		_targetEffectMgr_skill2.ResetTarget();
	}

	/// <summary>
	/// The living enemies of the controlled unit that it has the type advantage over.
	/// </summary>
	public void CheckIf_WeakTargetExists(bool isRealGridPosition)
	{
		_weakTargetList.Clear();
		Unit conUnit = TurnManager.Instance.GetControlledUnit();
		if (conUnit == null)
		{
			return;
		}
		foreach (Unit enemy in GetEnemyUnits(conUnit, true))
		{
			if (conUnit._controller.GetUnitTypeAdvantage(enemy) > 0)
			{
				_weakTargetList.Add(enemy);
			}
		}
	}

	public void SetUnitSelectionRing(bool show, BattleObject owner)
	{
		UnitSelectionRing ring = (owner != null && owner.GetIsEnemy()) ? _unitSelectionRingEnemy : _unitSelectionRing;
		ring.Show(show, owner);
	}

	/// <summary>
	/// Marks where unit can move, or, with isAttack, the cells its attack (or the skill in
	/// skillSlotIndex) reaches from where it stands.
	/// </summary>
	public void highlightTilesAt(Unit unit, bool isAttack = false, bool isSkill = false, SkillInfo skillInfo = null, int skillSlotIndex = -1)
	{
		if (!isAttack)
		{
			ShowMoveTiles(unit);
			return;
		}

		int[][] range = unit._controller.GetRangeArray(isSkill ? skillSlotIndex : -1);
		foreach (Tile tile in TileHighlight.FindHighlight(unit.gridPosition, range, range.Length, unit.cachedTransform.forward))
		{
			tile.ShowAttackSp(true, isSkill, null, skillSlotIndex);
		}
	}

	/// <summary>
	/// Marks the cells unit can reach this turn from where it started it.
	/// </summary>
	public void ShowMoveTiles(Unit unit)
	{
		foreach (Tile tile in TileHighlight.FindHighlight(unit, unit.originGridPosition, unit._unitVars.movement))
		{
			tile.ShowMoveSp(true);
		}
	}

	/// <summary>
	/// Marks (or unmarks) the cells the normal attack of a unit, or of a tower's map object,
	/// reaches from where it stands or from fromGridPos.
	/// </summary>
	public void ShowAttackTiles(bool show, BattleObject bo, Vector2? fromGridPos = null)
	{
		Unit unit = bo as Unit;
		MapObject mapObject = bo as MapObject;
		int[][] range = null;
		Vector3 forward = Vector3.forward;
		if (unit != null)
		{
			range = unit._controller.GetRangeArray(-1);
			forward = unit.cachedTransform.forward;
		}
		else if (mapObject != null && mapObject.owner is RangeTowerObject)
		{
			range = (mapObject.owner as RangeTowerObject).GetRangeArray();
		}
		if (range == null)
		{
			return;
		}

		Vector2 origin = fromGridPos.HasValue ? fromGridPos.Value : bo.gridPosition;
		foreach (Tile tile in TileHighlight.FindHighlight(origin, range, range.Length, forward))
		{
			tile.ShowAttackSp(show, false);
		}
	}

	public void removeTileHighlights()
	{
		foreach (List<Tile> column in map)
		{
			foreach (Tile tile in column)
			{
				tile.ShowMoveSp(false);
				tile.ShowAttackSp(false, false);
				tile.ShowAttackSp(false, true);
			}
		}
	}

	/// <summary>
	/// The battle is over, whatever the mode: every mark, range and target effect is taken down.
	/// </summary>
	public void ProcessBattleEndCommonStep()
	{
		removeTileHighlights();
		_weakTargetList.Clear();
		_targetEffectMgr.ShowEffect(false);
		_targetEffectMgr_skill1.ShowEffect(false);
		_targetEffectMgr_skill2.ShowEffect(false);
		_unitSelectionRing.Show(false);
		_unitSelectionRingEnemy.Show(false);
		_skillRadius.SetActive(false);
		_skillRadiusSimple.SetActive(false, Vector3.zero);
	}
}

/// <summary>
/// Live versus battle state kept across a reconnection.
/// </summary>
public class P2PBattleState
{
	public bool _reconnectedJustBefore = false;
}
