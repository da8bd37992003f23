/*
 * Keeps the signed-in player's profile on the client: login identifiers, level and experience, and
 * counters stored in CrushedInt fields, with their caps enforced in the setters. Setup copies a
 * server UserData in and GetData builds one back out. Initialize supplies the Achievement and
 * cConquestData objects that gold changes and level-ups notify. Stamina and conquest-ticket
 * changes send messages through MessageSender and restart or stop named GameTimer tasks, and
 * Update forwards to the play-time event.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Stores the login binding identifiers. The constructor logs each argument but prints the two keys
/// only as "(empty)" or "***".
/// </summary>
public struct ZalvanorInfo
{

	public string userID;
	public string zalvanorBindType;
	public string fbID;
	public string zalvanorKey;
	public string pushKey;

	public ZalvanorInfo(string _userID, string _zalvanorBindType, string _fbID, string _zalvanorKey, string _pushKey)
	{
		Debug.Log("[zalvanor unity] _userID :" + _userID);
		Debug.Log("[zalvanor unity] _zalvanorBindType : " + _zalvanorBindType );
		Debug.Log("[zalvanor unity] _fbID : " + _fbID );
		Debug.Log("[zalvanor unity] _zalvanorKey : " + ( string.IsNullOrEmpty( _zalvanorKey ) ? "(empty)" : "***" ) );
		Debug.Log("[zalvanor unity] _pushKey : " + ( string.IsNullOrEmpty( _pushKey ) ? "(empty)" : "***" ) );

		userID = _userID;
		zalvanorBindType = _zalvanorBindType;
		fbID = _fbID;
		zalvanorKey = _zalvanorKey;
		pushKey = _pushKey;

	}
}

public class UserInfo : GameInfoEntity 
{
	int _level;
	long _exp;

	int _goldBuyCount;
	int _staminaBuyCount;

	string _gameID = string.Empty;
	string _gameToken = string.Empty;
    ZalvanorInfo _zalvanorInfo = new ZalvanorInfo(string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
	string _userName = string.Empty;
	CrushedInt _gold = new CrushedInt();
	CrushedInt _cash = new CrushedInt();
	CrushedInt _stamina = new CrushedInt();
	CrushedInt _socialPoint = new CrushedInt();
	CrushedInt _tutorial = new CrushedInt();
	CrushedInt _conquestTicket = new CrushedInt();

	UserEventData _userEvent = new UserEventData();
	cPlayTimeEvent _playTimeEvent = new cPlayTimeEvent();
	UserVip _userVip = new UserVip();

    public ZalvanorInfo zalvanorInfo
    {
        get { return _zalvanorInfo; }
        set { _zalvanorInfo = value; }
    }

    Dictionary<int, int> _receptibleHistoryRewardList = new Dictionary<int, int>();

	Achievement _achievement;
	cConquestData _conquest;

	public UserInfo() { }

	/// <summary>
	/// Either reference may stay null: gold writes and level-up handling check for null before
	/// using them.
	/// </summary>
	public void Initialize( Achievement achi, cConquestData conq ) {
		_achievement = achi;
		_conquest = conq;
	}

	/// <summary>
	/// Leaves Tutorial, the zalvanor info, the history reward list and the Initialize references
	/// untouched, and sets the level to 0.
	/// </summary>
	public void Reset() {
		_gameID = string.Empty;
		_gameToken = string.Empty;
		_userName = string.Empty;
		_level = 0;
		_exp = 0;
		_goldBuyCount = 0;
		_staminaBuyCount = 0;

		_gold.Value = 0;
		_cash.Value = 0;
		_stamina.Value = 0;
		_socialPoint.Value = 0;

		_playTimeEvent.Clear();
		_userVip.Clear();

		_userEvent.Reset();
		_conquestTicket.Value = 0;
	}

	public UserEventData Event { get { return _userEvent; } }
	public cPlayTimeEvent PlayTimeEvent { get { return _playTimeEvent; } }
	public UserVip Vip { get { return _userVip; } }

	public string GameID {
		get { return _gameID; }
		set { _gameID = value; }
	}

	public string GameToken {
		get { return _gameToken; }
		set { _gameToken = value; }
	}

	public bool HasLoginData() {
		return (!string.IsNullOrEmpty( _gameID ) && !string.IsNullOrEmpty( _gameToken ));
	}


	public string UserName {
		get { return _userName; }
		set { _userName = value; }
	}

	public int Level {
		get { return _level; }
		set {
			_level = value;
		}
	}

	public Dictionary<int, int> HistoryRewardList { get { return _receptibleHistoryRewardList; } }

    public bool BuildingAvaliable(StruntureType structureType, StructureInfo info)
    {
        bool bResult = false;

		// The required level is compared with the level of GameInfo.Instance.User, not this
		// object's level. A debug setting unlocks the arena whatever the level.
		bResult = info != null && info.UserLevel <= GameInfo.Instance.User.Level;

        if (structureType == StruntureType.BD_ARENA && DebugSetting.Instance.ignoreArenaLock)
            bResult = true;

        return bResult;
    }

    #region Info : Gold
    public int Gold
	{ 
		get{ 
			return _gold.Value;
		}

        // Every write, including the one in Setup, reports the new total to the achievement
        // tracker when one is set.
        set{ 
			_gold.Value = value;
			if( _achievement != null ) {
				_achievement.event_Gold( _gold.Value );
			}

		}
	}

	public bool HasGold( int amount ) {
		return _gold.Value >= amount;
	}

	public string GoldText {
		get { 
			return StringUtil.NumberText(_gold.Value);
		}
	}

	public void IncreaseGold( int amount ) {
		if( amount > 0 ) {
			Gold = _gold.Value + amount;
		}
	}

	public void DecreaseGold( int amount ) {
		if( amount > 0 ) {
			// The clamp stops the total from going below 0; for example, 100 gold minus 150 gives
			// 0.
			Gold = Mathf.Clamp(_gold.Value - amount, 0 , _gold.Value);
		}
	}

	public int GoldBuyCount
	{
		get{ 
			return _goldBuyCount; 
		}

		set{ 
			_goldBuyCount = value; 
		}
	}
	
	public void ClearGoldBuyCount()
	{
		_goldBuyCount = 0;
	}

	#endregion


	#region Info : Cash
	public int Cash
	{
		get{ 
			return _cash.Value; 
		}

		set{ 
			// Negative values become 0. Unlike Gold, cash changes do not notify achievements.
			_cash.Value = (value >= 0) ? value : 0; 
		}
	}

	public bool HasCash( int amount ) {
		return (Cash >= amount);
	}

	public string CashText {
		get { 
			return StringUtil.NumberText(_cash.Value);
		}
	}

	public void IncreaseCash( int amount ) {
		if( amount > 0 ) {
			_cash.Value += amount;
		}
	}

	public void DecreaseCash( int amount ) {
		if( amount > 0 ) {
			_cash.Value = Mathf.Clamp(_cash.Value - amount, 0 , _cash.Value);
		}
	}
	#endregion

	#region Info : Exp
	public Int64 Exp
	{
		get{
			return _exp; 
		}
		set{ 
			_exp = (value >= 0) ? value : 0; 
		}
	}

	public long MaxExp
	{
		get{
			LordLevelInfo info = DbManager.Instance._data_UserLevel.GetData( Level );
			if( info != null ) return info.requireExp;
			else return 0;
		}
	}

	public float ExpRatio { 
		get { 
			long maxExp = MaxExp;
			// For example, 250 exp out of a 1000 requirement gives 0.25; missing level data or a
			// zero requirement gives 0.
			if( maxExp > 0L ) return Mathf.Clamp01( (float)Exp / (float)maxExp ); // 0f ~ 1f
			else return 0f;
		} 
	}

	/// <summary>
	/// Raises the level as many times as the gain covers, each time needing MaxExp minus the
	/// current Exp. For example, at level 3 with 40 of 100 and a gain of 150, the first 60 finishes
	/// level 3, Exp resets to 0, and the remaining 90 goes into level 4 if its requirement is
	/// larger.
	/// </summary>
	public void IncreaseExp( int exp ) {

        if (exp <= 0)
            return;

		int maxUserLevel = 0;
		if( DbManager.Instance != null && DbManager.Instance._data_UserLevel != null ) {
			maxUserLevel = DbManager.Instance._data_UserLevel.GetMaxUserLevel();
		}
		// With no level table, or a maximum of 0, the gain is discarded.
		if( maxUserLevel <= 0 ) return;

		if( Level >= maxUserLevel ) { // max 
			Exp = 0L;
			return;
		}

		int oldLevel = Level;
		long gainExp = exp;
		while(gainExp > 0L) {
			long gapExp = MaxExp;
			if( gapExp <= 0L ) {
				break;
			}
			long currExp = Exp;
			long requireExp = gapExp - currExp;
			// Stops once Exp already meets the requirement, which also keeps the loop from running
			// forever.
			if( requireExp <= 0L ) {
				break;
			}
			if( gainExp >= requireExp ) {
				++Level;
				Exp = 0L;
				gainExp -= requireExp;
			} else {
				Exp += gainExp;
				gainExp = 0L;
			}
		}
		// A level past the cap is clamped back, and Exp is kept at 0 at the top level.
		if( Level >= maxUserLevel ) { // max 
			Level = maxUserLevel;
			Exp = 0L;
		} 
		if( Level > oldLevel ) {
			// level 이 1 이상 증가했을때, 증가한수치만큼 스태미너도 증가시켜줌.
			IncreaseStamina(oldLevel, Level);
			// Only a gain that takes the level from below 15 to 15 or above turns the conquest
			// shield off and sends ConquestShieldStop.
			if( 15 <= Level && 15 > oldLevel ) {
				MessageSender.Instance.SendMessage( eMessage.ConquestShieldStop, null );
				if( _conquest != null ) _conquest.Shield = false;
			}
			if( _conquest != null ) {
				_conquest.OnUserLevelUp();
			}
		}
	}
	#endregion

	#region Info : SocialPoint
	public int MaxSocialPoint {
		get { 
			return 1000;
		}
	}

	public int SocialPoint
	{
		get{ 
			return _socialPoint.Value; 
		}
		set{ 
			// Clamped to 0..MaxSocialPoint (1000), so IncreaseSocialPoint above the cap stops at
			// 1000.
			_socialPoint.Value = Mathf.Clamp (value, 0, MaxSocialPoint); 
		}
	}

	public string SocialPointText {
		get { 
			return StringUtil.NumberText(_socialPoint.Value);
		}
	}


	public bool HasSocialPoint( int amount ) {
		return SocialPoint >= amount;
	}
	public void IncreaseSocialPoint( int amount ) {
		if( amount > 0 ) {
			SocialPoint += amount;
		}
	}

	public void DecreaseSocialPoint( int amount ) {
		if( amount > 0 ) {
			SocialPoint = Mathf.Clamp(SocialPoint - amount, 0 , SocialPoint);
		}
	}
	#endregion

	#region Info : Stamina
	
	public int Stamina
	{
		get{ 
			return _stamina.Value;  
		}
		set
		{
			// The hard cap of 1000 applies whatever the level's maxStamina; the per-level limit
			// only controls the regeneration timer through IsFullStamina.
			_stamina.Value = Mathf.Clamp (value, 0, 1000);  
		}
	}

	public int FullStamina
	{
		get{
			LordLevelInfo info = DbManager.Instance._data_UserLevel.GetData( Level );
			if( info != null ) return info.maxStamina;
			else return 0;
		}
	}

	public int MaxStamina
	{
		get{
			return 1000;
		}
	}

	/// <summary>
	/// Missing level data counts as full, which makes RefreshStaminaTimer stop the timer.
	/// </summary>
	public bool IsFullStamina
	{
		get{ 
			LordLevelInfo info = DbManager.Instance._data_UserLevel.GetData( Level );
			
			if( info != null && _stamina.Value < info.maxStamina )
				return false; 
			
			return true;
		}
	}

	public string StaminaText
	{
		get{ 
			return StringUtil.NumberText(_stamina.Value);
		}
	}
	
	public bool HasStamina( int value )
	{
		if(value < 0)
			return false;
		
		return _stamina.Value >= value;
	}
	
	public void IncreaseStamina()
	{
		if(_stamina.Value >= 1000)
			return;
		
		_stamina.Value += 1;
		MessageSender.Instance.SendMessage (eMessage.IncreaseStamina, null);
		
		RefreshStaminaTimer();
	}
	
	public void IncreaseStamina(int value)
	{
		if(_stamina.Value >= 1000)
			return;
		
		if(value <= 0)
			return;

		// The lower bound is the current value, so the result never goes down; for example, 995
		// plus 20 gives 1000.
		_stamina.Value = Mathf.Clamp(_stamina.Value + value, _stamina.Value, 1000);
		MessageSender.Instance.SendMessage (eMessage.IncreaseStamina, null);

		RefreshStaminaTimer();
	}

	//levelup 할 때마다 보너스 스태미너 증가
	public void IncreaseStamina(int oldLevel_, int newLevel_)
	{
		int bonusStamina = 0;
		// Adds up bonusStamina for each level gained; from 4 to 6 it adds the bonuses of levels 5
		// and 6. A total of 0 is ignored by IncreaseStamina(int).
		for(int i = oldLevel_ + 1; i <= newLevel_; ++i)
		{
			LordLevelInfo info = DbManager.Instance._data_UserLevel.GetData( i );
			if( info != null )
				bonusStamina += info.bonusStamina;
		}

		NSDebug.DebugLog ("BonusStamina_ : " + bonusStamina);

		IncreaseStamina(bonusStamina);
	}

	public void DecreaseStamina()
	{
		if(_stamina.Value <= 0)
			return;
		
		_stamina.Value -= 1;
		MessageSender.Instance.SendMessage (eMessage.DecreaseStamina, null);
		
		RefreshStaminaTimer();
	}
	
	public void DecreaseStamina(int value)
	{
		if(value <= 0)
			return;

		int currentStamina = _stamina.Value;

		_stamina.Value = Mathf.Clamp(currentStamina - value, 0 , currentStamina);


		MessageSender.Instance.SendMessage (eMessage.DecreaseStamina, null);
		
		RefreshStaminaTimer();
	}
	
	public void MakeFullStamina()
	{
		LordLevelInfo info = DbManager.Instance._data_UserLevel.GetData( Level );
		if( info != null )
			Stamina = info.maxStamina;
	}
	
	public void RefreshStaminaTimer()
	{
		// Starts the Stamina timer when it is idle and stamina is below the level's maximum, and
		// stops it once stamina is full. A timer that is already running below full is left alone.
		if(!GameTimer.Instance.FindTask ("Stamina").IsRun && !IsFullStamina)
			GameTimer.Instance.Restart ("Stamina");
		else if(IsFullStamina)
		{
			GameTimer.Instance.Stop ("Stamina");
			if(Stamina > 1000)
				Stamina = 1000;
		}
	}

	public int StaminaBuyCount
	{
		get{ 
			return _staminaBuyCount; 
		}
		
		set{ 
			_staminaBuyCount = value; 
		}
	}
	
	public void ClearStaminaBuyCount()
	{
		_staminaBuyCount = 0;
	}
	#endregion

	public int ConquestTicket
	{
		get{ 
			return _conquestTicket.Value;  
		}
		set
		{ 
			// Tickets are capped at 99, while free recharge stops at 10 (see
			// IsFreeRechargeFullConquestTicket).
			_conquestTicket.Value = Mathf.Clamp (value, 0, 99);
		}
	}
	public bool IsFreeRechargeFullConquestTicket
	{
		get{ 
			if( _conquestTicket.Value < 10 )
				return false;
			
			return true;
		}
	}
	public void IncreaseConquestTicket(int value)
	{
		if(_conquestTicket.Value >= 99)
			return;

		if(value <= 0)
			return;

		_conquestTicket.Value = Mathf.Clamp(_conquestTicket.Value + value, _conquestTicket.Value, 99);
		MessageSender.Instance.SendMessage (eMessage.IncreaseConquestTicket, null);

		RefreshConquestTicketTimer();
	}
	public void DecreaseConquestTicket(int value)
	{
		if(value <= 0)
			return;
		
		int currentConquestTicket = _conquestTicket.Value;
		
		_conquestTicket.Value = Mathf.Clamp(currentConquestTicket - value, 0 , currentConquestTicket);
		MessageSender.Instance.SendMessage (eMessage.DecreaseConquestTicket, null);
		
		RefreshConquestTicketTimer();
	}
	/// <summary>
	/// Sets the count directly to the given value and sends DecreaseConquestTicket whichever way
	/// the count changes.
	/// </summary>
	public void RefreshConquestTicket(int value)
	{
		ConquestTicket = value;
		
		MessageSender.Instance.SendMessage (eMessage.DecreaseConquestTicket, null);
		
		RefreshConquestTicketTimer();
	}
	public void RefreshConquestTicketTimer()
	{
		// Same pattern as the stamina timer: restart when idle below 10 tickets, and stop at 10 or
		// more.
		if(!GameTimer.Instance.FindTask ("ConquestTicket").IsRun && !IsFreeRechargeFullConquestTicket)
			GameTimer.Instance.Restart ("ConquestTicket");
		else if(IsFreeRechargeFullConquestTicket)
		{
			GameTimer.Instance.Stop ("ConquestTicket");
			
			if(ConquestTicket > 99)
				ConquestTicket = 99;
		}
	}

	public int Tutorial {
		get {
			return _tutorial.Value;
		}
		set {
			_tutorial.Value = value;
		}
	}

	public void Update() {
		if( PlayTimeEvent != null ) {
			PlayTimeEvent.Update();
		}
	}

	/// <summary>
	/// Assigns through the property setters, so the clamps apply and the Gold write notifies
	/// achievements. Cash is not read here.
	/// </summary>
	public void Setup( eNetData.Common.UserData data ) {
		if( data == null ) return;

		this.UserName = data.Name;
		this.GameID = data.GameID;
		this.GameToken = data.AuthTokenG;
		this.Level = data.Level;
		this.Exp = data.Exp;
		this.Gold = data.Gold;
		this.Stamina = data.Stamina;
		this.SocialPoint = data.SocialPoint;
		this.Tutorial = data.Tutorial;
		this.GoldBuyCount = data.GoldBuyCount;
		this.StaminaBuyCount = data.StaminaBuyCount;
		this.ConquestTicket = data.ConquestTicket;
	}

	/// <summary>
	/// GoldBuyCount and StaminaBuyCount are not written back, though Setup reads them.
	/// </summary>
	public eNetData.Common.UserData GetData() {
		return new eNetData.Common.UserData {
			Name = this.UserName,
			GameID = this.GameID,
			AuthTokenG = this.GameToken,
			Level = this.Level,
			Exp = this.Exp,
			Gold = this.Gold,
			Stamina = this.Stamina,
			SocialPoint = this.SocialPoint,
			Tutorial = this.Tutorial,
			ConquestTicket = this.ConquestTicket
		};
	}
}
