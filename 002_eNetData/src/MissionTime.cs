/*
 * Tracks timed missions in daily, weekly and monthly sets. Initialize wraps each mission table row
 * in one MissionTimeData kept in _data. The three period lists hold references to those same
 * objects, chosen from a server load in Setup or by group when a period resets. Goal events
 * advance matching uncompleted missions, mark them complete at their goal, re-sort the affected
 * lists and recount unclaimed rewards. Resets, reward claims and processed goal events end by
 * broadcasting UpdateMissionTime.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using eNetData;
using eNetData.Common;

public class MissionTime : GameInfoEntity
{
	/// <summary>
	/// Number of mission groups per period; the group IDs cycle from 1 up to this value.
	/// </summary>
	private static class Constants
	{
		public const int maxDailyGroupIDValue = 2;
		public const int maxWeeklyGroupIDValue = 2;
		public const int maxMonthlyGroupIDValue = 2;
	}

	delegate void MissionTimeProcessCallback( MissionTimeData data );

	// fields.
	private			AlarmManager		_alarmManager				= null;
	private			List<MissionTimeData>	_data					= new List<MissionTimeData>();
	private			List<MissionTimeData> _dailyData				= new List<MissionTimeData>();
	private			List<MissionTimeData> _weeklyData				= new List<MissionTimeData>();
	private			List<MissionTimeData> _monthlyData				= new List<MissionTimeData>();
	/// <summary>
	/// Completed but unclaimed missions per period and in total, recomputed from all of _data by
	/// UpdateRewardCount.
	/// </summary>
	private			int				_dailyRewardCount			= 0;
	private			int				_weeklyRewardCount			= 0;
	private			int				_monthlyRewardCount			= 0;
	private			int				_totalRewardCount			= 0;
	private			bool			_loaded						= false;
	private			eMissionResCode _missionResCode				= eMissionResCode.E_MISSION_RES_NONE;
	/// <summary>
	/// Real-time stamp of the last reward request, used for the 0.7-second cooldown; 0 means no
	/// request yet.
	/// </summary>
	private			float			_lastGetRewardTime			= 0f;
	/// <summary>
	/// Next reset moments as sent by the server; the Reset*MissionTime methods advance them by one
	/// period.
	/// </summary>
	private			long			_dailyNextResetTime			= 0;
	private			long			_weeklyNextResetTime		= 0;
	private			long			_monthlyNextResetTime		= 0;
	private			int				_fieldType					= 0;

	//---
	public			int				FieldType					{ get { return _fieldType; } set { _fieldType = value; } }

	public	long	DailyResetTime				{	get { return _dailyNextResetTime; }			set { _dailyNextResetTime = value; } }
	public	long	WeeklyResetTime				{	get { return _weeklyNextResetTime; }		set { _weeklyNextResetTime = value; } }
	public	long	MonthlyResetTime			{	get { return _monthlyNextResetTime; }		set { _monthlyNextResetTime = value; } }

	public	eMissionResCode	MissionResCode	{	get { return _missionResCode; }				set { _missionResCode = value; } }

	#region initialize.
	public void	Init( AlarmManager mgr )
	{
		_alarmManager = mgr;
	}

	/// <summary>
	/// Loads only once. It also returns early while the mission table is unavailable, so a later
	/// call can still load. Each table row gets one MissionTimeData that is reused for the session.
	/// </summary>
	public void Initialize()
	{
		if( true == _loaded )
		{
			// already loaded.
			return;
		}

		if( null == DbManager.Instance._data_MissionTime )
		{
			// not loading db-data.
			return;
		}

		//---

		_data.Clear();
		_missionResCode = eMissionResCode.E_MISSION_RES_NONE;

		MissionTimeInfo[] dbdatas = DbManager.Instance._data_MissionTime._dataList;
		for( int i=0; i<dbdatas.Length; ++i )
		{
			MissionTimeData data = new MissionTimeData(dbdatas[i]);
			_data.Add(data);
		}

		_loaded = true;
	}
	#endregion

	#region sort.
	/// <summary>
	/// Sort order is unclaimed before claimed, then completed before incomplete, then higher
	/// Value/GoalValue percentage, then lower ID. For two unclaimed incomplete missions at 3/10 and
	/// 5/10, the 50% one sorts first. A null on either side compares equal.
	/// </summary>
	public int CompareMission( MissionTimeData a, MissionTimeData b )
	{
		if( null == a || null == b )
		{
			return 0;
		}

		if( false == a.IsGetReward && true == b.IsGetReward )
		{
			return -1;
		}
		if( true == a.IsGetReward && false == b.IsGetReward )
		{
			return 1;
		}

		if( true == a.IsCompleted && false == b.IsCompleted )
		{
			return -1;
		}
		if( false == a.IsCompleted && true == b.IsCompleted )
		{
			return 1;
		}


		float percentA = ((float)a.Value / (float)a.GoalValue)*100.0f;
		float percentB = ((float)b.Value / (float)b.GoalValue)*100.0f;

		if( percentA > percentB )
		{
			return -1;
		}
		if( percentA < percentB )
		{
			return 1;
		}

		if( a.ID < b.ID )
		{
			return -1;
		}
		if( a.ID > b.ID )
		{
			return 1;
		}

		return 0;
	}

	private void SortMission( List<MissionTimeData> data )
	{
		if( null == data )
		{
			return;
		}

		if( data.Count < 2 )
		{
			return;
		}

		data.Sort(CompareMission);
	}

	/// <summary>
	/// Re-sorts only the period list that this mission belongs to.
	/// </summary>
	private void SortMission( MissionTimeData data )
	{
		if( null == data )
		{
			return;
		}
		if( true == data.IsNull() )
		{
			return;
		}

		if( true == data.IsDailyType() )
		{
			SortMission(_dailyData);
		}
		else if( true == data.IsWeeklyType() )
		{
			SortMission(_weeklyData);
		}
		else if( true == data.IsMonthlyType() )
		{
			SortMission(_monthlyData);
		}
	}
	#endregion

	/// <summary>
	/// Clears every mission's progress and empties the period lists, but keeps _data and the loaded
	/// flag, so Setup can rebuild without reading the table again.
	/// </summary>
	public void Reset()
	{
		for( int i=0; i<_data.Count; ++i )
		{
			_data[i].Reset();
		}

		_dailyData.Clear();
		_weeklyData.Clear();
		_monthlyData.Clear();

		_dailyRewardCount = 0;
		_weeklyRewardCount = 0;
		_monthlyRewardCount = 0;
		_totalRewardCount = 0;
		_missionResCode = eMissionResCode.E_MISSION_RES_NONE;

		_lastGetRewardTime = 0f;

		_dailyNextResetTime = 0;
		_weeklyNextResetTime = 0;
		_monthlyNextResetTime = 0;

		_fieldType = 0;
	}

	#region build.
	/// <summary>
	/// The server list decides which missions belong to this period. Each entry is matched by Index
	/// to an existing MissionTimeData, which takes the server progress; indices the table lacks are
	/// dropped. A null server list just empties the period.
	/// </summary>
	private void BuildServerData( List<MissionTimeData> clientData, List<MissionData> serverData )
	{
		if( null == clientData )
		{
			return;
		}
			 
		clientData.Clear();

		if( null != serverData )
		{
			for( int i=0; i<serverData.Count; ++i )
			{
				MissionData serverMission = serverData[i];
				
				if( null == serverMission )
				{
					continue;
				}

				MissionTimeData find = FindData(serverMission.Index);
				if( null == find )
				{
					continue;
				}

				find.Setup(serverMission);
				clientData.Add(find);
			}
		}

		SortMission(clientData);
		// Counts over all of _data, not just this list, so calling it once per period gives the
		// same totals.
		UpdateRewardCount();
	}

	/// <summary>
	/// Picks missions of the period type whose Group equals the given group; used after a local
	/// reset.
	/// </summary>
	private void BuildClientData( List<MissionTimeData> clientData, eTimeType timeType, int group )
	{
		if( null == clientData )
		{
			return;
		}

		clientData.Clear();

		for( int i=0; i<_data.Count; ++i )
		{
			MissionTimeData d = _data[i];

			if( null == d || true == d.IsNull())
			{
				continue;
			}

			if( false == d.IsSameType(timeType) || d.Group != group )
			{
				continue;
			}

			clientData.Add(d);
		}

		SortMission(clientData);
		UpdateRewardCount();
	}

	/// <summary>
	/// Clears progress on every mission of the type, including those outside the current group.
	/// </summary>
	private void ResetClientData( eTimeType timeType )
	{
		for( int i=0; i<_data.Count; ++i )
		{
			MissionTimeData d = _data[i];
			
			if( null == d )
			{
				continue;
			}

			if( true == d.IsSameType(timeType) )
			{
				d.Reset();
			}
		}
	}
	#endregion

	#region reset.
	public void	ResetDailyMissionTime()
	{
		// Adds one day in seconds to the server-provided reset moment instead of recomputing it.
		_dailyNextResetTime += 86400L;

		eTimeType timeType = eTimeType.E_TIME_TYPE_DAILY;
		ResetClientData(timeType);
		BuildClientData( _dailyData, timeType, GetDailyGroupID());

		ns.Single<MessageSender>.Instance.SendMessage( eMessage.UpdateMissionTime, null );
	}

	public void ResetWeeklyMissionTime()
	{
		// Adds one week in seconds to the server-provided reset moment.
		_weeklyNextResetTime += 604800L;

		eTimeType timeType = eTimeType.E_TIME_TYPE_WEEKLY;
		ResetClientData(timeType);
		BuildClientData( _weeklyData, timeType, GetWeeklyGroupID());

		ns.Single<MessageSender>.Instance.SendMessage( eMessage.UpdateMissionTime, null );
	}

	public void ResetMonthlyMissionTime()
	{
		DateTime now	= new DateTime(CurrentServerTicks());
		DateTime today	= new DateTime(now.Year, now.Month, 1, 0, 0, 0);
		DateTime next	= today.AddMonths(1);
		// Advances by the length of the current calendar month on the server clock, for example 31
		// days (2,678,400 s) in January and 28 or 29 days in February.
		long diff		= (long)(next - today).TotalSeconds;

		_monthlyNextResetTime += diff;

		eTimeType timeType = eTimeType.E_TIME_TYPE_MONTHLY;
		ResetClientData(timeType);
		BuildClientData( _monthlyData, timeType, GetMonthlyGroupID());
		
		ns.Single<MessageSender>.Instance.SendMessage( eMessage.UpdateMissionTime, null );
	}
	#endregion

	/// <summary>
	/// Counts completed but unclaimed missions. A mission that is none of the three period types
	/// still adds to the total.
	/// </summary>
	private void UpdateRewardCount()
	{
		_totalRewardCount = 0;
		_dailyRewardCount = 0;
		_weeklyRewardCount = 0;
		_monthlyRewardCount = 0;

		for( int i=0; i<_data.Count; ++i )
		{
			MissionTimeData d = _data[i];

			if( true == d.IsNull() )
			{
				continue;
			}

			if( true == d.IsCompleted && false == d.IsGetReward )
			{
				if( true == d.IsDailyType() )
				{
					++_dailyRewardCount;
				}
				else if( true == d.IsWeeklyType() )
				{
					++_weeklyRewardCount;
				}
				else if( true == d.IsMonthlyType() )
				{
					++_monthlyRewardCount;
				}

				++_totalRewardCount;
			}
		}
	}

	#region get group-id.
	/// <summary>
	/// The group is the whole days between a fixed reference date and the server-clock now, modulo
	/// 2, plus 1. It alternates 1, 2, 1 from day to day.
	/// </summary>
	private int GetDailyGroupID()
	{
		DateTime targetDate	= new DateTime(2014, 12, 31);
		int groupID			= GetDayOfYear(targetDate) % Constants.maxDailyGroupIDValue;

		return groupID+1;		// 0 ~ (n-1) ==> 1 ~ n
	}

	/// <summary>
	/// Uses the current culture's week rule and first weekday, so the week number, and with it the
	/// group, follows device settings.
	/// </summary>
	private int GetWeeklyGroupID()
	{
		int groupID			= (GetWeekOfYear(new DateTime(CurrentServerTicks())) % Constants.maxWeeklyGroupIDValue);
		return groupID+1;		// 0 ~ (n-1) ==> 1 ~ n
	}

	/// <summary>
	/// The group is GetMonthOfYear modulo 2, plus 1. A result of -1 from that method gives -1 % 2 =
	/// -1, so the group is 0.
	/// </summary>
	private int GetMonthlyGroupID()
	{
		DateTime targetDate = new DateTime(2014, 12, 31);
		int groupID			= GetMonthOfYear( targetDate ) % Constants.maxMonthlyGroupIDValue;
		return groupID+1;		// 0 ~ (n-1) ==> 1 ~ n
	}
	#endregion

	/// <summary>
	/// Converts the server's Unix seconds, shifted back by a fixed 21600 seconds, into DateTime
	/// ticks: the Unix epoch ticks plus 10,000,000 ticks per second.
	/// </summary>
	public long CurrentServerTicks()
	{
		DateTime time1970 = new DateTime(1970, 1, 1);
		long serverTime = GameServer.Instance.CurrentServerTime() - 21600;

		return time1970.Ticks + serverTime * 10000000;
	}

	#region get
	/// <summary>
	/// Whole days from targetDate to the server-clock now; negative when targetDate is later.
	/// </summary>
	public int	GetDayOfYear(DateTime targetDate)
	{
		DateTime current = new DateTime(CurrentServerTicks());
		
		return (current - targetDate).Days;
	}

	public int	GetWeekOfYear( DateTime targetDate )
	{
		System.Globalization.CultureInfo infoCurrent		= System.Globalization.CultureInfo.CurrentCulture;
		System.Globalization.CalendarWeekRule calendarRule	= infoCurrent.DateTimeFormat.CalendarWeekRule;
		System.DayOfWeek firstDayOfWeek						= infoCurrent.DateTimeFormat.FirstDayOfWeek;

		int res = infoCurrent.Calendar.GetWeekOfYear( targetDate, calendarRule, firstDayOfWeek );

		return res;
	}

	/// <summary>
	/// Treats the elapsed span as a date counted from the start of the DateTime range and returns
	/// its month, so a span under 31 days gives 1. A negative span makes the constructor throw,
	/// which is caught and reported as -1.
	/// </summary>
	public int GetMonthOfYear( DateTime targetDate )
	{
		DateTime now	= new DateTime(CurrentServerTicks());
		TimeSpan ts		= now - targetDate;
		
		try
		{
			DateTime spanTime	= new DateTime(ts.Ticks);
			
			return spanTime.Month;
		}
		catch
		{
		}

		return -1;
	}

	/// <summary>
	/// Returns the live lists, not copies; an unknown type gives null.
	/// </summary>
	public List<MissionTimeData> GetList( eTimeType type )
	{
		switch( type )
		{
		case eTimeType.E_TIME_TYPE_DAILY:		return _dailyData;
		case eTimeType.E_TIME_TYPE_WEEKLY:		return _weeklyData;
		case eTimeType.E_TIME_TYPE_MONTHLY:		return _monthlyData;
		case eTimeType.E_TIME_TYPE_ALL:			return _data;
		}

		return null;
	}

	/// <summary>
	/// An ID of 0 or less returns null without searching.
	/// </summary>
	public MissionTimeData FindData( int id )
	{
		if( id <= 0 )
		{
			return null;
		}

		for( int i=0; i<_data.Count; ++i )
		{
			if( _data[i].ID == id )
			{
				return _data[i];
			}
		}

		return null;
	}
	#endregion

	/// <summary>
	/// Only uncompleted missions with a matching goal are touched. The callback runs while Value is
	/// below the goal; a Value then at or above goal_value marks the mission complete. Only periods
	/// that changed are re-sorted, and the recount and message follow only if something was
	/// processed.
	/// </summary>
	private void UpdateMissionTime( eGoalType missiontimeType, MissionTimeProcessCallback cb )
	{
		if( null == cb )
		{
			return;
		}

		int processedCount		= 0;
		bool processedDaily		= false;
		bool processedWeekly	= false;
		bool processedMonthly	= false;

		for( int i=0; i<_data.Count; ++i )
		{
			MissionTimeData d = _data[i];
			
			if( null == d )
			{
				continue;
			}
			
			MissionTimeInfo info = d.GetInfo();
			if( null == info || info.goal != missiontimeType )
			{
				continue;
			}

			if( true == d.IsCompleted )
			{
				continue;
			}

			bool processed = false;

			if( d.Value < info.goal_value )
			{
				processed = true;
				cb(d);
			}

			if( d.Value >= info.goal_value )
			{
				d.IsCompleted = true;
				processed = true;
			}

			if( true == processed )
			{
				++processedCount;
				
				if( true == d.IsDailyType() )
				{
					processedDaily = true;
				}
				else if( true == d.IsWeeklyType() )
				{
					processedWeekly = true;
				}
				else if( true == d.IsMonthlyType() )
				{
					processedMonthly = true;
				}
			}
		}

		if( processedCount > 0 )
		{
			if( true == processedDaily )
			{
				SortMission(_dailyData);
			}

			if( true == processedWeekly )
			{
				SortMission(_weeklyData);
			}

			if( true == processedMonthly )
			{
				SortMission(_monthlyData);
			}

			UpdateRewardCount();
			
			ns.Single<MessageSender>.Instance.SendMessage( eMessage.UpdateMissionTime, null );
		}
	}

	/// <summary>
	/// True only within 0.7 seconds of real time after SetLastGetRewardTime; false before any
	/// request.
	/// </summary>
	public bool IsGetRewardCooltime()
	{
		if( _lastGetRewardTime <= 0f )
		{
			return false;
		}

		if( Time.realtimeSinceStartup - _lastGetRewardTime >= 0.7f )
		{
			return false;
		}

		return true;
	}

	#region set.
	/// <summary>
	/// An unknown ID does nothing. The reward counts are recomputed before the mission's period
	/// list is re-sorted.
	/// </summary>
	public void SetReward( int id )
	{
		MissionTimeData d = FindData(id);
		if( null != d )
		{
			d.Reward();
			d.CompletePopup();
			UpdateRewardCount();
			SortMission(d);

			ns.Single<MessageSender>.Instance.SendMessage( eMessage.UpdateMissionTime, null );
		}
	}

	public void SetLastGetRewardTime()
	{
		_lastGetRewardTime = Time.realtimeSinceStartup;
	}

	/// <summary>
	/// Clamps to 0..goal_value, so Value never exceeds the goal and negative amounts cannot push it
	/// below zero. For example, Value 8 with goal 10 plus amount 5 stores 10.
	/// </summary>
	private void SetValue( MissionTimeData data, int val )
	{
		if( null != data )
		{
			data.Value = Mathf.Clamp( val, 0, data.GetInfo().goal_value );
		}
	}
	#endregion

	#region increment.
	private void IncValue( MissionTimeData data )
	{
		if( null != data )
		{
			SetValue( data, data.Value + 1 );
		}
	}

	private void IncValue( MissionTimeData data, int amount )
	{
		if( null != data )
		{
			SetValue( data, data.Value + amount );
		}
	}
	#endregion
	
	//---
	#region event.

	public void event_GoalRequiered( eGoalType type, int amount )
	{		
		// Both case groups add amount to each matching mission. Goal types not listed change no
		// mission but still reach the alarm check and messages below.
		switch( type )
		{
		case eGoalType.ENCHANTHERO:
		case eGoalType.PROMOTIONHERO:
		case eGoalType.NORMALDUNGEONCLEAR:
		case eGoalType.HERODUNGEONCLEAR:
			{
				UpdateMissionTime( type, delegate(MissionTimeData data)
				{
					IncValue(data, amount);
				});
			}
			break;

		case eGoalType.LEVELUP:
		case eGoalType.ENCHANTSKILL:
		case eGoalType.SUBMISSIONCOMPLETE:
		case eGoalType.ELIMINATION:
		case eGoalType.GETGOLD:
		case eGoalType.ARENAPLAYCOUNT:
		case eGoalType.ARENAWIN:
		case eGoalType.ARENALOSE:
		case eGoalType.GETWEAPONE:
		case eGoalType.GETARMOR:
		case eGoalType.GETSOCKETSTONE:
		case eGoalType.COMBINESOCKETSTONE:

		case eGoalType.ARENAFAIRPLAYCOUNT:
		case eGoalType.ARENAFAIRPLAYWIN:
		case eGoalType.ARENAFAIRPLAYLOSE:

		case eGoalType.CONQUESTPLAYCOUNT:
		case eGoalType.CONQUESTAREA:

		case eGoalType.ITEMSUMMON:
		case eGoalType.GUILDBATTLEPLAYCOUNT:
			{
				UpdateMissionTime( type, delegate(MissionTimeData data)
				{
					IncValue(data, amount);
				});
			}
			break;
		}

		// _alarmManager comes from Init and is used here without a null check, so Init must run
		// before any goal event.
		_alarmManager.IsMissionReward();
		ns.Single<MessageSender>.Instance.SendMessage( eMessage.UpdateTerritoryAlarm, null );
		ns.Single<MessageSender>.Instance.SendMessage( eMessage.UpdateTerritoryPopup, null );
	}
	#endregion

	/// <summary>
	/// Scans the daily list in sorted order, hands the first completed, unclaimed mission to the
	/// popup manager and returns true.
	/// </summary>
	public bool IsAvailableDailyReward()
	{
		PopUpManager popupMgr = ns.Single<GameInfo>.Instance.Popup;

		for( int i=0; i<_dailyData.Count; ++i )
		{
			MissionTimeData d = _dailyData[i];
			
			if( null == d )
			{
				continue;
			}
			
			if( true == d.IsNull() )
			{
				continue;
			}
			
			if( true == d.IsCompleted && false == d.IsGetReward )
			{
				popupMgr.setMissionTime(d);
				return true;
			}
		}

		return false;
	}

	//---
	#region setup server-data.
	public void Setup( RES_MISSION_LOAD data )
	{
		// Loads the table on first use. Reset then clears all progress, so a null payload leaves
		// every period empty with reset times of 0.
		if( false == _loaded )
		{
			Initialize();
		}

		Reset();

		if( null == data )
		{
			return;
		}
		if( null == data.missionTime )
		{
			return;
		}

		_dailyNextResetTime		= data.missionTime.DailyNextResetTime;
		_weeklyNextResetTime	= data.missionTime.WeeklyNextResetTime;
		_monthlyNextResetTime	= data.missionTime.MonthlyNextResetTime;

		BuildServerData(_dailyData, data.missionTime.Daily);
		BuildServerData(_weeklyData, data.missionTime.Weekly);
		BuildServerData(_monthlyData, data.missionTime.Monthly);
	}
	#endregion
}
