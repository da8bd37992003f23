/*
 * Stores one battle's outcome: win and give-up flags, score, the user level-up flag, and the
 * server result for each battle mode (adventure, arena, conquest, guild battle). The default
 * constructor creates empty adventure, arena and conquest results. The copy constructor builds new
 * result objects instead of sharing the source's: it copies scalar fields one by one and refills
 * each list into a new list. Copying an adventure result can also change the global adventure
 * repeat settings.
 */
using System;
using System.Collections.Generic;

using eNet = eNetData;
using eCommon = eNetData.Common;

public class BattleResultInfo
{
	/// <summary>
	/// Plain outcome flags and score copied by the copy constructor; the payload fields below hold
	/// the mode-specific server data.
	/// </summary>
	public bool						                _isWin;
	public bool						                _giveUp;
	public int						                _score;
	public bool						                _isUserLevelup;
	
	public eNetData.Common.RES_LEAVE_DUNGEON		_adventureResult;
	public eNetData.Common.RES_ARENA_BATTLE_RESULT 	_pvpResult;
	public eNetData.Common.RES_CONQUEST_BATTLE_LEAVE _conquestResult;
	public eNetData.Common.RES_GUILD_BATTLE_END		_guildbattleResult;

	/// <summary>
	/// _isUserLevelup keeps its default false, and the guild battle result is not created here and
	/// stays null.
	/// </summary>
	public BattleResultInfo()
	{
		_isWin = false;
		_giveUp = false;
		_score = 0;

		_adventureResult = new eNetData.Common.RES_LEAVE_DUNGEON();
		_pvpResult = new eNetData.Common.RES_ARENA_BATTLE_RESULT();
		_conquestResult = new eNetData.Common.RES_CONQUEST_BATTLE_LEAVE();
	}

	/// <summary>
	/// With a null source no field is assigned, so all flags are false, the score is 0 and every
	/// result is null.
	/// </summary>
	public BattleResultInfo(BattleResultInfo info)
	{
		if (info != null)
		{
			_isWin = info._isWin;
			_score = info._score;
			_giveUp = info._giveUp;
			_isUserLevelup = info._isUserLevelup;

			if (info._adventureResult != null)
			{
				// Only the listed adventure fields are copied; any other field of the new object
				// keeps the value its constructor gives it.
				_adventureResult = new eNetData.Common.RES_LEAVE_DUNGEON();
				_adventureResult.Gold = info._adventureResult.Gold;
				_adventureResult.ClearPoint = info._adventureResult.ClearPoint;
				_adventureResult.HeroExp = info._adventureResult.HeroExp;
				
				// The list is always created, even when the source list is null, so the copy never
				// holds a null list; the entries are added as they stand, without cloning.
				_adventureResult.ItemData = new List<eNetData.Common.GameItemData>();
				if (info._adventureResult.ItemData != null)
				{
					_adventureResult.ItemData.AddRange(info._adventureResult.ItemData);
				}
				
				_adventureResult.Reward = new List<eNetData.Common.Item>();
				if (info._adventureResult.Reward != null)
				{
					_adventureResult.Reward.AddRange(info._adventureResult.Reward);
				}
				
				_adventureResult.UserExp = info._adventureResult.UserExp;
				_adventureResult.SubMissionClear = info._adventureResult.SubMissionClear;

				// A clear point of 0 switches adventure repeat mode off and resets the count to 1
				// on the global GameInfo, the same reset RepeatButtonUI makes on confirm; this
				// happens whenever such a result is copied.
				if(info._adventureResult.ClearPoint == 0)
				{
					ns.Single<GameInfo>.Instance.Adventure.IsRepeatBattle = false;
					ns.Single<GameInfo>.Instance.Adventure.RepeatBattleCount = 1;
				}
			}
			
			if (info._pvpResult != null)
			{
				// Only ResultList is carried over for the arena result, refilled into a new list.
				_pvpResult = new eNetData.Common.RES_ARENA_BATTLE_RESULT();
				
				_pvpResult.ResultList = new List<eNetData.Common.ArenaMemberResult>();
				if (info._pvpResult.ResultList != null)
				{
					_pvpResult.ResultList.AddRange(info._pvpResult.ResultList);
				}
			}

			if (info._guildbattleResult != null)
			{
			    // Rewards and item data go into new lists; the four battle point values are copied
			    // directly.
			    _guildbattleResult = new eCommon.RES_GUILD_BATTLE_END();
				_guildbattleResult.Reward = new List<eNetData.Common.Item>();
				if (info._guildbattleResult.Reward != null)
				{
					_guildbattleResult.Reward.AddRange(info._guildbattleResult.Reward);
				}
				_guildbattleResult.ItemData = new List<eNetData.Common.GameItemData>();
				if (info._guildbattleResult.ItemData != null)
				{
					_guildbattleResult.ItemData.AddRange(info._guildbattleResult.ItemData);
				}
				_guildbattleResult.OldEnemyBattlePoint = info._guildbattleResult.OldEnemyBattlePoint;
				_guildbattleResult.NewEnemyBattlePoint = info._guildbattleResult.NewEnemyBattlePoint;
				_guildbattleResult.WinBattlePoint = info._guildbattleResult.WinBattlePoint;
				_guildbattleResult.OurHeroDeadPoint = info._guildbattleResult.OurHeroDeadPoint;
			}

			if (info._conquestResult != null)
			{
				// Scalar fields and the plunder mission reward fields are assigned directly, so
				// any reference values among them are shared with the source.
				_conquestResult = new eNetData.Common.RES_CONQUEST_BATTLE_LEAVE();
				_conquestResult.MapID = info._conquestResult.MapID;
				_conquestResult.AddScore = info._conquestResult.AddScore;
				_conquestResult.GetMedal = info._conquestResult.GetMedal;
				_conquestResult.LastScore = info._conquestResult.LastScore;
				_conquestResult.Win = info._conquestResult.Win;
				_conquestResult.Lose = info._conquestResult.Lose;
				_conquestResult.LastAttackLog = info._conquestResult.LastAttackLog;
				_conquestResult.LastAttackMapID = info._conquestResult.LastAttackMapID;
				_conquestResult.LastAttackTimeTS = info._conquestResult.LastAttackTimeTS;
				_conquestResult.PlunderMissionResetTime = info._conquestResult.PlunderMissionResetTime;
				_conquestResult.PlunderMissionRewardCount = info._conquestResult.PlunderMissionRewardCount;
				_conquestResult.PlunderMissionRewardItem = info._conquestResult.PlunderMissionRewardItem;
				_conquestResult.PlunderMissionRewardShowItem = info._conquestResult.PlunderMissionRewardShowItem;

				// Log is always a new object; when the source log is null its fields keep their
				// default values.
				_conquestResult.Log = new eCommon.ConquestBattleLog();

				if(info._conquestResult.Log != null)
				{
					_conquestResult.Log.TimeTS = info._conquestResult.Log.TimeTS;
					_conquestResult.Log.TLevel = info._conquestResult.Log.TLevel;
					_conquestResult.Log.TMasterId = info._conquestResult.Log.TMasterId;
					_conquestResult.Log.TMasterLv = info._conquestResult.Log.TMasterLv;
					_conquestResult.Log.TScore = info._conquestResult.Log.TScore;
					_conquestResult.Log.TGrade = info._conquestResult.Log.TGrade;
					_conquestResult.Log.BattleType = info._conquestResult.Log.BattleType;
					_conquestResult.Log.MapID = info._conquestResult.Log.MapID;
					_conquestResult.Log.MapCount = info._conquestResult.Log.MapCount;
					_conquestResult.Log.TGameID = info._conquestResult.Log.TGameID;
					_conquestResult.Log.TName = info._conquestResult.Log.TName;
					_conquestResult.Log.MatchID = info._conquestResult.Log.MatchID;
					_conquestResult.Log.LogID = info._conquestResult.Log.LogID;
					_conquestResult.Log.Revenge = info._conquestResult.Log.Revenge;
					_conquestResult.Log.Win = info._conquestResult.Log.Win;
				}

				// ReardList and ItemList follow the same rule: a new list that is empty when the
				// source list is null.
				_conquestResult.ReardList = new List<eNetData.Common.GameItemData>();
				if (info._conquestResult.ReardList != null)
				{
					_conquestResult.ReardList.AddRange(info._conquestResult.ReardList);
				}

				_conquestResult.ItemList = new List<eNetData.Common.Item>();
				if (info._conquestResult.ItemList != null)
				{
					_conquestResult.ItemList.AddRange(info._conquestResult.ItemList);
				}
			}
		}
	}
}
