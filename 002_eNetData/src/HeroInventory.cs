/*
 * Keeps the player's heroes as one set of HeroSlot objects built from the hero table, with owned
 * heroes, a UI owned-hero tab and a dungeon tab as filtered views of that same set. Call
 * Initialize first, then Load to build every slot once. Setup fills owned heroes from server data,
 * and UpdateHeroes rebuilds the tab lists and sorts them. Sorting ranks heroes by whether they can
 * be summoned, then whether they can grade up, then whether they are owned. After that it applies
 * the chosen sort key, with hero id as the final tie-break.
 */
using UnityEngine;
using System.Collections.Generic;
using eNetData;
using eNetData.Common;

public class HeroInventory : GameInfoEntity {
	private eHeroInventoryTab	_tabType;

	// 아이템 인벤토리(영웅 조각 정보를 참조)
	ItemInventory			_refItemInven = null;
	/// <summary>
	/// Both references come only from Initialize. While the item inventory is null, the summon and
	/// grade-up checks return false. While the deck list is null, the dungeon tab stays empty.
	/// </summary>
	InventoryDeckList		_refHeroDeck = null;

	List<HeroSlot>			_allHeroes = new List<HeroSlot>();		// 획득 여부와 상관없이 모든 영웅을 보관
	List<HeroSlot>			_hasHeroes = new List<HeroSlot>();		// 획득한 영웅 리스트
	List<HeroSlot>			_uiHasHeroes = new List<HeroSlot>();	// UI에 보여지는 이미 소환한 영웅 리스트, 획득 리스트에서 UI 필요에 따라 정렬 가능한 방식으로 제한적으로 구현
	List<HeroSlot>			_uiDungeonHeroes = new List<HeroSlot>();// UI에 보여지는 던전 출전 리스트, 획득 리스트에서 UI 필요에 따라 정렬 가능한 방식으로 제한적으로 구현
	/// <summary>
	/// Filled by Load alongside _allHeroes with the same HeroSlot objects, so data written through
	/// a map lookup shows in every list holding that slot.
	/// </summary>
	Dictionary<int, HeroSlot>	_allHeroesMap = new Dictionary<int, HeroSlot>();	// 캐릭터 테이블 인덱스와 HeroSlot을 매핑

	/// <summary>
	/// Sort(eHeroSortType) compares against this value to skip a re-sort when the key is unchanged.
	/// </summary>
	eHeroSortType				_sortType = eHeroSortType.Level;

	HeroSoulStonePurchaseInfo	_soulStonePurchaseInfo = new HeroSoulStonePurchaseInfo() ;
	/// <summary>
	/// Holds a hero table index, not a server id. Zero means none was chosen, and GetMasterHero
	/// then falls back to the first owned hero.
	/// </summary>
	int							_MasterHeroIdx  = 0 ;

	public HeroInventory()
	{
	}

	public int HeroCount
	{
		get
		{
			return _hasHeroes.Count;
		}
	}

	public int AllHeroCount
	{
		get
		{
			return _allHeroes.Count;
		}
	}

	public eHeroSortType SortType
	{
		get { return _sortType; }
	}

	//
	// The master hero's id
	//
	public int MasterHeroID
	{
		get { return _MasterHeroIdx  ; }
	}

	public HeroSoulStonePurchaseInfo SoulStonePurchaseInfo {
		get { return _soulStonePurchaseInfo ; }
	}

	//! Public
	public List<HeroSlot>	_listNewHeroes = new List<HeroSlot>() ;

	/// <summary>
	/// Must run before UpdateDungeonTabHeroes and any sort, since both read these references.
	/// </summary>
	public void Initialize(ItemInventory itemInven, InventoryDeckList heroDeck)
	{
		_refItemInven	= itemInven;
		_refHeroDeck	= heroDeck;
	}

	public void Load()
	{
		// Reset keeps _allHeroes and the map, so a Load after Reset returns here without
		// rebuilding.
		if ( _allHeroes.Count > 0 && _allHeroesMap.Count > 0)
		{
			// 이미 로드 되어있다.
			return;
		}
		
		if (DbManager.Instance._data_hero == null)
		{
			return;
		}

		_hasHeroes.Clear();
		_allHeroes.Clear();
		_allHeroesMap.Clear();

		_uiHasHeroes.Clear();
		_uiDungeonHeroes.Clear();

		//영웅 테이블을 돌면서 해당 인덱스 아이템을 등록해준다.
		foreach(HeroInfo iter in DbManager.Instance._data_hero._dataList)
		{
			HeroInfo itemInfo = iter;
			if (itemInfo == null)
				continue;
			// Rows with collection_type of zero or below never get a slot, so all_GetHero and
			// SetHero ignore those heroes.
			if ( itemInfo.collection_type <= 0 )
				continue ;

			//모든 아이템을 생성해준다.//해당 인덱스에 대한 base 아이템 정보를 달아준다.
			HeroSlot se = new HeroSlot(itemInfo);

			se.Grade = DbManager.Instance._data_Hero_Grade.GetFirstGrade(se.GradeIndex) ;
			_allHeroes.Add(se);	
			// Dictionary.Add throws on a repeated table index, so each index may appear in the
			// hero table only once.
			_allHeroesMap.Add(itemInfo.index, se);		// 테이블 인덱스와 매핑
		}
	}

	/// <summary>
	/// Clears ownership and the tab lists but keeps the slots, resetting each to defaults. The
	/// master hero index is left unchanged.
	/// </summary>
	public void Reset()
	{
		_tabType = eHeroInventoryTab.AllHero;

		_hasHeroes.Clear();
		_uiHasHeroes.Clear();
		_uiDungeonHeroes.Clear();

		// 모든 아이템을 디폴트화 해준다.
		for (int i = 0; i < _allHeroes.Count; i++)
		{
			_allHeroes[i].SetDataDefault();
		}
	}

	public eHeroInventoryTab CurrentTab
	{
		get { return _tabType; }
		set { _tabType = value; }
	}

	/// <summary>
	/// Returns the live list rather than a copy, so the caller sees later sorts and rebuilds.
	/// </summary>
	public List<HeroSlot> GetCurrentTabHeroes()
	{
		switch(_tabType)
		{
			case eHeroInventoryTab.AllHero:
				{
					return _allHeroes;
				}
			case eHeroInventoryTab.HasHero:
				{
					return _uiHasHeroes;
				}
			case eHeroInventoryTab.DungeonHero:
				{
					return _uiDungeonHeroes;
				}
		}
		// Any tab value outside the three cases shows every hero.
		return _allHeroes;
	}

	public int GetCurrentTabHeroCount()
	{
		return GetCurrentTabHeroes().Count;
	}

	public HeroSlot GetCurrentTabHeroAt(int index)
	{
		List<HeroSlot>	heroes = GetCurrentTabHeroes();
		if (0 <= index && index < heroes.Count)
		{
			return heroes[index];
		}
		return null;
	}

	/// <summary>
	/// Filters _allHeroes in its current order. The result is only sorted by a later Sort.
	/// </summary>
	public void UpdateHasTabHeroes()
	{
		_uiHasHeroes.Clear();
		for (int i = 0; i < _allHeroes.Count; ++i)
		{
			HeroSlot	slot = _allHeroes[i];
			if (slot == null || slot.IsEmpty())
			{
				continue;
			}
			if (HasHero(slot.HeroID))
			{
				_uiHasHeroes.Add(slot);
			}
		}
	}

	public void UpdateDungeonTabHeroes(bool isSort = false)
	{
		_uiDungeonHeroes.Clear();
		if (_refHeroDeck == null)
		{
			return;
		}

		// Only the first Adventure deck decides who appears on the dungeon tab.
		InventoryDeck	deck = _refHeroDeck.GetDeck(eHeroDeckType.Adventure, 0);
		if (deck == null)
		{
			return;
		}

		for (int i = 0; i < _allHeroes.Count; ++i)
		{
			HeroSlot	slot = _allHeroes[i];
			if (slot == null || slot.IsEmpty())
			{
				continue;
			}
			if (deck.HasHero(slot.HeroID))
			{
				_uiDungeonHeroes.Add(slot);
			}
		}
		// UpdateHeroes passes false here because it sorts all lists right after.
		if (isSort)
		{
			SortDungeonTabHeroes();
		}
	}

	//
	// 테이블 인덱스로 기본정보를 가져옴
	//
	public HeroSlot all_GetHero(int heroID)
	{
		if (heroID > 0)
		{
			HeroSlot	slot = null;
			if (_allHeroesMap.TryGetValue(heroID, out slot))
			{
				return slot;
			}
		}

		return null;
	}
	//
	// 인덱스로 가져옴
	//
	public HeroSlot all_GetHeroAt(int index)
	{
		if (0 <= index && index < _allHeroes.Count)
		{
			return _allHeroes[index];
		}
		return null;
	}

	public HeroSlot GetHeroAtCurrentTab(int index)
	{
		List<HeroSlot>	heroes = GetCurrentTabHeroes();
		if (0 <= index && index < heroes.Count)
		{
			return heroes[index];
		}
		return null;
	}

	public bool all_HasHero(int heroID)
	{
		return all_GetHero(heroID) != null;
	}

	public List<HeroSlot> GetHeroList()
	{
		return _hasHeroes;
	}

	public List<HeroSlot> GetAllHeroList()
	{
		return _allHeroes;
	}

	/// <summary>
	/// Linear scan of owned heroes, unlike all_GetHero, which uses the map and also finds heroes
	/// not owned.
	/// </summary>
	public HeroSlot GetHero(int heroID)
	{
		if (heroID > 0)
		{
			for (int i = 0; i < _hasHeroes.Count; i++)
			{
				HeroSlot se = _hasHeroes[i];
				if (se.IsEmpty() == false && se.HeroID == heroID)
				{
					return se;
				}
			}
		}
		return null;
	}

	public HeroSlot GetHero_ByKey( long heroKey )
	{
		if ( heroKey > 0 )
		{
			for (int i = 0; i < _hasHeroes.Count; i++)
			{
				HeroSlot se = _hasHeroes[i];
				if (se.IsEmpty() == false && se.HeroKey == heroKey)
				{
					return se;
				}
			}
		}
		return null;
	}

	public HeroSlot GetHeroAt(int index)
	{
		if (0 <= index && index < _hasHeroes.Count)
		{
			return _hasHeroes[index];
		}
		return null;
	}

	public bool HasHero(int heroID)
	{
		return GetHero(heroID) != null;
	}

	/// <summary>
	/// Writes server data into the existing slot from Load. Heroes whose index has no slot are
	/// dropped.
	/// </summary>
	public void SetHero(Hero hero, bool updateHero = false)
	{
		if (hero == null || hero.HeroIDX <= 0)
		{
			return;
		}

		HeroSlot	se = all_GetHero(hero.HeroIDX);
		if (se == null)
		{
			return;
		}

		// The check stops a hero that arrives twice from being added to the owned list twice. The
		// slot is still refreshed below.
		if (HasHero(hero.HeroIDX) == false)
		{
			_hasHeroes.Add(se);
		}

		se.SetData(hero);

		if (updateHero)
		{
			UpdateHeroes();
		}
	}

	public void Setup(HeroData data)
	{
		// Reset runs first, so an empty or null HeroData leaves no heroes owned. The loop does not
		// rebuild the tab lists or sort them; UpdateHeroes does that.
		Reset();
		if (data == null || data.ListHero == null)
		{
			return;
		}

		for (int i = 0; i < data.ListHero.Count; i++)
		{
			Hero hero = data.ListHero[i];
			if (hero == null || hero.HeroIDX <= 0)
			{
				continue;
			}
			SetHero(hero);
			// The master is matched by server id but stored as the table index.
			if( hero.ID == data.MasterId )
			{
				_MasterHeroIdx = hero.HeroIDX ;
			}
		}
	}
	//
	// 모든 영웅에 대해서 일정 기준으로 정렬
	//
	public void UpdateHeroes()
	{
		// Lists are rebuilt before Sort, so the new members are sorted as well.
		UpdateHasTabHeroes();
		UpdateDungeonTabHeroes(false);

		Sort();
	}

	/// <summary>
	/// Owned heroes return false with both counts 0. Otherwise the soul stones held are compared
	/// with those needed for the next grade. For example, holding 30 with 20 needed returns true
	/// and reports 20 and 30. With neither piece item nor grade index set, 0 &gt;= 0 returns true.
	/// </summary>
	bool CanSummonHero(HeroSlot hero, out long outNeedCount, out long outHasCount)
	{
		outNeedCount = 0;
		outHasCount = 0;

		if (_refItemInven == null || hero == null || hero.IsEmpty())
		{
			return false;
		}

		if (HasHero(hero.HeroID) == true)
		{
			return false;
		}

		long	hasPiece = 0;
		long	reqPiece = 0;
		int		nextGrade = DbManager.Instance._data_Hero_Grade.GetNextGrade(hero.SlotHeroInfo.grade_index, hero.Grade);

		if (hero.SlotHeroInfo.hero_piece_item > 0)
		{
			_refItemInven.GetAmount_ByItemIndex(hero.SlotHeroInfo.hero_piece_item, out hasPiece);
			outHasCount = hasPiece;
		}
		if (hero.SlotHeroInfo.grade_index > 0)
		{
			reqPiece = DbManager.Instance._data_Hero_Grade.GetRequiredSoulStone(hero.SlotHeroInfo.grade_index, nextGrade);
			outNeedCount = reqPiece;
		}
		return (hasPiece >= reqPiece);
	}

	/// <summary>
	/// Unlike CanSummonHero, ownership is not checked; only a grade at or above the maximum blocks
	/// the result.
	/// </summary>
	bool CanGradeUpHero(HeroSlot hero)
	{
		if (_refItemInven == null || hero == null || hero.IsEmpty())
		{
			return false;
		}

		if (hero.Grade >= hero.MaxGrade)
		{
			return false;
		}

		long	hasPiece = 0;
		long	reqPiece = 0;
		int		nextGrade = DbManager.Instance._data_Hero_Grade.GetNextGrade(hero.SlotHeroInfo.grade_index, hero.Grade);

		if (hero.SlotHeroInfo.hero_piece_item > 0)
		{
			_refItemInven.GetAmount_ByItemIndex(hero.SlotHeroInfo.hero_piece_item, out hasPiece);
		}
		if (hero.SlotHeroInfo.grade_index > 0)
		{
			reqPiece = DbManager.Instance._data_Hero_Grade.GetRequiredSoulStone(hero.SlotHeroInfo.grade_index, nextGrade);
		}
		return (hasPiece >= reqPiece);
	}

	/// <summary>
	/// Returns -1 when only a can be summoned, so summonable heroes sort first. The stone counts
	/// are passed out for the soul-stone tie-breaks.
	/// </summary>
	public int Compare_Summon(HeroSlot a, HeroSlot b, out long outNeedA, out long outNeedB, out long outHasA, out long outHasB)
	{
		outNeedA = 0;
		outNeedB = 0;
		outHasA = 0;
		outHasB = 0;

		bool	resultA = CanSummonHero(a, out outNeedA, out outHasA);
		bool	resultB = CanSummonHero(b, out outNeedB, out outHasB);
		if (resultA == true && resultB == false)
		{
			return -1;
		}
		else if (resultA == false && resultB == true)
		{
			return 1;
		}

		return 0;
	}

	public int Compare_GradeUp(HeroSlot a, HeroSlot b)
	{
		bool	resultA = CanGradeUpHero(a);
		bool	resultB = CanGradeUpHero(b);
		if (resultA == true && resultB == false)
		{
			return -1;
		}
		else if (resultA == false && resultB == true)
		{
			return 1;
		}

		return 0;
	}

	/// <summary>
	/// Owned heroes sort before unowned ones. The ownership flags are passed out so the callers can
	/// choose which soul-stone step applies.
	/// </summary>
	public int Compare_HasHero(HeroSlot a, HeroSlot b, out bool hasA, out bool hasB)
	{
		hasA = false;
		hasB = false;

		if (a == null || b == null)
		{
			return 0;
		}
		bool	resultA = HasHero(a.HeroID);
		bool	resultB = HasHero(b.HeroID);

		hasA = resultA;
		hasB = resultB;

		if (resultA == true && resultB == false)
		{
			return -1;
		}
		else if (resultA == false && resultB == true)
		{
			return 1;
		}

		return 0;
	}

	public int Compare_Level(HeroSlot a, HeroSlot b)
	{
		if (a == null || b == null)
		{
			return 0;
		}
		
		// 레벨이 높은것부터
		if (a.Level > b.Level)
		{
			return -1;
		}
		else if (a.Level < b.Level)
		{
			return 1;
		}
		return 0;
	}

	public int Compare_Grade(HeroSlot a, HeroSlot b)
	{
		if (a == null || b == null)
		{
			return 0;
		}
		
		// 등급이 높은것부터
		if (a.Grade > b.Grade)
		{
			return -1;
		}
		else if (a.Grade < b.Grade)
		{
			return 1;
		}
		return 0;
	}

	public int Compare_Attribute(HeroSlot a, HeroSlot b)
	{
		if (a == null || b == null)
		{
			return 0;
		}

		HeroInfo	infoA = a.SlotHeroInfo;
		HeroInfo	infoB = b.SlotHeroInfo;
		if (infoA == null || infoB == null)
		{
			return 0;
		}
		
		if (infoA.unit_type < infoB.unit_type)
		{
			return -1;
		}
		else if (infoA.unit_type > infoB.unit_type)
		{
			return 1;
		}

		return 0;
	}

	public int Compare_BattleType(HeroSlot a, HeroSlot b)
	{
		if (a == null || b == null)
		{
			return 0;
		}

		ArmyInfo	armyA = a.SlotArmyInfo;
		ArmyInfo	armyB = b.SlotArmyInfo;
		if (armyA == null || armyB == null)
		{
			return 0;
		}
		
		if (armyA.job < armyB.job)
		{
			return -1;
		}
		else if (armyA.job > armyB.job)
		{
			return 1;
		}

		return 0;
	}

	public int Compare_Enchant(HeroSlot a, HeroSlot b)
	{
		if (a == null || b == null)
		{
			return 0;
		}
		
		// 강화수치가 높을 경우
		if (a.EnchantLevel > b.EnchantLevel)
		{
			return -1;
		}
		else if (a.EnchantLevel < b.EnchantLevel)
		{
			return 1;
		}
		return 0;
	}

	/// <summary>
	/// Takes raw counts, not slots; larger counts sort first, e.g. 15 against 10 gives -1.
	/// </summary>
	public int Compare_HasSoulStone(long a, long b)
	{
		if( a > b )
		{
			return -1;
		}
		else if( a < b )
		{
			return 1;
		}
		
		return 0 ;
	}

	/// <summary>
	/// Sorts ascending by table index. Empty or null slots compare equal, so they keep no fixed
	/// order.
	/// </summary>
	public int Compare_HeroIndex(HeroSlot a, HeroSlot b)
	{
		if (a == null || b == null || a.IsEmpty() || b.IsEmpty())
		{
			return 0;
		}

		if (a.HeroID < b.HeroID)
		{
			return -1;
		}
		else if (a.HeroID > b.HeroID)
		{
			return 1;
		}

		return 0;
	}

	/// <summary>
	/// Order of keys: summonable, can grade up, owned, then soul stones when both are unowned, then
	/// level, grade and enchant (each highest first). After those come attribute and battle type
	/// (ascending), and table index. Two unowned heroes holding 15 and 10 stones are settled by the
	/// stone count before level is reached.
	/// </summary>
	public int SortByLevel(HeroSlot a, HeroSlot b)
	{
		int	compare = 0;

		long	needA;
		long	needB;
		long	hasA;
		long	hasB;
		compare = Compare_Summon(a, b, out needA, out needB, out hasA, out hasB);
		if (compare != 0) { return compare; }

		compare = Compare_GradeUp(a, b);
		if (compare != 0) { return compare; }

		bool	hasHeroA = false;
		bool	hasHeroB = false;
		compare = Compare_HasHero(a, b, out hasHeroA, out hasHeroB);
		if (compare != 0) { return compare; }

		// 둘 중 하나라도 영웅을 소환하지 않았을 경우 소울스톤 수치가 높은 순
		if (hasHeroA == false && hasHeroB == false)
		{
			// Applies only when neither hero is owned, so owned heroes are ordered by their level
			// first.
			compare = Compare_HasSoulStone(hasA, hasB);
			if( compare != 0 ) return compare ;
		}

		// 레벨이 높은것부터
		compare = Compare_Level(a, b);
		if (compare != 0) { return compare; }

		// 등급이 높은것부터
		compare = Compare_Grade(a, b);
		if (compare != 0) { return compare; }

		// 강화수치가 높을 경우
		compare = Compare_Enchant(a, b);
		if (compare != 0) { return compare; }

		// 속성순
		compare = Compare_Attribute(a, b);
		if (compare != 0) { return compare; }

		// 공격타입순
		compare = Compare_BattleType(a, b);
		if (compare != 0) { return compare; }

		// 두개다 영웅을 소환했을 경우
		if (hasHeroA == true && hasHeroB == true)
		{
			compare = Compare_HasSoulStone(hasA, hasB);
			if( compare != 0 ) return compare ;
		}

		compare = Compare_HeroIndex(a, b);
		if (compare != 0) { return compare; }

		return 0;
	}

	/// <summary>
	/// Same chain as SortByLevel, except that attribute moves ahead of the soul-stone and level
	/// steps.
	/// </summary>
	public int SortByAttribute(HeroSlot a, HeroSlot b)
	{
		int	compare = 0;

		long	needA;
		long	needB;
		long	hasA;
		long	hasB;
		compare = Compare_Summon(a, b, out needA, out needB, out hasA, out hasB);
		if (compare != 0) { return compare; }

		compare = Compare_GradeUp(a, b);
		if (compare != 0) { return compare; }

		bool	hasHeroA = false;
		bool	hasHeroB = false;
		compare = Compare_HasHero(a, b, out hasHeroA, out hasHeroB);
		if (compare != 0) { return compare; }

		// 속성순
		compare = Compare_Attribute(a, b);
		if (compare != 0) { return compare; }

		// 둘 중 하나라도 영웅을 소환하지 않았을 경우 소울스톤 수치가 높은 순
		if (hasHeroA == false && hasHeroB == false)
		{
			compare = Compare_HasSoulStone(hasA, hasB);
			if( compare != 0 ) return compare ;
		}

		// 레벨이 높은것부터
		compare = Compare_Level(a, b);
		if (compare != 0) { return compare; }

		// 등급이 높은것부터
		compare = Compare_Grade(a, b);
		if (compare != 0) { return compare; }

		// 강화수치가 높을 경우
		compare = Compare_Enchant(a, b);
		if (compare != 0) { return compare; }

		// 공격타입순
		compare = Compare_BattleType(a, b);
		if (compare != 0) { return compare; }

		// 두개다 영웅을 소환했을 경우
		if (hasHeroA == true && hasHeroB == true)
		{
			compare = Compare_HasSoulStone(hasA, hasB);
			if( compare != 0 ) return compare ;
		}

		compare = Compare_HeroIndex(a, b);
		if (compare != 0) { return compare; }

		return 0;
	}

	/// <summary>
	/// Same chain, with battle type ahead of the soul-stone and level steps.
	/// </summary>
	public int SortByBattleType(HeroSlot a, HeroSlot b)
	{
		int	compare = 0;

		long	needA;
		long	needB;
		long	hasA;
		long	hasB;
		compare = Compare_Summon(a, b, out needA, out needB, out hasA, out hasB);
		if (compare != 0) { return compare; }

		compare = Compare_GradeUp(a, b);
		if (compare != 0) { return compare; }

		bool	hasHeroA = false;
		bool	hasHeroB = false;
		compare = Compare_HasHero(a, b, out hasHeroA, out hasHeroB);
		if (compare != 0) { return compare; }

		// 공격타입순
		compare = Compare_BattleType(a, b);
		if (compare != 0) { return compare; }

		// 둘 중 하나라도 영웅을 소환하지 않았을 경우 소울스톤 수치가 높은 순
		if (hasHeroA == false && hasHeroB == false)
		{
			compare = Compare_HasSoulStone(hasA, hasB);
			if( compare != 0 ) return compare ;
		}

		// 레벨이 높은것부터
		compare = Compare_Level(a, b);
		if (compare != 0) { return compare; }

		// 등급이 높은것부터
		compare = Compare_Grade(a, b);
		if (compare != 0) { return compare; }

		// 강화수치가 높을 경우
		compare = Compare_Enchant(a, b);
		if (compare != 0) { return compare; }

		// 속성순
		compare = Compare_Attribute(a, b);
		if (compare != 0) { return compare; }

		// 두개다 영웅을 소환했을 경우
		if (hasHeroA == true && hasHeroB == true)
		{
			compare = Compare_HasSoulStone(hasA, hasB);
			if( compare != 0 ) return compare ;
		}

		compare = Compare_HeroIndex(a, b);
		if (compare != 0) { return compare; }

		return 0;
	}

	/// <summary>
	/// Same chain, with enchant level ahead of the soul-stone and level steps.
	/// </summary>
	public int SortByEnchant(HeroSlot a, HeroSlot b)
	{
		int	compare = 0;

		long	needA;
		long	needB;
		long	hasA;
		long	hasB;
		compare = Compare_Summon(a, b, out needA, out needB, out hasA, out hasB);
		if (compare != 0) { return compare; }

		compare = Compare_GradeUp(a, b);
		if (compare != 0) { return compare; }

		bool	hasHeroA = false;
		bool	hasHeroB = false;
		compare = Compare_HasHero(a, b, out hasHeroA, out hasHeroB);
		if (compare != 0) { return compare; }

		// 강화수치가 높을 경우
		compare = Compare_Enchant(a, b);
		if (compare != 0) { return compare; }

		// 둘 중 하나라도 영웅을 소환하지 않았을 경우 소울스톤 수치가 높은 순
		if (hasHeroA == false && hasHeroB == false)
		{
			compare = Compare_HasSoulStone(hasA, hasB);
			if( compare != 0 ) return compare ;
		}

		// 레벨이 높은것부터
		compare = Compare_Level(a, b);
		if (compare != 0) { return compare; }

		// 등급이 높은것부터
		compare = Compare_Grade(a, b);
		if (compare != 0) { return compare; }

		// 속성순
		compare = Compare_Attribute(a, b);
		if (compare != 0) { return compare; }

		// 공격타입순
		compare = Compare_BattleType(a, b);
		if (compare != 0) { return compare; }

		// 두개다 영웅을 소환했을 경우
		if (hasHeroA == true && hasHeroB == true)
		{
			compare = Compare_HasSoulStone(hasA, hasB);
			if( compare != 0 ) return compare ;
		}

		compare = Compare_HeroIndex(a, b);
		if (compare != 0) { return compare; }

		return 0;
	}
	//
	// 정렬해주기
	//
	public void Sort(eHeroSortType sortType, bool immediately = false)
	{
		// None never changes the stored key or the lists.
		if (sortType == eHeroSortType.None)
		{
			return;
		}

		// With immediately false, choosing the current key again does nothing. Passing true
		// re-sorts, e.g. after hero data changed.
		if (immediately == false && _sortType == sortType)
		{
			return;
		}
		_sortType = sortType;

		Sort();
	}

	//
	// 정렬해주기
	//
	public void Sort()
	{
		// Sorts all four lists with the same comparer so that every tab shows one order. A key
		// outside the four cases leaves the lists as they are.
		switch (_sortType)
		{
			case eHeroSortType.Level :
				{
					_allHeroes.Sort(SortByLevel);
					_hasHeroes.Sort(SortByLevel);
					_uiHasHeroes.Sort(SortByLevel);
					_uiDungeonHeroes.Sort(SortByLevel);
				}
				break;
			case eHeroSortType.Attribute :
				{
					_allHeroes.Sort(SortByAttribute);
					_hasHeroes.Sort(SortByAttribute);
					_uiHasHeroes.Sort(SortByAttribute);
					_uiDungeonHeroes.Sort(SortByAttribute);
				}
				break;
			case eHeroSortType.BattleType :
				{
					_allHeroes.Sort(SortByBattleType);
					_hasHeroes.Sort(SortByBattleType);
					_uiHasHeroes.Sort(SortByBattleType);
					_uiDungeonHeroes.Sort(SortByBattleType);
				}
				break;
			case eHeroSortType.Enchant :
				{
					_allHeroes.Sort(SortByEnchant);
					_hasHeroes.Sort(SortByEnchant);
					_uiHasHeroes.Sort(SortByEnchant);
					_uiDungeonHeroes.Sort(SortByEnchant);
				}
				break;
		}
	}

	/// <summary>
	/// Re-sorts only the dungeon list with the stored key, for use after that list alone was
	/// rebuilt.
	/// </summary>
	public void SortDungeonTabHeroes()
	{
		switch(_sortType)
		{
			case eHeroSortType.Level :
				{
					_uiDungeonHeroes.Sort(SortByLevel);
				}
				break;
			case eHeroSortType.Attribute :
				{
					_uiDungeonHeroes.Sort(SortByAttribute);
				}
				break;
			case eHeroSortType.BattleType :
				{
					_uiDungeonHeroes.Sort(SortByBattleType);
				}
				break;
			case eHeroSortType.Enchant :
				{
					_uiDungeonHeroes.Sort(SortByEnchant);
				}
				break;
		}
	}

	public void SetMasterHero( int key )
	{
		_MasterHeroIdx = key ;
    }

	/// <summary>
	/// A set master is looked up among all slots, owned or not. Without one, the first owned hero
	/// is returned, which depends on the last sort.
	/// </summary>
	public HeroSlot GetMasterHero()
	{
		if( _MasterHeroIdx > 0 )
			return all_GetHero( _MasterHeroIdx );
		else if( _hasHeroes.Count > 0 )
			return _hasHeroes[0] ;

		return null ;
	}
	
};  
