using System.Linq;
using UnityEngine;

/// <summary>The adventure's dialogs: the field pages with their stage icons, the day-of-week map and the stage detail.</summary>
public static partial class GamePrefabs
{
	static void RegisterAdventure()
	{
		// The field pager: its position markers on a grid, and the page template that holds the stage icon template.
		Part<SelectAdventureUI>(ui =>
		{
			ui.FiledPosition.AddComponent<UIGrid>();
			ui.FiledPosition.AddComponent<UIPanel>();
			ui.Points = Children<UISprite>(ui.FiledPosition, "Point", 10).Select((point, i) =>
			{
				point.gameObject.AddComponent<SelectAdventureUIPoint>().index = i;
				return point.gameObject;
			}).ToArray();
			Template<UIWidget>(ui.pageScrollView.itemPrefab);
			Add<AdventurePage>(ui.pageScrollView.itemPrefab);
			Child<SelectAdventureUI_EpisodeRewardInfo>(ui.gameObject, "EpisodeRewardInfo");
		});
		// The episode's star reward panel: its Start finds the press buttons and the slot row by path and each slot
		// made from the template finds its parts by name; four slots with a claim and a press button each, bars
		// between them, and the list of every step.
		Part<SelectAdventureUI_EpisodeRewardInfo>(info =>
		{
			Object.DestroyImmediate(info.EpisodeRewardInfoobject);
			info.EpisodeRewardInfoobject = info.gameObject;
			Places(info.gameObject, "RewardInfoList", 1);
			PressButtonList.SelectAdventureUI_PressButtonList press = Child<PressButtonList.SelectAdventureUI_PressButtonList>(Places(info.gameObject, "RewardButtonList", 1)[0], "Press");
			info._rewardPressButton = Children<PressButtonList.SelectAdventureUI_PressButtonListObject>(press.gameObject, "Slot", 4).Select((button, i) =>
			{
				button._id = i;
				press.btnList.Add(new PressButtonList.SelectAdventureUI_PressButtonList.EpisodeRewardButton { _btn = button });
				return (UIButtonMessage)button;
			}).ToArray();
			info._rewardGetButton = Children<UIButton>(info.gameObject, "GetReward", 4);
			info._rewardBar = Children<UISlider>(info.gameObject, "Bar", 3);
			GameObject slot = info._EpisodeRewardInfo;
			Child<UISprite>(slot, "ItemImage");
			Child<UISprite>(slot, "SlotImage");
			Child<UILabel>(slot, "ItemCount");
			Child<UILabel>(Places(Places(slot, "Req_Star", 1)[0], "Group", 1)[0], "StarCount");
			Places(slot, "Blind", 1);
			Places(slot, "Alarm", 1);
			Template<SelectAdventureUI_EpisodeRewardList_Item>(info._episodeRewardList._scrollView.itemPrefab);
		});
		Part<AdventurePage>(page =>
		{
			page.thisItem = Unfilled(page.thisItem);
			Template<AdventureArea>(page.areaPrefab.gameObject);
		});
		Part<AdventureArea>(area =>
		{
			area._scrollItem = Unfilled(area._scrollItem);
			area.clearGradeIcons = Children<UISprite>(area.gameObject, "Star", 3);
		});

		Part<SelectDayOfWeekUI>(ui => ui._areaObject = OwnPrefab<DayOfWeekArea>(ui._areaObject));

		// The stage detail: its clear stars, the enemy heroes and the rewards.
		Part<DungeonUIDetailInfo>(ui =>
		{
			ui.sprClearGrade = Children<UISprite>(ui.gameObject, "Star", 3);
			ui.heroList = Children<HeroSlotImage_Long>(ui.gameObject, "Enemy", 5);
			ui.rewordItems = Children<DungeonUIDetailInfo_RewordItem>(ui.gameObject, "Reward", 3);
		});
		// The auto-clear result: the deck's heroes and the rewards, each a grid of rows made from its template.
		Part<ImmediatelyClearResultUI>(ui =>
		{
			ui.heroItemGrid.AddComponent<UIGrid>();
			ui.rewardItemGrid.AddComponent<UIGrid>();
			ui.scrollViewPanel.AddComponent<UIScrollView>();
			ui.heroItemPrefab = OwnPrefab<ImmediatelyClearResultUIHero>(ui.heroItemPrefab);
			ui.rewardItemPrefab = OwnPrefab<ImmediatelyClearResultUIReward>(ui.rewardItemPrefab);
		});
		Part<ImmediatelyClearResultUIHero>(hero => hero.item._gradeBackIcon.AddComponent<UISprite>());
	}
}
