/*
 * Tracks named timed events and announces when each one starts and ends. Each EventTime keeps
 * begin and end strings, parsed either as daily clock times on today's date or as full one-off
 * dates. Its Update compares the current time against that window and sends BeginTimeEvent or
 * EndTimeEvent through MessageSender only when the active state flips. TimeEventTimer holds the
 * events by name, re-checks them all about every 0.75 s of real time, and answers queries by event
 * type.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class TimeEventMessageParam : IMessageParameter
{
	public eTimeEvent _eventType;
	public string _eventName = string.Empty;
	public TimeEventMessageParam(string name, eTimeEvent e)
	{
		// A null name is stored as empty.
		_eventName = !string.IsNullOrEmpty(name) ? name : string.Empty;
		_eventType = e;
	}
}

public class EventTime
{
	private bool			_active;
	private eEventTimeType	_timeType;
	private eTimeEvent		_eventType;

	// value
	private string			_name = string.Empty;
	private string			_beginTime = string.Empty;
	private string			_endTime = string.Empty;
	
	
	//-----------------------------
	public string Name{ get { return _name; } set { _name = value; } }
	public string BeginTime{ get { return _beginTime; } set { _beginTime = value; } }
	public string EndTime{ get { return _endTime; } set { _endTime = value; } }
	//-----------------------------
	public eEventTimeType TimeType{ get { return _timeType; } set { _timeType = value; } }
	public eTimeEvent EventType{ get { return _eventType; } set { _eventType = value; } }
	public bool IsActive{ get { return _active; } }
	//-----------------------------

	public bool GetTimeData(string t1, out DateTime t2)
	{
		string dt = string.Empty;
		// DAILY times are clock times joined to today's date; ONCE times are full date strings.
		// Any other type leaves an empty string that fails to parse.
		if(_timeType == eEventTimeType.DAILY)
		{
			DateTime now = TimeUtil.Now;
			string today = now.ToString("yyyy-MM-dd");
			dt = string.Format("{0} {1}", today, t1);
		}
		else if(_timeType == eEventTimeType.ONCE)
		{
			dt = t1;
		}
		
		if(DateTime.TryParse(dt, out t2))
			return true;
		
		return false;
	}
	
	public bool GetBeginTimeData(out DateTime t)
	{
		return GetTimeData(_beginTime, out t);
	}

	public bool GetEndTimeData(out DateTime t)
	{
		return GetTimeData(_endTime, out t);
	}
	
	public bool IsNotHappenedEvent()
	{
		// An active event has already begun, so this returns false. Otherwise it is true only
		// while now is before the parsed begin time, and false when that time does not parse.
		if (_active)
		{
			return false;
		}
		
		DateTime now = TimeUtil.Now;
		DateTime dt;
		if(GetTimeData(_beginTime, out dt))
		{
			return System.DateTime.Compare(now, dt) < 0;
		}
		return false;
	}
	
	public float RemainedTime()
	{
		float remain = 0f;
		DateTime dt;
		if (_active && GetTimeData(_endTime, out dt))
		{
			DateTime now = TimeUtil.Now;
            remain = (float)dt.Subtract(now).TotalSeconds;
		}
		// Clamped so that a passed end time gives 0 rather than a negative number. Inactive events
		// also give 0.
		return Mathf.Max(remain, 0f);
	}

	public void Update(DateTime now)
	{
		DateTime beginTime;
		// If either time fails to parse, the state stays unchanged and no message is sent.
		if(!GetTimeData(_beginTime, out beginTime))
		{
			return;
		}

		DateTime endTime;
		if(!GetTimeData(_endTime, out endTime))
		{
			return;
		}

		bool curState = _active;
		// The window includes its begin and excludes its end; e.g. 10:00–11:00 is active at
		// exactly 10:00 but not at 11:00. A DAILY window whose end is earlier than its begin never
		// becomes active.
		bool newState = System.DateTime.Compare(now, beginTime) >= 0 && System.DateTime.Compare(now, endTime) < 0;

		_active = newState;
		// Messages go out only on a change, so repeated checks inside the window send nothing. The
		// first check of an event already inside its window sends BeginTimeEvent, since _active
		// starts false.
		if (curState != newState)
		{
			TimeEventMessageParam param = new TimeEventMessageParam(Name, EventType);
			if(!curState && newState)
			{				
                ns.Single<MessageSender>.Instance.SendMessage(eMessage.BeginTimeEvent, param);
			}
			else
			{
                ns.Single<MessageSender>.Instance.SendMessage(eMessage.EndTimeEvent, param);
			}
		}
	}
}

public class TimeEventTimer : MonoBehaviour
{
	private Dictionary<string, EventTime> _timeList = new Dictionary<string, EventTime>();
	private float _nextCheckTime = 0f;

	// Singletone : Instance
	private static TimeEventTimer _instance = null;
	/// <summary>
	/// Finds the scene's TimeEventTimer on first access and caches it. If none exists it logs and
	/// returns null.
	/// </summary>
	public static TimeEventTimer Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(TimeEventTimer)) as TimeEventTimer;
				if (_instance == null)
				{				
                    NSDebug.DebugLog("Can't find TimeEventTimer object.");
				}
			}
			return _instance;
		}
	}

	// 시간 체크
	public EventTime GetEventTime(string key)
	{
		if(!string.IsNullOrEmpty(key))
		{
			EventTime et = null;
			if (_timeList.TryGetValue(key, out et))
			{
				return et;
			}
		}
		return null;
	}

	/// <summary>
	/// Returns the first active event of that type in dictionary enumeration order. NONE always
	/// yields null.
	/// </summary>
	public EventTime GetActiveEventTime(eTimeEvent eventType)
	{
        if (eventType != eTimeEvent.NONE)
		{
			foreach(KeyValuePair<string, EventTime> et in _timeList)
			{
				if(eventType == et.Value.EventType && et.Value.IsActive)
				{
					return et.Value;
				}
			}
		}
		return null;
	}
	
	public bool IsActive(eTimeEvent eventType)
	{
        if (eventType != eTimeEvent.NONE)
		{
			foreach(KeyValuePair<string, EventTime> et in _timeList)
			{
				if(eventType == et.Value.EventType && et.Value.IsActive)
				{
					return true;
				}
			}
		}
		return false;
	}

	public float GetRemainTime(eTimeEvent eventType)
	{
        if (eventType != eTimeEvent.NONE)
		{
			foreach(KeyValuePair<string, EventTime> et in _timeList)
			{
				if(eventType == et.Value.EventType && et.Value.IsActive)
				{
					return et.Value.RemainedTime();
				}
			}
		}
		return 0f;
	}

	void Update()
	{
		float now = Time.realtimeSinceStartup;
		float space = 0.75f;
		// Limits checks to one per 0.75 s of real time, which timeScale does not affect. The first
		// frame always checks, since _nextCheckTime starts at 0.
		if (_nextCheckTime > 0 && now < _nextCheckTime)
		{
			return;
		}

		DateTime n = TimeUtil.Now;
		foreach (KeyValuePair<string, EventTime> et in _timeList)
		{
			et.Value.Update(n);
		}
		_nextCheckTime = now + space;
	}

	/// <summary>
	/// A call with an empty name, begin or end is ignored. An existing name is updated in place,
	/// keeping its active state, then checked at once, so any state change sends its message
	/// immediately.
	/// </summary>
	public void AddEventTime(string name, eTimeEvent eventType, eEventTimeType timeType, string beginTime, string endTime)
	{
		if(string.IsNullOrEmpty(name) || string.IsNullOrEmpty(beginTime) || string.IsNullOrEmpty(endTime))
			return;

		EventTime et = GetEventTime(name);
		if(et == null)
		{
			et = new EventTime();
			_timeList.Add(name, et);
		}

		if(et != null)
		{
			et.Name = name;
			et.EventType = eventType;
			et.TimeType = timeType;
			et.BeginTime = beginTime;
			et.EndTime = endTime;

			et.Update(TimeUtil.Now);
		}
	}
}
