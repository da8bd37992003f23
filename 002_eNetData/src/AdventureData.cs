/*
 * Holds the player's adventure progress from a SendDungeonInfo and combines it with the field,
 * dungeon, reward and money tables from DbManager. Setup stores the server data, resets the
 * repeat-battle settings and sorts the field and dungeon lists. Load builds per-type lists of
 * AdventureFieldData from the field table and then derives the highest reached dungeon ID for each
 * type, so Setup must run before Load for those indices to be real. Most lookups walk the
 * FieldState entries of one field type and then the DungeonState entries whose ParentField
 * matches. The mutating methods change those shared DungeonState objects in place, while star
 * reward steps are compared against RewardState.StepIndex using a sorted copy of the StarGetReward
 * table.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using eNetData;
using eNetData.Common;
using System;

/// <summary>
/// 모험 - 필드 정보 
/// </summary>
public class AdventureData : GameInfoEntity
{
	//------------------------------------------------------------------------
	// 상수 
	//------------------------------------------------------------------------
	private const int _INIT_FOREACH_REPEAT_BATTLE_COUNT = 10;
	
	//--------------------------------------------------------
	private eNetData.Common.SendDungeonInfo _userDungeonData;

	/// <summary>
	/// Highest DungeonID reached for each field type, filled by SyncLastDungounIndex; each is -1
	/// when there is no user data or no dungeon of that type has been reached.
	/// </summary>
	public int LastNormalDungeonIndex;//유저가 최신까지 진행한 던전 index
	public int LastHardDungeonIndex;
	public int LastDayOfWeekDungeonIndex;

	//------------------------------------------------------------------------
	// 반복전투
	//------------------------------------------------------------------------
	private bool _isRepeatBattle;
	/// <summary>
	/// Defaults to 1, and ResetRepeatBattle restores that value; Setup calls ResetRepeatBattle on
	/// every non-null update.
	/// </summary>
	private int  _repeatBattleCount = 1;             // 반복 전투 횟수
	/// <summary>
	/// Starts at the constant 10 and returns to it on ResetRepeatBattle; the setter accepts any
	/// value without a range check.
	/// </summary>
	private int  _foreachRepeatBattleCount = _INIT_FOREACH_REPEAT_BATTLE_COUNT;  // 한번에 N번씩 반복 전투를 한다

	public bool IsRepeatBattle {
		get { return _isRepeatBattle; }
		set { _isRepeatBattle = value;}
	}
	
	public int RepeatBattleCount {
		get { return _repeatBattleCount; }
		set { _repeatBattleCount = value; }
	}

	public int ForeachRepeatBattleCount {
		get { return _foreachRepeatBattleCount; }
		set { _foreachRepeatBattleCount = value; }
	}
	
	/// <summary>
	/// Returns all three repeat-battle settings to their defaults: off, count 1, batch size 10.
	/// </summary>
	public void ResetRepeatBattle()
	{
		_isRepeatBattle = false;
		_repeatBattleCount = 1;
		_foreachRepeatBattleCount = _INIT_FOREACH_REPEAT_BATTLE_COUNT;
	}

	//------------------------------------------------------------------------
	// 필드 목록
	//------------------------------------------------------------------------
	private List<AdventureFieldData> _normalFieldList = new List<AdventureFieldData>();
	/// <summary>
	/// Only Load fills these lists, one per FieldType value (1, 2 and 3 in the table). The
	/// properties below return the list objects themselves, so callers can change their contents.
	/// </summary>
	private List<AdventureFieldData> _hardFieldList   = new List<AdventureFieldData>();
	private List<AdventureFieldData> _dayofWeekFieldList   = new List<AdventureFieldData>();

	public List<AdventureFieldData> NormalFieldList
	{
		get { return _normalFieldList; }
	}
	
	public List<AdventureFieldData> HardFieldList
	{
		get { return _hardFieldList; }
	}

	public List<AdventureFieldData> DayOfWeekFieldList
	{
		get { return _dayofWeekFieldList; }
	}
	
	public SendDungeonInfo userDungeonData{ get{ return _userDungeonData;}}

	// Reset All
    public void Reset()
    {
    }

	/// <summary>
	/// Stores the user whose Level AvailableDungeon checks; until this runs, AvailableDungeon
	/// returns false and leaves its error text null.
	/// </summary>
	public void Initialize(UserInfo user)
	{
		_refUser = user;
	}

	// 게임 상태에 따른 리셋  
	public void Setup(SendDungeonInfo user_dungeon_data)
	{
        // A null update is logged and ignored, so the previous data and the repeat-battle settings
        // stay as they were.
        if( user_dungeon_data == null )
        {
            NSDebug.DebugLog("SendDungeonInfo user_dungeon_data == null" );
            return ;
        }

        _userDungeonData = user_dungeon_data;


		// New dungeon data ends any repeat battle in progress by restoring the defaults.
		ResetRepeatBattle();

		NSDebug.DebugLog("TotalDungeonPoints : " + GetTotalDungeonClearPoint().ToString());

        // Both lists of the received object are sorted ascending by ID in place; SetNextDungeon
        // re-sorts them after it appends entries.
        Sort_FieldList();
		Sort_DungoenList();
	}


    /// <summary>
    /// Sorts the received FieldState list ascending by FieldId; a missing list or one with zero or
    /// one entry is left untouched.
    /// </summary>
    public void Sort_FieldList()
    {
        if( _userDungeonData == null )
            return ;

        if( _userDungeonData.Field_List != null && _userDungeonData.Field_List.Count > 1 )
        {
            _userDungeonData.Field_List.Sort( new SortAsc_FieldId());
        }
    }

	public void Sort_DungoenList()
	{
		if( _userDungeonData == null )
			return ;

		if( _userDungeonData.Dungeon_List != null && _userDungeonData.Dungeon_List.Count > 1 )
		{
			_userDungeonData.Dungeon_List.Sort( new SortAsc_DungeonID());
		}	
	}


	

	private UserInfo _refUser;
	public void Load()
	{
        // 테이블 정보에서 Output 이 false인 필드와 던전만 데이터에 넣어준다.
        foreach( FieldTableInfo fieldTable in DbManager.Instance._data_FieldTable._dataList )
        {
            // A wrapper is built for every table row, but only rows with IsOutput 0 are kept,
            // routed by FieldType 1, 2 or 3; other types are dropped. The lists are appended to
            // without being cleared, so a second call adds every qualifying field again.
            AdventureFieldData field = new AdventureFieldData();
            field.Setup( fieldTable );

            if( fieldTable.IsOutput == 0 )
            {
                if( fieldTable.FieldType == 1 )
                {
                    NormalFieldList.Add( field );
                }
                else if( fieldTable.FieldType == 2 )
                {
                    HardFieldList.Add( field );
                }
                else if( fieldTable.FieldType == 3 )
                {
                    DayOfWeekFieldList.Add( field );
                }
            }
        }
		// Runs after the lists are filled but reads only _userDungeonData, so each index becomes
		// -1 if Setup has not yet supplied data.
		SyncLastDungounIndex ();
    }

	// user Data과 동기화(맵핑) 
	public void SyncLastDungounIndex()
	{
		// The enum value's GetHashCode result is what gets compared against FieldState.FieldType
		// for each type.
		LastNormalDungeonIndex = GetLastDungeonIndex_ByUserDungeonData (eFieldType.NORMAL.GetHashCode ());
		LastHardDungeonIndex = GetLastDungeonIndex_ByUserDungeonData (eFieldType.HARD.GetHashCode ());
		LastDayOfWeekDungeonIndex = GetLastDungeonIndex_ByUserDungeonData (eFieldType.DAYOFWEEK.GetHashCode ());
	}
	
    //*** SafeZone
    public bool hasUnLocked_Dungeon( int dungeonID )
    {
        // An ID equal to the integer value of eFieldType.NORMAL counts as unlocked before any
        // table lookup.
        if( dungeonID == (int)eFieldType.NORMAL )
        {
            return true;
        }

        // SafeZone
        FieldTableInfo fieldTable_ = GetFieldInfo( dungeonID );
        // The owning field row is found in the table by dungeon ID; without one, the dungeon
        // counts as locked.
        if( fieldTable_ == null )
        {
            NSDebug.DebugLogError("FieldTable fieldTable_ == null");
            return false;
        }
        // Delegates using the table's field index and field type.
        return hasUnLocked_Dungeon( fieldTable_.Index, fieldTable_.FieldType, dungeonID ) ;
    }

    /// <summary>
    /// Day-of-week dungeons use isLockDayOfWeekDungeon on the GameInfo singleton's AdventureData.
    /// Other types are unlocked only when the user data already holds a DungeonState with this ID
    /// under a FieldState of the same type. SetNextDungeon creates that state when the previous
    /// dungeon is cleared.
    /// </summary>
    public bool hasUnLocked_Dungeon( int fieldIndex, int fieldType_, int dungeonID )
    {
        if( fieldType_ == (int)eFieldType.NORMAL && dungeonID == (int)eFieldType.NORMAL )
        {
            return true ;
        }

        if( fieldType_ == (int)eFieldType.DAYOFWEEK )
        {
			return (ns.Single<GameInfo>.Instance.Adventure.isLockDayOfWeekDungeon( fieldIndex, fieldType_, dungeonID ) == false) ;
        }

        if( _userDungeonData == null )
        {
            NSDebug.DebugLog("_userDungeonData == null");
            return false ;
        }


        // Example: given FieldState {FieldId 5, type 2} and DungeonState {ParentField 5, DungeonID
        // 503}, asking for type 2 and ID 503 returns true, while asking for type 1 returns false.
        foreach( eNetData.Common.FieldState fieldState in _userDungeonData.Field_List )
        {
            if( fieldState.FieldType == fieldType_ )
            {
                // FindAll gathers the dungeons whose ParentField is this field's FieldId.
                List<DungeonState> dungeonStateList = _userDungeonData.Dungeon_List.FindAll( x => x.ParentField == fieldState.FieldId);
                if( dungeonStateList != null )
                {
                    foreach( DungeonState dungeonState in dungeonStateList )
                    {
                        if( dungeonState.DungeonID == dungeonID )
                            return true ;
                    }
                }    
            }
        }

        return false ;
    }

	/// <summary>
	/// Finds the player's state for a dungeon by matching FieldState entries on type, then
	/// DungeonState entries on ParentField and DungeonID. Returns the first match, or null when
	/// there is no data or no match. Callers such as SetClearPoint modify the returned object
	/// directly.
	/// </summary>
	public DungeonState GetDungeonState(int fieldType_, int dungeonID_)
	{
		if (_userDungeonData == null)
		{
			return null;
		}

		foreach (eNetData.Common.FieldState fieldState in _userDungeonData.Field_List)
		{
			if (fieldState.FieldType == fieldType_)
			{

				List<DungeonState> dungeonStateList = _userDungeonData.Dungeon_List.FindAll(x => x.ParentField == fieldState.FieldId);
				if (dungeonStateList != null)
				{
					foreach (DungeonState dungeonState in dungeonStateList)
					{
						if (dungeonState.DungeonID == dungeonID_)
							return dungeonState;
					}
				}
			}
		}

		return null;
	}

    // 일반 and 어려운 던전 초기화 시간에 클리어 횟수 초기화 해줌. 
    public void ResetAll_UserClearCountAndInitCount()
    {
        // Zeroes ClearCount and InitCount on every DungeonState regardless of field type; does
        // nothing when there is no data or dungeon list.
        if( _userDungeonData == null )
            return ;

        if( _userDungeonData.Dungeon_List == null )
            return ;

        foreach( DungeonState dungeonState in _userDungeonData.Dungeon_List )
        {
            dungeonState.ClearCount = 0;
            dungeonState.InitCount = 0;
        }
    }

    /// <summary>
    /// Requires both FieldId and type to match; returns null when there is no data or no match.
    /// </summary>
    public FieldState GetFieldState( int field_type, int fieldId )
    {
        if( _userDungeonData != null )
        {
            foreach( FieldState fieldState in _userDungeonData.Field_List )
            {
                if( fieldState.FieldId == fieldId && fieldState.FieldType == (int)field_type )
                {
                    return fieldState;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Counts the FieldState entries of the given type and returns the count minus one, which is
    /// the zero-based index of the last reached field. For example, three matching fields give 2
    /// and none gives -1. Missing data or a missing list returns 0 instead.
    /// </summary>
    public int GetCurFieldNumber( eFieldType field_type )
    {
        if( _userDungeonData == null )
        {
            NSDebug.DebugLog("_userDungeonData == null");
            return 0;
        }

        int curFieldNumber_ = -1;
        if( _userDungeonData.Field_List == null )
        {
            NSDebug.DebugLog("_userDungeonData.Field_List == null");
            return 0;
        }

        foreach( FieldState field in _userDungeonData.Field_List )
        {
            if( field.FieldType == (int)field_type )	
            {
                curFieldNumber_ = curFieldNumber_ + 1 ;
            }
        }

        return curFieldNumber_ ;
    }

	// 정보 읽기 전용으로 쓰여짐.
    public int GetCurFieldNumber( FieldTableInfo fieldTableInfo )
    {
        // Returns the zero-based position of the table row among the singleton's loaded fields of
        // the same type, e.g. 2 when it is the third list entry. A null row, an unknown type or a
        // row absent from the list all give 0, the same as the first position.
        if( fieldTableInfo == null )
        {
            return 0;
        }

        List<AdventureFieldData> fieldList = null;
        switch( fieldTableInfo.FieldType )
        {
            case (int)eFieldType.NORMAL :  fieldList = ns.Single<GameInfo>.Instance.Adventure.NormalFieldList; break;
            case (int)eFieldType.HARD :    fieldList = ns.Single<GameInfo>.Instance.Adventure.HardFieldList; break;
            case (int)eFieldType.DAYOFWEEK : fieldList = ns.Single<GameInfo>.Instance.Adventure.DayOfWeekFieldList; break;
        }

        if( fieldList == null )
        {
            return 0;
        }

        int fieldNum = -1;
        bool bFind = false;
        foreach( AdventureFieldData fieldData in fieldList )
        {
            ++fieldNum;

            // Matches on the table Index value, not on object identity.
            if( fieldTableInfo.Index == fieldData.FieldInfo.Index )
            {
                bFind = true;
                break ;
            }
        }

        if( bFind )
            return fieldNum ;

        return 0 ;
    }

	// 유저 데이터 기준
    public int GetLastDungeonIndex_ByUserDungeonData( int FieldType_ )
    {
        // Returns the largest DungeonID among states whose parent FieldState has the given type,
        // or -1 if there is none. Example: reached IDs 101, 103 and 102 give 103.
        if( _userDungeonData == null )
        {
            return -1;
        }

		int _lastDungeonIndex = -1;
		
        foreach( eNetData.Common.FieldState field in _userDungeonData.Field_List )
		{
			if( field.FieldType == FieldType_ )	
			{
				List<DungeonState> dungeonStateList = _userDungeonData.Dungeon_List.FindAll( x => x.ParentField == field.FieldId);
				if( dungeonStateList != null )
				{
					foreach( DungeonState dungeonState in dungeonStateList )
					{
						if( dungeonState.DungeonID > _lastDungeonIndex )
						{
							_lastDungeonIndex = dungeonState.DungeonID ;
						}
                    }
				}
			}
		}

		return _lastDungeonIndex;
	}

	/// <summary>
	/// Zeroes only ClearCount of one dungeon and reports whether its state was found; InitCount is
	/// left as it is.
	/// </summary>
	public bool Reset_UserClearCount( int fieldType_, int dungeonIndex )
	{
		bool bSucceed = false ;
		DungeonState dungeonState = GetDungeonState( fieldType_, dungeonIndex );
		if( dungeonState == null )
		{
			NSDebug.DebugLog("dungeonState == null");
			return bSucceed ;
		}
		
		dungeonState.ClearCount = 0 ;
		bSucceed = true;
		return bSucceed;
	}

    /// <summary>
    /// Adds one to InitCount; isLockDayOfWeekDungeon treats any InitCount above 0 as unlocked.
    /// </summary>
    public bool Increase_UserInitCount( int fieldType_, int dungeonIndex )
    {
        bool bSucceed = false;
        DungeonState dungeonState = GetDungeonState(fieldType_, dungeonIndex);
        if (dungeonState == null)
        {
            NSDebug.DebugLog("dungeonState == null");
            return bSucceed;
        }

        dungeonState.InitCount = dungeonState.InitCount + 1;
        bSucceed = true;
        return bSucceed;
    }

    /// <summary>
    /// A result of 0 covers missing data, an unreached dungeon, and a reached dungeon that has not
    /// been cleared.
    /// </summary>
    public int GetDungeonClearCount(int field_type, int dungeonID)
    {
		if (_userDungeonData == null)
		{
			return 0;
		}

		if(GetDungeonState(field_type, dungeonID) == null)
		{
			return 0;
		}

		return GetDungeonState(field_type, dungeonID).ClearCount;
    }

    /// <summary>
    /// Index에 해당하는 RewardGroup 테이블 요소를 모두 리턴한다. 같은 Index여도 dropProb가 다르면 2개 있다.
    /// </summary>
    public List<Reward_GroupInfo> GetRewardItemList( int index )
    {
        // Returns null only when the table is empty. Otherwise it returns a new list, possibly
        // empty, of every row whose index matches, in table order.
        var rewardGroupTable_ = DbManager.Instance._data_RewardGroup;
        Reward_GroupInfo[] dataList_ = rewardGroupTable_._dataList;
        if( dataList_.Length == 0 )
        {
            return null;
        }

        List<Reward_GroupInfo> rewardList_ = new List<Reward_GroupInfo>();
        for( int i_ = 0; i_ < dataList_.Length; ++i_ )
        {
            if( index == dataList_[i_].index )
            {
                rewardList_.Add( dataList_[i_] );
            }
        }

        return rewardList_;
    }

    // 모험 - 서브미션 달성
    public string GetClearMissionStringKey( int type_ )
    {
        // Returns the name of the first row whose type matches, or an empty string if none does.
        foreach( ClearMissionTableInfo clearMission in DbManager.Instance._data_ClearMissionTable._dataList )
        {
            if( clearMission.type == type_ )
            {
                return clearMission.name;
            }
        }

        return string.Empty;
    }

    // 던전 클리어시 ( 다음 스테이지 데이터를 생성한다 )
	// 던전 클리어 후 보상시 ( nextDungeon 에 해당하는 dungeonState 가 없다면 생성한다~! )
	public void SetNextDungeon(SD_AdventureBattleResult res)
    {
		// The list comes from the GameInfo singleton's AdventureData, not from this instance's
		// fields; an unknown field type ends the method.
		List< AdventureFieldData > fieldInfo = null;
		switch ((eFieldType)res.FieldType)
		{
			case eFieldType.NORMAL : fieldInfo = ns.Single<GameInfo>.Instance.Adventure.NormalFieldList; break;
			case eFieldType.HARD : fieldInfo =  ns.Single<GameInfo>.Instance.Adventure.HardFieldList; break;
			case eFieldType.DAYOFWEEK : fieldInfo =  ns.Single<GameInfo>.Instance.Adventure.DayOfWeekFieldList; break;
		}

		if( fieldInfo == null )
		{
			return ;
		}

		// 다음 던전이 있는지 확인해본다.
		int nextDungeonID = GetNextDungeonID( res.FieldType, res.dungeonIndex, fieldInfo);

		// -1 means the cleared dungeon was not found in the loaded lists, or its NextDungeonTable
		// is -1.
		if( nextDungeonID == -1 )
		{
			// 다음 던전이 없으면 리턴
			return ;
		}

		// An existing state means the next dungeon is already open, e.g. after a replay, so it is
		// not added a second time.
		eNetData.Common.DungeonState dungeonState_ = GetDungeonState( res.FieldType, nextDungeonID );

		// 다음 DungeonState가 있으면 넘어간다. (Restart 해서) 
		if( dungeonState_ != null )
		{
			return ;
		}

		// The next dungeon's area must exist in the loaded lists, which hold only IsOutput 0
		// fields; otherwise no state is created.
		AdventureAreaData nextAreaData = null;
		// nextAreaData를 찾자..
        foreach( AdventureFieldData field in fieldInfo )
        {
			foreach( AdventureAreaData area in field.AreaList )
			{
				if ( area.AreaInfo.Index == nextDungeonID && field.FieldInfo.FieldType == res.FieldType)
				{
					nextAreaData = area;
					break;
				}
			}

			if( nextAreaData != null )
			{
				break ;
			}
        }

		if( nextAreaData == null )
		{
			return ;
		}


		// 정보 넘겨주기 // 
		dungeonState_ = new DungeonState();
		// The new state starts with no clears, no points, no initialisations and sub-mission state
		// 0.
		dungeonState_.ClearCount = 0;
		dungeonState_.DungeonID = nextAreaData.AreaInfo.Index;
		dungeonState_.Point = 0;
		dungeonState_.InitCount = 0;
		dungeonState_.SMissionState = 0;

		// The owning field is looked up in the table by the next dungeon's ID, so it can be a
		// different field from the one the cleared dungeon belongs to.
		FieldTableInfo fieldInfo_ = GetFieldInfo( nextAreaData.AreaInfo.Index );
		if ( fieldInfo_ == null )
		{
			// 테이블에 넘어갈 필드 존재 하지 않는다...
			NSDebug.DebugLogError("AdventureFieldInfo fieldInfo_ == null이다. nextAreaData.AreaInfo.Index에 해당하는 필드 정보가 없다.");
			return ;
		}

		// dungeonState_.ParentField가 던전테이블의 부모 fieldId를 갖고 있도록 수정 
		eNetData.Common.FieldState fieldState_ = GetFieldState(fieldInfo_.FieldType, fieldInfo_.Index);
		// ParentField defaults to the area's parent field index; it is replaced by the table field
		// index only when a new FieldState is created below.
		dungeonState_.ParentField = nextAreaData.ParantFieldInfo.Index;

		// When the next dungeon opens a new field, a FieldState with RewardState false is appended
		// as well. The dungeon lookups go through FieldState entries, so the new dungeon would not
		// be found without it.
		if (fieldState_ == null )
		{
			fieldState_ = new FieldState();
			fieldState_.FieldId = fieldInfo_.Index;
			fieldState_.FieldType = fieldInfo_.FieldType;
			fieldState_.RewardState = false;

			dungeonState_.ParentField = fieldInfo_.Index;

			_userDungeonData.Field_List.Add(fieldState_);
		}

		// 유저의 던전 상태에 추가
		_userDungeonData.Dungeon_List.Add(dungeonState_);


		// Re-sorting keeps both lists ascending by ID after the appends.
		Sort_FieldList();
		Sort_DungoenList();
	}

	/// <summary>
	/// Returns the NextDungeonTable of the first area whose index matches within a field of the
	/// given type, or -1. The inner break leaves only the area loop. The outer loop stops once a
	/// value other than -1 is found, so a match whose NextDungeonTable is -1 lets the search
	/// continue.
	/// </summary>
	public int GetNextDungeonID( int fieldType_, int dungeonIndex_, List< AdventureFieldData > fieldInfo_ )
    {
		int nextDungeonId_ = -1;

		if( fieldInfo_ == null )
		{
			return nextDungeonId_;
		}

        foreach( AdventureFieldData field in fieldInfo_ )
        {
			foreach(AdventureAreaData area in field.AreaList)
			{
				if ( area.AreaInfo.Index == dungeonIndex_  && field.FieldInfo.FieldType == fieldType_ )
				{
					nextDungeonId_ = area.AreaInfo.NextDungeonTable ;
					break;
				}
			}

			if ( nextDungeonId_ != -1 )
			{
				break;
			}
        }

		return nextDungeonId_;
    }

	/// <summary>
	/// Resolves the type's list from the singleton and delegates to the three-argument overload; an
	/// unknown type gives -1.
	/// </summary>
	public int GetNextDungeonID( int fieldType_, int dungeonIndex_ )
    {
        List< AdventureFieldData > fieldInfo = null;
        switch ((eFieldType)fieldType_)
        {
            case eFieldType.NORMAL : fieldInfo = ns.Single<GameInfo>.Instance.Adventure.NormalFieldList; break;
            case eFieldType.HARD : fieldInfo =  ns.Single<GameInfo>.Instance.Adventure.HardFieldList; break;
            case eFieldType.DAYOFWEEK : fieldInfo =  ns.Single<GameInfo>.Instance.Adventure.DayOfWeekFieldList; break;
        }

        if( fieldInfo == null )
        {
            return -1;
        }

		// 다음 던전이 있는지 확인해본다.
		int nextDungeonId_ = ns.Single<GameInfo>.Instance.Adventure.GetNextDungeonID( fieldType_, dungeonIndex_, fieldInfo);

		return nextDungeonId_;
    }


    // 필드 테이블에서 output이 1인 던전인지 확인한다
    public bool IsOutputDungeon( int fieldType_, int dungeonIndex_ )
    {
        // Returns true when the dungeon ID appears in the DungeonIndex list of any area's parent
        // field within the loaded list for that type. Load keeps only IsOutput 0 fields, so only
        // those fields' dungeons can match. The scan does not stop at the first match.
        List< AdventureFieldData > fieldInfo = null;
        switch ((eFieldType)fieldType_)
        {
            case eFieldType.NORMAL : fieldInfo = ns.Single<GameInfo>.Instance.Adventure.NormalFieldList; break;
            case eFieldType.HARD : fieldInfo =  ns.Single<GameInfo>.Instance.Adventure.HardFieldList; break;
            case eFieldType.DAYOFWEEK : fieldInfo =  ns.Single<GameInfo>.Instance.Adventure.DayOfWeekFieldList; break;
        }

        if( fieldInfo == null )
        {
            return false;
        }

        bool bIsOutput_ = false ;

        foreach( AdventureFieldData field in fieldInfo )
        {
            foreach( AdventureAreaData area in field.AreaList )
            {
                if( area.ParantFieldInfo.DungeonIndex != null )
                {
                    for( int i_=0; i_<area.ParantFieldInfo.DungeonIndex.Count ; ++i_ )
                    {
                        if( area.ParantFieldInfo.DungeonIndex[i_] == dungeonIndex_ )
                        {
                            bIsOutput_ = true;
                        }
                    }
                }
            }
        }

        return bIsOutput_;
    }

    // 던전 클리어 포인트 저장 
	public void SetClearPoint(int fieldType_, int dungeonIndex_, int clearPoint_)
	{
		// Keeps the highest point ever reached and counts a clear on every call. For example,
		// Point 2 becomes 3 with clearPoint 3 and stays 2 with clearPoint 1, and ClearCount rises
		// by one either way. An unreached dungeon is ignored.
		DungeonState dungeonState_ = GetDungeonState( fieldType_, dungeonIndex_ );

		if( dungeonState_ != null )
		{
			if( dungeonState_.Point < clearPoint_)
			{
				dungeonState_.Point = clearPoint_;
			}
            dungeonState_.ClearCount++;

		}	
	}

    public void SetSubMissionClear(int fieldType_, int dungeonIndex_, bool SubMissionClear_)
    {
        // Moves SMissionState only from 0 to 1, and only when the mission was cleared. States 1
        // and 2 and any other value stay unchanged, so a reward already taken is not reopened.
        NSDebug.DebugLog("##### SubMissionClear_ " + SubMissionClear_);
        DungeonState dungeonState_ = GetDungeonState( fieldType_, dungeonIndex_ );

        if (dungeonState_ != null)
        {
            switch (dungeonState_.SMissionState)
            {
                case 0: if (SubMissionClear_)
                    {
                        dungeonState_.SMissionState = 1;
                    }
                    break;
                case 1: break; // 이미 달성.
                case 2: break; // 이미 획득. 
                default: break;
            }
        }
    }

    public void SetSubMissionState(int fieldType_, int dungeonIndex_, int SubMissionState)
    {
        // Overwrites SMissionState with any value without the checks SetSubMissionClear makes;
        // unreached dungeons are ignored.
        DungeonState dungeonState_ = GetDungeonState( fieldType_, dungeonIndex_ );

        if (dungeonState_ != null)
        {
            dungeonState_.SMissionState = SubMissionState;
        }
    }

    // 모험 필드 / 던전 정보 가져오기
    public List<AdventureFieldData> GetFieldDataList( eFieldType fieldType_ )
    {
        // Unlike the singleton-based lookups elsewhere, this returns this instance's own lists;
        // any other type gives null.
        switch( fieldType_ )
        {
            case eFieldType.NORMAL :    return _normalFieldList;
            case eFieldType.HARD :      return _hardFieldList;
            case eFieldType.DAYOFWEEK : return _dayofWeekFieldList;
            default: return null;
        }
    }
    
	// 던전 Index에 해당하는 AdventureAreaData를 찾아줌.
	// 이 함수는 정보 읽기 전용으로 쓰여짐.
	public AdventureAreaData GetDungeonData( int dungeonIndex_ )
	{
		// Takes the field type from the table's field row for this dungeon, then searches that
		// type's loaded list; returns null when either step fails.
		FieldTableInfo fieldTableInfo_ = GetFieldInfo( dungeonIndex_ );
		if( fieldTableInfo_ == null )
		{
			return null;
		}

		List<AdventureFieldData> fieldInfo_ = GetFieldDataList( (eFieldType)fieldTableInfo_.FieldType );
		if( fieldInfo_ == null )
		{
			return null;
		}

		// 던전 정보 찾기
		foreach( AdventureFieldData field in fieldInfo_ )
		{
			foreach(AdventureAreaData area in field.AreaList)
			{
				if ( area.AreaInfo.Index == dungeonIndex_ && field.FieldInfo.FieldType == fieldTableInfo_.FieldType )
				{
					return area;
				}
			}
		}

		return null ;
	}

	// 모험 던전 Index에 해당하는 AdventureAreaData를 찾아줌. 
	public AdventureAreaData GetDungeonData( int fieldType_, int dungeonIndex_, List< AdventureFieldData > fieldInfo_ )
	{
		// Searches only the supplied list; the type check skips areas in fields of another type.
		if( fieldInfo_ == null )
		{
			return null;
		}
		
		// 던전 정보 찾기
		foreach( AdventureFieldData field in fieldInfo_ )
		{
			foreach(AdventureAreaData area in field.AreaList)
			{
				if ( area.AreaInfo.Index == dungeonIndex_ && field.FieldInfo.FieldType == fieldType_ )
				{
					return area;
				}
			}
		}
		
		return null;
	}

	public string GetSpriteNameByAdmissionType( int admissionType_ )
	{
		// Returns the icon of the first money row whose type equals the admission type, or an
		// empty string if none does.
		foreach( MoneyInfo money_ in DbManager.Instance._data_Money._dataList )
		{
			if( admissionType_ == money_.type )
			{
				return money_.icon;
			}
		}

		return string.Empty;
	}

	// 테이블에 던전의 index를 이용해 필드 정보 가져오기
	public FieldTableInfo GetFieldInfo( int dungeon_index_ )
	{
		// Scans every field table row, including the IsOutput rows that Load skips, and returns
		// the first row whose DungeonIndex contains the ID; returns null otherwise.
		foreach (FieldTableInfo field in DbManager.Instance._data_FieldTable._dataList)
		{
			foreach (int dungeonID in field.DungeonIndex)
			{
				if (dungeonID == dungeon_index_)
				{
					return field;
				}
			}
		}

		return null ;
	}

    public bool UseItem_ByDungeonTable(int FieldType_, int DungeonIndex)
    {
        // Only stamina admission can succeed: when the user has at least Admission_Value stamina,
        // it is deducted and true is returned. Cash and Gold admission only log and return false.
        // An unknown type or a dungeon missing from the loaded lists also returns false.
        bool isSuccess_ = false;
        List<AdventureFieldData> fieldInfo = ns.Single<GameInfo>.Instance.Adventure.GetFieldDataList((eFieldType)FieldType_);
        if (fieldInfo != null)
        {
            AdventureAreaData dungeonData = ns.Single<GameInfo>.Instance.Adventure.GetDungeonData(FieldType_, DungeonIndex, fieldInfo);
            if (dungeonData != null)
            {
                UserInfo user = ns.Single<GameInfo>.Instance.User;
                if (user == null )
                {
                    NSDebug.DebugLog("UserInfo user == null");
                }

                switch ((eDetailItemType)dungeonData.AreaInfo.Admission_Type)
                {
                    case eDetailItemType.Cash:
                        NSDebug.DebugLog("Cash 처리 : TO DO LIST"); break;
                    case eDetailItemType.Gold:
                        NSDebug.DebugLog("Gold 처리 : TO DO LIST"); break;
                    case eDetailItemType.Stamina:
					{
                        // Stamina is deducted only after HasStamina confirms there is enough of
                        // it.
                        if (user.HasStamina(dungeonData.AreaInfo.Admission_Value))
                        {
							user.DecreaseStamina(dungeonData.AreaInfo.Admission_Value);
                            NSDebug.DebugLog("스테미니 사용 완료 : " + user.Stamina.ToString()); isSuccess_ = true;
                        }
                        else
                        {
                            NSDebug.DebugLogError("user.HasStamina == false"); }
					}
                        break;
                }
            }
        }
        return isSuccess_;
    }

    /// <summary>
    /// True when any state with this DungeonID has a Point above 0; field type is not checked.
    /// </summary>
    public bool GetDungeonClearInfo(int dunIndex)
    {
        for (int i = 0; i < _userDungeonData.Dungeon_List.Count; i++)
        {
            if (_userDungeonData.Dungeon_List[i].DungeonID == dunIndex && _userDungeonData.Dungeon_List[i].Point > 0)
            {
                return true;
            }
        }

        return false;
    }

	// 던전 몬스터 전투력 합산 
	public int GetMonsterFightingPower_ByDungeonIndex( int dungoen_index )
	{
		// Sums the monster table's fighting power for each non-null entry of the dungeon's NPC
		// list, skipping null entries. Example: two monsters with 100 and 250 give 350, and an
		// unknown dungeon gives 0.
		int monsterFighingPower_ = 0;
		AdventureAreaData dungeonData = ns.Single<GameInfo>.Instance.Adventure.GetDungeonData(dungoen_index);
		if (dungeonData != null)
		{
			GameData_MonsterTable _monsterTable = DbManager.Instance._data_MonsterTable;
			
			List<MonsterInfo> npcList = dungeonData.GetNpcList(1);
			if( npcList != null )
			{
				for (int k = 0; k < npcList.Count; ++k)
				{
					MonsterInfo monster_ = npcList[k];
					if (monster_ == null)
					{
						continue;
					}

					if (_monsterTable != null)
					{
						monsterFighingPower_ = monsterFighingPower_ + _monsterTable.GetFightingPower(monster_.Index);
					}
					else
					{
						NSDebug.DebugLog("_monsterTable == null");
					}
				}
			}
		}

		return monsterFighingPower_;
	}


	/// <summary>
	/// 테이블 조건에 의한 던전 입장 가능 조건 확인
	/// </summary>
	public bool AvailableDungeon(FieldTableInfo fieldInfo, DungeonTableInfo dungeonInfo, out string err) 
	{
		// Checks run in order. A missing user or missing string table returns false with err still
		// null. A missing field or dungeon, a locked dungeon, or a user level below
		// Limitation_PlayerLevel each set a localized message. Example: Level 9 against a limit of
		// 10 fails with the level message.
		err = null;

		if (_refUser == null || DbManager.Instance == null || DbManager.Instance._data_String == null)
		{
			return false;
		}

		if ( fieldInfo == null || dungeonInfo == null)
		{
			err = StringUtil.GetString("Dungeon_NoDungeonInfo");
			return false;
		}

		// 나타나지 않는 던전입니다.
		if( hasUnLocked_Dungeon( fieldInfo.Index, fieldInfo.FieldType, dungeonInfo.Index )  == false )
		{
			err = StringUtil.GetString("Pop_invisibility_entrance");
			return false;
		}

		// 플레이어어 레벨로 입장가능
		if (_refUser.Level < dungeonInfo.Limitation_PlayerLevel)
		{
			err = string.Format("{0}\n\n{1}", StringUtil.GetString("Pop_Limitation_PlayerLevel", dungeonInfo.Limitation_PlayerLevel.ToString()),
				StringUtil.GetString("Pop_Warning_Limitation_PlayerLevel"));
			return false;
		}

		return true;
	}

	/// <summary>
	/// Sums Point over every DungeonState of all field types, and Setup logs this total. Example:
	/// points 3, 2 and 0 give 5.
	/// </summary>
	public int GetTotalDungeonClearPoint()
	{
		if (_userDungeonData == null)
		{
			return 0;
		}

		if (_userDungeonData.Dungeon_List == null)
		{
			return 0;
		}

		int totalDungeonPoint_ = 0;

		foreach (DungeonState dungeonState in _userDungeonData.Dungeon_List)
		{
			totalDungeonPoint_ += dungeonState.Point;
		}

		return totalDungeonPoint_;
	}

    // 현재 보상단계
    public int GetCurRewardStep()
    {
        // Reads the claimed reward step stored on the server data; returns 0 when the data or its
        // RewardState is missing.
        if( _userDungeonData == null )
        {
            NSDebug.DebugLog("_userDungeonData == null");
            return 0;
        }
        
        if( _userDungeonData.RewardState == null )
        {
            NSDebug.DebugLog("_userDungeonData.RewardState == null");
            return 0;
        }

        int curStep_ = _userDungeonData.RewardState.StepIndex;
        return curStep_;
    }
    
    // 보상단계값을 설정해준다.
    public void SetCurRewardStep(int curStep)
    {
        // Writes the step onto the shared RewardState; does nothing when the data or RewardState
        // is missing.
        if( _userDungeonData == null )
        {
            NSDebug.DebugLog("_userDungeonData == null");
            return ;
        }
        
        if( _userDungeonData.RewardState == null )
        {
            NSDebug.DebugLog("_userDungeonData.RewardState == null");
            return ;
        }

        _userDungeonData.RewardState.StepIndex = curStep;
   
        return ;
    }

	// 다음 보상단계값을 설정해준다.
	public void SetNextRewardStep()
	{
        // Advances only when the reward table has rows; the new value comes from
        // GetNextRewardStep.
        if( DbManager.Instance._data_StarGetReward._dataList == null )
        {
            NSDebug.DebugLog("DbManager.Instance._data_StarGetReward._dataList == null" );
            return ;
        }

        if( DbManager.Instance._data_StarGetReward._dataList.Length < 1 )
        {
            NSDebug.DebugLog("DbManager.Instance._data_StarGetReward._dataList.Length < 1" );
            return ;
        }

        SetCurRewardStep(GetNextRewardStep());
    }

	//다음 보상단계 값을 구한다.
	public int GetNextRewardStep()
	{		
		// Takes the smallest table index above the current step. Example: indices 10, 20 and 30
		// with current step 10 give 20. When no larger index exists, the value returned equals the
		// current step.
		int curStep_ = GetCurRewardStep();

		// Sorting a copy leaves the table array itself in its original order.
		List<StarGetRewardInfo> originalList = new List<StarGetRewardInfo>(DbManager.Instance._data_StarGetReward._dataList);
		List<StarGetRewardInfo> copyList = new List<StarGetRewardInfo>(originalList);
		copyList.Sort(new SortAsc_RewardStep());

		// ExistNextRewardStep reads the same table and the same current step, so the scan below
		// runs only when a larger index is present.
		if (ExistNextRewardStep())
		{
			foreach( StarGetRewardInfo starGetRewardTable in copyList )
			{
				// starValue(curStep)보다 큰 보상목록 중 가장 작은 단계를 가져온다.
				if( curStep_ < starGetRewardTable.index )
				{
					curStep_ = starGetRewardTable.index;
					break;
				}
			}
			return curStep_;
		}

		return curStep_++;
	}

	public int[] GetNextRewardSteps(int rewardSlotcount)
	{
		int[] slotValues = new int[rewardSlotcount];

		List<StarGetRewardInfo> originalList = new List<StarGetRewardInfo>(DbManager.Instance._data_StarGetReward._dataList);
		List<StarGetRewardInfo> copyList = new List<StarGetRewardInfo>(originalList);
		copyList.Sort(new SortAsc_RewardStep());


		for (int i = 0; i <= copyList.Count; i++)
		{
		}

		return slotValues;
	}

	//아직 받지 못한 보상단계가 있는지?
	public bool ExistNextRewardStep()
	{
		// True when any reward row has an index above the current step; false when the table is
		// missing or empty.
		if (DbManager.Instance._data_StarGetReward._dataList == null)
		{
			NSDebug.DebugLog("DbManager.Instance._data_StarGetReward._dataList == null");
			return false;
		}

		if (DbManager.Instance._data_StarGetReward._dataList.Length < 1)
		{
			NSDebug.DebugLog("DbManager.Instance._data_StarGetReward._dataList.Length < 1");
			return false;
		}
		
		int curStep_ = GetCurRewardStep();

		List<StarGetRewardInfo> originalList = new List<StarGetRewardInfo>(DbManager.Instance._data_StarGetReward._dataList);
		List<StarGetRewardInfo> copyList = new List<StarGetRewardInfo>(originalList);
		copyList.Sort(new SortAsc_RewardStep());

		bool isExistRewardStep = false;
		foreach( StarGetRewardInfo starGetRewardTable in copyList )
		{
			//보상을 받지못한 단계가 있다면
			if( curStep_ < starGetRewardTable.index )
			{				
				isExistRewardStep = true;
				break;
			}
		}

		return isExistRewardStep;
	}

	//최소 값이 몇인지?
	public int GetMinRewardStep()
	{
		// Returns the smallest index after an ascending sort, or 0 when the table is missing or
		// empty.
		if (DbManager.Instance._data_StarGetReward._dataList == null)
		{
			NSDebug.DebugLog("DbManager.Instance._data_StarGetReward._dataList == null");
			return 0;
		}

		if (DbManager.Instance._data_StarGetReward._dataList.Length < 1)
		{
			NSDebug.DebugLog("DbManager.Instance._data_StarGetReward._dataList.Length < 1");
			return 0;
		}

		List<StarGetRewardInfo> originalList = new List<StarGetRewardInfo>(DbManager.Instance._data_StarGetReward._dataList);
		List<StarGetRewardInfo> copyList = new List<StarGetRewardInfo>(originalList);
		copyList.Sort(new SortAsc_RewardStep());
		
		return copyList[0].index;
	}


	//최대 값이 몇인지?
	public int GetMaxRewardStep()
	{
		// Returns the largest index after an ascending sort, or 0 when the table is missing or
		// empty.
		if (DbManager.Instance._data_StarGetReward._dataList == null)
		{
			NSDebug.DebugLog("DbManager.Instance._data_StarGetReward._dataList == null");
			return 0;
		}
		
		if (DbManager.Instance._data_StarGetReward._dataList.Length < 1)
		{
			NSDebug.DebugLog("DbManager.Instance._data_StarGetReward._dataList.Length < 1");
			return 0;
		}

		List<StarGetRewardInfo> originalList = new List<StarGetRewardInfo>(DbManager.Instance._data_StarGetReward._dataList);
		List<StarGetRewardInfo> copyList = new List<StarGetRewardInfo>(originalList);
		copyList.Sort(new SortAsc_RewardStep());

		return copyList[copyList.Count-1].index;
	}

	// 현재 보상 단계에 맞는 StarGetRewardInfo을 구한다.
	public StarGetRewardInfo GetStarGetRewardInfo_ByCurRewardStep()
	{
		// Uses the next step's row and falls back to the highest step's row when the next step has
		// no row.
		StarGetRewardInfo starGetRewardInfo = null;

		starGetRewardInfo = GetStarGetRewardInfo(GetNextRewardStep());

		// 없으면 최대 보상단계의 정보를 쓴다.
		if( starGetRewardInfo == null )
		{
			starGetRewardInfo = GetStarGetRewardInfo( GetMaxRewardStep() );
		}

		return starGetRewardInfo;
	}

	// 보상단계에 따른 tableInofo를 구한다. 
	public StarGetRewardInfo GetStarGetRewardInfo(int index)
	{
		// Returns the first row whose index equals the step, or null when there is no such row or
		// the table is missing or empty.
		if (DbManager.Instance._data_StarGetReward._dataList == null)
		{
			NSDebug.DebugLog("DbManager.Instance._data_StarGetReward._dataList == null");
			return null;
		}

		if (DbManager.Instance._data_StarGetReward._dataList.Length < 1)
		{
			NSDebug.DebugLog("DbManager.Instance._data_StarGetReward._dataList.Length < 1");
			return null;
		}

        List<StarGetRewardInfo> originalList = new List<StarGetRewardInfo>(DbManager.Instance._data_StarGetReward._dataList);
        List<StarGetRewardInfo> copyList = new List<StarGetRewardInfo>(originalList);
        copyList.Sort(new SortAsc_RewardStep());

		StarGetRewardInfo starGetRewardInfo = null;
		foreach (StarGetRewardInfo starGetRewardTable in copyList)
		{
			if (index == starGetRewardTable.index)
			{
				starGetRewardInfo = starGetRewardTable;
				break;
			}
		}

		return starGetRewardInfo;
	}

	//던전 스틱스 아이템 적용
	public void ApplyPointItem(eDetailItemType type, int amount)
	{
		// Gold and Cash are added to the user. Stamina is added and then the "Stamina" timer is
		// stopped once stamina is full. Other types are ignored.
		switch (type)
		{
			case eDetailItemType.Gold:
				ns.Single<GameInfo>.Instance.User.IncreaseGold(amount);
				break;
			case eDetailItemType.Cash:
				ns.Single<GameInfo>.Instance.User.IncreaseCash(amount);
				break;
			case eDetailItemType.Stamina:
                {
					ns.Single<GameInfo>.Instance.User.IncreaseStamina(amount);
                
                    if (ns.Single<GameInfo>.Instance.User.IsFullStamina)
                    {
						GameTimer.Instance.Stop("Stamina");
                    }
                }
				break;
		}
	}

	// 출력 순서 : 미수령 -> 수령
	public List<StarGetRewardInfo> GetStarGetRewardInfoList()
	{
		// Builds the list with unclaimed rows (index above the current step) first and claimed
		// rows after, each group ascending. Example: indices 10, 20 and 30 at step 20 give 30, 10,
		// 20.
		List<StarGetRewardInfo> starGetRewardInfoList = new List<StarGetRewardInfo>();
		
		List<StarGetRewardInfo> originalList = new List<StarGetRewardInfo>(DbManager.Instance._data_StarGetReward._dataList);
		List<StarGetRewardInfo> copyList = new List<StarGetRewardInfo>(originalList);
		copyList.Sort(new SortAsc_RewardStep());

		foreach (StarGetRewardInfo starGetRewardTable in copyList)
		{
			if (GetCurRewardStep() < starGetRewardTable.index)
			{
				// 미수령
				starGetRewardInfoList.Add(starGetRewardTable);
			}
		}

		foreach (StarGetRewardInfo starGetRewardTable in copyList)
		{
			if (GetCurRewardStep() >= starGetRewardTable.index)
			{
				// 수령
				starGetRewardInfoList.Add(starGetRewardTable);
			}
		}

		return starGetRewardInfoList;
	}

    //요일 던전은 이전 요일 던전이 클리어 횟수를 모두 사용했는 지 체크한다
    public bool isLockDayOfWeekDungeon(int fieldIndex, int fieldType, int dungeonIndex)
    {
        // Returns true (locked) only when the previous dungeon has a state whose ClearCount is
        // below its Day_Clear_Count. For example, Day_Clear_Count 3 with ClearCount 1 locks, and
        // ClearCount 3 unlocks. A dungeon with InitCount above 0 counts as unlocked. So does a
        // dungeon with no previous dungeon (a negative index), a missing table row for the
        // previous dungeon, or a previous dungeon without a state.
        DungeonState dungeondata = GetDungeonState(fieldType, dungeonIndex);
        if(null != dungeondata)
        {
            //나타났으니까 무조건 들어갈 수 있다
            if (0 < dungeondata.InitCount) return false;
        }

        //이전 던전이 없으면 무조건 들어간다
        int prevDungeonIndex = DbManager.Instance._data_FieldTable.getPrevDungeonIndex(fieldIndex, dungeonIndex);
        if (0 > prevDungeonIndex) return false;

        //이전 요일 던전이 일일 클리어 횟수를 모두 사용했는 지 체크한다
        bool isLock = false;
        DungeonTableInfo dungeonInfoTable_ = DbManager.Instance._data_DungeonTable.GetDungeonInfo(prevDungeonIndex);
        if (null == dungeonInfoTable_) return false;

        DungeonState prevDungeonData = GetDungeonState(fieldType, prevDungeonIndex);
        if (null != prevDungeonData && dungeonInfoTable_.Day_Clear_Count > prevDungeonData.ClearCount)
        {
            isLock = true;
        }

        return isLock;
    }

    //------------------------------------------------------------------------
    // 정렬용 Class
    //------------------------------------------------------------------------
    
    // Comparer가 내림차순일 것 같지만 다른 요소와 비교해서 반환으로 나오는 수가 음수면 앞의 요소가 더 작은값으로 판단하여 작은 요소를 위로 올린다. 
    public class SortAsc_FieldId : System.Collections.IComparer, System.Collections.Generic.IComparer<FieldState> 
    {
        /// <summary>
        /// Orders FieldState entries ascending by FieldId; the List.Sort call in Sort_FieldList
        /// uses this generic overload.
        /// </summary>
        public int Compare( FieldState x, FieldState y )
        {
            return x.FieldId.CompareTo(y.FieldId);
        }
        
        public int Compare( System.Object x, System.Object y )
        {
            return Compare( (FieldState)y, (FieldState)x );
        }
    }


	public class SortAsc_DungeonID : System.Collections.IComparer, System.Collections.Generic.IComparer<DungeonState> 
	{
		/// <summary>
		/// Orders DungeonState entries ascending by DungeonID for Sort_DungoenList.
		/// </summary>
		public int Compare( DungeonState x, DungeonState y )
		{
			return x.DungeonID.CompareTo(y.DungeonID);
		}
		
		public int Compare( System.Object x, System.Object y )
		{
			return Compare( (DungeonState)y, (DungeonState)x );
		}
	}



    public class SortAsc_RewardStep : System.Collections.IComparer, System.Collections.Generic.IComparer<StarGetRewardInfo>
    {
        /// <summary>
        /// Orders reward rows ascending by index; the min, max and next-step lookups rely on this
        /// order.
        /// </summary>
        public int Compare( StarGetRewardInfo x, StarGetRewardInfo y )
        {
            return x.index.CompareTo(y.index);
        }
        
        public int Compare( System.Object x, System.Object y )
        {
            return Compare( (StarGetRewardInfo)y, (StarGetRewardInfo)x );
        }
    }

}
