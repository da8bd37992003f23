/*
 * Holds shop package groups and their packages, together with set-skill data and the player's
 * skill points. ShopPackageData.Load builds groups from the shop-package table for the current
 * market and attaches ShopPackageItem objects made from shop rows, and every group that lists the
 * same shop index shares one item. Setup then writes the server's buy counts onto those items.
 * SetSkill resolves a set skill's heroes from the hero table and tests whether a deck contains all
 * of them. SetSkillData loads every set skill, sorts the skills into tab lists and collects the
 * active ones for a deck, and SkillData wraps it together with skill point counts bounded by the
 * limit for the user's level.
 */
using System;
using System.Collections.Generic;

using eNetData.Common;


/// <summary>
/// Owns the package items in _package and the groups in _packageGroup. Groups refer to the same
/// item objects, so a buy count set through GetPackage shows in every group that holds that item.
/// </summary>
public class ShopPackageData : GameInfoEntity
{
    //================================================================
    // var
    //================================================================
    private List< ShopPackageItem > _package        = new List< ShopPackageItem >();
    private List< ShopPackageGroup > _packageGroup  = new List< ShopPackageGroup >();


    //================================================================
    // contractor
    //================================================================
    public ShopPackageData()
    {
    
    }

    //================================================================
    // method
    //================================================================
    public void Clear()
    {
        _package.Clear();
        _packageGroup.Clear();
    }

    public void ClearBuyData()
    {
        for ( int i = 0; i < _package.Count; i++ )
        {
            _package[i].ClearBuyData();
        }
    }

    /// <summary>
    /// 패키지 상품 초기화. 
    /// </summary>
    public void Reset()
    {
        ClearBuyData();
    }

    /// <summary>
    /// Searches linearly by shop index and returns the first match; indices of 0 or less give null.
    /// </summary>
    public ShopPackageItem GetPackage( int shopIndex )
    {
        if ( shopIndex > 0 )
        {
            for ( int i = 0; i < _package.Count; i++ )
            {
                ShopPackageItem item = _package[i];
                if ( item != null &&
                     item.PackageIndex == shopIndex )
                {
                    return item;
                }
            }
        }
        return null;
    }

    public ShopPackageGroup GetPackageGroup( int groupIndex )
    {
        if ( groupIndex > 0 )
        {
            for ( int i = 0; i < _packageGroup.Count; i++ )
            {
                ShopPackageGroup group = _packageGroup[i];
                if ( group != null &&
                     group.Index == groupIndex )
                {
                    return group;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the first group with that show type. None always gives null, and groups without a
    /// row report None.
    /// </summary>
    public ShopPackageGroup GetPackageGroup( eShopPackageShowType showType )
    {
        if ( showType != eShopPackageShowType.None )
        {
            for ( int i = 0; i < _packageGroup.Count; i++ )
            {
                ShopPackageGroup group = _packageGroup[i];
                if ( group != null &&
                     group.ShowType == showType )
                {
                    return group;
                }
            }
        }
        return null;
    }

    public ShopPackageGroup GetPackageGroupAt( int index )
    {
        if ( 0 <= index &&
             index < _packageGroup.Count )
        {
            return _packageGroup[index];
        }
        return null;
    }

    public ShopPackageGroup GetFirstPackageGroup()
    {
        return GetPackageGroupAt( 0 );
    }

    /// <summary>
    /// Follows the group's page_link to another group by index. A link of 0, or one that matches no
    /// loaded group, yields null, which ends a walk that starts at GetFirstPackageGroup.
    /// </summary>
    public ShopPackageGroup GetNextPackageGroup( ShopPackageGroup group )
    {
        if ( group != null &&
             !group.IsEmpty() ) 
        {
            return GetPackageGroup( group.NextIndex );
        }
        return null;
    }

    /// <summary>
    /// Only items whose sell_type is PackageOnDay lose their buy count; other packages keep theirs.
    /// </summary>
    public void ClearDayOncePackageBuyData()
    {
        for ( int i = 0; i < _package.Count; i++ )
        {
            ShopPackageItem item = _package[i];
            if ( item != null &&
                 !item.IsEmpty() &&
                 item.IsPackageOnDay() )
            {
                item.ClearBuyData();
            }
        }
    }

    /// <summary>
    /// Sets all counts to zero first, so packages missing from buyList read as unbought. Keys are
    /// shop indices stored as strings and converted with StringUtil.ConvertToInt32, and keys that
    /// match no loaded package are ignored.
    /// </summary>
    public void Setup( Dictionary< string, int > buyList )
    {
        ClearBuyData();
        if ( buyList != null &&
             0 < buyList.Count )
        {
            foreach ( KeyValuePair< string, int > pair in buyList )
            {
                int id = StringUtil.ConvertToInt32( pair.Key );
                ShopPackageItem item = GetPackage( id );
                if ( item != null &&
                     !item.IsEmpty() )
                {
                    item.BuyCount = pair.Value;
                }
            }
        }
    }

    /// <summary>
    /// A row needs use above 0 and a pg_type that is above 0 and equal to the market value, so rows
    /// with pg_type 0 are dropped, and user_type must be 31. For each slot up to
    /// GetMaxPackageCount, a positive shop index is first looked up among the items that earlier
    /// groups already created, and only then is a new item made from the Shop table. So two groups
    /// that both list shop index 500 share one item. Slots whose shop row is missing are skipped,
    /// and a group left with no packages is not kept.
    /// </summary>
    public void Load( ePgType market )
    {
        Clear();

        Shop_PackageInfo[] dataList = DbManager.Instance._data_shopPackage._dataList;
        if ( dataList != null &&
             0 < dataList.Length )
        {
            int type = (int)( market );
            for ( int i = 0; i < dataList.Length; i++ )
            {
                Shop_PackageInfo data = dataList[i];
                if ( data != null &&
                     0 < data.use     &&
                     0 < data.pg_type &&
                     data.pg_type == type )
                {
                    if ( data.user_type != 31 )
                        continue;                    

                    ShopPackageGroup group = new ShopPackageGroup( data );
                    for ( int index = 0; index < data.GetMaxPackageCount(); index++ )
                    {
                        int shopIndex = data.GetPackage( index );
                        if ( 0 < shopIndex )
                        {
                            ShopPackageItem item = GetPackage( shopIndex );
                            if ( item == null )
                            {
                                ShopInfo shopData = DbManager.Instance._data_Shop.GetData( shopIndex );
                                if ( shopData != null )
                                {
                                    item = new ShopPackageItem( shopData );
                                    _package.Add( item );
                                }
                            }

                            if ( item != null )
                            {
                                group.AddPackage( item );
                            }
                        }
                    }

                    if ( 0 < group.PackageCount )
                    {
                        _packageGroup.Add( group );
                    }
                }
            }
        }        
    }
}

//----------------------------------------------------------------
// class : SetSkillGroup
//----------------------------------------------------------------
public class SetSkillGroup
{
    //================================================================
    // var
    //================================================================

    List< List< SetSkill >> _setSkillData;

    //================================================================
    // contractor
    //================================================================
    public SetSkillGroup()
    {
        _setSkillData = new List< List< SetSkill >>();
    }

    //================================================================
    // method
    //================================================================
    public void Clear()
    {
        // Empties each inner list before dropping it; these are the lists passed to
        // AddSetSkillList, so the caller's lists end up empty as well.
        foreach ( List< SetSkill > setSkillList in _setSkillData )
        {
            setSkillList.Clear();
        }
        _setSkillData.Clear();
    }

    public List< SetSkill > GetSetSkillList( int index )
    {
        if ( index < 0 || index >= _setSkillData.Count )
            return null;
        return _setSkillData[ index ];
    }

    public int GetSetSkillListCount()
    {
        return _setSkillData.Count;
    }

    /// <summary>
    /// index must lie between 0 and count - 1, because List.RemoveAt throws
    /// ArgumentOutOfRangeException otherwise.
    /// </summary>
    public void RemoveSetSkillList( int index )
    {
        _setSkillData.RemoveAt( index );
    }

    /// <summary>
    /// Stores the list by reference, so later changes the caller makes to it show here.
    /// </summary>
    public void AddSetSkillList( List< SetSkill > setSkillList )
    {
        _setSkillData.Add( setSkillList );
    }

    /// <summary>
    /// Out-of-range indices are ignored without notice.
    /// </summary>
    public void AddSetSkill( int index, SetSkill setSkill )
    {
        if ( index < 0 || index >= _setSkillData.Count )
            return;
        _setSkillData[ index ].Add( setSkill );
    }
}

//----------------------------------------------------------------
// class : SetSkill
//----------------------------------------------------------------
public class SetSkill
{
    //================================================================
    // var
    //================================================================
    private HERO_Set_SkillInfo _info;
    private List< HeroInfo > _heroList = new List< HeroInfo >();

    //================================================================
    // contractor
    //================================================================
    public SetSkill( HERO_Set_SkillInfo info )
    {
        Set( info );
    }

    public List< HeroInfo > HeroList
    {
        get { return _heroList; }
    }

    public HERO_Set_SkillInfo Info
    {
        get { return _info; }
    }

    //================================================================
    // method
    //================================================================
    public bool IsEmpty()
    {
        return _info == null;
    }

    public void Clear()
    {
        _info = null;
        _heroList.Clear();
    }

    /// <summary>
    /// Keeps up to five heroes, from hero_index1 to hero_index5 in that order, and skips indices of
    /// 0 or less and indices with no hero row. For example, indices 11, 0, 12, 0, 0 give a two-hero
    /// list. Without DbManager or its hero table the info stays null, so the skill reads as empty
    /// and never becomes active.
    /// </summary>
    public void Set( HERO_Set_SkillInfo info  )
    {
        Clear();

        if ( info != null && DbManager.Instance != null && DbManager.Instance._data_hero != null )
        {
            _info = info;

            int[] indices = new int[]
            {
                info.hero_index1,
                info.hero_index2,
                info.hero_index3,
                info.hero_index4,
                info.hero_index5,
            };
        
            for ( int i = 0; i < indices.Length; i++ )
            {
                if ( 0 < indices[i] )
                {
                    HeroInfo hero = DbManager.Instance._data_hero.GetHeroInfo( indices[ i ] );
                    if ( hero != null )
                    {
                        _heroList.Add( hero );
                    }
                }
            }
        }
    }

    public void ClearVolatileData()
    {

    }

    public HeroInfo GetHeroAt( int index )
    {
        if ( 0 <= index && index < _heroList.Count )
        {
            return _heroList[ index ];
        }
        return null;
    }

    public bool HasHero( int heroIndex  )
    {
        if ( heroIndex > 0 )
        {
            for ( int i = 0; i < _heroList.Count; i++ )
            {
                HeroInfo hero = _heroList[ i ];
                if ( hero != null &&
                     hero.index == heroIndex )
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// True when the player's hero inventory holds every hero in the list. An empty skill gives
    /// false, while a skill with a row but an empty hero list gives true.
    /// </summary>
    public bool IsCollectAllHero()
    {
        if ( IsEmpty() ) return false;

        for ( int i = 0; i < _heroList.Count; i++ )
        {
            HeroInfo hero = _heroList[ i ];
            if ( hero != null &&
                 !ns.Single< GameInfo >.Instance.HeroInven.HasHero( hero.index ) )
            {
                return false;
            }
        }
        
        return true;
    }

    /// <summary>
    /// Active only when the skill has heroes and the deck holds every one of them; an empty skill,
    /// an empty hero list or an empty deck gives false. The HeroDeck overload below follows the
    /// same rule.
    /// </summary>
    public bool IsActive( InventoryDeck deck )
    {
        if ( !IsEmpty() &&
             0 < _heroList.Count &&
             deck != null &&
             !deck.IsEmpty() )
        {
            for ( int i = 0; i < _heroList.Count; i++ )
            {
                HeroInfo hero = _heroList[ i ];
                if ( hero != null && !deck.HasHero( hero.index ) )
                {
                    return false;
                }
            }
            return true;
        }
        return false;
    }

    public bool IsActive( HeroDeck deck )
    {
        if ( !IsEmpty() &&
             0 < _heroList.Count &&
             deck != null &&
             !deck.IsEmpty() )
        {
            for ( int i = 0; i < _heroList.Count; i++ )
            {
                HeroInfo hero = _heroList[ i ];
                if ( hero != null && !deck.HasHero( hero.index ) )
                {
                    return false;
                }
            }
            return true;
        }
        return false;
    }
    
    /// <summary>
    /// Each set hero must match the HeroID of some non-empty slot, and one unmatched hero makes the
    /// result false. For example, a set of heroes 11 and 12 is active against slots holding 11, 12
    /// and 30, but not against slots holding only 11.
    /// </summary>
    public bool IsActive( List< HeroSlot > deck )
    {
        if ( !IsEmpty() &&
             0 < _heroList.Count &&
             deck != null &&
             0 < deck.Count )
        {
            for ( int i = 0; i < _heroList.Count; i++ )
            {
                HeroInfo hero = _heroList[ i ];
                if ( hero != null )
                {
                    bool bFound = false;
                    for ( int j = 0; j < deck.Count; j++ )
                    {
                        HeroSlot heroSlot = deck[ j ];
                        if ( heroSlot != null &&
                             !heroSlot.IsEmpty() &&
                             heroSlot.HeroID == hero.index )
                        {
                            bFound = true;
                            break;
                        }
                    }

                    if ( !bFound )
                    {
                        return false;
                    }
                }
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Each deck entry is a hero id resolved through the hero table. Ids of 0 or less are skipped,
    /// and an id with no table row ends the search for the current set hero, so only the ids before
    /// it can match that hero.
    /// </summary>
    public bool IsActive( List< int > deck )
    {
        if ( !IsEmpty() &&
             0 < _heroList.Count &&
             deck != null &&
             0 < deck.Count )
        {
            for ( int i = 0; i < _heroList.Count; i++ )
            {
                HeroInfo hero = _heroList[ i ];
                if ( hero != null )
                {
                    bool bFound = false;
                    for ( int j = 0; j < deck.Count; j++ )
                    {
                        int heroID = deck[ j ];
                        if ( heroID <= 0 )
                            continue;

                        HeroInfo heroInfo = DbManager.Instance._data_hero.GetHeroInfo( heroID );
                        if ( heroInfo == null )
                            break;

                        if ( heroInfo.index == hero.index )
                        {
                            bFound = true;
                            break;
                        }
                    }

                    if ( !bFound )
                    {
                        return false;
                    }
                }
            }
            return true;
        }
        return false;
    }


}

//----------------------------------------------------------------
// class : SetSkillData
//----------------------------------------------------------------
public class SetSkillData
{
    //================================================================
    // var
    //================================================================
    private eSetSkillTab _tabType;
    /// <summary>
    /// _skillList holds every loaded set skill, and the three UI lists below hold the same SetSkill
    /// objects split by type for the tabs.
    /// </summary>
    private List< SetSkill > _skillList = new List< SetSkill >();

    //--------------------
    // for UI data
    //--------------------
    private List< SetSkill > _uiAttackSkills     = new List< SetSkill >();
    private List< SetSkill > _uiDefenseSkills    = new List< SetSkill >();
    private List< SetSkill > _uiSupportSkills    = new List< SetSkill >();

    //================================================================
    // contractor
    //================================================================
    public SetSkillData()
    {
        Clear();
    }

    public eSetSkillTab TabType
    {
        get { return _tabType; }
        set { _tabType = value; }
    }

    //================================================================
    // method
    //================================================================
    public void Clear()
    {
        _skillList.Clear();

        _uiAttackSkills.Clear();
        _uiDefenseSkills.Clear();
        _uiSupportSkills.Clear();
        
        _tabType = eSetSkillTab.All;
    }

    /// <summary>
    /// Returns the tab to All and calls ClearVolatileData on each skill, but keeps the loaded
    /// skills.
    /// </summary>
    public void Reset()
    {
        _tabType = eSetSkillTab.All;
        for ( int i = 0; i < _skillList.Count; i++ )
        {
            _skillList[ i ].ClearVolatileData();
        }
    }

    public int GetSkillCount()
    {
        return _skillList.Count;
    }

    /// <summary>
    /// Picks the list for the current tab. A tab value outside the four handled cases gives null,
    /// which tab_GetSkillCount turns into 0 and tab_GetSkillAt turns into null.
    /// </summary>
    public List< SetSkill > tab_GetSkillList()
    {
        switch( _tabType )
        {
            case eSetSkillTab.All:
                return _skillList;

            case eSetSkillTab.Attack:
                return _uiAttackSkills;

            case eSetSkillTab.Defense:
                return _uiDefenseSkills;

            case eSetSkillTab.Support:
                return _uiSupportSkills; 
        }
        return null;
    }

    public int tab_GetSkillCount()
    {
        List< SetSkill > skillList = tab_GetSkillList();
        if ( skillList != null )
        {
            return skillList.Count;
        }
        return 0;
    }

    public SetSkill tab_GetSkillAt( int index )
    {
        List< SetSkill > skillList = tab_GetSkillList();
        if ( skillList != null &&
             0 <= index &&
             index < skillList.Count )
        {
            return skillList[ index ];
        }
        return null;
    }

    /// <summary>
    /// Every non-null row goes into _skillList, and also into one type list when its type is
    /// Attack, Defense or Support; skills of any other type show only under the All tab.
    /// </summary>
    private void Add( HERO_Set_SkillInfo info )
    {
        if ( info != null )
        {
            SetSkill skill = new SetSkill( info );
            _skillList.Add( skill );

            switch( info.type )
            {
                case eSetSkillType.Attack:
                    _uiAttackSkills.Add( skill );
                    break;

                case eSetSkillType.Defense:
                    _uiDefenseSkills.Add( skill );
                    break;

                case eSetSkillType.Support:
                    _uiSupportSkills.Add( skill );
                    break;
            }
        }
    }

    /// <summary>
    /// Appends one SetSkill per table row in table order and does not clear the lists first, so a
    /// second call adds every row again unless Clear runs in between.
    /// </summary>
    public void Load()
    {
        if ( DbManager.Instance != null &&
             DbManager.Instance._data_setSkill != null )
        {
            int count = DbManager.Instance._data_setSkill.GetDataCount();
            for ( int i = 0; i < count; i++ )
            {
                Add( DbManager.Instance._data_setSkill.GetDataAt( i ) );
            }
        }
    }

    /// <summary>
    /// True as soon as any loaded set skill is active for the deck; a null or empty deck gives
    /// false.
    /// </summary>
    public bool HasSetSkill( InventoryDeck deck )
    {
        if ( deck != null &&
             !deck.IsEmpty() )
        {
            for ( int i = 0; i < _skillList.Count; i++ )
            {
                if ( _skillList[ i ].IsActive( deck ) )
                {
                    return true;
                }
            }
        }
        return false;
    }

    public bool HasSetSkill( HeroDeck deck )
    {
        if ( deck != null &&
             !deck.IsEmpty() )
        {
            for ( int i = 0; i < _skillList.Count; i++ )
            {
                if ( _skillList[ i ].IsActive( deck ) )
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Appends every active skill to setSkills in load order without clearing the list first; a
    /// null list, a null deck or an empty deck adds nothing. The other GetSetSkill overloads follow
    /// the same pattern and add either the SetSkill itself or its Info.skill_id.
    /// </summary>
    public void GetSetSkill( InventoryDeck deck, ref List< SetSkill > setSkills )
    {
        if ( deck != null &&
             !deck.IsEmpty() &&
             setSkills != null )
        {
            for ( int i = 0; i < _skillList.Count; i++ )
            {
                SetSkill skill = _skillList[ i ];
                if ( skill.IsActive( deck ) )
                {
                    setSkills.Add( skill );
                }
            }
        }
    }

    public void GetSetSkill( InventoryDeck deck, ref List< int > setSkills )
    {
        if ( deck != null &&
             !deck.IsEmpty() &&
             setSkills != null )
        {
            for ( int i = 0; i < _skillList.Count; i++ )
            {
                SetSkill skill = _skillList[ i ];
                if ( skill.IsActive( deck ) )
                {
                    setSkills.Add( skill.Info.skill_id );
                }
            }
        }
    }

    public void GetSetSkill( HeroDeck deck, ref List< SetSkill > setSkills )
    {
        if ( deck != null &&
             !deck.IsEmpty() &&
             setSkills != null )
        {
            for ( int i = 0; i < _skillList.Count; i++ )
            {
                SetSkill skill = _skillList[ i ];
                if ( skill.IsActive( deck ) )
                {
                    setSkills.Add( skill );
                }
            }
        }
    }

    public void GetSetSkill( HeroDeck deck, ref List< int > setSkills )
    {
        if ( deck != null &&
             !deck.IsEmpty() &&
             setSkills != null )
        {
            for ( int i = 0; i < _skillList.Count; i++ )
            {
                SetSkill skill = _skillList[ i ];
                if ( skill.IsActive( deck ) )
                {
                    setSkills.Add( skill.Info.skill_id );
                }
            }
        }
    }

    public void GetSetSkill( List< HeroSlot > deck, ref List< SetSkill > setSkills )
    {
        if ( deck != null &&
             0 < deck.Count &&
             setSkills != null )
        {
            for ( int i = 0; i < _skillList.Count; i++ )
            {
                SetSkill skill = _skillList[ i ];
                if ( skill.IsActive( deck ) )
                {
                    setSkills.Add( skill );
                }
            }
        }
    }

    public void GetSetSkill( List< HeroSlot > deck, ref List< int > setSkills )
    {
        if ( deck != null &&
             0 < deck.Count &&
             setSkills != null )
        {
            for ( int i = 0; i < _skillList.Count; i++ )
            {
                SetSkill skill = _skillList[ i ];
                if ( skill.IsActive( deck ) )
                {
                    setSkills.Add( skill.Info.skill_id );
                }
            }
        }
    }

    public void GetSetSkill( List< int > deck, ref List< SetSkill > setSkills )
    {
        if ( deck != null &&
             0 < deck.Count &&
             setSkills != null )
        {
            for ( int i = 0; i < _skillList.Count; i++ )
            {
                SetSkill skill = _skillList[ i ];
                if ( skill.IsActive( deck ) )
                {
                    setSkills.Add( skill );
                }
            }
        }
    }

    public void GetSetSkill( List< int > deck, ref List< int > setSkills )
    {
        if ( deck != null &&
             0 < deck.Count &&
             setSkills != null )
        {
            for ( int i = 0; i < _skillList.Count; i++ )
            {
                SetSkill skill = _skillList[ i ];
                if ( skill.IsActive( deck ) )
                {
                    setSkills.Add( skill.Info.skill_id );
                }
            }
        }
    }

    public SetSkill GetSetSkillAt( int index )
    {
        if ( 0 <= index && index < _skillList.Count )
        {
            return _skillList[ index ];
        }
        return null;
    }
}

//----------------------------------------------------------------
// class : SkillData
//----------------------------------------------------------------
public class SkillData : GameInfoEntity
{
    //================================================================
    // var
    //================================================================
    private UserInfo   _refUserInfo     = null;
    private int        _skillPointBuyCount = 0;
    private SetSkillData _setSkill      = new SetSkillData();
    private CrushedInt _skillPoint      = new CrushedInt();

    //================================================================
    // contractor
    //================================================================
    public SkillData()
    {

    }

    //================================================================
    // method
    //================================================================
    public void Reset()
    {
        // Sets points and buy count to zero and returns the set-skill tab to All, whereas Clear
        // leaves the set-skill data alone.
        SkillPoint = 0;
        SkillPointBuyCount = 0;
        _setSkill.Reset();
    }

    public void Initialize( UserInfo user ) 
    {
        _refUserInfo = user;
    }


    public void Clear()
    {
        SkillPoint = 0;
        SkillPointBuyCount = 0;
    }

    public int SkillPoint
    {
        get { return _skillPoint.Value; }
        set { _skillPoint.Value = value; }
    }

    /// <summary>
    /// Reads limit_skillPoint from the user-level row for the player's level. It is 0 without
    /// Initialize or without a row for that level, and a limit of 0 makes IsFullSkillPoint true for
    /// any count of 0 or more.
    /// </summary>
    public int MaxSkillPoint
    {
        get 
        {
            if ( _refUserInfo != null )
            {
                LordLevelInfo leveInfo = DbManager.Instance._data_UserLevel.GetData( _refUserInfo.Level );
                if ( leveInfo != null )
                {
                    return leveInfo.limit_skillPoint;
                }
            }
            return 0;
        }
    }

    public bool HasSkillPoint()
    {
        return HasSkillPoint( 1 );
    }

    /// <summary>
    /// Amounts of 0 or less give false; otherwise the result is true when the stored points reach
    /// amount. For example, 3 points cover an amount of 3 but not 4.
    /// </summary>
    public bool HasSkillPoint( int amount )
    {
        if ( 0 < amount )
        {
            return SkillPoint >= amount;
        }
        return false;
    }

    public bool IsFullSkillPoint()
    {
        return SkillPoint >= MaxSkillPoint;
    }

    /// <summary>
    /// Adds a point only while the count is below MaxSkillPoint, so with a limit of 10 a value of
    /// 10 stays at 10.
    /// </summary>
    public void IncreaseSkillPoint()
    {
        if ( SkillPoint < MaxSkillPoint )
        {
            SkillPoint++;
        }
    }

    public void DecreaseSkillPoint()
    {
        if ( SkillPoint > 0 )
        {
            SkillPoint--;
        }
    }

    public int SkillPointBuyCount
    {
        get { return _skillPointBuyCount; }
        set { _skillPointBuyCount = value; }
    }

    public void ClearSkillPointBuyCount()
    {
        _skillPointBuyCount = 0;
    }

    public SetSkill GetSetSkillAt( int index )
    {
        return _setSkill.GetSetSkillAt( index );
    }

    public int GetSetSkillCount()
    {
        return _setSkill.GetSkillCount();
    }

    public void GetSetSkill( InventoryDeck deck, ref List< SetSkill > setSkills )
    {
        _setSkill.GetSetSkill( deck, ref setSkills );
    }

    public void GetSetSkill( InventoryDeck deck, ref List< int > setSkills )
    {
        _setSkill.GetSetSkill( deck, ref setSkills );
    }

    public void GetSetSkill( HeroDeck deck, ref List< SetSkill > setSkills )
    {
        _setSkill.GetSetSkill( deck, ref setSkills );
    }

    public void GetSetSkill( HeroDeck deck, ref List< int > setSkills )
    {
        _setSkill.GetSetSkill( deck, ref setSkills );
    }

    public void GetSetSkill( List< HeroSlot > deck, ref List< SetSkill > setSkills )
    {
        _setSkill.GetSetSkill( deck, ref setSkills );
    }

    public void GetSetSkill( List< HeroSlot > deck, ref List< int > setSkills )
    {
        _setSkill.GetSetSkill( deck, ref setSkills );
    }

    public void GetSetSkill( List< int > deck, ref List< SetSkill > setSkills )
    {
        _setSkill.GetSetSkill( deck, ref setSkills );
    }

    public void GetSetSkill( List< int > deck, ref List< int > setSkills )
    {
        _setSkill.GetSetSkill( deck, ref setSkills );
    }

    public eSetSkillTab tab_GetTabType()
    {
        return _setSkill.TabType;
    }
    
    public void tab_SetTabType( eSetSkillTab tab )
    {
        _setSkill.TabType = tab;
    }

    public SetSkill tab_GetSetSkillAt( int index )
    {
        return _setSkill.tab_GetSkillAt( index );
    }

    public int tab_GetSetSkillCount()
    {
        return _setSkill.tab_GetSkillCount();
    }

    public void Load()
    {
        _setSkill.Load();
    }
    
    /// <summary>
    /// Takes the values as the server sent them, without clamping to MaxSkillPoint; a null data
    /// leaves both values at the 0 set by Clear.
    /// </summary>
    public void Setup( UserData data )
    {
        Clear();
        if ( data == null ) return;

        SkillPoint = data.SkillPoint;   
        SkillPointBuyCount = data.SkillPtBuyCount;
    }
}
