/*
 * Request and response shapes for conquest battles, matching, battle logs, missions, decks and
 * rewards. REQ_ classes extend REQ_BASE, RES_ classes stand alone, and none has logic. Every list,
 * string and object field starts out null and every number starts at zero. Some requests here have
 * no RES_ class of the same name, and some classes carry no fields at all.
 */
using System;
using System.Collections.Generic;

namespace eNetData.Common
{
	public class REQ_CONQUEST_BATTLE : REQ_BASE
	{
		public List<DeckHero> DeckList;

		public string FriendGameID;

		public string MatchID;
	}

	public class RES_CONQUEST_BATTLE
	{
		public string BattleID;

		public int MatchType;
	}

	public class REQ_CONQUEST_BATTLE_LEAVE : REQ_BASE
	{
		/// <summary>
		/// Same name and type as the BattleID that RES_CONQUEST_BATTLE returns.
		/// </summary>
		public string BattleID;

		public List<DeckHero> DeckInfo;

		public bool GiveUp;

		public List<DeckHero> TDeckInfo;

		public int Turn;
	}

	public class RES_CONQUEST_BATTLE_LEAVE
	{
		public int AddScore;

		public int GetMedal;

		public List<Item> ItemList;

		public string LastAttackLog;

		public int LastAttackMapID;

		/// <summary>
		/// Time values in this file are carried as long: LastAttackTimeTS, PlunderMissionResetTime
		/// and, in RES_CONQUEST_MATCH, MatchTimeTS.
		/// </summary>
		public long LastAttackTimeTS;

		public int LastScore;

		public ConquestBattleLog Log;

		public int Lose;

		public int MapID;

		public long PlunderMissionResetTime;

		public int PlunderMissionRewardCount;

		public Item PlunderMissionRewardItem;

		public GameItemData PlunderMissionRewardShowItem;

		/// <summary>
		/// Holds GameItemData, while ItemList above holds Item records.
		/// </summary>
		public List<GameItemData> ReardList;

		public int Win;
	}

	public class REQ_CONQUEST_DAILY_ITEM : REQ_BASE
	{
	}

	public class RES_CONQUEST_DAILY_ITEM
	{
		public int ResCode;
	}

	public class REQ_CONQUEST_GET_REWARD : REQ_BASE
	{
	}

	public class RES_CONQUEST_GET_REWARD
	{
		public int RecvFirstRewardAreaCount;

		public int RecvRewardItemCount;
	}

	public class REQ_CONQUEST_HP_RECOVER : REQ_BASE
	{
	}

	/// <summary>
	/// Declares no members, so an instance carries no data.
	/// </summary>
	public class RES_CONQUEST_HP_RECOVER
	{
	}

	public class REQ_CONQUEST_LOG_INFO : REQ_BASE
	{
		public string LogID;
	}

	public class RES_CONQUEST_LOG_INFO
	{
		public ConquestBattleLog Log;
	}

	/// <summary>
	/// A map position is given twice: the target's MapID, MapRow and MapColumn, and a second set
	/// prefixed NeighborSource.
	/// </summary>
	public class REQ_CONQUEST_MATCH : REQ_BASE
	{
		public int MapColumn;

		public int MapID;

		public int MapRow;

		public int MatchType;

		public int NeighborSourceMapColumn;

		public int NeighborSourceMapID;

		public int NeighborSourceMapRow;

		public string RevengeID;
	}

	public class RES_CONQUEST_MATCH
	{
		public List<int> BlockList;

		public int ConquestNpcGroupIndex;

		public List<DeckHero> DeckList;

		public List<GuildBuff> GBuffList;

		public int Grade;

		public List<Hero> HeroList;

		public int MapCount;

		public int MatchConquestTicket;

		public string MatchID;

		public string MatchLogID;

		public long MatchTimeTS;

		public string Name;

		public bool RematchAllow;

		public int ResCode;

		public List<TrainingData> TrainList;
	}

	/// <summary>
	/// REQ_CONQUEST_REMATCH and REQ_CONQUEST_SAVE_DECK have no RES_ class of the same name. This
	/// one sends only the MatchID that RES_CONQUEST_MATCH returns.
	/// </summary>
	public class REQ_CONQUEST_REMATCH : REQ_BASE
	{
		public string MatchID;
	}

	public class REQ_CONQUEST_RESET_MISSION : REQ_BASE
	{
		public int MapID;
	}

	public class RES_CONQUEST_RESET_MISSION
	{
		public int MapID;

		public int RemainCash;

		public int ResetCount;
	}

	public class REQ_CONQUEST_SAVE_DECK : REQ_BASE
	{
		public int ContentNo;

		public List<DeckHero> DeckList;

		public int Type;
	}

	public class REQ_CONQUEST_SEASON_REWARD : REQ_BASE
	{
	}

	public class RES_CONQUEST_SEASON_REWARD
	{
		public int ResCode;
	}
}
