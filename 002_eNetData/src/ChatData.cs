/*
 * Keeps the client's chat state: a normal channel and a guild channel of at most 100 entries each,
 * a contents message list of at most 5 strings, game notices, and a notice cooldown timestamp.
 * Each Add method that stores an entry appends it and then trims the oldest entries from the
 * front, so index 0 is the oldest and the last item is the newest. Player chat is cut to 40
 * characters, then locale-filtered and ban-word filtered, so nothing is stored until the ban-word
 * table is loaded. System and error entries use an empty sender name, which the duplicate check
 * relies on.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using eNetData.Common;

public class ChatData : GameInfoEntity
{
	/// <summary>
	/// Minimum number of seconds between game notices, compared with a difference of
	/// Time.realtimeSinceStartup values in IsValidGameNoticeTime.
	/// </summary>
	const float GAME_NOTICE_COOLTIME = 5;
	
	/// <summary>
	/// Read as a timestamp on the realtimeSinceStartup clock; zero or a negative value means no
	/// notice is recorded, so the next check passes.
	/// </summary>
	float _lastGameNoticeCooltime = 0;
	
	List<ChatMessage> _normalChatMessage = new List<ChatMessage>();
	List<ChatMessage> _guildChatMessage = new List<ChatMessage>();
	/// <summary>
	/// Holds at most 5 strings, oldest first.
	/// </summary>
	List<string> _contentsMessage = new List<string>();

	List<GameNotice> _gameNoticeList = new List<GameNotice>();

	public ChatData()
	{
	}
	
	public float LastGameNoticeCooltime 
	{ 
		get{ return _lastGameNoticeCooltime; }
		set{ _lastGameNoticeCooltime = value; }
	}
	
	public List<GameNotice> GameNoticeList { get { return _gameNoticeList; } }

	public List<ChatMessage> NormalChatMessage { get { return _normalChatMessage; } }
	public List<ChatMessage> GuildChatMessage { get { return _guildChatMessage; } }

	public List<string> ContentsMessage 
	{
		get { return _contentsMessage; }
	}
	
	/// <summary>
	/// Returns the newest entry, because trimming removes from the front; returns an empty string
	/// when the list is empty.
	/// </summary>
	public string LastContentsMessage
	{
		get
		{
			int iCount = _contentsMessage.Count;

			if ( iCount > 0 )
				return _contentsMessage[iCount - 1];

			return string.Empty;
		}
	}

	/// <summary>
	/// Empties only the three message lists; the game notice list and the notice timestamp are
	/// kept.
	/// </summary>
	public void Clear()
	{
		_normalChatMessage.Clear();
		_guildChatMessage.Clear();
		_contentsMessage.Clear();
	}
	
	public void Reset()
	{
		Clear();
	}
	

	public string AddContentsMessage(string msg)
	{
		// Null becomes an empty string, so the list never holds null; the stored value is also the
		// return value.
		string sendMessage = (!string.IsNullOrEmpty(msg)) ? msg : string.Empty;

		_contentsMessage.Add(sendMessage);
		
		// Example: adding a sixth message gives Count 6 and extraCount 1, so the oldest entry at
		// index 0 is dropped.
		if (_contentsMessage.Count > 5)
		{
			int extraCount = _contentsMessage.Count - 5;
			_contentsMessage.RemoveRange(0, extraCount);
		}
		return sendMessage;
	}

	public string AddSystemMessage(string msg)
	{
		if (string.IsNullOrEmpty(msg) || StringUtil.IsBlank(msg))
			return string.Empty;
		
		// The empty name marks this as a system line, which isDuplicateSystemErrorMsg checks for.
		_normalChatMessage.Add(new ChatMessage(string.Empty, msg));

		if (_normalChatMessage.Count > 100)
		{
			int extraCount = _normalChatMessage.Count - 100;
			_normalChatMessage.RemoveRange(0, extraCount);
		}
		return msg;
	}


	public string AddSystemErrorMessage(string msg)
	{
		// The same tagged text goes into both channels; the normal channel's version is returned.
		if (!string.IsNullOrEmpty(msg) && !StringUtil.IsBlank(msg))
		{
			string errorSystemMsg = AddChatErrorMessage(msg);
			AddGuildErrorMessage(msg);
			return errorSystemMsg;
		}
		return string.Empty;
	}
	
	public string AddChatErrorMessage(string msg)
	{
		if (!string.IsNullOrEmpty(msg) && !StringUtil.IsBlank(msg))
		{
			// Only the text is wrapped in colour tags, and the tagged string is what gets stored
			// and returned.
			string color = string.Format("[FF0000]{0}[-]", msg);

			_normalChatMessage.Add(new ChatMessage(string.Empty, color));

			if (_normalChatMessage.Count > 100)
			{
				int extraCount = _normalChatMessage.Count - 100;
				_normalChatMessage.RemoveRange(0, extraCount);
			}
			return color;
		}
		return string.Empty;
	}
	
	public string AddGuildErrorMessage(string msg)
	{
		if (!string.IsNullOrEmpty(msg) && !StringUtil.IsBlank(msg))
		{
			string color = string.Format("[FF0000]{0}[-]", msg);
			
			_guildChatMessage.Add(new ChatMessage(string.Empty, color));
			
			if (_guildChatMessage.Count > 100)
			{
				int extraCount = _guildChatMessage.Count - 100;
				_guildChatMessage.RemoveRange(0, extraCount);
			}
			return color;
		}
		return string.Empty;
	}

	public string AddChatMessage(string senderID_, string name, string msg)
	{
		if (string.IsNullOrEmpty(msg) || string.IsNullOrEmpty(senderID_))
			return string.Empty;

		// Without the ban-word table no chat is stored, because the filtering below cannot run.
		if (null == DbManager.Instance._data_banWord)
			return string.Empty;

		// Keeps the unfiltered name for ChatMessage.name; the name shown in the text is filtered
		// below.
		string chatDataName = name;

		//길이조절
		string resultMessage;

		// The text is cut to 40 characters before filtering, so a 50-character message keeps its
		// first 40; the blank check then runs on the cut text.
		if (msg.Length > 40)
		{
			resultMessage = msg.Substring(0, 40);
			// msg must hold the cut text as well, because msg, not resultMessage, is what gets
			// filtered and formatted below.
			msg = resultMessage;
		}
		else
		{
			resultMessage = msg;
		}

		if (StringUtil.IsBlank(resultMessage))
			return string.Empty;

		name = ns.Single<GameLocale>.Instance.FilteredString_Chat(name);
		msg = ns.Single<GameLocale>.Instance.FilteredString_Chat(msg);

		// Visible 금칙어 필터 적용.
		name = DbManager.Instance._data_banWord.ReplaceBanWorld(name);
		msg = DbManager.Instance._data_banWord.ReplaceBanWorld(msg);

		// The sender id goes into the url tag so the shown name links to that sender; the name and
		// the text each get their own colour tags.
		resultMessage = string.Format("[00B0F0][url={0}]{1}[/url] :[-] [FFFFFF]{2}[-]", senderID_, name, msg);

		_normalChatMessage.Add(new ChatMessage(string.IsNullOrEmpty(chatDataName) ? string.Empty : chatDataName, resultMessage));

		if (_normalChatMessage.Count > 100)
		{
			int extraCount = _normalChatMessage.Count - 100;
			_normalChatMessage.RemoveRange(0, extraCount);
		}
		return resultMessage;
	}
	
	/// <summary>
	/// Unlike AddChatMessage, this needs no sender id, filters only the text, stores the raw name
	/// and adds no markup.
	/// </summary>
	public string AddGuildChatMessage(string name, string msg)
	{
		if (string.IsNullOrEmpty(msg))
			return string.Empty;
		
		if (null == DbManager.Instance._data_banWord)
			return string.Empty;
		
		//길이조절
		string resultMessage;
		
		if (msg.Length > 40)
		{
			resultMessage = msg.Substring(0, 40);
		}
		else
		{
			resultMessage = msg;
		}
		
		if (StringUtil.IsBlank(resultMessage))
			return string.Empty;
		
		resultMessage = ns.Single<GameLocale>.Instance.FilteredString_Chat(resultMessage);
		
		// Visible 금칙어 필터 적용.
		resultMessage = DbManager.Instance._data_banWord.ReplaceBanWorld(resultMessage);
		
		_guildChatMessage.Add(new ChatMessage(string.IsNullOrEmpty(name) ? string.Empty : name, resultMessage));
		
		if (_guildChatMessage.Count > 100)
		{
			int extraCount = _guildChatMessage.Count - 100;
			_guildChatMessage.RemoveRange(0, extraCount);
		}

		return resultMessage;
	}
	
	/// <summary>
	/// Looks only at the newest normal-channel entry. It is a duplicate when that entry's text
	/// equals the argument exactly, colour tags included, and its name is empty.
	/// </summary>
	public bool isDuplicateSystemErrorMsg(string system_eror_msg_)
	{
		if( string.IsNullOrEmpty(system_eror_msg_) )
		{
			NSDebug.DebugLogError( "string system_eror_msg_ == null or empty" );
			// 일단 중복으로 몰아 넣자
			return true;
		}
		if( null == _normalChatMessage )
		{
			NSDebug.DebugLogError( "_normalChatMessage == null" );
			return true;
		}
		// An empty channel has nothing to duplicate.
		if( 0 == _normalChatMessage.Count )
		{
			return false;
		}
		
		ChatMessage temp_mag_ = _normalChatMessage[ _normalChatMessage.Count -1 ];
		string msg_ = temp_mag_.msg;
		if( msg_.Equals(system_eror_msg_) && string.IsNullOrEmpty(temp_mag_.name) )
		{
			// 중복 된 시스템 에러 메세지 가 들어 있다
			return true;
		}
		
		return false;
	}
	
	public bool IsValidGameNoticeTime()
	{
		// Example: with a stamp of 100, a clock of 103 gives 3, which is less than 5, so the check
		// fails; a clock of 105 passes.
		if (_lastGameNoticeCooltime <= 0)
			return true;
		
		if (Time.realtimeSinceStartup - _lastGameNoticeCooltime >= GAME_NOTICE_COOLTIME)
			return true;

		return false;
	}

	public void SetGameNoticeList(List<GameNotice> gameNoticeList_)
	{
		// Null or empty input keeps the previous list; otherwise the caller's list instance itself
		// is stored, not a copy.
		if (gameNoticeList_ == null)
		{
			NSDebug.DebugLog("List<GameNotice> gameNoticeList_ == null");
			return;
		}

		if (gameNoticeList_.Count < 1)
		{
			NSDebug.DebugLog("List<GameNotice> gameNoticeList_ < 1");
			return;
		}

		_gameNoticeList = gameNoticeList_;
	}
}
