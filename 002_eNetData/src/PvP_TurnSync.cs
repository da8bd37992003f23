/*
 * Keeps the two players of a real-time PvP match in step at each turn change. TurnSync runs as a
 * coroutine. It sends a TURN_CHANGED message for the next turn number, then polls the shared
 * P2PNetworkCommunicator once per frame until the opponent's turn number arrives or the turn
 * manager stops its coroutines. One side sends a full snapshot: every hero of both teams as JSON
 * from GetHeroesSyncDataString, plus the avoid and critical random values. The other side sends
 * only the turn number, and on receipt overwrites its own heroes through ProcessSyncData. Init
 * must be called first so the turn counter and coroutine flag can be read.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;


[System.Serializable]
public class PvP_TurnSync
{
    /// <summary>
    /// Supplies the _entireTurn counter and the _continueCoroutine flag that ends the wait, and
    /// hosts the movement coroutines started while applying a snapshot.
    /// </summary>
    TurnManager _turnMgr;


    /// <summary>
    /// True only while TurnSync is blocked waiting for the opponent's turn message; cleared when
    /// that wait ends and again on every turn entry.
    /// </summary>
    [HideInInspector]
    public bool _nowDoingTurnSync = false;


    public PvP_TurnSync()
    { }

    /// <summary>
    /// Must run before TurnSync or GetHeroesSyncDataString, since both read _turnMgr.
    /// </summary>
    public void Init(TurnManager turnMgr)
    {
        _turnMgr = turnMgr;
    }

    /// <summary>
    /// Clears the communicator's pending message state so a reconnected match begins a fresh
    /// exchange.
    /// </summary>
    public void Reset_By_PvPReconnect()
    {
        P2PNetworkCommunicator.Inst.Reset();
    }

    public void OnTurnEnter()
    {
        _nowDoingTurnSync = false;
    }

    /// <summary>
    /// Chooses between the full snapshot and the short form that carries only the turn number. In
    /// normal play the side holding control sends the snapshot; after a reconnection the caller
    /// decides through sendSyncData. The true/false second argument tells the receiver which form
    /// arrived.
    /// </summary>
    public void SendTurnChanged(bool calledFromReconnection, bool sendSyncData, int turnToSend)
    {
        if ((!calledFromReconnection && GameManager.Instance.IsMyControlInP2P()) ||
            (calledFromReconnection && sendSyncData == true))
        {
            NSDebug.Log("===== SEND SYNC DATA ====", LogCat.P2P_NETWORK_TEST);

            // The shared random values travel with the snapshot so both clients roll the same
            // avoid and critical results on the coming turn.
            int avoidRandom = GameManager.Instance._avoidRandom;
            int criticalRandom = GameManager.Instance._criticalRandom;

            // Player 1 is serialized from _userUnits and player 2 from _enemyUnits, and the
            // receiver applies them to its own lists in the same order.
            string p1_heroesSyncDataString = GetHeroesSyncDataString(player1: true);
            string p2_heroesSyncDataString = GetHeroesSyncDataString(player1: false);

            P2PNetworkCommunicator.Inst.Send(P2PSendProtocol.TURN_CHANGED,
                                                  true,
                                                  turnToSend,
                                                  p1_heroesSyncDataString,
                                                  p2_heroesSyncDataString,
                                                  avoidRandom,
                                                  criticalRandom);
        }
        else
        {
            P2PNetworkCommunicator.Inst.Send(P2PSendProtocol.TURN_CHANGED, false, turnToSend);
        }
    }


    /// <summary>
    /// Announces entireTurn + 1: with _entireTurn at 4, both sides send turn 5 and expect 5 back.
    /// </summary>
    public IEnumerator TurnSync(bool calledFromReconnection, bool sendSyncData)
    {
        int nextTurn = _turnMgr._entireTurn + 1;
        SendTurnChanged(calledFromReconnection, sendSyncData, nextTurn);

        _nowDoingTurnSync = true;

        // _opponentTurnReceived stays -1 until the communicator stores the opponent's message, and
        // each pass yields one frame.
        while (P2PNetworkCommunicator.Inst._opponentTurnReceived == -1)
        {
            // 누군가 Exit했을 때 대기중이던 코루틴 종료시키기.
            if (_turnMgr._continueCoroutine == false)
            {
                break;
            }

            yield return null;
        }

        _nowDoingTurnSync = false;


        // If the wait ended because coroutines were stopped, nothing is applied and the
        // communicator is not reset.
        if (_turnMgr._continueCoroutine)
        {
            // A mismatched turn number skips the snapshot and only logs, but the reset below still
            // runs.
            if (nextTurn == P2PNetworkCommunicator.Inst._opponentTurnReceived)
            {
                // This is exactly the negation of the send condition in SendTurnChanged, so the
                // side that sent the short form is the side that applies the received snapshot.
                if ( (!calledFromReconnection && !GameManager.Instance.IsMyControlInP2P()) || 
                     (calledFromReconnection && !sendSyncData))
                {
                    NSDebug.Log("===== RECV SYNC DATA ====", LogCat.P2P_NETWORK_TEST);

                    string p1_heroesSyndData = P2PNetworkCommunicator.Inst._p1_heroesSyncData;
                    string p2_heroesSyncData = P2PNetworkCommunicator.Inst._p2_heroesSyncData;

                    NSDebug.Assert(! string.IsNullOrEmpty(p1_heroesSyndData), string.Empty);
                    NSDebug.Assert(!string.IsNullOrEmpty(p2_heroesSyncData), string.Empty);

                    P2P_HeroSyncData[] p1SyncDataList = NSJson.Deserialize<P2P_HeroSyncData[]>(p1_heroesSyndData);
                    P2P_HeroSyncData[] p2SyncDataList = NSJson.Deserialize<P2P_HeroSyncData[]>(p2_heroesSyncData);

                    // If either string fails to deserialize, hero state is left as it is, but the
                    // random values below are still copied.
                    if (p1SyncDataList != null && p2SyncDataList != null)
                    {
                        ProcessSyncData(p1SyncDataList, p2SyncDataList);
                    }

                    GameManager.Instance._avoidRandom = P2PNetworkCommunicator.Inst._avoidRandom;
                    GameManager.Instance._criticalRandom = P2PNetworkCommunicator.Inst._criticalRandom;
                }
            }
            else
            {
                NSDebug.Assert(false, "nextTurn != P2PNetworkCommunicator.Inst._opponentTurnReceived");
                NSDebug.DebugLog("nextTurn : " + nextTurn + ", _opponentTurnReceived : " + P2PNetworkCommunicator.Inst._opponentTurnReceived);
            }

            // Clears the communicator's received state before the next exchange.
            P2PNetworkCommunicator.Inst.Reset();
        }
    }

    /// <summary>
    /// Builds one entry per unit in list order, so index i on the receiver must be the same hero;
    /// the receiver asserts that the hero ids match.
    /// </summary>
    string GetHeroesSyncDataString(bool player1)
    {
        NSDebug.Assert(GameManager.Instance._isRealTimePvP, string.Empty);

        List<Unit> heroes = null;

        if (player1)
        {
            heroes = GameManager.Instance._userUnits;
        }
        else
        {
            heroes = GameManager.Instance._enemyUnits;
        }

        int entireTurn = _turnMgr._entireTurn;

        Unit conHero = null;
        HeroSlot conHeroSlot = null;
        List<P2P_HeroSyncData> heroSyncDataList = new List<P2P_HeroSyncData>();
        P2P_HeroSyncData conHeroSyncData = null;

        P2P_SkillEffSyncData conSkillEffSyncData = null;

        for (int i = 0; i < heroes.Count; i++)
        {
            conHero = heroes[i];
            conHeroSlot = conHero._heroSlot;
            conHeroSyncData = new P2P_HeroSyncData();
            conHeroSyncData.heroId = conHeroSlot.HeroID;
            conHeroSyncData.isDead = (conHero._stageMgr.state == UnitStateId.DEAD) ? true : false;
            conHeroSyncData.posX = (int)conHero.gridPosition.x;
            conHeroSyncData.posY = (int)conHero.gridPosition.y;
            conHeroSyncData.hp = conHero._unitVars.hp;

            conHeroSyncData.seList = new List<P2P_SkillEffSyncData>();

            // Only effects triggered on the current _entireTurn are sent; older effects are not
            // included.
            foreach (SkillEffect skillEff in conHero._skillEffectList)
            {
                if (skillEff._triggeredTurn == entireTurn)
                {
                    conSkillEffSyncData = new P2P_SkillEffSyncData();

                    if (skillEff.skillInfo != null)
                    {
                        conSkillEffSyncData.skillId = skillEff.skillInfo.id;
                    }

                    if (skillEff.args != null)
                    {
                        conSkillEffSyncData.skillSlotIndex = skillEff.args._skillSlotIndex;
                        conSkillEffSyncData.actionScript = skillEff.args._actionScript;
                    }

                    if (skillEff.args != null && skillEff.args._skillOwner != null)
                    {
                        conSkillEffSyncData.ownerIndexGlobal = skillEff.args._skillOwner._indexGlobal;
                    }

                    conSkillEffSyncData.dontShowBuffIcon = skillEff._dontShowBuffIconAndFx;

                    conSkillEffSyncData.triggeredTurn = skillEff._triggeredTurn;
                    conSkillEffSyncData.phasePassed = skillEff._phasePassed;

                    // The entry is kept only when skill info, args and owner are all present;
                    // otherwise the partly filled object is dropped.
                    if (skillEff.skillInfo != null && skillEff.args != null && skillEff.args._skillOwner != null)
                    {
                        conHeroSyncData.seList.Add(conSkillEffSyncData);
                    }
                }
            }

            // A missing skill component leaves the slot state at the constructor's -1.
            SkillComponent skillComp = conHero._skillScheduler.GetSkillComp(0);
            if (skillComp != null)
            {
                conHeroSyncData.skillSlot0_State = (int)skillComp._stateMgr.state;
            }

            skillComp = conHero._skillScheduler.GetSkillComp(1);
            if (skillComp != null)
            {
                conHeroSyncData.skillSlot1_State = (int)skillComp._stateMgr.state;
            }


            heroSyncDataList.Add(conHeroSyncData);
        }    

        return NSJson.Serialize(heroSyncDataList);
    }

    /// <summary>
    /// The count asserts only report mismatches; _ProcessHeroSyncData still syncs up to the shorter
    /// length.
    /// </summary>
    void ProcessSyncData(P2P_HeroSyncData[] d1, P2P_HeroSyncData[] d2)
    {
        GameManager gameMgr = GameManager.Instance;
        NSDebug.Assert(gameMgr._isRealTimePvP, string.Empty);
        
        List<Unit> user1_heroes = GameManager.Instance._userUnits;
        List<Unit> user2_heroes = GameManager.Instance._enemyUnits;

        NSDebug.Assert(d1.Length == user1_heroes.Count, string.Empty);
        NSDebug.Assert(d2.Length == user2_heroes.Count, string.Empty);

        _ProcessHeroSyncData(user1_heroes, d1);
        _ProcessHeroSyncData(user2_heroes, d2);
    }

    void _ProcessHeroSyncData(List<Unit> unitList, P2P_HeroSyncData[] heroSyncDataList)
    {
        GameManager gameMgr = GameManager.Instance;

        int entireTurn = TurnManager.Instance._entireTurn;

        Unit unit = null;
        P2P_HeroSyncData heroSyncData = null;
        int i = 0;
        Vector2 conGridPos = Vector2.zero;


        // With 5 units and 4 entries, only the first 4 units are updated and the fifth is left
        // untouched.
        int syncCount = Mathf.Min(heroSyncDataList.Length, unitList.Count);

        for (i = 0; i < syncCount; i++)
        {
            heroSyncData = heroSyncDataList[i];
            unit = unitList[i];

            if (heroSyncData == null)
            {
                continue;
            }

            NSDebug.Assert(heroSyncData.heroId == unit._heroSlot.HeroID, string.Empty);

            // Death is applied in one direction only: a unit that is dead locally but alive in the
            // snapshot is not revived.
            if (heroSyncData.isDead == true)
            {
                if (unit._stageMgr.state != UnitStateId.DEAD)
                {
                    // Only a unit that is not already dead goes through this path, so OnTargetDead
                    // and the turn UI update run once per death.
                    unit.ForceToStateToDead();
                    TurnManager.Instance.OnTargetDead(unit);

                    TurnUI turnUI = BattleUI.Instance.GetUI(BattleUI_ID.TURN_UI) as TurnUI;
                    turnUI.SetUnitDie(unit);
                }
            }

            conGridPos.x = heroSyncData.posX;
            conGridPos.y = heroSyncData.posY;

            // The unit moves only when the position differs and lies inside the map, and its grid
            // position is set before the move animation starts.
            if (conGridPos != unit.gridPosition && IsOnMap(gameMgr.map, heroSyncData.posX, heroSyncData.posY))
            {
                unit.gridPosition = conGridPos;

                Tile goalTile = gameMgr.map[(int)conGridPos.x][(int)conGridPos.y];

                _turnMgr.StartCoroutine(
                    unit._controller.MoveToTile(goalTile, unit.cachedTransform.forward, 0.1f));
            }

            // HP is overwritten unconditionally, including for dead units.
            unit._unitVars.hp = heroSyncData.hp;

            bool sameSkillEffExists = false;

            SkillComponent skillComp = null;
            BattleObject ownerBO = null;
            SkillInfo conSkillInfo = null;

            // A null effect list is treated as empty.
            foreach (P2P_SkillEffSyncData skillEffData in heroSyncData.seList ?? new List<P2P_SkillEffSyncData>())
            {
                if (skillEffData == null)
                {
                    continue;
                }

                // Effects already matched by id, trigger turn and phase count are skipped, so
                // repeating a sync does not stack them.
                sameSkillEffExists = unit.HasSkillEffect(skillEffData.skillId, skillEffData.triggeredTurn, skillEffData.phasePassed);

                if (sameSkillEffExists)
                {
                    // already exist... skip
                    continue;
                }

                // Only effects triggered on the receiver's current turn are re-triggered, through
                // the same slot's effect trigger with the recorded owner and action script. An
                // unknown owner index skips the effect.
                if (skillEffData.triggeredTurn == entireTurn)
                {
                    skillComp = unit._skillScheduler.GetSkillComp(skillEffData.skillSlotIndex);

                    NSDebug.Assert(skillComp != null, string.Empty);
                    if (skillComp != null)
                    {
                        ownerBO = GameManager.Instance.GetBO_ByGlobalIndex(skillEffData.ownerIndexGlobal);

                        if (ownerBO != null)
                        {
                            conSkillInfo = DbManager.Instance._data_skill.GetData(skillEffData.skillId);

                            NSDebug.Assert(conSkillInfo != null, string.Empty);
                            skillComp._effTrigger.TriggerEach(unit, ownerBO, conSkillInfo,
                                                              skillEffData.skillSlotIndex, skillEffData.actionScript,
                                                              dontShowBuffIcon: skillEffData.dontShowBuffIcon);
                        }
                    }
                }
            }


            // 강제로 상태 바꿔줌
            SkillComponent skillSlot0Comp = unit._skillScheduler.GetSkillComp(0);
            if (skillSlot0Comp != null)
            {
                SkillStateId skillState = (SkillStateId)heroSyncData.skillSlot0_State;

                // A slot still INVALID locally while the sender reports COOL_TIME is pushed to
                // ACTIVATED; any other pair, including the -1 default, changes nothing.
                if (skillSlot0Comp._stateMgr.state == SkillStateId.INVALID && skillState == SkillStateId.COOL_TIME)
                {
                    skillSlot0Comp._stateMgr.ChangeState(SkillStateId.ACTIVATED);
                }
            }

            // Applies the same rule to slot 1, reusing the variable.
            skillSlot0Comp = unit._skillScheduler.GetSkillComp(1);
            if (skillSlot0Comp != null)
            {
                SkillStateId skillState = (SkillStateId)heroSyncData.skillSlot1_State;

                if (skillSlot0Comp._stateMgr.state == SkillStateId.INVALID && skillState == SkillStateId.COOL_TIME)
                {
                    skillSlot0Comp._stateMgr.ChangeState(SkillStateId.ACTIVATED);
                }
            }
        }
    }

    /// <summary>
    /// The map is indexed [x][y]. With 8 columns, x = 8 or x = -1 returns false, and a null map or
    /// a null column also returns false.
    /// </summary>
    bool IsOnMap(List<List<Tile>> map, int x, int y)
    {
        return map != null && x >= 0 && x < map.Count && map[x] != null && y >= 0 && y < map[x].Count;
    }
}


/// <summary>
/// Per-effect payload, filled only for effects triggered on the sender's current turn.
/// </summary>
public class P2P_SkillEffSyncData
{
    public int skillId;

    public int triggeredTurn;
    public int phasePassed;

    public int skillSlotIndex;
    public int ownerIndexGlobal; // unit or field
    public string actionScript;

    public bool dontShowBuffIcon;

    public P2P_SkillEffSyncData()
    { }
}

/// <summary>
/// One hero's state in the snapshot. List position links it to a unit; heroId is only checked by
/// assert.
/// </summary>
public class P2P_HeroSyncData
{
    public int heroId;
    public int posX;
    public int posY;
    public bool isDead;
    public int hp;

    public List<P2P_SkillEffSyncData> seList;

    public int skillSlot0_State;
    public int skillSlot1_State;

    public P2P_HeroSyncData()
    {
        // -1 marks a slot that had no skill component on the sender.
        skillSlot0_State = -1;
        skillSlot1_State = -1;
    }
}
