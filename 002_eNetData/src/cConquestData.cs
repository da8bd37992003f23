using System.Collections.Generic;
using eNetData.Common;
using UnityEngine;

/// <summary>
/// * '정복전(원정)' 게임 데이터.
/// </summary>
public class cConquestData : GameInfoEntity
{
	#region 멤버.
	private bool				_shield		= false;						/// <summary> 방어막. </summary>
	private int					_userClass	= 0;							/// <summary> 계급. </summary>
	private int					_userClassRank	= 0;						/// <summary> 계급 랭킹. </summary>
	private int					_matchingCount	= 0;						/// <summary> 매칭 카운트.</summary>
	private int					_recvFirstRewardAreaCount = 0;				/// <summary> 첫점령 보상 받은 점령지 수. </summary>
	private cConquestMapData	_map		= new cConquestMapData();		/// <summary> 맵. </summary>
	private ConquestTerritoryData _territory = new ConquestTerritoryData();	/// <summary> 영토. </summary>
	private ConquestRevengeData _revenge	= new ConquestRevengeData();	/// <summary> 복수. </summary>
	private ConquestLastAttackAreaData _lastAttackArea	= new ConquestLastAttackAreaData();	/// <summary> 최근 공격 당한 영토. </summary>
	private ConquestActiveAreaData _activeAreas	= new ConquestActiveAreaData();	/// <summary> 진행가능한 영토. </summary>
	private ConquestPlunderData _plunder	= new ConquestPlunderData();	/// <summary> 약탈. </summary>
	private ConquestDeckSetting _attackDeckSettingData = new ConquestDeckSetting(); /// <summary> '정복전 공격' 덱 데이터. </summary>
	private ConquestDeckSetting _defenseDeckSettingData = new ConquestDeckSetting(); /// <summary> '정복전 방비' 덱 데이터. </summary>
	private ConquestBanDeckSetting _banDeckSettingData	= new ConquestBanDeckSetting(); /// <summary> '방어 출전 금지' 덱 데이터. </summary>
	private ConquestBanDeck		_banDeck	= new ConquestBanDeck();		/// <summary> '방어 출전 금지' 덱. </summary>
	private ConquestHeroData	_hero		= new ConquestHeroData();		/// <summary> 영웅. </summary>
	private ConquestMatchingData	_matchingData	= new ConquestMatchingData();	/// <summary> 매칭 지도. </summary>
	private ConquestMatchingCostData _matchingCostData	= new ConquestMatchingCostData();
	private cConquestBattleLog	_battleLog	= new cConquestBattleLog();		/// <summary> 전투 일지. </summary>
	private ConquestRank		_rank = new ConquestRank();					/// <summary> 상위 50명 리스트. </summary>
	private ConquestRewardData	_reward		= new ConquestRewardData();		/// <summary> '매일 보상' 데이터. </summary>
	private ConquestSeasonData	_season		= new ConquestSeasonData();		/// <summary> 시즌 데이터. </summary>
	private bool				_showDashboard	= true;							/// <summary> '대시보드' 표시 여부. 기본값 true. </summary>
	#endregion
	public cConquestData() { }

	#region 기본 제공 함수.
	/// <summary> 리셋. </summary>
	public void Reset()
	{
		// 멤버함수.
		_map.Reset();
		// Reset and Clear differ in calling Map.Reset versus Map.Clear, and in that only Reset drops
		// the last-attack record; every other member is cleared the same way in both.
		_activeAreas.Clear();
		_territory.Clear();
		_revenge.Clear();
		// Clearing here also drops the last-attack record, which Setup clears again on entry
		// before refilling it.
		_lastAttackArea.ClearData();
		_attackDeckSettingData.Clear();
		_defenseDeckSettingData.Clear();
		_banDeckSettingData.Clear();
		_banDeck.Clear();
		_hero.Clear();
		_matchingData.Clear();
		_matchingCostData.Clear();
		_battleLog.Clear();
		_reward.Clear();
		_season.Clear();

		// 멤버변수.
		_shield = false;
		_showDashboard = true;
		_userClass = 0;
		_userClassRank = 0;
		_matchingCount = 0;
		// _plunder and _recvFirstRewardAreaCount are not cleared here, so they keep their values
		// across Reset and Clear.
		_rank.Clear();
	}

	/// <summary> 클리어. </summary>
	public void Clear()
	{
		_map.Clear();
		_activeAreas.Clear();
		_territory.Clear();
		_revenge.Clear();
		_attackDeckSettingData.Clear();
		_defenseDeckSettingData.Clear();
		_banDeckSettingData.Clear();
		_banDeck.Clear();
		_hero.Clear();
		_matchingData.Clear();
		_matchingCostData.Clear();
		_battleLog.Clear();
		_reward.Clear();
		_season.Clear();

		_shield = false;
		_showDashboard = true;
		_userClass = 0;
		_userClassRank = 0;
		_matchingCount = 0;
		_rank.Clear();
	}

	/// <summary>
	/// Wires the sub-data objects to the map, territory and last-attack data, so Map must be loaded
	/// before this call. The attack and defense decks only get their original deck when a deck list
	/// is given.
	/// </summary>
	public void Initialize(UserInfo user, InventoryDeckList decks)
	{
		ActiveAreas.Initialize(user, Map);
		Territory.Initialize(Map);
		Revenge.Initialize(Map);
		BattleLog.Initialize(LastAttackArea);
		BanDeckSetting.SetOriginalDeck(BanDeck);
		Reward.Initialize(Territory);
		Season.Initialize(this);

		if (decks != null)
		{
			InventoryDeck atkDeck = decks.GetDeck(eHeroDeckType.ConquestAttack, 0);
			InventoryDeck defDeck = decks.GetDeck(eHeroDeckType.ConquestDefense, 0);
			AttackDeckSetting.SetOriginalDeck(atkDeck);
			DefenseDeckSetting.SetOriginalDeck(defDeck);
		}
	}

	public void Load()
	{
		Map.LoadMap();
	}
	#endregion

	#region 프로퍼티.
	public cConquestMapData Map { get { return _map; } }
	public ConquestTerritoryData Territory { get { return _territory; } }		/// <summary> 영토 데이터. </summary>
	public ConquestRevengeData Revenge { get { return _revenge; } }				/// <summary> 복수 데이터. </summary>
	public ConquestActiveAreaData ActiveAreas { get { return _activeAreas; } }	/// <summary> 점령지 데이터. </summary>
	public ConquestLastAttackAreaData LastAttackArea { get { return _lastAttackArea; } }	/// <summary> 최근 공격 당한 영토 데이터. </summary>
	public ConquestDeckSetting AttackDeckSetting { get { return _attackDeckSettingData; } }		/// <summary> '정복전 공격' 덱 데이터. </summary>
	public ConquestDeckSetting DefenseDeckSetting { get { return _defenseDeckSettingData; } }	/// <summary> '정복전 방비' 덱 데이터. </summary>
	public ConquestBanDeckSetting BanDeckSetting { get { return _banDeckSettingData; } }		/// <summary> '방어 출전 금지' 덱 데이터. </summary>
	public ConquestBanDeck BanDeck { get { return _banDeck; } }		/// <summary> 출전 불가 덱 데이터. </summary>
	public ConquestHeroData Hero { get { return _hero; } }			/// <summary> 영웅 데이터. </summary>
	public ConquestMatchingData Matching { get { return _matchingData; } }		/// <summary> '매칭 지도' 데이터. </summary>
	public cConquestBattleLog BattleLog { get { return _battleLog; } }		/// <summary> 전투 일지. </summary>
	public ConquestRewardData Reward { get { return _reward; } }					/// <summary> '매일 보상' 데이터. </summary>
	public ConquestSeasonData Season { get { return _season; } }		/// <summary> 시즌 데이터. </summary>
	public ConquestPlunderData Plunder { get { return _plunder; } }		/// <summary> 약탈 데이터. </summary>
	public ConquestRank Rank { get { return _rank; } set { _rank = value; } } /// <summary> 상위 50명 리스트. </summary>
	public bool Shield { get { return _shield; } set { _shield = value; } }		/// <summary> 방어막. </summary>
	public bool ShowDashboard { get { return _showDashboard; } set { _showDashboard = value; } }	/// <summary> '대시보드' 표시 여부. </summary>
	public int UserClass { get { return _userClass; } set { _userClass = value; } }					/// <summary> 계급. </summary>
	public int UserClassRank { get { return _userClassRank; } set { _userClassRank = value; } }		/// <summary> 계급 랭킹. </summary>
	public int MatchingCount { get { return _matchingCount; } set { _matchingCount = value; } }		/// <summary> 매칭 카운트. </summary>
	public int RecvFirstRewardAreaCount	/// <summary> 첫점령 보상 받은 점령지 수. </summary>
	{
		get { return _recvFirstRewardAreaCount; }
		set { _recvFirstRewardAreaCount = value; }
	}

	/// <summary>
	/// Returns false with cost 0 when no cost table has been set up, so callers can tell "no table"
	/// apart from a real cost of 0.
	/// </summary>
	public bool GetMatchingCost(out int cost)
	{
		cost = 0;

		if (_matchingCostData.HasData())
		{
			cost = _matchingCostData.GetCost(this.MatchingCount);
			return true;
		}

		return false;
	}

	public void ClearMatchingCount()
	{
		MatchingCount = 0;
	}

	/// <summary>
	/// A level-up can unlock more areas, so the active area list is rebuilt.
	/// </summary>
	public void OnUserLevelUp()
	{
		if (_activeAreas != null)
		{
			_activeAreas.SetActiveArea();
		}
	}
	#endregion

	#region 설정 함수.
	/// <summary>
	/// * '설정' 함수.
	/// </summary>
	public void Setup(ConquestData data, RankData prevSeason)
	{
		// 최근 공격 당한 영토 데이터. (2017.02.14)
		// * '초기화'와 '클리어' 함수에서는 지우지 않고 '데이터 설정' 함수의 시작부분에서 삭제하는 것으로 변경함.
		//   원인은, 데이터가 있을 때 "Clear" 함수가 호출되면 지워지기 때문에 다이얼로그에서 참조할 때 이미 데이터가 사라짐.
		LastAttackArea.ClearData();

		// 방어 출전 금지 덱.
		BanDeck.Clear();
		// Hero data is cleared even when data is null, so a null refresh leaves no heroes.
		_hero.Clear();

		// 멤버 변수.
		_shield = false;
		_userClass = 0;
		_userClassRank = 0;
		_matchingCount = 0;

		// The first-capture reward count is filled in before the null check, so a null refresh
		// sets it to 0.
		_recvFirstRewardAreaCount = (data != null) ? data.RecvFirstRewardAreaCount : 0;

		// 정복전 데이터.
		if (data != null)
		{
			// 방어막.
			if (data.ShieldTime < 0 || 0 < data.ShieldTime)
				_shield = true;

			// 계급.
			_userClass = data.Grade;

			// 계급 랭킹.
			_userClassRank = data.GradeRank;

			// 매칭 카운트.
			_matchingCount = data.MatchCount;

			// X. 방어 출전 금지 덱.
			// O. 방어 출전 금지 덱 정보 - 기존에 사용하던 부분이니 그대로 냅둔다. 여기서 초기화 해왔음...
			BanDeck.SetDeck(data.BlockHeroList);

			// * 영웅 설정.
			_hero.Setup(data);

			// * 상위 50명.
			_rank.Setup(data, prevSeason);

			// 최근 점령지 공격 기록.
			LastAttackArea.SetData(data.LastAttackMapID, data.LastAttackLog, data.LastAttackTimeTS);

			// The reward must be set up before the active areas are recomputed, and both need the
			// fresh data, so they stay inside the null check.
			_reward.Setup(data.Temp, prevSeason);

			// Recomputed last, after the class, rank and heroes above are filled in, so it works
			// from the new state.
			_activeAreas.SetActiveArea();
		}
	}

	public void Setup_MatchingCostTable(Dictionary<string, int> data)
	{
		_matchingCostData.Setup(data);
	}
	#endregion

	#region 기본 제공 함수.
	/// <summary>
	/// * '갱신'.
	/// </summary>
	public void Update()
	{
		this._revenge.Update();
		this._season.Update();
	}
	#endregion
}
