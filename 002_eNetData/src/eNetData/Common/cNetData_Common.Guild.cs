/*
 * Request and response shapes for guild creation, membership, join requests, grades, buffs,
 * ranking and guild raids. REQ_ classes extend REQ_BASE. RES_ classes stand alone, and several of
 * them repeat the same trio of a Guild, a GuildMember list and a GuildUserInfo list. None has
 * logic, so every field of a new instance is null, zero or false.
 */
using System;
using System.Collections.Generic;

namespace eNetData.Common
{
	/// <summary>
	/// Has no RES_ class of the same name; the same is true of REQ_LOCK_GUILD_RAID and
	/// REQ_REWARD_GUILD_RAID.
	/// </summary>
	public class REQ_CANCEL_JOIN_GUILD_REQUEST : REQ_BASE
	{
		public string GuildKey;
	}

	public class REQ_CHANGE_MEMBER_GRADE : REQ_BASE
	{
		public int Grade;

		public string GuildKey;

		public string MemberGameID;
	}

	public class RES_CHANGE_MEMBER_GRADE
	{
		public Guild Guild;

		public List<GuildMember> MemberList;
	}

	public class REQ_END_GUILD_RAID : REQ_BASE
	{
		public string GuildKey;

		/// <summary>
		/// The raid is chosen by the int GuildRaidIndex, as it is in the lock, open, reward and
		/// start requests below.
		/// </summary>
		public int GuildRaidIndex;

		public List<GuildRaidUnit> UnitList;
	}

	public class RES_END_GUILD_RAID
	{
		public GuildRaidData GuildRaid;

		public bool IsResetPost;
	}

	public class REQ_FIRE_GUILD_MEMBER : REQ_BASE
	{
		public string GuildKey;

		public string MemberGameID;
	}

	public class RES_FIRE_GUILD_MEMBER
	{
		public Guild Guild;
	}

	public class REQ_GET_GUILD_INFO : REQ_BASE
	{
		public string GuildKey;
	}

	/// <summary>
	/// Same Guild, MemberList and MemberUserList trio as RES_JOIN_GUILD and RES_GET_MY_GUILD_INFO.
	/// The two lists are separate, and nothing in these classes ties an entry of one to an entry of
	/// the other.
	/// </summary>
	public class RES_GET_GUILD_INFO
	{
		public Guild Guild;

		public List<GuildMember> MemberList;

		public List<GuildUserInfo> MemberUserList;

		public GuildRank Rank;
	}

	public class REQ_GET_GUILD_RAID_LIST : REQ_BASE
	{
	}

	public class RES_GET_GUILD_RAID_LIST
	{
		public List<GuildRaidData> GuildRaidList;

		public long TodayStartTime;
	}

	public class REQ_GET_GUILD_RANKING : REQ_BASE
	{
	}

	public class RES_GET_GUILD_RANKING
	{
		public GuildRank MyGuildRanking;

		public List<GuildRank> RankingList;
	}

	public class REQ_GET_GUILD_RANK_REWARD : REQ_BASE
	{
	}

	public class RES_GET_GUILD_RANK_REWARD
	{
		public int ResCode;
	}

	/// <summary>
	/// No REQ_ class here shares its name.
	/// </summary>
	public class RES_GET_LOCK_GUILD_RAID
	{
		public GuildRaidData GuildRaid;
	}

	public class REQ_GET_MY_GUILD_INFO : REQ_BASE
	{
		public bool ReqRecommandGuildList;
	}

	public class RES_GET_MY_GUILD_INFO
	{
		public Guild Guild;

		public bool IsDelegatedMaster;

		public List<GuildMember> MemberList;

		public List<GuildUserInfo> MemberUserList;

		public List<Guild> RecommandGuildList;

		public List<GuildRequest> RequestList;

		public int RewardReceiveStatus;
	}

	public class REQ_HANDLE_JOIN_REQUEST : REQ_BASE
	{
		public string GuildKey;

		public bool IsAccept;

		public string UserGameID;
	}

	/// <summary>
	/// Returns one member and its user data singly, where the other guild responses return lists.
	/// </summary>
	public class RES_HANDLE_JOIN_REQUEST
	{
		public Guild Guild;

		public GuildMember Member;

		public GuildUserInfo MemberUserData;
	}

	public class REQ_JOIN_GUILD : REQ_BASE
	{
		public string GuildKey;
	}

	public class RES_JOIN_GUILD
	{
		public Guild Guild;

		public List<GuildMember> MemberList;

		public List<GuildUserInfo> MemberUserList;

		public GuildRank MyGuildRanking;

		public GuildRequest Request;
	}

	/// <summary>
	/// Adds no field to REQ_BASE.
	/// </summary>
	public class REQ_LEAVE_GUILD : REQ_BASE
	{
	}

	/// <summary>
	/// Same shape as RES_REMOVE_GUILD: a single GuildMember.
	/// </summary>
	public class RES_LEAVE_GUILD
	{
		public GuildMember Member;
	}

	public class REQ_LOCK_GUILD_RAID : REQ_BASE
	{
		public int GuildRaidIndex;
	}

	public class REQ_MAKE_GUILD : REQ_BASE
	{
		public int EmblemIndex;

		public string Name;

		public string Notice;
	}

	public class RES_MAKE_GUILD
	{
		public Guild Guild;

		public GuildMember Member;

		public int RemainGold;
	}

	public class REQ_MODIFY_GUILD_INFO : REQ_BASE
	{
		public int EmblemIndex;

		public int JoinType;

		public string Notice;
	}

	public class RES_MODIFY_GUILD_INFO
	{
		public Guild Guild;
	}

	public class REQ_OPEN_GUILD_RAID : REQ_BASE
	{
		public int GuildRaidIndex;
	}

	public class RES_OPEN_GUILD_RAID
	{
		public GuildRaidData GuildRaid;

		public int UsagePoint;
	}

	public class REQ_REMOVE_GUILD : REQ_BASE
	{
		public string GuildKey;
	}

	public class RES_REMOVE_GUILD
	{
		public GuildMember Member;
	}

	public class REQ_REWARD_GUILD_RAID : REQ_BASE
	{
		public int GuildRaidIndex;
	}

	public class REQ_SEARCH_GUILD : REQ_BASE
	{
		public string Name;
	}

	public class RES_SEARCH_GUILD
	{
		public Guild Guild;
	}

	public class REQ_START_GUILD_RAID : REQ_BASE
	{
		public int GuildRaidIndex;
	}

	public class RES_START_GUILD_RAID
	{
		public GuildRaidData GuildRaid;
	}

	public class REQ_UPGRADE_GUILD_BUFF : REQ_BASE
	{
		public int BuffLevel;

		/// <summary>
		/// BuffType is a byte, so it ranges from 0 to 255, while BuffLevel is an int.
		/// </summary>
		public byte BuffType;
	}

	public class RES_UPGRADE_GUILD_BUFF
	{
		public Guild Guild;
	}
}
