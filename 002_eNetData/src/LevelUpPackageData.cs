/*
 * Builds the list of level-up packages from two DbManager tables and then overlays the player's
 * purchase state from the server. Load keeps package rows that fit the current market and whose
 * user_type is 31, and gives each package the reward rows that share its reward group. Setup
 * applies server buy counts and marks completed reward steps. CanBuyPackage combines those counts
 * with the player's level from the UserInfo passed to Initialize, and OnBuyPackage raises a
 * package's count after a purchase.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds one package row with its localized name and description, a buy count and the reward items
/// of its reward group. An item without a row counts as empty, and its properties then return 0,
/// "0" or empty strings.
/// </summary>
public class LevelUpPackageItem
{
    private LevelUpPackageInfo _info = null;
    private string _packageName = null;
    private string _packageDesc = null;
    private int _buyCount = 0;
    private List<LevelUpPackageRewardItem> _rewardList = new List<LevelUpPackageRewardItem>();

    public LevelUpPackageItem()
    {
    }

    #region [public property]
    public string ProductID
    {
        get { return (_info != null) ? _info.ProductID : "0"; }
    }

    public int PackageID
    {
        get { return (_info != null) ? _info.index : 0; }
    }

    public int PackageGroup
    {
        get { return (_info != null) ? _info.group : 0; }
    }

    public string PackageName
    {
        get { return (!string.IsNullOrEmpty(_packageName)) ? _packageName : string.Empty; }
    }

    public string PackageDesc
    {
        get { return (!string.IsNullOrEmpty(_packageDesc)) ? _packageDesc : string.Empty; }
    }

    public string PackageBackImage
    {
        get { return (_info != null) ? _info.backImage : string.Empty; }
    }

    public int RewardCount
    {
        get { return _rewardList.Count; }
    }
    
    public int BuyCount
    {
        get { return _buyCount; }
        set { _buyCount = value; }
    }

    /// <summary>
    /// Fixed at 1, so any BuyCount of 1 or more makes IsMaxBuyCount true.
    /// </summary>
    public int MaxBuyCount
    {
        get { return 1; }
    }

    public bool IsMaxBuyCount
    {
        get { return BuyCount >= MaxBuyCount; }
    }

    public LevelUpPackageRewardItem GetRewardAt(int index)
    {
        if (0 <= index && index < _rewardList.Count)
        {
            return _rewardList[index];
        }
        return null;
    }

    /// <summary>
    /// Returns the first non-empty reward whose RewardID equals id; ids of 0 or less always give
    /// null.
    /// </summary>
    public LevelUpPackageRewardItem GetRewardByID(int id)
    {
        if (id > 0)
        {
            for (int i = 0; i < _rewardList.Count; ++i)
            {
                LevelUpPackageRewardItem item = _rewardList[i];
                if (item != null && !item.IsEmpty())
                {
                    if (item.RewardID == id)
                    {
                        return item;
                    }
                }
            }
        }
        return null;
    }

    public bool IsEmpty()
    {
        return (_info == null);
    }

    public void Clear()
    {
        _info = null;
        _packageName = null;
        _packageDesc = null;
        _buyCount = 0;
        _rewardList.Clear();        
    }

    /// <summary>
    /// Sets the buy count to zero and calls ClearBuyData on every reward item, but leaves the
    /// package row and the reward list in place.
    /// </summary>
    public void ClearBuyData()
    {
        _buyCount = 0;
        ClearRewardData();
    }

    private void ClearRewardData()
    {
        for (int i = 0; i < _rewardList.Count; ++i)
        {
            _rewardList[i].ClearBuyData();
        }
    }

    public int BuyLimitLevel
    {
        get { return (_info != null) ? _info.purchaseRestrictionLevel : 0; }
    }

    public string BuyPriceText
    {
        get
        {
            if (_info != null)
            {
                if (ServiceInfo.Market == eNetData.Common.ePgType.IOS)
                {                    
                    return string.Format("NT${0}", _info.price_us);
                }
                else
                {                    
                    return string.Format("NT${0}", _info.price_us);
                }
            }
            return string.Empty;
        }
    }

    /// <summary>
    /// True only when the package has at least one reward and every reward reports IsComplete; an
    /// empty reward list gives false.
    /// </summary>
    public bool CompleteAllReward()
    {
        if (_rewardList.Count <= 0)
            return false;

        for (int i = 0; i < _rewardList.Count; ++i)
        {
            if (!_rewardList[i].IsComplete)
                return false;
        }

        return true;
    }    
    #endregion

    /// <summary>
    /// Clear runs first, so a null pkg or null rewards leaves the item empty. Rewards are filtered
    /// by group: with levelPackReward_group 4, only rows whose group is 4 become reward items, and
    /// they keep their table order.
    /// </summary>
    public void Set(LevelUpPackageInfo pkg, LevelUpPackage_RewardInfo[] rewards)
    {
        Clear();
        if (pkg == null || rewards == null)
        {
            return;
        }

        _info = pkg;        
        _packageName = StringUtil.GetString(pkg.name);
        _packageDesc = StringUtil.GetString(pkg.description);
        for (int i = 0; i < rewards.Length; ++i)
        {
            LevelUpPackage_RewardInfo reward = rewards[i];
            if( pkg.levelPackReward_group == reward.group )
            {
                _rewardList.Add(new LevelUpPackageRewardItem(reward));
            }
        }
    }

    /// <summary>
    /// Clears reward completion first, so steps missing from CStep read as incomplete. Each id in
    /// CStep marks the matching reward complete, and ids with no matching reward are skipped.
    /// Nothing further happens for an empty item or a null pkg.
    /// </summary>
    public void SetRewardData(eNetData.Common.GrowthPackage pkg)
    {
        ClearRewardData();
        if (IsEmpty() || pkg == null)
        {
            return;
        }

        if (pkg.CStep != null && pkg.CStep.Count > 0)
        {
            for(int i = 0; i < pkg.CStep.Count; ++i)
            {
                LevelUpPackageRewardItem item = GetRewardByID(pkg.CStep[i]);
                if (item != null)
                {
                    item.IsComplete = true;
                }
            }
        }
    }
}

public class LevelUpPackageData : GameInfoEntity
{
    /// <summary>
    /// Supplies the level that CanBuyPackage checks; until Initialize sets it, every purchase check
    /// returns false.
    /// </summary>
    private UserInfo _refUserInfo = null;    
    private List<LevelUpPackageItem> _packageList = new List<LevelUpPackageItem>();

    public LevelUpPackageData()
    {
    }

    #region [public property]    
    public void Initialize(UserInfo user)
    {
        _refUserInfo = user;
    }

    public void Reset()
    {
        ClearBuyData();
    }

    public void Clear()
    {
        _packageList.Clear();
    }

    public void ClearBuyData()
    {
        for (int i = 0; i < _packageList.Count; ++i)
        {
            _packageList[i].ClearBuyData();
        }
    }
    #endregion

    #region [public property]
    public int PackageCount { get { return _packageList.Count; } }

    public LevelUpPackageItem GetPackageAt(int index)
    {
        if (0 <= index && index < _packageList.Count)
        {
            return _packageList[index];
        }
        return null;
    }

    /// <summary>
    /// Returns the first non-empty package whose PackageID equals id; ids of 0 or less give null.
    /// </summary>
    public LevelUpPackageItem GetPackageByID(int id)
    {
        if (id > 0)
        {
            for (int i = 0; i < _packageList.Count; ++i)
            {
                LevelUpPackageItem item = _packageList[i];
                if (item != null && !item.IsEmpty())
                {
                    if (item.PackageID == id)
                    {
                        return item;
                    }
                }
            }
        }
        return null;
    }

    /// <summary>
    /// True when another non-empty package in the same group, not pkg itself, has a buy count above
    /// 0. Through CanBuyPackage, buying one package of a group therefore blocks the other packages
    /// of that group.
    /// </summary>
    public bool IsBuyOtherPackage(LevelUpPackageItem pkg)
    {
        if (pkg == null || pkg.IsEmpty())
        {
            return false;
        }

        int packageID = pkg.PackageID;
        int groupID = pkg.PackageGroup;
        for (int i = 0; i < _packageList.Count; ++i)
        {
            LevelUpPackageItem item = _packageList[i];
            if (item == null || item.IsEmpty())
            {
                continue;
            }
            if (item.PackageID == packageID)
            {
                continue;
            }
            if (item.PackageGroup != groupID)
            {
                continue;
            }
            if (item.BuyCount > 0)
            {
                return true;
            }
        }
        return false;
    }

    public bool CanBuyPackage(int packageID)
    {
        return CanBuyPackage(GetPackageByID(packageID));
    }

    /// <summary>
    /// Runs its checks in order. A user must be set, the package must exist, no other package of
    /// its group may be bought, the package must be below MaxBuyCount, a bought package must have
    /// every reward complete, and the player's level must not exceed BuyLimitLevel. For example,
    /// with BuyLimitLevel 30, a level 30 player passes the level check and a level 31 player fails
    /// it.
    /// </summary>
    public bool CanBuyPackage(LevelUpPackageItem pkg)
    {
        if (_refUserInfo == null)
        {
            return false;
        }
        if (pkg == null || pkg.IsEmpty())
        {
            return false;
        }

        if (IsBuyOtherPackage(pkg))
        {
            return false;
        }
        if (pkg.IsMaxBuyCount)
        {
            return false;
        }
        if (pkg.BuyCount > 0 && !pkg.CompleteAllReward())
        {
            return false;
        }
        int level = _refUserInfo.Level;
        if (level > pkg.BuyLimitLevel)
        {
            return false;
        }
        return true;
    }
    #endregion

    #region [load from DB table]
    /// <summary>
    /// A pg_type of 0 keeps the row for every market; any other value must equal the market's byte
    /// value. Rows whose user_type is not 31 are skipped. Clear runs first, so previous purchase
    /// state is dropped and Setup has to be applied again.
    /// </summary>
    public void Load(eNetData.Common.ePgType market)
    {
        Clear();

        LevelUpPackageInfo[] packageArray = DbManager.Instance._data_levelUpPackage._dataList;
        LevelUpPackage_RewardInfo[] rewardArray = DbManager.Instance._data_levelUpPackageReward._dataList;
        if (packageArray == null || rewardArray == null)
        {
            return;
        }

        for (int i = 0; i < packageArray.Length; ++i)
        {
            LevelUpPackageInfo info = packageArray[i];
            if (info == null)
            {
                continue;
            }
            if (info.pg_type > 0)
            {
                if (info.pg_type != (byte)market)
                {
                    continue;
                }
            }
            if (info.user_type != 31)
            {
                continue;
            }
            LevelUpPackageItem item = new LevelUpPackageItem();
            {
                item.Set(info, rewardArray);
            }
            _packageList.Add(item);
        }
    }
    #endregion

    #region [Network-Relate data Setup]
    /// <summary>
    /// Buy counts are set to zero first, so packages absent from the server list read as unbought.
    /// PIndex is a string converted with StringUtil.ConvertToInt32, and ids that match no loaded
    /// package are ignored.
    /// </summary>
    public void Setup(List<eNetData.Common.GrowthPackage> packages)
    {
        ClearBuyData();
        if (packages == null)
        {
            return;
        }

        for (int i = 0; i < packages.Count; ++i)
        {
            eNetData.Common.GrowthPackage info = packages[i];
            if (info == null)
            {
                continue;
            }
            LevelUpPackageItem item = GetPackageByID(StringUtil.ConvertToInt32(info.PIndex));
            if (item == null)
            {
                continue;
            }
            item.BuyCount = info.BuyCount;
            item.SetRewardData(info);
        }
    }

    /// <summary>
    /// Reads the current count before ClearBuyData sets it to zero and calls ClearBuyData on each
    /// reward, then writes the count back one higher; doing these steps in the other order would
    /// lose the count. For example, a count of 0 becomes 1 after the rewards' buy data is cleared.
    /// </summary>
    public void OnBuyPackage(int packageID)
    {
        LevelUpPackageItem pkg = GetPackageByID(packageID);
        if (pkg != null && !pkg.IsEmpty())
        {
            int newBuyCount = pkg.BuyCount;

            pkg.ClearBuyData();
            pkg.BuyCount = newBuyCount + 1;
        }
    }
    #endregion
}
