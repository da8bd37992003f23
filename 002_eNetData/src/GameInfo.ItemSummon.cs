/*
 * Keeps the player's item-summon state from the server and updates it locally as free and
 * discounted summons happen. SetUserItemSummonData stores the server object, and the two lookup
 * methods find a free or discount record by SummonIndex. The Set and Reset methods create a record
 * on first use, bump its count, and clear counts once NextResetTime has passed. Every new or
 * renewed reset time comes from CurrentTimeToNextHour(6). IsAbleToSummonFreeItem checks the
 * VIP-filtered table from GetItemSummonInfoList against those records to decide whether a free
 * summon can be taken now.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class cItemSummonData : GameInfoEntity
{
	/// <summary>
	/// When true, GetItemSummonInfoList skips the VIP check and lists every table entry;
	/// HideInInspector keeps the field out of the Unity Inspector.
	/// </summary>
	[HideInInspector]
	public bool isDebug = false;

	/// <summary>
	/// Null until the server data is set or until a Set method creates an empty object on first
	/// use.
	/// </summary>
	private eNetData.Common.ItemSummonData _userItemSummonData = null;		//유저가 가지고 있는 ItemSummonData

	//----------------------------------------------------------------
	public int _halfBuyCount = 0;			// 반가격 구매 건수
	public int _checkSummonList = 0;		// 반가격 체크 리스트
	public bool _AllOpenOnce = false;		// 한 번만 전체 보상 보여주기.	
	//----------------------------------------------------------------

	public bool PauseHeroSummonEffect = false;

	/// <summary>
	/// One reused list: GetItemSummonInfoList clears and refills it, so a list returned earlier
	/// changes on the next call.
	/// </summary>
	private List<ItemSummonInfo> _itemSummonInfoList = new List<ItemSummonInfo>();

	//-------------------------------------------

	private static long _DIFF_TIME_TS = 0;		// 서버시간과의 차이.
	/// <summary>
	/// Has an unspecified kind, so subtracting it from a UTC DateTime gives plain seconds since
	/// 1970.
	/// </summary>
	private static System.DateTime _UNIX_BASE_TIME = new System.DateTime(1970, 1, 1);		// 초 계산을 위해.

	//-------------------------------------------

	public void SetUserItemSummonData(eNetData.Common.ItemSummonData userItemSummonData_)
	{
		// A null argument keeps the data already held instead of wiping it.
		if (userItemSummonData_ == null) return;
		
		_userItemSummonData = userItemSummonData_;
	}


	public eNetData.Common.ItemSummonData GetUserItemSummonData() {
		return _userItemSummonData;
	}

	public eNetData.Common.FreeSummonInfo GetUserFreeSummonInfo_BySummonIndex(int SummonIndex)
	{
		// Linear search that returns the first record with a matching SummonIndex, or null when
		// there is no data, no list or no match.
		if (_userItemSummonData == null) return null;

		if ( _userItemSummonData.FreeSummonList == null ) return null;

		foreach ( eNetData.Common.FreeSummonInfo iter in _userItemSummonData.FreeSummonList ) {
			if ( iter.SummonIndex == SummonIndex ) {
				return iter;
			}
		}
		return null;
	}

	public eNetData.Common.DiscountSummonInfo GetUserDiscountSummonInfo_BySummonIndex(int SummonIndex)
	{
		if (_userItemSummonData == null) return null;

		if (_userItemSummonData.DiscountSummonList == null) return null;

		foreach ( eNetData.Common.DiscountSummonInfo iter in _userItemSummonData.DiscountSummonList ) {
			if ( iter.SummonIndex == SummonIndex ) {
				return iter;
			}
		}
		return null;
	}

	/// <summary>
	/// 특정 무료소환의 정보를 갱신한다.
	/// </summary>
	/// <param name="itemSummonInfo"></param>
	public void SetUserFreeSummonInfo(ItemSummonInfo itemSummonInfo)
	{
		if (itemSummonInfo == null) return;

		eNetData.Common.FreeSummonInfo userFreeSummonInfo = this.GetUserFreeSummonInfo_BySummonIndex(itemSummonInfo.summon_index);

		// 최초 정보에 대한 갱신인경우.
		if (userFreeSummonInfo == null)
		{
			// 유저가 가지고 있는 아이템 소환정보가 없으면..
			if (_userItemSummonData == null)
			{
				// Creates the containers lazily, so the first free summon works even before any
				// server data arrived.
				_userItemSummonData = new eNetData.Common.ItemSummonData();
			}

			if (_userItemSummonData.FreeSummonList == null)
			{
				_userItemSummonData.FreeSummonList = new List<eNetData.Common.FreeSummonInfo>();
			}

			// 새로운 무료소환 정보를 만든다.
			userFreeSummonInfo = new eNetData.Common.FreeSummonInfo();
			userFreeSummonInfo.SummonIndex = itemSummonInfo.summon_index;
			// The record starts at 1 because this call stands for the summon that just happened.
			userFreeSummonInfo.SummonCount = 1;
			userFreeSummonInfo.LastSummonTime = GameServer.Instance.CurrentServerTime();

			userFreeSummonInfo.NextResetTime = cItemSummonData.CurrentTimeToNextHour(6);

			_userItemSummonData.FreeSummonList.Add(userFreeSummonInfo);
		}
		else	// 이미 존재한다면 카운트만 1이상 증가
		{
			//----------------------------------------
			userFreeSummonInfo.SummonCount++;
			userFreeSummonInfo.LastSummonTime = GameServer.Instance.CurrentServerTime();
		}

		// 알람 갱신
		GameInfo.Instance.Alarm.IsGetFreeItem();
		StructureManager.Instance.SetBuildingAlarm();
	}
	/// <summary>
	/// // 시간경과에 대한 카운트 리셋처리.
	/// </summary>
	/// <param name="itemSummonInfo"></param>
	public void ResetUserFreeSummonCount(ItemSummonInfo itemSummonInfo)
	{
		if (itemSummonInfo == null) return;

		eNetData.Common.FreeSummonInfo userFreeSummonInfo = this.GetUserFreeSummonInfo_BySummonIndex(itemSummonInfo.summon_index);

		if (userFreeSummonInfo == null) return;
		
		// A NextResetTime at or before the current server time means the reset hour has passed,
		// for example a record due at 06:00:01 checked at 07:00.
		var deltasec = (long)(userFreeSummonInfo.NextResetTime - GameServer.Instance.CurrentServerTime());
		if (deltasec <= 0)
		{
			// 무료뽑기 정보를 리셋한다. 카운트를 0으로 만들고, reset 갱신시간 초기화
			userFreeSummonInfo.SummonCount = 0;
			userFreeSummonInfo.NextResetTime = cItemSummonData.CurrentTimeToNextHour(6);
		}
	}

	//--------------------------------------------
	public void SetUserDiscountSummonInfo(ItemSummonInfo itemSummonInfo)
	{
		if (itemSummonInfo == null) return;

		// Unlike the free summon, an existing discount record is left untouched here; only a
		// missing one is created.
		eNetData.Common.DiscountSummonInfo iteminfo = this.GetUserDiscountSummonInfo_BySummonIndex(itemSummonInfo.summon_index);	

		if (iteminfo == null)
		{
			// 유저가 가지고 있는 아이템 소환정보가 없으면..
			if (_userItemSummonData == null)
			{
				_userItemSummonData = new eNetData.Common.ItemSummonData();
			}

			if (_userItemSummonData.DiscountSummonList == null)
			{
				_userItemSummonData.DiscountSummonList = new List<eNetData.Common.DiscountSummonInfo>();
			}

			iteminfo = new eNetData.Common.DiscountSummonInfo();
			iteminfo.SummonIndex = itemSummonInfo.summon_index;
			iteminfo.NextResetTime = cItemSummonData.CurrentTimeToNextHour(6);

			_userItemSummonData.DiscountSummonList.Add(iteminfo);
		}
	}

	/// <summary>
	/// // 시간경과에 대한 카운트 리셋처리.
	/// </summary>
	/// <param name="itemSummonInfo"></param>
	public void ResetUserDiscountSummonCount(ItemSummonInfo itemSummonInfo)
	{
		if (itemSummonInfo == null) return;

		eNetData.Common.DiscountSummonInfo iteminfo = this.GetUserDiscountSummonInfo_BySummonIndex(itemSummonInfo.summon_index);

		if (iteminfo == null) return;

		var deltasec = (long)(iteminfo.NextResetTime - GameServer.Instance.CurrentServerTime());
		if (deltasec <= 0)
		{
			// 구매횟수 리셋.
			ns.Single<GameInfo>.Instance.ItemSummon.GetUserItemSummonData().halfBuyingCount = 0;

			// 다음 리셋시간을 계산해서 업데이트
			iteminfo.NextResetTime = cItemSummonData.CurrentTimeToNextHour(6);
		}
	}

	public void Clear()
	{
	}
	
	public void Reset()
	{
	}


	public List<ItemSummonInfo> GetItemSummonInfoList()
	{
		_itemSummonInfoList.Clear();

		// An entry is listed when its require_viplevel is at or below this level; a VIP 3 player
		// sees entries that need 0 to 3.
		int vipLevel = GameInfo.Instance.User.Vip.VipLevel;

		foreach (ItemSummonInfo info in DbManager.Instance._data_ItemSummon._dataList) {
			if (isDebug) {
				// 디버그면 VIP 제한 무시
				_itemSummonInfoList.Add(info);
			} else {
				// VIP 에 맞는 정보만 생성.
				if (info.require_viplevel <= vipLevel) {
					_itemSummonInfoList.Add(info);
				}
			}
		}

		return _itemSummonInfoList;
	}

	public bool CheckCost(eDetailItemType type, int price)
	{
		// Only Cash and Gold are payable types; any other type reports that the player cannot pay.
		if (type == eDetailItemType.Cash) return GameInfo.Instance.User.HasCash(price);
		if (type == eDetailItemType.Gold) return GameInfo.Instance.User.HasGold(price);
		return false;
	}


	//-------------------------------------------

	static public long CurrentTimeToNextHour(int hour)
	{
		long currenttime = GameServer.Instance.CurrentServerTime();
		
		// Builds today's date from the device clock at the given hour, one second past the hour,
		// as local time.
		System.DateTime basetime = System.DateTime.Parse(
			string.Format("{0}-{1}-{2} {3}:00:01", 
						  System.DateTime.Now.Year,
						  System.DateTime.Now.Month,
						  System.DateTime.Now.Day,
						  hour));
		
		// The parsed DateTime is local time, so it is converted to UTC before counting seconds
		// from the 1970 base.
		System.TimeSpan ospan = basetime.ToUniversalTime() - _UNIX_BASE_TIME;
		long basetimesec = (long)ospan.TotalSeconds;
		
		// If that moment is already past on the server clock, one day (1440 minutes of 60 seconds,
		// 86400 s) is added. With hour 6 and server time at today's 09:00, the result is
		// tomorrow's 06:00:01.
		if (currenttime >= basetimesec) {
			basetimesec += 1440 * 60;
		}
		
		return basetimesec;
	}
	
	static public long CurrentTimeToSecondUnix {
		get {
			// Seconds since 1970 from the device's UTC clock plus the server offset held in
			// _DIFF_TIME_TS.
			long cs = (long)(System.DateTime.UtcNow.Subtract(_UNIX_BASE_TIME).TotalSeconds + _DIFF_TIME_TS);
			return cs;
		}
	}
	
	public bool IsAbleToSummonFreeItem()
	{
		List<ItemSummonInfo> ItemSummonInfoList = GetItemSummonInfoList();
		if (ItemSummonInfoList == null) return false;
		
		bool takeable = false;
		foreach (ItemSummonInfo info in ItemSummonInfoList)
		{
			// Only entries of free-summon type 1 with a positive allowance are considered.
			if (info.freesummon_type == 1 && info.freesummon_count > 0)	// 무료뽑기가 1회면서, 현재 무료뽑기 가능 (일반 무료뽑기만 비교한다.)
			{
				eNetData.Common.FreeSummonInfo freesummoninfo = GetUserFreeSummonInfo_BySummonIndex(info.summon_index);
				if (freesummoninfo == null)
				{	// 한번도 소환하지 않았다면.. 첫소환이 가능한 상태이다.
					// No record means this index was never summoned, so the first free summon is
					// open.
					takeable = true;
					break;
				}
				// freesummon_refreshtime is in minutes; a value of 10 gives 600 seconds after
				// LastSummonTime.
				long summonTime = (info.freesummon_refreshtime * 60);
				long deltasec = (long)(freesummoninfo.LastSummonTime + summonTime) - GameServer.Instance.CurrentServerTime();
				// When the record's count has already reached the allowance, the loop moves on to
				// the next entry.
				if (info.freesummon_count > freesummoninfo.SummonCount && info.freesummon_type == 1)
				{	// 리셋여부에 상관없이 1회만 가능하다.
					if (deltasec <= 0)
					{	
						takeable = true;
						break;
					}
					else
					{
						// The first entry still within its refresh wait ends the search with
						// false, even if a later entry would be free. With a 600-second wait and
						// the last summon 300 s ago, deltasec is 300 and the result is false.
						break;
					}
				}
			}
		}
		
		return takeable;
	}
}
