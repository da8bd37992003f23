/*
 * Holds colosseum state: two deck settings for deck index 0 and 1 with a pointer to the current
 * one, the player's rank data, the rank lists, and receive timestamps that throttle top and friend
 * rank requests. Initialize must run before CurDeckSettingData returns a deck;
 * SetCurDeckSettingData then switches between the two settings. The Set, Reset and CanRecieve
 * methods form a cooldown: Set stores the realtimeSinceStartup clock, Reset sets it to zero, and
 * CanRecieve passes on zero or once 10 seconds have passed.
 */
using UnityEngine;
using System.Collections.Generic;

public class ColosseumData : GameInfoEntity
{
	ColosseumDeckSetting _curDeckSettingData = null;
	
	float _lastTimeRecieved_FriendRankData = 0;
	float _lastTimeRecieved_TopRankData = 0;
	
	/// <summary>
	/// Seconds that each rank list must wait between receives.
	/// </summary>
	float COLOSEUM_RANK_DATA_COOLTIME = 10.0f;


	public UserColosseumRankData _myColosseumRankData = new UserColosseumRankData();
	public List< UserArenaRankData > _topRankingList = new List<UserArenaRankData> ();
	public List< UserArenaRankData > _friendRankingList = new List<UserArenaRankData> ();
	
	ColosseumDeckSetting _firstDeckSettingData = new ColosseumDeckSetting();
	ColosseumDeckSetting _secondDeckSettingData = new ColosseumDeckSetting();

	public ColosseumData ()
	{
	}
	
	public ColosseumDeckSetting CurDeckSettingData	{ get { return _curDeckSettingData; } }

	public ColosseumDeckSetting FirstDeckSettingData {	get { return _firstDeckSettingData; } }

	public ColosseumDeckSetting SecondDeckSettingData { get { return _secondDeckSettingData; } }

	
	public void Initialize( InventoryDeckList decks )
	{
		//일단 current는 첫번째로 세팅해 둔다.
		_curDeckSettingData = _firstDeckSettingData;
		
		// With null decks the current pointer is still set, but the original decks keep whatever
		// they held before.
		if ( decks != null)
		{
			InventoryDeck firstColosseumDeck = decks.GetDeck(eHeroDeckType.Colosseum, 0);
			InventoryDeck secondColosseumDeck = decks.GetDeck(eHeroDeckType.Colosseum, 1);
			
			_firstDeckSettingData.SetOriginalDeck(firstColosseumDeck);
			_secondDeckSettingData.SetOriginalDeck(secondColosseumDeck);
		}
	}
	
	public void SetCurDeckSettingData(int troopNum = 1)
	{
		// Values other than 1 and 2 leave the current selection unchanged.
		if (troopNum == 1)
		{
			_curDeckSettingData = _firstDeckSettingData;
		}
		else if (troopNum == 2)
		{
			_curDeckSettingData = _secondDeckSettingData;
		}
	}
	

	public void SetMyRankData(eNetData.Common.RankData data) 
	{
		// Null keeps the previous rank data, because Setup would otherwise clear it.
		if (null == data)
		{
			return;
		}
		
		_myColosseumRankData.Setup (data);
	}

	public void Reset()
	{
		// Clears only the work decks; the original decks, the current selection, the rank data and
		// the timestamps are kept.
		_firstDeckSettingData.Clear();
		_secondDeckSettingData.Clear();
	}
	
	public void SetLastTimeRecieved_TopRankData()
	{
		_lastTimeRecieved_TopRankData = Time.realtimeSinceStartup;
	}
	public void ResetLastTimeRecieved_TopRankData()
	{
		_lastTimeRecieved_TopRankData = 0;
	}
	
	public void SetLastTimeRecieved_FriendRankData()
	{
		_lastTimeRecieved_FriendRankData = Time.realtimeSinceStartup;
	}
	public void ResetLastTimeRecieved_FriendRankData()
	{
		_lastTimeRecieved_FriendRankData = 0;
	}
	
	//쿨타임이 다 되서 새로받을 수 있으면 true
	public bool CanRecieve_TopRankData()
	{
		// Zero means the list was never received or was reset. Example: received at 20, a check at
		// 29 fails and a check at 30 passes.
		if ( _lastTimeRecieved_TopRankData == 0 ) 
		{
			return true;
		}

		if ( Time.realtimeSinceStartup - _lastTimeRecieved_TopRankData >= COLOSEUM_RANK_DATA_COOLTIME ) 
		{
			return true;
		}
		
		return false;
	}

	public bool CanRecieve_FriendRankData()
	{
		if ( _lastTimeRecieved_FriendRankData == 0 ) 
		{
			return true;
		}
		
		if ( Time.realtimeSinceStartup - _lastTimeRecieved_FriendRankData >= COLOSEUM_RANK_DATA_COOLTIME ) 
		{
			return true;
		}
		
		return false;
	}
}
