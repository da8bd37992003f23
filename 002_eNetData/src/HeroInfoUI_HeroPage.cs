/*
 * Shows one hero's stats, soul stone counts, next-enchant material requirements and summon,
 * grade-up and enchant buttons, and runs the soul stone purchase with the game server. OnRefreshUI
 * drives the page: it writes the enchant gold cost, calls SetDetailInfo, RefreshSoulStone and the
 * range panel, then fills the material slots and sets button states through the Available* checks,
 * which read inventory and database tables. A purchase runs from OnClickBuyHeroSoulStone into the
 * RequestBuySoulStone coroutine; the shared _busy flag and AvailablePurchaseSoulsStone guard it,
 * and on success the page refreshes. Many methods read _heroSlot from the base page and return
 * early when it is null or empty.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using eNetData;
using eNetData.Common;

public class HeroInfoUI_HeroPage : HeroInfoUI_Page
{
	public UILabel _enchantCost;
	public UILabel _currentSoulStoneCount;
	public UILabel _requiredSoulStoneCount;

	/// <summary>
	/// Parallel arrays indexed by enchant material slot: index i pairs with item_id(i+1) and
	/// item_value(i+1) of the next enchant row, and entries past the fourth are always hidden or
	/// blanked by OnRefreshUI.
	/// </summary>
	public UILabel[] _materialItemAmounts;
	public UISprite[] _materialItemSlots;
	public UISprite[] _materialItemIcons;

	public HeroInfoUI_Range _range;

	public UIButton _summonButton;
	public UIButton _gradeUpButton;
	public UIButton _enchantButton;
	public UIButton _soulStoneButton;
	public UISprite _soulStoneButtonSlotImage;

	public UILabel _damage;
	public UILabel _moveRange;
	public UILabel _hpTotal;
	public UILabel _hpAdd;
	public UILabel _physicalDamageTotal;
	public UILabel _physicalDamageAdd;
	public UILabel _physicalDefenseTotal;
	public UILabel _physicalDefenseAdd;
	public UILabel _skillDamageTotal;
	public UILabel _skillDamageAdd;
	public UILabel _skillDefenseTotal;
	public UILabel _skillDefenseAdd;
	public UILabel _criticalTotal;
	public UILabel _criticalAdd;
	public UILabel _evadeTotal;
	public UILabel _evadeAdd;

	/// <summary>
	/// OnRefreshUI calls SetActive on these without a null check, so each must be assigned whenever
	/// its matching button is.
	/// </summary>
	public GameObject _gradeUpAlarm;
	public GameObject _enchantAlarm;

	public UIButton _openSoulStoneUIButton;
	public UIButton _buySoulStoneButton;
	public UILabel _soulStoneCost;
	public UILabel _soulStonePurchaseCount;

	/// <summary>
	/// Purchase popup opened and closed by the click handlers below, and closed after a successful
	/// purchase.
	/// </summary>
	public GameObject _soulStoneParchaseUI;

	/// <summary>
	/// True while RequestBuySoulStone waits for the server, so further clicks cannot send a second
	/// purchase request.
	/// </summary>
	bool _busy = false;
	
	public override void OnShow()
	{
		base.OnShow();
	}
	/// <summary>
	/// On every frame in which the tutorial reports the first-material touch as finished, this
	/// opens the navigation for material slot 0.
	/// </summary>
	public override void OnUpdate ()
	{
		base.OnUpdate ();
        if (_heroSlot == null || _heroSlot.IsEmpty()) return;

        if (Tutorial.IsTouchActionFinished(TutorialAction.eEventTouchType.HeroInfoUI_Material1Touch))
        {
            OnClick_EnchantMaterial1();
        }
    }

    /// <summary>
    /// True only for a hero the player does not own. With materialCheck it also needs owned soul
    /// stones to reach what the grade table asks for the next grade.
    /// </summary>
    bool AvailableSummon(HeroSlot hero, bool materialCheck = false)
	{
		if (hero == null || hero.IsEmpty()) return false;
		if (ns.Single<GameInfo>.Instance.HeroInven.HasHero(hero.HeroID)) return false;

		if (materialCheck == false) return true;

		long currentSoulStoneCount = 0;
		long requiredSoulStoneCount = 0;

		// When hero_piece_item is 0 the owned count stays 0, and when grade_index is 0 the
		// required count stays 0, so that case passes (0 < 0 is false).
		int nextGrade = DbManager.Instance._data_Hero_Grade.GetNextGrade(hero.SlotHeroInfo.grade_index, hero.Grade);
		
		if (hero.SlotHeroInfo.hero_piece_item > 0)
		{
			ns.Single<GameInfo>.Instance.ItemInven.GetAmount_ByItemIndex(hero.SlotHeroInfo.hero_piece_item, out currentSoulStoneCount);
		}
		
		if (hero.SlotHeroInfo.grade_index > 0)
		{
			requiredSoulStoneCount = DbManager.Instance._data_Hero_Grade.GetRequiredSoulStone(hero.SlotHeroInfo.grade_index, nextGrade);
		}

		if (currentSoulStoneCount < requiredSoulStoneCount) return false;
		return true;
	}
	/// <summary>
	/// Same soul stone rule as AvailableSummon, but only for an owned hero still below MaxGrade.
	/// </summary>
	bool AvailableGradeUp(HeroSlot hero, bool materialCheck = false)
	{
		if (hero == null || hero.IsEmpty()) return false;
		if (!ns.Single<GameInfo>.Instance.HeroInven.HasHero(hero.HeroID)) return false;
		if (hero.Grade >= hero.MaxGrade) return false;

		if (materialCheck == false) return true;

		long currentSoulStoneCount = 0;
		long requiredSoulStoneCount = 0;
		
		int nextGrade = DbManager.Instance._data_Hero_Grade.GetNextGrade(hero.SlotHeroInfo.grade_index, hero.Grade);

		if (hero.SlotHeroInfo.hero_piece_item > 0)
		{
			ns.Single<GameInfo>.Instance.ItemInven.GetAmount_ByItemIndex(hero.SlotHeroInfo.hero_piece_item, out currentSoulStoneCount);
		}
		
		if (hero.SlotHeroInfo.grade_index > 0)
		{
			requiredSoulStoneCount = DbManager.Instance._data_Hero_Grade.GetRequiredSoulStone(hero.SlotHeroInfo.grade_index, nextGrade);
		}

		if (currentSoulStoneCount < requiredSoulStoneCount) return false;
		return true;

		
	}
	/// <summary>
	/// Needs an owned hero with EnchantLevel below 10. With materialCheck it looks up the row for
	/// the next level (EnchantLevel 3 reads level 4) and needs enough gold and every listed
	/// material; a missing row fails.
	/// </summary>
	bool AvailableEnchant(HeroSlot hero, bool materialCheck = false)
	{
		if (hero == null || hero.IsEmpty()) return false;
		if (!ns.Single<GameInfo>.Instance.HeroInven.HasHero(hero.HeroID)) return false;
		if (hero.EnchantLevel >= 10) return false;

		if (materialCheck == false) return true;		
		HERO_EnchantInfo data = DbManager.Instance._data_Hero_Enchant.GetData(hero.SlotHeroInfo.enchant_index, hero.EnchantLevel + 1);
		if (data == null) return false;

        // 골드 재료 확인
        if (!ns.Single<GameInfo>.Instance.User.HasGold(data.require_gold))
        {
            return false;
        }

		ItemInfo item1 = DbManager.Instance._data_Item_List.GetData(data.item_id1);
		ItemInfo item2 = DbManager.Instance._data_Item_List.GetData(data.item_id2);
		ItemInfo item3 = DbManager.Instance._data_Item_List.GetData(data.item_id3);
		ItemInfo item4 = DbManager.Instance._data_Item_List.GetData(data.item_id4);
		ItemInfo[] items = new ItemInfo[]
		{
			item1,
			item2,
			item3,
			item4
		};
		int[] itemValues = new int[]{
			data.item_value1,
			data.item_value2,
			data.item_value3,
			data.item_value4
		};

		for (int i = 0; i < items.Length; ++i)
		{
			ItemInfo itemData = items[i];
			int requiredItemValue = itemValues[i];
			// A slot with no item row or a non-positive amount is skipped, so unused slots in the
			// table never block an enchant.
			if (itemData == null || requiredItemValue <= 0) continue;
			
			long currentItemValue = 0;

			ns.Single<GameInfo>.Instance.ItemInven.GetAmount_ByItemIndex(itemData.index, out currentItemValue);
			if (currentItemValue < requiredItemValue) return false;
		}
		return true;
	}
	/// <summary>
	/// Gold for the next enchant level, or 0 when the hero cannot be enchanted or has no row;
	/// OnRefreshUI then shows 0.
	/// </summary>
	int GetEnchantCost(HeroSlot hero)
	{
		if (hero == null || hero.IsEmpty()) return 0;
		if (!ns.Single<GameInfo>.Instance.HeroInven.HasHero(hero.HeroID)) return 0;
		if (hero.EnchantLevel >= 10) return 0;
		HERO_EnchantInfo data = DbManager.Instance._data_Hero_Enchant.GetData(hero.SlotHeroInfo.enchant_index, hero.EnchantLevel + 1);
		return (data != null ? data.require_gold : 0);
	}
	public override void OnRefreshUI()
	{
		base.OnRefreshUI();

		if (_heroSlot == null || _heroSlot.IsEmpty()) return;

        if (_enchantCost != null)
        {
            int cost = GetEnchantCost(_heroSlot);

            // The NGUI color tags [FF0000]...[-] turn the cost red when the player's gold is
            // short.
            if (ns.Single<GameInfo>.Instance.User.HasGold(cost))
            {
                _enchantCost.text = StringUtil.NumberText(cost);
            }
            else
            {
                _enchantCost.text = string.Format("[FF0000]{0}[-]", StringUtil.NumberText(cost));
            }

        }

        // SetDetailInfo may reset Grade on a hero the player does not own, and it runs before the
        // grade-based soul stone counts below, so those counts use the adjusted grade.
        SetDetailInfo();
		RefreshSoulStone();

		_range.refresh(_heroSlot);

		long currentSoulStoneCount = 0;
		long requiredSoulStoneCount = 0;

		HeroInfo heroInfo = _heroSlot.SlotHeroInfo;
		// soulStoneInfo stays null when the hero has no piece item; the button sprites then keep
		// their old names.
		ItemInfo soulStoneInfo = ((heroInfo != null) && (heroInfo.hero_piece_item > 0) ? DbManager.Instance._data_Item_List.GetData(heroInfo.hero_piece_item) : null);
		if (_soulStoneButton != null && soulStoneInfo != null)
		{
			_soulStoneButton.normalSprite	= soulStoneInfo.icon_resouce;
			_soulStoneButton.hoverSprite	= soulStoneInfo.icon_resouce;
			_soulStoneButton.pressedSprite	= soulStoneInfo.icon_resouce;
		}
		if (_soulStoneButtonSlotImage != null)
		{
			_soulStoneButtonSlotImage.color = ItemSlotUtil.GetSlotColor(soulStoneInfo);
		}
		if (heroInfo != null)
		{
			if (heroInfo.hero_piece_item > 0)
			{
				ns.Single<GameInfo>.Instance.ItemInven.GetAmount_ByItemIndex(heroInfo.hero_piece_item, out currentSoulStoneCount);
			}

			int nextGrade = DbManager.Instance._data_Hero_Grade.GetNextGrade(heroInfo.grade_index, _heroSlot.Grade);
			if (heroInfo.grade_index > 0)
			{
				requiredSoulStoneCount = DbManager.Instance._data_Hero_Grade.GetRequiredSoulStone(heroInfo.grade_index, nextGrade);
			}
		}

		// At MaxGrade both labels are blanked. Otherwise they read as a pair, for example "12/"
		// and "30" for 12 owned of 30 needed.
		bool gradeUp = _heroSlot.Grade < _heroSlot.MaxGrade;
		if (_currentSoulStoneCount != null)
		{
			_currentSoulStoneCount.text = (gradeUp == true ? string.Format("{0}/", StringUtil.NumberText(currentSoulStoneCount)) : string.Empty);
		}
		if (_requiredSoulStoneCount != null)
		{
			_requiredSoulStoneCount.text = (gradeUp == true ? StringUtil.NumberText(requiredSoulStoneCount) : string.Empty);
		}

		HERO_EnchantInfo enchantInfo = null;
		// The material row is looked up only when enchant_index is positive. Otherwise, or when no
		// row exists, the else branch hides every slot and icon and blanks every amount.
		if (heroInfo != null && heroInfo.enchant_index > 0)
		{
			enchantInfo = DbManager.Instance._data_Hero_Enchant.GetData(heroInfo.enchant_index, _heroSlot.EnchantLevel + 1);
		}
		if (enchantInfo != null)
		{
			ItemInfo item1 = DbManager.Instance._data_Item_List.GetData(enchantInfo.item_id1);
			ItemInfo item2 = DbManager.Instance._data_Item_List.GetData(enchantInfo.item_id2);
			ItemInfo item3 = DbManager.Instance._data_Item_List.GetData(enchantInfo.item_id3);
			ItemInfo item4 = DbManager.Instance._data_Item_List.GetData(enchantInfo.item_id4);
			ItemInfo[] items = new ItemInfo[]
			{
				item1,
				item2,
				item3,
				item4
			};
			int[] itemValues = new int[]
			{
				enchantInfo.item_value1,
				enchantInfo.item_value2,
				enchantInfo.item_value3,
				enchantInfo.item_value4
			};

			if (_materialItemSlots != null)
			{
				for (int i = 0; i < _materialItemSlots.Length; ++i)
				{
					UISprite slot = _materialItemSlots[i];
					if (slot == null) continue;

					// The bounds checks let the inspector arrays be longer than the four material
					// entries.
					if (i < items.Length && i < itemValues.Length && items[i] != null && itemValues[i] > 0)
					{
						slot.color = ItemSlotUtil.GetSlotColor(items[i]);
						slot.gameObject.SetActive(true);
					}
					else
					{
						slot.gameObject.SetActive(false);
					}
				}
			}
			if (_materialItemIcons != null)
			{
				for (int i = 0; i < _materialItemIcons.Length; ++i)
				{
					UISprite icon = _materialItemIcons[i];
					if (icon == null) continue;

					if (i < items.Length && i < itemValues.Length && items[i] != null && itemValues[i] > 0)
					{
						icon.spriteName = items[i].icon_resouce;
						// The icon is shown only if the sprite name resolves in its atlas.
						icon.gameObject.SetActive(icon.isValid);
					}
					else
					{
						icon.gameObject.SetActive(false);
					}
				}
			}
			if (_materialItemAmounts != null)
			{
				for (int i = 0; i < _materialItemAmounts.Length; ++i)
				{
					UILabel amount = _materialItemAmounts[i];
					if (amount == null) continue;

					if (i < items.Length && i < itemValues.Length && items[i] != null && itemValues[i] > 0)
					{
						int requiredItemValue = itemValues[i];
						long currentItemValue = 0;

						ns.Single<GameInfo>.Instance.ItemInven.GetAmount_ByItemIndex(items[i].index, out currentItemValue);
						if (currentItemValue >= requiredItemValue)
						{
							// Owned amounts are cast to int for display; a shortfall such as 5
							// owned of 8 needed shows red "5/8".
							amount.text = string.Format("{0}/{1}", StringUtil.NumberText((int)currentItemValue), StringUtil.NumberText(requiredItemValue));
						}
						else
						{
							amount.text = string.Format("[FF0000]{0}/{1}[-]", StringUtil.NumberText((int)currentItemValue), StringUtil.NumberText(requiredItemValue));
						}
					}
					else
					{
						amount.text = string.Empty;
					}
				}
			}
		}
		else
		{
			if (_materialItemSlots != null)
			{
				for (int i = 0; i < _materialItemSlots.Length; ++i)
				{
					if (_materialItemSlots[i] != null) _materialItemSlots[i].gameObject.SetActive(false);
				}
			}
			if (_materialItemIcons != null)
			{
				for (int i = 0; i < _materialItemIcons.Length; ++i)
				{
					if (_materialItemIcons[i] != null) _materialItemIcons[i].gameObject.SetActive(false);
				}
			}
			if (_materialItemAmounts != null)
			{
				for (int i = 0; i < _materialItemAmounts.Length; ++i)
				{
					if (_materialItemAmounts[i] != null) _materialItemAmounts[i].text = string.Empty;
				}
			}
		}
		// Shown only for a hero the player does not own, and clickable only when the soul stones
		// suffice.
		if (_summonButton != null)
		{
			bool show = AvailableSummon(_heroSlot, false);
			_summonButton.gameObject.SetActive(show);
			if (show) _summonButton.isEnabled = AvailableSummon(_heroSlot, true);
		}
		if (_gradeUpButton != null)
		{
			// Shown for an owned hero below MaxGrade; materials only drive the alarm badge, not
			// whether the button is enabled.
			bool materialCheck = AvailableGradeUp(_heroSlot, true);
			bool show = AvailableGradeUp(_heroSlot, false);

			_gradeUpButton.gameObject.SetActive(show);
			if (show) _gradeUpAlarm.SetActive(materialCheck);
		}
		if (_enchantButton != null)
		{
			// The enchant button always stays visible; both its enabled state and its alarm follow
			// the full material check.
			bool available = AvailableEnchant(_heroSlot, true);
			_enchantButton.isEnabled = available;
			_enchantAlarm.SetActive(available);
		}
	}
    
	/// <summary>
	/// Writes each stat as a total plus a "(+n)" bonus equal to the total minus the hero's base
	/// value, leaving the bonus blank when it is 0 or less. For example, MaxHP 1200 with HP_Hero
	/// 1000 gives "1,200"-style text and "(+200)". For a hero the player does not own, Grade is
	/// forced to 2 when GradeIndex is 20 and to 1 otherwise.
	/// </summary>
	void SetDetailInfo()
	{
		if (_heroSlot == null || _heroSlot.IsEmpty()) return;
		if (!ns.Single<GameInfo>.Instance.HeroInven.HasHero(_heroSlot.HeroID)) _heroSlot.Grade = (_heroSlot.GradeIndex == 20 ? 2 : 1);

		if (_damage != null)		_damage.text = string.Format("+{0}", StringUtil.NumberText(_heroSlot.BattleScore));
		if (_moveRange != null)		_moveRange.text = (_heroSlot.SlotArmyInfo != null ? _heroSlot.SlotArmyInfo.move.ToString() : "0");

		int hpTotal						= _heroSlot.MaxHP;
		if (_hpTotal != null)			_hpTotal.text = StringUtil.NumberText(hpTotal);
		int hpAdd						= hpTotal - _heroSlot.HP_Hero;
		if (_hpAdd != null)				_hpAdd.text = (hpAdd > 0 ? string.Format("(+{0})", StringUtil.NumberText(hpAdd)) : string.Empty);

		int physicalDamageTotal			= _heroSlot.PhysicalDamage;
		if (_physicalDamageTotal != null)	_physicalDamageTotal.text = StringUtil.NumberText(physicalDamageTotal);
		int physicalDamageAdd			= physicalDamageTotal - _heroSlot.PhysicalDamage_Hero;
		if (_physicalDamageAdd != null)		_physicalDamageAdd.text = (physicalDamageAdd > 0 ? string.Format("(+{0})", StringUtil.NumberText(physicalDamageAdd)) : string.Empty);

		int physicalDefenseTotal		= _heroSlot.PhysicalDefense;
		if (_physicalDefenseTotal != null)	_physicalDefenseTotal.text = StringUtil.NumberText(physicalDefenseTotal);
		int physicalDefenseAdd			= physicalDefenseTotal - _heroSlot.PhysicalDefense_Hero;
		if (_physicalDefenseAdd != null)	_physicalDefenseAdd.text = (physicalDefenseAdd > 0 ? string.Format("(+{0})", StringUtil.NumberText(physicalDefenseAdd)) : string.Empty);

		int skillDamageTotal			= _heroSlot.SkillDamage;
		if (_skillDamageTotal != null)	_skillDamageTotal.text = StringUtil.NumberText(skillDamageTotal);
		int skillDamageAdd				= skillDamageTotal - _heroSlot.SkillDamage_Hero;
		if (_skillDamageAdd != null)	_skillDamageAdd.text = (skillDamageAdd > 0 ? string.Format("(+{0})", StringUtil.NumberText(skillDamageAdd)) : string.Empty);

		int skillDefenseTotal			= _heroSlot.SkillDefense;
		if (_skillDefenseTotal != null)	_skillDefenseTotal.text = StringUtil.NumberText(skillDefenseTotal);
		int skillDefenseAdd				= skillDefenseTotal - _heroSlot.SkillDefense_Hero;
		if (_skillDefenseAdd != null)	_skillDefenseAdd.text = (skillDefenseAdd > 0 ? string.Format("(+{0})", StringUtil.NumberText(skillDefenseAdd)) : string.Empty);

		int criticalTotal				= _heroSlot.Critical;
		if (_criticalTotal != null)		_criticalTotal.text = StringUtil.NumberText(criticalTotal);
		int criticalAdd					= criticalTotal - _heroSlot.Critical_Hero;
		if (_criticalAdd != null)		_criticalAdd.text = (criticalAdd > 0 ? string.Format("(+{0})", StringUtil.NumberText(criticalAdd)) : string.Empty);

		int evadeTotal					= _heroSlot.Evade;
		if (_evadeTotal != null)		_evadeTotal.text = StringUtil.NumberText(evadeTotal);
		int evadeAdd					= evadeTotal - _heroSlot.Evade_Hero;
		if (_evadeAdd != null)			_evadeAdd.text = (evadeAdd > 0 ? string.Format("(+{0})", StringUtil.NumberText(evadeAdd)) : string.Empty);
	}

    /// <summary>
    /// Maps index 0-3 to item_id1..item_id4 of the next enchant level's row. Any other index, a
    /// missing row or an enchant_index of 0 or less returns null, which the click handlers pass on
    /// to OpenItemNavi.
    /// </summary>
    ItemInfo GetEnchantMaterial(int index)
	{
		if (_heroSlot == null || _heroSlot.IsEmpty() || _heroSlot.SlotHeroInfo == null) return null;
		
		HeroInfo heroInfo = _heroSlot.SlotHeroInfo;
		if (heroInfo.enchant_index <= 0) return null;

		HERO_EnchantInfo data = DbManager.Instance._data_Hero_Enchant.GetData(heroInfo.enchant_index, _heroSlot.EnchantLevel + 1);
		if (data == null) return null;

		ItemInfo itemInfo = null;		
		switch (index)
		{
		case 0:
			itemInfo = DbManager.Instance._data_Item_List.GetData(data.item_id1);
			break;
		case 1:
			itemInfo = DbManager.Instance._data_Item_List.GetData(data.item_id2);
			break;
		case 2:
			itemInfo = DbManager.Instance._data_Item_List.GetData(data.item_id3);
			break;
		case 3:
			itemInfo = DbManager.Instance._data_Item_List.GetData(data.item_id4);
			break;
		}

		return itemInfo;
	}

	public void OnClick_EnchantMaterial1()
	{
		UIManager.Instance.OpenItemNavi(GetEnchantMaterial(0), null);
	}
	public void OnClick_EnchantMaterial2()
	{
		UIManager.Instance.OpenItemNavi(GetEnchantMaterial(1), null);
	}
	public void OnClick_EnchantMaterial3()
	{
		UIManager.Instance.OpenItemNavi(GetEnchantMaterial(2), null);
	}
	public void OnClick_EnchantMaterial4()
	{
		UIManager.Instance.OpenItemNavi(GetEnchantMaterial(3), null);
	}
	/// <summary>
	/// Unlike the material handlers, this one also passes the hero's info to the item navigation
	/// and does nothing when the piece item has no row.
	/// </summary>
	public void OnClick_SoulStone()
	{
		if (_heroSlot == null || _heroSlot.IsEmpty()) return;
		ItemInfo itemInfo = DbManager.Instance._data_Item_List.GetData(_heroSlot.SlotHeroInfo.hero_piece_item);
		if(itemInfo == null)
			return;
		UIManager.Instance.OpenItemNavi(itemInfo, _heroSlot.SlotHeroInfo);
	}

	public void OnClickOpenSoulStoneUI()
	{
		this._soulStoneParchaseUI.SetActive(true);
	}
	public void OnClickCancleBuySoulStone()
	{ 
		this._soulStoneParchaseUI.SetActive(false);
	}
	/// <summary>
	/// When _busy is set, err stays null and the click is silently ignored. A failed check shows
	/// err in a one-button message box.
	/// </summary>
	public void OnClickBuyHeroSoulStone()
	{
		string err = null;
		if (!this._busy && this.AvailablePurchaseSoulsStone(out err))
		{
			StartCoroutine(RequestBuySoulStone());
		}
		else if (!string.IsNullOrEmpty(err))
		{
			UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), err);
		}
	}

	/// <summary>
	/// Checks the guards again at start, then sends the request and waits frame by frame until the
	/// callback clears wait. On success the callback shows a notification for the first entry of
	/// AddedItemList with AddedCount.
	/// </summary>
	public IEnumerator RequestBuySoulStone()
	{
		string err = null;
		if (this._busy || !this.AvailablePurchaseSoulsStone(out err))
			yield break;

		this._busy = true;
		bool wait		= true;
		bool success	= false;

		GameServer.Instance.Request.request_HeroStoneGotcha(this._heroSlot.HeroID, delegate(object data, eNetData.Common.eResType state)
		{
			if (state == eNetData.Common.eResType.ERROR_SUCCESS)
			{
				success = true;
				RES_HERO_PEICE_GOTCHA msg = null;
				if (data != null)
				{
					msg = data as RES_HERO_PEICE_GOTCHA;
				}

				if (msg != null)
				{
					int itemIndex = msg.AddedItemList[0].ItemIDX;
					ItemInfo item = DbManager.Instance._data_Item_List.GetData(itemIndex);
					UIManager.Instance.OpenAcquiredItemNotification(item, msg.AddedCount);
				}
			}
			wait = false;
		});

		// The callback clears wait whatever the result, so a failed request only leaves success
		// false and resets _busy below.
		while (wait)
			yield return null;

		if (success)
		{
			// Refreshing before closing the popup updates the soul stone counts, next cost and
			// button states for the new purchase count.
			OnRefreshUI();			
			this._soulStoneParchaseUI.SetActive(false);
			UIManager.Instance.LineMessage(StringUtil.GetString("ItemBuy_SoulStone_BuySuccess"), 0f);
		}

		this._busy = false;
	}

	// Errer msg 가 있으면 해당 메시지는 알림창으로 띄워주면 됨.
	public bool AvailablePurchaseSoulsStone(out string err)
	{
		// err starts empty, so a passing check leaves the caller nothing to show. The cost is the
		// price of the next purchase, found from the count already bought, and the cap comes from
		// the VIP level's HeroBuy value. Cash is checked before the cap, so a player at the cap
		// without enough cash sees the cost message.
		err = string.Empty;
		if (this._heroSlot == null)
		{
			err = StringUtil.GetString("ItemBuy_SoulStone_NoHeroInfo");
			return false;
		}

		int vipLevel = ns.Single<GameInfo>.Instance.User.Vip.VipLevel;
		int currentPurchaseCount = ns.Single<GameInfo>.Instance.HeroInven.SoulStonePurchaseInfo.GetPurchaseCountByHeroIndex(this._heroSlot.HeroID);
		int cashCost = DbManager.Instance._data_BuyCountCost.GetChargeSoulStoneCost(currentPurchaseCount);
		int maxPurchaseCount = DbManager.Instance._data_Vip_Table.GetData(vipLevel).HeroBuy;

		// 가격 검사.
		if (!ns.Single<GameInfo>.Instance.User.HasCash(cashCost))
		{
			err = StringUtil.GetString("ItemBuy_SoulStone_NoCost");
			return false;
		}

		// 최대 구입수 초과 검사.
		if (currentPurchaseCount >= maxPurchaseCount)
		{
			err = StringUtil.GetString("ItemBuy_SoulStone_MaxBuyCount");
			return false;
		}
	
		return true;
	}

	/// <summary>
	/// Fills the popup with the next cost and "( bought / max )", for example "( 2 / 5 )", and sets
	/// the buy button from AvailablePurchaseSoulsStone. It reads _heroSlot.HeroID without a null
	/// check and relies on OnRefreshUI's guard.
	/// </summary>
	public void RefreshSoulStone()
	{
		int vipLevel = ns.Single<GameInfo>.Instance.User.Vip.VipLevel;

		// 최대 구매 가능한 갯수.
		int maxPurchaseCount = 0;
		maxPurchaseCount = DbManager.Instance._data_Vip_Table.GetData(vipLevel).HeroBuy;

		// 지금까지 구매한 갯수.
		int currentPurchaseCount = 0;
		currentPurchaseCount = ns.Single<GameInfo>.Instance.HeroInven.SoulStonePurchaseInfo.GetPurchaseCountByHeroIndex(this._heroSlot.HeroID);

		// 이번 구매 갯수에 따른 비용.
		int cashCost = 0;
		cashCost = DbManager.Instance._data_BuyCountCost.GetChargeSoulStoneCost(currentPurchaseCount);

		if (this._soulStoneCost != null)
			this._soulStoneCost.text = StringUtil.NumberText(cashCost);

		if (this._soulStonePurchaseCount != null)
			this._soulStonePurchaseCount.text = "( " + StringUtil.NumberText(currentPurchaseCount) + " / " + StringUtil.NumberText(maxPurchaseCount) + " )";

		if (this._buySoulStoneButton != null)
		{
			string err = null;
			bool isEnabled = this._buySoulStoneButton.isEnabled;
			bool canBuy = this.AvailablePurchaseSoulsStone(out err);

			if (isEnabled != canBuy)
				this._buySoulStoneButton.isEnabled = canBuy;
		}

		// The popup's open button is enabled only for a hero the player owns.
		if (this._openSoulStoneUIButton != null)
		{
			if(this._heroSlot == null || this._heroSlot.IsEmpty() || !ns.Single<GameInfo>.Instance.HeroInven.HasHero(this._heroSlot.HeroID))
				this._openSoulStoneUIButton.isEnabled = false;
			else
				this._openSoulStoneUIButton.isEnabled = true;
		}
	}

	/// <summary>
	/// The range panel is toggled by activating its GameObject; nothing happens when _range is
	/// unassigned.
	/// </summary>
	public void OnClick_HideRangePanel()
	{
		if (this._range == null)
			return;
		this._range.gameObject.SetActive(false);
	}
	public void OnClick_ShowRangePanel()
	{
		if (this._range == null)
			return;
		this._range.gameObject.SetActive(true);
	}
}
