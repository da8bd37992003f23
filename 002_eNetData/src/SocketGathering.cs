/*
 * Tracks gathering runs. Each SocketGatheringData wraps a server slot and adds local complete and
 * reward flags, while SocketGathering keeps the runs and the heroes assigned to them. Heroes are
 * matched by HeroKey against the hero inventory list captured in Initialize, which Setup calls
 * before using that list. RegisterSocketGatheringTimer then gives each run a GameTimer task, named
 * after its slot number, that runs for the run's remaining server time.
 */
using eNetData.Common;
using System;
using System.Collections.Generic;
using UnityEngine;

public class SocketGatheringData
{
	private SocketGatheringSlot _info;
	private bool	_complete;
	private bool	_getReward;

	public bool		Complete { get { return _complete; } }
	public bool		Reward { get { return _getReward; } }

    public SocketGatheringData(SocketGatheringSlot info)
    {
        _info = info;
    }

    public SocketGatheringSlot GetInfo() { return _info; }

    public bool IsNull() { return (_info == null); }

    public void Setup(SocketGatheringSlot info)
    {
    }

    /// <summary>
    /// Stores the end as .NET ticks. Server time is read as seconds since the Unix epoch and
    /// converted to ticks, then the epoch's own ticks and the duration are added; hour 2 adds 2 *
    /// 3600 * 10,000,000 ticks. The value is written into the shared slot object, so GetInfo sees
    /// it too.
    /// </summary>
    public void SetEndTime(int hour)
	{
		DateTime Epoch = new DateTime(1970, 1, 1);
		long currentServerTime = GameServer.Instance.CurrentServerTime();
		TimeSpan span = TimeSpan.FromHours(hour);
		_info.EndTime = span.Ticks + Epoch.Ticks + (currentServerTime * TimeSpan.TicksPerSecond);
    }
	public long GetEndTime() { return _info.EndTime;}

	public void Reset()
	{
		_complete = false;
		_getReward = false;
	}

	public void SetComplete() { _complete = true; }
	public void SetReward() { _getReward = true; }
}

public class SocketGathering : GameInfoEntity
{
	private bool	_loaded = false;

	private List<SocketGatheringData> _data = new List<SocketGatheringData>();

	private List<HeroSlot> _selectHeroList = new List<HeroSlot>();
	public long _cAmount;

	private int		_slotSize = 3;
	public int		SlotSize { get { return _slotSize; } set { _slotSize = value; } }
	private List<HeroSlot> _heroList;

	public SocketGathering()
	{

	}

	public void Initialize()
	{
		_heroList = ns.Single<GameInfo>.Instance.HeroInven.GetHeroList();
	}

    /// <summary>
    /// Adds one run and marks it complete at once if its end time has already passed. It then
    /// appends every inventory hero whose HeroKey equals a positive ID in the run's list. Nothing
    /// is cleared first, so repeating the call for the same slot adds the run and its heroes again.
    /// </summary>
    public void Setup(SocketGatheringSlot data)
	{
		if ( _loaded == false)
			Initialize();

		if (data == null)
			return;
		
		//원석 채집 저장
		SocketGatheringData socketData = new SocketGatheringData(data);
		socketData.Reset();
		long remainTime = GameServer.Instance.GetRemainedTime(data.EndTime);
		if (remainTime <= 0)
		{
			socketData.SetComplete();
		}
		_data.Add(socketData);

		//선택된 영웅 저장..
		for (int i = 0; i < data.HeroIdList.Count; ++i)
		{
			long keyValue = data.HeroIdList[i];
			if (keyValue <= 0)
				continue;
			for (int j = 0; j < _heroList.Count; ++j)
			{
				if (keyValue == _heroList[j].HeroKey)
				{
					_selectHeroList.Add(_heroList[j]);
				}
			}
		}

		
	}

	public List<HeroSlot> GetHeroList()
	{
		return _heroList;
	}
	public List<HeroSlot> GetSelectHeroList()
	{
		return _selectHeroList;
	}

	/// <summary>
	/// There is no duplicate check, so the same hero can be added twice.
	/// </summary>
	public void AddSelectHeroList(HeroSlot slot)
	{
		if (_selectHeroList != null)
		{
			_selectHeroList.Add(slot);
		}
	}
	/// <summary>
	/// Matches on HeroID and removes only the first match.
	/// </summary>
	public void RemoveSelectHeroList(HeroSlot slot)
	{
		for (int i = 0; i < _selectHeroList.Count; ++i)
		{
			if( _selectHeroList[i].HeroID == slot.HeroID)
			{
				_selectHeroList.RemoveAt(i);
				break;
			}
		}
	}

	public void Reset()
	{
	}

	public List<SocketGatheringData> GetList ()
	{
		return _data;
	}

	/// <summary>
	/// Removes the first run with this slot number; unknown numbers are ignored.
	/// </summary>
	public void RemoveSlot( int slotNum )
	{
        for( int i = 0; i < _data.Count; ++i )
        {
            if ( _data[i].GetInfo().SlotNum == slotNum )
			{
                _data.RemoveAt( i );
				break;
			}
		}
	}

	/// <summary>
	/// Rebuilds the selected-hero list from scratch out of every run's hero IDs, using the same
	/// HeroKey matching as Setup.
	/// </summary>
	public void UpdateData()
	{
		_selectHeroList.Clear();
		for (int i = 0; i < _data.Count; ++i)
		{
			List<long> keyValue = _data[i].GetInfo().HeroIdList;
			for (int j = 0; j < keyValue.Count; ++j)
			{
				if (keyValue[j] <= 0) continue;
				for( int k = 0; k < _heroList.Count; ++k)
				{
					if (keyValue[j] == _heroList[k].HeroKey)
					{
						_selectHeroList.Add(_heroList[k]);
					}
				}
			}
		}
	}
	/// <summary>
	/// Any task already registered under the slot's name is removed first, so each run keeps a
	/// single timer. The new task gets the remaining time as a float and is resumed right away.
	/// </summary>
	public void RegisterSocketGatheringTimer()
	{
		for (int i = 0; i < _data.Count; ++i)
		{
			TimeTask taskTest = GameTimer.Instance.FindTask("SocketGathering_" + _data[i].GetInfo().SlotNum);
			if( taskTest != null)
			{
				GameTimer.Instance.RemoveTask("SocketGathering_" + _data[i].GetInfo().SlotNum);
			}
			float remainTime = GameServer.Instance.GetRemainedTime(_data[i].GetEndTime());

			GameTimer.Instance.AddTask("SocketGathering_" + _data[i].GetInfo().SlotNum, new TimeTask_SocketGathering(remainTime));
			GameTimer.Instance.Resume("SocketGathering_" + _data[i].GetInfo().SlotNum);
		}
	}
	public void SetGatheringComplete(int index)
	{
		for (int i = 0; i < _data.Count; ++i)
		{
			if (_data[i].GetInfo().SlotNum == index)
			{
				_data[i].SetComplete();
				break;
			}
		}
	}

	/// <summary>
	/// Unlike Setup, this adds the run without checking its end time or recording its heroes.
	/// </summary>
	public void SetupSocketGathering(SocketGatheringSlot data)
	{
		SocketGatheringData socketData = new SocketGatheringData(data);
		socketData.Reset();

		_data.Add(socketData);
	}
}
