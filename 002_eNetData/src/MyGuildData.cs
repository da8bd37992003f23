/*
 * Client-side cache of the player's guild state: the guild record, its members and their user
 * profiles, a looked-up other guild, recommended guilds, the player's own join requests, and
 * requests received by the guild. The Setup overloads and Set methods merge server lists in,
 * matching entries by GameID or guild key. Remove methods drop single entries, while Reset and
 * ClearGuildData wipe groups of fields. Two timestamps from Unity's realtimeSinceStartup drive
 * NeedRequestData and NeedRequestGuildReqData, which report whether a refresh is due. Several
 * checks compare entries against the current user's GameID from Single<GameInfo>.
 */
using eNetData.Common;
using ns;
using System.Collections.Generic;
using UnityEngine;

public class MyGuildData : GameInfoEntity
{
	#region [params]
	#region [param_guild]
	private Guild _guildInfo;
	private List<GuildMember> _memberList = new List<GuildMember>();
	/// <summary>
	/// Profiles matched to _memberList by GameID; RemoveGuildMember deletes from both lists.
	/// </summary>
	private List<GuildUserInfo> _memberUserList = new List<GuildUserInfo>();
	#endregion

	#region [param_guild seach result]
	private Guild _searchGuildInfo = null;
	private List<GuildMember> _searchMemberList = new List<GuildMember>();
	private List<GuildUserInfo> _searchMemberUserList = new List<GuildUserInfo>();
	private GuildRank _searchGuildRank = null;
	#endregion

	#region [param_recomand]
	private List<Guild> _recommandList = new List<Guild>();
	private List<GuildRequest> _myRequestList = new List<GuildRequest>();
	#endregion

	#region [param_request]
	private List<GuildRequest> _guildRequestList = new List<GuildRequest>();
	private List<GuildUserInfo> _guildRequesterList = new List<GuildUserInfo>();
	#endregion

	/// <summary>
	/// Both times come from realtimeSinceStartup. Zero means never loaded, which makes the matching
	/// Need property return true.
	/// </summary>
	private float _lastRequestTime = 0;
	private float _lastRequestTimeForGuildReq = 0;
	/// <summary>
	/// Offset into _recommandList, chosen by GetRandomRecommandList and added by RecommandAt.
	/// </summary>
	private int _recommandStartIndex = 0;
	#endregion

	#region [property]

	public Guild SearchGuildInfo { get { return _searchGuildInfo; } }
	public List<GuildMember> SearchMemberList { get { return _searchMemberList; } }
	public List<GuildUserInfo> SearchMemberUserList { get { return _searchMemberUserList; } }
	public GuildRank SearchGuildRank { get { return _searchGuildRank; } }
	#endregion

	#region [methods]
	public void Reset()
	{
		_guildInfo = null;
		_memberList.Clear();
		_memberUserList.Clear();

		_recommandList.Clear();
		_myRequestList.Clear();

		_guildRequestList.Clear();
		_guildRequesterList.Clear();

		_lastRequestTime = 0;
		_lastRequestTimeForGuildReq = 0;

		_searchGuildInfo = null;
		_searchMemberList.Clear();
		_searchMemberUserList.Clear();
		_searchGuildRank = null;
	}

	/// <summary>
	/// Unlike Reset, this keeps the recommendation list, the player's own requests, both request
	/// times and the search result.
	/// </summary>
	public void ClearGuildData()
	{
		_guildInfo = null;
		_memberList.Clear();
		_memberUserList.Clear();

		_guildRequestList.Clear();
		_guildRequesterList.Clear();
	}

	public eGuildRewardReceiveStatus RewardReceiveStatus { get; set; }

	public bool NeedRequestData
	{
		get
		{
			if (_lastRequestTime == 0f || Time.realtimeSinceStartup > _lastRequestTime + 600f)// 10분
				return true;

			return false;
		}
	}

	/// <summary>
	/// Only a member whose Grade is at least SUB_MASTER ever gets true, and then only if request
	/// data was never loaded or ten minutes have passed.
	/// </summary>
	public bool NeedRequestGuildReqData
	{
		get
		{
			var myInfo = _memberList.Find(x => x.GameID == Single<GameInfo>.Instance.User.GameID);

			if (myInfo == null)
				return false;

			if (myInfo.Grade < (int)eGuildGrade.SUB_MASTER)
				return false;

			if (_lastRequestTimeForGuildReq == 0f || Time.realtimeSinceStartup > _lastRequestTimeForGuildReq + (60 * 10f))// 10분
				return true;

			return false;
		}
	}
	public Guild GuildInfo
	{
		get { return _guildInfo; }
	}

	/// <summary>
	/// Reading returns the stored flag and clears it, so the value is seen once; a second read
	/// gives false until the flag is set again.
	/// </summary>
	public bool IsDelegatedMaster
	{
		get
		{
			var isDelegatedMaster = _isDelegatedMaster;
			_isDelegatedMaster = false;
			return isDelegatedMaster;
		}
		set { _isDelegatedMaster = value; }
	}
	private bool _isDelegatedMaster = false;
	/// <summary>
	/// A null guild, or one with an empty Key, leaves the current guild unchanged.
	/// </summary>
	public void SetMyGuild(Guild guild)
	{
		if (guild != null && !string.IsNullOrEmpty(guild.Key))
		{
			_guildInfo = guild;
		}
	}

	public bool HasGuild()
	{
		return _guildInfo != null;
	}
	#region [param_guild]

	/// <summary>
	/// Without a guild, a fresh empty list is returned, so adding to it stores nothing.
	/// </summary>
	public List<GuildBuff> BuffList
	{
		get
		{
			if (_guildInfo != null)
				return _guildInfo.BuffList;

			return new List<GuildBuff>();
		}
	}

	public GuildBuff GetBuff(eGuildBuffType buffType)
	{
		if (_guildInfo != null)
			return BuffList.Find(x => x.Type == (int)buffType);

		return null;
	}


	/// <summary>
	/// Exp minus UsagePoint, floored at zero. Example: Exp 500 and UsagePoint 700 give 0, not -200.
	/// </summary>
	public int GuildPoint
	{
		get
		{
			if (_guildInfo == null)
				return 0;

			int tmp = _guildInfo.Exp - _guildInfo.UsagePoint;

			if (tmp < 0)
				tmp = 0;

			return tmp;
		}
	}

	public void SetUsagePoint(int point)
	{
		if (_guildInfo == null)
			return;

		_guildInfo.UsagePoint = point;
	}
	public List<GuildMember> MemberList
	{
		get { return _memberList; }
	}

	public int MemberCount
	{
		get { return _memberList.Count; }
	}

	public GuildMember GetMemberAt(int index)
	{
		if (index < 0 || _memberList.Count <= index)
			return null;

		return _memberList[index];
	}

	/// <summary>
	/// Returns null for an empty list or an empty gameID, and the first match otherwise.
	/// </summary>
	public GuildMember GetMember(string gameID)
	{
		if (_memberList.Count <= 0 || string.IsNullOrEmpty(gameID))
			return null;

		return _memberList.Find(x => x.GameID == gameID);
	}

	public bool IsGuildManagerOfUser()
	{
		GuildMember myData = GetMember(Single<GameInfo>.Instance.User.GameID);

		if (myData == null)
			return false;

		// True only when the current user's member entry has MASTER or SUB_MASTER grade.
		return (myData.Grade == (int)eGuildGrade.MASTER || (int)eGuildGrade.SUB_MASTER == myData.Grade);
	}

	public void SetGuildMember(List<GuildMember> memberList)
	{
		if (memberList == null || memberList.Count <= 0)
			return;

		foreach (var member in memberList)
		{
			SetGuildMember(member);
		}
	}

	public void SetGuildMember(GuildMember member)
	{
		if (member == null)
		{
			return;
		}

		if (string.IsNullOrEmpty(member.GameID))
		{
			return;
		}

		// 내 길드가 있고 현재 세팅하려는 멤버의 길드와 나의 길드가 다를 경우 return
		if (_guildInfo != null && member.GameID != Single<GameInfo>.Instance.User.GameID && member.GuildKey != _guildInfo.Key)
			return;

		// The list is re-sorted only when a member is added or changes grade, which keeps members
		// ordered by Grade from highest to lowest. List.Sort does not keep the order of equal
		// grades.
		bool isGradeUpdated = false;
		int index = _memberList.FindIndex((x) => { return x.GameID == member.GameID; });
		if (index >= 0)
		{
			if (_memberList[index].Grade != member.Grade)
				isGradeUpdated = true;

			_memberList[index] = member;
		}
		else
		{
			isGradeUpdated = true;
			_memberList.Add(member);
		}

		if (isGradeUpdated)
		{
			_memberList.Sort((x, y) =>
			{
				if (x.Grade > y.Grade)
					return -1;

				if (x.Grade < y.Grade)
					return 1;

				return 0;
			});
		}
	}

	/// <summary>
	/// Drops the member and its profile, removing only the first match in each list.
	/// </summary>
	public void RemoveGuildMember(string gameID)
	{
		if (string.IsNullOrEmpty(gameID))
			return;

		int index = _memberList.FindIndex(x => x.GameID == gameID);
		if (index >= 0)
			_memberList.RemoveAt(index);

		index = _memberUserList.FindIndex(x => x.GameID == gameID);
		if (index >= 0)
			_memberUserList.RemoveAt(index);
	}

	/// <summary>
	/// A player absent from the member list can join. Otherwise, joining needs no guild key, no
	/// cached guild, and a RestrictTime that server time has already reached.
	/// </summary>
	public bool IsAvailableJoinGuild
	{
		get
		{
			GuildMember memberInfo = _memberList.Find(x => x.GameID == Single<GameInfo>.Instance.User.GameID);
			if (memberInfo == null)
				return true;

			if (!string.IsNullOrEmpty(memberInfo.GuildKey) || _guildInfo != null)
				return false;

			if (memberInfo.RestrictTime > GameServer.Instance.CurrentServerTime())
				return false;

			return true;
		}
	}
	/// <summary>
	/// Adds a profile or replaces the one with the same GameID; null profiles and profiles without
	/// a GameID are ignored.
	/// </summary>
	public void SetMemberUserData(GuildUserInfo user)
	{
		if (user == null || string.IsNullOrEmpty(user.GameID))
			return;

		int index = _memberUserList.FindIndex(x => x.GameID == user.GameID);
		if (index >= 0)
			_memberUserList[index] = user;
		else
			_memberUserList.Add(user);
	}

	public void SetMemberUserData(List<GuildUserInfo> userList)
	{
		if (userList == null || userList.Count <= 0)
			return;

		foreach (var user in userList)
		{
			SetMemberUserData(user);
		}
	}

	public GuildUserInfo GetMemberUserData(string gameID)
	{
		if (_memberUserList == null || _memberUserList.Count <= 0 || string.IsNullOrEmpty(gameID))
			return null;

		return _memberUserList.Find(x => x.GameID == gameID);
	}
	#endregion

	#region [param_recommand]

	/// <summary>
	/// Index is relative to the window last picked by GetRandomRecommandList, so that call should
	/// come first. Example: start 4 and index 2 read entry 6.
	/// </summary>
	public Guild RecommandAt(int index)
	{
		if (index < 0)
			return null;

		int nIndex = _recommandStartIndex + index;
		if (_recommandList.Count <= nIndex)
			return null;

		return _recommandList[nIndex];
	}

	public List<Guild> GetRandomRecommandList(int count)
	{
		if (_recommandList == null || _recommandList.Count <= 0)
			return null;

		// Picks a random window of count entries. Example: 10 guilds and count 3 give range 6, so
		// the start is 0 to 5 and GetRange returns three guilds. With fewer guilds than count, the
		// start is 0 and all guilds are returned.
		int range = _recommandList.Count < count ? 0 : _recommandList.Count - count - 1;

		int startIndex = 0;

		if (range > 0)
			startIndex = UnityEngine.Random.Range(0, range);

		_recommandStartIndex = startIndex;

		return _recommandList.GetRange(startIndex, count > _recommandList.Count ? _recommandList.Count : count);
	}

	public int TotalRecommandCount
	{
		get
		{
			if (_recommandList == null)
				return 0;

			return _recommandList.Count;
		}
	}

	public void RemoveRecommand(string guildKey)
	{
		if (_recommandList == null || _recommandList.Count <= 0)
			return;

		int index = _recommandList.FindIndex(x => x.Key == guildKey);
		if (index >= 0)
			_recommandList.RemoveAt(index);
	}

	public List<GuildRequest> MyRequestList
	{
		get { return _myRequestList; }
	}

	public GuildRequest MyRequestAt(int index)
	{
		if (index < 0 || _myRequestList.Count <= index)
			return null;

		return _myRequestList[index];
	}

	/// <summary>
	/// Checks the player's own requests, not the requests sent to the guild.
	/// </summary>
	public bool IsExistsMyRequest(string guildKey)
	{
		return _myRequestList.Exists(x => x.GuildKey == guildKey);
	}

	public void RemoveMyRequest(string guildKey)
	{
		if (string.IsNullOrEmpty(guildKey) || _myRequestList.Count <= 0)
			return;

		int index = _myRequestList.FindIndex(x => x.GuildKey == guildKey);
		if (index >= 0)
			_myRequestList.RemoveAt(index);
	}

	/// <summary>
	/// Keeps only requests made by the current user that name a guild, one per GuildKey, with a
	/// newer request replacing an older one.
	/// </summary>
	public void SetMyRequest(GuildRequest request)
	{
		if (request == null || string.IsNullOrEmpty(request.GuildKey))
			return;

		if (request.GameID != Single<GameInfo>.Instance.User.GameID)
			return;

		int index = _myRequestList.FindIndex(x => x.GuildKey == request.GuildKey);
		if (index < 0)
			_myRequestList.Add(request);
		else
			_myRequestList[index] = request;
	}
	#endregion

	#region [param_request]

	public List<GuildRequest> GuildRequestList
	{
		get { return _guildRequestList; }
	}

	public GuildRequest GuildRequestAt(int index)
	{
		if (index < 0 || _guildRequestList.Count <= index)
			return null;

		return _guildRequestList[index];
	}

	public GuildRequest GetGuildRequest(string gameID)
	{
		if (_guildRequestList == null || _guildRequestList.Count <= 0 || string.IsNullOrEmpty(gameID))
			return null;

		return _guildRequestList.Find(x => x.GameID == gameID);
	}
	public int GuildRequestCount
	{
		get { return _guildRequestList.Count; }
	}

	public List<GuildUserInfo> GuildRequestUserList
	{
		get { return _guildRequesterList; }
	}

	public GuildUserInfo GetGuildRequester(string gameID)
	{
		if (_guildRequesterList == null || _guildRequesterList.Count <= 0 || string.IsNullOrEmpty(gameID))
			return null;

		return _guildRequesterList.Find(x => x.GameID == gameID);
	}

	/// <summary>
	/// Removes the request and the requester's profile for this GameID.
	/// </summary>
	public void RemoveGuildRequest(string gameID)
	{
		if (string.IsNullOrEmpty(gameID))
			return;

		int index = _guildRequestList.FindIndex(x => x.GameID == gameID);
		if (index >= 0)
			_guildRequestList.RemoveAt(index);

		index = _guildRequesterList.FindIndex(x => x.GameID == gameID);
		if (index >= 0)
			_guildRequesterList.RemoveAt(index);
	}

	/// <summary>
	/// Merges by GameID, replacing an existing entry or appending a new one, so cached requests
	/// missing from these lists stay cached.
	/// </summary>
	public void Setup(List<GuildRequest> requestList, List<GuildUserInfo> requestUserList)
	{
		#region [count check]
		if (requestUserList != null && requestUserList.Count > 0)
		{
			foreach (var user in requestUserList)
			{
				var index = _guildRequesterList.FindIndex(x => x.GameID == user.GameID);
				if (index < 0)
				{
					_guildRequesterList.Add(user);
				}
				else
				{
					_guildRequesterList[index] = user;
				}
			}
		}
		#endregion

		if (requestList != null && requestList.Count > 0)
		{
			foreach (var req in requestList)
			{
				var index = _guildRequestList.FindIndex(x => x.GameID == req.GameID);
				if (index < 0)
				{
					_guildRequestList.Add(req);
				}
				else
				{
					_guildRequestList[index] = req;
				}
			}
		}

		// Refreshed even when both lists are empty.
		_lastRequestTimeForGuildReq = Time.realtimeSinceStartup;
	}
	#endregion

	/// <summary>
	/// Non-empty server lists replace the cached ones by reference, while members are merged one by
	/// one; null or empty arguments keep what was cached.
	/// </summary>
	public void Setup(Guild myGuild, List<GuildMember> memberList, List<GuildUserInfo> memberUserList, List<Guild> recommandGuildList, List<GuildRequest> requestList,
		eNetData.Common.eGuildRewardReceiveStatus rewardReceiveStatus
		)
	{
		if (myGuild != null)
			_guildInfo = myGuild;

		// Runs after _guildInfo is set, so the guild-key filter in SetGuildMember checks members
		// against the new guild.
		SetGuildMember(memberList);

		if (memberUserList != null && memberUserList.Count > 0)
			_memberUserList = memberUserList;

		if (recommandGuildList != null && recommandGuildList.Count > 0)
		{
			_recommandList = recommandGuildList;
		}

		if (requestList != null && requestList.Count > 0)
		{
			// _myRequestList is replaced only when some request belongs to the current user;
			// otherwise it keeps its old entries.
			if (requestList.Exists(x => x.GameID == Single<GameInfo>.Instance.User.GameID))
				_myRequestList = requestList.FindAll(x => x.GameID == Single<GameInfo>.Instance.User.GameID);
		}

		_lastRequestTime = Time.realtimeSinceStartup;

		RewardReceiveStatus = rewardReceiveStatus;
	}

	public void SetSearchResult(Guild guild, List<GuildMember> memberList, List<GuildUserInfo> memberUserList, GuildRank rank)
	{
		// Writes the member count into the passed guild object before storing it.
		if (guild != null && memberList != null)
			guild.MemberNum = memberList.Count;

		if (guild != null)
			_searchGuildInfo = guild;

		// Empty lists keep the previous search data; ClearSearchResult is the way to drop it.
		if (memberList != null && memberList.Count > 0)
			_searchMemberList = memberList;

		if (memberUserList != null && memberUserList.Count > 0)
			_searchMemberUserList = memberUserList;

		if (rank != null)
			_searchGuildRank = rank;
	}

	public void ClearSearchResult()
	{
		_searchGuildInfo = null;
		_searchMemberList.Clear();
		_searchMemberUserList.Clear();
		_searchGuildRank = null;
	}

	public GuildMember GetSearchMemberAt(int index)
	{
		if (0 <= index && index < _searchMemberList.Count)
			return _searchMemberList[index];

		return null;
	}

	/// <summary>
	/// Looks only in the searched guild's profiles, never in the player's own guild.
	/// </summary>
	public GuildUserInfo GetSearchMemberUserData(string gameID)
	{
		if (!string.IsNullOrEmpty(gameID) && _searchMemberUserList.Count > 0)
		{
			return _searchMemberUserList.Find(x => x.GameID == gameID);
		}

		return null;
	}

	#endregion
}
