/*
 * One hero slot in the troop organization inventory row, filled from the ItemData its scroll item
 * holds. Setup stores the scroll item and column index and calls the inherited RefreshUI;
 * OnRefreshUI is the override that picks the HeroSlot at _itemIndex (or the first inventory hero
 * in test mode), shows it, marks it used if the shared work deck holds that hero, and for
 * Adventure decks flags heroes listed in the dungeon's Limitation_Hero. A click sends a custom
 * event back through the scroll item with HeroID as its value.
 */
using UnityEngine;
using System.Collections.Generic;

public class TroopOrganizationUIHeroInvenItem : wUIElement
{
	public class ItemData
	{
        public eHeroDeckType trooptype;
        public DungeonTableInfo dungeonInfo;
		public FieldTableInfo fieldInfo;
		/// <summary>
		/// Indexed by _itemIndex in OnRefreshUI, so it must cover every column index handed to
		/// Setup.
		/// </summary>
		public List<HeroSlot> heroSlotList;
	}

	private TroopOrganizationInfo _TroopInfo = null;
	public TroopOrganizationInfo TroopInfo { get { return _TroopInfo; } }
	
	public HeroInventorySlotItem item;
    /// <summary>
    /// 0 when the slot has no hero; this is the value sent with every click event.
    /// </summary>
    public int HeroID;
    public UISprite sprLimitation;
	/// <summary>
	/// Only CheckForLimitationHero sets this, so it stays unchanged for non-Adventure decks.
	/// </summary>
	public bool isLimitationHero = false;

	public int _itemIndex;
	private UIInfiniteScrollItem _scrollItem = null;

	public ItemData itemData;

	public override void OnRefreshUI()
	{
		_TroopInfo = TroopOrganizationInfo.Instance;
		// One data object backs the whole row; the cast assumes it is an ItemData.
		itemData = (ItemData)_scrollItem.GetItemData();

		HeroSlot heroSlot = null;

		if(_scrollItem.listPopulator.testMode == true)
		{
			List<HeroSlot> heroSlotListTest = ns.Single<GameInfo>.Instance.HeroInven.GetHeroList();
			
			if(heroSlotListTest == null)
			{
				return;
			}
			
			heroSlot = heroSlotListTest[0];
		}
		else
		{
			heroSlot = itemData.heroSlotList[_itemIndex];
		}

		if(heroSlot == null)
		{
            HeroID = 0;
		}
		else
		{
            HeroID = heroSlot.HeroID;
		}

        item.SetHero(heroSlot, _itemIndex);
        // Every refresh starts as unused, and UpdateUsedMark then turns the mark on if the work
        // deck holds this hero.
        item.SetUsed(false);
		if(itemData.trooptype == eHeroDeckType.ArenaFair)
		{
			item.HideHeroInfo();
		}

		// 사용 중인 마크 갱신
		UpdateUsedMark(item);
		if (itemData.trooptype == eHeroDeckType.Adventure)
          CheckForLimitationHero();
    }
	
	public void Setup(UIInfiniteScrollItem scrollItem, int itemIndex)
	{
		_scrollItem = scrollItem;
		_itemIndex = itemIndex;
		RefreshUI();
		if (itemData.trooptype == eHeroDeckType.ArenaFair)
		{
			item.HideHeroInfo();
		}
	}

	public void SetActive_SprLimitation(bool value)
	{
		if (sprLimitation == null)
		{
			return;
		}
		sprLimitation.gameObject.SetActive(value);
	}
	
	public void OnClick_Item()
	{
		NSDebug.DebugLog(_itemIndex.ToString());
	}

	void Update()
	{
		// Only the item at index 3 watches for the tutorial touch; once it reports finished, this
		// runs the same path as a player click.
		if (_itemIndex == 3 && Tutorial.IsTouchActionFinished(
		                                                      TutorialAction.eEventTouchType.AdventureDeckUI_Hero4SlotTouch,
		                                                      false, true))
		{
			OnClick();
		}
	}

	private void OnClick()
	{
		if(_scrollItem.listPopulator.testMode == true)
		{
			NSDebug.DebugLog(_itemIndex.ToString());
		}

		var customNotifyType = TroopOrganizationUIHeroInven.EventType.NONE;
		// In Adventure, a hero already in the deck sends OnClick even if it is limited, an unused
		// limited hero sends OnClick_LimitationHeroSlot, and every other case sends plain OnClick.
		if (itemData.trooptype == eHeroDeckType.Adventure)
		{
			if (item.IsUsed())
			{
				customNotifyType = TroopOrganizationUIHeroInven.EventType.OnClick;
				_scrollItem.SendCustomEvent(customNotifyType, HeroID);
				return;

            }
			else if (IsLimitationHero(HeroID))
            {
                customNotifyType = TroopOrganizationUIHeroInven.EventType.OnClick_LimitationHeroSlot;
                _scrollItem.SendCustomEvent(customNotifyType, HeroID);
				return;
            }
        }
		customNotifyType = TroopOrganizationUIHeroInven.EventType.OnClick;
		_scrollItem.SendCustomEvent(customNotifyType, HeroID);
	}

	private void UpdateUsedMark(HeroInventorySlotItem hero_item)
	{
		InventoryDeck workDeck = _TroopInfo.WorkDeck;
		
		if(workDeck == null)
		{
			return;
		}
		
		HeroInventorySlotItem slotItem = null;
		bool isExist = false;
		
		slotItem = hero_item;

		if(slotItem == null)
		{
			return;
		}
		
		// A slot without a hero counts as not being in the deck.
		isExist = slotItem.Slot != null ? workDeck.HasHero(slotItem.Slot.HeroID) : false;
		
		// The mark only changes when it disagrees with deck membership; switching it off also
		// calls ClearStar.
		if(isExist == true && slotItem.IsUsed() == false)
		{
			slotItem.SetUsed(true);
		}
		else if(isExist == false && slotItem.IsUsed() == true)
        {
			ClearStar();
            slotItem.SetUsed(false);
		}
	}

    public bool IsLimitationHero(int heroID)
    {
        // Linear scan of the dungeon's restricted ids; callers here reach it only for Adventure
        // decks, where dungeonInfo is read.
        foreach(int iter in itemData.dungeonInfo.Limitation_Hero)
        {
            if (iter == heroID)
                return true;
        }

		return false;
    }

	/// <summary>
	/// Clears the mark and flag, then turns them on if the current hero is restricted.
	/// </summary>
	private void CheckForLimitationHero()
	{
		SetActive_SprLimitation(false);
		isLimitationHero = false;
        foreach (int iter in itemData.dungeonInfo.Limitation_Hero)
        {
            if (iter == HeroID)
            {
                SetActive_SprLimitation(true);
				isLimitationHero = true;
			}
        }
	}
}
