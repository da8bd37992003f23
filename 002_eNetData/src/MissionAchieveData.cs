/*
 * Holds one mission or achievement's progress value and its completed, reward-taken and
 * popup-shown flags, built from its static MissionAchieveInfo and then overwritten from server
 * MissionData by Setup.
 */
using System;
using UnityEngine;
using eNetData.Common;

public class MissionAchieveData 
{
	private MissionAchieveInfo	_info;
	private int					_id;
	private int					_value;
	private bool				_complete;
	private bool				_getReward;
	private bool				_CompletePopup;

	public MissionAchieveData(MissionAchieveInfo info)
	{
		_info = info;
		// A null info gives ID 0, and IsNull then reports true.
		_id = info != null ? (info.index) : 0;
		_value = 0;
		_complete = false;
		_getReward = false;
		_CompletePopup = false;
	}

	public int ID
	{
		get { return _id; }	//DB상의 index
		set { _id = value; }
	}

	public int Value
	{
		get { return _value; }
		set { _value = value; }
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

	public MissionAchieveInfo GetInfo()
	{
		return _info;
	}

	public bool IsNull()
	{
		return _info == null;
	}

	public void Setup(MissionData info)
	{
		// A null argument leaves the current state as it is. Setup replaces the ID but not _info,
		// so ID can then differ from GetInfo().index.
		if (info != null)
		{
			_id = info.Index;
			_value = info.Value;
			_complete = info.IsCompleted;
			_getReward = info.IsReward;
			_CompletePopup = info.IsComletedPopup;			
		}
	}

	/// <summary>
	/// Clears progress and flags but keeps the ID and static info.
	/// </summary>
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

	public void Reward()
	{
		_getReward = true;
	}

	public void CompletePopup()
	{
		_CompletePopup = true;
	}
}
