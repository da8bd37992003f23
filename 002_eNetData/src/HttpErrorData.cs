/*
 * Maps server sub-result codes to a fail action and a localized message for the HTTP layer. The
 * table is built on the first call to getSubErrorData. Each entry's message is looked up through
 * StringUtil.GetString at that moment, so the text stays as it was resolved then. Codes absent
 * from the table make getSubErrorData return false with a SUCCESS action and empty text, and the
 * caller handles them its own way.
 */
using System.Collections.Generic;

public static class HttpErrorData
{
	//HttpManager 에서 대량 생성되어  Dox 에서 오류로 집계하고 있다. lazyMake * 이것을 지역화 시킨다.
	private static Dictionary<eNetData.Common.eSubResType, ErrorData> _subErrorData = null;
	/// <summary>
	/// Returns true only when the code has an entry; both out values are assigned on every path, so
	/// callers may read them even after a false return.
	/// </summary>
	public static bool getSubErrorData(eNetData.Common.eSubResType subResType, out HttpRequestData.eHttpRequestFailAction action, out string str)
	{
		// Must run before the lookup, since the dictionary stays null until this builds it.
		lazyMakeSubErrorData();
		// Defaults for the miss case, so a false return always pairs with SUCCESS and an empty
		// string.
		action = HttpRequestData.eHttpRequestFailAction.SUCCESS;
		str = string.Empty;
		ErrorData data;
		if( _subErrorData.TryGetValue(subResType, out data) == false )
		{
			return false;
		}
		action = data._action;
		str = data._string;
		return true;
	}
	/// <summary>
	/// Builds the table once; later calls return at the null check without touching it.
	/// </summary>
	private static void lazyMakeSubErrorData()
	{
		if( _subErrorData != null )
		{
			return;
		}

		// Add throws on a repeated key, so listing one sub-result type twice would make the first
		// lookup fail with an exception rather than overwrite the earlier entry.
		_subErrorData = new Dictionary<eNetData.Common.eSubResType, ErrorData>();

		// Every entry passes ERROR explicitly, the same value as the constructor default, so no
		// mapped code ever yields SUCCESS.
		_subErrorData.Add(eNetData.Common.eSubResType.LowUserLevel, new ErrorData("ItemUse_UnusableItem_LowUserLevel", HttpRequestData.eHttpRequestFailAction.ERROR));

		_subErrorData.Add(eNetData.Common.eSubResType.ExploreSystem1, new ErrorData("Explore_System1", HttpRequestData.eHttpRequestFailAction.ERROR));
		_subErrorData.Add(eNetData.Common.eSubResType.ExploreSystem2, new ErrorData("Explore_System2", HttpRequestData.eHttpRequestFailAction.ERROR));
		_subErrorData.Add(eNetData.Common.eSubResType.ExploreCellCashAlert2, new ErrorData("Explore_Cell_Cash_Alert2", HttpRequestData.eHttpRequestFailAction.ERROR));

		_subErrorData.Add(eNetData.Common.eSubResType.TradeUILackPiece, new ErrorData("Trade_UI_Alert_Lack_Piece", HttpRequestData.eHttpRequestFailAction.ERROR));
		_subErrorData.Add(eNetData.Common.eSubResType.TradeUILackGold, new ErrorData("TradeUI_Lack_Gold_Err", HttpRequestData.eHttpRequestFailAction.ERROR));

		_subErrorData.Add(eNetData.Common.eSubResType.MaxSkillPointAlready, new ErrorData("User_MaxSkillPointAlready", HttpRequestData.eHttpRequestFailAction.ERROR));

		// The guild war codes follow; enum names and string keys are paired entry by entry, so the
		// numbering of one need not match the other, e.g. GuildWarErr2 maps to
		// Guild_Battle_Ing_Err1.
		_subErrorData.Add(eNetData.Common.eSubResType.GuildWarErr1, new ErrorData("Guild_Battle_Join_Err1", HttpRequestData.eHttpRequestFailAction.ERROR));
		_subErrorData.Add(eNetData.Common.eSubResType.GuildWarErr2, new ErrorData("Guild_Battle_Ing_Err1", HttpRequestData.eHttpRequestFailAction.ERROR));
		_subErrorData.Add(eNetData.Common.eSubResType.GuildWarErr3, new ErrorData("Guild_Battle_Ing_Err2", HttpRequestData.eHttpRequestFailAction.ERROR));
		_subErrorData.Add(eNetData.Common.eSubResType.GuildWarMsg1, new ErrorData("Guild_Battle_Msg1_Master", HttpRequestData.eHttpRequestFailAction.ERROR));
		_subErrorData.Add(eNetData.Common.eSubResType.GuildWarMsg2, new ErrorData("Guild_Battle_Msg2_Join", HttpRequestData.eHttpRequestFailAction.ERROR));
		_subErrorData.Add(eNetData.Common.eSubResType.GuildWarTimeMsg1, new ErrorData("Guild_Battle_Time_Msg1_Not_Start_Time", HttpRequestData.eHttpRequestFailAction.ERROR));
		_subErrorData.Add(eNetData.Common.eSubResType.GuildWarTimeMsg2, new ErrorData("Guild_Battle_Time_Msg2_Not_ApplyTime", HttpRequestData.eHttpRequestFailAction.ERROR));
		_subErrorData.Add(eNetData.Common.eSubResType.GuildWarTimeMsg3, new ErrorData("Guild_Battle_Time_Msg3_", HttpRequestData.eHttpRequestFailAction.ERROR));
		_subErrorData.Add(eNetData.Common.eSubResType.GuildWarMsg3, new ErrorData("Guild_Battle_Msg3_Not_Join", HttpRequestData.eHttpRequestFailAction.ERROR));
		_subErrorData.Add(eNetData.Common.eSubResType.GuildWarMsg4, new ErrorData("Guild_Battle_Msg4_ApplyDone", HttpRequestData.eHttpRequestFailAction.ERROR));
		_subErrorData.Add(eNetData.Common.eSubResType.GuildWarGuardNotCount, new ErrorData("Guild_Battle_Guard_Not_Count", HttpRequestData.eHttpRequestFailAction.ERROR));
		_subErrorData.Add(eNetData.Common.eSubResType.GuildWarAtkNotCount, new ErrorData("Guild_Battle_Not_Atk_Count", HttpRequestData.eHttpRequestFailAction.ERROR));
		_subErrorData.Add(eNetData.Common.eSubResType.GuildWarGuardEmpty, new ErrorData("Guild_Battle_Guard_Empty", HttpRequestData.eHttpRequestFailAction.ERROR));
		_subErrorData.Add(eNetData.Common.eSubResType.GuildWarErr4, new ErrorData("Guild_Battle_Err1", HttpRequestData.eHttpRequestFailAction.ERROR));
		_subErrorData.Add(eNetData.Common.eSubResType.GuildWarMsg5, new ErrorData("Guild_Battle_Msg5", HttpRequestData.eHttpRequestFailAction.ERROR));
		_subErrorData.Add(eNetData.Common.eSubResType.GuildWarGuardMsg1, new ErrorData("Guild_Battle_Guard_Msg1", HttpRequestData.eHttpRequestFailAction.ERROR));
		_subErrorData.Add(eNetData.Common.eSubResType.GuildWarGuardMsg2, new ErrorData("Guild_Battle_Guard_Msg2", HttpRequestData.eHttpRequestFailAction.ERROR));
		_subErrorData.Add(eNetData.Common.eSubResType.GuildWarGuardMsg3, new ErrorData("Guild_Battle_Guard_Msg3", HttpRequestData.eHttpRequestFailAction.ERROR));
		_subErrorData.Add(eNetData.Common.eSubResType.GuildWarMsg6, new ErrorData("Guild_Battle_Msg6", HttpRequestData.eHttpRequestFailAction.ERROR));
		_subErrorData.Add(eNetData.Common.eSubResType.GuildWarMsgNotResultTime, new ErrorData("Guild_Battle_Msg_Not_Result_Time", HttpRequestData.eHttpRequestFailAction.ERROR));
		_subErrorData.Add(eNetData.Common.eSubResType.GuildWarMsgNotDone, new ErrorData("Guild_Battle_Msg_Not_Result", HttpRequestData.eHttpRequestFailAction.ERROR));
		_subErrorData.Add(eNetData.Common.eSubResType.GuildWarMsgStatusDone, new ErrorData("Guild_Battle_Msg_Result_Done", HttpRequestData.eHttpRequestFailAction.ERROR));
		_subErrorData.Add(eNetData.Common.eSubResType.GuildWarErr5, new ErrorData("Guild_Battle_Err2", HttpRequestData.eHttpRequestFailAction.ERROR));		
		_subErrorData.Add(eNetData.Common.eSubResType.GuildWarErr6, new ErrorData("Guild_Battle_Err3", HttpRequestData.eHttpRequestFailAction.ERROR));
	}

	/// <summary>
	/// Value type holding one table entry; TryGetValue hands back a copy, so getSubErrorData reads
	/// its fields from that copy.
	/// </summary>
	private struct ErrorData
	{
		public HttpRequestData.eHttpRequestFailAction _action;
		public string _string;
		/// <summary>
		/// Takes a string-table key, not display text; the constructor resolves it immediately.
		/// </summary>
		public ErrorData(string stringKey, HttpRequestData.eHttpRequestFailAction action = HttpRequestData.eHttpRequestFailAction.ERROR)
		{
			_action = action;
			// Stores only the resolved text, so the key itself is not kept.
			_string = StringUtil.GetString(stringKey);
		}
	}
}
