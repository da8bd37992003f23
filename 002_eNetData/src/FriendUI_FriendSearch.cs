/*
 * Drives the friend search panel, which lists either recommended users or name-search results from
 * GameInfo.Friend in one infinite scroll view, and sends search, recommend-list, invite and
 * user-info requests to the game server. _showType decides which list GetData and GetDataCount
 * read, and the rows fetch their entries through GetData. Each request runs as a coroutine that
 * sets _isBusy, polls a local flag until the server callback clears it, and then clears _isBusy,
 * so the entry points refuse new requests while one is pending. A successful search or
 * recommend-list fetch switches _showType and rebuilds the rows.
 */
using UnityEngine;
using System.Collections;

public class FriendUI_FriendSearch : wUIElement
{
	enum eSearchShowType
	{
		Recommend,
		Search,
	}




	public UIInfiniteScrollView			_scrollView;

	public UIInput						_searchUserName;
	public UIButton						_searchUserButton;
	public UIButton						_refreshRecommendListButton;






	/// <summary>
	/// Selects which GameInfo.Friend list backs the rows. OnShow resets it to Recommend, and
	/// RefreshShowType changes it.
	/// </summary>
	private eSearchShowType				_showType;
	/// <summary>
	/// True while a request coroutine waits for its server callback. The Can and Request methods
	/// and the click entry points check it so that a second request is refused.
	/// </summary>
	private bool						_isBusy;







	/// <summary>
	/// Resizes the scroll view to the current list's count. It is used whenever the list, or its
	/// length, may have changed.
	/// </summary>
	void RebuildScrollViewItem()
	{
		if(this._scrollView != null)
		{
			int dataCount = this.GetDataCount();
			this._scrollView.SetItemCount(dataCount, false);
		}
		
		this.RefreshUI();
	}

	/// <summary>
	/// Keeps the row count as it is and asks each row to redraw through the "refresh" custom event
	/// that FriendUI_FriendSearch_Item handles.
	/// </summary>
	void RefreshScrollViewItem()
	{
		if(this._scrollView != null)
		{
			this._scrollView.SendCustomEvent("refresh");
		}
		
		this.RefreshUI();
	}



	void RefreshShowType(eSearchShowType showType, bool forceRefresh = true)
	{
		eSearchShowType befShowType = this._showType;
		this._showType = showType;

		// forceRefresh defaults to true, so every shown caller rebuilds even when the type is
		// unchanged. For example, RefreshShowType(_showType) after a successful invite still
		// resizes the list.
		if(forceRefresh || (befShowType != showType))
		{
			this.RebuildScrollViewItem();
		}
	}







	/// <summary>
	/// Any value other than Recommend reads the search results.
	/// </summary>
	public cFriendInvite GetData(int itemIndex)
	{
		cFriendInvite data = null;

		if(this._showType == eSearchShowType.Recommend)
		{
			data = ns.Single<GameInfo>.Instance.Friend.GetRecommendAt(itemIndex);
		}
		else
		{
			data = ns.Single<GameInfo>.Instance.Friend.GetSearchAt(itemIndex);
		}

		return data;
	}

	public int GetDataCount()
	{
		int dataCount = 0;
		
		if(this._showType == eSearchShowType.Recommend)
		{
			dataCount = ns.Single<GameInfo>.Instance.Friend.RecommendCount;
		}
		else
		{
			dataCount = ns.Single<GameInfo>.Instance.Friend.SearchCount;
		}
		
		return dataCount;
	}





	/// <summary>
	/// Each showing starts on the recommend list with _isBusy cleared.
	/// </summary>
	public override void OnShow ()
	{
		base.OnShow ();

		this._showType = eSearchShowType.Recommend;
		this._isBusy = false;

		this.RebuildScrollViewItem();
	}

	public override void OnHide ()
	{
		base.OnHide ();

		this.StopCoroutine("RequestSearchUser");
		this.StopCoroutine("RequestRecommendList");
		this.StopCoroutine("RequestInviteUser");
		this.StopCoroutine("RequestUserInfo");
	}
	
	public override void OnRefreshUI ()
	{
		base.OnRefreshUI();
	}
	
	public override void OnCommand (string cmd, string param)
	{
		base.OnCommand (cmd, param);
		if(this.IsVisible == false)
		{
			return;
		}
	}



	/// <summary>
	/// The order matters. An empty name is checked first, then the player's own name, then the busy
	/// state, and the first failing rule decides the message.
	/// </summary>
	bool CanSearchUser(string name, out string err)
	{
		err = null;
		
		if(string.IsNullOrEmpty(name))
		{
			err = StringUtil.GetString("Friend_Search_InputUserName");
			return false;
		}
		if(name == ns.Single<GameInfo>.Instance.User.UserName)
		{
			err = StringUtil.GetString("Friend_Search_CannotSearchMe");
			return false;
		}
		if(this._isBusy)
		{
			err = StringUtil.GetString("Busy");
			return false;
		}
		
		return true;
	}

	/// <summary>
	/// Unlike CanSearchUser, this does not check _isBusy, because InviteUser and RequestInviteUser
	/// check it themselves. A name already in the friend list is refused locally, without
	/// contacting the server.
	/// </summary>
	bool CanInviteUser(string name, out string err)
	{
		err = null;
		
		if(string.IsNullOrEmpty(name))
		{
			err = StringUtil.GetString("Friend_Invite_NoUserName");
			return false;
		}
		if(name == ns.Single<GameInfo>.Instance.User.UserName)
		{
			err = StringUtil.GetString("Friend_Invite_CannotInviteMe");
			return false;
		}
		cFriend friend = ns.Single<GameInfo>.Instance.Friend.FindFriend_byName(name);
		if(friend != null)
		{
			err = StringUtil.GetString("Friend_Invite_AlreadyMyFriend");
			return false;
		}
		
		return true;
	}

	public IEnumerator RequestSearchUser(string name)
	{
		string err = null;
		// Repeats the checks inside the coroutine, so starting it directly still respects the busy
		// state and the name rules.
		if(this._isBusy || (this.CanSearchUser(name, out err) == false))
		{
			yield break;
		}
		this._isBusy = true;
		
		bool wait = true;
		bool success = false;
		string msg = null;
		
		// The callback only records the outcome in captured locals and clears wait. All UI work
		// happens after the wait loop.
		GameServer.Instance.Request.request_FriendSearch_byName(name,
		                                                        (object data, eNetData.Common.eResType state) =>
		                                                        {
																	if(state == eNetData.Common.eResType.ERROR_SUCCESS &&
																	   data != null)
																	{
																		eNetData.Common.RES_FRIEND_SEARCH recv = data as eNetData.Common.RES_FRIEND_SEARCH;
																		if(recv != null)
																		{
																			if(recv.ResCode == 100) // 성공.
																			{
																				success = true;
																			}
																			else if(recv.ResCode == 0) // 유저 없음.
																			{
																				msg = StringUtil.GetString("Friend_NoUser");
																			}
																		}
																	}
				
																	wait = false;
				})
		                                                        ;
		
		// Yields once per frame until the server callback clears wait.
		while(wait)
		{
			yield return false;
		}
		
		if(success)
		{
			// Switches to the search results and rebuilds the rows from SearchCount.
			this.RefreshShowType(eSearchShowType.Search);
		}
		else
		{
			// A failed call, or a result code with no message of its own, falls back to
			// Friend_Search_Fail.
			if(string.IsNullOrEmpty(msg))
			{
				msg = StringUtil.GetString("Friend_Search_Fail");
			}
			UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), msg);
		}
		
		this._isBusy = false;
	}

	public IEnumerator RequestRecommendList()
	{
		if(this._isBusy)
		{
			yield break;
		}
		this._isBusy = true;
		
		bool wait = true;
		
		GameServer.Instance.Request.request_RecommendedFriendList(
																  (object data, eNetData.Common.eResType state) =>
																  {
																	// Unlike the other requests, the list switch happens
																	// inside the callback itself. On failure the panel
																	// stays as it was and no message is shown.
																	if(state == eNetData.Common.eResType.ERROR_SUCCESS)
																	{
																		this.RefreshShowType(eSearchShowType.Recommend);
																	}
				
																	wait = false;
				})
		        ;
		
		while(wait)
		{
			yield return null;
		}
		
		this._isBusy = false;
	}

	public IEnumerator RequestInviteUser(cFriendInvite user)
	{
		if(this._isBusy || 
		   user == null ||
		   user.IsEmpty())
		{
			yield break;
		}
		this._isBusy = true;
		
		bool wait = true;
		bool success = false;
		string msg = null;
		
		// The invite is sent by the user's name, not by ID.
		GameServer.Instance.Request.request_FriendInvite_byName(user.Name,
		                                                        (object data, eNetData.Common.eResType state) =>
		                                                        {
																	if(state == eNetData.Common.eResType.ERROR_SUCCESS &&
																	   data != null)
																	{
																		eNetData.Common.RES_FRIEND_INVITE recv = data as eNetData.Common.RES_FRIEND_INVITE;
																		if(recv != null)
																		{
																			switch(recv.ResCode)
																			{
																			case 100: // 성공.
																				success = true;
																				break;
																				
																			case 0: // 유저 없음.
																				msg = StringUtil.GetString("Friend_NoUser");
																				break;
																				
																			case 1: // 친구가 꽉 찼음.
																				msg = StringUtil.GetString("Friend_Invite_Fail_NoMore");
																				break;
																				
																			case 2: // 상대 친구가 꽉 찼음.
																				msg = StringUtil.GetString("Friend_Invite_Fail_OtherUserFull");
																				break;
																				
																			case 3: // 이미 초대 보냄.
																				msg = StringUtil.GetString("Friend_Invite_Fail_AlreadyInvite");
																				break;
																			}
																		}
																	}
				
																	wait = false;
				})
		                                                        ;
		
		while(wait)
		{
			yield return null;
		}
		
		if(success)
		{
			// Rebuilds whichever list is currently showing.
			this.RefreshShowType(this._showType);
		}
		else
		{
			// A failed call, or a result code not handled by the switch, shows Friend_Invite_Fail.
			if(string.IsNullOrEmpty(msg))
			{
				msg = StringUtil.GetString("Friend_Invite_Fail");
			}
			UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), msg);
		}
		
		this._isBusy = false;
	}





	public IEnumerator RequestUserInfo(cFriendInvite user)
	{
		if(this._isBusy || 
		   user == null ||
		   user.IsEmpty())
		{
			yield break;
		}

		// The request is skipped silently when either ID is missing or the target is this player.
		string myID = ns.Single<GameInfo>.Instance.User.GameID;
		if(string.IsNullOrEmpty(myID) ||
		   string.IsNullOrEmpty(user.ID))
		{
			yield break;
		}
		if(user.ID == myID)
		{
			yield break;
		}

		this._isBusy = true;
		
		bool wait = true;

		GameServer.Instance.Request.request_TargetDetailInfo(user.ID, 
		                                                     0, 
		                                                     (object data, eNetData.Common.eResType state) =>
		                                                     {
																if(state == eNetData.Common.eResType.ERROR_SUCCESS &&
																   data != null)
																{
																	eNetData.Common.RES_TARGET_DETAIL_INFO recv = data as eNetData.Common.RES_TARGET_DETAIL_INFO;
																	if(recv != null && 
																	   recv.ResCode == 100) // 성공.
																	{
																		// Only the success code opens the info UI. Any
																		// failure ends without a message.
																		UIManager.Instance.OpenUserInfoUI(recv);
																	}
																}
				
																wait = false;
				})
		                                                     ;
		
		while(wait)
		{
			yield return null;
		}
		
		this._isBusy = false;
	}






	/// <summary>
	/// Null entries, empty entries and a busy state are ignored silently. Failures from
	/// CanInviteUser are shown in a message box.
	/// </summary>
	public void InviteUser(int itemIndex)
	{
		cFriendInvite user = this.GetData(itemIndex);
		if(user != null &&
		   user.IsEmpty() == false &&
		   this._isBusy == false)
		{
			string err = null;
			if(this.CanInviteUser(user.Name, out err))
			{
				StartCoroutine(this.RequestInviteUser(user));
			}
			else if(string.IsNullOrEmpty(err) == false)
			{
				UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), err);
			}
		}
	}

	public void ShowUserInfo(int itemIndex)
	{
		cFriendInvite user = this.GetData(itemIndex);
		if(user != null &&
		   user.IsEmpty() == false &&
		   this._isBusy == false)
		{
			StartCoroutine(this.RequestUserInfo(user));
		}
	}





	public void OnClick_Item(int itemIndex)
	{
		cFriendInvite user = this.GetData(itemIndex);
		if(user != null &&
		   user.IsEmpty() == false)
		{
		}
	}

	/// <summary>
	/// A pending request shows up here as the "Busy" message, through CanSearchUser.
	/// </summary>
	public void OnClick_SearchUser()
	{
		if(this._searchUserName == null)
		{
			return;
		}

		string err = null;
		if(this.CanSearchUser(this._searchUserName.value, out err))
		{
			StartCoroutine(this.RequestSearchUser(this._searchUserName.value));
		}
		else if(string.IsNullOrEmpty(err) == false)
		{
			UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), err);
		}
	}

	public void OnClick_RefreshRecommendList()
	{
		if(this._isBusy)
		{
			UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), StringUtil.GetString("Busy"));
		}
		else
		{
			// When GameInfo does not allow a refresh yet, the panel switches to the cached
			// recommend list without contacting the server.
			if(ns.Single<GameInfo>.Instance.Friend.CanRefreshRecommendList())
			{
				StartCoroutine(this.RequestRecommendList());
			}
			else
			{
				this.RefreshShowType(eSearchShowType.Recommend);
			}
		}
	}
}
