/*
 * Hero inventory slot for the trade screen. It shows how many soul stones the player owns for the
 * slot's hero. Its state marker is on when the open trade popup has that hero's piece item
 * selected.
 */
using UnityEngine;

public class TradeHeroScrollSlotItem : HeroInventorySlotItem {
	public UILabel _soulStoneCount;

	protected override void UpdateSlotState()
	{
		int heroId = Slot.HeroID;
		// An empty slot returns early, leaving the marker as it was.
		if (heroId == 0)
		{
			return;
		}

		bool isSelected = false;
		TradeUI tradeUI = UIManager.Instance.FindPopup<TradeUI>(eUI.Trade);
		if (null != tradeUI)
		{
			// Selection is checked by the hero's soul stone item id, as the trade slots store item ids.
			HeroSlot heroSlot = ns.Single<GameInfo>.Instance.HeroInven.GetHero(heroId);
			if (null != heroSlot && tradeUI.isSelectedSlot(heroSlot.SlotHeroInfo.hero_piece_item))
			{
				isSelected = true;
			}
			else
			{
				isSelected = false;
			}
		}

		// When the trade popup is not open, isSelected stays false and the marker is hidden.
		_slotState.gameObject.SetActive(isSelected);
	}

	public override void UpdateHero()
	{
		base.UpdateHero();

		long soulStoneCount = getHasSoulStoneCount(Slot.HeroID);
		_soulStoneCount.text = StringUtil.NumberText(soulStoneCount);
	}

	long getHasSoulStoneCount(int heroId)
	{
		HeroSlot heroSlot = ns.Single<GameInfo>.Instance.HeroInven.GetHero(heroId);
		if (null == heroSlot)
		{
			return 0;
		}

		HeroInfo heroInfo = heroSlot.SlotHeroInfo;
		
		long count = 0;
		// A hero with no piece item (id zero or below) is shown as owning 0 stones.
		if (heroInfo.hero_piece_item > 0)
		{
			ns.Single<GameInfo>.Instance.ItemInven.GetAmount_ByItemIndex(heroInfo.hero_piece_item, out count);
		}
		return count;
	}
}
