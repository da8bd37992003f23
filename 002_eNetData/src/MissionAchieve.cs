/*
 * Tracks achievement progress on the client. Initialize builds one MissionAchieveData per row of
 * the achievement table and keeps every entry in a master list, and also in a per-category list
 * that holds the same instances. Setup applies server progress, applies a completed and rewarded
 * record to the lower levels of each reported achievement, and builds a display list with one
 * entry per achieve_id, sorted by progress. Game events enter through event_GoalRequiered, which
 * routes them to UpdateMissionAchieve to change values, flag completions and refresh the
 * unclaimed-reward count. Init must supply the alarm manager before Reset or event_GoalRequiered,
 * since both call it without a null check.
 */
using eGOAl_TYPE = eNetData.Common.eGoalType;
using NET_RES_CODE = eNetData.Common.eMissionResCode;
using ACHIEVE_TYPE = eNetData.Common.eMissionAchieveType;

using System.Collections.Generic;

public class MissionAchieve : GameInfoEntity
{
  private static class Constants
  {
    public const int maxDailyGroupIDValue = 2;
    public const int maxWeeklyGroupIDValue = 2;
    public const int maxMonthlyGroupIDValue = 2;
  }
  
  // track
  public string cityName;
  
  /// <summary>
  /// Number of entries that are completed but not yet rewarded; only UpdateRewardCount recomputes
  /// it, and Reset zeroes it.
  /// </summary>
  private int                 _totalRewardCount = 0;
  /// <summary>
  /// Guards Initialize so the table is turned into entries once; Reset clears it.
  /// </summary>
  private bool                _loaded = false;
  
  /// <summary>
  /// realtimeSinceStartup of the last claim; zero means no claim is recorded, which
  /// IsGetRewardCooltime treats as no cooldown.
  /// </summary>
  private float _lastGetRewardTime = 0;

  private AlarmManager        _alarmMgr = null;

  /// <summary>
  /// Master list of every entry, including those whose group matches none of the four categories.
  /// </summary>
  private List<MissionAchieveData> _data = new List<MissionAchieveData>();
  private List<MissionAchieveData> _battleData = new List<MissionAchieveData>();
  private List<MissionAchieveData> _advantureData = new List<MissionAchieveData>();
  private List<MissionAchieveData> _pvpData = new List<MissionAchieveData>();
  private List<MissionAchieveData> _friendData = new List<MissionAchieveData>();
  
  private NET_RES_CODE _missionResCode = NET_RES_CODE.E_MISSION_RES_NONE;

  /// <summary>
  /// Holds one entry per achieve_id, built by PrepareItem from the same instances as _data, so
  /// progress changes show here without a rebuild.
  /// </summary>
  public List<MissionAchieveData> _displayMissionAchieveList = new List<MissionAchieveData>();

  public bool firstStart = true;
 
  /// <summary>
  /// achieve_ids that PrepareItem has already handled; it skips them, so repeated calls add no
  /// duplicates.
  /// </summary>
  private List<int> _achieveIDList = new List<int>();

  public NET_RES_CODE MissionResCode
  {
    get { return _missionResCode; }
    set { _missionResCode = value; }
  }

  public void Init(AlarmManager AlarmMgr) {
    _alarmMgr = AlarmMgr;
  } 

  public void Initialize()
  {
    // Returns early when already loaded or when the achievement table is absent, leaving the lists
    // as they are.
    if (_loaded || DbManager.Instance._data_MissionAchieve == null)
      return;

    _missionResCode = NET_RES_CODE.E_MISSION_RES_NONE;

    MissionAchieveInfo[] achieves = DbManager.Instance._data_MissionAchieve._dataList;
    for (int i = 0; i < achieves.Length; ++i)
    {
      MissionAchieveData data = new MissionAchieveData(achieves[i]);
      // The group value picks the category list; entries whose group is outside the four cases are
      // kept only in _data.
      switch ((ACHIEVE_TYPE)data.GetInfo().group)
      {
        case ACHIEVE_TYPE.E_ACHIEVE_TYPE_BATTLE:
          _battleData.Add(data);
          break;
        case ACHIEVE_TYPE.E_ACHIEVE_TYPE_ADVANTURE:
          _advantureData.Add(data);
          break;
        case ACHIEVE_TYPE.E_ACHIEVE_TYPE_PVP:
          _pvpData.Add(data);
          break;
        case ACHIEVE_TYPE.E_ACHIEVE_TYPE_FRIEND:
          _friendData.Add(data);
          break;
      }
      _data.Add(data);
    }

    UpdateRewardCount();
    _loaded = true;
  }

  /// <summary>
  /// Reset clears progress and empties the loaded definition lists, and _loaded is set false, so a
  /// later Initialize call rebuilds them once.
  /// </summary>
  public void Reset()
  {
    _loaded = false;

    if (_data != null)
    {
      foreach (MissionAchieveData data in _data)
      {
        data.Reset();
      }
    }

    // Category entries are the same instances as those in _data, so each of them, and any
    // displayed entry, has Reset called more than once before the lists are emptied.
    if (_battleData != null)
    {
      foreach (MissionAchieveData data in _battleData)
      {
        data.Reset();
      }
    }

    if (_advantureData != null)
    {
      foreach (MissionAchieveData data in _advantureData)
      {
        data.Reset();
      }
    }

    if (_pvpData != null)
    {
      foreach (MissionAchieveData data in _pvpData)
      {
        data.Reset();
      }
    }

    if (_friendData != null)
    {
      foreach (MissionAchieveData data in _friendData)
      {
        data.Reset();
      }
    }

    _missionResCode = NET_RES_CODE.E_MISSION_RES_NONE;

    if (_displayMissionAchieveList != null)
    {
      foreach (MissionAchieveData data in _displayMissionAchieveList)
      {
        data.Reset();
      }
    }

    _totalRewardCount = 0;
    _lastGetRewardTime = 0f;
    _alarmMgr.Reset();
    if (_achieveIDList != null)
      _achieveIDList.Clear();

    if (_data != null)
      _data.Clear();
    if (_battleData != null)
      _battleData.Clear();
    if (_advantureData != null)
      _advantureData.Clear();
    if (_pvpData != null)
      _pvpData.Clear();
    if (_friendData != null)
      _friendData.Clear();

    if (_displayMissionAchieveList != null)
      _displayMissionAchieveList.Clear();
  }

  public void PrepareItem()
  {
    // Walks _data in table order and handles each achieve_id the first time it appears.
    for (int i = 0; i < _data.Count; ++i)
    {
      MissionAchieveInfo missionInfo = _data[i].GetInfo();
      // The id is recorded even when no entry qualifies, so a later call will not reconsider it.
      if(!_achieveIDList.Contains(missionInfo.achieve_id))
      {
        _achieveIDList.Add(missionInfo.achieve_id);
        
        // Compare accepts an entry of this achieve_id whose reward is unclaimed, whatever its
        // completion state; if no entry qualifies, nothing is added for the id.
        MissionAchieveData mData = ListExtension.Find<MissionAchieveData>(_data, (LIST_ITEM, INDEX) =>
                                                                                          {
                                                                                            return Compare(LIST_ITEM, missionInfo.achieve_id);
                                                                                          }
                                            );
        if(mData != null)
          _displayMissionAchieveList.Add(mData);
      }
    }

    // Orders the display list by progress ratio, highest first.
    _displayMissionAchieveList.Sort(CompareWithSort);
  }

  public int CompareWithSort(MissionAchieveData goal_A, MissionAchieveData goal_B)
  {
    // Float division gives ratios such as 9/10 = 0.9 and 5/10 = 0.5, and B is compared to A, so
    // 0.9 sorts first. A goal_value of zero yields infinity or NaN, not an exception.
    float compareValue_A = (float)goal_A.Value / (float)goal_A.GetInfo().goal_value;
    float compareValue_B = (float)goal_B.Value / (float)goal_B.GetInfo().goal_value;

    return compareValue_B.CompareTo(compareValue_A);
  }

  public bool Compare(MissionAchieveData data, int targetIndex)
  {
    // Both clauses require the id to match and the reward to be unclaimed, and they differ only in
    // IsCompleted, so the result is true for any unclaimed entry of that achieve_id.
    if ((data.GetInfo().achieve_id == targetIndex && data.IsCompleted && !data.IsGetReward) ||
        (data.GetInfo().achieve_id == targetIndex && !data.IsCompleted && !data.IsGetReward))
      return true;

    return false;
  }

  private void UpdateRewardCount()
  {
    // Counts from zero so repeated calls give the same total; entries without a table row are
    // skipped.
    _totalRewardCount = 0;

    for (int i = 0; i < _data.Count; ++i)
    {
      MissionAchieveData data = _data[i];
      if (data.IsNull() == true)
        continue;

      if (data.IsCompleted == true && data.IsGetReward == false)
      {
        _totalRewardCount++;
      }
    }
  }

  public void Setup(eNetData.Common.RES_MISSION_LOAD data)
  {
    // Builds the entries first if needed, so server records have targets to match.
    if (_loaded == false)
      Initialize();

    // A null response, or one without an achievement block, leaves the state unchanged, and
    // PrepareItem does not run.
    if (data == null || data.missionAchieve == null)
      return;

    for (int i = 0; i < data.missionAchieve.mission.Count; ++i)
    {
      if(data.missionAchieve.mission[i] == null)
        continue;
      
      eNetData.Common.MissionData iData = data.missionAchieve.mission[i];
      // Server records are matched by Index against the entry ID; unknown indices change nothing.
      MissionAchieveData info = FindData(iData.Index);
      if (info != null)
        info.Setup(iData);

      // Returns null when info is null, and otherwise the lower levels of the same achieve_id. For
      // example, a record for level 3 of achieve_id 7 makes levels 1 and 2 of id 7 receive a
      // completed, rewarded record.
      List<MissionAchieveData> list = FindData(info);
      if(list != null)
        SetupCompleteData(list);
    }

    // Runs after every server record is applied, so the display list is built from the updated
    // entries.
    PrepareItem();
  }

  public void SetupCompleteData(List<MissionAchieveData> data)
  {
    if(data == null)
      return;

    for(int i = 0; i < data.Count; ++i)
    {
      // Builds a synthetic server record with the value at goal and the completed, popup and
      // reward flags all set, so the lower levels pass through the same Setup path as real data.
      eNetData.Common.MissionData fakeData = new eNetData.Common.MissionData();
      fakeData.Index = data[i].ID;
      fakeData.Value = data[i].GetInfo().goal_value;
      fakeData.IsCompleted = true;
      fakeData.IsComletedPopup = true;
      fakeData.IsReward = true;

      data[i].Setup(fakeData);
    }
  }

  public List<MissionAchieveData> GetList(ACHIEVE_TYPE type)
  {
    // ALL returns the master list itself; any value not listed returns null, so callers must check
    // the result.
    switch (type)
    {
      case ACHIEVE_TYPE.E_ACHIEVE_TYPE_BATTLE:
        return _battleData;
      case ACHIEVE_TYPE.E_ACHIEVE_TYPE_ADVANTURE:
        return _advantureData;
      case ACHIEVE_TYPE.E_ACHIEVE_TYPE_PVP:
        return _pvpData;
      case ACHIEVE_TYPE.E_ACHIEVE_TYPE_FRIEND:
        return _friendData;
      case ACHIEVE_TYPE.E_ACHIEVE_TYPE_ALL:
        return _data;
      default:
        return null;
    }
  }

  public List<MissionAchieveData> FindData(MissionAchieveData data)
  {
    List<MissionAchieveData> list = new List<MissionAchieveData>();

    // A null input or an ID of zero or less gives null, while a valid entry with no lower levels
    // gives an empty list.
    if (data != null && data.ID > 0)
    {
      for (int i = 0; i < _data.Count; ++i)
      {
        // Collects only strictly lower levels of the same achieve_id; the entry passed in is
        // excluded.
        if(_data[i].GetInfo().achieve_id == data.GetInfo().achieve_id && _data[i].GetInfo().level < data.GetInfo().level)
          list.Add(_data[i]);
      }

      return list;
    }

    return null;
  }

  public MissionAchieveData FindData(int id)
  {
    if (id > 0)
    {
      for (int i = 0; i < _data.Count; ++i)
      {
        if(_data[i].ID == id)
          return _data[i];
      }
    }

    return null;
  }

  public MissionAchieveData FindData(List<MissionAchieveData> data, int id)
  {
    if (id > 0)
    {
      for (int i = 0; i < data.Count; ++i)
      {
        if(data[i].ID == id)
          return data[i];
      }
    }

    return null;
  }



  private delegate void MissionAchieveProcessCallback( MissionAchieveData data );
  /// <summary>
  /// Runs cb on every entry whose goal matches, then flags entries that have reached goal_value as
  /// completed.
  /// </summary>
  private void UpdateMissionAchieve( eGOAl_TYPE missionachieveType, MissionAchieveProcessCallback cb )
  {
    if ( cb == null ) {
      return;
    }

    int updatedCount = 0;
    for ( int i = 0; i < _data.Count; ++i )
    {
      MissionAchieveData data = _data[i];
      if ( data == null ) {
        continue;
      }

      MissionAchieveInfo info = data.GetInfo();
      if ( info == null || info.goal != missionachieveType ) {
        continue;
      }

      // cb runs before the completion check, so the values of entries that are already completed
      // still change; only the completion step is skipped for them.
      cb( data );

      if ( data.IsCompleted ) {
        continue;
      }

      bool isUpdated = false;
      // No clamping is done: with goal_value 10 and Value 8, an increment of 5 gives Value 13 and
      // marks the entry completed.
      if ( data.Value >= info.goal_value ) {
        data.IsCompleted = true;
        isUpdated = true;
      }

      if ( isUpdated == true ) {
        updatedCount++;
      }
    }

    // The reward count is recomputed only when some entry has newly completed.
    if ( updatedCount > 0 ) {
      UpdateRewardCount();
    }

    // The update message goes out on every call, even when no entry matched the goal type.
    ns.Single<MessageSender>.Instance.SendMessage(eMessage.UpdateMissionAchieve, null);
  }

  public bool IsGetRewardCooltime()
  {
    // Zero means SetLastGetRewardTime has not been called since the last Reset.
    if (_lastGetRewardTime <= 0f)
      return false;

    // The cooldown window is 0.7 seconds of real time: with a claim at 10.0, a check at 10.5
    // returns true and one at 10.7 returns false.
    if (UnityEngine.Time.realtimeSinceStartup - _lastGetRewardTime >= 0.7f)
      return false;

    return true;
  }

  public void SetReward(int id)
  {
    MissionAchieveData data = null;

    if (id > 0)
    {
      for (int i = 0; i < _data.Count; ++i)
      {
        if (_data[i].ID == id)
        {
          data = _data[i];
          break;
        }
      }
    }

    if (data != null)
    {
      // When achieve_type equals 1, the entry's Reset runs before the reward, complete and popup
      // flags are set.
      if(data.GetInfo().achieve_type == 1)
        data.Reset();
      data.Reward();
      data.Complete();
      data.CompletePopup();

      // The claimed entry no longer counts, so the total drops by one if the entry was completed
      // and unclaimed before.
      UpdateRewardCount();
    }
  }

  public void SetLastGetRewardTime()
  {
    _lastGetRewardTime = UnityEngine.Time.realtimeSinceStartup;
  }

  private void SetValue(MissionAchieveData data, int val)
  {
    if (data != null)
    {
      data.Value = val;
    }
  }

  private void SetVal(MissionAchieveData data, int val)
  {
    if (data != null)
    {
      data.Value = val;
    }
  }

  private void IncValue(MissionAchieveData data)
  {
    if (data != null)
    {
      // Adds with no upper bound; SetValue stores the sum as it is.
      SetValue(data, data.Value + 1);
    }
  }

  private void IncValue(MissionAchieveData data, int amount)
  {
    if (data != null)
    {
      SetValue(data, data.Value + amount);
    }
  }

  public void ResetMissionAchieve()
  {
    // Only recounts rewards and broadcasts; no entry is cleared, and nothing happens when the
    // master list is empty.
    if (_data.Count > 0)
    {
      UpdateRewardCount();
      
      ns.Single<MessageSender>.Instance.SendMessage(eMessage.UpdateMissionAchieve, null);
    }
  }

  public void event_GoalRequiered(eGOAl_TYPE type, int amount = 1)
  {
    // Increment goal types add amount to Value. LEVELUP replaces Value with amount, so amount 15
    // stores 15 whatever was there before. Types with a bare break, and types not listed, change
    // no entry.
    switch( type )
    {
      // 처치
      case eGOAl_TYPE.NORMALDUNGEONCLEAR:		// 일반던전 클리어
      case eGOAl_TYPE.HERODUNGEONCLEAR:		// 영웅 던전 클리어
      case eGOAl_TYPE.ELIMINATION:			// 처치완료.
        UpdateMissionAchieve(type, (MissionAchieveData data) => {
          IncValue(data, amount);
        });
        break;
      
        // 재물
      case eGOAl_TYPE.GETGOLD:				// 골드획득.
        break;

        // 전투
      case eGOAl_TYPE.ENCHANTHERO:			// 영웅 강화
      case eGOAl_TYPE.PROMOTIONHERO:			// 영웅 승진
        UpdateMissionAchieve(type, (MissionAchieveData data) => {
          IncValue(data, amount);
        });
        break;
      
      case eGOAl_TYPE.SUBMISSIONCOMPLETE:			// 수주 완료.
          break;
      
      case eGOAl_TYPE.ENCHANTSKILL:			// 스킬 강화
      case eGOAl_TYPE.ARENAPLAYCOUNT:			// 아레나 플레이 횟수
      case eGOAl_TYPE.ARENAWIN:			// 아레나 승리
      case eGOAl_TYPE.ARENALOSE:			// 아레나 패배
      case eGOAl_TYPE.GETSOCKETSTONE:			// 잭으스톤 획득
      case eGOAl_TYPE.ARENAFAIRPLAYCOUNT:			// 페어플레이 횟수
      case eGOAl_TYPE.ARENAFAIRPLAYWIN:			// 페어플레이 승리
      case eGOAl_TYPE.ARENAFAIRPLAYLOSE:			// 페어플레이 패배
      case eGOAl_TYPE.CONQUESTPLAYCOUNT:			// 정벌전 플레이 횟수
      case eGOAl_TYPE.CONQUESTAREA:			// 정벌전 구역 점령
      case eGOAl_TYPE.CONQUESTWIN:			// 정벌전 승리
      case eGOAl_TYPE.GUILDBATTLEPLAYCOUNT:			// 길드전 플레이 횟수
      case eGOAl_TYPE.GUILDBATTLEWIN:			// 길드전 승리
      case eGOAl_TYPE.ITEMSUMMON:					// 아이템 소환
        UpdateMissionAchieve(type, (MissionAchieveData data) => {
          IncValue(data, amount);
        });
        break;
      
      case eGOAl_TYPE.LEVELUP:				// 레벨업
        UpdateMissionAchieve(type, (MissionAchieveData data) => {
          SetValue(data, amount);
        });
        break;
      case eGOAl_TYPE.GETWEAPONE:			// 무기 장착
      case eGOAl_TYPE.GETARMOR:			// 방어구 장착
      case eGOAl_TYPE.COMBINESOCKETSTONE:			// 잭으스톤 합성
        break;
    }

#region 테리토리 상단바 알람 갱신.
    // The alarm refresh and both territory messages run for every goal type, including those that
    // changed no entry.
    _alarmMgr.IsAchieveReward();

    ns.Single<MessageSender>.Instance.SendMessage(eMessage.UpdateTerritoryAlarm, null);
    
    ns.Single<MessageSender>.Instance.SendMessage(eMessage.UpdateTerritoryPopup, null);
#endregion
  }

  public bool IsAvailableReward()
  {
    // The popup manager is fetched before the loop, even when no reward is found.
    PopUpManager popupManager = ns.Single<GameInfo>.Instance.Popup;
    if(_displayMissionAchieveList != null)
    {
      foreach(MissionAchieveData data in _displayMissionAchieveList)
      {
        // The first displayed entry that is completed and unclaimed is handed to the popup manager
        // before true is returned, so this check has a side effect.
        if(data.IsCompleted == true && data.IsGetReward == false)
        {
          popupManager.setMissionAchieve(data);
          return true;
        }
      }
    }
    
    return false;
  }
}
