/*
 * Runs an AI unit's decision for one turn as a chain of coroutines. Think_Step1 first tries to
 * walk to a map item. Otherwise Think_Step2 picks a skill or default attack through
 * DecideSkillOrDefaultAttack and CheckActiveSkillAvailable, then either acts on a found target or
 * moves toward a pre-checked target. When nothing is in reach, Think_Step4 moves the unit
 * according to its AI type or sends it idle. Each branch that issues a move, an action or an idle
 * change sets _thinkState_processed_properly, and Think_Step1 ends the turn when no branch did.
 * Coroutines pass their results through fields such as _activeSkillAvailable and the search
 * object's targetSearched, so each value is read right after the coroutine that wrote it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AIUnitState_Think : UnitState
{
    /// <summary>
    /// Reset to false at the start of Think_Step1 and set by whichever later step issues a move, an
    /// action or an idle change; Think_Step1 reads it last to decide whether to end the turn.
    /// </summary>
    bool _thinkState_processed_properly = false;

    // 스킬 관련.
    private bool _isSkill = false;            
    /// <summary>
    /// Output of CheckActiveSkillAvailable, since a coroutine cannot return a value; it is cleared
    /// at the start of each check and read right after the check completes.
    /// </summary>
    private bool _activeSkillAvailable = false;
    /// <summary>
    /// -1 means default attack; written by DecideSkillOrDefaultAttack and read by Think_Step2.
    /// </summary>
    private int _skillSlotIndex = -1;

    // 1. 10턴에 1번 정도는 가만히 있는다. 약 10%의 확률.
    private int _noActionCount_keeper = 0;

    public override void OnEnter(UnitStateArgs args = null)
    {
        base.OnEnter(args);

        List<Unit> enemyList = GameManager.Instance.GetEnemyUnits(_unit, true);

        // 우군도 포함.
        scBattle scn = GameManager.Instance._battleScene;
        // Own-side units in guild battles skip the enemy check. In every other case a null or
        // empty list of living enemies returns here, so no think coroutine starts for this entry.
        if (scn._battleSceneInfo._battleMode == BattleMode.GUILD_BATTLE && !_unit.GetIsEnemy())
        {


        }
        else
        {
            if (enemyList == null || enemyList.Count == 0)
            {
                return;
            }
        }
        

        // Thinking runs as a coroutine on this state's component, so it spreads over frames and
        // OnEnter returns at once.
        StartCoroutine(Think_Step1(args));
	}

    /// <summary>
    /// Picks a skill slot or the default attack into _isSkill and _skillSlotIndex. Slots 0 to 3 are
    /// tried in order, and each available one passes with a chance of 1 in _AI_SkillRate, because
    /// integer Random.Range excludes its upper bound. With a rate of 4, slot 0 wins a quarter of
    /// the time when it is available, and a later slot is reached only if every earlier one was
    /// unavailable or lost its roll. A rate of 1 always takes the first available slot.
    /// </summary>
    IEnumerator DecideSkillOrDefaultAttack()
    {
        // Reset first so that an empty pass or failed rolls leave the default attack chosen.
        _isSkill = false;
        _skillSlotIndex = -1;

        // 스킬을 쓰게 강제한다.
        if (BattleDebugSetting.Instance.forceSkill)
        {
            // The debug switch takes slot 0 without checking availability or readiness.
            _isSkill = true;
            _skillSlotIndex = BattleCommonDefine.SKILL_SLOT_0;
        }
        else
        {
            // 사용자액티브 연산.
            int[] skillIndexListToDecide = new int[]
            {
                BattleCommonDefine.SKILL_SLOT_0,
                BattleCommonDefine.SKILL_SLOT_1,
                BattleCommonDefine.SKILL_SLOT_2,
                BattleCommonDefine.SKILL_SLOT_3
            };

            foreach (int skillIndexToDecide in skillIndexListToDecide)
            {
                // 사용 가능 여부 판단.
                yield return StartCoroutine(CheckActiveSkillAvailable(skillIndexToDecide));

                // 사용이 가능한 스킬인 경우.
                if (!_activeSkillAvailable)
                    continue;

                // 스킬 사용 확률랜덤.
                int randomInt = Random.Range(0, BattleDebugSetting.Instance._AI_SkillRate);

                if (randomInt == 0)
                {
                    _isSkill = true;
                    _skillSlotIndex = skillIndexToDecide;

                    break;
                }
            }
        }

        // 선택된 스킬 정보가 없으면 일반 공격.
        SkillInfo selectedSkillInfo = _unit._unitVars.GetSkillInfo(_skillSlotIndex);
        // A chosen slot with no skill info, including the forced one, falls back to the default
        // attack.
        if (selectedSkillInfo == null)
        {
            _isSkill = false;
            _skillSlotIndex = -1;
        }

        yield return null;


	}

    /// <summary>
    /// Decides whether one slot's skill can be used now and leaves the answer in
    /// _activeSkillAvailable. A dropped buff object needs a free drop tile, and a radius skill
    /// needs a radius target. Other skills need a search hit unless they are collision hits, and
    /// ally-targeting ones also need a living ally. In every branch the scheduler must also report
    /// the slot as READY.
    /// </summary>
    IEnumerator CheckActiveSkillAvailable(int skillSlotIndex)
    {
        _activeSkillAvailable = false;

        // 사용 가능 여부. 
        bool available = true;

        // 사용 불가 판단.
        SkillInfo skillInfo = _unit._unitVars.GetSkillInfo(skillSlotIndex);
        if (skillInfo == null)
        {
            available = false;
        }
        // 설치형일 경우 설치할 수 있는 타일이 있는지 판단.
        else if (skillInfo.IsDrop_BuffObject())
        {
            Tile tempTile = null;
            // Only the yes/no answer is used here; the found tile is discarded, and Think_Step2
            // searches again to keep it.
            available = _unit._controller._unitSearch.SearchDropAvaliableTile(skillSlotIndex, out tempTile);
        }
        else if (skillInfo.IsRadiusSkill())
        {
            yield return StartCoroutine(_unit._controller._unitSearch.SearchRadiusSkillAvaliableTile(skillInfo, skillSlotIndex));
            // targetSearched is shared state on the search object, so it must be read right after
            // the coroutine that set it.
            available = _unit._controller._unitSearch.targetSearched;
        }
        // 기본형 스킬.
        else if (skillInfo != null)
        {
            // 아군 대상 버프형에서는 살아있는 아군이 없다면 사용 불가.
            if (skillInfo.TargetFaction == SkillTargetType.ALL_ALLIES
                || skillInfo.TargetFaction == SkillTargetType.ALLY
                || skillInfo.TargetFaction == SkillTargetType.ALLY_IN_RADIUS
                )
            {
                List<Unit> aliveAllyList = GameManager.Instance.GetAllyUnits(_unit, true, true);
                // This only clears the flag; the target search below still runs.
                if (aliveAllyList.Count == 0)
                {
                    available = false;
                }
            }


            // 타겟
            BattleObject tempUnit = null;
            Tile tempTile = null;
            bool skillSearched = false;

            // Uses the same argument shape that Think_Step2 passes for a chosen skill.
            yield return StartCoroutine(_unit._controller._unitSearch.Search(new UnitSearch_Args(true, skillInfo, skillSlotIndex)));

            skillSearched = _unit._controller._unitSearch.targetSearched;

            _unit._controller._unitSearch.GetSearchedTarget(out tempUnit, out tempTile);


            // 충돌타격은 타겟이 찾아지지 않아도 된다.
            // 타겟이 찾아지지 않으면 사용 불가 판단.
            if (skillInfo.TargetFaction != SkillTargetType.ENEMY_COLLISION_HIT && !skillSearched)
            {
                available = false;
            }
        }

        SkillStateId skillState = _unit._skillScheduler.GetSkillState(skillSlotIndex);
        // A slot whose search succeeded but whose scheduler state is anything other than READY
        // still reports unavailable.
        _activeSkillAvailable = available && skillState == SkillStateId.READY;
    }

    /// <summary>
    /// Entry of the think chain. A map item takes priority over combat unless the unit has already
    /// moved this turn. Otherwise, or when the move to the item fails, Think_Step2 decides the
    /// action.
    /// </summary>
    IEnumerator Think_Step1(UnitStateArgs args)
    {
        bool assertConditionValue = true;

        // Cleared on every think so that a value from an earlier turn cannot hide an unhandled
        // one.
        _thinkState_processed_properly = false;

        AIUnitController aiController = _unit._controller as AIUnitController;
        


        // 아이템 먹으러 이동.
        MapItem searchedMapItem = null;
        bool itemSearched = aiController._unitSearch.SearchItem(out searchedMapItem);
        // Once the unit has moved this turn, item pursuit is skipped even if an item was found.
        if(_stageMgr._moveFinished)
        {
            itemSearched = false;
        }
        // Waits one frame before acting on the search.
        yield return null;

        if (itemSearched)
        {
            bool moved = aiController.MoveTo(searchedMapItem._gridPosition);

            if (moved)
            {
                _thinkState_processed_properly = true;
                NSDebug.Log(string.Format("_thinkState_processed_properly: {0}", _thinkState_processed_properly), LogCat.AI_THINK_TEST);
            }
            else
            {
                yield return StartCoroutine(Think_Step2(args));
            }
        }
        else
        {
            yield return StartCoroutine(Think_Step2(args));
        }

        // The return value of NSDebug.Assert drives the fallback. When no branch handled the turn,
        // as when Think_Step3 finds no move destination, the turn is ended through EndTurn(false)
        // instead of leaving the unit in this state.
        bool assert = NSDebug.Assert(_thinkState_processed_properly == assertConditionValue, "_thinkState_processed_properly is not true");

        // 못 움직이는 상황인 경우 대기로 ㄱㄱ
        if (!assert)
        {
            TurnManager.Instance.EndTurn(false);
        }
	}

    /// <summary>
    /// Chooses between a skill and the default attack, then looks for a target that fits the
    /// choice. With a target it shows the range and performs the action. Without one, and only if
    /// the unit has not moved yet, it moves toward the first non-empty pre-checked list in this
    /// order: slot 0 skill, slot 1 skill, default attack, destructible objects. Otherwise
    /// Think_Step4 takes over.
    /// </summary>
    IEnumerator Think_Step2(UnitStateArgs args)
    {
        AIUnitController aiController = _unit._controller as AIUnitController;
        Tile targetTile = null;
        BattleObject targetBO = null;

		///////////////////////////
		// 이동하기 전에 한다.
        _isSkill = false;
        _skillSlotIndex = -1;

        // 스킬중에 고를 타입이 있는지?
        Tile droppedTile = null;
        Tile selectedTileForDropBuffObject = null;

        yield return StartCoroutine(DecideSkillOrDefaultAttack());
        
		yield return null;
		///////////////////////////
		SkillInfo skillInfo = _unit._unitVars.GetSkillInfo(_skillSlotIndex);
		
		bool actionDecided = false;

        // 충돌은 타겟 체크가 아예 없다. 
        if (_isSkill && skillInfo.TargetFaction == SkillTargetType.ENEMY_COLLISION_HIT)
        {
            // Takes the first living enemy only as a nominal target, since collision skills skip
            // target checks. With no living enemy the action is not decided.
            List<Unit> aliveEnemyList = GameManager.Instance.GetEnemyUnits(_unit, true);
            actionDecided = aliveEnemyList != null && aliveEnemyList.Count > 0;
            if (actionDecided)
                targetBO = aliveEnemyList[0];
        }
        else if (_isSkill && skillInfo.IsDrop_BuffObject())
        {
            // Same search as in CheckActiveSkillAvailable, but this time the tile is kept and
            // becomes the action's _destTile.
            actionDecided = _unit._controller._unitSearch.SearchDropAvaliableTile(_skillSlotIndex, out selectedTileForDropBuffObject);
            NSDebug.Assert(actionDecided && selectedTileForDropBuffObject != null, string.Empty);
        }
        else if (_isSkill && skillInfo.IsRadiusSkill())
        {
            yield return StartCoroutine(_unit._controller._unitSearch.SearchRadiusSkillAvaliableTile(skillInfo, _skillSlotIndex));
            actionDecided = _unit._controller._unitSearch.targetSearched;
            _unit._controller._unitSearch.GetSearchedTarget(out targetBO, out targetTile);
            // The tile where the radius skill lands; it is passed on to the action arguments
            // below.
            droppedTile = _unit._controller._unitSearch._searchedDroppedTile;

            // 스킬을 돌리기 전, 타겟을 바라본다.
            if (droppedTile != null)
            {
                Vector3 pPos = _unit.cachedTransform.position;
                Vector3 tPos = droppedTile.cachedTransform.position;

                // Positions are flattened onto the XZ plane so the unit only turns around the
                // vertical axis. Example: a unit at (0, 0, 0) and a tile at (3, 2, 3) give the
                // direction (3, 3) and the look vector (3, 0, 3), which faces 45 degrees between
                // +X and +Z.
                Vector2 pPos2 = new Vector2(pPos.x, pPos.z);
                Vector2 tPos2 = new Vector2(tPos.x, tPos.z); ;
                Vector2 dir = tPos2 - pPos2;

                _unit.cachedTransform.rotation = Quaternion.LookRotation(new Vector3(dir.x, 0.0f, dir.y));
            }


		}
		// 일반적인 스킬.
		else
        {
            yield return StartCoroutine(aiController._unitSearch.Search(new UnitSearch_Args(_isSkill, skillInfo, _skillSlotIndex)));
            actionDecided = aiController._unitSearch.targetSearched;
            aiController._unitSearch.GetSearchedTarget(out targetBO, out targetTile);
        }
        
        
        yield return null;

        // 타겟이 정해지고 나면 범위를 보여주고 행동.
        if (actionDecided)
        {
            //////////////////////////////////////////
            bool showUnitRange = true;
            // Range display is skipped for skills that target all allies, all enemies or by
            // collision; every other case waits for ShowUnitRange before acting.
            if (_isSkill)
            {
                if (skillInfo.TargetFaction == SkillTargetType.ALL_ALLIES
                    || skillInfo.TargetFaction == SkillTargetType.ALL_ENEMIES
                    || skillInfo.TargetFaction == SkillTargetType.ENEMY_COLLISION_HIT
                    )
                {
                    showUnitRange = false;
                }
            }
            if (showUnitRange)
            {
                yield return StartCoroutine(aiController.ShowUnitRange(true, _isSkill, skillInfo, _skillSlotIndex));
            }
            
            //////////////////////////////////////////
            // 스킬 또는 일반 공격.

            // 액션을 선택하면 행동이 끝나고 다시 돌아온다.
            UnitActionArgs_Default actionArg = new UnitActionArgs_Default(droppedTile, targetBO, _isSkill, _skillSlotIndex, skillInfo, false);
            // Stays null unless the drop branch found a tile.
            actionArg._destTile = selectedTileForDropBuffObject;
			// The action selector's result tells Think_Step1 whether the turn was handled.
			_thinkState_processed_properly = _unit._actionSelector.DoDefaultAction(actionArg);
            NSDebug.Log(string.Format("_thinkState_processed_properly: {0}", _thinkState_processed_properly), LogCat.AI_THINK_TEST);
        }
		//////////////////////////////////////////
		// 이동 후 타겟을 공격.
        // 기본 스킬
        else if (!_unit._stageMgr._moveFinished && GameManager.Instance._targetPreCheckerSkill1._shortcutTargetList.Count > 0)
        {
            NSDebug.Assert(GameManager.Instance._targetPreCheckerSkill1._shortcutTargetList.Count > 0, "GameManager.Instance._targetPreCheckerSkill1._shortcutTargetList.Count > 0");

            // _targetPreCheckerSkill1 pairs with SKILL_SLOT_0 and _targetPreCheckerSkill2 with
            // SKILL_SLOT_1, matching the mapping in Think_Step3_MoveTo_MoveTarget.
            yield return StartCoroutine(Think_Step3_MoveTo_MoveTarget(args, BattleCommonDefine.SKILL_SLOT_0));
        }
        // 액티브 스킬 0
        else if (!_unit._stageMgr._moveFinished && GameManager.Instance._targetPreCheckerSkill2._shortcutTargetList.Count > 0)
        {
            NSDebug.Assert(GameManager.Instance._targetPreCheckerSkill2._shortcutTargetList.Count > 0, "GameManager.Instance._targetPreCheckerSkill2._shortcutTargetList.Count > 0");

            yield return StartCoroutine(Think_Step3_MoveTo_MoveTarget(args, BattleCommonDefine.SKILL_SLOT_1));
        }
        // 일반 공격
        else if (!_unit._stageMgr._moveFinished && GameManager.Instance._targetPreChecker._shortcutTargetList.Count > 0)
        {
            NSDebug.Assert(GameManager.Instance._targetPreChecker._shortcutTargetList.Count > 0, "GameManager.Instance._targetPreChecker._shortcutTargetList.Count > 0");
            // -1 selects the default-attack pre-checker and tile effect.
            yield return StartCoroutine(Think_Step3_MoveTo_MoveTarget(args, -1));
        }
        // 파괴 대상 오브젝트.
        else if (!_unit._stageMgr._moveFinished && GameManager.Instance._targetPreCheckerDestObjs._shortcutTargetList_DestObj.Count > 0)
        {
            yield return StartCoroutine(Think_Step3_MoveTo_MoveTarget_DestObj(args));
        }
        else
        {
            if (targetTile == null)
            {
                Debug.Log(string.Empty);
            }

            // Reached when the unit has already moved or when every pre-checked list is empty;
            // targetTile and targetBO come from the unsuccessful search above.
            yield return StartCoroutine(Think_Step4(targetTile, targetBO, _isSkill));
        }
    }

    /// <summary>
    /// Moves toward a target found by the pre-checker for the given slot. -1 uses the
    /// default-attack checker and tile effect, SKILL_SLOT_0 uses the Skill1 pair and SKILL_SLOT_1
    /// the Skill2 pair; any other slot leaves both null. The move goes to the effect's
    /// _shorcutAttackMoveDest. With no destination nothing moves, the flag stays false and
    /// Think_Step1 ends the turn.
    /// </summary>
    IEnumerator Think_Step3_MoveTo_MoveTarget(UnitStateArgs args, int skillSlotIndex)
    {
        AIUnitController aiController = _unit._controller as AIUnitController;

        TargetPreChecker targetPreChecker = null;
        if (skillSlotIndex == -1)
        {
            targetPreChecker = GameManager.Instance._targetPreChecker;
        }
        else if (skillSlotIndex == BattleCommonDefine.SKILL_SLOT_0)
        {
            targetPreChecker = GameManager.Instance._targetPreCheckerSkill1;
        }
        else if (skillSlotIndex == BattleCommonDefine.SKILL_SLOT_1)
        {
            targetPreChecker = GameManager.Instance._targetPreCheckerSkill2;
        }



        // 타겟을 찾는다.
        NSDebug.Assert(targetPreChecker != null, "targetPreChecker != null");
        BattleObject targetBO = null;
        Tile targetTile = null;
        // Fills targetBO and targetTile by ref; a false result is only asserted, and the code
        // below carries on.
        if (aiController._unitSearch.SearchMoveAndDefaultAttackTarget(targetPreChecker, ref targetBO, ref targetTile))
        {
        }
        else
        {
            NSDebug.Assert(false, "SearchMoveAndDefaultAttackTarget() return false");
        }

        UnitTargetEffect shortcutTargetEff = null;
        if (skillSlotIndex == -1)
        {
            shortcutTargetEff = targetTile._shortcutTargetEff;
        }
        else if (skillSlotIndex == BattleCommonDefine.SKILL_SLOT_0)
        {
            shortcutTargetEff = targetTile._shortcutTargetEff_Skill1;
        }
        else if (skillSlotIndex == BattleCommonDefine.SKILL_SLOT_1)
        {
            shortcutTargetEff = targetTile._shortcutTargetEff_Skill2;
        }
        NSDebug.Assert(shortcutTargetEff != null, "shortcutTargetEff != null");

        // 이동이 안되는 경우도 있다.
        // just return it if _shorcutAttackMoveDest is null.
        if (targetTile != null && shortcutTargetEff != null && shortcutTargetEff._shorcutAttackMoveDest != null)
        {
            // MoveTo's result becomes the handled flag.
            _thinkState_processed_properly = aiController.MoveTo(shortcutTargetEff._shorcutAttackMoveDest.gridPosition);
            NSDebug.Log(string.Format("_thinkState_processed_properly: {0}", _thinkState_processed_properly), LogCat.AI_THINK_TEST);
        }


        yield return null;
    }

    /// <summary>
    /// Moves toward the first destructible object in the pre-checked list, using the default-attack
    /// shortcut effect on its tile. As in Think_Step3_MoveTo_MoveTarget, a missing effect or
    /// destination leaves the turn unhandled.
    /// </summary>
    IEnumerator Think_Step3_MoveTo_MoveTarget_DestObj(UnitStateArgs args)
    {
        List<MapObject> destObjList = GameManager.Instance._targetPreCheckerDestObjs._shortcutTargetList_DestObj;

        NSDebug.Assert(destObjList.Count > 0, string.Empty);


        AIUnitController aiController = _unit._controller as AIUnitController;

        // Only the first entry of the list is considered.
        BattleObject targetBO = destObjList[0];
        Tile targetTile = targetBO.GetCurrentTile();



        NSDebug.Assert(targetTile._shortcutTargetEff != null, string.Empty);
        if (targetTile._shortcutTargetEff != null && targetTile._shortcutTargetEff._shorcutAttackMoveDest != null)
        {
            _thinkState_processed_properly = aiController.MoveTo(targetTile._shortcutTargetEff._shorcutAttackMoveDest.gridPosition);
            NSDebug.Log(string.Format("_thinkState_processed_properly: {0}", _thinkState_processed_properly), LogCat.AI_THINK_TEST);
        }


        yield return null;
    }
    /// <summary>
    /// Fallback when no action was taken. A unit that has already moved goes idle. Otherwise the
    /// range is hidden and a goal is picked by AI type: a HELPER heads for the first ally from
    /// GetAllyUnitsInDistanceOrder, and a KEEPER may stay put. All other units, a HELPER with no
    /// allies and a KEEPER whose wait has run out head for the farthest attack-range tile from the
    /// target, or else the nearest reachable tile to targetTile.
    /// </summary>
    IEnumerator Think_Step4(Tile targetTile, BattleObject targetBO, bool isSkill)
    {
        AIUnitController aiController = _unit._controller as AIUnitController;

		// 못움직이니까 IDLE로 감.
		if (_stageMgr._moveFinished)
        {
            // Moved already and nothing in reach: the turn ends.
            _stageMgr.ChangeState(UnitStateId.IDLE, new AIUnitStateArgs_Idle(false, true));

            // The idle change counts as handled, so Think_Step1 does not also call EndTurn.
            _thinkState_processed_properly = true;
            NSDebug.Log(string.Format("_thinkState_processed_properly: {0}", _thinkState_processed_properly), LogCat.AI_THINK_TEST);
        }
        // 타겟까지 이동하는 상황.
        else
        {
            yield return StartCoroutine(aiController.ShowUnitRange(false));

            NSDebug.Assert(targetBO != null, "targetBO != null");

            bool step4Processed = false;
            if(_unit._unitVars.GetHeroInfo().AI_Type == Hero_AI_Type.HELPER)
            {
                List<SearchInfo> searchedList = null;
                aiController._unitSearch.GetAllyUnitsInDistanceOrder(ref searchedList, _unit);

                if(searchedList != null && searchedList.Count > 0)
                {
                    Tile nearestAllyTile = searchedList[0]._target.GetCurrentTile();
                    // The goal is searched from the ally's tile, the unit's grid position and its
                    // movement value.
                    Tile goalTile = GameManager.Instance._tileFinder.FindNearestTileFromTarget(nearestAllyTile, _unit, _unit.gridPosition, _unit._unitVars.movement);

                    Think_Step4_End(goalTile, aiController);
                    step4Processed = true;
                }

            }
            else if(_unit._unitVars.GetHeroInfo().AI_Type == Hero_AI_Type.KEEPER)
            {
                // 자주 움직이지 않는다.
                if(_noActionCount_keeper < BattleParam.Inst._AI_Setting._keeperNoActionCountMax)
                {
                    // The counter lives on this state object and is not reset in OnEnter, so it
                    // carries over between turns. With _keeperNoActionCountMax at 3, three thinks
                    // in a row stay idle as the count goes 1, 2, 3. The fourth finds 3 not below
                    // 3, resets the count to 0 and falls through to the normal move, so the cycle
                    // repeats every four thinks; a max of 0 never idles.
                    _noActionCount_keeper++;
                    // A null goal makes Think_Step4_End go idle, so no controller is needed.
                    Think_Step4_End(null, null);

                    step4Processed = true;
                }
                else
                {
                    _noActionCount_keeper = 0;
                }
            }


            if (!step4Processed)
            {
                // 타겟팅 되어 있지만 도달할 수 없는 경우가 있다.
                Tile goalTile = GameManager.Instance._tileFinder.FindFarthestTileInAttackRange_FromTarget(targetBO, _unit);


                // 고를 수 없는 경우에는 그냥 근처의 타일.
                if (goalTile == null)
                {
                    if (targetTile != null)
                    {
                        // This fallback uses the tile that the earlier search reported; when that
                        // tile is also null the goal stays null and the unit goes idle.
                        goalTile = GameManager.Instance._tileFinder.FindNearestTileFromTarget(targetTile, _unit, _unit.gridPosition, _unit._unitVars.movement);
                    }

                    Think_Step4_End(goalTile, aiController);
                }
                else
                {
                    Think_Step4_End(goalTile, aiController);
                }
            }
        }
    }

    /// <summary>
    /// Finishes Think_Step4. A goal tile means a move whose result becomes the handled flag; a null
    /// goal switches to IDLE with default arguments and counts as handled.
    /// </summary>
    void Think_Step4_End(Tile goalTile, AIUnitController aiController)
    {
        if (goalTile != null)
        {
            _thinkState_processed_properly = aiController.MoveTo(goalTile.gridPosition);
            NSDebug.Log(string.Format("_thinkState_processed_properly: {0}", _thinkState_processed_properly), LogCat.AI_THINK_TEST);
        }
        else
        {
            _stageMgr.ChangeState(UnitStateId.IDLE, new AIUnitStateArgs_Idle());
            _thinkState_processed_properly = true;
            NSDebug.Log(string.Format("_thinkState_processed_properly: {0}", _thinkState_processed_properly), LogCat.AI_THINK_TEST);
        }
    }

    public override void OnExit()
    {
        // Clears the children of the shared move-position set before the base class disables this
        // state.
        GameManager.Instance._movePosSet.DestroyChildren();


        base.OnExit();
    }
}
