/*
 * Lists the player's friends from GameInfo.Friend, one scroll row per friend, and handles removing
 * a friend, viewing a friend's details, sending a point to one friend and sending points to all.
 * Each action checks its input, often asks for confirmation, then starts a coroutine that sends a
 * server request and polls a flag each frame until the callback clears it. _isBusy is shared by
 * every request, so at most one runs at a time. The add and remove commands rebuild the row count;
 * the present command only redraws rows. The title shows the friend count, and the send-all button
 * is enabled only while some friend can receive a point.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using eNetData.Common;
using Single = System.Single;


public class FriendUI_FriendList : wUIElement
{
	#region class member variable
	
	public UIInfiniteScrollView _scrollView;
	public UILabel _friendCount;
	public UIButton _sendPointAllButton;
	
	/// <summary>
	/// Set at the start of every request coroutine and cleared at its end; OnShow resets it to
	/// false.
	/// </summary>
	bool _isBusy = false;
	
	#endregion
	
	
	#region function member function

	/// <summary>
	/// Resets the row count from FriendCount, for when friends are added or removed.
	/// </summary>
	void RebuildScrollViewItem()
	{
		// scroll view
		if (_scrollView != null) {
			int itemCount = ns.Single<GameInfo>.Instance.Friend.FriendCount;
			_scrollView.SetItemCount(itemCount, false);
		}
		
		RefreshUI();
	}
	
	/// <summary>
	/// Used when the count is unchanged: rows redraw in place, and the page refresh updates the
	/// send-all button.
	/// </summary>
	void RefreshScrollViewItem()
	{
		if (_scrollView != null)
			_scrollView.SendCustomEvent("refresh");
		
		RefreshUI();
	}
	
	/// <summary>
	/// Walks every friend index each time and counts those where CanSendPoint is true.
	/// </summary>
	int AvailableSendPointFriend()
	{
		int count = 0;
	
		int friendCount = ns.Single<GameInfo>.Instance.Friend.FriendCount;
		for (int i = 0; i < friendCount; ++i) {
			cFriend user = ns.Single<GameInfo>.Instance.Friend.GetFriendAt(i);
			if (user != null && user.CanSendPoint()) {
				count++;
			}
		}
	
		return count;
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
		
		StopCoroutine("RequestFriendRemove");
		StopCoroutine("RequestFriendInfo");
		StopCoroutine("RequestSendPoint");
		StopCoroutine("RequestSendPointAll");
	}
	
	public override void OnRefreshUI()
	{
		base.OnRefreshUI();
	
		// title
		if (_friendCount != null) {
			int friendCount = ns.Single<GameInfo>.Instance.Friend.FriendCount;
			// The maximum shown in the title is this literal, not a value read from GameInfo.
			int maxCount = 40;
			_friendCount.text = StringUtil.GetString("Friend_FriendList_FriendCount", StringUtil.NumberText<int>(friendCount), StringUtil.NumberText<int>(maxCount));
		}
		
		// 일괄선물 버튼
		if (_sendPointAllButton != null) {
			int availableFriendCount = AvailableSendPointFriend();
			// With zero eligible friends the button is disabled, so OnClick_SendAll cannot be
			// reached through it.
			_sendPointAllButton.isEnabled = (availableFriendCount > 0);
		}
	}

	public override void OnCommand(string cmd, string param)
	{
		base.OnCommand(cmd, param);
		
		// The base class always gets the command, but the list reacts only while visible.
		if (!IsVisible)
			return;
	
		switch (cmd) {
		case "on_add_friend":
			RebuildScrollViewItem();
			break;
		case "on_remove_friend":
			RebuildScrollViewItem();
			break;
		case "on_friend_present":
			RefreshScrollViewItem();
			break;
		}
	}
	
	#endregion
	
	
	#region network request
	
	public IEnumerator RequestFriendRemove(cFriend friend)
	{
		if (_isBusy || friend == null || friend.IsEmpty())
			yield break;
		
		_isBusy = true;
		
		// The name is copied before the request so the result message can still use it after the
		// friend is gone.
		string userName = friend.Name;
		
		bool success = false;
		bool wait = true;
		
		GameServer.Instance.Request.request_FriendRemove(friend.ID, ( data, state ) => {
			// A null data fails the as cast, so it counts as a failure like any other code.
			if (state == eResType.ERROR_SUCCESS) {
				RES_FRIEND_CLOSE res = data as RES_FRIEND_CLOSE;
				if (res != null && res.ResCode == 100) {
					success = true;
				}
			}
			
			wait = false;
		});
		
		while (wait)
			yield return null;
		
		if (success) {
			// A successful removal rebuilds the list here, without waiting for a command.
			RebuildScrollViewItem();
			UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), StringUtil.GetString("Friend_RemoveSuccess", userName), () => {});
		} else {
			UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), StringUtil.GetString("Friend_RemoveFail", userName), () => {});
		}
		
		_isBusy = false;
	}
	
	public IEnumerator RequestFriendInfo(cFriend friend)
	{
		if (_isBusy || friend == null || friend.IsEmpty())
			yield break;
		
		string myID = ns.Single<GameInfo>.Instance.User.GameID;
		
		if (string.IsNullOrEmpty(myID) ||
			string.IsNullOrEmpty(friend.ID))
			yield break;
		
		if (friend.ID == myID)
			yield break;
		
		_isBusy = true;
		
		bool wait = true;
		
		// Opens the user info UI only on ResCode 100; other results close quietly.
		GameServer.Instance.Request.request_TargetDetailInfo(friend.ID, 0, ( data, state ) => {
			if (state == eResType.ERROR_SUCCESS && data != null) {
				RES_TARGET_DETAIL_INFO res = data as RES_TARGET_DETAIL_INFO;
				if (res != null && res.ResCode == 100) {
					UIManager.Instance.OpenUserInfoUI(res);
				}
			}
			
			wait = false;
		});
		
		while (wait)
			yield return null;
		
		_isBusy = false;
	}
	
	public IEnumerator RequestSendPoint(cFriend friend)
	{
		// Also refuses friends where CanSendPoint is false, even if SendPoint already confirmed
		// with the user.
		if (_isBusy || friend == null || friend.IsEmpty() || !friend.CanSendPoint())
			yield break;
	
		_isBusy = true;
		
		bool wait = true;
		
		string userName = friend.Name;
		
		GameServer.Instance.Request.request_FriendPresent(friend.ID, ( data, state ) => {
			if (state == eResType.ERROR_SUCCESS && data != null) {
				RES_FRIEND_PRESENT res = data as RES_FRIEND_PRESENT;
				if (res != null) {
					// Code 100 and code 7 each show a message; any other result shows nothing and
					// leaves the list as it is.
					if (res.ResCode == 100) {
						UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), StringUtil.GetString("Friend_SendPointSuccess", userName), () => {});
					} else if (res.ResCode == 7) {
						UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), StringUtil.GetString("Friend_IsNotFriend", userName), () => {});
					}
				}
			}
			
			wait = false;
		});
		
		while (wait)
			yield return null;
		
		_isBusy = false;
	}
	
	// 일괄 선물하기
	public IEnumerator RequestSendPointAll()
	{
		if (_isBusy)
			yield break;
	
		int friendCount = ns.Single<GameInfo>.Instance.Friend.FriendCount;
		if (friendCount <= 0)
			yield break;
	
		_isBusy = true;
		
		// Snapshot of eligible friends taken before any request, so list changes during the waits
		// cannot shift the indices.
		List<cFriend> friends = new List<cFriend>();
		for (int i = 0; i < friendCount; ++i) {
			cFriend f = ns.Single<GameInfo>.Instance.Friend.GetFriendAt(i);
			if (f == null || f.IsEmpty() || !f.CanSendPoint())
				continue;
			friends.Add(f);
		}
		
		int successCount = 0;
		
		// Sends one request at a time and waits for each. i advances only on success, so the first
		// failure stops the run. For example, with 5 eligible friends and a failure on the third,
		// successCount is 2 and the Part message is shown.
		for (int i = 0; i < friends.Count;) {
			cFriend f = friends[i];
			
			bool wait = true;
			bool success = false;
			
			GameServer.Instance.Request.request_FriendPresent(f.ID, ( data, state ) => {
				if (state == eResType.ERROR_SUCCESS && data != null) {
					RES_FRIEND_PRESENT res = data as RES_FRIEND_PRESENT;
					if (res != null && res.ResCode == 100) {
						successCount++;
						success = true;
					}
				}
				
				wait = false;
			});
			
			while (wait)
				yield return null;
			
			if (!success)
				break;
			
			++i;
		}
		
		// popup
		string msg = null;
		// An empty snapshot means friends exist but none can get a point, so it shows the NoFriend
		// message instead.
		if (friends.Count > 0) {
			if (successCount >= friends.Count) {
				msg = StringUtil.GetString("Friend_SendPointSuccess_All");
			} else {
				msg = StringUtil.GetString("Friend_SendPointSuccess_Part");
			}
			
			// Rows are redrawn only if at least one point was sent.
			if (successCount > 0) {
				RefreshScrollViewItem();
			}
		} else {
			msg = StringUtil.GetString("Friend_SendPointFail_NoFriend");
		}
		
		if (!string.IsNullOrEmpty(msg)) {
			UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), msg);
		}
		
		_isBusy = false;
	}
	
	#endregion
	
	
	#region class member function
	
	/// <summary>
	/// The daily cap itself comes from IsFullDailyFriendRemove; the literal 10 is used only in the
	/// message.
	/// </summary>
	public bool CanRemoveFriend(cFriend friend, out string err)
	{
		err = null;
		
		if (friend == null || friend.IsEmpty())
		{
			err = StringUtil.GetString("Friend_RemoveFail_NoUserInfo");
			return false;
		}
		
		if (ns.Single<GameInfo>.Instance.Friend.IsFullDailyFriendRemove())
		{
			err = StringUtil.GetString("Friend_RemoveFail_MaxRemoveCount", StringUtil.NumberText<int>(10));
			return false;
		}
	
		return true;
	}
	
	public void RemoveFriend(int itemIndex)
	{
		string err = null;
		
		cFriend friend = ns.Single<GameInfo>.Instance.Friend.GetFriendAt(itemIndex);
		bool canRemove = CanRemoveFriend(friend, out err);
		// Validity is checked before busy. The coroutine checks _isBusy again after the
		// confirmation, in case a request started while the dialog was open.
		if (canRemove) {
			if (_isBusy) {
				UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), StringUtil.GetString("Busy"));
				return;
			} else {
				UIManager.Instance.OpenMessageBox2(StringUtil.GetString("Ok"), StringUtil.GetString("Friend_RemoveAsk", friend.Name), () => {
					StartCoroutine(RequestFriendRemove(friend));
				}, () => {});
			}
		} else {
			if (!string.IsNullOrEmpty(err)) {
				UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), err);
				return;
			}
		}
	}
		
	public void ShowFriendInfo(int itemIndex)
	{
		cFriend user = ns.Single<GameInfo>.Instance.Friend.GetFriendAt(itemIndex);
		if (user == null || user.IsEmpty())
			return;
	
		if (_isBusy)
			return;
		
		StartCoroutine(RequestFriendInfo(user));
	}
	
	public void SendPoint(int itemIndex)
	{
		cFriend friend = ns.Single<GameInfo>.Instance.Friend.GetFriendAt(itemIndex);
		if (friend == null || friend.IsEmpty())
			return;
		
		if (_isBusy)
			return;
		
		// Busy is checked only before the dialog; RequestSendPoint repeats the busy and
		// eligibility checks when it runs.
		UIManager.Instance.OpenMessageBox2(StringUtil.GetString("Ok"), StringUtil.GetString("Friend_SendPointAsk", friend.Name), () => {
			StartCoroutine(RequestSendPoint(friend));
		}, () => {});
	}
	
	#endregion
	

	#region，callback

	public void OnClick_Item(int itemIndex)
	{
		cFriend user = ns.Single<GameInfo>.Instance.Friend.GetFriendAt(itemIndex);
		if (user == null || user.IsEmpty())
			return;
	}
	
	/// <summary>
	/// Only FriendCount and busy are checked here; RequestSendPointAll filters eligible friends and
	/// reports when none qualify.
	/// </summary>
	public void OnClick_SendAll()
	{
		int friendCount = ns.Single<GameInfo>.Instance.Friend.FriendCount;
		if (friendCount <= 0)
			return;
		
		if (_isBusy)
			return;
		
		StartCoroutine(RequestSendPointAll());
	}
	
	#endregion
}
