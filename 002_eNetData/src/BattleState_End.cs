/*
 * Finishes a battle. It hides most of the battle UI and waits briefly. It then scores the fight,
 * writes survival and remaining-HP records, and reports the outcome to the game server according
 * to the battle mode before filling the shared result panel. OnEnter starts the WaitForBattleEnd
 * coroutine, which reads scene info, unit lists and the turn phase from singletons and calls
 * CalcDifficulty before building one BattleResultInfo. Each server reply is handled in a callback
 * that stores that mode's response on the BattleResultInfo and calls OpenBattleResultPanel, or
 * passes the error to one shared error callback. In real-time PvP the host reports the result and
 * forwards it to the peer, while the other client waits for it in
 * ProcessRealTimePvPBattleEnd_NonServer.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using eNetData.Common;

/// <summary>
/// Battle state entered when a fight is over; OnEnter expects a BattleStateArgs_End carrying the
/// win and give-up flags.
/// </summary>
public class BattleState_End : BattleState
{
    public BattleState_End() : base()
    {

    }

    public override void OnEnter(BattleStateArgs args = null)
    {
        base.OnEnter(args);

        // CONTROL_UI is left out of the toggle, while every other battle UI is switched off.
        List<BattleUI_ID> excludedUIs = new List<BattleUI_ID>();
        excludedUIs.Add(BattleUI_ID.CONTROL_UI);

        BattleUI.Instance.ToggleUIs(false, excludedUIs);
        BattleUI.Instance.HideSkillInfoPanel();

        // The cast gives null for any other args type, and WaitForBattleEnd then fails when it
        // reads _win, so callers must pass BattleStateArgs_End.
        BattleStateArgs_End battleEndArgs = args as BattleStateArgs_End;
        StartCoroutine(WaitForBattleEnd(battleEndArgs));
    }

    /// <summary>
    /// Scores how hard the fight was from lost allies, turns used and the deck score gap. Example:
    /// 2 lost allies, phase 10, enemy deck 900 and own deck 600 give (7-2)*10 + 100/10 + 300/3 = 50
    /// + 10 + 100 = 160.
    /// </summary>
    private int CalcDifficulty()
    {
        scBattle scBattleScene = SceneManager.Instance.CurrScene as scBattle;

        int lostAlly = 0;
        foreach (Unit u in GameManager.Instance._userUnits)
        {
            // Summoned units count as lost even while they are alive.
            if (u._stageMgr.state == UnitStateId.DEAD || u._summonedUnit == true)
                lostAlly += 1;
        }

        int turnUsed = TurnManager.Instance._phase;

        int myPower = scBattleScene._battleSceneInfo._deckScore_User;
        int enemyPower = scBattleScene._battleSceneInfo._deckScore_Enemy;
        // Every term uses integer division, so 100/turnUsed truncates (phase 30 adds 3) and a
        // phase of 0 throws DivideByZeroException. A stronger own deck makes the last term
        // negative, truncated toward zero: -100/3 = -33.
        int invest = (7 - lostAlly) * 10 + 100 / turnUsed + (enemyPower - myPower) / 3;

        return invest;
    }
    /// <summary>
    /// The panel is readied at once, but it is filled only by OpenBattleResultPanel. That call runs
    /// either directly or from a server callback, so this coroutine usually ends before the server
    /// has answered.
    /// </summary>
    private IEnumerator WaitForBattleEnd(BattleStateArgs_End battleEndArgs)
    {
        BattleResultPanel resultPanel = BattleUI.Instance.GetUI(BattleUI_ID.BATTLE_RESULT_PANEL) as BattleResultPanel;
        resultPanel.Ready();

        BattleCameraController battleCamCtrl = GameManager.Instance._battleCamCtrl;
        battleCamCtrl.ChangeState(BattleCamStateId.FOCUSING, null);

        GameManager.Instance.ProcessBattleEndCommonStep();

#region 튜토리얼 배틀
        scBattle scBattleScene = SceneManager.Instance.CurrScene as scBattle;
        // Tutorial and Babel battles each start their closing script, with different first
        // arguments; adventure battles run none here.
        if (scBattleScene._battleSceneInfo._battleMode == BattleMode.SINGLE_PLAY_TUTORIAL)
        {
            SinglePlayScriptManager.Inst.RunScript(false, "end_tutorial");
        }
        else if (scBattleScene._battleSceneInfo._battleMode == BattleMode.SINGLE_PLAY_BABEL)
        {
            SinglePlayScriptManager.Inst.RunScript(true, "end_sequence");
        }
        else if (scBattleScene._battleSceneInfo._battleMode == BattleMode.ADVENTURE_BATTLE)
        {
        }

#endregion

        // 결과화면이 나타나기 전에 잠시 텀을 준다.
        yield return new WaitForSeconds(2f);

        // Difficulty is computed from the unit states and turn phase as they stand after the
        // 2-second pause, and the battle score is looked up from it.
        int difficulty = this.CalcDifficulty();
        int battleScore = DbManager._instance._data_RewardCapture.GetBattleScore(difficulty);

        BattleResultInfo info = new BattleResultInfo();
        info._isWin = battleEndArgs._win;
        info._score = battleScore;

        // 일퀘 처치한 몬스터수 달성
        if (scBattleScene._battleSceneInfo._battleMode == BattleMode.ADVENTURE_BATTLE)
        {
            if (battleEndArgs._win == true)
            {
                // On an adventure win, the elimination goal on both mission trackers is credited
                // with the full size of the enemy unit list.
                GameInfo.Instance.MissionAchi.event_GoalRequiered(eGoalType.ELIMINATION, GameManager.Instance._enemyUnits.Count);
                GameInfo.Instance.Missiont.event_GoalRequiered(eGoalType.ELIMINATION, GameManager.Instance._enemyUnits.Count);
            }
        }

        // Shared failure path: shows the error text in a message box whose confirm action changes
        // to the Territory scene.
        ErrorCallback errorCb = (string errorString) =>
        {
            UIManager.Instance.OpenMessageBox1(StringUtil.GetString("BattleEndError"), errorString,
                () => { SceneManager.Instance.ChangeScene(eScene.Territory); }
            );
        };

        #region ------------------------ BattleRecord --------------------------
        // hp and maxHp are reused across both loops, and a fresh BattleRecordData is made for
        // every record, so each UpdateHeroRecord call gets its own object.
        int hp = 0;
        int maxHp = 0;
        BattleRecordData recordData = null;
        foreach (Unit unit in GameManager.Instance._userUnits)
        {
            //************************************
            // 생존자의 수를 체크 (내 캐릭터들)
            recordData = new BattleRecordData();
            // A unit counts as surviving whenever its state is anything but DEAD.
            recordData.value = (unit._stageMgr.state != UnitStateId.DEAD) ? true : false;;
            BattleRecord.Inst.UpdateHeroRecord(BattleRecordType.SURVIVAL, unit, recordData);

            hp = unit._unitVars.hp;
            maxHp = unit._unitVars.maxHp;

            //************************************
            // HP 체크 (내 캐릭터들)
            recordData = new BattleRecordData();
            // A unit with maxHp 0 keeps the record's default value and avoids dividing by zero;
            // otherwise hp 45 of 60 records 75.
            if (maxHp > 0)
                recordData.value = 100f * ((float)hp / (float)maxHp);
            BattleRecord.Inst.UpdateHeroRecord(BattleRecordType.REMAIN_HP, unit, recordData);
        }

        // Enemy units get only a remaining-HP record and no survival record.
        foreach (Unit unit in GameManager.Instance._enemyUnits)
        {
            hp = unit._unitVars.hp;
            maxHp = unit._unitVars.maxHp;

            //************************************
            // HP 체크 (상대방 캐릭터들)
            recordData = new BattleRecordData();
            if (maxHp > 0)
                recordData.value = 100f * ((float)hp / (float)maxHp);
            BattleRecord.Inst.UpdateHeroRecord(BattleRecordType.REMAIN_HP, unit, recordData);
        }
        #endregion

        string battleKey = scBattleScene._battleSceneInfo._strBattleKey;
        // Without a battle key no server report is made, and the result panel opens straight away
        // with the local outcome.
        if (!string.IsNullOrEmpty(battleKey))
        {
            #region -------------------------- 모험 전투 -------------------------
            if (scBattleScene._battleSceneInfo._battleMode == BattleMode.ADVENTURE_BATTLE)
            {
                REQ_LEAVE_DUNGEON req = new REQ_LEAVE_DUNGEON();
                int rt = TurnManager.Instance._phase;
                req.ContentNo = 0;
                // The turn phase is cast to byte, which wraps above 255; for example, phase 300
                // becomes 44.
                req.ClearPoint = (byte)rt;
                req.BattleKey = battleKey;
                req.BattleData = string.Empty;
                req.listDeck = BattleRecord.Inst._deckHeroList;
                req.Clear = info._isWin;
                req.KillCount = BattleRecord.Inst.GetTotalKillCount_P1();
                // UseList starts empty and is replaced only when the field data and the dungeon
                // entry are both found for the stored field type and dungeon index.
                req.UseList = new System.Collections.Generic.List<ItemUseData>();
                req.BossClear = (byte)BattleRecord.Inst._enemyBossDeadTurn;

                /// 전투 시작전 확인했던 입장권 필요 수량하고 맞춰본다
                scBattle scBattleScene_ = SceneManager.Instance.CurrScene as scBattle;
                // The cast assumes the scene was initialised from an adventure battle; otherwise
                // battleInit is null and the lookups below throw.
                scBattle_InitFromAdventureBattle battleInit = scBattleScene_.battleInit as scBattle_InitFromAdventureBattle;
                List<AdventureFieldData> advData = GameInfo.Instance.Adventure.GetFieldDataList((eFieldType)battleInit._fieldType);
                if(advData != null)
                {
                    AdventureAreaData dungeonInfo = GameInfo.Instance.Adventure.GetDungeonData(battleInit._fieldType, battleInit._dungeonIndex, advData);
                    if(dungeonInfo != null)
                    {
                        req.UseList = GameInfo.Instance.ItemInven.GetItemUseDataList_ByReqItemAmount(dungeonInfo.AreaInfo.Admission_ItemIndex, dungeonInfo.AreaInfo.Admission_Value);
                    }

                    NSDebug.DebugLog(req.UseList.Count.ToString());
                }

                // The result panel opens only inside this callback, after the server has answered.
                GameServer.Instance.Request.request_LeaveDungeon(req, (object data, eNetData.Common.eResType state) =>
                {
                    if (state == eResType.ERROR_SUCCESS)
                    {
                        // The level is read before IncreaseExp so that a level-up can be detected
                        // by comparing afterwards.
                        int nLastUserLevel = GameInfo.Instance.User.Level;	// 전투 전 유저 레벨

                        RES_LEAVE_DUNGEON result = data as RES_LEAVE_DUNGEON;
                        info._adventureResult = result;
                        // Only a win consumes the admission item, credits the gold goals and the
                        // clear goal for the field type, and records the next dungeon; experience
                        // is granted below on both outcomes.
                        if (info._isWin)
                        {
                            // 아이템 사용
                            // 입장권처럼 사용하는 경우.
                            bool bUsedDungeonItem = GameInfo.Instance.Adventure.UseItem_ByDungeonTable(battleInit._fieldType, battleInit._dungeonIndex);
                            NSDebug.DebugLog("Admission_Type 사용 결과 : " + bUsedDungeonItem);

                            //업적 체크 '획득 Gold'
                            GameInfo.Instance.Missiont.event_GoalRequiered(eGoalType.GETGOLD, (int)result.Gold);
                            GameInfo.Instance.MissionAchi.event_GoalRequiered(eGoalType.GETGOLD, (int)result.Gold);

                            // 일퀘 '모험 던전 클리어' 달성
                            switch ((eFieldType)battleInit._fieldType)
                            {
                                // NORMAL and HARD fields each credit their own clear goal; other
                                // field types credit none.
                                case eFieldType.NORMAL:
                                    GameInfo.Instance.Missiont.event_GoalRequiered(eGoalType.NORMALDUNGEONCLEAR, 1);
                                    GameInfo.Instance.MissionAchi.event_GoalRequiered(eGoalType.NORMALDUNGEONCLEAR, 1);
                                    break;
                                case eFieldType.HARD:
                                    GameInfo.Instance.Missiont.event_GoalRequiered(eGoalType.HERODUNGEONCLEAR, 1);
                                    GameInfo.Instance.MissionAchi.event_GoalRequiered(eGoalType.HERODUNGEONCLEAR, 1);
                                    break;
                            }

                            // 다음 전투 정보 저장
                            SD_AdventureBattleResult bResult = new SD_AdventureBattleResult();
                            bResult.dungeonIndex = (int)battleInit._dungeonIndex;
                            bResult.FieldId = (int)battleInit._fieldIndex;
                            bResult.FieldType = (int)battleInit._fieldType;
                            GameInfo.Instance.Adventure.SetNextDungeon(bResult);
                        }

                        GameInfo.Instance.User.IncreaseExp((int)info._adventureResult.UserExp);

                        // 레벨업 체크
                        int nCurUserLevel = GameInfo.Instance.User.Level;
                        if (nCurUserLevel > nLastUserLevel)
                        {
                            //업적 체크 '유저 레벨'
                            GameInfo.Instance.MissionAchi.event_GoalRequiered(eGoalType.LEVELUP, nCurUserLevel);

                            //레벨업
                            MessageSender.Instance.SendMessage(eMessage.UserLevelUp, null);
                            // The level-up flag is carried on the info handed to the result panel,
                            // next to the message and the effect raised here.
                            info._isUserLevelup = true;

                            UIManager.Instance.OpenUserLevelUpEffect();
                        }

                        OpenBattleResultPanel(info);
                    }
                    else
                    {
                        errorCb(state.ToString());
                    }
                });
            #endregion
            }
            #region --------------------------- 대전 ---------------------------
            else if (scBattleScene._battleSceneInfo._battleMode == BattleMode.REALTIME_PVP)
            {
                GameManager gameMgr = GameManager.Instance;
                NSDebug.Assert(gameMgr._isRealTimePvP, string.Empty);

                // Only the host reports the arena result to the server; the other client waits for
                // the host's answer and has its own fallback.
                if (gameMgr.IsServer())
                {
                    #region Server
                    ArenaBattleState battleState = null;
                    REQ_ARENA_BATTLE_RESULT req = new REQ_ARENA_BATTLE_RESULT();
                    req.BattleKey = battleKey;
                    req.StateList = new List<ArenaBattleState>();

                    battleState = new ArenaBattleState();
                    battleState.Name = scBattleScene._battleSceneInfo._userName_ally;
                    // The ally entry gets State 1 on a win and 2 on a loss, the enemy entry below
                    // gets the opposite, and each side carries its own kill count.
                    battleState.State = info._isWin ? 1 : 2;
                    battleState.KillCount = BattleRecord.Inst.GetTotalKillCount_P1();
                    req.StateList.Add(battleState);

                    battleState = new ArenaBattleState();
                    battleState.Name = scBattleScene._battleSceneInfo._userName_enemy;
                    battleState.State = info._isWin ? 2 : 1;
                    battleState.KillCount = BattleRecord.Inst.GetTotalKillCount_P2();
                    req.StateList.Add(battleState);

                    GameServer.Instance.Request.request_ArenaBattleResult(req, (object data, eNetData.Common.eResType state) =>
                    {
                        if (state == eResType.ERROR_SUCCESS)
                        {
                            RES_ARENA_BATTLE_RESULT result = data as RES_ARENA_BATTLE_RESULT;
                            info._pvpResult = result;

                            // The host opens its own panel first and then forwards the same
                            // response to the peer.
                            OpenBattleResultPanel(info);

                            string resultJson = NSJson.Serialize(result);
                            // An empty first element marks success and the second carries the
                            // response as JSON, the same order as the failMsg/resultData
                            // parameters of the non-host handler.
                            GameGlobal.Inst._p2pNetworkMgr.BattleEnd(new object[] { string.Empty, resultJson });
                        }
                        else
                        {
                            errorCb(state.ToString());
                            // On failure the error text goes first and the JSON slot is empty, so
                            // the peer shows the error too.
                            GameGlobal.Inst._p2pNetworkMgr.BattleEnd(new object[] { state.ToString(), string.Empty });
                        }
                    });
                    #endregion
                }
                else
                {
                    // The non-host wait runs as a separate coroutine, so WaitForBattleEnd itself
                    // finishes here.
                    StartCoroutine(this.ProcessRealTimePvPBattleEnd_NonServer(info, errorCb, battleKey));
                }

            }
            #endregion

            #region --------------------- 길드 대전 ---------------------------

            else if (scBattleScene._battleSceneInfo._battleMode == BattleMode.GUILD_BATTLE)
            {
                REQ_GUILD_BATTLE_END req = new REQ_GUILD_BATTLE_END();
                req.BattleKey = battleKey;
                req.IsGiveUp = battleEndArgs._giveUp;
                req.MyDeckList = BattleRecord.Inst._deckHeroList;
                req.EnemyDeckList = BattleRecord.Inst._deckHeroList_Enemy;

                GameServer.Instance.Request.request_GuildBattleEnd(req, (object data, eNetData.Common.eResType state) =>
                {
                    if (state == eResType.ERROR_SUCCESS)
                    {

                        // The shared GuildBattleEndData object is overwritten field by field from
                        // the response, so later readers of GameInfo.Instance.GuildBattle see this
                        // battle's outcome.
                        GuildBattleEndData guildBattleEnd = GameInfo.Instance.GuildBattle.GuildBattleEndData;

                        RES_GUILD_BATTLE_END result = data as RES_GUILD_BATTLE_END;
                        guildBattleEnd.isEnemyDefeated = result.IsEnemyDefeated;
                        guildBattleEnd.enemyGameID = result.EnemyGameID;
                        guildBattleEnd.oldEnemyBattlePoint = result.OldEnemyBattlePoint;
                        guildBattleEnd.newEnemyBattlePoint = result.NewEnemyBattlePoint;
                        guildBattleEnd.winBattlePoint = result.WinBattlePoint;
                        guildBattleEnd.ourHeroDeadPoint = result.OurHeroDeadPoint;
                        guildBattleEnd.ourHeroDeadCount = result.OurHeroDeadCount;
                        guildBattleEnd.setItemdata(result.ItemData);
                        guildBattleEnd.setReward(result.Reward);

                        if (result.IsEnemyDefeated)
                        {
                            // The defeated enemy is added to the enter data's list first, and the
                            // client copy is then refreshed from that list, so the new ID appears
                            // in both.
                            GameInfo.Instance.GuildBattle.GuildBattleEnterData.addDefeatedEnemyGameID(result.EnemyGameID);
                        }

                        GameInfo.Instance.GuildBattle.GuildBattleEnterData.setDefeatedEnemyGameIDsForClient(GameInfo.Instance.GuildBattle.GuildBattleEnterData.getDefeatedEnemyGameIDs);

                        info._guildbattleResult = result;
                        info._giveUp = battleEndArgs._giveUp;
                        OpenBattleResultPanel(info);
                    }
                    else
                    {
                        errorCb(state.ToString());
                    }
                });
            }
            #endregion

            #region --------------------------- 정복 전투 ---------------------------
            else if (scBattleScene._battleSceneInfo._battleMode == BattleMode.CONQUEST)
            {
                REQ_CONQUEST_BATTLE_LEAVE req = new REQ_CONQUEST_BATTLE_LEAVE();
                req.BattleID = battleKey;
                req.Turn = TurnManager.Instance._phase;
                req.DeckInfo = BattleRecord.Inst._deckHeroList;
                req.TDeckInfo = BattleRecord.Inst._deckHeroList_Enemy;
                req.GiveUp = battleEndArgs._giveUp;

                GameServer.Instance.Request.request_ConquestBattleLeave(req, (object data, eNetData.Common.eResType state) =>
                {
                    if (state == eResType.ERROR_SUCCESS)
                    {
                        RES_CONQUEST_BATTLE_LEAVE result = data as RES_CONQUEST_BATTLE_LEAVE;
                        info._conquestResult = result;
                        // The give-up flag is copied onto the info as well, so the panel can tell
                        // a surrender from a normal loss.
                        info._giveUp = battleEndArgs._giveUp;
                        OpenBattleResultPanel(info);
                    }
                    else
                    {
                        errorCb(state.ToString());
                    }
                });
            }
            #endregion
            else
            {
                // Other modes with a battle key send nothing and show the local result.
                OpenBattleResultPanel(info);
            }
        }
        else
        {
            OpenBattleResultPanel(info);
        }
    }

    /// <summary>
    /// Fills the shared result panel with info; it returns true on every path.
    /// </summary>
    private bool OpenBattleResultPanel(BattleResultInfo info)
    {
        BattleResultPanel resultPanel = BattleUI.Instance.GetUI(BattleUI_ID.BATTLE_RESULT_PANEL) as BattleResultPanel;
        resultPanel.SetBattleResultInfo(info);

        return true;
    }
    /// <summary>
    /// Registers a handler for the host's result and waits 7 seconds. If the handler has not run by
    /// then, this client sends the arena result to the server itself and forwards it to the peer,
    /// as the host would.
    /// </summary>
    private IEnumerator ProcessRealTimePvPBattleEnd_NonServer(BattleResultInfo info, ErrorCallback errorCb, string battleKey)
    {
        bool processed = false;
        WaitResultFromHostCb waitResultDb = (string failMsg, string resultData) =>
        {
            // An empty failMsg means success, and resultData holds the host's response JSON, which
            // is deserialised into the same response type the host received.
            if (string.IsNullOrEmpty(failMsg))
            {
                info._pvpResult = NSJson.Deserialize<RES_ARENA_BATTLE_RESULT>(resultData);
                OpenBattleResultPanel(info);
            }
            else
            {
                errorCb(failMsg);
            }
            // The flag is set on both outcomes, so the fallback below is skipped once the host has
            // answered.
            processed = true;
        };

        GameGlobal.Inst._p2pNetworkMgr.WaitForResultFromHost(waitResultDb);

        yield return new WaitForSeconds(7f);
        if (false == processed)
        {
            scBattle scBattleScene = SceneManager.Instance.CurrScene as scBattle;
            // The request is built from this client's own view, so the ally name, state and P1
            // kill count here describe this side.
            REQ_ARENA_BATTLE_RESULT req = new REQ_ARENA_BATTLE_RESULT();
            req.BattleKey = battleKey;
            req.StateList = new List<ArenaBattleState>();

            ArenaBattleState battleState = null;
            battleState = new ArenaBattleState();
            battleState.Name = scBattleScene._battleSceneInfo._userName_ally;
            battleState.State = info._isWin ? 1 : 2;
            battleState.KillCount = BattleRecord.Inst.GetTotalKillCount_P1();
            req.StateList.Add(battleState);

            battleState = new ArenaBattleState();
            battleState.Name = scBattleScene._battleSceneInfo._userName_enemy;
            battleState.State = info._isWin ? 2 : 1;
            battleState.KillCount = BattleRecord.Inst.GetTotalKillCount_P2();
            req.StateList.Add(battleState);

            GameServer.Instance.Request.request_ArenaBattleResult(req, (object data, eNetData.Common.eResType state) =>
            {
                if (state == eResType.ERROR_SUCCESS)
                {
                    RES_ARENA_BATTLE_RESULT result = data as RES_ARENA_BATTLE_RESULT;
                    info._pvpResult = result;

                    OpenBattleResultPanel(info);

                    string resultJson = NSJson.Serialize(result);
                    // On this path the non-host forwards the result to the peer with the same
                    // success and error layout the host uses.
                    GameGlobal.Inst._p2pNetworkMgr.BattleEnd(new object[] { string.Empty, resultJson });
                }
                else
                {
                    errorCb(state.ToString());
                    GameGlobal.Inst._p2pNetworkMgr.BattleEnd(new object[] { state.ToString(), string.Empty });
                }
            });
        }
    }

    public override void OnExit()
    {

        base.OnExit();
    }
}

/// <summary>
/// Arguments for BattleState_End: whether the battle was won, and whether the player gave up, which
/// defaults to false.
/// </summary>
public class BattleStateArgs_End : BattleStateArgs
{
    public bool _win;
    public bool _giveUp;
    public BattleStateArgs_End(bool win, bool giveUp = false)
    {
        _win = win;
        _giveUp = giveUp;
    }
}
