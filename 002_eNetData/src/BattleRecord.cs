/*
 * Collects per-hero battle results for both sides: kill counts, survival and remaining HP, plus
 * deck rows with hero ids and edited start positions. InitHeroRecord must run once per
 * non-summoned unit before any UpdateHeroRecord call. It appends entries whose list position
 * becomes the hero's slot, and the updates index those lists by the unit's _unitIndex. The kill
 * count totals then sum the result logs for each side.
 */
using UnityEngine;
using System.Collections.Generic;
using eNetData.Common;

public class HeroBattleResultLog 
{
    public int nHeroIDX;
    public int nHeroSlot;
    public int nKillCount;
    public bool Surviva;
}

public class BattleRecord : MonoBehaviour {

    [HideInInspector]
    public static BattleRecord _instance;
    public List<HeroBattleResultLog> _userHeroRecordList = new List<HeroBattleResultLog>();
    public List<HeroBattleResultLog> _enemyHeroRecordList = new List<HeroBattleResultLog>();

    /** 보스 유닛이 죽은 순간의 턴/페이즈 */
    public int _enemyBossDeadTurn;

    public List<DeckHero> _deckHeroList = new List<DeckHero>();                 // 유저 인덱스
    public List<DeckHero> _deckHeroList_Enemy = new List<DeckHero>();           // 적 인덱스

    /////////////////////////////////////////////////////
    // property : begine
    /////////////////////////////////////////////////////                           
    public static BattleRecord Inst
    {
        get
        {
            if (null == _instance)
            {
                _instance = BattleFacade.Inst._BattleRecord;
                if (null == _instance)
                    NSDebug.DebugLog("Fail to get BattleRecord Instance");
            }
            return _instance;
        }
    }
    /////////////////////////////////////////////////////
    // property : end
    /////////////////////////////////////////////////////

    public void InitHeroRecord(Unit unit, bool isEnemey)
    {
        // Summoned units get neither a result log nor a deck row, and UpdateHeroRecord skips them
        // the same way.
        if (unit._summonedUnit)
            return;

        HeroBattleResultLog battleResult = new HeroBattleResultLog();
        battleResult.nHeroIDX = unit._unitVars._heroID;

        DeckHero rowData = new DeckHero();
        rowData.HeroIndex = unit._unitVars._heroID;

        if (!isEnemey)
        {   
            // The slot is the count before adding, so the first user hero gets slot 0, the second
            // slot 1, and so on.
            battleResult.nHeroSlot = _userHeroRecordList.Count;
            _userHeroRecordList.Add(battleResult);
            
            List<Vector2_Int> editedPosInfoList = GameManager.Instance._battleScene._battleSceneInfo._editedPosInfoList_User;
            // When edited positions exist they are read by that same slot, so the list needs an
            // entry for every user hero in add order; with no edited positions the row keeps its
            // default position.
            if(editedPosInfoList != null && editedPosInfoList.Count > 0)
            {
                rowData.PositionX = editedPosInfoList[battleResult.nHeroSlot].x;
                rowData.PositionY = editedPosInfoList[battleResult.nHeroSlot].y;
            }

            _deckHeroList.Add(rowData);
        }
        else
        {
            // Enemy heroes get slots the same way, but no position data.
            battleResult.nHeroSlot = _enemyHeroRecordList.Count;
            
            _enemyHeroRecordList.Add(battleResult);
            _deckHeroList_Enemy.Add(rowData);
        }
    }

    public void UpdateHeroRecord(BattleRecordType recordType, Unit unit, BattleRecordData recordData)
    {
        if (unit._summonedUnit)
            return;

        if (recordType == BattleRecordType.KILL_COUNT)
        {
            if (!unit.GetIsEnemy())
            {
                // Every branch indexes by _unitIndex, which must equal the slot assigned at init.
                // The recorded value is converted to int for kill count and HP, and to bool for
                // survival.
                NSDebug.Assert(_userHeroRecordList.Count > unit._unitIndex, "_userHeroRecordList.Count > unit._unitIndex");
                // Kill counts accumulate: two updates with value 1 leave nKillCount at 2.
                _userHeroRecordList[unit._unitIndex].nKillCount += System.Convert.ToInt32(recordData.value);
            }
            else
            {
                NSDebug.Assert(_enemyHeroRecordList.Count > unit._unitIndex, "_enemyHeroRecordList.Count > unit._unitIndex");
                _enemyHeroRecordList[unit._unitIndex].nKillCount += System.Convert.ToInt32(recordData.value);
            }
        }
        
        if(recordType == BattleRecordType.SURVIVAL)
        {
            if (!unit.GetIsEnemy())
            {
                _userHeroRecordList[unit._unitIndex].Surviva = System.Convert.ToBoolean(recordData.value);
            }
            else
            {
                _enemyHeroRecordList[unit._unitIndex].Surviva = System.Convert.ToBoolean(recordData.value);
            }
        }

        // Remaining HP goes into the deck row, not the result log.
        if(recordType == BattleRecordType.REMAIN_HP)
        {
            if (!unit.GetIsEnemy())
            {
                _deckHeroList[unit._unitIndex].HP = System.Convert.ToInt32(recordData.value);
            }
            else
            {
                _deckHeroList_Enemy[unit._unitIndex].HP = System.Convert.ToInt32(recordData.value);
            }
        }
    }

    /// <summary>
    /// Sums kill counts over the user heroes; returns 0 when none are recorded.
    /// </summary>
    public int GetTotalKillCount_P1()
    {
        int retValue = 0;
        
        foreach(HeroBattleResultLog log in _userHeroRecordList)
        {
            retValue += log.nKillCount;
        }

        return retValue;
    }

    public int GetTotalKillCount_P2()
    {
        int retValue = 0;

        foreach (HeroBattleResultLog log in _enemyHeroRecordList)
        {
            retValue += log.nKillCount;
        }
        
        return retValue;
    }
}
