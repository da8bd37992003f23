using UnityEngine;

/// <summary>The social dialogs' parts: friends, chat, post, missions and achievements, attendance and events.</summary>
public static partial class GamePrefabs
{
	static void RegisterSocial()
	{
		// The friend popup: its three pages in eFriendPage order, each list with its row template, and a tab each.
		Part<FriendUI>(ui =>
		{
			ui._pageList = new wUIElement[] {
				Child<FriendUI_FriendList>(ui.gameObject, "FriendList"),
				Child<FriendUI_FriendInvite>(ui.gameObject, "FriendInvite"),
				Child<FriendUI_FriendSearch>(ui.gameObject, "FriendSearch") };
			ui._tabButtons = Children<UIButton>(ui.gameObject, "Tab", ui._pageList.Length);
		});
		Part<FriendUI_FriendList>(page => Template<FriendUI_FriendList_Item>(page._scrollView.itemPrefab));
		Part<FriendUI_FriendInvite>(page => Template<FriendUI_FriendInvite_Item>(page._scrollView.itemPrefab));
		Part<FriendUI_FriendSearch>(page => Template<FriendUI_FriendSearch_Item>(page._scrollView.itemPrefab));
		// The chat window's text: a tap on it asks for the details of the first sender named in it.
		Part<ChatUI>(ui => ui._chatText.textLabel.gameObject.AddComponent<ChatUI_OnClick_UserName>());
		// The post: the list's row template and the detail's five attachment slots.
		Part<PostUI>(ui => Template<PostItemUI>(ui._scrollView.itemPrefab));
		Part<DetailPostUI>(ui =>
		{
			ui._itemCounts = Children<UILabel>(ui.gameObject, "ItemCount", 5);
			ui._itemSlots = Children<UISprite>(ui.gameObject, "ItemSlot", 5);
			ui._itemIcons = Children<UISprite>(ui.gameObject, "ItemIcon", 5);
		});
		// Missions: the achievement cell and the event row templates; the achievement window's grid, list and row.
		Part<MissionAchieveUI>(ui => Template<MACellController>(ui._cellPrefab));
		Part<MissionEventUI>(ui => Template<MissionEventItemUI>(ui._scrollView.itemPrefab));
		Part<AchievementUI>(ui =>
		{
			ui._itemGrid.AddComponent<UIGrid>();
			ui._scrollView.AddComponent<UIScrollView>();
			Template<AchievementItemUI>(ui._itemPrefab);
		});
		// Events: the play-time event's three steps, the attendance calendar's seven days.
		Part<PlayTimeEventUI>(ui => ui._rewardItems = Children<PlayTimeEventUI_RewardItem>(ui.gameObject, "RewardItem", 3));
		Part<AttendanceUI>(ui => ui._days = Children<AttendanceUI_Item>(ui.gameObject, "Day", 7));
		// The level-up package: its package and reward list rows.
		Part<LevelUpPackageUI>(ui =>
		{
			Template<LevelUpPackageUI_PackageItem>(ui._packageScrollView.itemPrefab);
			Template<LevelUpPackageUI_RewardItem>(ui._rewardScrollView.itemPrefab);
		});
	}
}
