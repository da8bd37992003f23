/*
 * Shows the level-up package popup. It lists the packages held in the shared game info, shows the
 * rewards of the one selected, and handles buying packages and claiming rewards. Opening sets the
 * package list to the package count and selects index 0. SelectPackage resizes the reward list,
 * tells package rows to redraw their highlight, and then RefreshUI updates the buy area. Buying
 * and claiming run as coroutines. Each one sets _isBusy, sends one request, and waits frame by
 * frame until its callback clears the flag. The Available checks refuse new requests while that
 * flag is set. Package rows and reward rows under this popup call back into its public methods.
 */
using ns;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using eNetData.Common;
using Prime31;

/// <summary>
/// [{0}레벨]까지 획득 가능한 패키지
/// </summary>
public class LevelUpPackageUI : wUIPopup
{
	/// <summary>
	/// Result codes compared with ResCode in the reward response. Any other code shows no message
	/// box.
	/// </summary>
	private const int RESULT_NOT_REWARD_TIME = 0;
	private const int RESULT_EXPIRED_PRODUCT = 1;
	private const int RESULT_SUCCESS = 100;

	public LevelUpPackageUI_Tooltip _tooltip;
	public UIInfiniteScrollView _packageScrollView;
	public UIInfiniteScrollView _rewardScrollView;
	public UILabel _title;
	public UILabel _packageLimitUserLevel;
	public UILabel _packagePrice;
	public UILabel _noBuyMessage;
	public UIButton _packageBuyButton;
	public GameObject _packageBuyInfoRoot;
	public GameObject _noBuyPackageRoot;
	public GameObject _buyPackageRoot;
	
	private LevelUpPackageItem _selectedPackage = null;
	/// <summary>
	/// True while a claim, a purchase or the Google Play login warning is pending. Both Available
	/// checks refuse with the "Busy" text while it is set, so only one request runs at a time. Each
	/// open resets it.
	/// </summary>
	private bool _isBusy = false;

	public LevelUpPackageUI() : base(eUI.LevelUpPackage)
	{
	}

	public override void OnOpen(params object[] parameters)
	{
		base.OnOpen(parameters);

		_isBusy = false;

		if(null != _tooltip)
		{
			_tooltip.SetVisible(false);
		}

		if(null != _title)
		{
			_title.text = StringUtil.GetString("Pop_LevelUpPack");
		}

		if (null != _packageScrollView)
		{
			int matchCount = Single<GameInfo>.Instance.LevelUpPackage.PackageCount;
			// Each row pulls its own data through GetPackageAt using its data index.
			_packageScrollView.SetItemCount(matchCount, false);
		}

		if (null != _rewardScrollView)
		{
			// Stays hidden until SelectPackage finds a package and reactivates it.
			_rewardScrollView.gameObject.SetActive(false);
		}

		// immediately=true forces a full refresh even when package 0 is still selected from an
		// earlier open, so the hidden reward list comes back. If no package exists at index 0,
		// nothing is selected and the reward list stays hidden.
		SelectPackage(0, true);
	}

	public override void OnRefreshUI()
	{
		base.OnRefreshUI();

		if(null != _packageBuyInfoRoot)
		{
			// Shown for any selected package, even an empty one. Its inner parts are updated only
			// when the package is not empty.
			_packageBuyInfoRoot.SetActive(null != (_selectedPackage));
		}

		if(null != _selectedPackage && false == _selectedPackage.IsEmpty())
		{
			bool available = Single<GameInfo>.Instance.LevelUpPackage.CanBuyPackage(_selectedPackage);
			if(null != _noBuyPackageRoot)
			{
				_noBuyPackageRoot.SetActive(false == available);
			}

			if(null != _buyPackageRoot)
			{
				_buyPackageRoot.SetActive(available);
			}

			if (available)
			{
				if (null != _packageLimitUserLevel)
				{
					_packageLimitUserLevel.text = StringUtil.GetString("LevelUpPack_PurchaseCount", StringUtil.NumberText(_selectedPackage.BuyCount), StringUtil.NumberText(_selectedPackage.MaxBuyCount));
				}

				if (null != _packagePrice)
				{
					_packagePrice.text = StringUtil.GetString("LevelUpPackage_BuyPrice", _selectedPackage.BuyPriceText);
				}
			}
			else
			{
				if (null != _noBuyMessage)
				{
					// The reason text is chosen in priority order: maximum purchases reached, then
					// level, then another package in the group already bought, otherwise no text.
					// Example: user level 31 with BuyLimitLevel 30 and purchases below the maximum
					// shows NotAvailable_Level.
					bool overLevel = Single<GameInfo>.Instance.User.Level > _selectedPackage.BuyLimitLevel;
					if(_selectedPackage.IsMaxBuyCount)
					{
						_noBuyMessage.text = StringUtil.GetString("LevelUpPack_PurchaseCountMax");
					}
					else if(overLevel)
					{
						_noBuyMessage.text = StringUtil.GetString("NotAvailable_Level");
					}
					else if(Single<GameInfo>.Instance.LevelUpPackage.IsBuyOtherPackage(_selectedPackage))
					{
						_noBuyMessage.text = StringUtil.GetString("NotAvailable_Group");
					}
					else if(_selectedPackage.BuyCount > 0)
					{
						_noBuyMessage.text = string.Empty;
					}
					else
					{
						_noBuyMessage.text = string.Empty;
					}
				}
			}

			if(null != _packageBuyButton)
			{
				_packageBuyButton.isEnabled = available;
			}
		}
	}

	public void RefreshAll()
	{
		if (null != _packageScrollView)
		{
			// Each row receives "refresh" in ItemCustomNotifyCallback and redraws its content from
			// current data.
			_packageScrollView.SendCustomEvent("refresh");
		}

		if (null != _rewardScrollView)
		{
			_rewardScrollView.SendCustomEvent("refresh");
		}

		RefreshUI();
	}

	public void ShowTooltip(int rewardIndex, Vector3 pos)
	{
		if(null == _tooltip)
		{
			return;
		}

		// The index counts within the rewards of the selected package, not the package list.
		LevelUpPackageRewardItem info = GetRewardAt(rewardIndex);
		if(null == info || info.IsEmpty())
		{
			return;
		}

		_tooltip.Open(info, pos);
	}

	public LevelUpPackageItem GetPackageAt(int index)
	{
		return Single<GameInfo>.Instance.LevelUpPackage.GetPackageAt(index);
	}

	public LevelUpPackageItem GetSelectedPackage()
	{
		return _selectedPackage;
	}

	public bool IsSelectedPackage(LevelUpPackageItem pkg)
	{
		if (null == pkg)
		{
			return false;
		}

		return(_selectedPackage == pkg);
	}


	public bool IsSelectedPackage(int index)
	{
		LevelUpPackageItem pkg = GetPackageAt(index);
		return IsSelectedPackage(pkg);
	}

	public void SelectPackage(int index, bool immediately = false)
	{
		LevelUpPackageItem pkg = Single<GameInfo>.Instance.LevelUpPackage.GetPackageAt(index);
		if (null == pkg)
		{
			return;
		}

		// Clicking the already selected row again does nothing unless a refresh is forced.
		if(_selectedPackage == pkg && false == immediately)
		{
			return;
		}

		_selectedPackage = pkg;

		if (null != _packageScrollView)
		{
			// "refresh_selection" only switches row highlights; row text is not redrawn.
			_packageScrollView.SendCustomEvent("refresh_selection");
		}

		if (null != _rewardScrollView)
		{
			if(false == _rewardScrollView.gameObject.activeSelf)
			{
				_rewardScrollView.gameObject.SetActive(true);
			}

			// Reward rows read the package through GetSelectedPackage, so _selectedPackage has to
			// be assigned before the count is set.
			_rewardScrollView.SetItemCount(pkg.RewardCount, false);
		}

		RefreshUI();
	}

	public LevelUpPackageRewardItem GetRewardAt(int index)
	{
		if (null != _selectedPackage)
		{
			return _selectedPackage.GetRewardAt(index);
		}

		return null;
	}

	/// <summary>
	/// Checks run in this order: reward missing, already claimed, busy. On success err stays null.
	/// Purchase and level are not checked here; the reward row hides or disables its button for
	/// those cases.
	/// </summary>
	public bool AvailableGetReward(int index, out string err)
	{
		err = null;

		LevelUpPackageRewardItem rewardItem = GetRewardAt(index);
		if(null == rewardItem)
		{
			err = StringUtil.GetString("Mission_NoRewardInfo");
			return false;
		}

		if (rewardItem.IsComplete)
		{
			err = StringUtil.GetString("LevelUpPackage_GetRewardAlready");
			return false;
		}

		if (_isBusy)
		{
			err = StringUtil.GetString("Busy");
			return false;
		}

		return true;
	}

	private void ShowGetRewardResult(int resultCode)
	{
		string msg = null;
		switch (resultCode)
		{
		case RESULT_NOT_REWARD_TIME:
			msg = StringUtil.GetString("LevelUpPackage_IsNotRewardTime");
			break;

		case RESULT_EXPIRED_PRODUCT:
			msg = StringUtil.GetString("LevelUpPackage_ExpiredProduct");
			break;

		case RESULT_SUCCESS:
			msg = StringUtil.GetString("Post_GetReward");
			break;

		default:
			break;
		}

		if (false == string.IsNullOrEmpty(msg))
		{
			UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), msg);
		}
	}

	public IEnumerator RequestLevelUpReward(int rewardIndex)
	{
		string err = null;
		// The error text is dropped here; OnGetReward is the caller that shows it.
		if(false == AvailableGetReward(rewardIndex, out err))
		{
			yield break;
		}

		LevelUpPackageRewardItem reward = GetRewardAt(rewardIndex);
		if(null == reward)
		{
			yield break;
		}

		// Set before the request goes out so a second click is refused with "Busy".
		_isBusy = true;

		GameServer.Instance.Request.request_LevelUpPackage_GetReward
		(
		_selectedPackage.PackageID,
		reward.RewardID,
		(object data, eResType state) =>
		{
			// With any state other than success, nothing is refreshed or shown; only the busy flag
			// is cleared.
			if (state == eResType.ERROR_SUCCESS)
			{
				RES_SHOP_PACKAGE_REWARD_GET res = data as RES_SHOP_PACKAGE_REWARD_GET;
				if (null != res)
				{
					// Lists are redrawn before the message box so the reward row already shows as
					// claimed.
					RefreshAll();
					ShowGetRewardResult(res.ResCode);

					// Only the success code flags new post.
					if (res.ResCode == RESULT_SUCCESS)
					{
						Single<GameInfo>.Instance.Post.SetNewPost();
					}
				}
			}

			_isBusy = false;
			return;
		}
		);

		// The coroutine finishes only after the callback has cleared _isBusy.
		while(true == _isBusy)
		{
			yield return null;
		}

		yield break;
	}

	public void OnGetReward(int rewardIndex)
	{
		string err = null;
		if(AvailableGetReward(rewardIndex, out err))
		{
			StartCoroutine(RequestLevelUpReward(rewardIndex));
		}
		else if (false == string.IsNullOrEmpty(err))
		{
			UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), err);
		}
	}

	/// <summary>
	/// Checks run in this order: nothing selected, group conflict, purchase limit, unclaimed
	/// rewards, level, busy. The first failure sets err.
	/// </summary>
	public bool AvailableBuyPackage(LevelUpPackageItem pkg, out string err)
	{
		err = null;

		if(null == pkg || pkg.IsEmpty())
		{
			err = StringUtil.GetString("LevelUpPackage_NoSelectedPackage");
			return false;
		}

		if (Single<GameInfo>.Instance.LevelUpPackage.IsBuyOtherPackage(pkg))
		{
			err = StringUtil.GetString("NotAvailable_Group");
			return false;
		}

		if(pkg.IsMaxBuyCount)
		{
			err = StringUtil.GetString("LevelUpPackage_CannotBuyMore");
			return false;
		}

		// A repeat purchase needs every reward of the earlier purchase claimed. Example: BuyCount
		// 1 with one reward still unclaimed fails with GetRewardAllForBuy.
		if(pkg.BuyCount > 0 && false == pkg.CompleteAllReward())
		{
			err = StringUtil.GetString("LevelUpPackage_GetRewardAllForBuy");
			return false;
		}

		if (Single<GameInfo>.Instance.User.Level > pkg.BuyLimitLevel)
		{
			err = StringUtil.GetString("NotAvailable_Level");
			return false;
		}

		if (_isBusy)
		{
			err = StringUtil.GetString("Busy");
			return false;
		}

		return true;
	}

	public IEnumerator RequestBuyPackage(LevelUpPackageItem pkg)
	{
		string err = null;
		if(null == pkg || false == AvailableBuyPackage(pkg, out err))
		{
			yield break;
		}

		// With this flag set, no purchase starts. The popup only shows the warning and stays busy
		// until OK is pressed.
		if(GoogleIABManager.IsIncorrectGooglePlayLoginInfo)
		{
			_isBusy = true;

			UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), StringUtil.GetString("GOOGLE_PLAY_LOGIN_INFO_INCORRECT_LIMIT_PURCHASE_PRODUCT"), delegate ()
			{
				_isBusy = false;
				return;
			}
			);

			while (true == _isBusy)
			{
				yield return null;
			}

			yield break;
		}

		_isBusy = true;

		// Sends the package ID as a string along with the store product ID. On success,
		// OnBuyPackage updates local state before RefreshAll, so CanBuyPackage and the reward
		// buttons see the new purchase.
		GameServer.Instance._billing.PurchaseStart(eInappOrderType.LevelUpPackage, pkg.PackageID.ToString(), pkg.ProductID,
			(bool success, long value, string errorCode) =>
			{
				if (success)
				{
					Single<GameInfo>.Instance.LevelUpPackage.OnBuyPackage(pkg.PackageID);
					RefreshAll();
					UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), StringUtil.GetString("LevelUpPackage_BuySuccess"));
				}
				else
				{
					UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), StringUtil.GetString("LevelUpPackage_BuyFail"));
				}

				_isBusy = false;
				return;
			}
		);

		while(true == _isBusy)
		{
			yield return null;
		}

		yield break;
	}

	public void OnClick_BuyPackage()
	{
		string err = null;
		// Validates first so the error text can be shown right away. The coroutine checks again
		// itself before buying.
		if(AvailableBuyPackage(_selectedPackage, out err))
		{
			StartCoroutine(RequestBuyPackage(_selectedPackage));
		}
		else if(false == string.IsNullOrEmpty(err))
		{
			UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), err);
		}
	}

	public void OnClick_Close()
	{
		Close();
	}
}
