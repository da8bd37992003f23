/*
 * Request and response shapes for friend invites, presents, recommendations and search. Each REQ_
 * class extends REQ_BASE, and every class holds only public fields.
 */
using System;
using System.Collections.Generic;

namespace eNetData.Common
{
	public class REQ_FRIEND_CLOSE : REQ_BASE
	{
		public string FriendKey;
	}

	public class RES_FRIEND_CLOSE
	{
		public int ResCode;
	}

	/// <summary>
	/// Has no RES_ class of the same name, and neither does REQ_SOCIAL_INVITE at the end of the
	/// file.
	/// </summary>
	public class REQ_FRIEND_GROUP_INVITE : REQ_BASE
	{
		public int InviteCount;
	}

	public class REQ_FRIEND_INVITE : REQ_BASE
	{
		public string Name;

		public int Type;
	}

	public class RES_FRIEND_INVITE
	{
		public int ResCode;
	}

	public class REQ_FRIEND_INVITE_RESULT : REQ_BASE
	{
		public string FriendKey;

		public int Type;
	}

	public class RES_FRIEND_INVITE_RESULT
	{
		public FriendData Data;

		public int ResCode;
	}

	public class REQ_FRIEND_PRESENT : REQ_BASE
	{
		public string FriendKey;
	}

	public class RES_FRIEND_PRESENT
	{
		public long NextTime;

		public int ResCode;
	}

	public class REQ_FRIEND_RECOMMAND : REQ_BASE
	{
		public string Name;
	}

	/// <summary>
	/// Declares no members, so an instance carries no data back.
	/// </summary>
	public class RES_FRIEND_RECOMMAND
	{
	}

	public class REQ_FRIEND_RECOMMAND_LIST : REQ_BASE
	{
	}

	public class RES_FRIEND_RECOMMAND_LIST
	{
		public List<FriendInvite> List;
	}

	public class REQ_FRIEND_SEARCH : REQ_BASE
	{
		public string Name;

		public int Type;
	}

	public class RES_FRIEND_SEARCH
	{
		public int CGrade;

		public string GameID;

		/// <summary>
		/// Carried as a long, as NextTime is in RES_FRIEND_PRESENT.
		/// </summary>
		public long LastLogin;

		public int Level;

		public int MasterIdx;

		public string Name;

		public int ResCode;
	}

	public class REQ_SOCIAL_INVITE : REQ_BASE
	{
	}
}
