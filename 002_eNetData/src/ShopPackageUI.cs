/*
 * Popup that shows a group of up to three shop packages with a banner image downloaded from the
 * group's URL, and runs in-app purchases for them. The static TryOpen helpers create the popup
 * only when the group is not empty, no tutorial is running, no such popup is already open, and the
 * show key does not already hold today's date. Closing saves today's date under the show key and
 * moves on to the next package group, and the popup closes only when no groups remain. _isBusy and
 * _isLoadingImage block a purchase while another purchase is running or before the image has
 * loaded.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class ShopPackageUI : wUIPopup
{
	public UITexture _packageImage;
	public ShopPackageUI_Package[] _packageUI;
	public GameObject[] _posInfo_1EA;
	public GameObject[] _posInfo_2EA;
	public GameObject[] _posInfo_3EA;

	private ShopPackageGroup _packageGroup;
	/// <summary>
	/// LocalDB key that receives today's date on close. It is null when the popup was opened
	/// without one, and then nothing is saved.
	/// </summary>
	private string _showKey;
	private bool _isLoadingImage;
	private bool _isBusy;
	/// <summary>
	/// Handle of the running image download, kept so SetupPackageList can stop that exact
	/// coroutine.
	/// </summary>
	private Coroutine _loadImageCoroutine;

	public ShopPackageUI()
		: base(eUI.ShopPackage)
	{
	}

	public static string TodayToString()
	{
		// Builds the year followed by a two-digit month and a two-digit day. For example, month 3
		// and day 7 give the year digits followed by "0307".
		string strToday = string.Empty;
		DateTime dtToday = TimeUtil.Now;
		
		strToday += dtToday.Year.ToString();
		strToday += string.Format("{0:00}", dtToday.Month);
		strToday += string.Format("{0:00}", dtToday.Day);

		return strToday;
	}

	public static bool IsShowToday(string key)
	{
		string strToday = TodayToString();
		string strSave = ns.Single<LocalDB>.Instance.Shop.GetStringData(key);

		// Counts as shown today only when the stored string equals today's string exactly. A
		// missing or empty stored value means not shown.
		return !string.IsNullOrEmpty(strToday) &&
			!string.IsNullOrEmpty(strSave) &&
			strToday.Equals(strSave);
	}

	public static bool TryOpen_EnterTerritory()
	{
		ShopPackageGroup group = ns.Single<GameInfo>.Instance.ShopPackage.GetPackageGroup(eShopPackageShowType.Territory);
		return TryOpen(group, "ShopPackage_EnterTerritory");
	}

	public static bool TryOpen_HeroInventory()
	{
		ShopPackageGroup group = ns.Single<GameInfo>.Instance.ShopPackage.GetPackageGroup(eShopPackageShowType.HeroInventory);
		return TryOpen(group, "ShowPackage_HeroInventory");
	}

	public static bool TryOpen_NoSkillPointCost()
	{
		ShopPackageGroup group = ns.Single<GameInfo>.Instance.ShopPackage.GetPackageGroup(eShopPackageShowType.NoSkillPoint);
		return TryOpen(group, "ShowPackage_NoSkillPointCost");
	}

	public static bool TryOpen_EnterDungeon()
	{
		ShopPackageGroup group = ns.Single<GameInfo>.Instance.ShopPackage.GetPackageGroup(eShopPackageShowType.Dungeon);
		return TryOpen(group, "ShowPackage_EnterDungeon");
	}

	private ShopPackageUI_Package GetPackageUI(int index)
	{
		if (_packageUI != null && 0 <= index && index < _packageUI.Length)
		{
			return _packageUI[index];
		}

		return null;
	}

	/// <summary>
	/// Searches by package rather than by position, so the purchase callback can find the widget
	/// for the package it bought.
	/// </summary>
	private ShopPackageUI_Package GetPackageUI(ShopPackageItem package)
	{
		if (package != null && _packageUI != null)
		{
			for (int i = 0; i < _packageUI.Length; ++i)
			{
				ShopPackageUI_Package packageUI = _packageUI[i];
				if (packageUI != null && packageUI.IsSamePackage(package))
				{
					return packageUI;
				}
			}
		}

		return null;
	}

	public void SetupPackageList(ShopPackageGroup group)
	{
		if (_isLoadingImage)
		{
			// The running load is stopped through its handle; the flag is cleared so the
			// next load is not skipped by LoadPackageImage's guard.
			if (_loadImageCoroutine != null)
			{
				base.StopCoroutine(_loadImageCoroutine);
			}
			_isLoadingImage = false;
		}

		if (_packageImage != null)
		{
			_packageImage.mainTexture = null;
		}

		if (_packageUI != null)
		{
			for (int i = 0; i < _packageUI.Length; ++i)
			{
				if (_packageUI[i] != null)
				{
					// Every widget is cleared first, so widgets beyond the new group's count stay
					// empty.
					_packageUI[i].Clear();
				}
			}
		}

		_packageGroup = group;

		if (group == null || group.IsEmpty())
		{
			return;
		}

		GameObject[] posInfos = null;
		// Only groups of 1, 2 or 3 packages have a layout. Any other count leaves posInfos null,
		// so no widget is set up, but the image is still loaded.
		if (group.PackageCount == 1)
		{
			posInfos = _posInfo_1EA;
		}
		else if (group.PackageCount == 2)
		{
			posInfos = _posInfo_2EA;
		}
		else if (group.PackageCount == 3)
		{
			posInfos = _posInfo_3EA;
		}

		if (group.PackageCount > 0 && posInfos != null)
		{
			// Package i goes into widget i at layout anchor i. The loop stops at the shorter of
			// the package count and the anchor array.
			for (int i = 0; i < group.PackageCount && i < posInfos.Length; ++i)
			{
				GameObject posInfo = posInfos[i];
				if (posInfo == null)
				{
					continue;
				}
				
				ShopPackageItem package = group.GetPackageAt(i);
				if (package == null)
				{
					continue;
				}

				ShopPackageUI_Package packageUI = GetPackageUI(i);
				if (packageUI == null)
				{
					continue;
				}

				packageUI.Setup(package, posInfo);
			}
		}

		if (group != null)
		{
			// The load starts after the texture has been cleared above, so the non-null texture
			// guard in LoadPackageImage does not skip it.
			_loadImageCoroutine = base.StartCoroutine(LoadPackageImage(group.PackageURL));
		}
	}

	public static bool TryOpen(ShopPackageGroup group, string showKey)
	{
		if (group == null || group.IsEmpty())
		{
			return false;
		}
		if (ns.Single<GameInfo>.Instance.Tutor.IsDoingTutorial())
		{
			return false;
		}
		if (IsShowToday(showKey))
		{
			return false;
		}

		// Only one package popup may be open at a time. If one already exists, it is left as it is
		// and false is returned.
		wUIDialog dlg = UIManager.Instance.FindPopup(eUI.ShopPackage);
		if (dlg != null)
		{
			return false;
		}

		dlg = UIManager.Instance.CreatePopup(eUI.ShopPackage);
		if (dlg == null)
		{
			return false;
		}

		ShopPackageUI ui = (dlg as ShopPackageUI);

		if (ui == null)
		{
			return false;
		}

		// The arguments are given in the order OnOpen reads them: the show key first, then the
		// group.
		ui.Open(showKey, group);
		return true;
	}

	public override void OnOpen(params object[] parameters)
	{
		base.OnOpen(parameters);

		_isBusy = false;
		_isLoadingImage = false;
		_showKey = null;
		_packageGroup = null;

		ShopPackageGroup group = null;

		// With fewer than two parameters, the key stays null and the group falls back to the first
		// package group below.
		if (parameters.Length >= 2)
		{
			_showKey = parameters[0] as string;
			group = parameters[1] as ShopPackageGroup;
		}

		if (group == null)
		{
			group = ns.Single<GameInfo>.Instance.ShopPackage.GetFirstPackageGroup();
		}

		_packageGroup = group;
		SetupPackageList(group);
	}

	public override void OnClose()
	{
		base.OnClose();

		base.StopCoroutine("LoadPackageImage");
		base.StopCoroutine("RequestBuyPackage");
	}

	public IEnumerator LoadPackageImage(string url)
	{
		if (_isLoadingImage || _packageImage.mainTexture != null || string.IsNullOrEmpty(url))
		{
			yield break;
		}

		_isLoadingImage = true;

		WWW web = new WWW(url);
		yield return web;

		// A failed download leaves the texture null, which keeps CheckBuyPackage refusing
		// purchases.
		if (web.isDone && web.texture != null)
		{
			_packageImage.mainTexture = web.texture;
		}
		else
		{
			_packageImage.mainTexture = null;
		}

		web.Dispose();
		_isLoadingImage = false;
	}

	public void OnClick_BuyPackage1()
	{
		BuyPackage(0);
	}

	public void OnClick_BuyPackage2()
	{
		BuyPackage(1);
	}

	public void OnClick_BuyPackage3()
	{
		BuyPackage(2);
	}

	private bool CheckBuyPackage(ShopPackageItem package, out string err)
	{
		err = null;

		// Purchases wait for the banner. While it is loading, or while an assigned image widget
		// has no texture, buying is refused.
		if (_isLoadingImage ||
			(_packageImage != null && _packageImage.mainTexture == null))
		{
			err = StringUtil.GetString("ShopPackage_WaitForProductInfo");
			return false;
		}

		if (package == null || package.IsEmpty())
		{
			err = StringUtil.GetString("ShopPackage_NoProductInfo");
			return false;
		}

		if (!package.CanBuy())
		{
			err = StringUtil.GetString("ShopPackage_CannotBuyMore");
			return false;
		}

		if (_isBusy)
		{
			err = StringUtil.GetString("Busy");
			return false;
		}

		return true;
	}

	public IEnumerator RequestBuyPackage(ShopPackageItem package)
	{
		string err;
		if (!CheckBuyPackage(package, out err))
		{
			yield break;
		}

		// When the Google Play login info is flagged as incorrect, the purchase is refused with a
		// message box. _isBusy stays set until the box's callback clears it, so other purchases
		// are refused meanwhile.
		if (Prime31.GoogleIABManager.IsIncorrectGooglePlayLoginInfo)
		{
			_isBusy = true;

			UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"),
				StringUtil.GetString("GOOGLE_PLAY_LOGIN_INFO_INCORRECT_LIMIT_PURCHASE_PRODUCT"),
				delegate () { _isBusy = false; return; });

			while(_isBusy)
			{
				yield return null;
			}
			yield break;
		}

		_isBusy = true;
		
		// The package index, as a string, and the product code go to the billing layer. On success
		// the local buy count is raised and the matching buy button is refreshed. _isBusy is
		// cleared on either result, which ends the wait loop below.
		GameServer.Instance._billing.PurchaseStart(eInappOrderType.CashShop, package.PackageIndex.ToString(), package.ProductCode, delegate(bool success, long value, string errCode)
		{
			if (success)
			{
				package.IncreaseBuyCount();
				ns.Single<GameInfo>.Instance.Post.ClearCooltime();

				ShopPackageUI_Package packageUI = GetPackageUI(package);
				if (packageUI != null)
				{
					packageUI.RefreshBuyButton();
				}

				UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"),
					StringUtil.GetString("ShopPackage_BuySuccess"), null);
			}
			else
			{
				UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"),
					StringUtil.GetString("ShopPackage_BuyFail"), null);
			}

			_isBusy = false;
		});

		while (_isBusy)
		{
			yield return null;
		}
	}

	private void BuyPackage(int index)
	{
		if (_packageGroup == null)
		{
			return;
		}

		ShopPackageItem package = _packageGroup.GetPackageAt(index);

		string err = null;
		// The same check runs again at the start of RequestBuyPackage, but running it here lets
		// the error message appear at once.
		if (CheckBuyPackage(package, out err))
		{
			StartCoroutine(RequestBuyPackage(package));
		}
		else if (!string.IsNullOrEmpty(err))
		{
			UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"),
				err, null);
		}
	}

	public void OnClick_Close()
	{
		// Saving today's date under the key makes IsShowToday suppress this entry point until the
		// date string changes.
		if (!string.IsNullOrEmpty(_showKey))
		{
			ns.Single<LocalDB>.Instance.Shop.SetStringData(_showKey, TodayToString());
		}

		// Close steps through the package groups. The next group replaces the content unless a
		// purchase is running, in which case the popup stays as it is and shows a busy message.
		ShopPackageGroup nextGroup = ns.Single<GameInfo>.Instance.ShopPackage.GetNextPackageGroup(_packageGroup);
		if (nextGroup != null)
		{
			if (!_isBusy)
			{
				SetupPackageList(nextGroup);
			}
			else
			{
				UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"),
					StringUtil.GetString("Busy"), null);
			}
		}
		else
		{
			Close();
		}
	}
}
