using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using eNetData.Common;
/// <summary>
/// Holds the exploration floors; a null list means the server list has not been received yet, which
/// isRecved reports.
/// </summary>
public class ExploreData : GameInfoEntity
{
	#region fields.

	private List<RES_EXPLORE_LIST_DATA> _floors;
	#endregion

	#region properties.
	public bool isRecved
	{
		get
		{
			return ( null != _floors);
		}
	}
	#endregion

	#region methods.

	public ExploreData() {
		
	}

	#region override.

	/// <summary> 리셋. </summary>
	public void Reset()
	{
	}
	#endregion
	#region private.

	private void createFloors()
	{
		if ( null == _floors)
		{
			_floors = new List<RES_EXPLORE_LIST_DATA>();
		}
	}
	#endregion
	#region public.

	/// <summary>
	/// Copies every floor, including a new HeroIDX list, so later edits here never touch the
	/// caller's objects. A null floors argument throws.
	/// </summary>
	public void set(List<RES_EXPLORE_LIST_DATA> floors)
	{
		createFloors();
		_floors.Clear();
		foreach ( RES_EXPLORE_LIST_DATA currFloor in floors)
		{
			RES_EXPLORE_LIST_DATA floor = new RES_EXPLORE_LIST_DATA();
			floor.ExploreID = currFloor.ExploreID;
			floor.CashCount = currFloor.CashCount;
			floor.StartTime = currFloor.StartTime;
			floor.EndTime = currFloor.EndTime;
			floor.HeroIDX = new List<int>(currFloor.HeroIDX);
			_floors.Add(floor);
		}
	}

	/// <summary> 층 시작 </summary>
	public void start(RES_START_EXPLORE floor)
	{
		if ( floor == null)
		{
			return;
		}

		if ( null == _floors)
		{
			return;
		}

		var data = getData(floor.ExploreID);
		if ( null == data)
		{
			data = new RES_EXPLORE_LIST_DATA();
			data.CashCount = 0;
			_floors.Add(data);
		}
		data.ExploreID = floor.ExploreID;
		data.StartTime = floor.StartTime;
		data.EndTime = floor.EndTime;
		data.HeroIDX = new List<int>(floor.HeroIDX);
	}

	/// <summary>
	/// Marks the floor as finished by clearing its times and heroes, so isExploringHero and
	/// isExploring no longer see it. Throws if the floor is unknown or the list was never set.
	/// </summary>
	public void end(int exploreID, int cashCount)
	{
		var data = getData(exploreID);
		data.CashCount = cashCount;
		data.StartTime = 0;
		data.EndTime = 0;
		data.HeroIDX.Clear();
	}

	/// <summary> 층의 정보를 얻음 </summary>
	public RES_EXPLORE_LIST_DATA getData(int exploreID)
	{
		if ( null == _floors)
		{
			return null;
		}

		return _floors.Find(x => x.ExploreID == exploreID);
	}

	/// <summary> 해당 영웅이 탐색 중 혹은 완료 대기 중인지 </summary>
	public bool isExploringHero(int heroId)
	{
		if ( null == _floors)
		{
			return false;
		}

		// 기존 문제는 탐색 종료 시 해당 영웅이 탐색 중에서 제외되지 않았기 때문에 전투 출전이
		// 한동안 불가능 했다. 이 문제는 탐색 종료 시 _floors를 수정하는 코드가 탐색 중 IDX
		// 필드를 수정하지 않아서 일어난 문제였고 별도로 _floors를 수정하는 루틴이 존재하지 않았다.
		foreach ( var i in _floors)
		{
			if ( i.HeroIDX.Exists(x => x == heroId))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// A floor counts as being explored only while it has at least one hero assigned, whatever its
	/// times say.
	/// </summary>
	public bool isExploring(int exploreID, out RES_EXPLORE_LIST_DATA data)
	{
		data = getData (exploreID);
		if ( null != data
			&& 0 < data.HeroIDX.Count)
		{
			return true;
		}
		return false;
	}
	#endregion
	#endregion
}
