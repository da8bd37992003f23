/*
 * Drives the battle control panel for the unit that TurnManager reports as controlled. The panel
 * holds two skill slots, a normal attack, and the targeting-cancel, auto and end-turn buttons.
 * Every press enters through ClickSkillBt, which either confirms a pending done-action by sending
 * a TILE_TOUCH command or passes on to ClickSkill, and ClickSkill switches between
 * SelectSkillButton and CancelSkill. The selected slot lives in _selecteSkillSlotIndex, with -1
 * meaning none, and a live _buttonFx marks an active selection. Selecting sets up target effects,
 * the skill radius and tile highlights in GameManager, cancelling restores move and attack
 * highlights, and OnTurnEnter clears fx, selection and button positions before reloading skill
 * info.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ControlUI : BattleUI_Element
{
    /// <summary>
    /// This is a slot index, not a list position: the normal-attack button sits at
    /// NORMAL_ATTACK_BUTTON, so slot -1 maps to _buttonList[6].
    /// </summary>
    public const int NORMAL_ATTACK = -1;
    public const int SKILL1 = 0;
    public const int SKILL2 = 1;
    /// <summary>
    /// CANCEL_TARGETING through CANCEL are positions in _buttonList, while SKILL1 and SKILL2 serve
    /// both as slot numbers and as positions 0 and 1.
    /// </summary>
    public const int CANCEL_TARGETING = 2;
    public const int AUTO = 3;
    public const int END_TURN = 4;
    public const int CANCEL = 5;

    /// <summary>
    /// Because of this index, _buttonList must hold at least seven entries.
    /// </summary>
    public const int NORMAL_ATTACK_BUTTON = 6;

    /// <summary>
    /// Entries are indexed by the constants above. Init, UpdateUI and OnTurnExit skip null entries,
    /// but direct uses such as _buttonList[END_TURN] expect the entry to be present.
    /// </summary>
    public ControlButtonUI[] _buttonList;

    [HideInInspector]
    public GameObject _buttonFx;
    public GameObject _buttonFxPrefab;

    /// <summary>
    /// Holds 0 or 1 for a selected skill slot, and -1 for none or for the normal attack.
    /// </summary>
    private int _selecteSkillSlotIndex = -1;

    /// <summary>
    /// These are the local positions this panel takes in SetLocalPostion: To when moving forward,
    /// From when moving back.
    /// </summary>
    public Vector3 OnTargetHit_Pos_From;
    public Vector3 OnTargetHit_Pos_To;

    public int GetSelectedSkillSlotIndex()
    {
        return _selecteSkillSlotIndex;
    }

    public void SetSelectedSkillSlotIndex(int selectedSkillSlotIndex)
    {
        _selecteSkillSlotIndex = selectedSkillSlotIndex;
    }

    /// <summary>
    /// Each non-null button is initialised and given a back-reference to this panel. Then
    /// SetSkillButtonInfo reads slots 0 and 1, which must be SkillButtonUI. Finally the
    /// targeting-cancel button starts hidden and nothing is selected.
    /// </summary>
    public override void Init(BattleUI battleUI, BUIElementArgs args = null)
    {
        base.Init(battleUI, args);        
        foreach (ControlButtonUI button in _buttonList)
            if (button != null)
                {
                button.Init(battleUI, args);
                button._controlUI = this;
                }   

        SetSkillButtonInfo();  

        _buttonList[CANCEL_TARGETING].SetActive(false);

        SetSelectedSkillSlotIndex(-1);
    }

    /// <summary>
    /// Showing instantiates a fresh copy of _buttonFxPrefab under parent at its local origin and
    /// keeps it in _buttonFx. Hiding destroys the kept object, if any, and parent is only used when
    /// showing.
    /// </summary>
    public void ShowButtonFx(bool show, Transform parent = null)
    {
        if (show)
        {
            GameObject obj = GameObject.Instantiate(_buttonFxPrefab) as GameObject;
            obj.transform.parent = parent;
            obj.transform.localPosition = new Vector3(0, 0, 0);
            _buttonFx = obj;
        }
        else
        {
            if (_buttonFx != null)
                GameObject.Destroy(_buttonFx.gameObject);
        }
    }

    /// <summary>
    /// Does nothing while no unit is controlled. The panel hides while the unit is AI-driven, an
    /// attack plays or the debug all-AI switch is on, and reappears otherwise. Buttons are
    /// refreshed only when toggled, and this happens even while the panel is hidden.
    /// </summary>
    public override void UpdateUI()
    {
        Unit conUnit = TurnManager.Instance.GetControlledUnit();
        if (conUnit == null)
            return;

        if (conUnit._unitVars._isAI || _battleUI._isDoingAttack || BattleDebugSetting.Instance.all_AI)
        {
            SetActive(false);
        }
        else
        {
            if (gameObject.activeSelf == false)
                SetActive(true);
        }

        foreach (ControlButtonUI button in _buttonList)
        {
            if (button != null && button._toggled)
            {
                button.UpdateUI();
            }
        }
    }


    /// <summary>
    /// Clears highlights and redraws them around the controlled unit with both flags false and no
    /// skill; a controlled unit must exist.
    /// </summary>
    public void ReadyToMove()
    {
        NSDebug.Log("CONTROLUI, RAYCAST HIT", LogCat.RAYCAST_HIT_TEST);
        Unit conUnit = TurnManager.Instance.GetControlledUnit();
        GameManager.Instance.removeTileHighlights();
        GameManager.Instance.highlightTilesAt(
            conUnit, false, false, null);
    }

    /// <summary>
    /// Works like ReadyToMove but with the first flag true, after resetting the battle simulation
    /// panel's info.
    /// </summary>
    public void ReadyToAttack()
    {
        Unit conUnit = TurnManager.Instance.GetControlledUnit();
        BattleSimulationUI battleSimulation = BattleUI.Instance.GetUI(BattleUI_ID.BATTLE_SIMULATION_UI) as BattleSimulationUI;
        battleSimulation.ResetInfo();

        GameManager.Instance.removeTileHighlights();
        GameManager.Instance.highlightTilesAt(
            conUnit, true, false, null);
    }

    /// <summary>
    /// Undoes a skill selection and stores selecteSkillSlotIndex as the new selection, which
    /// ClickSkill sets to the pressed slot rather than -1. Slot buttons come back only if the unit
    /// has a skill in that slot, as SetActive_ControllUIButton forces them hidden otherwise.
    /// </summary>
    void CancelSkill(int selecteSkillSlotIndex = -1)
    {
        SetActive_ControllUIButton(true, 0);
        SetActive_ControllUIButton(true, 1);
        SetActive_ControllUIButton(true, NORMAL_ATTACK);
        SetActive_ControllUIButton(true, END_TURN);

        BattleObjectSelector.Inst.Unselect(false);
        DropPlaceSelector.Inst.Unselect(true);

        BattleUI.Instance.HideSkillInfoPanel();

        Unit conUnit = TurnManager.Instance.GetControlledUnit();
        conUnit.ResetDoneActionTargetPosition();

        // Before the unit has moved, the plain target effect returns and both skill effects go
        // off. After moving, the effects are left unchanged.
        if(conUnit._stageMgr._moveFinished == false)
        {
            GameManager.Instance._targetEffectMgr.ShowEffect(true);
            GameManager.Instance._targetEffectMgr_skill1.ShowEffect(false);
            GameManager.Instance._targetEffectMgr_skill2.ShowEffect(false);    
        }

        ShowButtonFx(false, null);
        GameManager.Instance._skillRadius.SetActive(false);

        SetSelectedSkillSlotIndex(selecteSkillSlotIndex);

        // An open instant-buff target display is closed instead of redrawing highlights. Otherwise
        // highlights return to the move range before moving, or to move plus attack tiles after
        // it.
        if (BattleObjectSelector_InstantBuff.Inst.TargetDisplayed())
        {
            BattleObjectSelector_InstantBuff.Inst.Unselect();
        }
        else
        {
            GameManager.Instance.removeTileHighlights();
            if(conUnit._stageMgr._moveFinished == false)
            {
                GameManager.Instance.highlightTilesAt(conUnit, false, false, null);
            }
            else
            {
                GameManager.Instance.ShowMoveTiles(conUnit);
                GameManager.Instance.ShowAttackTiles(true, conUnit);
            }
        }
    }

    /// <summary>
    /// Vector2.zero in doneActionTargetPosition counts as no target stored. With a pending
    /// done-action and a stored target, the press confirms it by sending TILE_TOUCH at that
    /// position and hides the selected slot's action button.
    /// </summary>
    public void ClickSkillBt(int skillSlotIndex)
    {
        Unit conUnit = TurnManager.Instance.GetControlledUnit();
        ControlUI controlUI = BattleUI.Instance.GetUI(BattleUI_ID.CONTROL_UI) as ControlUI;

        int selecteSkillSlotIndex = controlUI.GetSelectedSkillSlotIndex();

        // The normal-attack press always returns here. It confirms a stored target, does nothing
        // while a done-action is active without one, and otherwise runs OnClick_NormalAttack.
        if (skillSlotIndex == NORMAL_ATTACK)
        {
            if (conUnit._isActiveDoneAction)
            {
                if (conUnit.doneActionTargetPosition != Vector2.zero)
                {
                    conUnit._isFinishedDoneAction = true;
                    UserCommandController.Inst.Do(
                        UserCommandId.TILE_TOUCH,
                        new object[]
                        {
                            conUnit.doneActionTargetPosition.x,
                            conUnit.doneActionTargetPosition.y
                        });

                    SkillButtonUI skillBtn =
                    controlUI.GetSkillButton(controlUI.GetSelectedSkillSlotIndex());

                    if (skillBtn != null)
                    {
                        skillBtn._btSkillAction.SetActive(false);
                    }
                }                     
            }
            else 
            {
                OnClick_NormalAttack();
            }
            return;
        }
        else 
        {
            // Example: slot 0 is selected, a done-action is active and a target is stored;
            // pressing slot 1 confirms slot 0's action and returns, so slot 1 is not selected.
            // With no target stored, the press falls through to ClickSkill without clearing the
            // selectors.
            if (conUnit._isActiveDoneAction &&
                (selecteSkillSlotIndex == 0 || selecteSkillSlotIndex == 1))
            {
                if (conUnit.doneActionTargetPosition != Vector2.zero)
                {
                    conUnit._isFinishedDoneAction = true;
                    UserCommandController.Inst.Do(
                        UserCommandId.TILE_TOUCH,
                        new object[]
                        {
                            conUnit.doneActionTargetPosition.x,
                            conUnit.doneActionTargetPosition.y
                        });

                    SkillButtonUI skillBtn =
                    controlUI.GetSkillButton(controlUI.GetSelectedSkillSlotIndex());

                    if (skillBtn != null)
                    {
                        skillBtn._btSkillAction.SetActive(false);
                    }

                    return;
                }
            }
            else
            {
                // With no pending skill action, both selectors and the stored target are cleared
                // before ClickSkill picks the new slot.
                BattleObjectSelector.Inst.Unselect(false);
                DropPlaceSelector.Inst.Unselect(true);
                conUnit.ResetDoneActionTargetPosition();
            }
        }

        ClickSkill(skillSlotIndex);
    }

    /// <summary>
    /// Expects a skill in the slot, since skillInfo is used without a null check. ALLY or SELF
    /// buffs, and in-radius buffs without range, target the unit's own tile. Ranged in-radius buffs
    /// and ranged ENEMY_IN_RADIUS attacks show the skill radius at the unit instead.
    /// </summary>
    void SelectSkillButton(int skillSlotIndex)
    {
        Unit conUnit = TurnManager.Instance.GetControlledUnit();
        GameObject originParentObj = _buttonList[skillSlotIndex].gameObject;

        SkillInfo skillInfo = conUnit._unitVars.GetSkillInfo(skillSlotIndex);
        if (skillInfo.type == SkillType.ACTIVE_BUFF)
        {
            bool isGenerateTarget = false;
            bool isAlly = false;

            // Factions not listed here leave both flags false, so no target is generated and the
            // action button stays hidden.
            switch(skillInfo.TargetFaction)
            {
                case SkillTargetType.ALLY_IN_RADIUS:
                case SkillTargetType.ENEMY_IN_RADIUS:
                case SkillTargetType.ALLY:
                    
                    if(skillInfo.IsRadiusSkill_NoRange() == false)
                    {
                        if(skillInfo.TargetFaction == SkillTargetType.ALLY)
                        {
                            isAlly = true;
                        }
                        else
                        {   
                            GameManager.Instance._skillRadius.SetActive(true, skillInfo, skillSlotIndex);
                            GameManager.Instance._skillRadius.SetPosition(conUnit.cachedTransform.position);
                            isGenerateTarget = false;
                        }
                    }
                    else
                    {
                        isAlly = true;
                    }                  

                    break;
                case SkillTargetType.SELF:

                    isAlly = true;

                    break;
            }   

            if (isAlly == true)
            {
                List<Tile> highliteTiles;
                                
                // Uses a range-0 highlight around gridPosition when it is real, and around
                // originGridPosition otherwise. The nested type check always holds inside this
                // branch, so for slots 0 and 1 every faction reaching here except SELF switches
                // back to gridPosition.
                if(conUnit._isRealGridPosition)
                {
                        highliteTiles = TileHighlight.FindHighlight(
                        conUnit, conUnit.gridPosition, 0, false); 
                }
                else 
                {
                        highliteTiles = TileHighlight.FindHighlight(
                        conUnit, conUnit.originGridPosition, 0, false); 

                        if (skillSlotIndex == 0 || skillSlotIndex == 1)
                        {
                            if (skillInfo.type == SkillType.ACTIVE_BUFF)
                            {     
                                if(skillInfo.TargetFaction == SkillTargetType.ALLY_IN_RADIUS ||
                                   skillInfo.TargetFaction == SkillTargetType.ENEMY_IN_RADIUS ||
                                   skillInfo.TargetFaction == SkillTargetType.ALLY)
                                {
                                    highliteTiles = TileHighlight.FindHighlight(
                                        conUnit, conUnit.gridPosition, 0, false);
                                }
                            }
                        }
                }
                
                // Each found tile is selected, and the done-action target is set to the same
                // position chosen above. isGenerateTarget turns true only when at least one tile
                // was found.
                foreach(Tile tile in highliteTiles)
                {
                    BattleObjectSelector.Inst.SetSelectedTile(tile);
                    
                    if(conUnit._isRealGridPosition)
                    {
                        conUnit.SetDoneActionTargetPosition(
                        new Vector2(conUnit.gridPosition.x, conUnit.gridPosition.y));
                    }
                    else 
                    {
                        conUnit.SetDoneActionTargetPosition(
                        new Vector2(conUnit.originGridPosition.x, conUnit.originGridPosition.y));

                        if (skillSlotIndex == 0 || skillSlotIndex == 1)
                        {
                            if (skillInfo.type == SkillType.ACTIVE_BUFF)
                            {     
                                if(skillInfo.TargetFaction == SkillTargetType.ALLY_IN_RADIUS ||
                                   skillInfo.TargetFaction == SkillTargetType.ENEMY_IN_RADIUS ||
                                   skillInfo.TargetFaction == SkillTargetType.ALLY)
                                {
                                    conUnit.SetDoneActionTargetPosition(
                                        new Vector2(conUnit.gridPosition.x, conUnit.gridPosition.y));
                                }
                            }
                        }
                    }
                    isGenerateTarget = true;
                } 
            }

            ControlUI controlUI = BattleUI.Instance.GetUI(BattleUI_ID.CONTROL_UI) as ControlUI;
            SkillButtonUI skillBtn =
                controlUI.GetSkillButton(skillSlotIndex);

            if (skillBtn != null)
            {
                // The action button is shown only when a target tile was generated.
                skillBtn._btSkillAction.SetActive(isGenerateTarget);
            }
        }
        else if(skillInfo.type == SkillType.ATTACK &&
                skillInfo.TargetFaction == SkillTargetType.ENEMY_IN_RADIUS &&
                skillInfo.IsRadiusSkill_NoRange() == false)
        {                    
            GameManager.Instance._skillRadius.SetActive(true, skillInfo, skillSlotIndex);
            GameManager.Instance._skillRadius.SetPosition(conUnit.cachedTransform.position);
        }
        NSDebug.Log("[SKILL BTN TEST] enable skill", LogCat.SKILL_BTN_TEST);
        // The fx goes under the pressed button, and the plain target effect is swapped for the
        // slot's own effect.
        ShowButtonFx(true, originParentObj.transform);

        GameManager.Instance._targetEffectMgr.ShowEffect(false);

        if (skillSlotIndex == BattleCommonDefine.SKILL_SLOT_0)
            GameManager.Instance._targetEffectMgr_skill1.ShowEffect(true);
        if (skillSlotIndex == BattleCommonDefine.SKILL_SLOT_1)
            GameManager.Instance._targetEffectMgr_skill2.ShowEffect(true);

        // Non-instant skills highlight their tiles using the skill info. Instant buffs instead
        // hand over to the slot's SkillButtonUI.DoInstantBuff, which is found only for slots 0 and
        // 1.
        if (skillInfo.IsInstantBuff() == false)
        {
            SetSelectedSkillSlotIndex(skillSlotIndex);
            GameManager.Instance.removeTileHighlights();

            GameManager.Instance.highlightTilesAt(
                conUnit, true, true, skillInfo, skillSlotIndex);
        }
        else
        {
            SetSelectedSkillSlotIndex(skillSlotIndex);
            SkillButtonUI btn = null;
            if (skillSlotIndex == BattleCommonDefine.SKILL_SLOT_0)
                btn = _buttonList[0] as SkillButtonUI;
            if (skillSlotIndex == BattleCommonDefine.SKILL_SLOT_1)
                btn = _buttonList[1] as SkillButtonUI;

            NSDebug.Assert(btn != null, string.Empty);
            btn.DoInstantBuff();
        }

        BattleUI.Instance.ShowSkillInfoPanel(originParentObj);
    }

    /// <summary>
    /// The previous selection's action button is hidden first. With fx present, the press cancels,
    /// then selects the pressed slot only if it differs from the old one and is not -1. Example:
    /// with slot 0 selected, pressing 1 cancels then selects 1, while pressing 0 only cancels.
    /// Without fx, -1 cancels and clears both selectors, and any other slot is selected.
    /// </summary>
    void ClickSkill(int skillSlotIndex)
    {        
        ControlUI controlUI = BattleUI.Instance.GetUI(BattleUI_ID.CONTROL_UI) as ControlUI;

        SkillButtonUI skillBtn =
            controlUI.GetSkillButton(controlUI.GetSelectedSkillSlotIndex());

        if (skillBtn != null)
        {
            skillBtn._btSkillAction.SetActive(false);
        }

        if (_buttonFx != null)
        {
            NSDebug.Log("[SKILL BTN TEST] cancel skill", LogCat.SKILL_BTN_TEST);
            // Read before CancelSkill runs, because CancelSkill overwrites the stored slot with
            // skillSlotIndex.
            int selecteSkillSlotIndex = _selecteSkillSlotIndex;
            CancelSkill(skillSlotIndex);

            if (selecteSkillSlotIndex != skillSlotIndex && skillSlotIndex != -1)
            {
                SelectSkillButton(skillSlotIndex);
            }            
        }
        else 
        {
            NSDebug.DebugLog("skillSlotIndex : " + skillSlotIndex);
            if(skillSlotIndex == -1)
            {
                CancelSkill(skillSlotIndex);

                BattleObjectSelector.Inst.Unselect(true);
                DropPlaceSelector.Inst.Unselect(true);      
            }
            else
            {
                SelectSkillButton(skillSlotIndex);
            }            
        }
    }

    /// <summary>
    /// Clears any skill selection like CancelSkill, but without re-showing buttons or target
    /// effects. Selectors, fx, radius and stored target are cleared, the selected skill's action
    /// button is hidden, selection becomes -1, and highlights are rebuilt the same way.
    /// </summary>
    void OnClick_NormalAttack()
    {
        NSDebug.DebugLog("OnClick_NormalAttack");
        BattleObjectSelector.Inst.Unselect(true);
        DropPlaceSelector.Inst.Unselect(true);

        BattleUI.Instance.HideSkillInfoPanel();   
        ShowButtonFx(false, null);

        GameManager.Instance._skillRadius.SetActive(false);

        Unit conUnit = TurnManager.Instance.GetControlledUnit();
        conUnit.ResetDoneActionTargetPosition();

        if (GetSelectedSkillSlotIndex() == 0 || GetSelectedSkillSlotIndex() == 1)
        {        
            ControlUI controlUI = BattleUI.Instance.GetUI(BattleUI_ID.CONTROL_UI) as ControlUI;
            SkillButtonUI skillBtn =
                controlUI.GetSkillButton(controlUI.GetSelectedSkillSlotIndex());

            if (skillBtn != null)
            {
                skillBtn._btSkillAction.SetActive(false);
            }           
        }

        SetSelectedSkillSlotIndex(-1);
         
        if(BattleObjectSelector_InstantBuff.Inst.TargetDisplayed())
        {
            BattleObjectSelector_InstantBuff.Inst.Unselect();
        }
        else
        {
            GameManager.Instance.removeTileHighlights();
            if(conUnit._stageMgr._moveFinished == false)
            {
                GameManager.Instance.highlightTilesAt(conUnit, false, false, null);
            }
            else
            {
                GameManager.Instance.ShowMoveTiles(conUnit);
                GameManager.Instance.ShowAttackTiles(true, conUnit);
            }
        }   
    }

    /// <summary>
    /// The skill 0, skill 1 and normal-attack buttons are asked to move back (forward false) for
    /// their own slot. The end-turn button is placed directly at its From position.
    /// </summary>
    public void ResetLocalPosition_ControlButtonList()
    {
        _buttonList[0].SetLocalPostion(false, 0);
        _buttonList[1].SetLocalPostion(false, 1);
        _buttonList[NORMAL_ATTACK_BUTTON].SetLocalPostion(false, -1);

        _buttonList[END_TURN].gameObject.transform.localPosition = 
        _buttonList[END_TURN].OnTargetHit_Pos_From;
    }

    /// <summary>
    /// Hides the battle simulation panel first. When an instant-buff display is open, the stored
    /// target and action button are cleared and CancelSkill keeps the current slot.
    /// </summary>
    public void ClickTargetingCancel()
    {
        ResetLocalPosition_ControlButtonList();

        BattleSimulationUI battleSimulation = BattleUI.Instance.GetUI(BattleUI_ID.BATTLE_SIMULATION_UI) as BattleSimulationUI;
        battleSimulation.gameObject.SetActive(false);

        Unit conUnit = TurnManager.Instance.GetControlledUnit();
        ControlUI controlUI = BattleUI.Instance.GetUI(BattleUI_ID.CONTROL_UI) as ControlUI;
        int selecteSkillSlotIndex = controlUI.GetSelectedSkillSlotIndex();
        if(BattleObjectSelector_InstantBuff.Inst.TargetDisplayed())
        {
            conUnit.ResetDoneActionTargetPosition();
            SkillButtonUI skillBtn =
                controlUI.GetSkillButton(controlUI.GetSelectedSkillSlotIndex());

            if (skillBtn != null)
            {
                skillBtn._btSkillAction.SetActive(false);
            }       

            CancelSkill(selecteSkillSlotIndex);            
        }
        else
        {    
            // Runs when no skill is selected or the auto option is set. A pending done-action
            // loses its target; otherwise a unit away from its origin is moved back with a
            // Move_Cancel move, whose callback calls OnClick_AllAI_True when the auto option is
            // set.
            if (selecteSkillSlotIndex == -1 || ns.Single<LocalDB>.Instance.Option.BattleAutoButton)
            {
                if (conUnit._isActiveDoneAction)
                {
                    conUnit.ResetDoneActionTargetPosition();

                    SkillButtonUI skillBtn =
                    controlUI.GetSkillButton(controlUI.GetSelectedSkillSlotIndex());

                    if (skillBtn != null)
                    {
                        skillBtn._btSkillAction.SetActive(false);
                    }
                }
                else
                {
                    List<Tile> t;

                    if (conUnit._isRealGridPosition == false)
                    {
                        // OnTurnEnterBeforeUnit(false) is called inside the loop, right after each
                        // move request.
                        t = TileHighlight.FindHighlight(conUnit, conUnit.originGridPosition, 0, false);
                        foreach (Tile tile in t)
                        {
                            Unit controlledUnit = TurnManager.Instance.GetControlledUnit();
                            controlledUnit._actionSelector.DoAction(
                                UnitActionType.MOVE,
                                 new UnitActionArgs_Move(
                                 tile,
                                 delegate()
                                 {
                                     if (ns.Single<LocalDB>.Instance.Option.BattleAutoButton)
                                     {
                                         AutoButtonUI autoButtonUI =
                                         BattleUI.Instance.GetUI(BattleUI_ID.AUTO_BUTTON_UI) as AutoButtonUI;
                                         autoButtonUI.OnClick_AllAI_True();
                                     }
                                 },
                                 null,
                                 false,
                                 UnitActionArgs_Move.MoveType.Move_Cancel));
                            GameManager.Instance.OnTurnEnterBeforeUnit(false);
                        }
                    }
                }
            }

            // ClickSkill(-1) ends in CancelSkill(-1) on both of its paths, so the lookup below
            // runs with the stored slot -1.
            if (selecteSkillSlotIndex == 0 || selecteSkillSlotIndex == 1)
            {
                ClickSkill(-1); 
                SkillButtonUI skillBtn =
                    controlUI.GetSkillButton(controlUI.GetSelectedSkillSlotIndex());

                if (skillBtn != null)
                {
                    skillBtn._btSkillAction.SetActive(false);
                }
            }
            else
            {   
                BattleObjectSelector.Inst.Unselect(true);
                DropPlaceSelector.Inst.Unselect(true);  
            }
        }
    }

    public void ClickEndTurnBt()
    {
        TurnManager.Instance.EndTurn(false, false);
    }

    /// <summary>
    /// Only works while the controlled unit waits in IDLE for the player. Hands the unit to AI control and hides the auto button
    /// (index 3).
    /// </summary>
    public void ClickAutoBt()
    {
        Unit unit = TurnManager.Instance.GetControlledUnit();
        if (unit._stageMgr.state != UnitStateId.IDLE)
            return;

        unit.UpdateController(true);

        _buttonList[AUTO].gameObject.SetActive(false);

        ShowButtonFx(false, null);
    }

    /// <summary>
    /// Every non-null button gets OnTurnExit, which makes skill buttons drop their skill info. Then
    /// the info panel and any instant-buff target display close.
    /// </summary>
    public override void OnTurnExit()
    {
        foreach (ControlButtonUI button in _buttonList)
        {
            if (button != null)
                button.OnTurnExit();
        }

        BattleUI.Instance.HideSkillInfoPanel();

        if (BattleObjectSelector_InstantBuff.Inst.TargetDisplayed())
        {
            BattleObjectSelector_InstantBuff.Inst.Unselect();
        }
    }

    /// <summary>
    /// The panel is only shown here, for player units, and hiding is left to UpdateUI. During
    /// FRIEND_SPAWN the auto and end-turn buttons are not re-shown.
    /// </summary>
    public override void OnTurnEnter()
    {
        ShowButtonFx(false, null);

        SetSelectedSkillSlotIndex(-1);

        ResetLocalPosition_ControlButtonList();

        Unit conUnit = TurnManager.Instance.GetControlledUnit();
        // In a real-time battle the player's units are those it controls: the guest's stand on the enemy side.
        bool isPlayerUnit = GameManager.Instance._isRealTimePvP ? GameManager.Instance.IsMyControlInP2P() : conUnit.GetIsEnemy() == false;

        if (isPlayerUnit)
        {
            SetActive(true);
        }

        if (BattleStateManager.Instance.state != BattleStateId.FRIEND_SPAWN
            && isPlayerUnit)
        {
            if (_buttonList[AUTO].gameObject.activeSelf == false)
                _buttonList[AUTO].SetActive(true);

            if (_buttonList[END_TURN].gameObject.activeSelf == false)
                _buttonList[END_TURN].SetActive(true);
        }

        SetSkillButtonInfo();
        SetNormalAttackButtonInfo();
    }

    /// <summary>
    /// Buttons 0 and 1 must be SkillButtonUI. A slot with no skill hides its button through
    /// SetSkillInfo, and both action buttons start hidden.
    /// </summary>
    public void SetSkillButtonInfo()
    {
        Unit conUnit = TurnManager.Instance.GetControlledUnit();

        SkillButtonUI skillAction0 = _buttonList[0] as SkillButtonUI;
        skillAction0.SetSkillInfo(
            conUnit,
            conUnit._unitVars.GetSkillInfo(0),
            0);
        skillAction0._btSkillAction.SetActive(false);

        SkillButtonUI skillAction1 = _buttonList[1] as SkillButtonUI;
        skillAction1.SetSkillInfo(
            conUnit,
            conUnit._unitVars.GetSkillInfo(1),
            1);
        skillAction1._btSkillAction.SetActive(false);
    }

    /// <summary>
    /// Copies the hero's Normal_Attack sprite name onto the normal-attack icon and resizes it. Each
    /// missing piece along the way just skips the update.
    /// </summary>
    public void SetNormalAttackButtonInfo()
    {
        Unit conUnit = TurnManager.Instance.GetControlledUnit();

        SkillButtonUI normalAttackBtn = _buttonList[NORMAL_ATTACK_BUTTON] as SkillButtonUI;
        if (normalAttackBtn != null)
        {
            if (conUnit._unitVars != null)
            {
                if (conUnit._unitVars.GetHeroInfo() != null)
                {
                    if (normalAttackBtn._statusIcon == null)
                        return;

                    if (normalAttackBtn._statusIcon._skillIconSp == null)
                        return;

                    normalAttackBtn._statusIcon._skillIconSp.spriteName = conUnit._unitVars.GetHeroInfo().Normal_Attack;
                    normalAttackBtn._statusIcon._skillIconSp.MakePixelPerfect();
                }
            }            
        }
    }

    /// <summary>
    /// Slot constants map to list entries. Any other index, or an entry that is not SkillButtonUI,
    /// gives null, which callers check.
    /// </summary>
    public SkillButtonUI GetSkillButton(int skillSlotIndex)
    {
        ControlButtonUI button = null;
        if (skillSlotIndex == BattleCommonDefine.SKILL_SLOT_0)
            button = _buttonList[0];
        if (skillSlotIndex == BattleCommonDefine.SKILL_SLOT_1)
            button = _buttonList[1];
        if (skillSlotIndex == BattleCommonDefine.SKILL_SLOT_Minus1)
            button = _buttonList[NORMAL_ATTACK_BUTTON];

        return button as SkillButtonUI;
    }

    public SkillButtonUI GetNormalAttackButton()
    {
        ControlButtonUI button = null;
        button = _buttonList[NORMAL_ATTACK_BUTTON];

        return button as SkillButtonUI;
    }

    /// <summary>
    /// Slots 0 and 1 are forced hidden when the unit has no skill there. -1 maps to the
    /// normal-attack button, END_TURN (4) maps to the end-turn button, and any other value changes
    /// nothing. Example: showing slot 1 for a unit without a slot-1 skill hides it.
    /// </summary>
    public void SetActive_ControllUIButton(bool isVisible = true, int skillSlotIndex = -1)
    {
        ControlButtonUI button = null;

        Unit conUnit = TurnManager.Instance.GetControlledUnit();

        if (skillSlotIndex == 0)
        {
            if(conUnit._unitVars.GetSkillInfo(0) == null)
            {           
                isVisible = false;
            }

            button = _buttonList[0];
        }
        if (skillSlotIndex == 1)
        {
            if(conUnit._unitVars.GetSkillInfo(1) == null)
            {                  
                isVisible = false;
            }
            
            button = _buttonList[1];
        }
        if (skillSlotIndex == NORMAL_ATTACK)
        {
            button = _buttonList[NORMAL_ATTACK_BUTTON];
        }
        if (skillSlotIndex == END_TURN)
        {
            button = _buttonList[END_TURN];
        }

        if (button != null)
            button.SetActive(isVisible);
    }

    /// <summary>
    /// Moves this panel, not a button: to To when forward and to From otherwise, but only if the
    /// given slot is the selected one. Example: with slot 1 selected, SetLocalPostion(true, 0) does
    /// nothing.
    /// </summary>
    public void SetLocalPostion(bool forward = true, int selecteSkillSlotIndex = -1)
    {
        if(forward == true)
        {
            if(GetSelectedSkillSlotIndex() == selecteSkillSlotIndex)
            base.gameObject.transform.localPosition = OnTargetHit_Pos_To;
        }
        else
        {
            if(GetSelectedSkillSlotIndex() == selecteSkillSlotIndex)
            base.gameObject.transform.localPosition = OnTargetHit_Pos_From;
        }
    }
}
