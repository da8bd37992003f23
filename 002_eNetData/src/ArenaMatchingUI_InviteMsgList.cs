/*
 * Lists the arena invites the current user has received and lets a row join the inviter's match or
 * move to the inviter's chat channel. Showing the panel, the "on_" command and the refresh button
 * all lead to RequestInviteList, which asks the server for the list under the user's own name. The
 * reply is stored in GameInfo.Instance.Arena.ArenaInviteList and the scroll view is resized to its
 * count. Row items read that shared list, write a PIN through SetPIN and call
 * OnClick_FriendlyMatchFindUser or ChangeChatChannel. _isBusy allows one list request at a time,
 * and _lastChannelTime spaces channel changes at least ten seconds apart.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using eNetData.Common;

public class ArenaMatchingUI_InviteMsgList : wUIElement
{
	public UIInfiniteScrollView _scrollView = null;
	public UILabel _InviteCount = null;
	public UIInput _inputPin = null;

	public ArenaMatchingUI arenaMatchingUI = null;
	/// <summary>
	/// Time.realtimeSinceStartup of the last channel change request; 0 means none has been sent
	/// yet.
	/// </summary>
	private float _lastChannelTime;

	public UILabel _matchingMessage = null;

	eArenaMode _arenaMode = eArenaMode.NONE;
	bool _isBusy = false;

	void RebuildScrollViewItem()					// Item 갯수가 완전히 변경되었을때
	{
		InviteList();
	}

	void InviteList()
	{
		string userName = string.Empty; //자신의 게임Name (초대한사람)
		if (!string.IsNullOrEmpty(GameInfo.Instance.User.UserName))
		{
			userName = GameInfo.Instance.User.UserName;
		}

		// With no user name known, no request is sent and the stored list keeps its previous
		// contents.
		if (!string.IsNullOrEmpty(userName))
			InviteList(userName);
	}

	void RefreshScrollViewItem()					// Item 갯수는 변경되지 않고 refresh ItemList
	{
		if (_scrollView != null)
		{
			_scrollView.SendCustomEvent("refresh");
		}

		RefreshUI();
	}

	public void SetArenaMode(eArenaMode arenaMode_) { _arenaMode = arenaMode_; }
	#region wUIElement interface

	public override void OnShow()
	{
		base.OnShow();

		_isBusy = false;

		RebuildScrollViewItem();
	}

	public override void OnHide()
	{
		base.OnHide();
	}

	public override void OnRefreshUI()
	{
		base.OnRefreshUI();

		if (_InviteCount != null)
		{
			// Counts the stored invite list, which RequestInviteList replaces on each successful
			// reply.
			int InviteCount = GameInfo.Instance.Arena.GetArenaInviteList ().Count;

			_InviteCount.text = StringUtil.NumberText(InviteCount);
		}
	}

	public override void OnCommand(string cmd, string param = null)
	{
		base.OnCommand(cmd, param);

		if (IsVisible == false)
			return;

		switch (cmd)
		{
		case "on_":
			RebuildScrollViewItem();
			break;
		}
	}

	#endregion

	public void OnClick_Item(int itemIndex)
	{
		cFriend friend = GameInfo.Instance.Friend.GetFriendAt(itemIndex);
		if (friend == null || friend.IsEmpty() == true)
			return;
	}

	public void SetPIN(int value)
	{
		if (_inputPin == null)
		{
			NSDebug.DebugLog("_inputPin == null");
			return;
		}

		// Writes the PIN as text into the input; rows call this before asking to enter the
		// inviter's match.
		_inputPin.value = value.ToString ();
	}

	public void InviteList(string gameName_)
	{
		// A call made while a list request is pending is dropped, not queued.
		if (_isBusy == false) 
		{
			StartCoroutine(RequestInviteList(gameName_));
		}
	}

	public IEnumerator RequestInviteList(string gameName_)
	{
		if (_isBusy)
			yield break;

		_isBusy = true;

		bool wait = true;

		string userName = string.Empty; //자신의 게임Name (초대한사람)
		if (!string.IsNullOrEmpty(GameInfo.Instance.User.UserName))
		{
			userName = GameInfo.Instance.User.UserName;
		}

		GameServer.Instance.Request.request_ArenaInviteList((int)_arenaMode, userName,
		                                                     (object data, eNetData.Common.eResType state) =>
		{
			// On a non-success state the stored list and row count stay as they were, but wait is
			// still cleared below.
			if(state == eNetData.Common.eResType.ERROR_SUCCESS) 
			{
				eNetData.Common.RES_ARENA_INVITE_LIST res = data as eNetData.Common.RES_ARENA_INVITE_LIST;
				if (res != null && (data) != null)
				{
					NSDebug.DebugLog("res != null");

					if(res.ArenaInviteList != null) 
					{
						// The reply's list replaces the shared one; RefreshUI updates the count
						// label only in this branch.
						GameInfo.Instance.Arena.ArenaInviteList = res.ArenaInviteList;
						RefreshUI ();
					}
					else 
					{
						// A reply with no list clears the stored list, so every row lookup finds
						// nothing.
						GameInfo.Instance.Arena.ArenaInviteList = new List<ArenaInvite>();
					}
				}
				else
				{
					// A reply without the expected body also clears the stored list.
					GameInfo.Instance.Arena.ArenaInviteList = new List<ArenaInvite>();
				}

				// Read after the list is replaced, e.g. a reply with 3 invites gives the scroll
				// view 3 rows.
				int friendCount = GameInfo.Instance.Arena.GetArenaInviteList().Count;

				if (_scrollView != null && GameInfo.Instance.Arena.ArenaInviteList != null) 
				{
					_scrollView.SetItemCount(friendCount);
				}
			}
			wait = false;
		});
		
		while (wait)
		{
			yield return null;
		}
		
		_isBusy = false;
	}

	public void OnClick_RefreshInviteList()
	{
		UIManager.Instance.OpenMessageBox2(StringUtil.GetString("Ok"), "초대 목록을 갱신하시겠습니까?", delegate()
		                    {
			InviteList();
		}
		,delegate()
			
		{
		}
		);
	}

	public void OnClick_FriendlyMatchFindUser()
	{
		// Joining is handed to the ArenaMatchingUI assigned in the inspector; nothing happens if
		// it is not set.
		if (arenaMatchingUI == null)
		{
			NSDebug.DebugLog("arenaMatchingUI == null");
			return;
		}

		arenaMatchingUI.OnClick_FriendlyMatchFindUser ();
	}

	public bool ChangeChatChannel (int channel)
	{
		bool isSuccess = true;

		if (isSuccess) {
			// Channels must be 1 to 100; anything else reports a chat error and returns false.
			if (channel < 1 ||
				100 < channel) {
				
				UIManager.Instance.Chat_ChatError (
					StringUtil.GetString ("Chat_InvalidChannelNumber"));
				
				isSuccess = false;
			}
		}
		
		if (isSuccess) {
			// Asking for the lobby already joined shows both a chat error and a message box, then
			// returns false.
			if (channel == GameServer.Instance.TcpNetWork.CurrentLobby()) {
				
				UIManager.Instance.Chat_ChatError (
					StringUtil.GetString ("Chat_SameChannel"));
				
				UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Error"), 
				                                           StringUtil.GetString ("Chat_SameChannel"), 
				                                           delegate()
				                                           {
					
				}
				);
				isSuccess = false;
				return isSuccess;
			}
		}
		
		if (isSuccess) {
			float curTime = Time.realtimeSinceStartup;
			float availTime = _lastChannelTime + 10.0f;
			
			// A change is sent only if none has been sent before or at least 10 seconds have
			// passed since the last one; the time is recorded right after sending.
			if (_lastChannelTime == 0.0f ||
			    curTime >= availTime) {
				
				GameServer.Instance.TcpNetWork.SendReqChangeLobby (channel);
				
				_lastChannelTime = Time.realtimeSinceStartup;
				
			} else {
				
				// Remaining time is taken in tenths of a second and rounded up to whole seconds:
				// with 3.25 s left, remainTime is 32, 32 / 10 gives 3, and the leftover 2 raises
				// it to 4.
				int remainTime = (int)((availTime - curTime) * 10.0f);
				
				int remainSecond = remainTime / 10;
				
				if (remainTime % 10 > 0)
					remainSecond++;
				
				UIManager.Instance.Chat_ChatError (StringUtil.GetString ("Chat_ChangeChannelLater", StringUtil.NumberText (remainSecond)));
			}
		}

		// False only for an out-of-range or current channel; the cooldown branch shows an error
		// and returns true.
		return isSuccess;
	}
}
