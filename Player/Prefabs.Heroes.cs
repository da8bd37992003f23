using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// The heroes' prefabs: the hero info dialog with its pages, the enchant and grade-up dialogs and their effects, the
/// hero persuade cards, the troop organisation screen and its position map.
/// </summary>
public static partial class GamePrefabs
{
	static void RegisterHeroes()
	{
		// The hero info dialog: its pages in tab order, the grade star that the stars are copied from, the tab buttons
		// and the four equipment slots.
		Part<HeroInfoUI>(ui =>
		{
			ui._pages = new HeroInfoUI_Page[]
			{
				Child<HeroInfoUI_HeroPage>(ui.gameObject, "HeroPage"), Child<HeroInfoUI_SkillPage>(ui.gameObject, "SkillPage"),
				Child<HeroInfoUI_ActionPage>(ui.gameObject, "ActionPage"), Child<HeroInfoUI_HistoryPage>(ui.gameObject, "HistoryPage"),
			};
			ui._heroGradeStar.AddComponent<UISprite>();
			ui._pageButtons = Children<UIButton>(ui.gameObject, "PageButton", 4);
			ui._hasItemIcons = Children<UISprite>(ui.gameObject, "ItemIcon", 4);
			ui._hasItemSlots = Children<UISprite>(ui.gameObject, "ItemSlot", 4);
			ui._hasItemLocks = Children<UISprite>(ui.gameObject, "ItemLock", 4);
			ui._hasItemAmounts = Children<UILabel>(ui.gameObject, "ItemAmount", 4);
			ui._hasItemEnchants = Children<UILabel>(ui.gameObject, "ItemEnchant", 4);
		});
		Part<HeroInfoUI_HeroPage>(page =>
		{
			page._materialItemAmounts = Children<UILabel>(page.gameObject, "MaterialAmount", 4);
			page._materialItemSlots = Children<UISprite>(page.gameObject, "MaterialSlot", 4);
			page._materialItemIcons = Children<UISprite>(page.gameObject, "MaterialIcon", 4);
			for (int i = 0; i < 3; i++)
				page._range._ranges.Add(Fields<HeroInfoUI_Range.Range>(page._range.gameObject, "Range" + i));
		});
		Part<HeroInfoUI_SkillPage>(page =>
		{
			page._skills = Enumerable.Range(0, 4).Select(i => Fields<HeroInfoUI_SkillInfo>(page.gameObject, "Skill" + i)).ToArray();
		});
		// A history row: its reward button's label shows the row's state.
		Part<HeroInfoUI_HistoryPage>(page => Template<HeroHistoryItem>(page._scrollView.itemPrefab));
		Part<HeroHistoryItem>(item => Child<UILabel>(item._rewardBt.gameObject, "Label"));

		// The enchant and grade-up dialogs: the hero's icon with its grade stars; the grade-up's chance, pieces and
		// effect.
		Part<HeroEnchantUI>(HeroIcon);
		Part<HeroGradeUpUI>(ui =>
		{
			HeroIcon(ui);
			ui._probability = Fields<HeroGradeUpUI._Probability>(ui.gameObject, "Probability");
			ui._needItem = Fields<HeroGradeUpUI._NeedItem>(ui.gameObject, "NeedItem");
			ui._effect = Fields<HeroGradeUpUI._Effect>(ui.gameObject, "Effect");
		});
		Part<HeroEnchantEffectUI>(ui => ui._message = Children<UILabel>(ui._messageRoot, "Message", 3));
		Part<HeroGradeUpEffectUI>(ui => ui._grade = Children<UISprite>(ui.gameObject, "Grade", MaxGradeStars));
		Part<TargetHeroInfoUI>(ui => ui._gradeBack.AddComponent<UISprite>());
		// Hero persuade: a card a hero on offer.
		Part<HeroPersuadeUI>(ui => ui._cardList = Children<HeroPersuadeUI_Card>(ui.gameObject, "Card", 3));

		// The troop organisation screen: the inventory's row template holding the hero cell template, the five deck
		// slots.
		Part<TroopOrganizationUI>(ui =>
		{
			Template<TroopOrganizationUIHeroInven>(ui.heroInvenScrollView.itemPrefab);
			ui._heroSlots = Children<HeroSlotImage_Long>(ui.gameObject, "HeroSlot", 5);
		});
		// A row of the troop screens' hero lists: its scroll item is the one on the row itself, that the list gives it;
		// it makes its cells from the cell prefab.
		Part<TroopOrganizationUIHeroInven>(row =>
		{
			row._scrollItem = Unfilled(row._scrollItem);
			row.heroItemPrefab = OwnPrefab<TroopOrganizationUIHeroInvenItem>(row.heroItemPrefab);
		});
		Part<TroopOrganizationUIHeroInvenItem>(cell => cell.item._gradeBg.AddComponent<UISprite>());
		// The position map: its heroes are the dialog's, its slot template, the hero icon the heroes are made from.
		Part<HeroPosInfoUI>(ui =>
		{
			ui.map.heroes = ui.heroes;
			Template<HeroPosInfoUIMapSlot>(ui.map.template);
			Add<HeroPosInfoUIIcon>(ui.heroes._prefabHeroIcon);
		});
		Part<HeroPosInfoUIIcon>(icon => icon._gradeBg.AddComponent<UISprite>());

		// The hero model that the effects and the battle show: its animator (the controller comes from the bundle)
		// and a mesh.
		PlayerHost.RegisterPrefab("bd_gamedata/unit_sword01_p", go =>
		{
			go.AddComponent<Animator>();
			new GameObject("Model", typeof(SkinnedMeshRenderer)).transform.parent = go.transform;
		});
	}

	/// <summary>The stars a grade shows at most: one a grade of the hero grade table.</summary>
	const int MaxGradeStars = 5;

	static void HeroIcon(HeroIconInfoUI ui)
	{
		ui._heroInfo = Fields<HeroIconInfoUI._HeroInfo>(ui.gameObject, "HeroInfo");
		for (int i = 0; i < MaxGradeStars; i++)
			ui._heroInfo._grades.Add(Child<UISprite>(ui.gameObject, "Grade" + i).gameObject);
	}
}
