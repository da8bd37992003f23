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

		/// <summary>The text of the open one-button message box, or null.</summary>
		static string Message()
		{
			MessageBox1 box = Object.FindObjectsOfType<MessageBox1>().FirstOrDefault(b => b.IsVisible);
			return box != null ? box._message.text : null;
		}

		static void Reset()
		{
			PlayerHost.Reset();
			GameStart.ForgetGameSingletons();
		}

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
				Assert.Equal("Friend_SendPointSuccess(GameFriend_1)", Message());
				PlayerCommands.Do("tap MessageBox1.OnClick_Ok");

				PlayerCommands.Do("tap FriendUI.OnClick_FriendSearch");
				PlayerCommands.Do("type FriendUI_FriendSearch._searchUserName GameUser_3");
				PlayerCommands.Do("tap FriendUI_FriendSearch.OnClick_SearchUser");
				Assert.Equal("GameUser_3", Info.Friend.GetSearchAt(0).Name);
				PlayerCommands.Do("tap FriendUI_FriendSearch_Item.OnClick_InviteUser");
				Assert.Equal(0, Info.Friend.SearchCount);
				Assert.Null(Message());
			}
			finally
			{
				Reset();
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
				Assert.Equal("Friend_Search_InputUserName", Message());
				PlayerCommands.Do("tap MessageBox1.OnClick_Ok");

				PlayerCommands.Do("type FriendUI_FriendSearch._searchUserName Nobody");
				PlayerCommands.Do("tap FriendUI_FriendSearch.OnClick_SearchUser");
				Assert.Equal("Friend_NoUser", Message());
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
				Reset();
			}
		}
	}
}
