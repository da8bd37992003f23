using System.Linq;
using UnityEngine;
using Xunit;

namespace eNetData.Tests
{
	/// <summary>
	/// Friends, chat, post, missions and achievements, attendance and events, each from a fresh start to Territory
	/// through the Player's own prefabs and the offline server.
	/// </summary>
	public class SocialTests
	{
		static GameInfo Info { get { return ns.Single<GameInfo>.Instance; } }

		// The friend popup: accept a request (the list grows), give a friend a present, search a user and invite them.
		[Fact]
		public void FriendsAcceptARequestGiveAPresentAndSearchAndInviteAUser()
		{
			try
			{
				GameStart.Fresh("SocialFriends");
				PlayerCommands.Do("tap TerritoryUIAccountMenu.OnClick_FriendBtn");
				Assert.True(UIManager.Instance.IsOpened(eUI.Friend));
				int friends = Info.Friend.FriendCount;

				PlayerCommands.Do("tap FriendUI.OnClick_FriendInvite");
				PlayerCommands.Do("tap FriendUI_FriendInvite_Item.OnClick_Accept");
				Assert.Equal(friends + 1, Info.Friend.FriendCount);
				Assert.NotNull(Info.Friend.FindFriend_byName("RequestUser_1"));

				PlayerCommands.Do("tap FriendUI.OnClick_FriendList");
				PlayerCommands.Do("tap FriendUI_FriendList_Item.OnClick_SendPoint");
				PlayerCommands.Do("tap MessageBox2.OnClick_Ok");
				Assert.False(Info.Friend.GetFriendAt(0).CanSendPoint());
				Assert.Equal("Friend_SendPointSuccess(GameFriend_1)", OnScreen.Message<MessageBox1>());
				PlayerCommands.Do("tap MessageBox1.OnClick_Ok");

				PlayerCommands.Do("tap FriendUI.OnClick_FriendSearch");
				PlayerCommands.Do("type FriendUI_FriendSearch._searchUserName GameUser_3");
				PlayerCommands.Do("tap FriendUI_FriendSearch.OnClick_SearchUser");
				Assert.Equal("GameUser_3", Info.Friend.GetSearchAt(0).Name);
				PlayerCommands.Do("tap FriendUI_FriendSearch_Item.OnClick_InviteUser");
				Assert.Equal(0, Info.Friend.SearchCount);
				Assert.Null(OnScreen.Message<MessageBox1>());
			}
			finally
			{
				GameStart.Reset();
			}
		}

		// What the search and invite rest on: an empty name is refused before any request, a name the server does not
		// know finds no one, an invite sent twice is refused, the recommend list leaves out friends and invites.
		[Fact]
		public void FriendSearchRefusesAnEmptyOrUnknownNameAndASecondInvite()
		{
			try
			{
				GameStart.Fresh("SocialFriendRules");
				PlayerCommands.Do("tap TerritoryUIAccountMenu.OnClick_FriendBtn");
				PlayerCommands.Do("tap FriendUI.OnClick_FriendSearch");
				PlayerCommands.Do("tap FriendUI_FriendSearch.OnClick_SearchUser");
				Assert.Equal("Friend_Search_InputUserName", OnScreen.Message<MessageBox1>());
				PlayerCommands.Do("tap MessageBox1.OnClick_Ok");

				PlayerCommands.Do("type FriendUI_FriendSearch._searchUserName Nobody");
				PlayerCommands.Do("tap FriendUI_FriendSearch.OnClick_SearchUser");
				Assert.Equal("Friend_NoUser", OnScreen.Message<MessageBox1>());
				PlayerCommands.Do("tap MessageBox1.OnClick_Ok");

				PlayerCommands.Do("tap FriendUI_FriendSearch.OnClick_RefreshRecommendList");
				Assert.Equal(new[] { "GameUser_1", "GameUser_2", "GameUser_3", "GameUser_4", "GameUser_5" },
					Info.Friend.RecommendList.Select(user => user.Name));
				PlayerCommands.Do("tap FriendUI_FriendSearch_Item.OnClick_InviteUser");
				Assert.Equal(4, Info.Friend.RecommendCount);
				eNetData.Common.RES_FRIEND_INVITE again = null;
				GameServer.Instance.Request.request_FriendInvite_byName("GameUser_1", (data, state) => again = data as eNetData.Common.RES_FRIEND_INVITE);
				Assert.Equal(3, again.ResCode);
			}
			finally
			{
				GameStart.Reset();
			}
		}

		static string ChatText()
		{
			return UIManager.Instance.FindDialog<ChatUI>(eUI.Chat)._chatText.textLabel.text;
		}

		// With the lobby server started: one of the server's users says a line, the player taps the name, sees the user's
		// details and invites them; the player's own "hello" comes back once, under the name once.
		[Fact]
		public void ChatShowsALobbyLineWhoseNameOpensTheUsersDetailsAndSendsAMessageBackOnce()
		{
			using (LobbyServer.Server server = new LobbyServer.Server(0))
			{
				HttpRequest_Dummy.TcpServerSetting = "127.0.0.1:" + server.Port;
				TcpClient other = new TcpClient();
				try
				{
					GameStart.Fresh("SocialChat");
					Assert.True(TcpTests.StepUntil(() => GameServer.Instance.TcpNetWork.CurrentLobby() == 1));
					PlayerCommands.Do("tap MenuBarHandler.OnClick_OpenChat");
					Assert.True(UIManager.Instance.IsOpened(eUI.Chat));

					other.SetKey("30000");
					other.StartNetWork("127.0.0.1", server.Port);
					Assert.True(TcpTests.StepUntil(() => other.IsConnect()));
					other.EnterLobby();
					System.Threading.Thread.Sleep(200);
					other.SendChatMSG(eNetData.eCHAT_TYPE.NORMAL, "GameUser_1", "hi there");
					Assert.True(TcpTests.StepUntil(() => ChatText().Contains("hi there")));
					PlayerCommands.Do("tap ChatUI_OnClick_UserName.OnClick");
					ChatUI_UserInfo user = Object.FindObjectOfType<ChatUI_UserInfo>();
					Assert.Equal("GameUser_1", user.userName.text);
					PlayerCommands.Do("tap ChatUI_UserInfo.OnClick_ReqFriendInvite");
					Assert.Equal("Friend_Invite_Success", OnScreen.Message<MessageBox1>());

					PlayerCommands.Do("type ChatUI._chatInput hello");
					PlayerCommands.Do("tap ChatUI.OnInputChatMessage");
					Assert.True(TcpTests.StepUntil(() => ChatText().Contains("hello")));
					string name = Info.User.UserName;
					Assert.Single(ChatText().Split('\n'), line => line.Contains("hello"));
					Assert.Contains("]" + name + "[/url] :[-] [FFFFFF]hello", ChatText());
					Assert.Single(System.Text.RegularExpressions.Regex.Matches(ChatText(), name));
				}
				finally
				{
					HttpRequest_Dummy.TcpServerSetting = string.Empty;
					other.Close();
					if (GameServer.Instance != null)
						GameServer.Instance.TcpNetWork.Close();
					GameStart.Reset();
				}
			}
		}

		// The channel box refuses a number outside 1..100 and, within ten seconds of opening, any change; the notice
		// list is answered, which starts its cooldown.
		[Fact]
		public void ChatRefusesAnInvalidChannelAndAChangeTooSoon()
		{
			try
			{
				GameStart.Fresh("SocialChatRules");
				PlayerCommands.Do("tap MenuBarHandler.OnClick_OpenChat");
				PlayerCommands.Do("type ChatUI._channelInput 500");
				PlayerCommands.Do("tap ChatUI.OnClick_InputChannel");
				Assert.EndsWith("[FF0000]Chat_InvalidChannelNumber[-]", ChatText());
				PlayerCommands.Do("type ChatUI._channelInput 7");
				PlayerCommands.Do("tap ChatUI.OnClick_InputChannel");
				Assert.Contains("[FF0000]Chat_ChangeChannelLater(", ChatText());
				Assert.False(Info.Chat.IsValidGameNoticeTime());
				Assert.Equal(0, GameServer.Instance.TcpNetWork.CurrentLobby());
			}
			finally
			{
				GameStart.Reset();
			}
		}

		// The post box: a new box's eight posts and the day's attendance reward. Open the gold post and claim it (gold
		// +100), claim an item post (the item comes into the inventory), then claim the rest at once (cash +200, the
		// attendance's 1,000 gold, the stamina post, the other items). The box is left empty: the server lists no post,
		// and claiming all again gains nothing.
		[Fact]
		public void PostClaimsAGoldPostAnItemPostAndThenAllTheRestAndTheBoxIsEmpty()
		{
			try
			{
				GameStart.Fresh("SocialPost");
				long gold = Info.User.Gold, cash = Info.User.Cash;
				int stones1 = Info.ItemInven.GetItemAmount_ByItemIndex(21001), stones5 = Info.ItemInven.GetItemAmount_ByItemIndex(21005);
				PlayerCommands.Do("tap MenuBarHandler.OnClick_Post");
				Assert.Equal(9, Info.Post.PostCount());
				Assert.Equal("Attendance_Desc_1", Info.Post.GetPostAt(8).UserName);

				PlayerCommands.Do("tap PostItemUI.OnClick_OpenPost 1");
				Assert.Equal("Post_Sender(UserName1)", Object.FindObjectOfType<PostUI>()._postUI._sender.text);
				PlayerCommands.Do("tap DetailPostUI.OnClick_GetPost");
				Assert.Equal(gold + 100, Info.User.Gold);
				Assert.Equal(8, Info.Post.PostCount());

				PlayerCommands.Do("tap PostItemUI.OnClick_OpenPost 3");
				PlayerCommands.Do("tap DetailPostUI.OnClick_GetPost");
				Assert.Equal(stones1 + 90, Info.ItemInven.GetItemAmount_ByItemIndex(21001));
				Assert.True(UIManager.Instance.IsOpened(eUI.AcquiredItemNotification));

				PlayerCommands.Do("tap PostUI.OnClick_GetAllItems");
				Assert.Equal(0, Info.Post.PostCount());
				Assert.Equal(cash + 200, Info.User.Cash);
				Assert.Equal(gold + 1100, Info.User.Gold);
				Assert.Equal(stones5 + 94, Info.ItemInven.GetItemAmount_ByItemIndex(21005));
				Assert.False(Object.FindObjectOfType<PostUI>().IsBusy());

				eNetData.Common.RES_POSTLIST box = null;
				GameServer.Instance.Request.request_PostList((data, state) => box = data as eNetData.Common.RES_POSTLIST);
				Assert.Empty(box.PostList);
				PlayerCommands.Do("tap PostUI.OnClick_GetAllItems");
				Assert.Equal(gold + 1100, Info.User.Gold);
			}
			finally
			{
				GameStart.Reset();
			}
		}

		/// <summary>The mission window's cell of that mission.</summary>
		static MissionItemUI Cell(int mission)
		{
			return Object.FindObjectsOfType<MissionItemUI>().Single(cell => cell.MissionTimeItem.ID == mission);
		}

		/// <summary>The tap on a mission cell's reward button: the n-th live UIButton, as the Player counts them.</summary>
		static string TapReceive(MissionItemUI cell)
		{
			UIButton[] buttons = Object.FindObjectsOfType<Component>().OfType<UIButton>().ToArray();
			return "tap UIButton.OnClick " + (System.Array.IndexOf(buttons, cell._receiveResultBtn) + 1);
		}

		// Missions: the daily list from the tables with the server's progress (the lord level finishes the level-5
		// mission); its reward is claimed; an unfinished one asks to go to its place; the server refuses a second claim.
		// The achievement of the same goal is claimed from its window. Both rewards arrive in the post box: the
		// mission row's 100 gold and the achievement row's 10 cash.
		[Fact]
		public void MissionsClaimAFinishedMissionAndAnAchievementAndRefuseAnUnfinishedOne()
		{
			try
			{
				GameStart.Fresh("SocialMissions");
				PlayerCommands.Do("tap TerritoryUIAccountMenu.OnClick_QuestBtn");
				PlayerCommands.Do(TapReceive(Cell(3)));
				Assert.Equal("Mission_GotoTargetAreaAsk", OnScreen.Message<MessageBox2>());
				PlayerCommands.Do("tap MessageBox2.OnClick_Cancel");

				PlayerCommands.Do(TapReceive(Cell(2)));
				PlayerCommands.Do("tap MessageBox2.OnClick_Ok");
				Assert.True(Info.Missiont.FindData(2).IsGetReward);
				Assert.Equal("Complete", Cell(2)._missionReceiveResultLabel.text);
				Assert.False(Cell(2)._receiveResultBtn.isEnabled);
				eNetData.Common.RES_MISSION_REWARD again = null;
				GameServer.Instance.Request.request_MissionReward(0, 2, (data, state) => again = data as eNetData.Common.RES_MISSION_REWARD);
				Assert.Equal(eNetData.Common.eMissionResCode.E_MISSION_RES_ALREADY, again.ResCode);
				GameServer.Instance.Request.request_MissionReward(0, 3, (data, state) => again = data as eNetData.Common.RES_MISSION_REWARD);
				Assert.Equal(eNetData.Common.eMissionResCode.E_MISSION_RES_NOTCOMPLETE, again.ResCode);
				PlayerCommands.Do("tap MissionUI.OnClick_Close");

				PlayerCommands.Do("tap TerritoryUIAccountMenu.OnClick_AchieveBtn");
				MACellController achievement = Object.FindObjectOfType<MACellController>();
				Assert.Equal("5/5", achievement._progressLabel.text);
				System.Threading.Thread.Sleep(700);
				PlayerCommands.Do("tap MACellController.OnClick_OK");
				Assert.True(achievement.MissionTimeItem.IsGetReward);
				Assert.Equal("Complete", achievement._receiveResultLabel.text);

				int gold = Info.User.Gold, cash = Info.User.Cash;
				PlayerCommands.Do("tap MenuBarHandler.OnClick_Post");
				PlayerCommands.Do("tap PostItemUI.OnClick_OpenPost 10");
				PlayerCommands.Do("tap DetailPostUI.OnClick_GetPost");
				PlayerCommands.Do("tap PostItemUI.OnClick_OpenPost 10");
				PlayerCommands.Do("tap DetailPostUI.OnClick_GetPost");
				Assert.Equal(gold + 100, Info.User.Gold);
				Assert.Equal(cash + 10, Info.User.Cash);
				PlayerCommands.Do("tap PostUI.OnClick_Close");

				PlayerCommands.Do("tap TerritoryUIAccountMenu.OnClick_EventBtn");
				Assert.Equal(new[] { "0/10", "0/5" }, Object.FindObjectsOfType<MissionEventItemUI>().Select(row => row._progressLabel.text).OrderByDescending(t => t.Length));
			}
			finally
			{
				GameStart.Reset();
			}
		}

		// The mission window's refresh rebuilds the list of the tab shown: the daily list keeps one cell a mission, and
		// the weekly tab (no weekly missions today) stays empty.
		[Fact]
		public void MissionsRefreshRebuildsTheShownTabsListOnce()
		{
			try
			{
				GameStart.Fresh("SocialMissionsRefresh");
				PlayerCommands.Do("tap TerritoryUIAccountMenu.OnClick_QuestBtn");
				int cells = Object.FindObjectsOfType<MissionItemUI>().Length;
				PlayerCommands.Do("tap MissionUI.OnRequestMissionTimeData");
				Assert.Equal(cells, Object.FindObjectsOfType<MissionItemUI>().Length);

				PlayerCommands.Do("tap MissionUI.OnClick_WeeklyMissionTime");
				PlayerCommands.Do("tap MissionUI.OnRequestMissionTimeData");
				Assert.Empty(Object.FindObjectsOfType<MissionItemUI>());
			}
			finally
			{
				GameStart.Reset();
			}
		}

		// After a withdrawal the start makes a new account in the same session; its event window lists each event
		// mission once, not again beside the first account's.
		[Fact]
		public void AfterAWithdrawalTheNewAccountsEventWindowListsEachMissionOnce()
		{
			try
			{
				GameStart.Fresh("SocialEventsNewAccount");
				PlayerCommands.Do("tap MenuBarHandler.OnClick_Option");
				PlayerCommands.Do("tap GameOptionUI.OnClick_Withdraw");
				PlayerCommands.Do("tap MessageBox2.OnClick_Ok");
				GameScenes.Play(3600);
				PlayerCommands.Do("type CreateAccountUI_Guest._accountName Hero7");
				PlayerCommands.Do("tap CreateAccountUI_Guest.OnClick_ConfirmAccount");
				PlayerCommands.Do("tap UIEventTrigger.OnClick Pause");
				PlayerCommands.Do("tap PauseMenuPanel.OnBattleExit");
				PlayerCommands.Do("tap MessageBox2.OnClick_Ok");

				PlayerCommands.Do("tap TerritoryUIAccountMenu.OnClick_EventBtn");
				Assert.Equal(new[] { "0/10", "0/5" }, Object.FindObjectsOfType<MissionEventItemUI>().Select(row => row._progressLabel.text).OrderByDescending(t => t.Length));
			}
			finally
			{
				GameStart.Reset();
			}
		}

		// On entering Territory: attendance shows day one and today's reward; the special attendance reward is taken
		// once a day; the play-time event's first step is rewarded at once, the next one only when its time comes.
		[Fact]
		public void EventsShowTodaysAttendanceTakeTheSpecialAttendanceAndThePlayTimeReward()
		{
			try
			{
				GameStart.Fresh("SocialEvents");
				AttendanceUI attendance = Object.FindObjectOfType<AttendanceUI>();
				Assert.True(attendance.IsVisible);
				Assert.Equal("Attendance_Day(1)", attendance._attendanceDay.text);
				Assert.Equal("1,000", attendance._days[0]._rewardValue.text);
				Assert.True(attendance._days[0]._attendanceMark.gameObject.activeSelf);
				Assert.False(attendance._days[1]._attendanceMark.gameObject.activeSelf);

				PlayerCommands.Do("tap AttendanceUI.OnClick_Dialog");
				Assert.Equal(0, Info.User.Event.AttendanceDay);
				// Its banner comes first (from the address the client config gives).
				Assert.True(TcpTests.StepUntil(() => Object.FindObjectOfType<SpecialAttendanceUI>()._rewardImage.mainTexture != null));
				PlayerCommands.Do("tap SpecialAttendanceUI.OnClick_Attendance");
				Assert.True(Info.User.Event.SpecialAttendance.IsGetReward);
				eNetData.Common.RES_SPECIAL_ATTANDANCE again = null;
				GameServer.Instance.Request.request_GetSpecialAttendanceReward((data, state) => again = data as eNetData.Common.RES_SPECIAL_ATTANDANCE);
				Assert.Equal(1, again.ResCode);

				PlayerCommands.Do("tap PlayTimeEventButtonUI.OnClick_OpenEventUI");
				Assert.True(Info.User.PlayTimeEvent.IsCurrentStep(0));
				PlayerCommands.Do("tap PlayTimeEventUI_RewardItem.OnClick_Me 1");
				Assert.Equal("Post_GetReward", OnScreen.Message<MessageBox1>());
				Assert.True(Info.User.PlayTimeEvent.IsCurrentStep(1));
				Assert.InRange(GameServer.Instance.GetRemainedTime(Info.User.PlayTimeEvent.RewardTime), 590, 600);
				PlayerCommands.Do("tap MessageBox1.OnClick_Ok");
				PlayerCommands.Do("tap PlayTimeEventUI_RewardItem.OnClick_Me 2");
				Assert.Equal("PlayTimeEvent_NoReward", OnScreen.Message<MessageBox1>());
			}
			finally
			{
				GameStart.Reset();
			}
		}

		// The level-up package the player holds, from the package button: the reward of the player's level is taken,
		// the next level's is not yet due, and a reward taken is not given twice.
		[Fact]
		public void TheLevelUpPackageGivesTheRewardOfThePlayersLevelOnly()
		{
			try
			{
				GameStart.Fresh("SocialPackage");
				PlayerCommands.Do("tap PackageButtonUI.OnClick_LevelUpPackage");
				LevelUpPackageItem package = Info.LevelUpPackage.GetPackageByID(1);
				Assert.True(package.GetRewardByID(1).IsComplete);
				PlayerCommands.Do("tap LevelUpPackageUI_RewardItem.OnClick_GetReward 2");
				Assert.Equal("Post_GetReward", OnScreen.Message<MessageBox1>());
				Assert.True(package.GetRewardByID(2).IsComplete);
				PlayerCommands.Do("tap MessageBox1.OnClick_Ok");
				PlayerCommands.Do("tap LevelUpPackageUI_RewardItem.OnClick_GetReward 3");
				Assert.Equal("LevelUpPackage_IsNotRewardTime", OnScreen.Message<MessageBox1>());
				Assert.False(package.GetRewardByID(3).IsComplete);
				eNetData.Common.RES_SHOP_PACKAGE_REWARD_GET again = null;
				GameServer.Instance.Request.request_LevelUpPackage_GetReward(1, 2, (data, state) => again = data as eNetData.Common.RES_SHOP_PACKAGE_REWARD_GET);
				Assert.Equal(1, again.ResCode);
			}
			finally
			{
				GameStart.Reset();
			}
		}
	}
}
