/*
 * Shows the player's friend list for arena matching and sends arena invites by game name. OnShow
 * and the "on_" command size the infinite scroll view to the friend count from GameInfo, and row
 * items call back into Invite and OnClick_Item. Invite checks the name, parses the PIN from
 * _labelPin into the pin field and, after a confirm box, starts RequestInvite. RequestInvite sends
 * the arena mode, own user name, target name, PIN and current lobby to the server. _isBusy keeps
 * one invite request in flight at a time.
 */
using UnityEngine;
using System.Collections;

public class ArenaMatchingUI_FriendList : wUIElement
{
	public UIInfiniteScrollView _scrollView = null;
	public UILabel _friendCount = null;

	public UILabel _labelPin = null;
	eArenaMode _arenaMode = eArenaMode.NONE;
	/// <summary>
	/// Set by Invite from the PIN label just before RequestInvite starts, and read by RequestInvite
	/// when it builds the request.
	/// </summary>
	int pin = 0;

	#region Invite

	public UIInput _inputInviteSearchGameName = null;

	#endregion

	public UILabel _matchingMessage = null;

	public float _lastSendSuccessTime = 0.0f;
	/// <summary>
	/// True while RequestInvite waits for a server reply; OnShow clears it, so a reply that never
	/// arrives blocks invites only until the panel is shown again.
	/// </summary>
	bool _isBusy = false;


	/// <summary>
	/// Resizes the scroll view so its row count matches FriendCount, then updates the count label
	/// through RefreshUI.
	/// </summary>
	void RebuildScrollViewItem()					// Item 갯수가 완전히 변경되었을때
	{
		if (_scrollView != null)
		{
			int itemCount = GameInfo.Instance.Friend.FriendCount;

			_scrollView.SetItemCount(itemCount);
		}

		RefreshUI();
	}
	/// <summary>
	/// Keeps the row count and asks each row to redraw through the "refresh" custom event that the
	/// row items handle.
	/// </summary>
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

		if (_friendCount != null)
		{
			int friendCount = GameInfo.Instance.Friend.FriendCount;
			// The label always shows a cap of 40, e.g. 12 friends render as 12 over 40 through the
			// localized format.
			int maxFriendCount = 40;

			_friendCount.text = StringUtil.GetString("Friend_FriendList_FriendCount", StringUtil.NumberText(friendCount), StringUtil.NumberText(maxFriendCount));
		}
	}

	public override void OnCommand(string cmd, string param = null)
	{
		base.OnCommand(cmd, param);

		// Commands are ignored while hidden; the list is rebuilt on the next OnShow instead.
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

	public void OnClick_InviteSearchGameName()
	{
		if (_inputInviteSearchGameName == null)
		{
			NSDebug.DebugLog("_inputInviteSearchGameName == null");
			return;
		}

		Invite(_inputInviteSearchGameName.value);
	}

	public void Invite(string gameName_)
	{
		// An empty name shows an error box and sends nothing.
		if (string.IsNullOrEmpty(gameName_))
		{
			UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Error"), "군주명 입력후 다시 시도해주세요.", delegate()
			{

			}
			);
			return;
		}

		// While a request is pending, or when _labelPin is not set, the call does nothing and
		// shows no message.
		if (_isBusy == false) 
		{
			if (_labelPin != null) 
			{
				string pinmsg =_labelPin.text;
				pin = 0;

				// pin is reset to 0 first; label text that is not a whole number shows a try-again
				// error instead of the confirm box.
				bool result = int.TryParse(pinmsg, out pin);
				if (result == true) 
				{
					UIManager.Instance.OpenMessageBox2(StringUtil.GetString("Ok"), gameName_+"에게 초대메시지를 보내시겠습니까?", delegate()
				            {
						// The coroutine runs on this component, so Unity stops it if the object is
						// deactivated before the reply arrives.
						StartCoroutine(RequestInvite(gameName_));
					}
					, delegate()
				
						{
					}
					);
				}
				else 
				{
					UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Error"), "잠시후 다시 시도해주세요.", delegate()
				   		{
						
					}
					);
				}
			}			
		}
	}

	public IEnumerator RequestInvite(string gameName_)
	{
		// A second coroutine started before the first finishes exits here.
		if (_isBusy)
			yield break;

		_isBusy = true;

		bool wait = true;

		string userName = string.Empty; //자신의 게임Name (초대한사람)
		if (!string.IsNullOrEmpty(GameInfo.Instance.User.UserName))
		{
			userName = GameInfo.Instance.User.UserName;
		}

		int channel = 0;

		// The sender's current lobby number is sent as the channel value of the invite.
		channel = GameServer.Instance.TcpNetWork.CurrentLobby();

		GameServer.Instance.Request.request_ArenaInvite((int)_arenaMode, userName, gameName_, pin, channel,
		                                                (object data, eNetData.Common.eResType state) =>
		{
			// Only a successful reply carrying a RES_ARENA_INVITE body shows a line message:
			// ResCode 100 reports success, 1 a refusal for inviting oneself, 0 a user that was not
			// found; any other code is only logged.
			if(state == eNetData.Common.eResType.ERROR_SUCCESS && data != null) 
			{
				eNetData.Common.RES_ARENA_INVITE res = data as eNetData.Common.RES_ARENA_INVITE;
				
				if(res != null)
				{
					switch(res.ResCode)
					{
					case 100:
						UIManager.Instance.LineMessage("초대메시지 전송 성공");
						break;
						
					case 1:
						UIManager.Instance.LineMessage("초대메시지 전송 실패 : 자신에게는 초대메시지를 보낼 수 없습니다.");
						break;
						
					case 0:
						UIManager.Instance.LineMessage("초대메시지 전송 실패 : 해당 유저를 찾을 수 없습니다.");
						break;
					default:
						NSDebug.DebugLog("? res.ResCode");
						break;
					}		
				}		
			}
			// Cleared on every reply, success or not, so the wait loop below ends once the
			// callback runs.
			wait = false;
		});

		// Polls once per frame until the callback clears wait, then releases _isBusy.
		while (wait)
		{
			yield return null;
		}

		_isBusy = false;
	}

	public void OnClick_Item(int itemIndex)
	{
		cFriend friend = GameInfo.Instance.Friend.GetFriendAt(itemIndex);
		if (friend == null || friend.IsEmpty() == true)
			return;
	}
}
