/*
 * Shows or hides the two package entry buttons from client flags and opens the matching popup on
 * click.
 */
using ns;
using UnityEngine;

public class PackageButtonUI : MonoBehaviour
{
	public GameObject objLevelUpPackageButton;
	public GameObject objShopPackageButton;

	// Use this for initialization
	void Start()
	{
		// The flags are read only in Start, so later changes do not show until the object starts
		// again.
		if(null != objLevelUpPackageButton)
		{
			if (Single<ClientData>.Instance.ShowLevelUpPackageButton)
			{
				objLevelUpPackageButton.SetActive(true);
			}
			else
			{
				objLevelUpPackageButton.SetActive(false);
			}
		}

		if (null != objShopPackageButton)
		{
			if (Single<ClientData>.Instance.ShowShopPackageButton)
			{
				objShopPackageButton.SetActive(true);
			}
			else
			{
				objShopPackageButton.SetActive(false);
			}
		}
	}

	public void OnClick_LevelUpPackage()
	{
		UIManager.Instance.OpenPopup(eUI.LevelUpPackage, false);
	}

	public void OnClick_ShopPackage()
	{
		UIManager.Instance.OpenPopup(eUI.ShopPackage, false);
	}
}
