/*
 * Drives a chat dialog with a normal tab and a guild tab. Typed text is throttled and sent over
 * the TCP connection as a normal or guild chat message. Whenever the tab is set, the stored
 * message lists from the shared GameInfo chat state are replayed into the text list. Other code
 * pushes incoming lines through the Add methods, and those methods drop lines that do not belong
 * to the current tab. A channel popup accepts a number from 1 to 100 and asks the server to change
 * lobby, with a 10-second cooldown. On open, the dialog rechecks the guild tab, refreshes the
 * channel title and notice label, and may request the game notice list.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using eNetData;
using eNetData.Common;

public class ChatUI : wUIDialog
{
	public UIButton					_tabNormalChat;
	public UIButton					_tabGuildChat;
	public UILabel					_normalChatTitle;
	public UILabel					_noticeMessage; // 공지 메시지
	public UILabel					_contentsMessage;
	public UITextList				_chatText;
	public UIInput					_chatInput;
	public UIInput					_channelInput;
	public GameObject				_popChangeOfChannel;
	public UILabel					_lbGameNotice;
	
	public GameObject				_closeBt;
	
	/// <summary>
	/// Realtime seconds of the last accepted chat send. Zero means nothing has been sent yet, and
	/// in that case the 2-second throttle is skipped.
	/// </summary>
	private float					_lastChatTime;
	/// <summary>
	/// Realtime seconds of the last channel-change request. OnOpen resets it to the opening time,
	/// so a change requested right after opening still waits the full 10 seconds.
	/// </summary>
	private float					_lastChannelTime;
	
	/// <summary>
	/// Tab currently shown. It decides which stored list is replayed, which Add calls are accepted,
	/// which chat type is sent and where errors are routed. Its value is kept between opens of the
	/// dialog.
	/// </summary>
	private eChatTabType			_currentTab;

	public void SetVisible_CloseBt(bool value)
	{
		if (_closeBt == null) { NSDebug.DebugLog("_closeBt == null"); return; }
		_closeBt.SetActive(value);
	}

	# region Unity Life Cycle

	public ChatUI() : base( eUI.Chat ) { }
	
	/// <summary>
	/// Only a GUILD tab that is already selected is rechecked here. If the player no longer has
	/// guild info, the dialog falls back to NORMAL; otherwise SetTab reloads the guild messages. A
	/// NORMAL tab is not reloaded on open.
	/// </summary>
	public override void OnOpen ( params object[] parameters )
	{
        base.OnOpen();

		// set layer
		SetLayer();

		_lastChannelTime = Time.realtimeSinceStartup;

		if(_currentTab == eChatTabType.GUILD)
		{
            if (ns.Single<GameInfo>.Instance.MyGuild.GuildInfo == null)
				SetTab( eChatTabType.NORMAL );
			else
				SetTab( eChatTabType.GUILD );
		}

		RefreshUI();

		// get game notice list
        if (ns.Single<GameInfo>.Instance.Chat.IsValidGameNoticeTime())
			StartCoroutine( Req_GameNotice() ); 
	}

	/// <summary>
	/// In the battle scene the whole dialog hierarchy is moved to the GUI_BattleShow layer. In
	/// every other scene the layers stay as authored.
	/// </summary>
	public void SetLayer()
	{
        eScene currentScene = ns.Single<SceneManager>.Instance.CurrSceneType;
		
		switch( currentScene )
		{
		case eScene.Battle:
			ChangeLayersRecursively( transform, "GUI_BattleShow" ); 
			break;
		}
	}
	/// <summary>
	/// Sets the layer on t and, by recursion, on every descendant. Each child is assigned in the
	/// loop and again when its own call starts, which gives the same result.
	/// </summary>
	private void ChangeLayersRecursively( Transform t, string name )
	{
		t.gameObject.layer = LayerMask.NameToLayer( name );	
		foreach(Transform child in t)
		{
			child.gameObject.layer = LayerMask.NameToLayer( name );	
			ChangeLayersRecursively( child, name );
		}
	}
	
	// 공지 메시지
	private void SetGameNoticeLabel() 
	{
		// The label is cleared first, so a null or empty notice list leaves it blank rather than
		// showing an older title.
		if (_lbGameNotice == null) { NSDebug.DebugLog("UILabel _lbGameNotice == null"); return; }

		_lbGameNotice.text = string.Empty;

        List<GameNotice> gameNoticeList = ns.Single<GameInfo>.Instance.Chat.GameNoticeList;
		if (gameNoticeList == null) { NSDebug.DebugLog("List<GameNotice> gameNoticeList == null"); return; }
		if (gameNoticeList.Count < 1) { NSDebug.DebugLog("List<GameNotice> gameNoticeList < 1"); return; }
		
		// buffer refers to the same list object, so the sort below reorders the shared notice list
		// in GameInfo itself.
		List<GameNotice> buffer = gameNoticeList;
		// List.Sort with this comparer uses the typed Compare, which compares y to x and so orders
		// NoticeID from high to low. Example: notices with IDs 3, 7 and 5 become 7, 5, 3, and the
		// title of notice 7 is shown.
		buffer.Sort( new SortDisc_NoticeID() );

		if (!String.IsNullOrEmpty(buffer[0].Title))
			_lbGameNotice.text = buffer[0].Title;
	}

	/// <summary>
	/// Sends one notice request and yields each frame until the callback clears busy_. busy_ is
	/// cleared on both success and error, so the coroutine ends either way. On success the response
	/// is only null-checked; the label is rebuilt from GameInfo's notice list.
	/// </summary>
	public IEnumerator Req_GameNotice()
	{
		bool busy_ = true;

		GameServer.Instance.Request.request_GameNotice( 1,
                                                        null,
                                                        ( data, state ) =>
		{
			if (state == eResType.ERROR_SUCCESS)
			{
				eNetData.Common.RES_GAME_NOTICE res = data as eNetData.Common.RES_GAME_NOTICE;
				if (res != null)
					SetGameNoticeLabel();
			}
			else 
				UIManager.Instance.ErrorMessage(StringUtil.GetString( "Chat_GetNoticeFail" ));

			busy_ = false;
		});

		while(busy_)
			yield return null;
	}

	#endregion


    public override void OnClose()
    {
        base.OnClose();
    }

	/// <summary>
	/// Rebuilds the channel title and the notice label. Chat messages are not reloaded here; SetTab
	/// does that.
	/// </summary>
	public override void OnRefreshUI()
	{
		base.OnRefreshUI();
		
	    UpdateChannel();
		SetGameNoticeLabel();
	}

	#region Normal / Guild Tab

	/// <summary>
	/// Shows the chosen tab in white and the other in gray, forcing an immediate color update. It
	/// then replays that tab's stored messages and redraws the notice label. Guild membership is
	/// not checked here; the callers check it.
	/// </summary>
	public void SetTab( eChatTabType tabType )
	{
		_currentTab = tabType;
		if (_tabNormalChat != null)
			_tabNormalChat.defaultColor = ( tabType == eChatTabType.NORMAL ) ? Color.white : Color.gray;
		if (_tabGuildChat != null)
			_tabGuildChat.defaultColor = ( tabType == eChatTabType.GUILD ) ? Color.white : Color.gray;

		if (_tabNormalChat != null)
			_tabNormalChat.UpdateColor( true );
		if (_tabGuildChat != null)
			_tabGuildChat.UpdateColor( true );
		
		SetupChatMessage();

		SetGameNoticeLabel();
	}

	public class SortDisc_NoticeID : IComparer, IComparer<GameNotice>
	{
		public int Compare( GameNotice x, GameNotice y )
		{
			return y.NoticeID.CompareTo(x.NoticeID);
		}
		public int Compare(object x, object y)
		{
			return Compare((GameNotice)y, (GameNotice)x);
		}
	}
	#endregion

	#region Channel

	/// <summary>
	/// The title shows the lobby number reported by the TCP layer, formatted through the localized
	/// Chat_Channel string.
	/// </summary>
	public void UpdateChannel()
	{
		int channelNumber = GameServer.Instance.TcpNetWork.CurrentLobby();
		if (_normalChatTitle != null)
			_normalChatTitle.text = StringUtil.GetString( "Chat_Channel", StringUtil.NumberText( channelNumber ) );
	}

	#endregion

	#region Chat Message

	/// <summary>
	/// Writes client build and server settings into the chat list as system lines. AddSystemMessage
	/// ignores every tab except NORMAL, so nothing appears while the guild tab is open.
	/// </summary>
	private void ShowClientInfo()
	{
	    if (ns.Single<ClientData>.Instance.IsTestVersion())
			AddSystemMessage("TEST VERSION");
		else
			AddSystemMessage("LIVE VERSION");

		AddSystemMessage( string.Format("Version: {0}", ns.Single<ClientData>.Instance.GetClientVersion().ToString()) );
		eGameServerType serverType = ns.Single<ClientData>.Instance.GameServerType;
		AddSystemMessage(string.Format("Server: {0}({1})", serverType.ToString(), (int)serverType));
		eObsanorPlatform platformType = ns.Single<ClientData>.Instance.ObsanorPlatform;
		AddSystemMessage(string.Format("Obsanor Platform: {0}({1})", platformType.ToString(), (int)platformType));
		AddSystemMessage(string.Format("Apple Review: {0}", ns.Single<ClientData>.Instance.AppleReview));
		AddSystemMessage(string.Format("Use Coupon: {0}", ns.Single<ClientData>.Instance.UseCoupon));
		AddSystemMessage(string.Format("Invite Friend Reward: {0}", ns.Single<ClientData>.Instance.InviteFriendReward));

		string bundleURL = ns.Single<ClientData>.Instance.BundleURL;
		// A null or empty URL prints as a dash.
		AddSystemMessage(string.Format("Bundle URL: {0}", !string.IsNullOrEmpty(bundleURL) ? bundleURL : "-"));

		string marketURL = ns.Single<ClientData>.Instance.MarketURL;
		AddSystemMessage(string.Format("Market URL: {0}", !string.IsNullOrEmpty(marketURL) ? marketURL : "-"));
	}

	/// <summary>
	/// Clears the text list and re-adds every stored message of the current tab in stored order. It
	/// also restores the last contents message and blanks the notice message label.
	/// </summary>
	public void SetupChatMessage()
	{
		if (_chatText != null)
			_chatText.Clear();

		List<ChatMessage> chatMessage = null;
		// Any tab value other than GUILD reads the normal message list.
		if (_currentTab == eChatTabType.GUILD)
		{
			// guild
            chatMessage = ns.Single<GameInfo>.Instance.Chat.GuildChatMessage;
		}
		else
		{
			// normal
            chatMessage = ns.Single<GameInfo>.Instance.Chat.NormalChatMessage;
		}

		if(chatMessage != null)
		{
			for(int i=0; i<chatMessage.Count; ++i)
			{
				if (_chatText != null)
					_chatText.Add( chatMessage[i].msg );
			}
		}

		// contents
		if (_contentsMessage != null)
            _contentsMessage.text = ns.Single<GameInfo>.Instance.Chat.LastContentsMessage;
		if (_noticeMessage != null)
			_noticeMessage.text = string.Empty;
	}

	/// <summary>
	/// A null or empty message clears the contents label instead of leaving the previous text.
	/// </summary>
	public void AddContentsMessage( string msg )
	{
		if (!string.IsNullOrEmpty(msg))
		{
			if (_contentsMessage != null)
				_contentsMessage.text = msg;
		}
		else
		{
			if (_contentsMessage != null)
				_contentsMessage.text = string.Empty;
		}
	}

	/// <summary>
	/// System lines are accepted only while the normal tab is showing. They go into the visible
	/// text list only, not into the stored lists that SetupChatMessage replays.
	/// </summary>
	public void AddSystemMessage( string msg )
	{
		if (_currentTab != eChatTabType.NORMAL)
			return;

		if (!string.IsNullOrEmpty(msg))
		{
			if (_chatText != null)
				_chatText.Add(msg);
		}
	}


	/// <summary>
	/// Error lines are shown on whichever tab is active. Empty text is dropped.
	/// </summary>
	public void AddErrorMessage( string msg )
	{
		if (!string.IsNullOrEmpty(msg))
		{
			if (_chatText != null)
				_chatText.Add( msg );
		}
	}

	/// <summary>
	/// Accepted only while the normal tab is showing, and empty messages are dropped.
	/// </summary>
	public void AddChatMessage( string name, string msg )
	{
		if (_currentTab != eChatTabType.NORMAL)
			return;

		if (!string.IsNullOrEmpty(msg))
		{
			if (_chatText != null)
				_chatText.Add( msg );
		}
	}

	/// <summary>
	/// Accepted only while the guild tab is showing, and empty messages are dropped.
	/// </summary>
	public void AddGuildChatMessage( string name, string msg )
	{
		if (_currentTab != eChatTabType.GUILD)
			return;

		if (!string.IsNullOrEmpty(msg))
		{
			if (_chatText != null)
				_chatText.Add( msg );
		}
	}

	/// <summary>
	/// Sends under the player's own UserName with the chat type of the current tab. Any tab value
	/// other than GUILD or NORMAL also sends as NORMAL.
	/// </summary>
	private void SendChatMessage( string msg )
	{
		if (_currentTab == eChatTabType.GUILD)
		{
			// guild chat
            GameServer.Instance.TcpNetWork.SendChatMSG(eNetData.eCHAT_TYPE.GUILD_CHAT, ns.Single<GameInfo>.Instance.User.UserName, msg);
		}
		else if (_currentTab == eChatTabType.NORMAL)
		{
			// normal chat
            GameServer.Instance.TcpNetWork.SendChatMSG(eNetData.eCHAT_TYPE.NORMAL, ns.Single<GameInfo>.Instance.User.UserName, msg);
		}
		else
		{
			GameServer.Instance.TcpNetWork.SendChatMSG(eNetData.eCHAT_TYPE.NORMAL, ns.Single<GameInfo>.Instance.User.UserName, msg);
		}
	}

	/// <summary>
	/// Routes the text to the guild or normal error display according to the current tab. Empty
	/// text is ignored.
	/// </summary>
	private void ShowErrorMessage( string msg )
	{
		if (string.IsNullOrEmpty(msg))
			return;

		if (_currentTab == eChatTabType.GUILD)
			UIManager.Instance.Chat_GuildError( msg );
		else UIManager.Instance.Chat_ChatError( msg );
	}


	/// <summary>
	/// Strips NGUI symbol markup, then acts only on text that is not blank, and only when 2 seconds
	/// of realtime have passed since the last accepted send. Example: after a send at 10.0 s, a try
	/// at 11.5 s shows Chat_TooFastInput and does not move the timer, while a try at 12.0 s goes
	/// through. The input is cleared and deselected in every case.
	/// </summary>
	public void OnInputChatMessage()
	{
		string msg = NGUIText.StripSymbols(_chatInput.value);

		if (!string.IsNullOrEmpty(msg) && !StringUtil.IsBlank(msg))
		{
			if (_lastChatTime == 0 || (Time.realtimeSinceStartup >= (_lastChatTime + 2f)))
			{
                // When the client's ShowClientInfo flag is set, one fixed command string prints
                // client info locally instead of being sent. It still restarts the throttle timer.
                if (ns.Single<ClientData>.Instance.ShowClientInfo && (msg == "@#show!INFO!")) ShowClientInfo();
				else SendChatMessage(msg);

				_lastChatTime = Time.realtimeSinceStartup;
			}
			else
			{
				ShowErrorMessage(StringUtil.GetString( "Chat_TooFastInput" ));
			}
		}

		// clear
		if (_chatInput != null)
			_chatInput.value = string.Empty;		
		
		if (_chatInput != null)
			_chatInput.isSelected = false;
	}

	#endregion

	#region Chanel

	/// <summary>
	/// Closes the popup, then runs checks in order, and each later check is skipped once one fails.
	/// The checks are: normal tab, non-empty input, a number from 1 to 100, a lobby different from
	/// the current one, and the 10-second cooldown. The first two fail silently. A lobby change is
	/// requested, and the cooldown restarted, only when all checks pass. The input is cleared
	/// either way.
	/// </summary>
	public void OnClick_InputChannel()
	{
		// pop off
		OnClick_ClosePopChangeOfChannel();

		int channel = 0;

		bool isValidChannel = true;
		// channel :: 일반채팅창 :: 체크

		if (isValidChannel && (_currentTab != eChatTabType.NORMAL))
			isValidChannel = false;
		
		// channel :: 메시지 :: 없을 때
		if (isValidChannel && string.IsNullOrEmpty(_channelInput.value))
			isValidChannel = false;
		
		if (isValidChannel)
		{
			channel = StringUtil.ConvertToInt32(_channelInput.value);
			if (channel < 1 || channel > 100)
			{
                UIManager.Instance.Chat_ChatError(StringUtil.GetString("Chat_InvalidChannelNumber"));
				isValidChannel = false;
			}
		}

		if (isValidChannel && channel == GameServer.Instance.TcpNetWork.CurrentLobby())
		{
			// 현재채널과 같은 숫자 입력
            UIManager.Instance.Chat_ChatError( StringUtil.GetString("Chat_SameChannel") );
			isValidChannel = false;
		}

		if (isValidChannel)
		{
			float curTime = Time.realtimeSinceStartup;
			float nextValidTime = _lastChannelTime + 10f;
			if (_lastChannelTime == 0 || (curTime >= nextValidTime )) 
			{
				GameServer.Instance.TcpNetWork.SendReqChangeLobby( channel );
				_lastChannelTime = Time.realtimeSinceStartup;
			}
			else 
			{
				// 채널 변경 쿨 타임
				int timebuffer = (int)((nextValidTime - curTime)*10);
				// The remaining time is taken in tenths of a second and rounded up to whole
				// seconds. Example: 3.25 s left gives timebuffer 32, second 3 and remainder 2, so
				// 4 is shown. 3.05 s left gives 30, so 3 is shown.
				int second = timebuffer/10;
				if ((timebuffer%10) > 0) second++;

                UIManager.Instance.Chat_ChatError(StringUtil.GetString("Chat_ChangeChannelLater", StringUtil.NumberText(second)));
			}
		}

		// clear
		if (_channelInput != null)
			_channelInput.value = string.Empty;
		
		if (_channelInput != null)
			_channelInput.isSelected = false;
	}

	#endregion


	public void OnClick_NormalChat()
	{
		if (_currentTab != eChatTabType.NORMAL)
			SetTab( eChatTabType.NORMAL );
	}

	/// <summary>
	/// The guild tab opens only when the player has guild info. Otherwise Chat_NoGuild goes to the
	/// normal error display, because the current tab is not GUILD.
	/// </summary>
	public void OnClick_GuildChat()
	{
		if (_currentTab != eChatTabType.GUILD)
		{
            if (ns.Single<GameInfo>.Instance.MyGuild.GuildInfo == null)
                ShowErrorMessage(StringUtil.GetString("Chat_NoGuild"));
			else
				SetTab( eChatTabType.GUILD );
		}
	}

	public void OnClick_Close()
	{
		// 다이얼로그에서 버튼을 클릭하지 마시오****
		// NGUI 버그로 인해 Unity Editor에서 에러
		// * 이벤트 처리 중 오류 DialogCamera -> Mask -> DialogAnchor -> NGUI Chat Area(배경판) -> Normal/Guild Chat 탭 -> [ x Close ] (Button) "현재 : "
		// * System.Exception: You are destroying a MonoBehaviour LobbyMenuUI_v2, but there is an execution context frame pointing to an instruction inside it. This will crash with no error callstack!....foo
		// -> 버튼 리턴하는 시간을 한프레임 기달려준다.

		StartCoroutine(CloseUI());
	}

	private IEnumerator CloseUI()
	{
		yield return null;

		Close();
	}

	public void OnClick_OpenPopChangeOfChannel()
	{
		if (_popChangeOfChannel != null)
			_popChangeOfChannel.SetActive( true );
	}

	public void OnClick_ClosePopChangeOfChannel()
	{
		if (_popChangeOfChannel != null)
			_popChangeOfChannel.SetActive( false );	
	}
}
