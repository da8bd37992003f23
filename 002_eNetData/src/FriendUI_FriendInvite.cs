/*
 * Lists the pending friend invites held in GameInfo.Friend, one scroll row per invite, with the
 * row count set from InviteCount. Rows call InviteAccept, InviteRefuse and ShowUserInfo with their
 * data index. Those methods check the invite and then start a coroutine that sends a server
 * request and polls a flag each frame until the callback clears it. _isBusy is shared by every
 * request, so at most one runs at a time. After an accept or refuse, the list is rebuilt only when
 * the matching command arrives through OnCommand.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using eNetData.Common;
using Single = System.Single;


public class FriendUI_FriendInvite : wUIElement
{
	#region class member variable
	
	public UIInfiniteScrollView _scrollView;
	public UILabel _inviteCount;
	
	/// <summary>
	/// Set when a request starts and cleared when it ends; OnShow resets it to false.
	/// </summary>
	bool _isBusy = false;
	
	#endregion
	
	
	#region function member function
	
	/// <summary>
	/// Row count comes from InviteCount, so after an invite is removed the list shrinks, and the
	/// title is refreshed too.
	/// </summary>
	void RebuildScrollViewItem()
	{
		// scroll view
		if (_scrollView != null) {
			int itemCount = ns.Single<GameInfo>.Instance.Friend.InviteCount;
			_scrollView.SetItemCount(itemCount, false);
		}
		
		RefreshUI();
	}
	
	void RefreshScrollViewItem()
	{
		// Rows redraw from their current index without changing the row count.
		if (_scrollView != null)
			_scrollView.SendCustomEvent("refresh");
	}
	
	#endregion
	
	
	#region，wUIElement
	
	public override void OnShow()
	{
		base.OnShow();
		
		_isBusy = false;
		
		RebuildScrollViewItem();
	}
	
	public override void OnHide()
	{
		base.OnHide();
		
		StopCoroutine("RequestInviteResult");
		StopCoroutine("RequestUserInfo");
	}
	
	public override void OnRefreshUI()
	{
		base.OnRefreshUI();
	
		// title
		if (_inviteCount != null) {
			int inviteCount = ns.Single<GameInfo>.Instance.Friend.InviteCount;
			_inviteCount.text = StringUtil.GetString("Friend_Invite_InviteCount", StringUtil.NumberText<int>(inviteCount));
		}
	}

	public override void OnCommand(string cmd, string param)
	{
		// The base class always gets the command, but the list reacts only while visible.
		base.OnCommand(cmd, param);		
		if (!IsVisible)
			return;
	
		switch (cmd) {
		case "on_invite_accept":
			RebuildScrollViewItem();
			break;
		case "on_invite_refuse":
			RebuildScrollViewItem();
			break;
		}
	}
	
	#endregion
	
	
	#region network request
	
	public IEnumerator RequestInviteResult(cFriendInvite user, bool accept)
	{
		// A second request while one is running is dropped silently.
		if (_isBusy || user == null || user.IsEmpty())
			yield break;
		
		_isBusy = true;
		
		bool wait = true;
		bool success = false;
		string err = null;
		
		// The callback only sets captured flags; the coroutine stays on the loop below until wait
		// is cleared.
		GameServer.Instance.Request.request_FriendInviteResult(user.ID, (accept ? eFriendInviteResult.Accept : eFriendInviteResult.Refuse), ( data, state ) => {
			if (state == eResType.ERROR_SUCCESS && data != null) {
				RES_FRIEND_INVITE_RESULT res = data as RES_FRIEND_INVITE_RESULT;
				if (res != null) {
					// ResCode 100 counts as success; the two listed codes pick specific messages,
					// and any other code leaves err null.
					if (res.ResCode == 100) {
						success = true;
					} else {
						switch (res.ResCode) {
						case 0:// 거절
							err = StringUtil.GetString("Friend_Invite_InviteResultCancel");
							break;
						case 1:// 최대인원 초과
							err = StringUtil.GetString("Friend_Invite_InviteResultMaxMember");
							break;
						}
					}
				}
			}
			
			// Cleared on every path, including errors, so the waiting loop always ends.
			wait = false;
		});
		
		while (wait)
			yield return null;
		
		// Success shows no popup here. Failure with no specific message falls back to
		// Friend_Invite_InviteResultFail.
		if (!success) {
			if (string.IsNullOrEmpty(err))
				err = StringUtil.GetString("Friend_Invite_InviteResultFail");
			UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), err);
		}
		
		_isBusy = false;
	}
	
	public IEnumerator RequestUserInfo(cFriendInvite user)
	{
		if (_isBusy || user == null || user.IsEmpty())
			yield break;
		
		// No request is sent when either ID is empty or the invite is from the player's own ID.
		string myID = ns.Single<GameInfo>.Instance.User.GameID;
		
		if (string.IsNullOrEmpty(myID) ||
			string.IsNullOrEmpty(user.ID))
			yield break;
		
		if (user.ID == myID)
			yield break;
		
		_isBusy = true;
		
		bool wait = true;
		
		GameServer.Instance.Request.request_TargetDetailInfo(user.ID, 0, ( data, state ) => {
			if (state == eResType.ERROR_SUCCESS && data != null) {
				RES_TARGET_DETAIL_INFO res = data as RES_TARGET_DETAIL_INFO;
				if (res != null && res.ResCode == 100) {
					// The user info UI opens only on ResCode 100; any other result closes quietly.
					UIManager.Instance.OpenUserInfoUI(res);
				}
			}
			
			wait = false;
		});
		
		while (wait)
			yield return null;
		
		_isBusy = false;
	}
	
	#endregion
	
	
	#region class member function
	
	/// <summary>
	/// Checks that the invite exists and that the friend list is not full, and returns the message
	/// to show otherwise.
	/// </summary>
	bool CanAccept(cFriendInvite user, out string err)
	{
		err = null;
		
		if (user == null || user.IsEmpty())
		{
			err = StringUtil.GetString("Friend_Invite_NoUserInfo");
			return false;
		}
		
		if (ns.Single<GameInfo>.Instance.Friend.IsFullFriend())
		{
			err = StringUtil.GetString("Friend_Invite_MaxMember");
			return false;
		}
	
		return true;
	}
	
	public void InviteAccept(int itemIndex)
	{
		string err = null;
		
		cFriendInvite invite = ns.Single<GameInfo>.Instance.Friend.GetInviteAt(itemIndex);
		// Validity is checked before busy, so a bad invite shows its own error even while a
		// request is running.
		bool can = CanAccept(invite, out err);
		if (can) {
			if (_isBusy) {
				UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), StringUtil.GetString("Busy"));
				return;
			} else {
				StartCoroutine(RequestInviteResult(invite, true));
			}
		} else {
			if (!string.IsNullOrEmpty(err)) {
				UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), err);
				return;
			}
		}
	}
	
	public void InviteRefuse(int itemIndex)
	{
		cFriendInvite user = ns.Single<GameInfo>.Instance.Friend.GetInviteAt(itemIndex);
		if (user == null || user.IsEmpty())
			return;
	
		if (_isBusy)
			return;
		
		// Busy is checked before the confirmation. After confirming, RequestInviteResult checks
		// _isBusy again and exits if a request started meanwhile.
		UIManager.Instance.OpenMessageBox2(StringUtil.GetString("Ok"), StringUtil.GetString("Friend_Invite_RefuseAsk", user.Name), () => {
			StartCoroutine(RequestInviteResult(user, false));
		}, () => {
		
		});
	}
		
	public void ShowUserInfo(int itemIndex)
	{
		cFriendInvite user = ns.Single<GameInfo>.Instance.Friend.GetInviteAt(itemIndex);
		if (user == null || user.IsEmpty())
			return;
	
		if (_isBusy)
			return;
		
		StartCoroutine(RequestUserInfo(user));
	}
	
	#endregion
	
	
	#region，callback
	
	/// <summary>
	/// Looks up the invite for the clicked row; nothing else happens on a row click.
	/// </summary>
	public void OnClick_Item(int itemIndex)
	{
		cFriendInvite user = ns.Single<GameInfo>.Instance.Friend.GetInviteAt(itemIndex);
		if (user == null || user.IsEmpty())
			return;
	}
	
	#endregion
}
