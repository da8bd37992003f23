/*
 * Plays the outcome of a unit reaching a buff tower or a map item, then returns the unit to IDLE.
 * OnEnter starts WaitForEnd, which reads the UnitStateArgs_ItemAcquisition stored by base.OnEnter.
 * A non-null tower takes priority over any item, and the item path branches on the runtime type:
 * BuffObject, BuffItem or GoldItem. The _isMainTarget flag limits the skill popup, encounter
 * camera and selection ring to the main unit. UnitState_Move.MoveEndCb builds these args when a
 * move ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UnitState_ItemAcquisition : UnitState
{
    public UnitState_ItemAcquisition() { }
    public override void OnEnter(UnitStateArgs args = null)
    {
        base.OnEnter(args);
        this.StartCoroutine(WaitForEnd());
    }

    IEnumerator WaitForEnd()
    {
        var stateArg = _args as UnitStateArgs_ItemAcquisition;

        if(stateArg._appliedBuffTower != null)
        {
            SkillInfo buffSkillInfo = DbManager.Instance._data_skill.GetData(stateArg._appliedBuffTower._moInfo.buffSkillId);
            // The camera and selection ring focus on the tower's first child map object, so the
            // tower needs at least one child.
            MapObject childMapObj = stateArg._appliedBuffTower.GetChildMapObjList()[0];

            if(stateArg._isMainTarget)
            {
                BattleShowUI.Instance.ShowUI(0, true, new BattleShowUI_Skill_Args(_unit, _unit._unitVars, buffSkillInfo));
                GameManager.Instance._battleCamCtrl.StartEncounterCamera("dungeon_object", childMapObj, _unit);
                GameManager.Instance.SetUnitSelectionRing(true, childMapObj);
            }

            // The tower path takes 4 s in total: 2 s of presentation before the buff is applied
            // and 2 s after it, before the UI and camera are restored.
            yield return new WaitForSeconds(2f);

            MapObjectManager.Instance.ApplyBuffOfBuffTower(null, _unit, stateArg._appliedBuffTower._moInfo.buffSkillId, stateArg._isMainTarget);

            yield return new WaitForSeconds(2f);

            if(stateArg._isMainTarget)
            {
                BattleShowUI.Instance.ShowUI(0, false, null);
                GameManager.Instance._battleCamCtrl.StopEncounterCamera();
                // The ring goes back to whichever unit TurnManager reports as controlled, which
                // need not be this unit.
                GameManager.Instance.SetUnitSelectionRing(true, TurnManager.Instance.GetControlledUnit());
            }
        }
        else
        {
            if(stateArg._acquiredItem != null)
            {
                if(stateArg._acquiredItem is BuffObject)
                {
                    BuffObject buffObject = stateArg._acquiredItem as BuffObject;
                    BuffObjectInfo buffObjInfo = buffObject._buffObjectInfo;

                    MapItemManager.Inst.ApplyBuffObject(buffObject._owner, _unit, stateArg._acquiredItem);

                    SkillInfo buffSkillInfo = DbManager.Instance._data_skill.GetData(buffObjInfo.buffSkillId);

                    if(stateArg._isMainTarget)
                    {
                        BattleShowUI.Instance.ShowUI(0, true, new BattleShowUI_Skill_Args(_unit, _unit._unitVars, buffSkillInfo));
                    }

                    // The buff object path lasts 2.5 s: 1 s of popup, then 1.5 s more.
                    yield return new WaitForSeconds(1f);

                    if(stateArg._isMainTarget)
                    {
                        BattleShowUI.Instance.ShowUI(0, false, null);
                    }

                    yield return new WaitForSeconds(1.5f);
                }
                else if(stateArg._acquiredItem is BuffItem)
                {
                    NSDebug.Assert(stateArg._acquiredItem is BuffItem, "stateArg._acquiredItem is BuffItem");

                    BuffItem buffItem = stateArg._acquiredItem as BuffItem;
                    BuffItemInfo buffItemInfo = buffItem._buffItemInfo;

                    MapItemManager.Inst.AcquireBuffItem(_unit, stateArg._acquiredItem);

                    SkillInfo buffSkillInfo = DbManager.Instance._data_skill.GetData(buffItemInfo.buffSkillId);

                    // Unlike the buff object path, this popup is shown whether or not the unit is
                    // the main target.
                    BattleShowUI.Instance.ShowUI(0, true, new BattleShowUI_Skill_Args(_unit, _unit._unitVars, buffSkillInfo));

                    yield return new WaitForSeconds(1f);

                    BattleShowUI.Instance.ShowUI(0, false, null);

                    yield return new WaitForSeconds(0.5f);
                }
                else if(stateArg._acquiredItem is GoldItem)
                {
                    scBattle battleScene = GameManager.Instance._battleScene;

                    // Gold pickups are expected only in the Babel single-play mode, and the cast
                    // below relies on it.
                    NSDebug.Assert(battleScene._battleSceneInfo._battleMode == BattleMode.SINGLE_PLAY_BABEL, string.Empty);

                    var babelInit = battleScene.battleInit as scBattle_InitFromSinglePlay_Babel;

                    int goldMin = babelInit.babelInfo.Gold_MinMax[0];
                    int goldMax = babelInit.babelInfo.Gold_MinMax[1];

                    // Unity's integer Random.Range excludes the maximum, so a Gold_MinMax of {10,
                    // 20} yields 10 to 19.
                    int acqGold = UnityEngine.Random.Range(goldMin, goldMax);

                    // This assignment replaces any value stored earlier in the battle instead of
                    // adding to it.
                    battleScene._battleSceneInfo._info_BabelAttack._acquiredGold = acqGold;

                    string acqGoldText = string.Format("+ {0} 골드", acqGold);

                    // The text and coin effects run as their own coroutines, so they overlap the
                    // 1.5 s wait below instead of extending it.
                    StartCoroutine(BattleUI.Instance.GetUnitInfoUI(_unit).Play_Text_Effect(acqGoldText));

                    StartCoroutine(stateArg._acquiredItem.PlayEffect("domi_coin"));

                    MapItemManager.Inst.AcquireItem(_unit, stateArg._acquiredItem);

                    yield return new WaitForSeconds(1.5f);
                }
            }
        }

        //이거 주석처리하면 맵갱신이 안됨
        _stageMgr.ChangeState(UnitStateId.IDLE);
    }

    public override void OnExit()
    {
        base.OnExit();
    }
}

// 스테이트 진입 인자
public class UnitStateArgs_ItemAcquisition : UnitStateArgs
{
    public MapItem _acquiredItem;
    /// <summary>
    /// Defaults to true. False suppresses the popup, camera and ring in the tower and buff object
    /// branches.
    /// </summary>
    public bool _isMainTarget;
    /// <summary>
    /// When this is set, the tower branch runs and _acquiredItem is ignored.
    /// </summary>
    public BuffTowerObject _appliedBuffTower;

    public UnitStateArgs_ItemAcquisition(MapItem mapItem, bool isMainTarget = true, BuffTowerObject buffTowerObject = null)
    {
        _acquiredItem = mapItem;
        _isMainTarget = isMainTarget;
        _appliedBuffTower = buffTowerObject;
    }
}
