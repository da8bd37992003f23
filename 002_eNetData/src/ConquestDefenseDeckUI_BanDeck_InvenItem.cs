/*
 * Draws one inventory cell of the ban deck scroll for the hero at global inventory index
 * _itemIndex. It marks heroes already in the work deck, shows an enchant backing when EnchantLevel
 * is above 0, and hides everything for an empty slot. A click finds the nearest ban deck page
 * among the parents and lets it toggle the hero.
 */
using UnityEngine;

public class ConquestDefenseDeckUI_BanDeck_InvenItem : wUIElement
{
	public GameObject _overlayRoot;
	public GameObject _heroRoot;
	public GameObject _usedMark;

	public UISprite _portrait;
	public UISprite _attribute;
	public UISprite _battleType;
	public UISprite _enchantBack;
	public GameObject _gradeBack;

	int _itemIndex = 0;

	public void Clear()
	{
		if (_heroRoot != null)
		{
			_heroRoot.SetActive(false);
		}

		if (_overlayRoot != null)
		{
			_overlayRoot.SetActive(false);
		}
	}

	/// <summary>
	/// It refreshes at once, so a recycled cell redraws as soon as the bag row assigns a new index.
	/// </summary>
	public void Setup(UIInfiniteScrollItem scrollItem, int itemIndex)
	{
		_itemIndex = itemIndex;
		RefreshUI();
	}

	public override void OnInitialize()
	{
		base.OnInitialize();
		Clear();
	}

	public override void OnShow()
	{
		base.OnShow();
		RefreshUI();
	}

	public override void OnRefreshUI()
	{
		// It clears first, so an empty inventory index leaves the cell hidden rather than showing
		// the previous hero.
		Clear();

		HeroSlot data = GameInfo.Instance.HeroInven.all_GetHeroAt(_itemIndex);
		if (data == null || data.IsEmpty())
		{
			return;
		}

		if (_heroRoot != null)
		{
			_heroRoot.SetActive(true);
		}

		if (_overlayRoot != null)
		{
			_overlayRoot.SetActive(true);
		}

		if (_attribute != null)
		{
			_attribute.spriteName = data.GetUnitTypeIcon();
		}

		if (_battleType != null)
		{
			_battleType.spriteName = data.GetBattleTypeIcon();
		}

		if (_usedMark != null)
		{
			// The used mark reads the unsaved work deck, so it follows edits before any save.
			bool isUsed = GameInfo.Instance.Conquest.BanDeckSetting.WorkDeck.Contains(data.HeroID);
			_usedMark.SetActive(isUsed);
		}

		if (0 < data.EnchantLevel)
		{
			if (_enchantBack != null)
			{
				_enchantBack.gameObject.SetActive(true);
			}
		}
		else
		{
			if (_enchantBack != null)
			{
				_enchantBack.gameObject.SetActive(false);
			}
		}

		UIUtils.SetHeroFace(_portrait, data.HeroImage);
	}

	public void OnClick_Me()
	{
		ConquestDefenseDeckUI_BanDeck parent = GetComponentInParent<ConquestDefenseDeckUI_BanDeck>();
		if (parent != null)
		{
			parent.OnClick_InvenSlot(_itemIndex);
		}
	}
}
