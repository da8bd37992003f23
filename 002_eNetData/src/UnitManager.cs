/*
 * Builds battle units from placement data in two steps. CreateUnit chooses a model name,
 * instantiates the unit prefab with one or more model copies laid out under it, and attaches the
 * Unit, animation and shader components. InitUnit then moves that unit to a free grid tile,
 * applies faction visuals and side effects, and registers it in GameManager's unit lists. The two
 * calls share _selectedUnitInfo, so InitUnit must run for a unit before the next CreateUnit
 * overwrites it. Summoned units take the slot of a dead unit of their own faction when one exists,
 * and the turn order and turn UI are rebuilt to match.
 */
using System.Collections.Generic;
using UnityEngine;

public class UnitManager : MonoBehaviour
{
	/// <summary>
	/// Root object of the unit being built; CreateModelObjList parents every model copy under it,
	/// so it must be instantiated first.
	/// </summary>
	private GameObject _unitObj;
	/// <summary>
	/// Set by CreateUnit and read back through GetUnitInfo by InitUnit; it is null when the
	/// database has no entry for the chosen model name.
	/// </summary>
	private UnitInfo _selectedUnitInfo;

	/// <summary>
	/// Spacing used to lay out 2 to 4 model copies; with 0.5, two copies sit at x = -0.5 and x =
	/// 0.5.
	/// </summary>
	public float _unitOffset = 0.5f;

	public UnitInfo GetUnitInfo()
	{
		return _selectedUnitInfo;
	}

    /// <summary>
    /// Returns a Unit whose models are built but not yet positioned, registered or initialised;
    /// InitUnit has to be called on it next.
    /// </summary>
    public Unit CreateUnit(int i, UnitPlacementInfo unitPlaceInfo, bool isEnemy, GameObject unitPrefab, bool isAI, deprecated.eCivilizationType civ, bool summonedUnit = false)
	{
        HeroInfo heroInfo = DbManager.Instance._data_hero.GetHeroInfo(unitPlaceInfo.heroID);
		ArmyInfo armyInfo = heroInfo.GetArmyInfo((int)civ);
        NSDebug.Assert(armyInfo != null, "armyInfo != null");

		string modelName = string.Empty;
        bool isNewHeroModel = false;

      // Model name priority: the debug test model (never for summoned units), then the hero skin
      // model when a skin is enabled, then the new hero model; an empty result from any branch
      // falls back to the army model below.
      if (BattleDebugSetting.Instance.testUnitModel && !summonedUnit)
      {
         modelName = BattleDebugSetting.Instance.GetUnitModel(i, isEnemy);
      }
      else if (unitPlaceInfo.skinAvailable)
      {
         Hero_SkinInfo skinInfo = heroInfo.GetSkinInfo();
         if (skinInfo != null && !string.IsNullOrEmpty(skinInfo.model))
            modelName = skinInfo.model;
      }
      else
      {
        modelName = BattleParam.Inst.GetNewHeroModel(heroInfo.index);
        // This stays true even when the empty-name fallback below swaps in the army model.
        isNewHeroModel = true;
      }

      // 위에서 문제가 생기면 테스트용 유닛으로 세팅~
      if (string.IsNullOrEmpty(modelName))
         modelName = armyInfo.model;
		
		// The unit info looked up here decides the model count and is later handed to Unit.Init by
		// InitUnit.
		_selectedUnitInfo = DbManager.Instance._data_unitInfo.GetUnitInfo(modelName);

		// A missing unit info or a member count of zero or less still yields one model slot, e.g.
		// memberCount 0 becomes Max(1, 0) = 1.
		int modelCount = _selectedUnitInfo != null ? _selectedUnitInfo.memberCount : 1;
		modelCount = System.Math.Max(1, modelCount);

        // A skinned hero is always a single model, whatever the unit info says.
        if (unitPlaceInfo.skinAvailable == true)
        {
            modelCount = 1;
        }

        List<GameObject> modelObjList = new List<GameObject>();

		// Created at the world origin so each model copy, also created at the origin and then
		// parented, starts at local position zero.
		_unitObj = Instantiate(unitPrefab, new Vector3(0, 0, 0), Quaternion.Euler(Vector3.zero)) as GameObject;
		// When _selectedUnitInfo is null no models are created, but modelCount is already 1 then,
		// so the switch below reads no list entries.
		CreateModelObjList(modelName, modelObjList, heroInfo, modelCount);
		
		// Lays the copies out in local space: two side by side on x, three as two behind and one
		// in front, four as a square; e.g. with offset 0.5 and three copies: (-0.5,0,-0.5),
		// (0.5,0,-0.5), (0,0,0.5).
		switch(modelCount)
		{
		case 1:
			break;
		case 2:
			modelObjList[0].transform.localPosition = new Vector3(-_unitOffset, 0, 0);
			modelObjList[1].transform.localPosition = new Vector3(_unitOffset, 0, 0);
			break;
		case 3:
			modelObjList[0].transform.localPosition = new Vector3(-_unitOffset, 0, -_unitOffset);
			modelObjList[1].transform.localPosition = new Vector3(_unitOffset, 0, -_unitOffset);
			modelObjList[2].transform.localPosition = new Vector3(0, 0, _unitOffset);
			break;
		case 4:
			modelObjList[0].transform.localPosition = new Vector3(-_unitOffset, 0, -_unitOffset);
			modelObjList[1].transform.localPosition = new Vector3(_unitOffset, 0, -_unitOffset);
			modelObjList[2].transform.localPosition = new Vector3(-_unitOffset, 0, _unitOffset);
			modelObjList[3].transform.localPosition = new Vector3(_unitOffset, 0, _unitOffset);
			break;
	    // More than four copies keep their local position of zero and overlap.
	    default:
		    break;
		}

		// Components are added at runtime, so InitUnit can fetch UnitShader with GetComponent on
		// this object.
		Unit unit = _unitObj.AddComponent<Unit>();
        unit._skinAvailable = unitPlaceInfo.skinAvailable;
        unit._isNewHeroModel = isNewHeroModel;
        unit._unitVars._isAI = isAI;

		UnitAnimation_Generic unitAnim = _unitObj.AddComponent<UnitAnimation_Generic>();
		UnitShader unitShader = _unitObj.AddComponent<UnitShader>();
		
		unit._unitModelList.AddRange(modelObjList);

		return unit;
	}

    /// <summary>
    /// Must be called after CreateUnit for the same unit, because it reads _selectedUnitInfo
    /// through GetUnitInfo.
    /// </summary>
    public void InitUnit(int i, Unit unit, UnitPlacementInfo unitPlaceInfo, PlayerInfo playerInfo, bool isEnemy, deprecated.eCivilizationType civ, bool summonedUnit = false)
    {
        HeroInfo heroInfo = DbManager.Instance._data_hero.GetHeroInfo(unitPlaceInfo.heroID);
        ArmyInfo armyInfo = heroInfo.GetArmyInfo((int)civ);

        unit._unitIndex = i;

        GameManager.Instance.CheckSpawnPos(unit, unitPlaceInfo.position);
        // The position may be moved to the nearest free tile; the grid position and world position
        // below use the corrected value.
        CheckPlacementPosition(ref unitPlaceInfo.position);

        unit.gridPosition = unitPlaceInfo.position;
        unit._unitVars._heroID = unitPlaceInfo.heroID;
        unit._heroSlot = unitPlaceInfo.heroSlot;

        unit._npcStat = unitPlaceInfo.npcStat;
        
        unit.Init(i, GetUnitInfo(), armyInfo, playerInfo, isEnemy);

        unit.cachedTransform.parent = transform;        
        // Grid to world: x maps to +x and grid y to -z, both scaled by the tile ratio; grid (2,3)
        // with ratio r becomes (2r, 0, -3r).
        unit.cachedTransform.position = new Vector3(unitPlaceInfo.position.x * BattleCommonDefine.TILE_GRID_TO_POS_RATIO,
		                                            0.0f,
		                                   -1.0f * unitPlaceInfo.position.y * BattleCommonDefine.TILE_GRID_TO_POS_RATIO);
        unit.cachedTransform.localScale = new Vector3(BattleCommonDefine.UNIT_SCALE, BattleCommonDefine.UNIT_SCALE, BattleCommonDefine.UNIT_SCALE);

        unit.SetColBoxSize();

        ShadowManager.Instance.MakeShadow(unit);

        // Enemies face Vector3.back and get the enemy shader with an orange-red edge at full
        // alpha.
        if (unit.GetIsEnemy())
        {
            unit.cachedTransform.rotation = Quaternion.LookRotation(Vector3.back);
            unit.GetComponent<UnitShader>().SetEnemyShader();
            unit.GetComponent<UnitShader>().SetColor("_EdgeColor", new Color(1f, 0.25f, 0.0f, 1.0f));
            unit.GetComponent<UnitShader>().SetFloat("_EdgeAlpha", 1.0f);
        }

        // The side marker effect loops and is added to the unit's effect list.
        Fx_Args args = new Fx_Args();
        args._loop = true;
        args._addToFxList = true;

        if (unit.GetIsEnemy())
        {
            StartCoroutine(unit.PlayEffect("Red_side", true, false, args));
        }
        else
        {
            StartCoroutine(unit.PlayEffect("Blue_side", true, false, args));
        }

        // Regular units are appended to their faction list and to the shared Units list in spawn
        // order.
        if (!summonedUnit)
        {
            unit._summonedUnit = false;

            if (unit.GetIsEnemy())
            {
                GameManager.Instance._enemyUnits.Add(unit);
            }
            else
            {
                GameManager.Instance._userUnits.Add(unit);
            }
            GameManager.Instance.Units.Add(unit);
        }
        else
        {
            unit._summonedUnit = true;

            Unit deadUnitReplaced = null;
            // Both calls reuse the first dead slot of the same faction, so a summon keeps the list
            // positions of a fallen unit; only the one replaced in Units is destroyed.
            ReplaceOrAddUnit_In_EachFaction(unit);
            ReplaceOrAddUnit(unit, out deadUnitReplaced);

            if (deadUnitReplaced != null)
            {
                Destroy(deadUnitReplaced.gameObject);
            }

			// The turn order is rebuilt after the lists change, and the UI slot comes from the
			// unit's index in its faction list.
			TurnManager.Instance.turnCtrl.SetUnitListInTurnOrder();
			int changeIndexInUnitList_UI = FindUnitIndex_In_EachFaction(unit);
            TurnUI ui = (TurnUI)BattleUI.Instance.GetUI(BattleUI_ID.TURN_UI);
            ui.ReplaceOrAddUnit(unit, changeIndexInUnitList_UI);

            // A summoned unit starts with its models hidden.
            unit.SetModelVisible(false);
        }

        // Global indices run consecutively from the base by registration order; with base B and
        // three units already registered, this unit gets B + 3.
        unit._indexGlobal = BattleCommonDefine.INDEX_GLOBAL_BASE_UNIT + GameManager.Instance._allUnitList.Count;
        GameManager.Instance._allUnitList.Add(unit);

        if (unit.GetIsEnemy() == false)
        {
            GameManager.Instance._allUnitList_User.Add(unit);
        }
        else
        {
            GameManager.Instance._allUnitList_Enemy.Add(unit);
        }

        BattleRecord.Inst.InitHeroRecord(unit, unit.GetIsEnemy());
    }

    /// <summary>
    /// Leaves the position unchanged when its tile has no map object; otherwise asks Traverse for
    /// the nearest free tile.
    /// </summary>
    private void CheckPlacementPosition(ref Vector2 checkGridPos)
    {
        Tile tile = GameManager.Instance.map[(int)checkGridPos.x][(int)checkGridPos.y];

        if (GameManager.Instance.IsMapObjectOnTile(tile.gridPosition, true))
        {
            Traverse(tile, ref checkGridPos);
        }
    }

    /// <summary>
    /// Breadth-first search outward through tile neighbours, so the first passing tile is one of
    /// the fewest steps away; when no tile passes, the position is left unchanged and false is
    /// returned.
    /// </summary>
    private bool Traverse(Tile tile, ref Vector2 newPlacementPos)
    {
        HashSet<Tile> visited = new HashSet<Tile>();
        Queue<Tile> queue = new Queue<Tile>();
        visited.Add(tile);
        queue.Enqueue(tile);
        while (queue.Count > 0)
        {
            Tile current = queue.Dequeue();
            foreach (Tile n in current.neighbors)
            {
                // HashSet.Add returns false for a tile already seen, which keeps each tile tested
                // and queued once.
                if (!visited.Add(n))
                    continue;

                if (Test(n, ref newPlacementPos))
                    return true;

                queue.Enqueue(n);
            }
        }
        return false;
    }

    /// <summary>
    /// A tile passes only when it holds neither a unit nor a map object; the passing tile's grid
    /// position is written to the ref argument.
    /// </summary>
    private bool Test(Tile n, ref Vector2 newPlacementPos)
    {
        Unit targetUnit = null;
        if (GameManager.Instance.IsUnitOnTile(n, true, out targetUnit)==false 
            && GameManager.Instance.IsMapObjectOnTile(n.gridPosition, true)==false)
        {
            newPlacementPos = n.gridPosition;
            return true;
        }
        return false;
    }

	/// <summary>
	/// Puts the unit into the first dead slot of its own faction in the shared Units list, or
	/// appends it; the replaced unit is returned so the caller can destroy it.
	/// </summary>
	private void ReplaceOrAddUnit(Unit unit, out Unit deadUnitReplaced)
    {
        deadUnitReplaced = null;

		bool isDeadUnitExist = false;

		// find a dead unit
		int foundIndex = 0;
		// foundIndex tracks the foreach position so the slot can be overwritten; the loop breaks
		// right after the write, before the enumerator advances again.
		foreach (Unit foundUnit in GameManager.Instance.Units)
		{
			if (foundUnit._stageMgr.state == UnitStateId.DEAD && foundUnit.GetIsEnemy() == unit.GetIsEnemy())
			{
				GameManager.Instance.Units[foundIndex] = unit;
				isDeadUnitExist = true;
                deadUnitReplaced = foundUnit;
				break;
			}

			foundIndex++;
		}

		// Not found
		if (isDeadUnitExist == false)
		{
			GameManager.Instance.Units.Add(unit);
		}
	}

	/// <summary>
	/// Same slot reuse as ReplaceOrAddUnit but within the faction's own list, which the turn order
	/// is rebuilt from.
	/// </summary>
	private void ReplaceOrAddUnit_In_EachFaction(Unit unit)
	{
		List<Unit> userUnitOrEnemyUnits = unit.GetIsEnemy() ? GameManager.Instance._enemyUnits : GameManager.Instance._userUnits;
        bool isDeadUnitExist = false;
		int foundIndex = 0;

		foreach (Unit foundUnit in userUnitOrEnemyUnits)
		{
			if (foundUnit._stageMgr.state == UnitStateId.DEAD)
			{
				if (unit.GetIsEnemy() == false)
				{
					GameManager.Instance._userUnits[foundIndex] = unit;
				}
				else
				{
					GameManager.Instance._enemyUnits[foundIndex] = unit;
				}
				isDeadUnitExist = true;
				break;
			}

			foundIndex++;
		}

		if (isDeadUnitExist == false)
		{
			if (unit.GetIsEnemy() == false)
			{
				GameManager.Instance._userUnits.Add(unit);
			}
			else
			{
				GameManager.Instance._enemyUnits.Add(unit);
			}
		}
	}

	/// <summary>
	/// Returns -1 when the unit is not in its faction list; after ReplaceOrAddUnit_In_EachFaction
	/// it is always present.
	/// </summary>
	private int FindUnitIndex_In_EachFaction(Unit u)
	{
		List<Unit> userUnitOrEnemyUnits = null;

		if (u.GetIsEnemy() == false)
		{
			userUnitOrEnemyUnits = GameManager.Instance._userUnits;
		}
		else
		{
			userUnitOrEnemyUnits = GameManager.Instance._enemyUnits;
		}

		int index = userUnitOrEnemyUnits.FindIndex(tempUnit => u.Equals(tempUnit));
		return index;
	}

    /// <summary>
    /// Loads the model prefab and its animator controller by name, e.g. model name "m" loads "m_p"
    /// and "m.controller", once per copy.
    /// </summary>
    private void CreateModelObjList(string modelName, List<GameObject> modelObjList, HeroInfo heroInfo, int modelCount)
    {
        if (_selectedUnitInfo == null)
        {
            return;
        }
        
        Animator currModelAnimator = null;
        for (int e = 0; e < modelCount; e++)
        {
            string modelPrefabName = string.Format("{0}_p", modelName);
            GameObject currModelPrefab = BundleManager.Inst.Load(modelPrefabName, typeof(GameObject)) as GameObject;            
            
            GameObject currModelObj = Instantiate(currModelPrefab, new Vector3(0, 0, 0), Quaternion.Euler(Vector3.zero)) as GameObject;
            // Each copy goes on the UnitModel layer and becomes a child of the unit root.
            currModelObj.layer = LayerMask.NameToLayer("UnitModel");
            currModelObj.transform.parent = _unitObj.transform;

            currModelAnimator = currModelObj.GetComponent<Animator>();
            currModelAnimator.runtimeAnimatorController = BundleManager.Inst.Load(modelName + ".controller", typeof(RuntimeAnimatorController)) as RuntimeAnimatorController;
            // The animator is left disabled after the controller is assigned.
            currModelAnimator.enabled = false;

            modelObjList.Add(currModelObj);
        }
    }
}
