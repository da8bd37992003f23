/*
 * Request and response shapes for arena matching, invites, battle results, ranking, a target's
 * details and a server-info query. Each REQ_ class extends REQ_BASE and adds public fields, and
 * each RES_ class is a plain class of public fields. None has a constructor or method, so a new
 * instance holds zero, false or null in every field except the two lists set inline below. Fields
 * are declared in case-insensitive alphabetical order.
 */
using System;
using System.Collections.Generic;

namespace eNetData.Common
{
	public class REQ_ARENA_BATTLE_RESULT : REQ_BASE
	{
		/// <summary>
		/// Same name and type as the BattleKey that RES_ARENA_MATCH returns.
		/// </summary>
		public string BattleKey;

		public bool IsFriendlyMatch;

		public List<ArenaBattleState> StateList;
	}

	public class RES_ARENA_BATTLE_RESULT
	{
		public List<ArenaMemberResult> ResultList;
	}

	public class REQ_ARENA_INVITE : REQ_BASE
	{
		public int Channel;

		public string GameName;

		public string InviteGameName;

		public int ModeType;

		public int PIN;
	}

	public class RES_ARENA_INVITE
	{
		public int ResCode;
	}

	public class REQ_ARENA_INVITE_LIST : REQ_BASE
	{
		public string GameName;

		public int ModeType;
	}

	public class RES_ARENA_INVITE_LIST
	{
		public List<ArenaInvite> ArenaInviteList;
	}

	public class REQ_ARENA_MATCH : REQ_BASE
	{
		public int ModeType;

		public List<string> NameList;
	}

	public class RES_ARENA_MATCH
	{
		public string BattleKey;

		public int ResCode;
	}

	public class REQ_ARENA_MATCH_CHECK : REQ_BASE
	{
		public List<DeckHero> Deck;

		public int ModeType;
	}

	public class RES_ARENA_MATCH_CHECK
	{
		public int ResCode;
	}

	public class REQ_ARENA_REWARD : REQ_BASE
	{
		public int ModeType;
	}

	public class RES_ARENA_REWARD
	{
		public int ResCode;
	}

	public class REQ_ARENA_TARGET_FIND : REQ_BASE
	{
		public bool IsFriendlyMatch;

		public string LostHostID;

		public string MatchInfo;

		public int ModeType;
	}

	public class RES_ARENA_TARGET_FIND
	{
		public string HostID;

		public string MatchInfo;

		/// <summary>
		/// Unlike the other responses in this file, the status comes back in a field named Res, not
		/// ResCode.
		/// </summary>
		public int Res;
	}

	/// <summary>
	/// The only class here with lower-case field names, and no REQ_ class of the same name is
	/// declared with it.
	/// </summary>
	public class RES_ENTER_COLOSSEUM
	{
		public string battleKey;

		public string heroDataString;

		public string targetName;
	}

	public class REQ_RANK_DATA : REQ_BASE
	{
		public int MaxRank;

		public int MinRank;

		public int RankType;

		public int SubType;
	}

	public class RES_RANK_DATA
	{
		/// <summary>
		/// Set inline, so a fresh instance starts with an empty list instead of null; HeroList in
		/// RES_TARGET_DETAIL_INFO does the same.
		/// </summary>
		public List<RankData> RankList = new List<RankData>();
	}

	public class REQ_TARGET_DETAIL_INFO : REQ_BASE
	{
		public string GameID;

		public int Type;
	}

	public class RES_TARGET_DETAIL_INFO
	{
		public int Exp;

		public int GuildLevel;

		public string GuildName;

		public int GuildRank;

		public List<HeroSimple> HeroList = new List<HeroSimple>();

		public int Level;

		public int MasterIdx;

		public string Name;

		public RankData RankInfo;

		public int ResCode;

		public int Title;
	}

	/// <summary>
	/// Adds no field of its own and carries only what REQ_BASE holds.
	/// </summary>
	public class REQ_TCP_SERVER_INFO : REQ_BASE
	{
	}

	public class RES_TCP_SERVER_INFO
	{
		public string Data;
	}
}
