/// <summary>
/// Holds per-user event state sent by the server. UserEventData carries flags, an attendance day,
/// attendance data and one SpecialAttendanceEvent. SpecialAttendanceEvent tracks whether the reward
/// of a time-limited special attendance was already taken. cPlayTimeEvent models a ladder of reward
/// steps, each unlocking once a server timestamp passes. Every validity check compares stored
/// timestamps with GameServer time, so Setup has to run before any query, and Update has to be
/// called repeatedly for the current step to become ready.
/// </summary>
public class UserEventData {
	// 불사용이지만 클라와 서버와 로딩시기 맞추기위해 30이하 숫자의 이벤트는 처리할수있는 조건을 걸어달라는 요청에 의해
	// 그대로 서버에서 실수로 true로 하여 내려오는값을 막기위해 기본값을 false로 변경하였음.
	bool _commentEvent = false; 
	eNetData.Common.AttandanceEventData _eventData = null;
	bool _attendanceEvent = false;
	int _attendanceDay = 0;

	public UserEventData() { }

	public bool CommentEvent { get { return _commentEvent; } set { _commentEvent = value; } }
	public bool AttendanceEvent { get { return _attendanceEvent; } set { _attendanceEvent = value; } }
	public int AttendanceDay { get { return _attendanceDay; } set { _attendanceDay = value; } }
	public eNetData.Common.AttandanceEventData AttandanceEventData { get { return _eventData; } set { _eventData = value; } }
	public SpecialAttendanceEvent SpecialAttendance { get { return _specialEventData; } }

	SpecialAttendanceEvent _specialEventData = new SpecialAttendanceEvent();

	/// <summary>
	/// Only the special attendance data is cleared; the flags, the day and the attendance data keep
	/// their values.
	/// </summary>
	public void Reset() {
		_specialEventData.Clear();
	}
}

public class SpecialAttendanceEvent {

	SpecialAttendanceData _data = new SpecialAttendanceData();

	public SpecialAttendanceEvent() { }

	public void Clear() {
		_data.Clear();
	}

	/// <summary>
	/// Valid only inside the stored window: the start time has been reached (no positive time
	/// remains until it) and the end time is still ahead. Empty data is never valid.
	/// </summary>
	public bool HasValidData() {
		if( _data.IsEmpty() ) {
			return false;
		}

		if( GameServer.Instance.GetRemainedTime( _data.StartTime ) > 0 ) {
			return false;
		}

		if( GameServer.Instance.GetRemainedTime( _data.EndTime ) <= 0 ) {
			return false;
		}

		return true;
	}

	public bool AvailableGetReward() {
		if( !HasValidData() ) {
			return false;
		}

		// A reward already taken blocks another claim until DailyReset clears the flag.
		if( _data.GetReward == true ) {
			return false;
		}

		return true;
	}

	public bool IsGetReward {
		get {
			if( HasValidData() == false ) {
				return false;
			}

			return _data.GetReward;
		}

		// Writes made outside the valid window are dropped, so setting the flag after the event
		// has ended changes nothing.
		set {
			if( HasValidData() == false ) {
				return;
			}
			_data.GetReward = value;
		}
	}

	/// <summary>
	/// At a day rollover, leaves empty or not-yet-started data alone, drops data whose end has
	/// passed, and otherwise clears the taken flag so the reward can be claimed again.
	/// </summary>
	public void DailyReset() {
		if( _data.IsEmpty() ) {
			return;
		}

		if( GameServer.Instance.GetRemainedTime( _data.StartTime ) > 0 ) {
			return;
		}

		if( GameServer.Instance.GetRemainedTime( _data.EndTime ) <= 0 ) {
			_data.Clear();
			return;
		}

		_data.GetReward = false;
	}

	public void Setup( eNetData.Common.GameDataArray<eNetData.Common.GameEventSpecialAttandanceDB> eventList, eNetData.Common.SpecialAttandanceDB state  ) {
		// Clearing first means any early return leaves the event empty, so HasValidData reports
		// false.
		Clear();

		if( ( eventList == null ) || ( eventList.DataList == null ) || ( eventList.DataList.Count <= 0 ) || ( state == null ) || ( state.NextID < 0 )  ) {
			return;
		}
		
		for( int i = 0; i < eventList.DataList.Count; ++i ) {
			eNetData.Common.GameEventSpecialAttandanceDB ev = eventList.DataList[ i ];
			if( ( ev != null ) && ( state.EventID == ev.ID ) ) {
				long currTs = GameServer.Instance.CurrentServerTime();
				// The reward counts as available when NextTs is 0 or already past, and the stored
				// taken flag is the inverse. For example, a NextTs one hour ahead stores GetReward
				// as true. Only the first event whose ID matches state.EventID is used.
				bool available = ( ( state.NextTs == 0 ) || ( state.NextTs < currTs ) );
				_data.Set( ev.ID, ev.Start, ev.End, !available );
				break;
			}
		}
	}
}

/// <summary>
/// StepIndex in _current is -1 when there is no progress, a list position for the active step, or
/// _steps.Count once every step is finished.
/// </summary>
public class cPlayTimeEvent {

	bool _hasData = false;
	long _beginEventTime = 0L;
	long _endEventTime = 0L;

	System.Collections.Generic.List<cPlayTimeEventStep> _steps = new System.Collections.Generic.List<cPlayTimeEventStep>();
	cPlayTimeEventState _current = new cPlayTimeEventState();

	public cPlayTimeEvent() { }

	public void Clear() {
		_hasData = false;
		_beginEventTime = 0L;
		_endEventTime = 0L;
		_steps.Clear();
		_current.Clear();
	}

	public cPlayTimeEventState Current { get { return _current; } }
	/// <summary>
	/// Stays 0 until Setup has run after the last Clear.
	/// </summary>
	public long RewardTime { get { return _hasData ? _current.RewardTime : 0L; } }

	public bool IsEventTimeZone() {
		if( !_hasData ) return false;
		// A zero on either bound means there is no event. The window includes the begin time and
		// excludes the end time.
		if( _beginEventTime == 0L || _endEventTime == 0L ) return false;
		long currServerTime = GameServer.Instance.CurrentServerTime();
		if( _beginEventTime <= currServerTime && currServerTime < _endEventTime ) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Steps before the current position count as rewarded and later steps as not yet due. The
	/// current step reports RewardGet, and a position equal to Count means every step was rewarded.
	/// </summary>
	public bool IsGetReward( cPlayTimeEventStep step ) {
		if( step == null ) return false;
		int curIndex = _current.StepIndex;
		if( curIndex < 0 ) { // nodata
			return false;
		}
		if( curIndex >= _steps.Count ) { // end step
			return true;
		}
		int stepIndex = this.GetStepIndex( step );
		if( stepIndex < curIndex ) { // already get reward
			return true;
		}
		if( stepIndex > curIndex ) { // has yet to reward time
			return false;
		}
		return _current.RewardGet;
	}

	public bool IsCurrentStep( cPlayTimeEventStep step ) {
		cPlayTimeEventStep curStep = this.GetCurrentStep();
		// Compares references, so only the exact instance held in the list matches, while
		// GetStepIndex matches by ServerIndex.
		return ( curStep != null && curStep == step );
	}
	public bool IsCurrentStep( int pos ) {
		return this.IsCurrentStep( this.GetStepAt( pos ) );
	}

	public cPlayTimeEventStep GetStepAt( int pos ) {
		if( 0 <= pos && pos < _steps.Count ) return _steps[pos];
		return null;
	}

	cPlayTimeEventStep FindStep_byServerIndex( int srvIndex ) {
		for( int i = 0; i < _steps.Count; ++i ) {
			cPlayTimeEventStep nextStep = _steps[i];
			if( nextStep != null && !nextStep.IsEmpty() && nextStep.ServerIndex == srvIndex ) {
				return nextStep;
			}
		}
		return null;
	}

	/// <summary>
	/// Returns null when the server index is unknown or belongs to the last step.
	/// </summary>
	cPlayTimeEventStep FindNextStep_byServerIndex( int srvIndex ) {
		int srcStepIndex = this.GetStepIndex_byServerIndex( srvIndex );
		if( srcStepIndex >= 0 ) {
			int nextIndex = srcStepIndex + 1;
			if( 0 <= nextIndex && nextIndex < _steps.Count ) {
				return _steps[nextIndex];
			}
		}
		return null;
	}

	public cPlayTimeEventStep GetCurrentStep() {
		if( 0 <= _current.StepIndex && _current.StepIndex < _steps.Count ) {
			return _steps[_current.StepIndex];
		}
		return null;
	}

	/// <summary>
	/// Matches by ServerIndex, skipping null and empty entries, and returns the first matching
	/// position or -1.
	/// </summary>
	int GetStepIndex( cPlayTimeEventStep step ) {
		if( step != null ) {
			for( int i = 0; i < _steps.Count; ++i ) {
				cPlayTimeEventStep checkStep = _steps[i];
				if( checkStep != null && !checkStep.IsEmpty() && checkStep.ServerIndex == step.ServerIndex ) {
					return i;
				}
			}
		}
		return -1;
	}

	int GetStepIndex_byServerIndex( int srvIndex ) {
		for( int i = 0; i < _steps.Count; ++i ) {
			cPlayTimeEventStep checkStep = _steps[i];
			if( checkStep != null && !checkStep.IsEmpty() && checkStep.ServerIndex == srvIndex ) {
				return i;
			}
		}
		return -1;
	}
	
	public void Setup( System.Collections.Generic.List<eNetData.Common.GameEventPlayTime> eventDataList, eNetData.Common.PlayTimeData proceedData ) {
		Clear();

		// Remembers the first non-null reward, so a user with no recorded progress starts from it.
		eNetData.Common.GameEventPlayTimeData startSetup = null;
		// setup
		if( eventDataList != null && eventDataList.Count > 0 ) {
			// 접속시간 보상 이벤트는 한번에 하나만 존재한다.
			var eData = eventDataList[ 0 ];
			if( eData != null ) {
				this._beginEventTime = eData.Start;
				this._endEventTime = eData.End;
				if( eData.RewardList != null ) {
					for( int i = 0; i < eData.RewardList.Count; ++i ) {
						var rewardData = eData.RewardList[i];
						if( rewardData != null ) {
							_steps.Add( new cPlayTimeEventStep( rewardData ) );
							if( startSetup == null ) {
								startSetup = rewardData;
							}
						}
					}
				}
			}
		}
		// reset
		int stepIndex = -1;
		long rewardTime = 0L;
		// Without progress data, StepIndex stays -1 and GetCurrentStep returns null, even though
		// _hasData is still set to true.
		if( proceedData != null ) {
			// 진행 상태가 있을 때 상태 설정.
			// 현재 진행중인 단계가 있는지.
			if( proceedData.RewardIndex > 0 ) {
				// The step whose server index equals RewardIndex is treated as finished, and the
				// step after it becomes current. For example, with server indexes 1, 2, 3 and
				// RewardIndex 2, the current position is 2 with NextRewardTs. If no step follows,
				// the ladder is marked as done.
				cPlayTimeEventStep nextStep = this.FindNextStep_byServerIndex( proceedData.RewardIndex );
				if( nextStep != null ) {
					stepIndex = this.GetStepIndex( nextStep );
					rewardTime = proceedData.NextRewardTs;
				} else {
					// process end
					stepIndex = this._steps.Count;
				}
			} else if( startSetup != null ) {
				// 진행상태가 없을 때 처음부터 진행하도록.
				stepIndex = this.GetStepIndex_byServerIndex( startSetup.Index );
				rewardTime = proceedData.NextRewardTs;
			}
		}
		_current.StepIndex = stepIndex;
		_current.RewardTime = rewardTime;
		_hasData = true;
	}

	/// <summary>
	/// Applies the server's answer to a claim. The current state is reset, then a positive next
	/// index selects that step and its reward time, while 0 or less marks the ladder finished by
	/// setting the position to _steps.Count.
	/// </summary>
	public void RewardResult( int nextServerIndex, long nextRewardTime ) {
		this._current.Clear();
		if( nextServerIndex > 0 ) {
			this._current.StepIndex = this.GetStepIndex_byServerIndex( nextServerIndex );
			this._current.RewardTime = nextRewardTime;
		} else {
			this._current.StepIndex = this._steps.Count;
			this._current.RewardTime = 0L;
		}
	}

	public void Update() {
		if( !_hasData ) return;
		if( GameServer.Instance == null ) return;
		if( !IsEventTimeZone() ) return;

		cPlayTimeEventStep step = GetCurrentStep();
		if( step == null ) return;

		// Checks only a step that is not yet claimed, not already ready and has a nonzero reward
		// time. Once no time remains until RewardTime, the step is marked ready and later calls
		// skip this check.
		if( !_current.RewardGet && !_current.RewardReady && _current.RewardTime > 0L ) {
			long timeGap = GameServer.Instance.GetRemainedTime( _current.RewardTime );
			if( timeGap <= 0L ) {
				// reward ready.
				_current.RewardReady = true;
			}
		}
	}
}
