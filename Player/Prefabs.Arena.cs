using System.Linq;
using UnityEngine;

/// <summary>The arena's and the colosseum's dialogs: their ranking rows, deck slots and list templates.</summary>
public static partial class GamePrefabs
{
	static void RegisterArena()
	{
		Part<ArenaUI>(ui => ui._itemList = Children<ArenaRankingItem>(ui.gameObject, "RankItem", 5).ToList());
		Part<ColosseumMainUI>(ui => ui._itemList = Children<ArenaRankingItem>(ui.gameObject, "RankItem", 5).ToList());
		// The matching messages blink (SetMatchingMessage turns their TweenAlpha on and off); each list its row.
		Part<ArenaMatchingUI>(ui =>
		{
			foreach (UILabel message in new[] { ui._matchingMessage, ui.friendList._matchingMessage, ui.inviteMstList._matchingMessage })
				message.gameObject.AddComponent<TweenAlpha>();
			// The lists lie deeper in the scene than filling reaches: their row templates and scroll views are made here.
			Template<ArenaMatchingUI_FriendList_Item>(ui.friendList._scrollView.itemPrefab = Places(ui.friendList._scrollView.gameObject, "Item", 1)[0]);
			Template<ArenaMatchingUI_InviteMsgList_Item>(ui.inviteMstList._scrollView.itemPrefab = Places(ui.inviteMstList._scrollView.gameObject, "Item", 1)[0]);
			foreach (UIInfiniteScrollView list in new[] { ui.friendList._scrollView, ui.inviteMstList._scrollView })
				list.draggablePanel = list.gameObject.AddComponent<UIScrollView>();
		});
		Part<UserDetailInfoUI_Arena>(ui => ui._deckHeroItem = Children<UserDetailInfoHeroItem>(ui.gameObject, "DeckHero", 5).ToList());
		Part<UserDetailInfoHeroItem>(item => item._gradeStar.AddComponent<UISprite>());
		// Both teams' slot positions: OnInitialize puts a HeroItem_Long under each when the dialog is made.
		Part<ColosseumEntireDeckUI>(ui =>
		{
			ui._firstDeckHeroes = Places(ui.gameObject, "FirstDeckHero", 5);
			ui._secondDeckHeroes = Places(ui.gameObject, "SecondDeckHero", 5);
		});
		Part<ColosseumDeckSettingUI>(ui =>
		{
			ui._heroPos = Places(ui.gameObject, "HeroPos", 5);
			// The row's cell is a prefab of its own: a copy of the row does not carry a live cell of its own.
			ColosseumDeckItemUI_InvenBag bag = Template<ColosseumDeckItemUI_InvenBag>(ui._scrollView.itemPrefab);
			bag._itemPrefab = OwnPrefab<ColosseumDeckItemUI_Inven>(bag._itemPrefab);
		});
		Part<HeroSlotImage_Long>(slot =>
		{
			slot.gameObject.AddComponent<UIPanel>();
			slot._gradeBack.AddComponent<UISprite>();
		});
	}
}
