/*
 * Tracks event missions. Initialize turns each row of the event table into a MissionEventData,
 * Setup applies server progress matched by Index, and event_KillMonster and event_ObtainItem
 * advance every unfinished entry with the matching goal. Progress is clamped to each entry's
 * goal_value, and an entry is marked completed when it reaches that value. The reward count and
 * the update message change only when some entry progressed. SetReward records a claim, and
 * IsAvailableReward reports whether any completed entry is still unclaimed.
 */
using eGOAl_TYPE = eMissionEventGoalType;
using NET_RES_CODE = eNetData.Common.eMissionResCode;
using System.Collections.Generic;


/// <summary>
/// Per-mission state for one event: its table row, its progress, and the completed and claimed
/// flags.
/// </summary>
public class MissionEventData
{
  private MissionEventInfo _info;
  private int _id;
  private int _value;
  private bool _complete;
  private bool _getReward;

  public MissionEventData(MissionEventInfo info)
  {
    _info = info;
    // A null row gives ID 0, which FindData never matches because it requires an id above zero.
    _id = (info != null) ? info.index : 0;
    _value = 0;
    _complete = false;
    _getReward = false;
  }
 
  // getter
  public int ID
  {
    get { return _id; }
  }

  public int Value
  {
    get { return _value; }
    set { _value = value; }
  }

  // 완료 여부.
  public bool IsCompleted
  {
    get { return _complete; }
    set { _complete = value; }
  }

  public bool IsGetReward
  {
    get { return _getReward; }
    set { _getReward = value; }
  }


  public MissionEventInfo GetInfo()
  {
    return _info;
  }

  public bool IsNull()
  {
    return (_info == null);
  }

  public void Setup(eNetData.Common.MissionData info)
  {
    // A null record is ignored; otherwise progress and both flags are copied as sent.
    if (info != null)
    {
      _value = info.Value;
      _complete = info.IsCompleted;
      _getReward = info.IsReward;
    }
  }

  public void Reset()
  {
    _value = 0;
    _complete = false;
    _getReward = false;
  }

  public void Complete()
  {
    _complete = true;
  }

  public void Reward()
  {
    _getReward = true;
  }
}


public class MissionEvent : GameInfoEntity
{
  private int _totalRewardCount = 0;
  private bool _loaded = false;
  
  private float _lastGetRewardTime = 0;

  // track
  private List<MissionEventData> _data = new List<MissionEventData>();

  private NET_RES_CODE _missionResCode = NET_RES_CODE.E_MISSION_RES_NONE;

  public NET_RES_CODE MissionResCode
  {
    get { return _missionResCode; }
    set { _missionResCode = value; }
  }
  
  public void Initialize()
  {
    if (_loaded || DbManager.Instance._data_MissionEvent == null)
      return;

    _missionResCode = NET_RES_CODE.E_MISSION_RES_NONE;

    MissionEventInfo[] events = DbManager.Instance._data_MissionEvent._dataList;
    // Clears the list before rebuilding, so entries kept through Reset are replaced rather than
    // appended to.
    _data.Clear();
    for (int i = 0; i < events.Length; ++i)
    {
      MissionEventData data = new MissionEventData(events[i]);
      _data.Add(data);
    }

    UpdateRewardCount();
    _loaded = true;
  }

  /// <summary>
  /// Keeps the definitions but sets _loaded false, so calling Initialize afterwards rebuilds the
  /// entries.
  /// </summary>
  public void Reset()
  {
    _loaded = false;

    if (_data != null)
    {
      foreach (MissionEventData data in _data)
      {
        data.Reset();
      }
    }

    _totalRewardCount = 0;
    _lastGetRewardTime = 0f;

    _missionResCode = NET_RES_CODE.E_MISSION_RES_NONE;
  }
  


  private void UpdateRewardCount()
  {
    _totalRewardCount = 0;

    for (int i = 0; i < _data.Count; ++i)
    {
      MissionEventData data = _data[i];
      if (data.IsNull() == true)
        continue;

      if (data.IsCompleted == true && data.IsGetReward == false)
      {
        _totalRewardCount++;
      }
    }
  }

  // external setup
  public void Setup(eNetData.Common.RES_MISSION_LOAD data)
  {
    if (_loaded == false)
      Initialize();

    // A null response or event block leaves the entries at their table defaults.
    if (data == null || data.missionEvent == null)
      return;

    for (int i = 0; i < data.missionEvent.mission.Count; ++i)
    {
      if(data.missionEvent.mission[i] == null)
        continue;
      
      eNetData.Common.MissionData iData = data.missionEvent.mission[i];
      MissionEventData info = FindData(iData.Index);
      if (info != null)
        info.Setup(iData);
    }
  }

  public List<MissionEventData> GetList()
  {
    return _data;
  }
  
  public bool IsAvailableReward()
  {
    foreach(MissionEventData mData in _data)
    {
      // Returns on the first completed, unclaimed entry and changes no state.
      if(mData.IsCompleted == true && mData.IsGetReward == false)
        return true;
    }
    
    return false;
  }

  public MissionEventData FindData(int id)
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

  public bool IsGetRewardCooltime()
  {
    if (_lastGetRewardTime <= 0f)
      return false;

    if (UnityEngine.Time.realtimeSinceStartup - _lastGetRewardTime >= 0.7f)
      return false;

    return true;
  }



  public void SetReward(int id)
  {
    MissionEventData data = FindData(id);
    if (data != null)
    {
      // Only the claim flag is set; completion is decided by UpdateMissionEvent or by server data.
      data.Reward();
      
      UpdateRewardCount();
    }
  }



  public void SetLastGetRewardTime()
  {
    _lastGetRewardTime = UnityEngine.Time.realtimeSinceStartup;
  }

  void SetValue(MissionEventData data, int val)
  {
    if (data != null)
    {
      // Clamps to 0..goal_value: with goal 5 and Value 4, adding 3 gives 7 and stores 5, and a
      // negative sum stores 0.
      data.Value = UnityEngine.Mathf.Clamp(val, 0, data.GetInfo().goal_value);
    }
  }

  void IncValue(MissionEventData data)
  {
    if (data != null)
    {
      SetValue(data, data.Value + 1);
    }
  }

  void IncValue(MissionEventData data, int amount)
  {
    if (data != null)
    {
      SetValue(data, data.Value + amount);
    }
  }

  
  delegate void MissionEventProcessCallback( MissionEventData data );
  void UpdateMissionEvent( eGOAl_TYPE missionachieveType, MissionEventProcessCallback cb )
  {
    if ( cb == null ) {
      return;
    }

    int updatedCount = 0;
    for ( int i = 0; i < _data.Count; ++i )
    {
      MissionEventData data = _data[i];
      if ( data == null ) {
        continue;
      }

      MissionEventInfo info = data.GetInfo();
      if ( info == null || info.goal != missionachieveType ) {
        continue;
      }

      // Completed entries are skipped entirely, so their values stay fixed.
      if ( data.IsCompleted ) {
        continue;
      }

      bool isUpdated = false;

      // 자동 갱신.
      if( data.Value < info.goal_value )
      {
        isUpdated = true;

        cb(data);
      }
      
      // With goal 3 and Value 2, one kill raises Value to 3 and marks the entry completed in the
      // same pass.
      if ( data.Value >= info.goal_value ) {
        
        data.IsCompleted = true;
        isUpdated = true;
      }

      if ( isUpdated == true ) {
        updatedCount++;
      }
    }

    // The reward count and the message go out only when at least one entry progressed or
    // completed.
    if ( updatedCount > 0 ) {
      UpdateRewardCount();
      
      ns.Single<MessageSender>.Instance.SendMessage(eMessage.UpdateMissionEvent, null);
    }
  }


  // 몬스터 처치(미션 갱신)
  public void event_KillMonster()
  {
    UpdateMissionEvent( eGOAl_TYPE.E_GOAL_TYPE_KILLMONSTER, (MissionEventData data) => {
      IncValue(data);
    });
  }
  
  // 아이템 소지(미션 갱신)
  public void event_ObtainItem()
  {
    UpdateMissionEvent( eGOAl_TYPE.E_GOAL_TYPE_OBTAINITEM, (MissionEventData data) => {
      IncValue(data);
    });
  }
}
