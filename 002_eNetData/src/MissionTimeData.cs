/// <summary>
/// Holds the client state of one timed mission: its table row, its progress value, and the
/// completed, popup-shown and reward-claimed flags. Accessors fall back to 0 or false when no row
/// is attached, and Setup applies a server record.
/// </summary>
public class MissionTimeData 
{
	private MissionTimeInfo _info;
  private int _value;

  // track
  private bool _complete;
  private bool _getReward;
  private bool _CompletePopup;

  /// <summary>
  /// Leaves the row null, so IsNull is true, ID, GoalValue and Group read 0, and every type check
  /// returns false.
  /// </summary>
  public MissionTimeData()
  {
  }

  public MissionTimeData(MissionTimeInfo info)
	{
	  _info = info;
    _value = 0;
    _complete = false;
    _CompletePopup = false;
    _getReward = false;
  }

  public int ID
	{
	  get { return IsNull() ? 0 : _info.index; }
	}

	public int Value
  {
    get { return _value; }
    set { _value = value; }
  }

	public int GoalValue
  {
    get	{ return IsNull() ? 0 : _info.goal_value; }
	}

  public int Group
  {
    get { return ( IsNull() ? 0 : _info.group); }
  }

  public bool IsGroupMission
  {
    // A group mission is one whose goal is SUBMISSIONCOMPLETE; without a row the result is false.
    get { return ( !IsNull() && _info.goal == eNetData.Common.eGoalType.SUBMISSIONCOMPLETE); }
  }

  public bool IsCompleted
  {
    get { return _complete; }
    set { _complete = value; }
  }

  public bool IsCompletePopup
  {
    get { return _CompletePopup; }
    set { _CompletePopup = value; }
  }
  
  public bool IsGetReward
  {
    get { return _getReward; }
    set { _getReward = value; }
	}

	public MissionTimeInfo GetInfo()
  {
    return _info;
  }

	public bool IsNull()
  {
    return (_info == null);
  }
  
  public bool IsDailyType()
  {
    return (!IsNull() && _info.time == eNetData.Common.eTimeType.E_TIME_TYPE_DAILY);
	}

  public bool IsWeeklyType()
  {
    return (!IsNull() && _info.time == eNetData.Common.eTimeType.E_TIME_TYPE_WEEKLY);
  }
  
  public bool IsMonthlyType()
  {
	  return (!IsNull() && _info.time == eNetData.Common.eTimeType.E_TIME_TYPE_MONTHLY);
  }

  /// <summary>
  /// Like the three fixed time checks, this returns false when no row is attached.
  /// </summary>
  public bool IsSameType(eNetData.Common.eTimeType timeType)
  {
	  return (!IsNull() && _info.time == timeType);
  }
  
	public void Setup(eNetData.Common.MissionData info)
	{
		if (info == null)
	    return;

	  _value = info.Value;
		_complete = info.IsCompleted;
    _CompletePopup = info.IsComletedPopup;
		_getReward = info.IsReward;

	  // A completed record forces Value to GoalValue, so a server Value of 3 with goal 10 becomes
	  // 10.
	  if (info.IsCompleted == true)
	    _value = GoalValue;
	}

  public void Reset()
  {
    _value = 0;
    _complete = false;
    _CompletePopup = false;
    _getReward = false;
  }

  public void Complete()
  {
    _complete = true;
  }

  public void CompletePopup()
  {
    _CompletePopup = true;
  }

  public void Reward()
  {
    _getReward = true;
  }
}
