using System.Linq;
using UnityEngine;

/// <summary>The conquest scene's prefab parts: the map tile, the side panels, the area, matching and deck dialogs.</summary>
public static partial class GamePrefabs
{
	static void RegisterConquest()
	{
		// A tile's attack marker pulses with the others through its colour tween.
		Part<ConquestAreaTile>(tile => tile._conquestPossible.AddComponent<TweenColor>());
		// The review panel's parts in its order (info, buff, reward, rank); it slides in and out.
		Part<ConquestReviewUI>(ui =>
		{
			SlidingPanel(ui._controller);
			ui._subUi.Add(Child<ConquestReviewUIInfo>(ui.gameObject, "Info"));
			ui._subUi.Add(Child<ConquestReviewUIBuff>(ui.gameObject, "Buff"));
			ui._subUi.Add(Child<ConquestReviewUIReward>(ui.gameObject, "Reward"));
			ui._subUi.Add(Child<ConquestReviewUIRank>(ui.gameObject, "Rank"));
		});
		Part<ConquestMissionRewardUI>(ui =>
		{
			SlidingPanel(ui._controller);
			Panel(ui._scrollView, ui.gameObject, "ScrollView");
		});
		// The area's four panels, one shown at a time.
		Part<ConquestAreaInfoUI>(ui =>
		{
			Panel(ui._notMatching, ui.gameObject, "NotMatching");
			Panel(ui._conquest, ui.gameObject, "Conquest");
			Panel(ui._plunder, ui.gameObject, "Plunder");
			Panel(ui._revenge, ui.gameObject, "Revenge");
		});
		// The five places of each side's heroes; a hero's grade stars are a sprite.
		Part<ConquestMatchingUI>(ui =>
		{
			ui._myHeroes = Places(ui.gameObject, "MyHero", 5);
			ui._targetHeroes = Places(ui.gameObject, "TargetHero", 5);
		});
		Part<ConquestMatchingItemUI>(item => item._gradeStar.AddComponent<UISprite>());
		Part<ConquestAttackDeckItemUI_Deck>(item => item._gradeStar.AddComponent<UISprite>());
		// The attack deck: its six places and the hero list's row, whose cell is a prefab of its own (a copy of the row
		// carries no live cell of its own).
		Part<ConquestAttackDeckUI>(ui =>
		{
			ui._heroPos = Places(ui.gameObject, "HeroPos", 6);
			ui._scrollView.maxPerLine = 4;
			ConquestAttackDeckItemUI_InvenBag row = Template<ConquestAttackDeckItemUI_InvenBag>(ui._scrollView.itemPrefab);
			row._itemPrefab = OwnPrefab<ConquestAttackDeckItemUI_Inven>(row._itemPrefab);
		});
		Part<ConquestAttackDeckItemUI_Inven>(item => item._gradeStar.AddComponent<UISprite>());
		// The defense and ban decks: each page's five places and its hero list's row, whose cell is a prefab of its own.
		Part<ConquestDefenseDeckUI>(ui =>
		{
			ui._defenseDeckPage._heroPos = Places(ui._defenseDeckPage.gameObject, "HeroPos", 5);
			ConquestDefenseDeckUI_DefDeck_InvenItemBag defenseRow = Template<ConquestDefenseDeckUI_DefDeck_InvenItemBag>(ui._defenseDeckPage._scrollView.itemPrefab);
			defenseRow._itemPrefab = OwnPrefab<ConquestDefenseDeckUI_DefDeck_InvenItem>(defenseRow._itemPrefab);
			ui._banDeckPage._heroPos = Places(ui._banDeckPage.gameObject, "HeroPos", 5);
			ConquestDefenseDeckUI_BanDeck_InvenItemBag banRow = Template<ConquestDefenseDeckUI_BanDeck_InvenItemBag>(ui._banDeckPage._scrollView.itemPrefab);
			banRow._itemPrefab = OwnPrefab<ConquestDefenseDeckUI_BanDeck_InvenItem>(banRow._itemPrefab);
		});
		Part<ConquestDefenseDeckUI_DefDeck_InvenItem>(item => item._gradeStar.AddComponent<UISprite>());
		Part<ConquestDefenseDeckUI_DefDeck_DeckItem>(item => item._gradeStar.AddComponent<UISprite>());
	}

	/// <summary>A panel that slides between its open and closed places, each with its button.</summary>
	static void SlidingPanel(ConquestSmoothOpenCloseUIController controller)
	{
		Panel(controller._open, controller.gameObject, "Open");
		Panel(controller._close, controller.gameObject, "Close");
	}
}
