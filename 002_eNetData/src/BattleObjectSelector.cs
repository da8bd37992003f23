/*
 * Routes a player's click on a battle tile into selection, preview or action for the unit whose
 * turn it is. Select is the entry point: it checks single-play script locks and the controlled
 * unit's state, gets the highlighted tiles from _GetTiles, and finds the unit or map object on the
 * tile. A second click on the already selected tile confirms the action. Any other click clears
 * the old selection, picks an FX through ChooseFx, fills the battle simulation UI, and may move
 * the unit or switch control to an ally. _selectedTile drives that two-click cycle, and _select_fx
 * holds the FX instance currently shown. Init must run before Select or Unselect, because both use
 * the FX instances it creates.
 */
using ns;
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// @brief
/// BattleObject 선택 관리 도구. 
///         Unit, NewBaseMapObject, CrashMapObject, MagneticMapObject 중 하나가 선택되면 OnSelected()이 호출됨
///         각 BattleObject은 OnSelected()가 call될때의 특정 상태에 따라 다른 action을 호출함
/// </summary>
public class BattleObjectSelector: BaseTileSelector
{    
    #region Public Variables

    /// <summary>
    /// Cached singleton reference. Inst fills it lazily from BattleFacade the first time it is read
    /// while null.
    /// </summary>
    [HideInInspector]
    public static BattleObjectSelector _instance = null;    ///< 정적 장지환경: NGUI에서 UI와 Entity와의 통신을 위해 ControlUI 이런거는 static으로 정의됨    
  
  
    #region --- Select FX
    
    // Selectable Tile or Object
    public GameObject _select_fx_prefab_tile;                       ///< 이동가능한 타일 선택
    private ParticleSystem _select_fx_tile;                                   ///< 이동가능한 타일 선택

    /// <summary>
    /// Shown by ChooseFx for allied units in basic mode and for every ally branch with a skill slot
    /// selected.
    /// </summary>
    public GameObject _select_fx_prefab_ally;                      ///< 아군 선택
    private ParticleSystem _select_fx_ally;                               ///< 아군 선택
    
    /// <summary>
    /// Shown for an enemy object that is not in range of the current attack or skill.
    /// </summary>
    public GameObject _select_fx_prefab_enemy;                     ///< 적군 선택
    private ParticleSystem _select_fx_enemy;                              ///< 적군 선택
    
    /// <summary>
    /// Shown for an enemy object in range. Unselect hides this instance only through _select_fx,
    /// when it is the FX currently shown.
    /// </summary>
    public GameObject _select_fx_prefab_enemy_attack;        ///< 적군 공격가능 
    private ParticleSystem _select_fx_enemy_attack;                 ///< 적군 공격가능 

    // 실 선택처리 fx
    private ParticleSystem _select_fx;

    #endregion --- Select FX

    /// <summary>
    /// @brief  현재 가리키고 있는 아무것도 아닌 타일의 좌표    
    /// @attention  _TargetedTile-> OnTargeted
    ///                     _SelectedTile -> OnSelected
    ///                     이 둘은 다른 타일임!!!
    /// </summary>
    [HideInInspector] private Tile _selectedTile = null;
 
    /// <summary>
    /// Filled as an out argument by the target checkers in IsRange. It holds the last computed
    /// multi-attack target list and is replaced on every IsRange call that reaches a checker.
    /// </summary>
    public List<BattleObject> TargetList;
    #endregion --- Public Variables
 
    #region --- Public Method

    /// <summary>
    /// Lazy accessor. When the cached field is null it reads the selector from BattleFacade and
    /// logs if that is still null. A null result is returned to the caller, not thrown.
    /// </summary>
    public static BattleObjectSelector Inst
    {
        get
        {
            if (null == _instance)
            {
                _instance = BattleFacade.Inst._BattleObjectSelector;
                if (null == _instance)
                    NSDebug.DebugLog("Fail to get BattleObjectSelector Instance");
            }
            return _instance;
        }
    }

    public Tile GetSelectedTile()
    {
        return _selectedTile;
    }

    /// <summary>
    /// Select compares the next clicked tile with this value to choose between confirming an action
    /// and making a new selection. Passing null restarts that two-click cycle.
    /// </summary>
    public void SetSelectedTile(Tile selectedTile)
    {
        _selectedTile = selectedTile;
    }

    /// @brief Tile FX 초기화, 해당 작업을 해주지 않으면 최초 선택시 New Instantiate에 의해 렉유발함
    public void Init()
    {
        // Instantiates each selection FX prefab up front and deactivates it, so the first
        // selection does not pay for instantiation. Each prefab must carry a ParticleSystem on its
        // root, because the GetComponent result is used directly.
        GameObject SelectTileInstance = null;

        SelectTileInstance = (GameObject)Instantiate(_select_fx_prefab_tile);
        _select_fx_tile = SelectTileInstance.GetComponent<ParticleSystem>();
        _select_fx_tile.gameObject.SetActive(false);

        SelectTileInstance = (GameObject)Instantiate(_select_fx_prefab_ally);
        _select_fx_ally= SelectTileInstance.GetComponent<ParticleSystem>();
        _select_fx_ally.gameObject.SetActive(false);

        SelectTileInstance = (GameObject)Instantiate(_select_fx_prefab_enemy);
        _select_fx_enemy= SelectTileInstance.GetComponent<ParticleSystem>();
        _select_fx_enemy.gameObject.SetActive(false);

        SelectTileInstance = (GameObject)Instantiate(_select_fx_prefab_enemy_attack);
        _select_fx_enemy_attack= SelectTileInstance.GetComponent<ParticleSystem>();
        _select_fx_enemy_attack.gameObject.SetActive(false);
    }

    /// <summary>
    /// @brief  우클릭, DropPlace 대상이 되는 타일에 마우스가 올라갈 때마다 OnDrop()이 호출됨 
    /// @warning   
    /// 각 타일은 기본적으로 아래 상황중 하나에 속함\n
    /// 타일은 isTargetable이 true, 자기자신 Unit 가능, enemy, ally unit 순서대로 판단\n
    ///     1. 스킬의 타겟이 아니고, 적 공격을 하거나 가는 위치도 아님\n
    ///     2. 스킬의 타겟이 아니고, 적의 위치로 가는 타일\n
    ///     3. 스킬의 타겟이 아니고, 적을 공격할 수 있는 위치의 타일\n
    ///     4. 스킬의 타겟이고, 대상은 적이나, 위치가 아군 공격 가능 타일 (Hard Choice)\n
    ///     5. 스킬의 타겟이고, 대상은 적이며, 위치가 적 공격 가능 타일\n
    ///     6. 스킬의 타겟이고, 대상은 적이 아니면 모두(아군, Object)\n
    ///     각 action에 따른 unit의 대응\n
    ///     1 -> MOVE 상태로 전환\n
    ///     2 -> MOVE 상태로 전환, 도착하면 여러가지 옵션 선택\n
    ///     3 -> ATTACK 상태로 전환\n
    ///     4 -> ATTACK 상태로 전환\n
    ///     5 -> ATTACK 상태로 전환\n
    ///     6 -> UseSkill()\n
    ///     fx는 아래 상황중 하나에 속함\n
    ///     1. 타일에 아무것도 존재하지 않으면 -> tile fx\n
    ///     2. Unit은 없으나 유효한 Object가 있으면 -> tile fx\n
    ///     3. 아군이 있으면 -> ally fx\n
    ///     4. 적군이 있으면 -> enemy fx\n
    ///     5. 적군 공격가능 -> enemy attack fx\n
    ///     
    /// </summary>
    public void Select(Tile tile, bool focusSelectedUnit = false, bool skillRadius = false)
    {
        // Single-play scripts can lock every tile or limit selection to a listed set. A refused
        // tile ends the call before any selection, FX or UI state changes.
        if (!CheckTileAvalialbe_WhenSinglePlay(tile))
            return;

        // Selection is refused while the controlled unit is AI-driven, has finished its stage
        // action, or is not in the IDLE state.
        if (!IsSelectingAvailable())
            return;

        // conUnit is the unit whose turn it is. Every range, FX and done-action decision below is
        // made relative to it.
        Unit conUnit = TurnManager.Instance.GetControlledUnit();

        List<Tile> reachableTiles = null;
        bool isTargetMove = false;

        ControlUI ctrl_ui = (ControlUI)BattleUI.Instance.GetUI(BattleUI_ID.CONTROL_UI);
        BattleSimulationUI simulationUI = (BattleSimulationUI)BattleUI.Instance.GetUI(BattleUI_ID.BATTLE_SIMULATION_UI);

        // In _GetTiles, slot -1 (basic mode) and slots 0 and 1 all yield the move range, and any
        // other index yields a skill range. Only slots 0 and 1 take part in the done-action
        // targeting further down.
        int selectedSkillSlotIndex = ctrl_ui.GetSelectedSkillSlotIndex();

        GameObject tileSpriteObj;

        // Both out values come from the same branch. tileSpriteObj is the clicked tile's move
        // sprite when the move range is returned, and its skill sprite otherwise.
        _GetTiles(tile, conUnit, selectedSkillSlotIndex, out reachableTiles, out tileSpriteObj);

        BattleObject selectedBO = null;

        Unit unit = null;
        // A unit on the tile takes priority. The map object lookup below runs only when no unit is
        // found there.
        GameManager.Instance.IsUnitOnTile(tile, true, out unit);
        selectedBO = unit;
        // When neither a unit nor a map object is found, selectedBO stays null and the click is
        // treated as a plain tile.
        if(selectedBO == null)
        {
            MapObject mapObject=null;
            MapObjectManager.Instance.IsMapObjectOnTile(tile.gridPosition, out mapObject, true);
            selectedBO = mapObject;
        }

        // Selectable tile은 이동가능한 타일과, Skill Range Tile
        if (reachableTiles.Contains(tile) == false && selectedBO == null)
        {
            return;
        }

        // An empty tile must be both inside the returned range and visibly highlighted to be
        // selectable. Tiles holding a unit or map object skip both checks. Example: an empty tile
        // listed in reachableTiles whose move sprite is hidden is ignored.
        if (selectedBO == null && tileSpriteObj.activeSelf == false)
            return;

        // Clicking the tile that is already selected confirms it. The selection is cleared first,
        // so a third click on the same tile starts a new selection instead of repeating the
        // action.
        if (GetSelectedTile() != null && GetSelectedTile().Equals(tile))
        {
            Unselect(true);
           
            bool actionSucceeded = false;
            bool isTileMove = false;
            // With skillRadius set, the drop goes to the skill radius handler. The exception is an
            // object already marked by the target-effect manager for the current slot: then the
            // tile's own click handler runs, as it does without skillRadius.
            if (skillRadius == true && IsSelectedBO_ShortcutTarget(selectedBO, selectedSkillSlotIndex) == false)
            {
                actionSucceeded = GameManager.Instance._skillRadius.OnDrop(tile);

            }
            else
            {
                // The tile reports through isTileMove whether the action was a move. A successful
                // move plays the action sound, and a successful non-move plays the attack sound.
                actionSucceeded = tile.OnMouseDownFromManager(ref isTileMove);
            }

            if (actionSucceeded)
            {
                if (isTileMove)
                {
                    isTargetMove = true;
                    SoundManager.Instance.PlayEffectSound("targetAction");
                }
                else
                    SoundManager.Instance.PlayEffectSound("targetAttack");

            }
            else
            {
                // A failed action still plays the action sound, so the click always gets audio
                // feedback.
                SoundManager.Instance.PlayEffectSound("targetAction");
            }
            
        }
        else
        {
            // New selection. The previous FX, simulation info, camera focus and hero slot
            // highlight are cleared before the new target is evaluated.
            Unselect(true);
           
            bool isCheckRange = false;
            if (selectedBO != null)
            {
                List<Unit> opponents = GameManager.Instance._allUnitList_Enemy;
                // For each enemy unit, IsRange checks whether the current attack or skill shape,
                // aimed at the selected object, would also hit that enemy. Each hit refreshes the
                // simulation UI for that enemy, so with several hits the last one in list order is
                // shown. IsRange also turns conUnit toward the selection.
                foreach (Unit opponent in opponents)
                {
                    isCheckRange = IsRange(conUnit, selectedBO, opponent);
                    if (isCheckRange == true) 
                    {
                        SetSimulationUI(conUnit, opponent);
                    }
                }    
                // Evaluates range against the selected object itself. When that object is a unit,
                // its simulation info replaces whatever the enemy loop above left in the UI.
                isCheckRange = CheckRange_And_SimulationUI(conUnit, selectedBO);

                if (BattleObject.IsUnit(selectedBO) == true)
                {
                    // Highlights the hero slot in the turn UI that belongs to the selected unit.
                    ActivateHeroSlotSelectSp(true, selectedBO as Unit);
                }
            }

            // IsCheckRange also counts an object already marked as a shortcut target for the slot
            // as in range. That makes ChooseFx use the enemy-attack FX and store the target
            // position for it.
            ChooseFx(tile, selectedBO, selectedSkillSlotIndex, IsCheckRange(conUnit, selectedBO));

            SetSelectedTile(tile);

            if (GetSelectedTile() != null)
            {
                // OnTileSelected runs the base handling. For a move-highlighted tile it also
                // previews attack tiles as if the unit stood there.
                OnTileSelected(GetSelectedTile());

                if (isTargetMove == false)
                {
                    Unit u = TurnManager.Instance.GetControlledUnit();
                    // Once the controlled unit has finished its done action, this block is
                    // skipped, and a new selection only changes FX and UI.
                    if (!u._isFinishedDoneAction)
                    {
                        if (conUnit._isActiveDoneAction)
                        {
                            // The stored target position is revised only when a done action is
                            // armed, skill slot 0 or 1 is chosen, and a target position other than
                            // zero is already stored.
                            if (selectedSkillSlotIndex == 0 || selectedSkillSlotIndex == 1)
                            {
                                if (conUnit.doneActionTargetPosition != Vector2.zero)
                                {
                                    bool isApply = false;

                                    SkillInfo targetSkillInfo = conUnit._unitVars.GetSkillInfo(selectedSkillSlotIndex);
                                    if (selectedSkillSlotIndex == 0 || selectedSkillSlotIndex == 1)
                                    {
                                        if (targetSkillInfo.type == SkillType.ACTIVE_BUFF)
                                        {
                                            // Example: an ACTIVE_BUFF targeting ALLY that is not a
                                            // no-range radius skill gives isApply true.
                                            // ALLY_IN_RADIUS or ENEMY_IN_RADIUS in that case gives
                                            // false. A no-range radius buff with any of the three
                                            // factions gives true.
                                            if (targetSkillInfo.TargetFaction == SkillTargetType.ALLY_IN_RADIUS || targetSkillInfo.TargetFaction == SkillTargetType.ENEMY_IN_RADIUS || targetSkillInfo.TargetFaction == SkillTargetType.ALLY)
                                            {
                                                if (!targetSkillInfo.IsRadiusSkill_NoRange())
                                                {
                                                    if ( targetSkillInfo.TargetFaction == SkillTargetType.ALLY)
                                                    {
                                                        isApply = true;
                                                    }
                                                    else
                                                    {
                                                        isApply = false;
                                                    }
                                                }
                                                else
                                                {
                                                    isApply = true;
                                                }
                                            }
                                        }
                                    }

                                    if (isApply)
                                    {
                                        conUnit.SetDoneActionTargetPosition(new Vector2(GetSelectedTile().gridPosition.x, GetSelectedTile().gridPosition.y));
                                    }
                                    else if (targetSkillInfo.type == SkillType.ACTIVE_BUFF)
                                    {
                                        conUnit.ResetDoneActionTargetPosition();
                                    }
                                    else if(BattleObject.IsUnit(selectedBO)==false)
                                    {
                                        conUnit.ResetDoneActionTargetPosition();
                                        SkillButtonUI skillButtonUI = ctrl_ui.GetSkillButton(ctrl_ui.GetSelectedSkillSlotIndex());
                                        if (skillButtonUI != null)
                                            skillButtonUI._btSkillAction.SetActive(false);
                                    }
                                }
                               
                            }
                        }
                        // When BattleObject.IsUnit is false for the selection (an empty tile or a
                        // map object), the controlled unit moves to the selected tile. When the
                        // move state exits, move and attack tiles are shown again from the new
                        // position.
                        if(BattleObject.IsUnit(selectedBO) == false)
                            u._actionSelector.DoAction(UnitActionType.MOVE,
                                new UnitActionArgs_Move(GetSelectedTile(),
                                    new StateExitCallback(() =>
                                    {
                                        GameManager.Instance.ShowMoveTiles(conUnit);
                                        GameManager.Instance.ShowAttackTiles(true, conUnit);
                                    })));
                    }
                }
            }

            // Unit selections continue in OnUnitSelected. There an enemy gets the damage shape
            // preview and an ally may take over control.
            if (BattleObject.IsUnit(selectedBO) == true)
            {
                OnUnitSelected(selectedBO, tile);
                if (selectedBO != null)
                {
                    // Moves the shortcut target marker to the clicked tile.
                    tile.MoveShortcutTarget();

                    // The simulation UI is hidden for allies; for enemies it stays open only while
                    // the controlled unit is IDLE and either this selector's object is
                    // inactive or a done action is active.
                    if (conUnit.IsAlly(selectedBO.GetIsEnemy()) == true)
                    {
                        simulationUI.gameObject.SetActive(false);
                    }
                    else if (conUnit._stageMgr.state == UnitStateId.IDLE && this.gameObject.activeSelf == false ||
                             conUnit._stageMgr.state == UnitStateId.IDLE && conUnit._isActiveDoneAction == true)
                    {
                        ctrl_ui.ResetLocalPosition_ControlButtonList();
                        simulationUI.gameObject.SetActive(true);
                    }
                    else
                    {
                        simulationUI.gameObject.SetActive(false);
                    }
                }
            }
        }
        // The camera follows the selected object only when asked to, and any earlier focus is
        // dropped otherwise. selectedBO may be null here for an empty tile.
        if (focusSelectedUnit == true)
        {
            GameManager.Instance._battleCamCtrl._focusedObject = selectedBO;
        }
        else
        {
            GameManager.Instance._battleCamCtrl._focusedObject = null;
        }

        // Without an armed done action the simulation UI is hidden at the end of every Select,
        // overriding any activation above.
        if (conUnit._isActiveDoneAction == false)
        {
            ctrl_ui.ResetLocalPosition_ControlButtonList();
            simulationUI.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Returns the tiles a click may target, plus the clicked tile's sprite whose active state
    /// marks it as highlighted. Select uses both to reject clicks on empty tiles outside the range.
    /// </summary>
    private void _GetTiles(Tile tile, Unit conUnit, int selectedSkillSlotIndex, out List<Tile> tiles, out GameObject tileSpriteObj)
    {
        //해당 타일을 선택했을 때, 이동가능 타일, 스킬 범위를 반환한다.
        if (selectedSkillSlotIndex == -1 || selectedSkillSlotIndex == 0 || selectedSkillSlotIndex == 1)
        {
            // Movement range is measured from gridPosition when the unit stands on its real
            // position, and otherwise from originGridPosition with the extra false flag.
            if (conUnit._isRealGridPosition)
                tiles = TileHighlight.FindHighlight(conUnit, conUnit.gridPosition, conUnit._unitVars.movement);
            else
                tiles = TileHighlight.FindHighlight(conUnit, conUnit.originGridPosition, conUnit._unitVars.movement, false);
            tileSpriteObj = tile._moveSp.gameObject;
        }
        else
        {
            int[][] skillRadius = null;
            // A no-range radius skill uses its radius array, and any other skill uses its range
            // array. Either way the array's length is passed as the extent, centered on the unit's
            // real or origin position.
            if (conUnit._unitVars.GetSkillInfo(selectedSkillSlotIndex).IsRadiusSkill_NoRange())
            {
                skillRadius = conUnit._controller.GetSkillRadiusArray(selectedSkillSlotIndex);
            }
            else
            {
                 skillRadius = conUnit._controller.GetRangeArray(selectedSkillSlotIndex);
            }


            if (conUnit._isRealGridPosition)
                tiles = TileHighlight.FindHighlight(conUnit.gridPosition, skillRadius, skillRadius.Length);
            else
                tiles = TileHighlight.FindHighlight(conUnit.originGridPosition, skillRadius, skillRadius.Length);
            tileSpriteObj = tile._skillSp.gameObject;

        }
    }

    /// <summary>
    /// Example: with no script manager every tile passes. With _allTileLocked set nothing passes.
    /// With one tile in _availableTile only that tile passes.
    /// </summary>
    public bool CheckTileAvalialbe_WhenSinglePlay(Tile tile)
    {
        // SinglePlayScriptManager를 통해 Tile을 선택할 수 있는지 체크
        // _availableTile에 값이 있으면, Tile을 선택할 수 있는 조건이 있는 것
        //      true 혹은 false일 경우에는, Tile 선택을 제한한다.
        //      값이 있고, 그 값이 선택한 타일이라면, true
        if (SinglePlayScriptManager.Inst == null)
            return true;

        // The lock wins over the list: when it is set, even a listed tile is refused.
        if (SinglePlayScriptManager.Inst._allTileLocked)
            return false;

        // An empty list means no restriction from the script.
        if (SinglePlayScriptManager.Inst._availableTile.Count == 0 ||
            SinglePlayScriptManager.Inst._availableTile.Contains(tile))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// @return 선택가능여부 AI or 움직임 후 and ;;
    public bool IsSelectingAvailable()
    {
        // Select calls this before any UI lookup. A refusal returns false and leaves selection, FX
        // and simulation UI exactly as they were.
        Unit curUnit = TurnManager.Instance.GetControlledUnit();

        // 선택 불가능 조건
        // AI 수행중 or 움직임이 있어서 turn start 행동이 isFinishedDoneAction +	Exception (Func Done 상태는 공격가능)

        if (!curUnit._unitVars._isAI && !curUnit._stageMgr._actionFinished && curUnit._stageMgr.state == UnitStateId.IDLE)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Each slot has its own target-effect manager: -1 uses the basic one, 0 uses skill1 and 1 uses
    /// skill2. Any other slot index gives false.
    /// </summary>
    private bool IsSelectedBO_ShortcutTarget(BattleObject selectedBO, int selectedSkillSlotIndex)
    {
        return (GameManager.Instance._targetEffectMgr.IsTarget(selectedBO) == true && selectedSkillSlotIndex == -1) ||
           (GameManager.Instance._targetEffectMgr_skill1.IsTarget(selectedBO) == true && selectedSkillSlotIndex == 0) ||
               (GameManager.Instance._targetEffectMgr_skill2.IsTarget(selectedBO) == true && selectedSkillSlotIndex == 1);
    }

    /// <summary>
    /// Returns true only for a non-ally object inside conUnit's basic attack range (slot -1) or the
    /// range of the selected skill. For a unit it also fills the simulation UI: damage both ways,
    /// avoid rate and critical rate when in range, and no figures otherwise.
    /// </summary>
    public bool CheckRange_And_SimulationUI(Unit conUnit, BattleObject selectedBO)
    {
        NSDebug.Assert(selectedBO != null, string.Empty);
        
        ControlUI ctrl_ui = (ControlUI)BattleUI.Instance.GetUI(BattleUI_ID.CONTROL_UI);

        int selectedSkillSlotIndex = ctrl_ui.GetSelectedSkillSlotIndex();

        bool isEnemyCheckRange = false;
        bool isCheckRange = false;
        
        if (conUnit.IsAlly(selectedBO.GetIsEnemy()) == false)
        { 
            //   적인 unit인지 체크(ally unit이 아니라면), SS=-1
            //                    적을 선택하셨을 때-> 공격 또는 스킬의 사거리 내의 soldier일 경우 시뮬레이션 UI
            //                    적 공격 ->Soldier가 선택한 Soldier의 공격 사거리 체크
            //                    스킬인 경우에는 체크 불필욯함
            //

            //        아군인지 체크(ally unit에 해당하면 pass)
            //                     내가 기본 공격 또는 스킬의 공격 범위 체크
            Tile tile = null;

            if (conUnit._controller.InAttackOrSkillRange((selectedSkillSlotIndex == -1) ? false : true, selectedSkillSlotIndex, selectedBO, out tile))
            {
                //                   선택된 Soldier가 나를 공격할 수 있는지?
                //                   선택된 Soldier가 나를 스킬 공격할 수 있는지?
                if (selectedBO is Unit)
                {
                    Unit selectedUnit = selectedBO as Unit;
                    // The counter check always uses the enemy's basic attack (false, -1), whatever
                    // slot conUnit has selected.
                    if (selectedUnit._controller.InAttackOrSkillRange(false, -1, conUnit, out tile))
                    {
                        isEnemyCheckRange = true;
                    }
                }
                
                isCheckRange = true;
            }
        }

        //                   적이든 아군이든 uiSqaure가 unit이면 UI Opening

        if (selectedBO is Unit)
        {
            // Allies reach this point too, with isCheckRange false. They get the UI opened with
            // _doSimulatiing false and no damage or rates filled.
            BattleSimulationUI simulationUI = (BattleSimulationUI)BattleUI.Instance.GetUI(BattleUI_ID.BATTLE_SIMULATION_UI);
            simulationUI.SetActive(true);
            BattleSimulationUI_Args args = new BattleSimulationUI_Args();
            args._doSimulatiing = (isCheckRange) ? true : false;
            if (isCheckRange == true)
            {
                if (isEnemyCheckRange == true)
                {
                    // The two CalcuateDamage calls swap conUnit and the selected unit. This one
                    // fills _ally_damage only when the enemy can hit back, and the next fills
                    // _enemy_damage for a basic attack.
                    args._ally_damage = BattleStatManager.Instance.CalcuateDamage(selectedBO as Unit, conUnit, args._doSimulatiing, true);

                }

                 
                if (selectedSkillSlotIndex == -1)
                {
                    args._enemy_damage = BattleStatManager.Instance.CalcuateDamage(conUnit, selectedBO as Unit, args._doSimulatiing);
                }
                else
                {
                    // Any skill slot uses the skill damage path for the damage dealt to the enemy.
                    args._enemy_damage = BattleStatManager.Instance.setFinalSkillDamage(conUnit, selectedBO as Unit, args._doSimulatiing);
                }

                // Avoid and critical rates are filled only on this path. SetSimulationUI leaves
                // them at their defaults.
                args._avoid_rate = BattleStatManager.Instance.setAvoidRate(conUnit, selectedBO as Unit, args._doSimulatiing);
                args._critical_rate = BattleStatManager.Instance.setCriticalRate(conUnit, selectedBO as Unit, args._doSimulatiing);
                
            }           
            simulationUI.SetInfo(conUnit, selectedBO as Unit, args);
        }

        return isCheckRange;
    }
    /// <summary>
    /// Same range test as CheckRange_And_SimulationUI but without UI side effects. It returns false
    /// for null inputs and for allies, and also accepts an object already marked as a shortcut
    /// target for the current slot.
    /// </summary>
    public bool IsCheckRange(Unit conUnit, BattleObject selectedBO)
    {
        if (conUnit == null)
        {
            return false;
        }

        if (selectedBO == null)
        {
            return false;
        }

        if (conUnit.IsAlly(selectedBO.GetIsEnemy()) == false)
        {
            Tile tile = null;

            ControlUI ctrl_ui = (ControlUI)BattleUI.Instance.GetUI(BattleUI_ID.CONTROL_UI);
            int S = ctrl_ui.GetSelectedSkillSlotIndex();

            if (conUnit._controller.InAttackOrSkillRange((S == -1) ? false : true, S, selectedBO, out tile)
                || IsSelectedBO_ShortcutTarget(selectedBO, S))
            {
                return true;
            }
        }

        return false;
    }
    /// <summary>
    /// Checks whether EnemyUnit is among the targets hit when conUnit aims its current attack or
    /// skill at selectedBO, matching by _indexGlobal. It also turns conUnit toward the target and
    /// replaces TargetList. For a basic attack it shows the simple radius marker and sets
    /// _isAlreadyRotate.
    /// </summary>
    public bool IsRange(Unit conUnit, BattleObject selectedBO,Unit EnemyUnit)
    {
        NSDebug.Assert(selectedBO != null, string.Empty);
        bool isCheckRange = false;

        if (conUnit.IsAlly(selectedBO.GetIsEnemy()) == false)
        {
            // Uses the object's own grid position, which units and map objects both have.
            Tile center = GameManager.Instance.map[(int)selectedBO.gridPosition.x][(int)selectedBO.gridPosition.y];

            ControlUI ctrl_ui = (ControlUI)BattleUI.Instance.GetUI(BattleUI_ID.CONTROL_UI);
            int S = ctrl_ui.GetSelectedSkillSlotIndex();
            if (S != -1)
            {
                int[][] attackArray = conUnit._unitVars._skillRadiusInfoList[S].attack;
                // The skill branch aims at the tile under the object's grid position. The basic
                // branch below aims at the object's own transform.
                Vector3 direction = center.cachedTransform.position - conUnit.cachedTransform.position;
                Vector3 direction2D = direction.normalized;

                conUnit.cachedTransform.rotation = Quaternion.LookRotation(direction2D);

                // The skill checker gets the object's current tile, the object, the skill info and
                // the slot, and lists every object the skill would hit.
                if (conUnit._skillTargetChecker.CheckMultipleAttack(selectedBO.GetCurrentTile(), selectedBO, conUnit._unitVars.GetSkillInfo(S), S, out TargetList))
                {
                    // The loop returns on the first match, and a miss leaves the result false.
                    // Example: targets with _indexGlobal 4 and 7 against EnemyUnit 7 give true on
                    // the second pass.
                    for (int ii = 0; ii < TargetList.Count; ii++)
                    {
                        if (TargetList[ii]._indexGlobal == EnemyUnit._indexGlobal)
                        {
                            isCheckRange = true;
                            return isCheckRange;
                        }
                        isCheckRange = false;
                    }
                }
                else
                {
                    isCheckRange = false;
                }

            }
            else
            {
                // Slot -1 uses the basic attack's damage shape. It is drawn at the selected
                // object, oriented along the direction from conUnit to it.
                int[][] attackArray = conUnit._controller.GetDamageRadiusArray(-1);
                Vector3 direction = selectedBO.cachedTransform.position - conUnit.cachedTransform.position;
                Vector3 direction2D = direction.normalized;
                
                conUnit.cachedTransform.rotation =  Quaternion.LookRotation(direction2D);
                GameManager.Instance._skillRadiusSimple.SetActive(true, direction2D, attackArray);
                GameManager.Instance._skillRadiusSimple.SetPosition(selectedBO.cachedTransform.position);
                conUnit._isAlreadyRotate = true;

                // Example: if the basic attack on selectedBO would also hit an adjacent enemy,
                // that enemy's index appears in TargetList and the result is true.
                if (conUnit._defaultAttackTargetChecker.CheckMultipleAttack(selectedBO, out TargetList))
                {
                    for (int ii = 0; ii < TargetList.Count; ii++)
                    {
                        if (TargetList[ii]._indexGlobal == EnemyUnit._indexGlobal)
                        {
                            isCheckRange = true;
                            return isCheckRange;
                        }
                        isCheckRange = false;
                    }
                }
                else
                {
                    isCheckRange = false;
                }
            }
        }

        return isCheckRange;
    }

    /// <summary>
    /// Fills the simulation UI for selectedBO without checking conUnit's range: any non-ally counts
    /// as in range. Select calls it for each enemy that IsRange reports as hit. It fills damage in
    /// both directions but not the avoid or critical rates.
    /// </summary>
    public void SetSimulationUI(Unit conUnit, BattleObject selectedBO)
    {
        NSDebug.Assert(selectedBO != null, string.Empty);

        bool isEnemyCheckRange = false;
        bool isCheckRange = false;

        ControlUI ctrl_ui = (ControlUI)BattleUI.Instance.GetUI(BattleUI_ID.CONTROL_UI);
        int selectedSkillSlotIndex = ctrl_ui.GetSelectedSkillSlotIndex();
        if (conUnit.IsAlly(selectedBO.GetIsEnemy()) == false)
        {
            Tile tile = null;

            if (selectedBO is Unit)
            {
                Unit selectedUnit = selectedBO as Unit;
                //유닛이 선택한 유닛을 공격 할 수 있는지
                if (selectedUnit._controller.InAttackOrSkillRange(false, -1, conUnit, out tile))
                {
                    isEnemyCheckRange = true;
                }
            } 

            // No range test for conUnit here. The caller has already decided the enemy is hit, so
            // the simulation always runs for non-allies.
            isCheckRange = true;
        }

        if (selectedBO is Unit)
        {
            BattleSimulationUI simulationUI = (BattleSimulationUI)BattleUI.Instance.GetUI(BattleUI_ID.BATTLE_SIMULATION_UI);
            simulationUI.SetActive(true);
            BattleSimulationUI_Args args = new BattleSimulationUI_Args();
            // Allies get the UI opened with _doSimulatiing false and no figures, as in
            // CheckRange_And_SimulationUI.
            args._doSimulatiing = (isCheckRange) ? true : false;
            if (isCheckRange == true)
            {
                if (isEnemyCheckRange == true)
                {
                    args._ally_damage = BattleStatManager.Instance.CalcuateDamage(selectedBO as Unit, conUnit, args._doSimulatiing, true);

                }

                if (selectedSkillSlotIndex == -1)
                {
                    args._enemy_damage = BattleStatManager.Instance.CalcuateDamage(conUnit, selectedBO as Unit, args._doSimulatiing);
                }
                else
                {
                    args._enemy_damage = BattleStatManager.Instance.setFinalSkillDamage(conUnit, selectedBO as Unit, args._doSimulatiing);
                }
            }
            simulationUI.SetInfo(conUnit, selectedBO as Unit, args);
        }
    }

    /// <summary>
    /// With true, _selectedTile becomes null, so the next click on any tile is a new selection.
    /// With false, the controlled unit's own tile (real or origin position) becomes selected, so
    /// clicking that tile next confirms it. Either way the shown FX, simulation info, camera focus,
    /// simple radius and hero slot highlights are reset.
    /// </summary>
    public void Unselect(bool isSetNull_SelectedTitle = true)
    {
        Unit conUnit = TurnManager.Instance.GetControlledUnit();

        if (isSetNull_SelectedTitle == true)
            SetSelectedTile(null);
        else
        {
            if (conUnit._isRealGridPosition)
                SetSelectedTile(GameManager.Instance.map[(int)conUnit.gridPosition.x][(int)conUnit.gridPosition.y]);
            else
                SetSelectedTile(GameManager.Instance.map[(int)conUnit.originGridPosition.x][(int)conUnit.originGridPosition.y]);
        }
        // After this reset, ChooseFx shows no FX for an empty tile while a skill slot is selected,
        // because none of its branches assigns one in that case.
        if (_select_fx != null)
        {
            _select_fx.gameObject.SetActive(false);
            _select_fx = null;
        }

        _select_fx_tile.gameObject.SetActive(false);
        _select_fx_ally.gameObject.SetActive(false);
        _select_fx_enemy.gameObject.SetActive(false);
        
        BattleSimulationUI simulationUI = (BattleSimulationUI)BattleUI.Instance.GetUI(BattleUI_ID.BATTLE_SIMULATION_UI);
        simulationUI.ResetInfo();
        GameManager.Instance._battleCamCtrl._focusedObject = null;
        GameManager.Instance._skillRadiusSimple.SetActive(false,Vector3.zero,null);
        ActivateHeroSlotSelectSp(false, null);
        TurnUI turnUI = (TurnUI)BattleUI.Instance.GetUI(BattleUI_ID.TURN_UI);
        // Clears the clicked flag on every hero slot in the turn UI, so no slot stays marked after
        // the selection is dropped.
        foreach (HeroSlotUI heroSlotUI in turnUI.heroSlotUIList)
        {
            heroSlotUI._clicked = false;
        }
    }

    public void OnTurnExit()
    {
        // At turn end the selection is fully cleared, including _selectedTile.
        Unselect();
    }

#endregion --- Public Method

#region --- Private Method

    /// <summary>
    /// Turning on starts the unit's slot selection coroutine on this component. Turning off
    /// disables the selection sprite on every hero slot, not only the given unit's. The slot lookup
    /// runs even when turning off, but its result is used only when turning on.
    /// </summary>
    private void ActivateHeroSlotSelectSp(bool on, Unit unit)
    {
        TurnUI turnUI = (TurnUI)BattleUI.Instance.GetUI(BattleUI_ID.TURN_UI);
        HeroSlotUI heroSlotUI = turnUI.GetHeroSlotUI(unit);

        if (on)
        {
            if (unit != null)
            {
                StartCoroutine(heroSlotUI.UpdateSelectSp());
            }
        }
        else
        {
            foreach (HeroSlotUI fff in turnUI.heroSlotUIList)
            {
                fff._selectSp.enabled = false;
            }

        }
    }

    /// <summary>
    /// Chooses which FX instance marks the tile, updates the done-action target position and shows
    /// or hides the selected skill's action button. An empty tile in basic mode gets the tile FX.
    /// An ally gets the ally FX. An enemy gets the enemy-attack FX with its position stored when
    /// isInRange, and the enemy FX otherwise.
    /// </summary>
    private void ChooseFx(Tile tile, BattleObject selectedBO, int selectedSkillSlotIndex, bool isInRange)
    {
        bool isSelectSkillButton = false;
        Unit conUnit = TurnManager.Instance.GetControlledUnit();
        

        // Tile
        if (selectedBO == null && selectedSkillSlotIndex == -1)
        {
            _select_fx = _select_fx_tile;
            conUnit.ResetDoneActionTargetPosition();
            isSelectSkillButton = false;
        }
        else if (selectedBO != null)
        {
            // GetSkillInfo is also called with slot -1. The branches below read the result only
            // when the slot is not -1.
            SkillInfo targetSkillInfo = conUnit._unitVars.GetSkillInfo(selectedSkillSlotIndex); //타겟 스킬정보
            
            if (conUnit.IsAlly(selectedBO.GetIsEnemy()) == true)
            {
                if (selectedSkillSlotIndex == -1)
                {
                    _select_fx = _select_fx_ally;

                    conUnit.ResetDoneActionTargetPosition();
                    isSelectSkillButton = false;
                }
                else
                {
                    if (targetSkillInfo.type == SkillType.ACTIVE_BUFF)
                    {
                        // Example: a buff targeting ALLY that is not a no-range radius skill
                        // stores the ally's tile and shows the button. ALLY_IN_RADIUS or
                        // ENEMY_IN_RADIUS in that case clears the stored target. A no-range radius
                        // buff with any of the three factions stores the tile.
                        if (targetSkillInfo.TargetFaction == SkillTargetType.ALLY_IN_RADIUS || targetSkillInfo.TargetFaction == SkillTargetType.ENEMY_IN_RADIUS || targetSkillInfo.TargetFaction == SkillTargetType.ALLY)
                        {
                            bool isApply = false;

                            if (targetSkillInfo.IsRadiusSkill_NoRange() == false)
                            {
                                // 그냥 아군이면 이동해서 컨트롤가능하게 함
                                if (targetSkillInfo.TargetFaction == SkillTargetType.ALLY)
                                {
                                    isApply = true;
                                    _select_fx = _select_fx_ally;
                                }
                                else 
                                {
                                    _select_fx = _select_fx_ally;
                                    conUnit.ResetDoneActionTargetPosition();
                                    isSelectSkillButton = false;
                                }
                            }
                            else
                            {
                                _select_fx = _select_fx_ally;
                                isApply= true;
                                // 이동없이 컨트롤가능하게 함(SELF_RANGE_ONLY+****_DIRECT_ATTACK인 경우도 이상황)
                            }


                            if (isApply == true)
                            {
                                conUnit.SetDoneActionTargetPosition(new Vector2(tile.gridPosition.x, tile.gridPosition.y));
                                isSelectSkillButton = true;
                            }
                        }
                        else
                        {
                            _select_fx = _select_fx_ally;
                            conUnit.ResetDoneActionTargetPosition();
                            isSelectSkillButton = false;
                            
                        }
                    }
                    else
                    {
                        _select_fx = _select_fx_ally;
                        conUnit.ResetDoneActionTargetPosition();
                        isSelectSkillButton = false;
                    }
                }
            }
            else
            {
                // A buff aimed at allies never counts as in range against an enemy, so it gets the
                // plain enemy FX and no stored target.
                if (selectedSkillSlotIndex != -1 && targetSkillInfo.type == SkillType.ACTIVE_BUFF)
                {
                    if (targetSkillInfo.TargetFaction == SkillTargetType.ALLY_IN_RADIUS || targetSkillInfo.TargetFaction == SkillTargetType.ALLY)
                    {
                            isInRange = false;
                    }
                }

                if (isInRange)
                {
                    _select_fx = _select_fx_enemy_attack;
                    // An enemy target stores the object's grid position, whereas ally targets
                    // above store the clicked tile's position.
                    conUnit.SetDoneActionTargetPosition(new Vector2(selectedBO.gridPosition.x, selectedBO.gridPosition.y));
                    isSelectSkillButton = true;
                }
                else
                {
                    _select_fx = _select_fx_enemy;
                    conUnit.ResetDoneActionTargetPosition();
                    isSelectSkillButton = false;
                }

            }
        }

        // The chosen FX is activated at the clicked tile's position with a selection sound. When
        // no branch assigned one, nothing is shown or played.
        if (_select_fx != null)
        {
            SoundManager.Instance.PlayEffectSound("targetSelect");

            _select_fx.gameObject.SetActive(true);

            _select_fx.gameObject.transform.position = tile.cachedTransform.position;
        }

        // ctrl->doneAction이 true일 경우 실행 
        // == 현재 공격대상 또는 스킬aoe대상
        if (conUnit._isActiveDoneAction)
        {
            // With an armed done action, skill slots 0 and 1 always show the action button,
            // whatever the branches above decided. Slot -1 keeps the earlier choice.
            if (selectedSkillSlotIndex == 0 || selectedSkillSlotIndex == 1)         //스킬 타겟을 표시하는 곳    skill1
            {
                SkillInfo targetSkillInfo = conUnit._unitVars.GetSkillInfo(selectedSkillSlotIndex);
                if (targetSkillInfo.type == SkillType.ACTIVE_BUFF)
                {
                    if (targetSkillInfo.TargetFaction == SkillTargetType.ALLY_IN_RADIUS || targetSkillInfo.TargetFaction == SkillTargetType.ENEMY_IN_RADIUS || targetSkillInfo.TargetFaction == SkillTargetType.ALLY)
                    {
                        // In this pass a no-range radius buff stores the tile only for ALLY, while
                        // a buff that is not a no-range radius skill stores it for all three
                        // factions.
                        if (targetSkillInfo.IsRadiusSkill_NoRange())
                        {
                            // 그냥 아군이면 이동해서 컨트롤가능하게 함
                            if (targetSkillInfo.TargetFaction == SkillTargetType.ALLY)
                            {
                                conUnit.SetDoneActionTargetPosition(new Vector2(tile.gridPosition.x, tile.gridPosition.y));
                            }
                        }
                        else
                        {
                            conUnit.SetDoneActionTargetPosition(new Vector2(tile.gridPosition.x, tile.gridPosition.y));
                        }
                    }
                }
                isSelectSkillButton = true;
            }
        }
        else
        {
            // Without an armed done action the stored target is cleared and the button hidden,
            // overriding the branches above.
            conUnit.ResetDoneActionTargetPosition();
            isSelectSkillButton = false;
        }


        ControlUI ctrl_ui = (ControlUI)BattleUI.Instance.GetUI(BattleUI_ID.CONTROL_UI);
        // The button is looked up for the currently selected slot, and nothing changes when no
        // button is returned.
        SkillButtonUI skillButtonUI = ctrl_ui.GetSkillButton(ctrl_ui.GetSelectedSkillSlotIndex());
        if (skillButtonUI != null)
            skillButtonUI._btSkillAction.SetActive(isSelectSkillButton);

    }

    /// <summary>
    /// 이동할수있는 타일을 선택할 시 공격범위표시
    /// </summary>
    override protected void OnTileSelected(Tile selectedTile)
    {
        // Base handling runs first. The attack preview is added only for tiles whose move sprite
        // is active.
        base.OnTileSelected(selectedTile);

        if (selectedTile._moveSp.gameObject.activeSelf)
        {
            Unit unit = TurnManager.Instance.GetControlledUnit();
            Unit selectedUnit = null;
            bool bySelectedUnit = GameManager.Instance.IsUnitOnTile(selectedTile, true, out selectedUnit);
            bool isSelectedUnitAlreadyTurnAction = false;
            // A tile holding a unit that has already acted this turn gets no attack preview.
            if (bySelectedUnit == true)
            {
                isSelectedUnitAlreadyTurnAction = selectedUnit.isUnitAlreadyTurnAction;
            }

            if (isSelectedUnitAlreadyTurnAction == false)
            {
                // The current attack tiles are cleared and then redrawn as if the unit stood on
                // the selected tile.
                GameManager.Instance.ShowAttackTiles(false, unit);
                GameManager.Instance.ShowAttackTiles(true, unit, selectedTile.gridPosition);
				
                ControlUI ctrl_ui = (ControlUI)BattleUI.Instance.GetUI(BattleUI_ID.CONTROL_UI);
                int selectedSkillSlotIndex = ctrl_ui.GetSelectedSkillSlotIndex();

                SkillInfo skillinfo = unit._unitVars.GetSkillInfo(selectedSkillSlotIndex);

                if (selectedSkillSlotIndex == 0 || selectedSkillSlotIndex == 1)         //스킬 타겟을 표시하는 곳    skill1
                {
                    skillinfo = unit._unitVars.GetSkillInfo(selectedSkillSlotIndex);
                }
                
                
                int[][] skillRadius = null;
                bool isskillRangJump = false;
                if (skillinfo != null)
                {
                    isskillRangJump = skillinfo.IsRadiusSkill_NoRange();
                }

                // For a no-range radius skill the simple radius marker is placed on the unit
                // itself. The direction passed is derived from a zero offset, so it gives the
                // marker no facing.
                if ( selectedSkillSlotIndex!=-1 && isskillRangJump)
                {
                    skillRadius = unit._unitVars._skillRadiusInfoList[selectedSkillSlotIndex].attack;
                    Vector3 initPosition = unit.cachedTransform.position - unit.cachedTransform.position;
                    Vector3 direction2D = initPosition.normalized;
                    GameManager.Instance._skillRadiusSimple.SetActive(true, direction2D, skillRadius);
                    GameManager.Instance._skillRadiusSimple.SetPosition(unit.cachedTransform.position);
                }
            }
        }
    }

    /// <summary>
    /// For an enemy, shows the damage shape through OnEnemySelected and, for a no-range radius
    /// skill, centers the radius marker on the controlled unit. For an ally that has not acted, is
    /// not the controlled unit, with auto battle off, it either keeps control and retargets or
    /// hands control to that ally.
    /// </summary>
    private void OnUnitSelected(BattleObject selectedBO, Tile tile_)
    {
        NSDebug.Assert(BattleObject.IsUnit(selectedBO), string.Empty);

        ControlUI ctrl_ui = (ControlUI)BattleUI.Instance.GetUI(BattleUI_ID.CONTROL_UI);
        int selectedSkillSlotIndex = ctrl_ui.GetSelectedSkillSlotIndex();
        Unit selectedUnit = selectedBO as Unit;
        Unit currUnit = TurnManager._instance.GetControlledUnit();
        SkillInfo targetSkillInfo = currUnit._unitVars.GetSkillInfo(selectedSkillSlotIndex);

        if (currUnit.IsAlly(selectedUnit.GetIsEnemy()) == false)
        {
            OnEnemySelected(selectedUnit);

            if (selectedSkillSlotIndex == 0 || selectedSkillSlotIndex == 1)         //스킬 타겟을 표시하는 곳    skill1
            {
                targetSkillInfo = currUnit._unitVars.GetSkillInfo(selectedSkillSlotIndex);
            }

            int[][] skillRadius = null;
            bool isskillRangJump = false;

            if (targetSkillInfo != null)
            {
                isskillRangJump = targetSkillInfo.IsRadiusSkill_NoRange();                
            }

            if (selectedSkillSlotIndex != -1 && isskillRangJump)
            {
                skillRadius = currUnit._unitVars._skillRadiusInfoList[selectedSkillSlotIndex].attack;
                Vector3 initPosition = currUnit.cachedTransform.position - currUnit.cachedTransform.position;
                Vector3 direction2D = initPosition.normalized;
                GameManager.Instance._skillRadiusSimple.SetActive(true, direction2D, skillRadius);
                GameManager.Instance._skillRadiusSimple.SetPosition(currUnit.cachedTransform.position);
            }

        }
        else if (selectedUnit.isUnitAlreadyTurnAction == false && selectedUnit != currUnit && ns.Single<LocalDB>.Instance.Option.BattleAutoButton == false)
        {
            // 내가 Control 중인 유닛이면 MoveTo 시뮬레이션 UI처리
            // Control중이 아니면 OnControl 처리
            {
                // Example: slot 0 with an ACTIVE_BUFF targeting ALLY or ALLY_IN_RADIUS sets isMove
                // false, as does any no-range radius buff of the three factions. ENEMY_IN_RADIUS
                // on a ranged buff keeps it true, and basic mode (-1) always keeps it true.
                bool isMove = true;
                if (selectedSkillSlotIndex == 0 || selectedSkillSlotIndex == 1)         //스킬 타겟을 표시하는 곳    skill1
                {
                    
                    if (targetSkillInfo.type == SkillType.ACTIVE_BUFF)
                    {
                        if (targetSkillInfo.TargetFaction == SkillTargetType.ALLY_IN_RADIUS || targetSkillInfo.TargetFaction == SkillTargetType.ENEMY_IN_RADIUS || targetSkillInfo.TargetFaction == SkillTargetType.ALLY)
                        {
                            if ( targetSkillInfo.IsRadiusSkill_NoRange() == false)
                            {
                                if (targetSkillInfo.TargetFaction == SkillTargetType.ALLY)
                                {
                                    isMove = false;
                                }
                                else if (targetSkillInfo.TargetFaction == SkillTargetType.ALLY_IN_RADIUS)
                                {
                                    isMove = false;
                                }
                                else
                                {
                                    isMove = true;
                                }
                            }
                            else
                            {
                                isMove = false;
                                // 이동없이 컨트롤가능하게 함(SELF_RANGE_ONLY+****_DIRECT_ATTACK인 경우도 이상황)
                            }
                        }
                    }
                }


                // Staying on the current unit: the FX and target are refreshed and its highlights
                // redrawn. In real-time PvP the highlights are redrawn, but control is not handed
                // over below.
                if (!isMove)
                {
                    ChooseFx(tile_, selectedBO, selectedSkillSlotIndex, IsCheckRange(currUnit, selectedBO));

                    GameManager.Instance.removeTileHighlights();
                    GameManager.Instance.highlightTilesAt(currUnit);
                }
                else if (GameManager.Instance._isRealTimePvP == true)
                {
                    GameManager.Instance.removeTileHighlights();
                    GameManager.Instance.highlightTilesAt(currUnit);
                }
                

                if (selectedSkillSlotIndex == -1 || selectedSkillSlotIndex != 0 || selectedSkillSlotIndex != 1)
                {
                    
                    {
                        // Control is handed to the selected ally only outside real-time PvP.
                        if (isMove && GameManager.Instance._isRealTimePvP == false)
                        {

                            List<Tile> reachableTiles = null;
                            // When the current unit stands away from its origin, a move is issued
                            // to each tile FindHighlight returns from the origin with zero
                            // movement, each followed by a turn-enter refresh.
                            if (currUnit._isRealGridPosition == false)
                            {
                                reachableTiles = TileHighlight.FindHighlight(currUnit, currUnit.originGridPosition, 0, false);
                                foreach (Tile tile in reachableTiles)
                                {
                                    Unit conUnit				= TurnManager.Instance.GetControlledUnit();
                                    conUnit._actionSelector.DoAction(UnitActionType.MOVE, new UnitActionArgs_Move(tile));
                                    GameManager.Instance.OnTurnEnterBeforeUnit(false);
                                }
                            }

                            // 유닛 변경 코드
                            TurnManager.Instance.turnCtrl.SelectUnit = selectedUnit;
                            // Before the hand-over, the skill slot resets to basic mode and both
                            // selectors are cleared, so the new unit starts with no selection.
                            ctrl_ui.SetSelectedSkillSlotIndex(-1);
                            Inst.Unselect(true);
                            DropPlaceSelector.Inst.Unselect(true);

                            // Turn exit for the previous unit and the UI runs before
                            // OnClickChangeCharacter hands control to the newly chosen unit.
                            GameManager.Instance.OnTurnExit();
                            GameManager.Instance.removeTileHighlights();
                            BattleUI.Instance.HideSkillInfoPanel();
                            BattleUI.Instance.OnTurnExit();
                            TurnManager.Instance.OnClickChangeCharacter();
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Turns the controlled unit to face the enemy and shows the current slot's damage shape at the
    /// enemy's position. A single-play script may then react under the name OnEnemySelected.
    /// </summary>
    private void OnEnemySelected(Unit selectedUnit)
    {
        Unit currUnit = TurnManager.Instance.GetControlledUnit();
        ControlUI ctrl_ui = (ControlUI)BattleUI.Instance.GetUI(BattleUI_ID.CONTROL_UI);
        int selectedSkillSlotIndex = ctrl_ui.GetSelectedSkillSlotIndex();

        // For slot -1 this is the basic attack shape. Otherwise it is the selected skill's damage
        // shape.
        int[][] attackArray = currUnit._controller.GetDamageRadiusArray(selectedSkillSlotIndex);
        Vector3 direction = selectedUnit.cachedTransform.position - currUnit.cachedTransform.position;
        Vector3 direction2D = direction.normalized;

        currUnit.cachedTransform.rotation = Quaternion.LookRotation(direction2D);
        GameManager.Instance._skillRadiusSimple.SetActive(true, direction2D, attackArray);
        GameManager.Instance._skillRadiusSimple.SetPosition(selectedUnit.cachedTransform.position);

        if (SinglePlayScriptManager.Inst != null)
            SinglePlayScriptManager.Inst.RunScript(false, "OnEnemySelected");
    }

#endregion --- Private Method

}
