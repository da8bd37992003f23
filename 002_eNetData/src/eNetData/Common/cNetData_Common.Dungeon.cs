/*
 * Request and response shapes for entering and leaving dungeons, resetting clear counts,
 * auto-clear, missions and the tutorial. REQ_ classes extend REQ_BASE, and every class holds only
 * public fields.
 */
using System;
using System.Collections.Generic;

namespace eNetData.Common
{
	public class REQ_DUNGEON_CLEAR_POINT_REWARD : REQ_BASE
	{
		public int StepIndex;
	}

	public class REQ_DUNGEON_SUB_REWARD : REQ_BASE
	{
		public int DungeonID;
	}

	public class REQ_ENTER_DUNGEON : REQ_BASE
	{
		public int DungeonId;

		public int FieldId;

		public int FieldType;
	}

	public class RES_ENTER_DUNGEON
	{
		public string BattleKey;
	}

	public class REQ_INIT_CLEARCOUNT : REQ_BASE
	{
		public int DungeonId;

		public int FieldId;

		public int FieldType;
	}

	public class RES_INIT_CLEARCOUNT
	{
		public int ResCode;
	}

	public class REQ_LEAVE_DUNGEON : REQ_BASE
	{
		public string BattleData;

		/// <summary>
		/// Same name and type as the BattleKey that RES_ENTER_DUNGEON returns.
		/// </summary>
		public string BattleKey;

		/// <summary>
		/// BossClear and ClearPoint are bytes here, so each holds 0 to 255, while ClearPoint in
		/// RES_LEAVE_DUNGEON is an int.
		/// </summary>
		public byte BossClear;

		public bool Clear;

		public byte ClearPoint;

		public int ContentNo;

		public int KillCount;

		public List<DeckHero> listDeck;

		public List<ItemUseData> UseList;
	}

	public class RES_LEAVE_DUNGEON
	{
		public int ClearPoint;

		public long Gold;

		public long HeroExp;

		public List<GameItemData> ItemData;

		public List<Item> Reward;

		public bool SubMissionClear;

		/// <summary>
		/// Same ItemUseData list type as the request's UseList.
		/// </summary>
		public List<ItemUseData> UseList;

		public long UserExp;
	}

	/// <summary>
	/// Adds no field to REQ_BASE.
	/// </summary>
	public class REQ_MISSION_LOAD : REQ_BASE
	{
	}

	public class RES_MISSION_LOAD
	{
		public cUserMissionAchieve missionAchieve;

		public cUserMissionEvent missionEvent;

		public cUserMissionTime missionTime;
	}

	public class REQ_MISSION_REWARD : REQ_BASE
	{
		public int MissionIndex;

		public int MissionType;
	}

	public class RES_MISSION_REWARD
	{
		/// <summary>
		/// The status is an eMissionResCode value, not the int ResCode that the other responses
		/// use.
		/// </summary>
		public eMissionResCode ResCode;
	}

	public class REQ_TUTORIAL : REQ_BASE
	{
		public int State;

		public int Step;
	}

	public class RES_TUTORIAL
	{
		public List<Item> ChangeInfo;
	}

	public class REQ_USE_AUTOCLEAR : REQ_BASE
	{
		public int ClearCount;

		public int DungeonId;

		public int FieldId;

		public int FieldType;

		public List<ItemUseData> UseInfoList;
	}
}
