/*
 * Holds the widgets of one shop package entry, serialized so they can be set in the inspector of
 * an owning component. Setup clears the entry, then binds a ShopPackageItem. It shows the root,
 * writes the name and price, moves the root to an anchor's local position if one is given, and
 * enables the buy button from CanBuy.
 */
using UnityEngine;

[System.Serializable]
public class ShopPackageUI_Package
{
	public GameObject _root;
	public UILabel _packageName;
	public UILabel _packagePrice;
	public UIButton _buyButton;

	ShopPackageItem _packageInfo = null;

	public ShopPackageUI_Package()
	{
	}

	public bool IsVisible()
	{
		if (null != _root)
		{
			return _root.activeSelf;
		}
		return false;
	}

	public bool IsSamePackage(ShopPackageItem package)
	{
		// Packages are matched by PackageIndex. The result is false when either side is null.
		return (null != _packageInfo && null != package && _packageInfo.PackageIndex == package.PackageIndex);
	}

	public void Clear()
	{
		_packageInfo = null;

		if (null != _root)
		{
			_root.SetActive(false);
		}
	}

	public void RefreshBuyButton()
	{
		if (null != _buyButton)
		{
			// Disabled while no package is bound.
			_buyButton.isEnabled = (null != _packageInfo && _packageInfo.CanBuy());
		}
	}

	public void Setup(ShopPackageItem info, GameObject pos)
	{
		// Clearing first means a null info leaves the entry hidden and unbound.
		Clear();

		if(null == info)
		{
			return;
		}

		_packageInfo = info;

		if (null != _root)
		{
			_root.SetActive(true);
		}

		if (null != _packageName)
		{
			_packageName.text = info.PackageName;
		}

		if(null != _packagePrice)
		{
			_packagePrice.text = info.PriceText;
		}

		if(null != pos)
		{
			SetPos(pos.transform.localPosition);
		}

		RefreshBuyButton();
	}

	public void SetPos(Vector3 localPosition)
	{
		if (null != _root)
		{
			_root.transform.localPosition = localPosition;
		}
	}

}
