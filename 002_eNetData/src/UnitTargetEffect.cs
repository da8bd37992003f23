/*
 * Holds a pending shortcut attack or move that is shown as an effect on a target tile.
 * SetShortcutAttackAvailable stores the target, the tile to move to and the skill slot, then
 * places the effect. MoveAndAttack and Move read those values when the player acts; each issues a
 * MOVE action and passes it a callback. In MoveAndAttack the callback performs the default attack,
 * and the manager's target is reset right away. In Move the callback only turns the unit and
 * redraws highlights, skill radius and simulation UI around the target.
 */
using UnityEngine;

public class UnitTargetEffect : BattleObject {

    [HideInInspector]
    public bool _isShorcutAttackAvailable;

    [HideInInspector]
    public BattleObject _shorcutAttackTarget;

    [HideInInspector]
    public Tile _shorcutAttackMoveDest;

    public UnitTargetEffectManager _mgr;

    /// <summary>
    /// -1 means no skill, so MoveAndAttack treats the attack as a normal one.
    /// </summary>
    [HideInInspector]
    public int _skillSlotIndex = -1;

    /// <summary>
    /// GetComponent on this object returns a component on the same GameObject, so both branches
    /// toggle the effect's own GameObject.
    /// </summary>
    public void Show(bool visible)
    {
        if(visible)
        {
            gameObject.GetComponent<ParticleSystem>().gameObject.SetActive(true);
        }
        else
        {
            gameObject.GetComponent<ParticleSystem>().gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Turning it off clears all three stored values. Turning it on needs shortcutTargetTile,
    /// because the effect is moved onto that tile.
    /// </summary>
    public void SetShortcutAttackAvailable(bool available, BattleObject targetBO = null, Tile destTile = null, Tile shortcutTargetTile = null, int skillSlotIndex = -1)
    {
        if(!available)
        {
            _shorcutAttackTarget = null;
            _shorcutAttackMoveDest = null;
            _skillSlotIndex = -1;

            Show(false);
        }
        else
        {
            _shorcutAttackTarget = targetBO;
            _shorcutAttackMoveDest = destTile;
            _skillSlotIndex = skillSlotIndex;

            Show(true);

            cachedTransform.position = shortcutTargetTile.cachedTransform.position;
        }
    }

    public void MoveAndAttack(Unit conUnit, Tile clickedTile)
	{	
		UnitInfoPanel infoPanelEnemy = BattleUI.Instance.GetUI(BattleUI_ID.UNIT_INFO_PANEL_ENEMY) as UnitInfoPanel;
		infoPanelEnemy.SetActive(true);

		// Copied into a local so the callback, which runs later, keeps this target whatever
		// happens to the field afterwards.
		BattleObject shorcutAttackTarget = _shorcutAttackTarget;
        Tile skillAttackGroundTarget = null;
        bool isSkillAttack = _skillSlotIndex == -1 ? false : true;

        // Looked up even for slot -1; skillInfo is dereferenced only when a skill slot is set.
        SkillInfo skillInfo = conUnit._unitVars.GetSkillInfo(_skillSlotIndex);
        if (isSkillAttack)
        {
            // Only radius skills aim at the clicked tile; other attacks get a null ground tile.
            if (skillInfo.IsRadiusSkill())
            {
                skillAttackGroundTarget = clickedTile;
            }
        }

        UnitActionArgs_Default actionArg = new UnitActionArgs_Default(skillAttackGroundTarget, shorcutAttackTarget, isSkillAttack, _skillSlotIndex, skillInfo, true);


        // The callback runs the unit's default action against the stored target with the args
        // prepared above.
        UnitActionArgs_Move moveActionArg = new UnitActionArgs_Move(_shorcutAttackMoveDest, delegate
        {
            NSDebug.Assert(shorcutAttackTarget != null, "shorcutAttackTarget != null");
            conUnit._actionSelector.DoDefaultAction(actionArg);
        }, shorcutAttackTarget, true, UnitActionArgs_Move.MoveType.Move_Attack);

		conUnit._actionSelector.DoAction(UnitActionType.MOVE, moveActionArg );

        //깨끗하게 이펙트 제거
        _mgr.ResetTarget();
	}

	/// <summary>
	/// Moves the unit to the stored destination. The callback then turns the unit toward the target
	/// tile and redraws highlights, skill radius and simulation UI. Nothing is redrawn when no
	/// target was stored or no unit stands on its tile.
	/// </summary>
	public void Move(Unit conUnit, Tile clickedTile)
	{	
        BattleUI.Instance.GetUI(BattleUI_ID.UNIT_INFO_PANEL_ENEMY);
        NSDebug.DebugLog("SHORT CUT MOVE");

        BattleObject shorcutAttackTarget = _shorcutAttackTarget;

        SkillInfo skillInfo = conUnit._unitVars.GetSkillInfo(_skillSlotIndex);

        ControlUI conUI = BattleUI.Instance.GetUI(BattleUI_ID.CONTROL_UI) as ControlUI;
        // The slot selected in the control UI is read now, before the move, and used inside the
        // callback.
        int selectedSkillSlotIndex = conUI.GetSelectedSkillSlotIndex();

        UnitActionArgs_Move moveActionArg = new UnitActionArgs_Move(_shorcutAttackMoveDest, delegate
        {
            if (shorcutAttackTarget != null)
            {
                // gridPosition is cast to int to index map by x, then by y.
                Tile shorcutAttackTargetTile = GameManager.Instance.map[(int)shorcutAttackTarget.gridPosition.x][(int)shorcutAttackTarget.gridPosition.y];

                Unit targetUnit = null;
                Unit lUnit = TurnManager.Instance.GetControlledUnit();
                int[][] aBufRadius = null;

                bool bTargetValid = GameManager.Instance.IsUnitOnTile(shorcutAttackTargetTile, true, out targetUnit);
                if (bTargetValid)
                {
                    if (_skillSlotIndex != -1)
                    {
                        // With the skill radius on, a tile out of range only recentres the radius.
                        // One in range also turns the controlled unit and redraws highlights
                        // first.
                        if (GameManager.Instance._skillRadius.gameObject.activeSelf)
                        {
                            // 공격범위를 쉽게 넘어가지 못하도록 처리함
                            if (GameManager.Instance._skillRadius.CheckOutOfRange(shorcutAttackTargetTile)) 
                            {
                                GameManager.Instance._skillRadius.RemakeTiles();
                                GameManager.Instance._skillRadius.SetPosition(shorcutAttackTargetTile.cachedTransform.position);
                            }
                            else
                            {
                                //유닛 중점으로 회전이 일어나도록 강제 처리
                                Vector3 conUnitPos = lUnit.cachedTransform.position;
                                Vector3 tgtUnitPos = shorcutAttackTargetTile.cachedTransform.position;

                                //1. 원하는 위치의 타일 좌표값  이용
                                Vector2 ownPos = new Vector2(conUnitPos.x, conUnitPos.z);
                                Vector2 tgtPos = new Vector2(tgtUnitPos.x, tgtUnitPos.z);
                            
                                //2. 원하는 위치로 강제 회전시키기
                                Vector2 dir = tgtPos - ownPos;
                                // Height is dropped so the turn is about the vertical axis. A unit
                                // at (0,0,0) and a tile at (3,1,4) give dir (3,4) and a look
                                // direction of (3,0,4).
                                lUnit.cachedTransform.rotation = Quaternion.LookRotation(new Vector3(dir.x, 0f, dir.y));

                                GameManager.Instance.removeTileHighlights();
                                GameManager.Instance.highlightTilesAt(conUnit, false);

                                GameManager.Instance._skillRadius.RemakeTiles();
                                GameManager.Instance._skillRadius.SetPosition(shorcutAttackTargetTile.cachedTransform.position);
                            }
                        }
                    }
                    else
                    {
                        // Without a skill slot, the simple radius uses the damage radius of the
                        // control UI's selected slot, aimed along the direction to the target
                        // tile.
                        aBufRadius = conUnit._controller.GetDamageRadiusArray(selectedSkillSlotIndex);

                        Vector3 diffVector = shorcutAttackTargetTile.cachedTransform.position - conUnit.cachedTransform.position;
                        Vector3 dir = diffVector.normalized;

                        conUnit.cachedTransform.rotation = Quaternion.LookRotation(dir);

                        GameManager.Instance.removeTileHighlights();
                        GameManager.Instance.highlightTilesAt(conUnit, false);

                        // 강제회전 fix
                        GameManager.Instance._skillRadiusSimple.SetActive(true, dir, aBufRadius);
                        GameManager.Instance._skillRadiusSimple.SetPosition(shorcutAttackTargetTile.cachedTransform.position);
                    }

                    // targetUnit 체크 후 simulation 설정
                    Unit unitTarget = shorcutAttackTarget as Unit;
                    if (unitTarget != null)
                    {
                        bool found = false;
                        // Each enemy for which IsRange returns true gets its simulation UI set.
                        foreach (Unit enemyUnit in GameManager.Instance._allUnitList_Enemy)
                        {
                            // 선택 유닛에서의 적 유닛의 음영지역 시뮬레이션 처리
                            found = BattleObjectSelector.Inst.IsRange(conUnit, unitTarget, enemyUnit);
                            if (found)
                            {
                                BattleObjectSelector.Inst.SetSimulationUI(conUnit, enemyUnit);
                            }
                        }

                        // 적 유닛에서의 선택 유닛의 음영지역 시뮬레이션 처리 (시뮬 중복 지양 위해 따로 처리)
                        found = BattleObjectSelector.Inst.CheckRange_And_SimulationUI(conUnit, unitTarget);
                    }

                    // Slots 0 and 1 chosen in the control UI replace the skill info of the stored
                    // slot; any other choice keeps it.
                    if (selectedSkillSlotIndex == 0 || selectedSkillSlotIndex == 1)
                    {
                        skillInfo = conUnit._unitVars.GetSkillInfo(selectedSkillSlotIndex);
                    }

                    aBufRadius = null;

                    bool isRadiusNoRange = false;
                    if (skillInfo != null)
                    {
                        isRadiusNoRange = skillInfo.IsRadiusSkill_NoRange();
                    }

                    // A radius skill with no range draws the simple radius from the selected
                    // slot's attack pattern, centred on the unit itself rather than on the target
                    // tile.
                    if (selectedSkillSlotIndex != -1 && isRadiusNoRange)
                    {
                        aBufRadius = conUnit._unitVars._skillRadiusInfoList[selectedSkillSlotIndex].attack;
                        
                        Vector3 diffVector = conUnit.cachedTransform.position - conUnit.cachedTransform.position;
                        Vector3 dir = diffVector.normalized;

                        // 강제회전 fix
                        GameManager.Instance._skillRadiusSimple.SetActive(true, dir, aBufRadius);
                        GameManager.Instance._skillRadiusSimple.SetPosition(conUnit.cachedTransform.position);
                    }
                }
            }
        }, shorcutAttackTarget, false, UnitActionArgs_Move.MoveType.Move_ShortcutTarget);

        // The move is issued with false and Move_ShortcutTarget, where MoveAndAttack passes true
        // and Move_Attack.
        conUnit._actionSelector.DoAction(UnitActionType.MOVE, moveActionArg );
	}
}
