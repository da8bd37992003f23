using System.Linq;
using UnityEngine;

/// <summary>
/// The guild's prefabs: its pages' list rows, the cell of a recommended guild (a prefab of its own, as the page
/// instantiates it into its grid), the toggles that hand themselves to a dialog, and the guild battle's strongholds
/// (one a row of the guild battle table) and deck heroes.
/// </summary>
public static partial class GamePrefabs
{
	const int GuildBattleStrongHolds = 6;
	const int DeckHeroes = 5;

	static void RegisterGuild()
	{
		Part<GuildUI>(ui =>
		{
			NoGuildPage noGuild = ui._noGuildPage;
			noGuild._recommandListGrid.maxPerLine = 3;
			noGuild._recommandCellPrefab = OwnPrefab<GuildSummaryCell>(noGuild._recommandCellPrefab.gameObject).transform;
			Template<GuildSummaryCell>(noGuild._requestScrollView.itemPrefab);
			// The guild page's list: its row a member or a join request, its two buttons handing themselves to OnClick_ListButton.
			MyGuildPage page = ui._myGuildPage;
			Template<GuildMemberCell>(page._scrollView.itemPrefab);
			foreach (UIButton button in new[] { page._memberListButton, page._requestListButton })
			{
				EventDelegate onClick = new EventDelegate(page, "OnClick_ListButton");
				onClick.parameters[0].obj = button;
				button.onClick.Add(onClick);
			}
			ui._guildBattlePage.GuardOnORNullSprite = Children<UISprite>(ui._guildBattlePage.gameObject, "Guard", GuildBattleStrongHolds).ToList();
		});
		Part<GuildBuffUI>(ui => Template<GuildBuffCell>(ui._scrollView.itemPrefab));
		Part<GuildInfoUI>(ui => Template<GuildInfoMemberCell>(ui._scrollView.itemPrefab));
		Part<GuildChangeJoinTypeUI>(ui => Toggles(ui, ui._instatToggle, ui._requestToggle));
		Part<GuildChangeGradeUI>(ui => Toggles(ui, ui._masterToggle, ui._subMasterToggle, ui._normalToggle));

		// The guard set: each stronghold a button handing its object to OnClick_HeroItemUI; the guard's heroes.
		Part<GuildGuardSetUI>(ui =>
		{
			ui._GuildBattleHeroItems = Children<GuildBattleHeroItem>(ui.gameObject, "StrongHold", GuildBattleStrongHolds);
			foreach (GuildBattleHeroItem item in ui._GuildBattleHeroItems)
			{
				item._CheckingName = item.name;
				EventDelegate onClick = new EventDelegate(ui, "OnClick_HeroItemUI");
				onClick.parameters[0].obj = item.gameObject;
				item.gameObject.AddComponent<UIButton>().onClick.Add(onClick);
			}
			ui._DeckSetHeroesItem = HeroItems(ui.gameObject);
		});
		// The fight: the enemy's strongholds and the list of the guards to attack, a row of guard cells.
		Part<GuildBattleFightUI>(ui =>
		{
			ui._GuildBattleHeroItems = Children<GuildBattleHeroItem>(ui.gameObject, "StrongHold", GuildBattleStrongHolds);
			ui._DeckSetHeroesItem = HeroItems(ui.gameObject);
			GuildBattleFightDeckItemUI_InvenBag bag = Template<GuildBattleFightDeckItemUI_InvenBag>(ui._scrollView.itemPrefab);
			bag._itemPrefab = OwnPrefab<GuildBattleFightDeckItemUI_Inven>(bag._itemPrefab);
		});
		Part<GuildBattleFightDeckItemUI_Inven>(cell => cell.HeroItems = HeroItems(cell.gameObject).ToList());
		// The deck of the guard or the attack: the hero list's row holding the hero cell, and the deck's slots.
		Part<GuildBattleGuardDeckUI>(ui =>
		{
			ui._scrollView.maxPerLine = 4;
			Template<TroopOrganizationUIHeroInven>(ui._scrollView.itemPrefab);
			ui._heroSlots = Children<HeroSlotImage_Long>(ui.gameObject, "HeroSlot", DeckHeroes);
		});
		// The matching: where the heroes of both sides go.
		Part<GuildBattleMatchingUI>(ui =>
		{
			ui._myHeroes = Children<UIWidget>(ui.gameObject, "MyHero", DeckHeroes).Select(w => w.gameObject).ToArray();
			ui._targetHeroes = Children<UIWidget>(ui.gameObject, "TargetHero", DeckHeroes).Select(w => w.gameObject).ToArray();
		});
		Part<GuildBattleMatchingItemUI>(item => item._gradeStar.AddComponent<UISprite>());
	}

	/// <summary>The dialog's toggles as one group, each handing itself to the dialog's OnToggle when it changes.</summary>
	static void Toggles(MonoBehaviour ui, params UIToggle[] toggles)
	{
		foreach (UIToggle toggle in toggles)
		{
			toggle.group = 1;
			EventDelegate onToggle = new EventDelegate(ui, "OnToggle");
			onToggle.parameters[0].obj = toggle;
			toggle.onChange.Add(onToggle);
		}
	}

	/// <summary>A deck's heroes, each with the sprite its grade stars are laid out from.</summary>
	static HeroInventoryItemUI[] HeroItems(GameObject parent)
	{
		return Children<HeroInventoryItemUI>(parent, "Hero", DeckHeroes);
	}
}
