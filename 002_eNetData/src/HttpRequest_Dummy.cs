/*
 * Answers the client's HTTP requests inside the process instead of over the network. Initialize
 * maps each eHttpRequestUrl to one creator method; Request runs that creator, which unpacks the
 * request, checks it against the player's state in GameInfo and the DbManager tables, builds an
 * answer and packs it into a RES_BASE. Request then hands the answer and its result type to the
 * callback at once. Per-instance fields carry state from one request to the next: accounts saved
 * as JSON in the persistent data folder, a post box that rewards go to, and the dungeon, conquest,
 * arena, guild, mission, shop and explore records. Join or Login must come first, because options,
 * tutorial steps, coupons and withdrawal act on the session account they set, and the static
 * settings let a host process link several instances.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using eNetData.Common;
using ns;

/// <summary>
/// Initialize must run before Request: while the creator table is empty every request finds no
/// creator and the callback gets ERROR_FAIL with a null answer.
/// </summary>
public class HttpRequest_Dummy : HttpRequest
{
    /// <summary>
    /// A creator gets the raw request and returns the packed answer, or null to refuse; a null
    /// return makes Request report ERROR_FAIL. A refusal with a code of its own is still a packed
    /// answer whose ResType is not ERROR_SUCCESS, such as the ERROR_BUY_FAIL answers of the shops.
    /// </summary>
    private delegate eNetData.Common.RES_BASE DummyDataCreator(eNetData.Common.REQ_DATA data);

    /// <summary>
    /// Filled once by Initialize with one creator per url; Dictionary.Add throws on a repeated key,
    /// so no url can be registered twice.
    /// </summary>
    private Dictionary<eNetData.Common.eHttpRequestUrl, DummyDataCreator> _creators = new Dictionary<eNetData.Common.eHttpRequestUrl, DummyDataCreator>();

    /// <summary>
    /// The next hero key handed out; CreateHeroKey returns it and moves it on by one, so keys run
    /// 1, 2, 3 and are never reused. The starting heroes of the HERO game data and the heroes of
    /// conquest opponents draw from this one series.
    /// </summary>
    private long _nextHeroKey = 1;

    /// <summary>
    /// The next item key, handed out the same way by CreateItemKey to starting equipment, inventory
    /// items, dungeon rewards, summons, post items and shop items, so no two items made by this
    /// instance share a key.
    /// </summary>
    private long _nextItemKey = 1;

    /// <summary>
    /// The users of the arena rankings answered so far, by GameID.
    /// </summary>
    private Dictionary<string, eNetData.Common.RankData> _rankedUsers = new Dictionary<string, eNetData.Common.RankData>();

    /// <summary>
    /// The arena modes whose season reward has been given.
    /// </summary>
    private HashSet<int> _arenaRewardsGiven = new HashSet<int>();

    /// <summary>
    /// The arena invites sent so far, by "invited name/mode".
    /// </summary>
    private Dictionary<string, List<eNetData.Common.ArenaInvite>> _arenaInvites = new Dictionary<string, List<eNetData.Common.ArenaInvite>>();

    /// <summary>
    /// The server's other users: ten friends (levels 10..19, CGrade 1..10, game IDs "10000" to
    /// "10009", GameFriend_1 to GameFriend_10), five who invited the player (levels 5..9, CGrade 20
    /// falling to 16, "20000" to "20004", RequestUser_1 to RequestUser_5) and five others whom
    /// search and the recommend list find (levels 20..24, CGrade 5, "30000" to "30004", GameUser_1
    /// to GameUser_5). MasterIDX cycles through six heroes. Built on first use.
    /// </summary>
    private List<eNetData.Common.FriendInvite> _users;

    /// <summary>
    /// The events' state: the last play-time step rewarded (its step, 0 for none) and when the next
    /// is ready, when the special attendance reward can next be taken, the attendance day reached
    /// and when it was counted (server time, seconds).
    /// </summary>
    private int _playTimeRewardIndex = 0;
    /// <summary>
    /// Zero until the first PLAYTIME_EVENT load starts the first step's timer; zero again once the
    /// last step has been rewarded.
    /// </summary>
    private long _playTimeNextRewardTs = 0;
    /// <summary>
    /// Zero means the special attendance reward may be taken at once; each taking sets it a day
    /// ahead.
    /// </summary>
    private long _specialAttendanceNextTs = 0;
    /// <summary>
    /// Zero before the first attendance counted; afterwards a 1-based day that wraps round the
    /// attendance rows.
    /// </summary>
    private int _attendanceDay = 0;
    /// <summary>
    /// The server time of the last attendance counted; a new day counts only 24 hours after it.
    /// </summary>
    private long _attendanceTs = 0;

    /// <summary>The reward steps taken of the level-up package 1 that the player holds.</summary>
    private List<int> _packageRewardSteps = new List<int> { 1 };

    /// <summary>The missions' records by "type:index".</summary>
    private Dictionary<string, eNetData.Common.MissionData> _missions = new Dictionary<string, eNetData.Common.MissionData>();

    /// <summary>The names the player has invited, so that a second invite is refused.</summary>
    private List<string> _invitedNames = new List<string>();

    /// <summary>The post box, until each post is claimed (null before its first use), and the last post ID given.</summary>
    private List<eNetData.Common.PostData> _posts;
    /// <summary>
    /// Post IDs are pre-incremented from here, so the first post is 1 and a claimed post's ID is
    /// never given again.
    /// </summary>
    private long _lastPostID = 0;

    /// <summary>
    /// The lobby/chat TCP server's address as "host:port", set by a test; empty means no TCP server.
    /// </summary>
    public static string TcpServerSetting = string.Empty;

    /// <summary>
    /// The arena server that pairs the players asking for a match (the lobby server beside the game server stand-in):
    /// given the asking player's GameID, the key of the match asked for and whether the player may wait under it, it
    /// answers the host's GameID, or null when no match is made and the player does not wait. Null: no arena server.
    /// </summary>
    public static System.Func<string, string, bool, string> ArenaMatchSetting = null;

    /// <summary>The last friendly match PIN given out, one series for every account that the process serves.</summary>
    private static int _lastArenaPin = 1000;

    /// <summary>The arena battles that this account has hosted.</summary>
    private int _arenaBattles = 0;

    /// <summary>
    /// The account's arena record by mode (eArenaMatchMode: ranked, fair), as the battles reported count it, and the mode
    /// of the last match hosted.
    /// </summary>
    private int[] _arenaWins = new int[2];
    /// <summary>
    /// Indexed by eArenaMatchMode like _arenaWins; ArenaBattleResult adds to the slot of
    /// _arenaMode.
    /// </summary>
    private int[] _arenaLoses = new int[2];
    /// <summary>
    /// The current run of wins per mode; a loss sets it back to 0.
    /// </summary>
    private int[] _arenaSuccessiveWins = new int[2];
    /// <summary>
    /// Set by ArenaMatch from the request's ModeType and used as the index of the three record
    /// arrays when the battle result comes, so the result is counted under the mode of the last
    /// match asked for.
    /// </summary>
    private int _arenaMode = 0;

    /// <summary>The user's fields and dungeons (clears, stars, plays today), and the dungeon entries by battle key.</summary>
    private eNetData.Common.SendDungeonInfo _dungeonData;
    /// <summary>
    /// Each open entry is kept from EnterDungeon until its LeaveDungeon, which removes it; a battle
    /// key that is not here is refused on leave.
    /// </summary>
    private Dictionary<string, eNetData.Common.REQ_ENTER_DUNGEON> _dungeonEntries = new Dictionary<string, eNetData.Common.REQ_ENTER_DUNGEON>();

    /// <summary>
    /// The shop products bought with game money, counted by shop index: the buy list handed back with the in-app list.
    /// </summary>
    private Dictionary<string, int> _shopBuyCounts = new Dictionary<string, int>();

    /// <summary>
    /// Each content shop's selling list, reset time and paid refresh count, by shop type.
    /// </summary>
    private Dictionary<int, eNetData.Common.ContentShop> _contentShops = new Dictionary<int, eNetData.Common.ContentShop>();

    /// <summary>
    /// The explore floors with their heroes, times and early finishes, by explore id.
    /// </summary>
    private Dictionary<int, eNetData.Common.RES_EXPLORE_LIST_DATA> _exploreFloors = new Dictionary<int, eNetData.Common.RES_EXPLORE_LIST_DATA>();

    /// <summary>
    /// The heroes on offer for persuasion, drawn from the persuade table until their reset time; null before the first
    /// request.
    /// </summary>
    private eNetData.Common.PersuadeData _persuade = null;

    /// <summary>
    /// The request that the last Request's creator read and the answer it wrote, for a server that keeps its own
    /// state (the game server stand-in) to apply as the client does.
    /// </summary>
    public eNetData.Common.REQ_BASE LastRequest { get; private set; }
    /// <summary>
    /// Request clears both at its start. LastRequest is set as soon as a creator unpacks, even if
    /// the creator then refuses, while LastAnswer is set only when Pack receives a non-null object,
    /// so a refused request leaves LastAnswer null.
    /// </summary>
    public object LastAnswer { get; private set; }

    /// <summary>
    /// Nothing to set up here; the creators are registered by Initialize.
    /// </summary>
    public HttpRequest_Dummy()
    {

    }

    /// <summary>
    /// The MonoBehaviour argument is not read. Registration happens only while the table is empty,
    /// so calling Initialize again adds nothing and does not throw on the keys already present.
    /// </summary>
    public override void Initialize(MonoBehaviour obj)
    {
        if (_creators.Count <= 0)
        {
            _creators.Add(eHttpRequestUrl.ReqTcpServerInfo, dummy_TcpServerInfo);
            _creators.Add(eHttpRequestUrl.WcIsMember, dummy_IsMember);
            _creators.Add(eHttpRequestUrl.WcJoin, dummy_Join);
            _creators.Add(eHttpRequestUrl.WcLogin, dummy_Login);
            _creators.Add(eHttpRequestUrl.WcGetGameData, dummy_GetGameData);
            _creators.Add(eHttpRequestUrl.ReqAttandanceEvent, dummy_AttendanceEvent);
            _creators.Add(eHttpRequestUrl.WcEventGet, dummy_PlayTimeEventReward);
            _creators.Add(eHttpRequestUrl.WcWithdraw, dummy_Withdraw);
            _creators.Add(eHttpRequestUrl.WcGameOption, dummy_GameOption);
            _creators.Add(eHttpRequestUrl.PostList, dummy_PostList);
            _creators.Add(eHttpRequestUrl.PostItemGet, dummy_GetPostItem);
            _creators.Add(eHttpRequestUrl.WcUseHeroPieces, dummy_UseHeroPiece);
            _creators.Add(eHttpRequestUrl.WcEnchantHero, dummy_EnchantHero);
            _creators.Add(eHttpRequestUrl.WcConquestSaveDeck, dummy_SaveHeroDeck);
            _creators.Add(eHttpRequestUrl.WcGetPersuadeData, dummy_GetPersuadeData);
            _creators.Add(eHttpRequestUrl.WcResetPersuadeData, dummy_ResetPersuadeData);
            _creators.Add(eHttpRequestUrl.WcTryPersuade, dummy_TryPersuade);
            _creators.Add(eHttpRequestUrl.WcEquipItem, dummy_EquipItem);
            _creators.Add(eHttpRequestUrl.WcSellItem, dummy_SellItem);
            _creators.Add(eHttpRequestUrl.WcSkillLevelUp, dummy_SkillLevelUp);
            _creators.Add(eHttpRequestUrl.WcEnterDungeon, dummy_EnterDungeon);
            _creators.Add(eHttpRequestUrl.WcLeaveDungeon, dummy_LeaveDungeon);
            _creators.Add(eHttpRequestUrl.WcInitClearCount, dummy_InitClearCount);
            _creators.Add(eHttpRequestUrl.WcUseAutoClear, dummy_UseAutoClear);
            _creators.Add(eHttpRequestUrl.DungenClearPointReward, dummy_DungeonClearPointReward);
            _creators.Add(eHttpRequestUrl.DungeonSubMissionReward, dummy_DungoenSubMissionReward);
            _creators.Add(eHttpRequestUrl.ReqArenaMatchCheck, dummy_ArenaMatchCheck);
            _creators.Add(eHttpRequestUrl.ReqArenaMatch, dummy_ArenaMatch);
            _creators.Add(eHttpRequestUrl.ReqArenaBattleResult, dummy_ArenaBattleResult);
            _creators.Add(eHttpRequestUrl.ReqRankData, dummy_RankData);
            // Every user detail request goes to the arena variant, which also finds the server's
            // friend and invite users by GameID.
            _creators.Add(eHttpRequestUrl.WcDetailInfo, dummy_TargetDetailInfoArena);
            _creators.Add(eHttpRequestUrl.WcGetArenaReward, dummy_ArenaReward);
            _creators.Add(eHttpRequestUrl.WcArenaInvite, dummy_ArenaInvite);
            _creators.Add(eHttpRequestUrl.WcArenaInviteList, dummy_ArenaInviteList);
            _creators.Add(eHttpRequestUrl.WcConquestMatch, dummy_ConquestMatch);
            _creators.Add(eHttpRequestUrl.WcConquestReMatch, dummy_ConquestRematch);
            _creators.Add(eHttpRequestUrl.WcConquestBattle, dummy_ConquestBattle);
            _creators.Add(eHttpRequestUrl.WcConquestBattleLeave, dummy_ConquestBattleLeave);
            _creators.Add(eHttpRequestUrl.WcConquestDailyItem, dummy_ConquestDailyReward);
            _creators.Add(eHttpRequestUrl.WcConquestSeasonReward, dummy_ConquestSeasonReward);
            _creators.Add(eHttpRequestUrl.WcShopItemBuy, dummy_ItemBuy);
            _creators.Add(eHttpRequestUrl.WcMissionLoad, dummy_MissionData);
            _creators.Add(eHttpRequestUrl.WcStartSocketGathering, dummy_StartSocketGathering);
            _creators.Add(eHttpRequestUrl.WcEndSocketGathering, dummy_EndSocketGathering);
            _creators.Add(eHttpRequestUrl.WcEnchantEquipment, dummy_ItemInfuse);
            _creators.Add(eHttpRequestUrl.WcTutorial, dummy_Tutorial);
            _creators.Add(eHttpRequestUrl.WcFriendSearch, dummy_FriendSearch);
            _creators.Add(eHttpRequestUrl.WcFriendInvite, dummy_FriendInvite);
            _creators.Add(eHttpRequestUrl.WcFriendInviteResult, dummy_FriendInviteResult);
            _creators.Add(eHttpRequestUrl.WcFriendClose, dummy_FriendRemove);
            _creators.Add(eHttpRequestUrl.WcFriendPresent, dummy_FriendPresent);
            _creators.Add(eHttpRequestUrl.WcFriendRecommand, dummy_RecommendFriend);
            _creators.Add(eHttpRequestUrl.WcFriendRecommandList, dummy_RecommendedFriendList);
            _creators.Add(eHttpRequestUrl.WcGetGuildRanking, dummy_GuildRanking);
            _creators.Add(eHttpRequestUrl.WcGetGuildRankReward, dummy_GuildRankReward);
            _creators.Add(eHttpRequestUrl.WcGetMyGuildInfo, dummy_MyGuildInfo);
            _creators.Add(eHttpRequestUrl.WcGetGuildInfo, dummy_GuildInfo);
            _creators.Add(eHttpRequestUrl.WcMakeGuild, dummy_MakeGuild);
            _creators.Add(eHttpRequestUrl.WcChangeGuildMemberGrade, dummy_ChangeGuildMemberGrade);
            _creators.Add(eHttpRequestUrl.WcJoinGuild, dummy_JoinGuild);
            _creators.Add(eHttpRequestUrl.WcHandleGuildJoinRequest, dummy_HandleJoinRequest);
            _creators.Add(eHttpRequestUrl.WcFireGuildMember, dummy_FireGuildMember);
            _creators.Add(eHttpRequestUrl.WcCancelJoinGuildRequest, dummy_CancelJoinGuildRequest);
            _creators.Add(eHttpRequestUrl.WcModifyGuildInfo, dummy_ModifyGuildInfo);
            _creators.Add(eHttpRequestUrl.WcRemoveGuild, dummy_RemoveGuild);
            _creators.Add(eHttpRequestUrl.WcLeaveGuild, dummy_LeaveGuild);
            _creators.Add(eHttpRequestUrl.WcGetGuildRaidList, dummy_GetGuildRaidList);
            _creators.Add(eHttpRequestUrl.WcOpenGuildRaid, dummy_OpenGuildRaid);
            _creators.Add(eHttpRequestUrl.WcLockGuildRaid, dummy_LockGuildRaid);
            _creators.Add(eHttpRequestUrl.WcStartGuildRaid, dummy_StartGuildRaid);
            _creators.Add(eHttpRequestUrl.WcEndGuildRaid, dummy_EndGuildRaid);
            _creators.Add(eHttpRequestUrl.WcRewardGuildRaid, dummy_RewardGuildRaid);
            _creators.Add(eHttpRequestUrl.WcSummonItem, dummy_ItemSummon);
            _creators.Add(eHttpRequestUrl.WcRegisterCoupon, dummy_RegisterCoupon);
            _creators.Add(eHttpRequestUrl.WcSocialInvite, dummy_SocialInvite);
            _creators.Add(eHttpRequestUrl.WcSocialGroupInvite, dummy_SocialGroupInvite);
            _creators.Add(eHttpRequestUrl.WcInappList, dummy_InappList);
            _creators.Add(eHttpRequestUrl.WcShopPackageGet, dummy_LevelUpPackage_GetReward);
            _creators.Add(eHttpRequestUrl.WcDayOfToday, dummy_DayOfToday);

            // shops, explore and trade
            _creators.Add(eHttpRequestUrl.WcContentShopRefresh, dummy_ContentShopRefresh);
            // The content shop creators share the per-type shop state that GetContentShop creates
            // on first use.
            _creators.Add(eHttpRequestUrl.WcContentShopItemBuy, dummy_ContentShopBuy);
            _creators.Add(eHttpRequestUrl.WcExploreList, dummy_ExploreList);
            _creators.Add(eHttpRequestUrl.WcStartExplore, dummy_StartExplore);
            _creators.Add(eHttpRequestUrl.WcEndExplore, dummy_EndExplore);
            _creators.Add(eHttpRequestUrl.WcStartTrade, dummy_StartTrade);

            // heroes: master hero, soul-stone purchase, skill point charge, wake-up reward
            _creators.Add(eHttpRequestUrl.WcChangeMasterHero, dummy_ChangeMasterHero);
            // These hero creators only check the request against GameInfo and answer the change;
            // the client applies it.
            _creators.Add(eHttpRequestUrl.WcHeroPieceGotcha, dummy_HeroPieceGotcha);
            _creators.Add(eHttpRequestUrl.WcSkillPointCharge, dummy_SkillPointCharge);
            _creators.Add(eHttpRequestUrl.HeroWakeupReward, dummy_HeroWakeupReward);

            // items: use, take off, socket attach, composite and promotion
            _creators.Add(eHttpRequestUrl.WcItemUse, dummy_ItemUse);
            // The item creators find equipment worn or in the bag through FindEquipment.
            _creators.Add(eHttpRequestUrl.WcTakeOffItem, dummy_TakeOffItem);
            _creators.Add(eHttpRequestUrl.WcAttachSocket, dummy_AttachSocket);
            _creators.Add(eHttpRequestUrl.WcItemCombine, dummy_ItemCombine);
            _creators.Add(eHttpRequestUrl.WcUpgradeItem, dummy_ItemUpgrade);

            // conquest
            _creators.Add(eHttpRequestUrl.WcConquestResetMission, dummy_ConquestResetMission);
            // The conquest creators read and write the conquest fields declared above
            // dummy_ConquestMatch.
            _creators.Add(eHttpRequestUrl.WcConquestGetReward, dummy_ConquestGetReward);
            _creators.Add(eHttpRequestUrl.WcConquestLogInfo, dummy_ConquestLogInfo);
            _creators.Add(eHttpRequestUrl.WcConquestHpRecover, dummy_ConquestHpRecover);

            // guild
            _creators.Add(eHttpRequestUrl.WcSearchGuild, dummy_SearchGuild);
            // The guild battle creators share one GuildBattleRound, renewed each hour of game
            // time.
            _creators.Add(eHttpRequestUrl.WcUpgradeGuildBuff, dummy_UpgradeGuildBuff);
            _creators.Add(eHttpRequestUrl.WcGuildBattleInfo, dummy_GuildBattleInfo);
            _creators.Add(eHttpRequestUrl.WcGuildBattleApply, dummy_GuildBattleApply);
            _creators.Add(eHttpRequestUrl.WcGuildBattleEnter, dummy_GuildBattleEnter);
            _creators.Add(eHttpRequestUrl.WcGuildBattleStart, dummy_GuildBattleStart);
            _creators.Add(eHttpRequestUrl.WcGuildBattleEnd, dummy_GuildBattleEnd);
            _creators.Add(eHttpRequestUrl.WcGuildBattleSelectUnit, dummy_GuildBattleSelectUnit);
            _creators.Add(eHttpRequestUrl.WcGuildBattleResetUnit, dummy_GuildBattleResetUnit);
            _creators.Add(eHttpRequestUrl.WcGuildBattleSetDeck, dummy_GuildBattleSetDeck);
            _creators.Add(eHttpRequestUrl.WcGuildBattleReward, dummy_GuildBattleReward);

            // social: chat notices, mission rewards, special attendance
            _creators.Add(eHttpRequestUrl.WcGameNoticeList, dummy_GameNotice);
            // Mission rewards depend on the records that WcMissionLoad made; a reward asked for
            // before any load finds no record.
            _creators.Add(eHttpRequestUrl.WcMissionReward, dummy_MissionReward);
            _creators.Add(eHttpRequestUrl.ReqSpecialAttandanceEvent, dummy_SpecialAttendance);

            // pvp: arena matching through the arena server
            _creators.Add(eHttpRequestUrl.WcArenaTargetFind, dummy_ArenaTargetFind);
        }
    }

    public override void Update()
    {

    }

    /// <summary>
    /// The whole round trip is synchronous: the creator runs and the callback fires before Request
    /// returns, so callers see the answer within this call.
    /// </summary>
    public override void Request(eHttpRequestUrl url, eNetData.Common.REQ_DATA data, HttpResponseCallback cb)
    {
        eNetData.Common.RES_BASE res = null;
        // Cleared first so that a request that reaches no creator does not leave the previous
        // request's data visible.
        LastRequest = null;
        LastAnswer = null;

        // A null payload reaches no creator and is answered as ERROR_FAIL.
        if (data != null)
        {
            DummyDataCreator creator = null;
            // A url with no creator leaves res null, which also becomes ERROR_FAIL.
            if (_creators.TryGetValue(url, out creator))
            {
                res = creator(data);
            }
        }

        // Without a callback the answer is built and then dropped; the creator's side effects on
        // state still happen.
        if (cb != null)
        {
            // Any null answer, from no creator or from a refusing one, reports ERROR_FAIL.
            eResType resType = eResType.ERROR_FAIL;
            if (res != null)
            {
                resType = res.ResType;
            }

            // The third argument is always 0 here.
            cb(res, resType, 0.0f);
        }
    }

    /// <summary>
    /// Post-increment: the first call returns 1, the second 2.
    /// </summary>
    private long CreateHeroKey()
    {
        long result = _nextHeroKey;
        _nextHeroKey += 1;
        return result;
    }

    /// <summary>
    /// Same scheme as CreateHeroKey with its own counter, so hero and item keys may hold the same
    /// numbers.
    /// </summary>
    private long CreateItemKey()
    {
        long result = _nextItemKey;
        _nextItemKey += 1;
        return result;
    }

    /// <summary>
    /// The list is built once and kept, so every request sees the same users in the same order; the
    /// FRIEND game data and the recommend list rely on that order.
    /// </summary>
    private List<eNetData.Common.FriendInvite> Users()
    {
        if (_users == null)
        {
            // MasterIDX cycles through these six by the index within the group.
            int[] dummyMasterIndex = { 1001, 3001, 3002, 5002, 1003, 1002 };
            _users = new List<eNetData.Common.FriendInvite>();
            for (int ii = 0; ii < 20; ++ii)
            {
                eNetData.Common.FriendInvite user = new eNetData.Common.FriendInvite();
                // Users 0 to 9 fall in group 0, 10 to 14 in group 1, 15 to 19 in group 2.
                int group = (ii < 10) ? 0 : (ii < 15) ? 1 : 2;
                // The position within the group: user 12 is position 2 of group 1.
                int indexInGroup = (group == 0) ? ii : (group == 1) ? ii - 10 : ii - 15;
                // For user 12: (1 + 1) * 10000 + 2 gives "20002".
                user.FriendGameID = ((group + 1) * 10000 + indexInGroup).ToString();
                // User 12 is named RequestUser_3, since names count from 1.
                user.FriendName = string.Format((group == 0) ? "GameFriend_{0}" : (group == 1) ? "RequestUser_{0}" : "GameUser_{0}", indexInGroup + 1);
                // User 12 gets level 5 + 2 = 7.
                user.Level = (group == 0) ? 10 + indexInGroup : (group == 1) ? 5 + indexInGroup : 20 + indexInGroup;
                // User 12 gets entry 2 of the six, 3002; a position of 6 or more would wrap, but
                // no group is that large past the first.
                user.MasterIDX = dummyMasterIndex[indexInGroup % dummyMasterIndex.Length];
                // User 12 gets CGrade 20 - 2 = 18; every user of group 2 gets 5.
                user.CGrade = (group == 0) ? 1 + indexInGroup : (group == 1) ? 20 - indexInGroup : 5;
                user.InviteTs = 0;
                _users.Add(user);
            }
        }
        return _users;
    }

    /// <summary>
    /// The server's record of a mission of that type and index, made on first use and kept with its
    /// reward taken; its progress is set to value, complete at goalValue.
    /// </summary>
    private eNetData.Common.MissionData MissionRecord(eMissionType type, int index, int value, int goalValue)
    {
        // The key ties load and reward together: dummy_MissionReward looks the record up by the
        // same key.
        string key = MissionKey((int)type, index);
        eNetData.Common.MissionData mission = null;
        // The record is made on the first load and kept, so IsReward survives later loads.
        if (_missions.TryGetValue(key, out mission) == false)
        {
            mission = new eNetData.Common.MissionData();
            mission.Index = index;
            _missions.Add(key, mission);
        }
        // Progress is replaced on every load, not added to.
        mission.Value = value;
        // Once its reward is taken a mission stays complete whatever its value; otherwise a value
        // of 3 against a goal of 5 leaves it incomplete.
        mission.IsCompleted = mission.IsReward || value >= goalValue;
        // The completion popup flag simply mirrors completion.
        mission.IsComletedPopup = mission.IsCompleted;
        return mission;
    }

    /// <summary>The key of a mission's record: its type and index.</summary>
    private string MissionKey(int type, int index)
    {
        // A type whose int value is 2 with index 15 gives "2:15".
        return string.Format("{0}:{1}", type, index);
    }

    /// <summary>The server's user with that game ID (byID) or name, or null.</summary>
    private eNetData.Common.FriendInvite FindUser(string key, bool byID)
    {
        // The first user whose game ID (byID) or name equals the key, compared case-sensitively;
        // null when none matches.
        return Users().Find(user => (byID ? user.FriendGameID : user.FriendName) == key);
    }

    /// <summary>
    /// An item comes with as many empty sockets as its table row allows; an unknown index has none.
    /// </summary>
    private int SocketCount(int itemIndex)
    {
        // An unknown index has no table row and so no sockets.
        ItemInfo itemInfo = DbManager.Instance._data_Item_List.GetData(itemIndex);
        // The socket count is the item row's limit_socket; a row of 3 gives three empty sockets.
        return (itemInfo != null) ? itemInfo.limit_socket : 0;
    }

    /// <summary>
    /// An equipment item the request names: worn by the hero when a hero key is given, otherwise in
    /// the bag. Null when it is not there.
    /// </summary>
    private ItemSlot FindEquipment(long heroID, long itemID)
    {
        // A positive hero key searches that hero's equipment; zero or less searches the bag.
        if (heroID > 0)
        {
            HeroSlot hero = Single<GameInfo>.Instance.HeroInven.GetHero_ByKey(heroID);
            // A missing or empty hero slot gives null rather than searching the bag.
            return (hero != null && hero.IsEmpty() == false) ? hero.GetEquipItem_ByID(itemID) : null;
        }

        // The bag item with that item ID, or whatever GetItem_byItemID gives when there is none.
        return Single<GameInfo>.Instance.ItemInven.GetItem_byItemID(itemID);
    }

    /// <summary>
    /// One of the rows, drawn by its weight; the last row when the draw passes them all.
    /// </summary>
    private T PickByWeight<T>(List<T> rows, Func<T, int> weight)
    {
        // The weights are added up first so the draw can fall anywhere in their total.
        int total = 0;
        rows.ForEach(row => total += weight(row));

        // Random.Range with ints excludes its upper bound, so pick runs from 0 to total - 1.
        int pick = UnityEngine.Random.Range(0, total);

        // Walks the rows, taking a row's weight off pick until pick falls within a row: with
        // weights 3 and 1, picks 0 to 2 take the first row and 3 the second.
        foreach (T row in rows)
        {
            if (pick < weight(row))
            {
                return row;
            }

            // Lowering pick by each passed row's weight keeps it relative to the next row.
            pick -= weight(row);
        }

        // Reached when the walk passes every row, as happens when every weight is zero.
        return rows[rows.Count - 1];
    }

    private eNetData.Common.RES_BASE Pack(object data, eNetData.Common.eResType res1 = eResType.ERROR_SUCCESS, eNetData.Common.eSubResType res2 = default(eNetData.Common.eSubResType))
    {
        // A null data object gives a null answer, which Request reports as ERROR_FAIL.
        eNetData.Common.RES_BASE res = null;

        if (data != null)
        {
            // Recorded before packing so that a host reading LastAnswer sees the object the
            // creator built, not its packed form.
            LastAnswer = data;
            res = new eNetData.Common.RES_BASE();
            // The answer object goes into ResData through HttpData.Pack, the counterpart of the
            // HttpData.Unpack used on requests.
            res.ResData = HttpData.Pack(data);
            res.ResType = res1;
            // When not given, the sub result is the enum's default value.
            res.SubResType = res2;
        }

        return res;
    }

    private T Unpack<T>(eNetData.Common.REQ_DATA data) where T : class
    {
        if (data != null)
        {
            // The request body is read from data.Data as the type the creator asks for.
            T req = HttpData.Unpack<T>(data.Data);
            // Requests that are not REQ_BASE leave LastRequest null because of the as cast.
            LastRequest = req as eNetData.Common.REQ_BASE;
            return req;
        }

        return null;
    }

    /// <summary>
    /// Builds the fresh profile used by both join and login, with fixed starting resources: 250000
    /// gold, 5 social points, 10 skill points, level 5, the full stamina of that level and tutorial step 0.
    /// </summary>
    private eNetData.Common.UserData CreateUserData(string name = null)
    {
        // A fresh object on every call, so join and login never share a profile instance.
        eNetData.Common.UserData newData = new eNetData.Common.UserData();

        newData.EnablePush = true;
        newData.Exp = 0;
        newData.Gold = 250000;
        newData.SocialPoint = 5;
        newData.SkillPoint = 10;
        newData.Level = 5;
        newData.Tutorial = 0;
        // Stamina starts at the maxStamina of the level-5 row of the user level table.
        newData.Stamina = DbManager.Instance._data_UserLevel.GetData(newData.Level).maxStamina;
        // A new user starts with the conquest tickets that free recharge fills.
        newData.ConquestTicket = 10;
        // Every profile carries the same game token.
        newData.AuthTokenG = "DummyGameToken";

        // A given name is kept as it is.
        if (string.IsNullOrEmpty(name) == false)
        {
            newData.Name = name;
        }
        else
        {
            // Without a name a random one is made: Random.Range(1, 9999) yields 1 to 9998, so two
            // profiles can get the same name.
            newData.Name = string.Format("TestUser{0}", UnityEngine.Random.Range(1, 9999));
        }

        return newData;
    }

    /// <summary>
    /// Does nothing on null. The cash and token values are the same on every call; the ID is the
    /// account's, which is its GameID too, and the profile carries its name, tutorial step and push option.
    /// </summary>
    private void SetLoginData(eNetData.Common.RES_LOGIN data, string accountID, DummyAccount account)
    {
        if (data == null)
        {
            return;
        }

        // Every login answer carries 500000 cash.
        data.Cash = 500000;
        data.UserID = accountID;
        data.AuthToken = "DummyUserToken";
        // The profile is rebuilt from CreateUserData on every login, so gold, level and the other
        // fields start at their fixed values each time; only the fields set below come from the
        // account.
        data.User = CreateUserData(account.Name);
        // The GameID equals the account ID, so a later GameInfo.User.GameID is the key this
        // account was stored under.
        data.User.GameID = accountID;
        // The saved tutorial step overrides the 0 that CreateUserData set.
        data.User.Tutorial = account.Tutorial;
        // Only an explicit 0 turns push off; an option never saved reads as 1.
        data.User.EnablePush = account.GetOption(GameOptionUI.eOption.PushMessage) != 0;
    }

    /// <summary>
    /// What the server keeps of an account that has joined.
    /// </summary>
    private class DummyAccount
    {
        /// <summary>
        /// Kept unique across accounts: dummy_Join refuses a name that another account already
        /// holds.
        /// </summary>
        public string Name;
        /// <summary>
        /// Starts at 0 and is replaced by each tutorial request of the session.
        /// </summary>
        public int Tutorial;
        // The game options the client saved, by option type; an option never saved is on.
        public Dictionary<int, int> Options = new Dictionary<int, int>();
        /// <summary>
        /// The codes this account has registered, matched exactly; a code registers once per
        /// account.
        /// </summary>
        public List<string> Coupons = new List<string>();

        /// <summary>
        /// Looks the option up by its int value.
        /// </summary>
        public int GetOption(GameOptionUI.eOption option)
        {
            int value;
            // A saved value wins; an option never saved reads as 1.
            return Options.TryGetValue((int)option, out value) ? value : 1;
        }
    }

    /// <summary>
    /// The accounts that have joined, by account id (the id that IsMember, Join and Login carry),
    /// kept in the persistent data folder, where PlayerPrefs are, so that a later start finds them.
    /// </summary>
    private Dictionary<string, DummyAccount> _accounts;

    /// <summary>
    /// The account that joined or logged in through this instance; the later requests are its.
    /// </summary>
    private string _accountID;

    /// <summary>
    /// A single file in Application.persistentDataPath holds every account of every instance that
    /// uses this path.
    /// </summary>
    private static string AccountsPath { get { return System.IO.Path.Combine(Application.persistentDataPath, "OfflineServer.json"); } }

    /// <summary>
    /// Loaded lazily and kept in memory: the file is read once per instance, and later changes made
    /// by another instance are not seen by this one.
    /// </summary>
    private Dictionary<string, DummyAccount> Accounts
    {
        get
        {
            // Only the first access reads the file.
            if (_accounts == null)
            {
                // A missing file gives null, as does a deserializer that returns null.
                _accounts = System.IO.File.Exists(AccountsPath) ? NSJson.Deserialize<Dictionary<string, DummyAccount>>(System.IO.File.ReadAllText(AccountsPath)) : null;
                // Either way an empty set of accounts results, so callers never see null.
                _accounts = _accounts ?? new Dictionary<string, DummyAccount>();
            }
            return _accounts;
        }
    }

    private void SaveAccounts()
    {
        // The folder is created first so that WriteAllText can create the file even on a first
        // run.
        System.IO.Directory.CreateDirectory(Application.persistentDataPath);
        // The whole dictionary is rewritten on every save.
        System.IO.File.WriteAllText(AccountsPath, NSJson.Serialize(Accounts));
    }

    /// <summary>
    /// The account of this instance's session, null before a join or login.
    /// </summary>
    private DummyAccount SessionAccount
    {
        get
        {
            // Null before any join or login, and null again after withdrawal clears the ID.
            DummyAccount account = null;
            if (_accountID != null)
            {
                // An ID whose account was removed also gives null.
                Accounts.TryGetValue(_accountID, out account);
            }
            return account;
        }
    }

    // 아이디만 가지고 회원가입 여부 확인한다.
    private eNetData.Common.RES_BASE dummy_IsMember(eNetData.Common.REQ_DATA data)
    {
        // The request carries only the account ID.
        eNetData.Common.REQ_ISMEMBER req = Unpack<eNetData.Common.REQ_ISMEMBER>(data);

        if (req == null)
        {
            return null;
        }

        eNetData.Common.RES_ISMEMBER dummy = new eNetData.Common.RES_ISMEMBER();
        // 1 for an id that has joined, 0 for a new one.
        dummy.ResCode = (string.IsNullOrEmpty(req.UserID) == false && Accounts.ContainsKey(req.UserID)) ? 1 : 0;

        // Always a success; the answer is in ResCode.
        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    // 신규 유저 가입하기
    private eNetData.Common.RES_BASE dummy_Join(eNetData.Common.REQ_DATA data)
    {
        // An empty name rejects the join outright. The name given becomes the profile name; an id
        // that has joined already, or a name that another account holds, is refused.
        eNetData.Common.REQ_JOIN req = Unpack<eNetData.Common.REQ_JOIN>(data);

        // KeyValue1 is the account ID; an empty ID or an empty name makes the join fail as
        // ERROR_FAIL.
        if (req == null || string.IsNullOrEmpty(req.Name) == true || string.IsNullOrEmpty(req.KeyValue1) == true)
        {
            return null;
        }

        eNetData.Common.RES_JOIN dummy = new eNetData.Common.RES_JOIN();
        // An ID that already joined answers ERROR_ACCOUNT_ALREADY with an empty RES_JOIN.
        if (Accounts.ContainsKey(req.KeyValue1))
        {
            return Pack(dummy, eResType.ERROR_ACCOUNT_ALREADY, eSubResType.SUB_NONE);
        }
        // A linear scan of every saved account; the names are compared exactly.
        foreach (DummyAccount other in Accounts.Values)
        {
            if (other.Name == req.Name)
            {
                return Pack(dummy, eResType.ERROR_DUPLICATE_NAME, eSubResType.SUB_NONE);
            }
        }

        DummyAccount account = new DummyAccount();
        account.Name = req.Name;
        // Added and saved before answering, so the account survives a restart even if the client
        // stops right after.
        Accounts.Add(req.KeyValue1, account);
        SaveAccounts();

        // Joining also logs in: the later requests of this instance act on this account.
        _accountID = req.KeyValue1;
        // The join answer carries the same login data as a login would.
        SetLoginData(dummy, _accountID, account);

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_Login(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_LOGIN req = Unpack<eNetData.Common.REQ_LOGIN>(data);

        if (req == null)
        {
            return null;
        }

        // An id that has not joined is told to create its account.
        eNetData.Common.RES_LOGIN dummy = new eNetData.Common.RES_LOGIN();
        // Filled by TryGetValue only when the ID is known.
        DummyAccount account;
        // An empty ID or one that never joined is told to create an account with ERROR_NEW_CREATE
        // instead of a plain failure.
        if (string.IsNullOrEmpty(req.KeyValue1) || Accounts.TryGetValue(req.KeyValue1, out account) == false)
        {
            return Pack(dummy, eResType.ERROR_NEW_CREATE, eSubResType.SUB_NONE);
        }

        // The session switches to this account for the later requests.
        _accountID = req.KeyValue1;
        SetLoginData(dummy, _accountID, account);

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_GetGameData(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_GET_GAME_DATA req = Unpack<eNetData.Common.REQ_GET_GAME_DATA>(data);

        if (req == null)
        {
            return null;
        }

        eNetData.Common.RES_GET_GAME_DATA dummy = new eNetData.Common.RES_GET_GAME_DATA();
        // The answer echoes the type so the client can tell which load it answers.
        dummy.Type = req.Type;

        eNetData.Common.eGetGameDataType type = (eNetData.Common.eGetGameDataType)req.Type;

        // Types without a case below still succeed with empty ResData fields.
        switch (type)
        {
            case eNetData.Common.eGetGameDataType.HERO:
                {
                    eNetData.Common.HeroData heroData = new eNetData.Common.HeroData();
                    heroData.ListHero = new List<eNetData.Common.Hero>();
                    heroData.ListDeck = new List<eNetData.Common.Deck>();

                    // Each equipment kind has two indices that the heroes receive in turn.
                    int[] weaponDummy = { 31101, 31201 };
                    int[] armorDummy = { 32101, 32201 };
                    int[] ringDummy = { 33101, 33201 };
                    int[] helmetDummy = { 34101, 34201 };

                    // The six heroes of the hero list; deck entries below refer to heroes by these
                    // table indices, not by their keys.
                    int[] dummyHeroIndex = { 1001, 3001, 3002, 5002, 1003, 1002 };
                    // Five deck places as x and y pairs: the first hero of a deck stands at (2,
                    // 0), the next at (1, 1), and so on.
                    int[] dummyPositionX = { 2, 1, 3, 0, 4 };
                    int[] dummyPositionY = { 0, 1, 1, 2, 2 };

                    int weaponIndex = 0;
                    int armorIndex = 0;
                    int ringIndex = 0;
                    int helmetIndex = 0;

                    // Each hero gets a new key and four new items, so each HERO load makes fresh
                    // keys; a second load does not reuse the first load's keys.
                    for (int ii = 0; ii < dummyHeroIndex.Length; ++ii)
                    {
                        eNetData.Common.Hero newHero = new eNetData.Common.Hero();
                        newHero.ID = CreateHeroKey();
                        newHero.HeroIDX = dummyHeroIndex[ii];
                        // Random.Range with ints excludes its upper bound, so levels run 1 to 9
                        // and enchant levels 0 to 4.
                        newHero.Level = UnityEngine.Random.Range(1, 10);
                        newHero.EXP = 0;
                        newHero.Grade = 1;
                        newHero.EnchantLevel = UnityEngine.Random.Range(0, 5);
                        newHero.MaxSlotCount = 30;
                        newHero.AI_Type = 0;
                        newHero.AI_Count = 0;
                        newHero.CustomAI_Types = new List<int>();
                        newHero.Skills = new List<eNetData.Common.Skill>();
                        newHero.ItemSlot = new List<eNetData.Common.Item>();

                        // The hero's table skills that its grade has learned start at level 1.
                        HeroInfo heroInfo = DbManager.Instance._data_hero.GetHeroInfo(newHero.HeroIDX);
                        // A hero missing from the hero table gets no skills.
                        int[] skillIndex = (heroInfo != null) ? new int[] { heroInfo.active_skill1, heroInfo.active_skill2, heroInfo.passive_skill1, heroInfo.passive_skill2 } : new int[0];

                        for (int jj = 0; jj < skillIndex.Length; ++jj)
                        {
                            SkillInfo skillInfo = DbManager.Instance._data_skill.GetData(skillIndex[jj]);

                            // Grade is 1 here, so only skills whose Grade_Learn is 1 or less are
                            // given.
                            if (skillInfo != null && skillInfo.Grade_Learn <= newHero.Grade)
                            {
                                newHero.Skills.Add(new eNetData.Common.Skill() { SkillIDX = skillInfo.id, Level = 1 });
                            }
                        }

                        eNetData.Common.Item newWeapon = new eNetData.Common.Item();
                        newWeapon.ID = CreateItemKey();
                        newWeapon.ItemIDX = weaponDummy[weaponIndex];
                        // The index alternates, so heroes 0, 2 and 4 wear 31101 and heroes 1, 3
                        // and 5 wear 31201; the other three kinds rotate the same way.
                        weaponIndex = ((weaponIndex + 1) % weaponDummy.Length);
                        newWeapon.Count = 1;
                        newWeapon.Grade = 1;
                        newWeapon.EnchantLevel = 1;
                        // Sockets follow the item table's limit_socket.
                        newWeapon.SocketNum = SocketCount(newWeapon.ItemIDX);
                        newWeapon.StatList = new List<eNetData.Common.ItemStatData>();

                        eNetData.Common.Item newArmor = new eNetData.Common.Item();
                        newArmor.ID = CreateItemKey();
                        newArmor.ItemIDX = armorDummy[armorIndex];
                        armorIndex = ((armorIndex + 1) % armorDummy.Length);
                        newArmor.Count = 1;
                        newArmor.Grade = 1;
                        newArmor.EnchantLevel = 1;
                        newArmor.SocketNum = SocketCount(newArmor.ItemIDX);
                        newArmor.StatList = new List<eNetData.Common.ItemStatData>();

                        eNetData.Common.Item newRing = new eNetData.Common.Item();
                        newRing.ID = CreateItemKey();
                        newRing.ItemIDX = ringDummy[ringIndex];
                        ringIndex = ((ringIndex + 1) % ringDummy.Length);
                        newRing.Count = 1;
                        newRing.Grade = 1;
                        newRing.EnchantLevel = 1;
                        newRing.SocketNum = SocketCount(newRing.ItemIDX);
                        newRing.StatList = new List<eNetData.Common.ItemStatData>();

                        eNetData.Common.Item newHelmet = new eNetData.Common.Item();
                        newHelmet.ID = CreateItemKey();
                        newHelmet.ItemIDX = helmetDummy[helmetIndex];
                        helmetIndex = ((helmetIndex + 1) % helmetDummy.Length);
                        newHelmet.Count = 1;
                        newHelmet.Grade = 1;
                        newHelmet.EnchantLevel = 1;
                        newHelmet.SocketNum = SocketCount(newHelmet.ItemIDX);
                        newHelmet.StatList = new List<eNetData.Common.ItemStatData>();

                        // Worn in the order weapon, armor, ring, helmet.
                        newHero.ItemSlot.Add(newWeapon);
                        newHero.ItemSlot.Add(newArmor);
                        newHero.ItemSlot.Add(newRing);
                        newHero.ItemSlot.Add(newHelmet);

                        heroData.ListHero.Add(newHero);
                    }

                    // This index runs on across the three decks: deck 0 holds heroes 0 to 4, deck
                    // 1 holds 5, 0, 1, 2, 3, and deck 2 holds 4, 5, 0, 1, 2.
                    int heroDummyIndex = 0;
                    for (int ii = 0; ii < 3; ++ii)
                    {
                        eNetData.Common.Deck newDeck = new eNetData.Common.Deck();
                        // The deck's content number is its position, 0 to 2.
                        newDeck.ContentsNo = ii;
                        newDeck.ListHero = new List<eNetData.Common.DeckHero>();

                        for (int jj = 0; jj < 5; ++jj)
                        {
                            // Stops a deck early only if either position table holds fewer than
                            // five entries.
                            if (jj >= dummyPositionX.Length || jj >= dummyPositionY.Length)
                            {
                                break;
                            }

                            eNetData.Common.DeckHero deckHero = new eNetData.Common.DeckHero();
                            deckHero.HeroIndex = dummyHeroIndex[heroDummyIndex];
                            // HP is sent as 0 for every deck hero.
                            deckHero.HP = 0;
                            deckHero.PositionX = dummyPositionX[jj];
                            deckHero.PositionY = dummyPositionY[jj];

                            newDeck.ListHero.Add(deckHero);

                            heroDummyIndex = ((heroDummyIndex + 1) % dummyHeroIndex.Length);
                        }

                        heroData.ListDeck.Add(newDeck);
                    }

                    // The hero and deck lists go as one JSON string in ResData1.
                    dummy.ResData1 = NSJson.Serialize(heroData);
                }
                break;
            case eNetData.Common.eGetGameDataType.ITEM:
                {
                    eNetData.Common.Inventory inventoryData = new eNetData.Common.Inventory();
                    inventoryData.Size = 30;
                    inventoryData.ListItem = new List<eNetData.Common.Item>();

                    // 31101 appears twice, so the bag gets two separate items of that kind under
                    // different keys.
                    int[] dummyItemIndex =
                    {
                        31101, 31201, 32101, 32201, 33101, 34201,
                        22052, 22071, 22090,
                        21001, 21002, 15001,
                        53001, 41101, 41102, 31101,
                    };

                    // Indices with no row in the item table are skipped, so the inventory may hold
                    // fewer than twelve items. Size stays 30 either way.
                    for (int ii = 0; ii < dummyItemIndex.Length; ++ii)
                    {
                        // Each index is looked up in the item table; the row supplies the count
                        // limit, grade and sockets.
                        ItemInfo itemInfo = DbManager.Instance._data_Item_List.GetData(dummyItemIndex[ii]);

                        if (itemInfo == null)
                        {
                            continue;
                        }

                        eNetData.Common.Item item = new eNetData.Common.Item();
                        // A new key for each bag item, continuing the series used by the
                        // equipment.
                        item.ID = CreateItemKey();
                        item.ItemIDX = itemInfo.index;
                        // Random.Range excludes the upper bound, so counts run from 1 to one below
                        // the row's limit_stack.
                        item.Count = UnityEngine.Random.Range(1, itemInfo.limit_stack);
                        item.EnchantLevel = 1;
                        // The grade comes from the item row rather than being fixed.
                        item.Grade = (int)itemInfo.grade;
                        item.SocketNum = SocketCount(item.ItemIDX);

                        inventoryData.ListItem.Add(item);
                    }

                    dummy.ResData1 = NSJson.Serialize(inventoryData);
                }
                break;
            case eNetData.Common.eGetGameDataType.DUNGEON:
                {
                    // DungeonData builds the progress on first use, so the first DUNGEON load
                    // creates the open dungeons.
                    dummy.ResData1 = NSJson.Serialize(DungeonData());
                }
                break;
            case eNetData.Common.eGetGameDataType.ARENA:
                {
                    eNetData.Common.ArenaData arenaData = new eNetData.Common.ArenaData();
                    arenaData.TitleCode = 1;
                    // The ranked mode's record as ArenaBattleResult has counted it; rank, score
                    // and rate are fixed.
                    arenaData.SuccessiveWin = _arenaSuccessiveWins[(int)eArenaMatchMode.Normal];
                    arenaData.Rank = 1;
                    arenaData.Score = 100;
                    arenaData.Win = _arenaWins[(int)eArenaMatchMode.Normal];
                    arenaData.Lose = _arenaLoses[(int)eArenaMatchMode.Normal];
                    arenaData.Rate = 0;
                    // Reads the current user from GameInfo, so that user must be set before this
                    // type is requested. ARENA and ARENA_FAIR send the record of their own mode.
                    arenaData.GameID = Single<GameInfo>.Instance.User.GameID;
                    // Like GameID, the name comes from GameInfo's current user.
                    arenaData.Name = Single<GameInfo>.Instance.User.UserName;
                    arenaData.Temp = "temp";

                    dummy.ResData1 = NSJson.Serialize(arenaData);
                }
                break;
            case eNetData.Common.eGetGameDataType.ARENA_FAIR:
                {
                    eNetData.Common.ArenaData arenaData = new eNetData.Common.ArenaData();
                    arenaData.TitleCode = 1;
                    // The fair mode's record, kept apart from the ranked one.
                    arenaData.SuccessiveWin = _arenaSuccessiveWins[(int)eArenaMatchMode.Fair];
                    arenaData.Rank = 1;
                    arenaData.Score = 100;
                    arenaData.Win = _arenaWins[(int)eArenaMatchMode.Fair];
                    arenaData.Lose = _arenaLoses[(int)eArenaMatchMode.Fair];
                    arenaData.Rate = 0;
                    arenaData.GameID = Single<GameInfo>.Instance.User.GameID;
                    arenaData.Name = Single<GameInfo>.Instance.User.UserName;
                    arenaData.Temp = "temp";

                    dummy.ResData1 = NSJson.Serialize(arenaData);
                }
                break;
            case eNetData.Common.eGetGameDataType.CONQUEST:
                {
                    eNetData.Common.ConquestData conquestData = new eNetData.Common.ConquestData();
                    eNetData.Common.RankData rankData = new eNetData.Common.RankData();
                    // "1" tells that today's reward was taken.
                    conquestData.Temp = _conquestDailyTaken ? "1" : "0";
                    // Win, loss and score are what dummy_ConquestBattleLeave has counted so far.
                    conquestData.Win = _conquestWin;
                    conquestData.Lose = _conquestLose;
                    conquestData.Score = _conquestScore;
                    // The class is the class table's highest one that the user's score reaches (0: none).
                    ClassDataInfo userClass = DbManager.Instance._data_ClassData.GetClassDataInfo(_conquestScore);
                    // A score below every class row gives grade 0.
                    conquestData.Grade = userClass != null ? userClass.classType : 0;

                    dummy.ResData1 = NSJson.Serialize(conquestData);
                    // The rank data is sent empty.
                    dummy.ResData2 = NSJson.Serialize(rankData);
                }
                break;
            case eNetData.Common.eGetGameDataType.CONQUEST_MAP:
                {
                    // The user's areas: the safe zones every user starts with, then those won since.
                    List<eNetData.Common.ConquestMapData> mapList = new List<eNetData.Common.ConquestMapData>();
                    // The area IDs the client already holds in its territory.
                    HashSet<int> held = Single<GameInfo>.Instance.Conquest.Territory.getTerritoryAreaIds();
                    foreach (ConquestMapAreaInfo area in DbManager.Instance._data_ConquestArea._dataList)
                    {
                        // A safe zone is always sent; any other area only if the client holds it.
                        if (area.safe_zone != 0 || held.Contains(area.index))
                        {
                            mapList.Add(new eNetData.Common.ConquestMapData { MapID = area.index });
                        }
                    }

                    dummy.ResData1 = NSJson.Serialize(new eNetData.Common.GameDataArray<eNetData.Common.ConquestMapData> { DataList = mapList });
                    // The rematch price table goes along in ResData2, keyed by round "1" to "3".
                    dummy.ResData2 = NSJson.Serialize(ConquestRematchCost);
                }
                break;
            case eNetData.Common.eGetGameDataType.CONQUEST_MAP_PLUNDER:
                {
                    // No plunder data is ever sent.
                    List<eNetData.Common.ConquestMapPlunderData> plunderList = new List<eNetData.Common.ConquestMapPlunderData>();

                    dummy.ResData1 = NSJson.Serialize(plunderList);
                }
                break;
            case eNetData.Common.eGetGameDataType.CONQUEST_LOG:
                {
                    // The war log as dummy_ConquestBattleLeave appended it, oldest battle first.
                    dummy.ResData1 = NSJson.Serialize(new eNetData.Common.GameDataArray<eNetData.Common.ConquestBattleLog> { DataList = _conquestLogs });
                }
                break;
            case eNetData.Common.eGetGameDataType.CONQUEST_SEASON:
                {
                    // The season data is sent with its default values.
                    eNetData.Common.SeasonData seasonData = new eNetData.Common.SeasonData();

                    dummy.ResData1 = NSJson.Serialize(seasonData);
                }
                break;
            case eNetData.Common.eGetGameDataType.CONTENT_SHOP:
                {
                    eNetData.Common.GameDataArray<eNetData.Common.ContentShop> contentShopData = new eNetData.Common.GameDataArray<eNetData.Common.ContentShop>();
                    contentShopData.DataList = new List<eNetData.Common.ContentShop>();
                    // The four medal shops as the server holds them.
                    foreach (eNetData.Common.eContentsType shopType in new[] { eNetData.Common.eContentsType.ConquestShop, eNetData.Common.eContentsType.ArenaShop, eNetData.Common.eContentsType.AllianceShop, eNetData.Common.eContentsType.GuildShop })
                    {
                        // GetContentShop fills a shop from its table on first use, so this load is
                        // where the four shops usually come into being.
                        contentShopData.DataList.Add(GetContentShop((int)shopType));
                    }

                    dummy.ResData1 = NSJson.Serialize(contentShopData);
                }
                break;
            case eNetData.Common.eGetGameDataType.VIP:
                {
                    // Every VIP figure is zero and ProductCode null.
                    eNetData.Common.UserVipData userVipData = new eNetData.Common.UserVipData();
                    userVipData.TotalCash = 0;
                    userVipData.DC_ExpireDay = 0;
                    userVipData.DC_NextDay = 0;
                    userVipData.DC_Value = 0;
                    userVipData.VipLevel = 0;
                    userVipData.DC_GiftCount = 0;
                    userVipData.ProductCode = null;

                    dummy.ResData1 = NSJson.Serialize(userVipData);
                }
                break;
            case eNetData.Common.eGetGameDataType.SOCIAL:
                {
                    eNetData.Common.SocialData socialData = new eNetData.Common.SocialData();
                    // Fixed social counters.
                    socialData.DailyTs = 0;
                    socialData.DailyInvite = 100;
                    socialData.TotalInvite = 10;
                    socialData.DeleteCount = 9;

                    dummy.ResData1 = NSJson.Serialize(socialData);
                }
                break;
            case eNetData.Common.eGetGameDataType.FRIEND:
                {
                    eNetData.Common.GameDataArray<eNetData.Common.FriendData> friendData = new eNetData.Common.GameDataArray<eNetData.Common.FriendData>();
                    eNetData.Common.GameDataArray<eNetData.Common.FriendInvite> inviteData = new eNetData.Common.GameDataArray<eNetData.Common.FriendInvite>();

                    friendData.DataList = new List<eNetData.Common.FriendData>();
                    // The first ten of the server's users are the player's friends, the next five
                    // have invited the player.
                    inviteData.DataList = Users().GetRange(10, 5);

                    // The friend list is built from users 0 to 9 in order.
                    for (int ii = 0; ii < 10; ++ii)
                    {
                        eNetData.Common.FriendInvite user = Users()[ii];
                        eNetData.Common.FriendData buffData = new eNetData.Common.FriendData();
                        buffData.Level = user.Level;
                        // Every friend gets friend type 12.
                        buffData.FriendType = 12;
                        buffData.MasterIDX = user.MasterIDX;
                        buffData.CGrade = user.CGrade;
                        buffData.PresentTime = 0;
                        buffData.LastLoginTime = 0;
                        buffData.LastSummonTime = 0;
                        buffData.FriendGameID = user.FriendGameID;
                        buffData.FriendName = user.FriendName;

                        friendData.DataList.Add(buffData);
                    }

                    dummy.ResData1 = NSJson.Serialize(friendData);
                    dummy.ResData2 = NSJson.Serialize(inviteData);
                }
                break;
            case eNetData.Common.eGetGameDataType.ITEM_SUMMON:
                {
                    eNetData.Common.ItemSummonData itemSummonData = new eNetData.Common.ItemSummonData();
                    // A new empty summon record is handed to GameInfo directly; no ResData is set
                    // for this type.
                    Single<GameInfo>.Instance.ItemSummon.SetUserItemSummonData(itemSummonData);
                }
                break;
            case eNetData.Common.eGetGameDataType.GROWTH_PACKAGE:
                {
                    eNetData.Common.GameDataArray<eNetData.Common.GrowthPackage> growthPackage = new eNetData.Common.GameDataArray<eNetData.Common.GrowthPackage>();
                    growthPackage.DataList = new List<eNetData.Common.GrowthPackage>();
                    eNetData.Common.GrowthPackage Package1 = new eNetData.Common.GrowthPackage();
                    Package1.PIndex = "1";
                    Package1.PGroup = 1;
                    Package1.RGroup = 1;
                    // Package 1 counts as bought once.
                    Package1.BuyCount = 1;
                    // CStep is the same list object that dummy_LevelUpPackage_GetReward adds to,
                    // so each load shows the steps taken so far, starting with step 1.
                    Package1.CStep = _packageRewardSteps;
                    growthPackage.DataList.Add(Package1);

                    dummy.ResData1 = NSJson.Serialize(growthPackage);
                }
                break;
            case eNetData.Common.eGetGameDataType.GUILD_REQUEST:
                {
                    // The requests to join the own guild that it holds, with the requesters.
                    eNetData.Common.GameDataArray<eNetData.Common.GuildRequest> requests = new eNetData.Common.GameDataArray<eNetData.Common.GuildRequest>();
                    // The requesters' profiles, kept alongside the requests.
                    eNetData.Common.GameDataArray<eNetData.Common.GuildUserInfo> users = new eNetData.Common.GameDataArray<eNetData.Common.GuildUserInfo>();
                    // MyGuild may return a shared guild, so its requests can include those that
                    // other instances added.
                    requests.DataList = MyGuild().GuildRequestList;
                    users.DataList = MyGuild().GuildRequestUserList;

                    dummy.ResData1 = NSJson.Serialize(requests);
                    dummy.ResData2 = NSJson.Serialize(users);
                }
                break;
            case eNetData.Common.eGetGameDataType.PLAYTIME_EVENT:
                {
                    // The server's one play-time event runs from an hour ago for a day; its steps
                    // are the login reward rows, with the player's progress through them.
                    long now = GameServer.Instance.CurrentServerTime();
                    // The event's times are set relative to now on each load, so its window moves
                    // with every load.
                    eNetData.Common.GameEventPlayTime playTime = new eNetData.Common.GameEventPlayTime();
                    playTime.Start = now - 3600;
                    playTime.End = now + 24L * 3600;
                    playTime.EventID = 1;
                    playTime.RewardList = new List<eNetData.Common.GameEventPlayTimeData>();
                    foreach (LoginRewardsInfo info in DbManager.Instance._data_LoginReward._dataList)
                    {
                        eNetData.Common.GameEventPlayTimeData step = new eNetData.Common.GameEventPlayTimeData();
                        step.Index = info.step;
                        step.RewardIndex = info.step;
                        // A step's time is read from the row's time text as seconds.
                        step.TimeSecond = StringUtil.ConvertToInt32(info.time);
                        playTime.RewardList.Add(step);
                    }
                    eNetData.Common.GameDataArray<eNetData.Common.GameEventPlayTime> playTimeEvents = new eNetData.Common.GameDataArray<eNetData.Common.GameEventPlayTime>();
                    playTimeEvents.DataList = new List<eNetData.Common.GameEventPlayTime>();
                    playTimeEvents.DataList.Add(playTime);

                    // The first step's time runs from the first load.
                    if (_playTimeRewardIndex == 0 && _playTimeNextRewardTs == 0 && playTime.RewardList.Count > 0)
                    {
                        // The timer is started only once, before any reward, so repeated loads do
                        // not push it further out.
                        _playTimeNextRewardTs = now + playTime.RewardList[0].TimeSecond;
                    }
                    eNetData.Common.PlayTimeData playTimeData = new eNetData.Common.PlayTimeData();
                    playTimeData.EventID = playTime.EventID;
                    // The step last rewarded, 0 before the first.
                    playTimeData.RewardIndex = _playTimeRewardIndex;
                    playTimeData.NextRewardTs = _playTimeNextRewardTs;
                    // The event's end doubles as the reset time.
                    playTimeData.ResetTs = playTime.End;

                    dummy.ResData1 = NSJson.Serialize(playTimeEvents);
                    dummy.ResData2 = NSJson.Serialize(playTimeData);
                }
                break;
            case eNetData.Common.eGetGameDataType.SPECIAL_ATTANDANCE:
                {
                    // The server's one special attendance event runs from an hour ago for a week;
                    // its reward is taken once a day.
                    long now = GameServer.Instance.CurrentServerTime();
                    // Like the play-time event, its window is built relative to now on each load.
                    eNetData.Common.GameEventSpecialAttandanceDB special = new eNetData.Common.GameEventSpecialAttandanceDB();
                    special.Start = now - 3600;
                    special.End = now + 7L * 24 * 3600;
                    special.ID = 1;
                    // The event's item list is sent empty; dummy_SpecialAttendance picks the
                    // reward itself.
                    special.List = new List<eNetData.Common.GameItemData>();
                    eNetData.Common.GameDataArray<eNetData.Common.GameEventSpecialAttandanceDB> specialEvents = new eNetData.Common.GameDataArray<eNetData.Common.GameEventSpecialAttandanceDB>();
                    specialEvents.DataList = new List<eNetData.Common.GameEventSpecialAttandanceDB>();
                    specialEvents.DataList.Add(special);

                    eNetData.Common.SpecialAttandanceDB specialState = new eNetData.Common.SpecialAttandanceDB();
                    specialState.EventID = special.ID;
                    // Zero tells the client the reward may be taken now.
                    specialState.NextTs = _specialAttendanceNextTs;
                    specialState.NextID = 0;

                    dummy.ResData1 = NSJson.Serialize(specialEvents);
                    dummy.ResData2 = NSJson.Serialize(specialState);
                }
                break;
            case eNetData.Common.eGetGameDataType.TIME:
                {
                    eNetData.Common.TimeData timeData = new eNetData.Common.TimeData();
                    timeData.TimeTable = new Dictionary<string, long>();
                    // The server time goes on from the clock the earlier answers used.
                    timeData.TimeTable.Add("SERVER_TIME", GameServer.Instance.CurrentServerTime());
                    // 360 seconds per stamina point.
                    timeData.TimeTable.Add("STAMINA_CHARGE", 360);
                    timeData.TimeTable.Add("ARENA_CHARGE", 0);
                    // Arena and skill point charges are sent as 0.
                    timeData.TimeTable.Add("CHARGE_SKILL_POINT", 0);
                    // A conquest ticket comes back every half hour.
                    timeData.TimeTable.Add("CONQUEST_TICKET_CHARGE", 1800);

                    dummy.ResData1 = NSJson.Serialize(timeData);
                }
                break;
        }

        // Every type answers success, including types that set no data.
        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_AttendanceEvent(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_ATTANDANCE_EVENT req = Unpack<eNetData.Common.REQ_ATTANDANCE_EVENT>(data);

        if (req == null)
        {
            return null;
        }

        eNetData.Common.RES_ATTANDANCE_EVENT dummy = new eNetData.Common.RES_ATTANDANCE_EVENT();
        // A day is counted when a day has passed since the last one counted, once the account has
        // finished the tutorial; the days run round the attendance rows, and the day's row reward
        // goes to the post box. The event, asked for, lists each row's day and reward.
        long now = GameServer.Instance.CurrentServerTime();
        // The attendance rows, in table order; day n of the cycle uses row n - 1.
        AttendanceEventInfo[] days = DbManager.Instance._data_Attendance._dataList;
        DummyAccount account = SessionAccount;
        // With no session account the tutorial counts as over; otherwise the saved step must reach
        // the highest step of the tutorial table.
        bool tutorialOver = account == null || account.Tutorial >= System.Linq.Enumerable.Max(DbManager.Instance._data_Tutorial._dataList, row => row.step);
        // The very first request counts day 1 at once; after that a day counts only once 24 hours
        // have passed since the last counted one.
        if (tutorialOver && days.Length > 0 && (_attendanceDay == 0 || now >= _attendanceTs + 24L * 3600))
        {
            // Wraps round the rows: with seven rows, day 7 is followed by day 1 (7 % 7 + 1).
            _attendanceDay = (_attendanceDay % days.Length) + 1;
            _attendanceTs = now;
            // The day's row reward goes to the post box as its reward_type with item 0.
            SendPost(days[_attendanceDay - 1].description, days[_attendanceDay - 1].reward_type, 0, days[_attendanceDay - 1].reward_value);
        }
        // Sent whether or not a day was counted now.
        dummy.AttandanceDay = _attendanceDay;
        // The event table is only sent when asked for.
        if (req.EventInfo == true)
        {
            dummy.EventData = new eNetData.Common.AttandanceEventData();
            // The window runs from a day ago to thirty days ahead of now.
            dummy.EventData.Start = now - 24L * 3600;
            dummy.EventData.End = now + 30L * 24 * 3600;
            dummy.EventData.EventID = 1;
            dummy.EventData.MaxDay = days.Length;
            // The cycle length is the number of rows.
            dummy.EventData.RefreshDay = days.Length;
            dummy.EventData.ItemList = new List<eNetData.Common.AttandanceItem>();
            foreach (AttendanceEventInfo info in days)
            {
                eNetData.Common.AttandanceItem day = new eNetData.Common.AttandanceItem();
                day.Day = info.day;
                eNetData.Common.GameItemData reward = new eNetData.Common.GameItemData();
                reward.ItemType = info.reward_type;
                reward.ItemCount = info.reward_value;
                // Every reward's item code is "0".
                reward.ItemCode = "0";
                day.ItemList = new List<eNetData.Common.GameItemData>();
                day.ItemList.Add(reward);
                dummy.EventData.ItemList.Add(day);
            }
        }

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_PlayTimeEventReward(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_EVENT_REWARD req = Unpack<eNetData.Common.REQ_EVENT_REWARD>(data);

        if (req == null)
        {
            return null;
        }
        eNetData.Common.RES_EVENT_REWARD dummy = new eNetData.Common.RES_EVENT_REWARD();
        // The step after the last rewarded one is rewarded once its time has come, and the next
        // step's time starts; otherwise the answer tells the client to read the event again.
        long now = GameServer.Instance.CurrentServerTime();
        // The login reward rows serve as the play-time steps.
        LoginRewardsInfo[] steps = DbManager.Instance._data_LoginReward._dataList;
        // The first row whose step is above the last one rewarded: with steps 1, 2, 3 and step 1
        // rewarded, index 1 (step 2).
        int current = Array.FindIndex(steps, step => step.step > _playTimeRewardIndex);
        // Sent in either case, a day from now.
        dummy.NextResetTs = now + 24L * 3600;
        // No step left, or its time not yet come: PostError, still as a successful answer.
        if (current < 0 || now < _playTimeNextRewardTs)
        {
            dummy.ResCode = ePlayTimeEvent_PostCode.PostError;
        }
        else
        {
            // The step now being rewarded.
            LoginRewardsInfo step = steps[current];
            // Recorded first so that a second request finds the following step.
            _playTimeRewardIndex = step.step;
            // The next step's timer starts now; after the last step it becomes 0, and the next
            // request finds no step left.
            _playTimeNextRewardTs = (current + 1 < steps.Length) ? now + StringUtil.ConvertToInt32(steps[current + 1].time) : 0;
            dummy.ResCode = ePlayTimeEvent_PostCode.Ok;
            dummy.RewardIndex = step.step;
            // Zero when no step follows.
            dummy.NextRewardIndex = (current + 1 < steps.Length) ? steps[current + 1].step : 0;
            dummy.NextRewardTs = _playTimeNextRewardTs;
            eNetData.Common.GameItemData reward = new eNetData.Common.GameItemData();
            reward.ItemType = step.reward_type1;
            reward.ItemCount = step.reward_value1;
            dummy.Reward = new List<eNetData.Common.GameItemData>();
            dummy.Reward.Add(reward);
            // The reward also goes to the post box, where the client claims it.
            SendPost(step.name, step.reward_type1, step.reward_index1, step.reward_value1);
        }
        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_SpecialAttendance(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_SPECIAL_ATTANDANCE req = Unpack<eNetData.Common.REQ_SPECIAL_ATTANDANCE>(data);

        if (req == null)
        {
            return null;
        }

        // 100: the day's reward taken (the reward of the attendance day reached, to the post box),
        // the next one a day later; 1: already taken today.
        eNetData.Common.RES_SPECIAL_ATTANDANCE dummy = new eNetData.Common.RES_SPECIAL_ATTANDANCE();
        // Server time, not the device clock, so it agrees with the other events.
        long now = GameServer.Instance.CurrentServerTime();
        // Zero means never taken, so the first request always succeeds.
        if (_specialAttendanceNextTs != 0 && now < _specialAttendanceNextTs)
        {
            dummy.ResCode = 1;
        }
        else
        {
            // The next one becomes available 24 hours from this one.
            _specialAttendanceNextTs = now + 24L * 3600;
            dummy.ResCode = 100;
            // Math.Max(day, 1) - 1 takes row 0 before any attendance day was counted; on day 3 it
            // takes row 2.
            AttendanceEventInfo day = DbManager.Instance._data_Attendance._dataList[Math.Max(_attendanceDay, 1) - 1];
            SendPost(day.description, day.reward_type, 0, day.reward_value);
        }

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_Withdraw(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_WITHDRAW req = Unpack<eNetData.Common.REQ_WITHDRAW>(data);

        if (req == null)
        {
            return null;
        }

        // The session's account is deleted; its id is a new one again.
        if (SessionAccount == null)
        {
            // Withdrawal needs a session account; without one the request fails.
            return null;
        }
        // The account is removed and the file saved, so its ID answers IsMember with 0 and may
        // join again.
        Accounts.Remove(_accountID);
        SaveAccounts();
        // The session ends with the account.
        _accountID = null;

        // A bare UnityEngine.Object is the answer body; Pack only needs a non-null object.
        UnityEngine.Object dummy = new UnityEngine.Object();

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_GameOption(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_GAME_OPTION req = Unpack<eNetData.Common.REQ_GAME_OPTION>(data);

        // Options are kept per account, so a session is required.
        DummyAccount account = SessionAccount;
        if (req == null || account == null)
        {
            return null;
        }

        // Kept for the account: the login answer carries the push option.
        account.Options[req.OptionType] = req.OptionValue;
        // Saved at once so that the next start's login sees it.
        SaveAccounts();

        UnityEngine.Object dummy = new UnityEngine.Object();

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_EnterDungeon(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_ENTER_DUNGEON req = Unpack<eNetData.Common.REQ_ENTER_DUNGEON>(data);

        if (req == null)
        {
            return null;
        }

        // Only an open dungeon with plays left today is entered; the battle key names the entry for its leave.
        DungeonTableInfo dungeon = DbManager.Instance._data_DungeonTable.GetDungeonInfo(req.DungeonId);
        // A dungeon not yet opened has no state and is refused.
        eNetData.Common.DungeonState state = FindDungeonState(req.DungeonId);
        // A Day_Clear_Count of 0 or less means no daily limit; otherwise the day's clears must be
        // below it.
        if (dungeon == null || state == null || (dungeon.Day_Clear_Count > 0 && state.ClearCount >= dungeon.Day_Clear_Count))
        {
            return null;
        }

        eNetData.Common.RES_ENTER_DUNGEON dummy = new eNetData.Common.RES_ENTER_DUNGEON();
        // The number is one past the entries still open: with two entries open, dungeon 1203 gets
        // "1203-3".
        dummy.BattleKey = string.Format("{0}-{1}", req.DungeonId, _dungeonEntries.Count + 1);
        // The entry request is kept so that the leave knows which dungeon it was.
        _dungeonEntries[dummy.BattleKey] = req;

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_LeaveDungeon(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_LEAVE_DUNGEON req = Unpack<eNetData.Common.REQ_LEAVE_DUNGEON>(data);

        if (req == null)
        {
            return null;
        }

        eNetData.Common.REQ_ENTER_DUNGEON entry;
        // A missing key, one never given, or one already left is refused.
        if (req.BattleKey == null || _dungeonEntries.TryGetValue(req.BattleKey, out entry) == false)
        {
            return null;
        }
        // Removed before rewarding, so the same battle cannot be left twice.
        _dungeonEntries.Remove(req.BattleKey);

        DungeonTableInfo dungeon = DbManager.Instance._data_DungeonTable.GetDungeonInfo(entry.DungeonId);
        eNetData.Common.RES_LEAVE_DUNGEON dummy = new eNetData.Common.RES_LEAVE_DUNGEON();
        // The items used in the dungeon are echoed back.
        dummy.UseList = req.UseList;
        dummy.Reward = new List<eNetData.Common.Item>();
        dummy.ItemData = new List<eNetData.Common.GameItemData>();
        // A battle not cleared earns nothing and counts no clear.
        if (req.Clear)
        {
            // A star for the clear and one more for each hero short of falling, three at most; the
            // sub mission is a clear within its number of turns, which the client sends as ClearPoint.
            int fallen = 0;
            if (req.listDeck != null)
            {
                // Heroes with HP of 0 or less count as fallen.
                fallen = req.listDeck.FindAll(x => x.HP <= 0).Count;
            }
            // No fallen hero gives 3 stars, one gives 2, and any number from two up gives 1, since
            // the clamp keeps at least one star for a clear.
            dummy.ClearPoint = Mathf.Clamp(3 - fallen, 1, 3);
            // The sub mission needs a Sub_Mission type above 1 and a ClearPoint, the turns taken,
            // within Sub_Value: 7 turns against a Sub_Value of 8 succeeds.
            dummy.SubMissionClear = dungeon.Sub_Mission > 1 && req.ClearPoint <= dungeon.Sub_Value;
            // Counts one clear and fills gold, experience and items into the answer.
            ClearDungeon(dungeon, dummy, 1);
            eNetData.Common.DungeonState state = FindDungeonState(dungeon.Index);
            // Only a sub mission not yet achieved moves to 1; one already achieved or rewarded
            // stays as it is.
            if (dummy.SubMissionClear && state.SMissionState == 0)
            {
                state.SMissionState = 1;
            }
            // Opens the next dungeon; OpenDungeon ignores an index that no field lists.
            OpenDungeon(dungeon.NextDungeonTable);
        }

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_InitClearCount(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_INIT_CLEARCOUNT req = Unpack<eNetData.Common.REQ_INIT_CLEARCOUNT>(data);

        if (req == null)
        {
            return null;
        }

        // 100 resets today's clears; 1 when the VIP level has no resets left, 2 when the cash is short, 3 when
        // the dungeon has no clears to reset.
        eNetData.Common.DungeonState state = FindDungeonState(req.DungeonId);
        // The VIP row of the user's current VIP level sets how many resets are allowed.
        Vip_TableInfo vip = DbManager.Instance._data_Vip_Table.GetData(Single<GameInfo>.Instance.User.Vip.VipLevel);
        int cost = 0;
        // The price is the dungeonPlay_reset of the row whose buy_count equals the resets done so
        // far; with no such row it stays 0.
        foreach (BuyCount_CostInfo buyCount in DbManager.Instance._data_BuyCountCost._dataList)
        {
            if (state != null && buyCount.buy_count == state.InitCount)
            {
                cost = buyCount.dungeonPlay_reset;
            }
        }

        eNetData.Common.RES_INIT_CLEARCOUNT res = new eNetData.Common.RES_INIT_CLEARCOUNT();
        res.ResCode = 100;
        // Checked in this order: no clears to reset (3), then no resets left (1), then short of
        // cash (2).
        if (state == null || state.ClearCount <= 0)
        {
            res.ResCode = 3;
        }
        else if (vip == null || state.InitCount >= vip.dungeon_playcountreset)
        {
            res.ResCode = 1;
        }
        else if (Single<GameInfo>.Instance.User.Cash < cost)
        {
            res.ResCode = 2;
        }
        else
        {
            // Today's clears go back to 0 and one more reset is counted; the cash is only checked
            // here.
            state.ClearCount = 0;
            state.InitCount += 1;
        }

        return Pack(res, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_UseAutoClear(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_USE_AUTOCLEAR req = Unpack<eNetData.Common.REQ_USE_AUTOCLEAR>(data);

        if (req == null)
        {
            return null;
        }

        // A dungeon cleared with three stars is cleared again at once for a ticket a clear, within today's plays.
        DungeonTableInfo dungeon = DbManager.Instance._data_DungeonTable.GetDungeonInfo(req.DungeonId);
        // A dungeon that was never opened has no state and is refused.
        eNetData.Common.DungeonState state = FindDungeonState(req.DungeonId);
        // Every use entry's Count is added, whatever item it names.
        int tickets = 0;
        if (req.UseInfoList != null)
        {
            foreach (eNetData.Common.ItemUseData use in req.UseInfoList)
            {
                tickets += use.Count;
            }
        }
        // Needs three stars, at least one clear asked, one ticket per clear, and room in the day's
        // limit: with a limit of 5, 3 clears done and 3 asked, 6 exceeds 5 and the request fails.
        if (dungeon == null || state == null || state.Point < 3 || req.ClearCount <= 0 || tickets < req.ClearCount
            || (dungeon.Day_Clear_Count > 0 && state.ClearCount + req.ClearCount > dungeon.Day_Clear_Count))
        {
            return null;
        }

        eNetData.Common.RES_LEAVE_DUNGEON dummy = new eNetData.Common.RES_LEAVE_DUNGEON();
        // The best stars are sent again, so ClearDungeon's Max keeps the point as it is.
        dummy.ClearPoint = state.Point;
        dummy.UseList = req.UseInfoList;
        dummy.Reward = new List<eNetData.Common.Item>();
        dummy.ItemData = new List<eNetData.Common.GameItemData>();
        // Rewards scale with the clear count, as in ClearDungeon.
        ClearDungeon(dungeon, dummy, req.ClearCount);

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_DungeonClearPointReward(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_DUNGEON_CLEAR_POINT_REWARD req = Unpack<eNetData.Common.REQ_DUNGEON_CLEAR_POINT_REWARD>(data);

        if (req == null)
        {
            return null;
        }

        // A step above the last one taken whose stars the user's clears reach.
        eNetData.Common.SendDungeonInfo dungeonData = DungeonData();
        // The step row whose index matches the request.
        StarGetRewardInfo step = Array.Find(DbManager.Instance._data_StarGetReward._dataList, x => x.index == req.StepIndex);
        int stars = 0;
        // The stars are the best points of every opened dungeon added together.
        dungeonData.Dungeon_List.ForEach(x => stars += x.Point);
        // The step must be above the last one taken and its required stars reached; taking a
        // higher step directly skips the lower ones.
        if (step == null || step.index <= dungeonData.RewardState.StepIndex || stars < step.require_star)
        {
            return null;
        }
        // Recorded before posting, so a second request for the same step is refused.
        dungeonData.RewardState.StepIndex = step.index;
        // rewarditem_index is passed as both the post's kind and its item.
        SendPost(step.title_stringkey, step.rewarditem_index, step.rewarditem_index, step.rewarditem_count);

        UnityEngine.Object dummy = new UnityEngine.Object();

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_DungoenSubMissionReward(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_DUNGEON_SUB_REWARD req = Unpack<eNetData.Common.REQ_DUNGEON_SUB_REWARD>(data);

        if (req == null)
        {
            return null;
        }

        // Only an achieved sub mission whose reward is not taken yet.
        eNetData.Common.DungeonState state = FindDungeonState(req.DungeonID);
        // Only state 1, achieved but not rewarded, can be claimed.
        if (state == null || state.SMissionState != 1)
        {
            return null;
        }
        // 2 marks the reward taken, so a second claim fails.
        state.SMissionState = 2;

        UnityEngine.Object dummy = new UnityEngine.Object();

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_DayOfToday(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_DAY_OF_TODAY req = Unpack<eNetData.Common.REQ_DAY_OF_TODAY>(data);

        if(req == null)
        {
            return null;
        }

        eNetData.Common.RES_DAY_OF_TODAY dummy = new eNetData.Common.RES_DAY_OF_TODAY();
        // The device's local date, not the server time: Sunday gives 0 and Saturday 6.
        dummy.Day = (int)(System.DateTime.Today.DayOfWeek);

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    /// <summary>
    /// The user's adventure progress: a new user has the first normal dungeon open and every day-of-week dungeon.
    /// </summary>
    private eNetData.Common.SendDungeonInfo DungeonData()
    {
        // Built on first use and kept for the life of the instance.
        if (_dungeonData == null)
        {
            _dungeonData = new eNetData.Common.SendDungeonInfo();
            _dungeonData.Field_List = new List<eNetData.Common.FieldState>();
            _dungeonData.Dungeon_List = new List<eNetData.Common.DungeonState>();
            _dungeonData.RewardState = new eNetData.Common.DungeonRewardData();

            // The first NORMAL field in table order that is shown (IsOutput 0).
            FieldTableInfo first = Array.Find(DbManager.Instance._data_FieldTable._dataList, x => x.FieldType == (int)eFieldType.NORMAL && x.IsOutput == 0);
            if (first != null && first.DungeonIndex.Count > 0)
            {
                // OpenDungeon writes into _dungeonData, so the object must be assigned, as it is
                // above, before these calls.
                OpenDungeon(first.DungeonIndex[0]);
            }
            foreach (FieldTableInfo field in DbManager.Instance._data_FieldTable._dataList)
            {
                // Day-of-week fields that are shown have all their dungeons open from the start.
                if (field.FieldType == (int)eFieldType.DAYOFWEEK && field.IsOutput == 0)
                {
                    field.DungeonIndex.ForEach(OpenDungeon);
                }
            }
        }

        return _dungeonData;
    }

    private eNetData.Common.DungeonState FindDungeonState(int dungeonId)
    {
        // Goes through DungeonData, so a first lookup builds the progress.
        return DungeonData().Dungeon_List.Find(x => x.DungeonID == dungeonId);
    }

    /// <summary>The dungeon's state, and its field's, when they are not there yet.</summary>
    private void OpenDungeon(int dungeonId)
    {
        // The first field in table order whose dungeon list holds this index.
        FieldTableInfo field = Array.Find(DbManager.Instance._data_FieldTable._dataList, x => x.DungeonIndex.Contains(dungeonId));
        // An index that no field lists, or a dungeon already open, changes nothing, so a dungeon
        // never appears twice.
        if (field == null || FindDungeonState(dungeonId) != null)
        {
            return;
        }

        // The field's state is added only with its first dungeon.
        if (_dungeonData.Field_List.Exists(x => x.FieldId == field.Index) == false)
        {
            eNetData.Common.FieldState fieldState = new eNetData.Common.FieldState();
            fieldState.FieldId = field.Index;
            fieldState.FieldType = field.FieldType;
            _dungeonData.Field_List.Add(fieldState);
        }

        // A new dungeon starts with no clears, no stars and no resets.
        eNetData.Common.DungeonState state = new eNetData.Common.DungeonState();
        state.ParentField = field.Index;
        state.DungeonID = dungeonId;
        _dungeonData.Dungeon_List.Add(state);
    }

    /// <summary>
    /// Counts the clears and the best stars, and answers what they earn: the dungeon's gold and experience, and
    /// its reward group's items, each also a card of the result's card round.
    /// </summary>
    private void ClearDungeon(DungeonTableInfo dungeon, eNetData.Common.RES_LEAVE_DUNGEON res, int clearCount)
    {
        // Callers only pass dungeons whose state they found, so the state is there.
        eNetData.Common.DungeonState state = FindDungeonState(dungeon.Index);
        // The best stars are kept: a 2-star clear after a 3-star one leaves 3.
        state.Point = Mathf.Max(state.Point, res.ClearPoint);
        state.ClearCount += clearCount;

        // Rewards scale with the clears: Reward_Gold 120 and three clears give 360.
        res.Gold = dungeon.Reward_Gold * clearCount;
        res.HeroExp = dungeon.Reward_Hero_Exp * clearCount;
        res.UserExp = dungeon.Reward_Account_Exp * clearCount;
        // Every row of the reward group counts, so a group of three rows gives three items.
        foreach (Reward_GroupInfo reward in DbManager.Instance._data_RewardGroup._dataList)
        {
            if (reward.index != dungeon.Reward_Group)
            {
                continue;
            }

            eNetData.Common.Item item = new eNetData.Common.Item();
            item.ID = CreateItemKey();
            item.ItemIDX = reward.reward_index;
            // Each row's value is multiplied by the clears like the gold.
            item.Count = reward.reward_value * clearCount;
            res.Reward.Add(item);

            eNetData.Common.GameItemData card = new eNetData.Common.GameItemData();
            // The card carries the item index as text.
            card.ItemCode = reward.reward_index.ToString();
            card.ItemCount = item.Count;
            // The mark of a card round's reward.
            card.TempValue = 99999999;
            res.ItemData.Add(card);
        }
    }

    private eNetData.Common.RES_BASE dummy_ArenaMatchCheck(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_ARENA_MATCH_CHECK req = Unpack<eNetData.Common.REQ_ARENA_MATCH_CHECK>(data);

        if (req == null)
        {
            return null;
        }

        eNetData.Common.RES_ARENA_MATCH_CHECK dummy = new eNetData.Common.RES_ARENA_MATCH_CHECK();
        // Always 100, whatever the request.
        dummy.ResCode = 100;

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_ArenaMatch(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_ARENA_MATCH req = Unpack<eNetData.Common.REQ_ARENA_MATCH>(data);

        if (req == null)
        {
            return null;
        }

        eNetData.Common.RES_ARENA_MATCH dummy = new eNetData.Common.RES_ARENA_MATCH();
        dummy.ResCode = 100;
        // KeyValue1 "u1" on this instance's third match gives "u1-Arena3".
        dummy.BattleKey = string.Format("{0}-Arena{1}", req.KeyValue1, ++_arenaBattles);
        // Remembered so the battle result is counted under this mode.
        _arenaMode = req.ModeType;

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_ArenaBattleResult(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_ARENA_BATTLE_RESULT req = Unpack<eNetData.Common.REQ_ARENA_BATTLE_RESULT>(data);

        if (req == null)
        {
            return null;
        }

        eNetData.Common.RES_ARENA_BATTLE_RESULT dummy = new eNetData.Common.RES_ARENA_BATTLE_RESULT();
        // Each side as the host reports it; no score table is shipped, so the scores stay as they are. The account's
        // own side counts in its record of the match's mode: a win adds to the run of wins, a loss ends it.
        dummy.ResultList = new List<eNetData.Common.ArenaMemberResult>();
        // A missing list is taken as empty, so the answer then holds no results.
        foreach (eNetData.Common.ArenaBattleState state in req.StateList ?? new List<eNetData.Common.ArenaBattleState>())
        {
            // Only the entry carrying the current user's name touches the record; every entry is
            // echoed.
            if (state.Name == Single<GameInfo>.Instance.User.UserName)
            {
                // Any state other than WIN counts as a loss.
                bool won = state.State == (int)eArenaBattleResult.WIN;
                _arenaWins[_arenaMode] += won ? 1 : 0;
                _arenaLoses[_arenaMode] += won ? 0 : 1;
                // A run of 2 becomes 3 on a win and 0 on a loss.
                _arenaSuccessiveWins[_arenaMode] = won ? _arenaSuccessiveWins[_arenaMode] + 1 : 0;
            }
            eNetData.Common.ArenaMemberResult member = new eNetData.Common.ArenaMemberResult();
            member.Name = state.Name;
            member.State = state.State;
            dummy.ResultList.Add(member);
        }

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    /// <summary>
    /// A match asked for (MatchInfo "NEW": anyone of the mode), a friendly match hosted ("FriendlyMatch": under a new
    /// PIN, which the answer carries) or joined by its PIN ("FriendlyMatch" and the PIN; a PIN that no host waits
    /// under is not found), or a wait given up (no MatchInfo): the arena server pairs the players and pushes each the
    /// match; the answer names the host.
    /// </summary>
    private eNetData.Common.RES_BASE dummy_ArenaTargetFind(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_ARENA_TARGET_FIND req = Unpack<eNetData.Common.REQ_ARENA_TARGET_FIND>(data);

        if (req == null)
        {
            return null;
        }

        eNetData.Common.RES_ARENA_TARGET_FIND dummy = new eNetData.Common.RES_ARENA_TARGET_FIND();
        // The default answer depends only on whether a friendly match was asked.
        dummy.Res = (int)(req.IsFriendlyMatch ? eResArenaTarget.SUCCESS_FRIENDLY : eResArenaTarget.SUCCESS);
        // Without an arena server every request fails with FAIL_UNKNOWN, though the answer itself
        // is a success.
        if (ArenaMatchSetting == null)
        {
            dummy.Res = (int)eResArenaTarget.FAIL_UNKNOWN;
        }
        else if (string.IsNullOrEmpty(req.MatchInfo))
        {
            // With a null key and no wait, the arena server drops this player's wait; the answer
            // echoes the host the client lost.
            ArenaMatchSetting(req.KeyValue1, null, false);
            dummy.HostID = req.LostHostID;
        }
        else if (req.MatchInfo == "FriendlyMatch")
        {
            // The PIN series is static and shared across instances; the first friendly match gets
            // 1001.
            dummy.MatchInfo = (++_lastArenaPin).ToString();
            // The host waits under "FriendlyMatch" followed by the PIN, such as
            // "FriendlyMatch1001", and the answer carries the PIN.
            dummy.HostID = ArenaMatchSetting(req.KeyValue1, req.MatchInfo + dummy.MatchInfo, true);
        }
        else
        {
            // A friendly join uses MatchInfo as the full key and never waits; a normal match
            // appends the mode, as in "NEW0", and may wait for an opponent.
            dummy.HostID = ArenaMatchSetting(req.KeyValue1, req.IsFriendlyMatch ? req.MatchInfo : req.MatchInfo + req.ModeType, !req.IsFriendlyMatch);
            // No host waits under it: a refusal that the client's network path hands on to the matching as not found
            // (a plain ERROR_FAIL would close the game there).
            if (dummy.HostID == null)
            {
                // ERROR_CONTENT_DENY answer, which carries the null host.
                return Pack(dummy, eResType.ERROR_CONTENT_DENY, eSubResType.SUB_NONE);
            }
        }

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_RankData(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_RANK_DATA req = Unpack<eNetData.Common.REQ_RANK_DATA>(data);

        if (req == null)
        {
            return null;
        }

        eNetData.Common.RES_RANK_DATA res = new eNetData.Common.RES_RANK_DATA();

        // The two arena rankings (RankType 1 ranked, 5 fair) with SubType 0 (top) or 1 (friends) fill the list. Any
        // other combination returns an empty ranking as a success.
        if ((req.RankType == (int)eArenaMode.ARENA_RANK || req.RankType == (int)eArenaMode.ARENA_FAIR_RANK) && (req.SubType == 0 || req.SubType == 1))
        {
            // 아레나 랭킹 / 친구 아레나 랭킹
            string title = (req.SubType == 0) ? "상위군주 " : "친구군주 ";

            // One entry per rank from MinRank to MaxRank: 1 to 10 gives ten entries, and MinRank
            // above MaxRank gives none.
            for (int ii = 0; ii < req.MaxRank - req.MinRank + 1; ++ii)
            {
                eNetData.Common.RankData tmpData = new eNetData.Common.RankData();
                tmpData.Rank = req.MinRank + ii;
                // The number after the title counts from 0 within this page, not the rank.
                tmpData.Name = title + ii.ToString();
                tmpData.Rate = 98;
                tmpData.Score = 990;
                // Each ranked user has its own GameID and is kept, so that a detail request finds it.
                tmpData.GameID = string.Format("Rank{0}_{1}_{2}", req.RankType, req.SubType, tmpData.Rank);
                // Asking for the same page again replaces the kept entries with the new ones.
                _rankedUsers[tmpData.GameID] = tmpData;

                res.RankList.Add(tmpData);
            }
        }        

        return Pack(res, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_TargetDetailInfoArena(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_TARGET_DETAIL_INFO req = Unpack<eNetData.Common.REQ_TARGET_DETAIL_INFO>(data);

        if (req == null)
        {
            return null;
        }

        eNetData.Common.RES_TARGET_DETAIL_INFO res = new eNetData.Common.RES_TARGET_DETAIL_INFO();
        // These defaults stand when neither the server's users nor the rankings know the GameID;
        // ResCode then stays unset.
        res.Exp = 10000;
        res.Level = 15;
        res.MasterIdx = 5001;
        res.Title = 1;
        // The server's user with that game ID answers 100 with their name, level and hero.
        eNetData.Common.FriendInvite user = FindUser(req.GameID, true);
        // A friend or invite user of the server overrides name, level and hero.
        if (user != null)
        {
            res.ResCode = 100;
            res.Name = user.FriendName;
            res.Level = user.Level;
            res.MasterIdx = user.MasterIDX;
        }

        eNetData.Common.RankData dummyRank = new eNetData.Common.RankData();
        dummyRank.Name = "DummyLord";
        dummyRank.Rate = 90;
        dummyRank.Lose = 1;
        dummyRank.Win = 9;
        dummyRank.GameID = "sample0001";
        dummyRank.Score = 987;
        dummyRank.Rank = 109800;
        res.RankInfo = dummyRank;

        // A user of a ranking answered before: the name and rank shown there.
        eNetData.Common.RankData ranked = null;
        // A ranked user overrides the name and rank info; ranked GameIDs start with "Rank", so
        // they never match the server's users.
        if (req.GameID != null && _rankedUsers.TryGetValue(req.GameID, out ranked))
        {
            res.Name = ranked.Name;
            res.RankInfo = ranked;
            res.ResCode = 100;
        }

        // The first five heroes of the hero table, all at grade 5, level 10 and enchant 1.
        HeroInfo[] heroes = DbManager.Instance._data_hero._dataList;
        // At most five, fewer if the hero table is shorter.
        for (int ii = 0; ii < 5 && ii < heroes.Length; ++ii)
        {
            eNetData.Common.HeroSimple dummyHero = new eNetData.Common.HeroSimple();
            dummyHero.HeroIdx = heroes[ii].index;

            dummyHero.HeroGrade = 5;
            dummyHero.HeroLevel = 10;
            dummyHero.HeroEnchant = 1;

            res.HeroList.Add(dummyHero);
        }

        return Pack(res, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_ArenaReward(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_ARENA_REWARD req = Unpack<eNetData.Common.REQ_ARENA_REWARD>(data);

        if (req == null)
        {
            return null;
        }

        eNetData.Common.RES_ARENA_REWARD dummy = new eNetData.Common.RES_ARENA_REWARD();

        // A mode's season reward (1 ranked, 2 fair) is given once: the weekly reward of the grade that the user's
        // score and rank reach in the rank reward table. The answer is that grade, 0 when there is nothing to give.
        MyAreneRankData myRank = (req.ModeType == 2) ? Single<GameInfo>.Instance.Arena._myArenaFairRankInfo : Single<GameInfo>.Instance.Arena._myArenaRankInfo;
        // The grade row that the user's score and rank reach.
        ArenaRankRewardInfo grade = DbManager.Instance._data_arenaRankReward.FindGradeInfo(myRank.Score, myRank.Rank);
        // HashSet.Add is evaluated last, so only a reward actually given uses up the mode; an
        // attempt with nothing to give can be repeated.
        if (grade != null && grade.week_rewardtype > 0 && _arenaRewardsGiven.Add(req.ModeType))
        {
            // The answer reports the grade given; otherwise ResCode stays 0.
            dummy.ResCode = grade.arenarank_grade;
            SendPost(grade.arenarank_name, grade.week_rewardtype, 0, grade.week_rewardvalue);
        }

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    /// <summary>The key of the invites sent to that name for the mode.</summary>
    private string ArenaInviteKey(string name, int modeType)
    {
        // Name "Lord" with mode 1 gives "Lord/1".
        return string.Format("{0}/{1}", name, modeType);
    }

    private eNetData.Common.RES_BASE dummy_ArenaInvite(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_ARENA_INVITE req = Unpack<eNetData.Common.REQ_ARENA_INVITE>(data);

        if (req == null)
        {
            return null;
        }

        eNetData.Common.RES_ARENA_INVITE dummy = new eNetData.Common.RES_ARENA_INVITE();

        // 1: the target is the sender; 100: a friend or a ranked user of that name gets the invite, kept for its
        // invite list; 0: no such user.
        bool known = Single<GameInfo>.Instance.Friend.FindFriend_byName(req.InviteGameName) != null
            || System.Linq.Enumerable.Any(_rankedUsers.Values, ranked => ranked.Name == req.InviteGameName);

        // Inviting oneself is checked first, even when the name is known.
        if (req.InviteGameName == req.GameName)
        {
            dummy.ResCode = 1;
        }
        else if (known)
        {
            eNetData.Common.ArenaInvite invite = new eNetData.Common.ArenaInvite();
            invite.GameName = req.GameName;
            invite.PIN = req.PIN;
            invite.Channel = req.Channel;
            invite.InviteTs = GameServer.Instance.CurrentServerTime();
            string key = ArenaInviteKey(req.InviteGameName, req.ModeType);
            // The list for a name and mode is made on its first invite.
            if (!_arenaInvites.ContainsKey(key))
            {
                _arenaInvites[key] = new List<eNetData.Common.ArenaInvite>();
            }
            // Invites are appended, so the same sender can appear several times.
            _arenaInvites[key].Add(invite);
            dummy.ResCode = 100;
        }

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_ArenaInviteList(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_ARENA_INVITE_LIST req = Unpack<eNetData.Common.REQ_ARENA_INVITE_LIST>(data);

        if (req == null)
        {
            return null;
        }

        eNetData.Common.RES_ARENA_INVITE_LIST dummy = new eNetData.Common.RES_ARENA_INVITE_LIST();

        // The invites sent to this user for the mode.
        List<eNetData.Common.ArenaInvite> invites = null;
        _arenaInvites.TryGetValue(ArenaInviteKey(req.GameName, req.ModeType), out invites);
        // A copy, so later invites do not change an answer already built; the kept invites remain
        // after listing.
        dummy.ArenaInviteList = new List<eNetData.Common.ArenaInvite>(invites ?? new List<eNetData.Common.ArenaInvite>());

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_InappList(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_INAPPLIST req = Unpack<eNetData.Common.REQ_INAPPLIST>(data);

        if(req == null)
        {
            return null;
        }

        eNetData.Common.RES_INAPPLIST dummy = new eNetData.Common.RES_INAPPLIST();
        // The counts of shop products bought, keyed by shop code, as one JSON string.
        dummy.BuyList = NSJson.Serialize(_shopBuyCounts);

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_LevelUpPackage_GetReward(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_SHOP_PACKAGE_REWARD_GET req = Unpack<eNetData.Common.REQ_SHOP_PACKAGE_REWARD_GET>(data);

        if (req == null)
        {
            return null;
        }

        eNetData.Common.RES_SHOP_PACKAGE_REWARD_GET dummy = new eNetData.Common.RES_SHOP_PACKAGE_REWARD_GET();
        // Package 1 is the one bought: a reward of its group not yet taken is given (100) once the
        // player has its level, else 0 (not yet its time); any other step gives 1.
        LevelUpPackageInfo package = Array.Find(DbManager.Instance._data_levelUpPackage._dataList, info => info.index.ToString() == req.PIndex);
        // The reward row with the requested index.
        LevelUpPackage_RewardInfo reward = Array.Find(DbManager.Instance._data_levelUpPackageReward._dataList, info => info.index == req.RIndex);
        // Only package 1 qualifies; the reward must belong to its group and not be taken yet, and
        // step 1 counts as taken from the start.
        if (req.PIndex != "1" || package == null || reward == null || reward.group != package.levelPackReward_group || _packageRewardSteps.Contains(reward.index))
        {
            dummy.ResCode = 1;
        }
        else if (Single<GameInfo>.Instance.User.Level < reward.level)
        {
            dummy.ResCode = 0;
        }
        else
        {
            // Recorded in the same list that GROWTH_PACKAGE sends as CStep.
            _packageRewardSteps.Add(reward.index);
            dummy.ResCode = 100;
            SendPost(package.mail_string_key, reward.reward_type1, reward.reward_index1, reward.reward_value1);
        }

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_ChatUserInfo(eNetData.Common.REQ_DATA data)
    {
        // Answers fixed values whatever the GameID asked for.
        eNetData.Common.REQ_TARGET_DETAIL_INFO req = Unpack<eNetData.Common.REQ_TARGET_DETAIL_INFO>(data);

        if (req == null)
        {
            return null;
        }

        eNetData.Common.RES_TARGET_DETAIL_INFO res = new eNetData.Common.RES_TARGET_DETAIL_INFO();
        res.Exp = 10000;
        res.Level = 15;
        res.MasterIdx = 5001;
        res.Title = 1;
        res.Name = "Name";

        eNetData.Common.RankData dummyRank = new eNetData.Common.RankData();
        dummyRank.Name = "DummyLord";
        dummyRank.Rate = 90;
        dummyRank.Lose = 1;
        dummyRank.Win = 9;
        dummyRank.GameID = "sample0001";
        dummyRank.Score = 987;
        dummyRank.Rank = 109800;
        res.RankInfo = dummyRank;

        for (int ii = 0; ii < 5; ++ii)
        {
            eNetData.Common.HeroSimple dummyHero = new eNetData.Common.HeroSimple();

            // Five fixed heroes, all at grade 5, level 10, enchant 1.
            switch (ii)
            {
                case 0: dummyHero.HeroIdx = 5001; break;
                case 1: dummyHero.HeroIdx = 4002; break;
                case 2: dummyHero.HeroIdx = 5002; break;
                case 3: dummyHero.HeroIdx = 1003; break;
                case 4: dummyHero.HeroIdx = 1002; break;
            }

            dummyHero.HeroGrade = 5;
            dummyHero.HeroLevel = 10;
            dummyHero.HeroEnchant = 1;

            res.HeroList.Add(dummyHero);
        }

        return Pack(res, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_GameNotice(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_GAME_NOTICE req = Unpack<eNetData.Common.REQ_GAME_NOTICE>(data);

        if (req == null)
        {
            return null;
        }

        eNetData.Common.RES_GAME_NOTICE dummy = new eNetData.Common.RES_GAME_NOTICE();
        // The offline server posts no notice.
        dummy.List = new List<eNetData.Common.GameNotice>();

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    /// <summary>
    /// A conquest match offered, with the area and the match type it was asked for.
    /// </summary>
    private class ConquestMatchOffer
    {
        /// <summary>
        /// The match answer as it was sent, kept so the battle leave can log its opponent.
        /// </summary>
        public eNetData.Common.RES_CONQUEST_MATCH Match;
        /// <summary>
        /// The area the match was asked for; a rematch reuses it.
        /// </summary>
        public int MapID;
        /// <summary>
        /// Copied into the battle answer and the log.
        /// </summary>
        public int MatchType;
    }

    /// <summary>
    /// The conquest state the offline server keeps for its user: the matches offered (by match ID) with their area
    /// and type, the battles started from them (battle ID to match ID), the war log, the season's score and whether today's reward was
    /// taken. The gold cost of a rematch by the round it is in.
    /// </summary>
    private Dictionary<string, ConquestMatchOffer> _conquestMatches = new Dictionary<string, ConquestMatchOffer>();
    /// <summary>
    /// Each battle names its match; the entry is removed when the battle is left.
    /// </summary>
    private Dictionary<string, string> _conquestBattles = new Dictionary<string, string>();
    /// <summary>
    /// Appended on every battle left, oldest first; CONQUEST_LOG sends it whole.
    /// </summary>
    private List<eNetData.Common.ConquestBattleLog> _conquestLogs = new List<eNetData.Common.ConquestBattleLog>();
    private int _conquestScore = 0;
    private int _conquestWin = 0;
    private int _conquestLose = 0;
    private bool _conquestDailyTaken = false;
    /// <summary>
    /// One counter for match, log and battle IDs: the first match is "ConquestMatch1" with log
    /// "ConquestLog2", and its battle is "ConquestBattle3".
    /// </summary>
    private long _nextConquestKey = 1;
    /// <summary>
    /// Sent as the CONQUEST_MAP data's second part; the keys are round numbers as text.
    /// </summary>
    private static readonly Dictionary<string, int> ConquestRematchCost = new Dictionary<string, int> { { "1", 100 }, { "2", 200 }, { "3", 300 } };

    /// <summary>
    /// An opponent for the area: an NPC group that the NPC match rows allow for the user's area count (the first
    /// row whose area count is reached, by its chance), its heroes at their grid places and level. ResCode 13 when
    /// the area is unknown or no group fits, 0 when the user lacks a ticket for a plain match.
    /// </summary>
    private eNetData.Common.RES_CONQUEST_MATCH CreateConquestMatch(int mapID, int matchType, bool needsTicket)
    {
        eNetData.Common.RES_CONQUEST_MATCH match = new eNetData.Common.RES_CONQUEST_MATCH();
        ConquestMapAreaInfo area = DbManager.Instance._data_ConquestArea.GetData(mapID);
        // An unknown area, or one above the user's level, answers NOT_FOUND_POSSIBLE_MATCH.
        if (area == null || Single<GameInfo>.Instance.User.Level < area.limit_level)
        {
            match.ResCode = (int)eConquestMatchErrorCode.NOT_FOUND_POSSIBLE_MATCH;
            return match;
        }
        // The ticket is only checked here; MatchConquestTicket tells the client what the match
        // costs.
        if (needsTicket && Single<GameInfo>.Instance.User.ConquestTicket < 1)
        {
            match.ResCode = (int)eConquestMatchErrorCode.IS_NOT_CONQUEST_TIME;
            return match;
        }

        // The areas the user holds decide which match rows apply.
        int areaCount = Single<GameInfo>.Instance.Conquest.Territory.AreaCount;
        List<Conquest_NPC_ListInfo> groups = new List<Conquest_NPC_ListInfo>();
        // Rows in table order: each row whose area count is reached rolls its own chance, and the
        // first that passes picks the groups.
        foreach (Conquest_NPC_MatchInfo rule in DbManager.Instance._data_Conquest_Npc_Match._dataList)
        {
            // Random.Range(0, 100) gives 0 to 99, so a chance of 30 passes 30 times in 100.
            if (areaCount >= rule.area_count && UnityEngine.Random.Range(0, 100) < rule.chance)
            {
                // The NPCs whose group index lies within the row's range, both ends included.
                groups = new List<Conquest_NPC_ListInfo>(Array.FindAll(DbManager.Instance._data_Conquest_Npc_List._dataList,
                    npc => npc.group_index >= rule.match_group_min && npc.group_index <= rule.match_group_max));
                break;
            }
        }
        // No row passed, or its range held no NPC.
        if (groups.Count == 0)
        {
            match.ResCode = (int)eConquestMatchErrorCode.NOT_FOUND_POSSIBLE_MATCH;
            return match;
        }

        // One NPC of the candidates, each equally likely.
        Conquest_NPC_ListInfo npc = groups[UnityEngine.Random.Range(0, groups.Count)];
        match.ConquestNpcGroupIndex = npc.group_index;
        match.Name = npc.name;
        match.Grade = 1;
        match.MapCount = 1;
        match.BlockList = new List<int>();
        match.DeckList = new List<eNetData.Common.DeckHero>();
        match.HeroList = new List<eNetData.Common.Hero>();
        for (int ii = 0; ii < npc.hero_id.Count; ++ii)
        {
            // A hero beyond the grid list stands at a default grid place.
            Vector2_Int grid = ii < npc.hero_grid.Count ? npc.hero_grid[ii] : new Vector2_Int();
            match.DeckList.Add(new eNetData.Common.DeckHero { HeroIndex = npc.hero_id[ii], PositionX = grid.x, PositionY = grid.y });
            // Each opponent hero gets a new hero key and the NPC's level.
            match.HeroList.Add(new eNetData.Common.Hero { ID = CreateHeroKey(), HeroIDX = npc.hero_id[ii], Level = npc.level, Grade = 1, MaxSlotCount = 30,
                CustomAI_Types = new List<int>(), Skills = new List<eNetData.Common.Skill>(), ItemSlot = new List<eNetData.Common.Item>() });
        }
        // A revenge or a new try records a cost of 0.
        match.MatchConquestTicket = needsTicket ? 1 : 0;
        match.MatchID = string.Format("ConquestMatch{0}", _nextConquestKey++);
        match.MatchLogID = string.Format("ConquestLog{0}", _nextConquestKey++);
        match.MatchTimeTS = GameServer.Instance.CurrentServerTime();
        match.RematchAllow = true;
        match.ResCode = (int)eConquestMatchErrorCode.SUCCESS;

        // The offer is kept so that rematch, battle and leave can find its area and type.
        _conquestMatches[match.MatchID] = new ConquestMatchOffer { Match = match, MapID = mapID, MatchType = matchType };
        return match;
    }

    private eNetData.Common.RES_BASE dummy_ConquestMatch(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_CONQUEST_MATCH req = Unpack<eNetData.Common.REQ_CONQUEST_MATCH>(data);

        if (req == null)
        {
            return null;
        }

        // A revenge or a new try on the last attacked area names its target and costs no ticket.
        eNetData.Common.RES_CONQUEST_MATCH dummy = CreateConquestMatch(req.MapID, req.MatchType, string.IsNullOrEmpty(req.RevengeID));

        // A refused match is still a successful answer; ResCode carries the reason.
        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_ConquestRematch(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_CONQUEST_REMATCH req = Unpack<eNetData.Common.REQ_CONQUEST_REMATCH>(data);

        if (req == null)
        {
            return null;
        }

        // Another opponent for the same area, at a ticket.
        eNetData.Common.RES_CONQUEST_MATCH dummy = new eNetData.Common.RES_CONQUEST_MATCH();
        // Filled only for a match this instance offered.
        ConquestMatchOffer offer;
        // A null or unknown match ID answers UNKNOWN_MATCH_KEY.
        if (req.MatchID != null && _conquestMatches.TryGetValue(req.MatchID, out offer))
        {
            // A fresh offer with a new ID for the same area and type, needing a ticket; the old
            // offer stays.
            dummy = CreateConquestMatch(offer.MapID, offer.MatchType, true);
        }
        else
        {
            dummy.ResCode = (int)eConquestMatchErrorCode.UNKNOWN_MATCH_KEY;
        }

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_ConquestBattle(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_CONQUEST_BATTLE req = Unpack<eNetData.Common.REQ_CONQUEST_BATTLE>(data);

        // A battle starts only from a match offered and with a deck.
        if (req == null || req.MatchID == null || !_conquestMatches.ContainsKey(req.MatchID) || req.DeckList == null || req.DeckList.Count == 0)
        {
            // A refused battle is ERROR_FAIL.
            return null;
        }

        eNetData.Common.RES_CONQUEST_BATTLE dummy = new eNetData.Common.RES_CONQUEST_BATTLE();
        // The battle ID continues the conquest key series.
        dummy.BattleID = string.Format("ConquestBattle{0}", _nextConquestKey++);
        // The battle carries the match's type.
        dummy.MatchType = _conquestMatches[req.MatchID].MatchType;
        // Links the battle to its offer for the leave.
        _conquestBattles[dummy.BattleID] = req.MatchID;

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    /// <summary>
    /// The battle is won when it was not given up and none of the opponent's heroes has HP left; the score moves by
    /// the count of the Win or Lose reward row, and the battle goes into the war log.
    /// </summary>
    private eNetData.Common.RES_BASE dummy_ConquestBattleLeave(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_CONQUEST_BATTLE_LEAVE req = Unpack<eNetData.Common.REQ_CONQUEST_BATTLE_LEAVE>(data);

        string matchID;
        // An unknown or already left battle is refused.
        if (req == null || req.BattleID == null || !_conquestBattles.TryGetValue(req.BattleID, out matchID))
        {
            return null;
        }
        // Removed before scoring, so the same battle cannot be scored twice.
        _conquestBattles.Remove(req.BattleID);
        ConquestMatchOffer offer = _conquestMatches[matchID];
        eNetData.Common.RES_CONQUEST_MATCH match = offer.Match;

        // The opponent's deck must all be at HP 0 or less; List.TrueForAll is true for an empty
        // list, so an empty deck also counts as a win.
        bool win = !req.GiveUp && req.TDeckInfo != null && req.TDeckInfo.TrueForAll(hero => hero.HP <= 0);
        eConquestRewardType resultType = win ? eConquestRewardType.Win : eConquestRewardType.Lose;
        ConquestRewardInfo row = Array.Find(DbManager.Instance._data_ConquestReward._dataList, r => r.type == resultType);
        // A missing Win or Lose row moves the score by 0.
        int addScore = row != null ? row.count : 0;
        // The score never goes below 0: a score of 10 and a row of -30 end at 0.
        _conquestScore = Math.Max(0, _conquestScore + addScore);
        if (win) { _conquestWin++; } else { _conquestLose++; }

        eNetData.Common.ConquestBattleLog log = new eNetData.Common.ConquestBattleLog();
        log.LogID = match.MatchLogID;
        log.MatchID = matchID;
        log.MapID = offer.MapID;
        log.MapCount = match.MapCount;
        log.BattleType = offer.MatchType;
        log.TName = match.Name;
        log.TGrade = match.Grade;
        // The log shows the first opponent hero's level as the opponent's level.
        log.TLevel = match.HeroList.Count > 0 ? match.HeroList[0].Level : 0;
        log.TimeTS = GameServer.Instance.CurrentServerTime();
        log.Win = win;
        log.IsRealBattle = true;
        // The log entry can later be read by its LogID through dummy_ConquestLogInfo.
        _conquestLogs.Add(log);

        eNetData.Common.RES_CONQUEST_BATTLE_LEAVE dummy = new eNetData.Common.RES_CONQUEST_BATTLE_LEAVE();
        dummy.MapID = offer.MapID;
        dummy.AddScore = addScore;
        // The season score after this battle.
        dummy.LastScore = _conquestScore;
        dummy.Win = _conquestWin;
        dummy.Lose = _conquestLose;
        dummy.Log = log;
        dummy.ItemList = new List<eNetData.Common.Item>();
        dummy.ReardList = new List<eNetData.Common.GameItemData>();

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    /// <summary>
    /// 100 when the user's area count has a daily reward row and it was not taken today, else 0.
    /// </summary>
    private eNetData.Common.RES_BASE dummy_ConquestDailyReward(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_CONQUEST_DAILY_ITEM req = Unpack<eNetData.Common.REQ_CONQUEST_DAILY_ITEM>(data);

        if (req == null)
        {
            return null;
        }

        int areaCount = Single<GameInfo>.Instance.Conquest.Territory.AreaCount;
        // A TerritoryCount row must cover the area count, both ends included.
        bool hasReward = Array.Exists(DbManager.Instance._data_ConquestReward._dataList,
            r => r.type == eConquestRewardType.TerritoryCount && r.min <= areaCount && areaCount <= r.max);

        eNetData.Common.RES_CONQUEST_DAILY_ITEM dummy = new eNetData.Common.RES_CONQUEST_DAILY_ITEM();
        // 100 only the first time a reward exists.
        dummy.ResCode = (hasReward && !_conquestDailyTaken) ? 100 : 0;
        // Nothing in this class clears the flag, so once taken it stays taken for this instance.
        _conquestDailyTaken = _conquestDailyTaken || hasReward;

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    /// <summary>
    /// No season has ended for the offline server's user: 0, nothing to take.
    /// </summary>
    private eNetData.Common.RES_BASE dummy_ConquestSeasonReward(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_CONQUEST_SEASON_REWARD req = Unpack<eNetData.Common.REQ_CONQUEST_SEASON_REWARD>(data);

        if (req == null)
        {
            return null;
        }

        eNetData.Common.RES_CONQUEST_SEASON_REWARD dummy = new eNetData.Common.RES_CONQUEST_SEASON_REWARD();
        // Always 0.
        dummy.ResCode = 0;

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    /// <summary>
    /// The area's plunder mission starts again; the reset count goes up by one and the user's cash stays as it is.
    /// </summary>
    private eNetData.Common.RES_BASE dummy_ConquestResetMission(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_CONQUEST_RESET_MISSION req = Unpack<eNetData.Common.REQ_CONQUEST_RESET_MISSION>(data);

        // An area missing from the area table is refused.
        if (req == null || DbManager.Instance._data_ConquestArea.GetData(req.MapID) == null)
        {
            return null;
        }

        eNetData.Common.RES_CONQUEST_RESET_MISSION dummy = new eNetData.Common.RES_CONQUEST_RESET_MISSION();
        dummy.MapID = req.MapID;
        // One more than the resets GameInfo has counted for the area.
        dummy.ResetCount = Single<GameInfo>.Instance.Conquest.Plunder.getResetCount(req.MapID) + 1;
        // The cash is reported as it is.
        dummy.RemainCash = Single<GameInfo>.Instance.User.Cash;

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    /// <summary>
    /// The first-conquest rewards of every area count the user has reached since the last taken: how many there
    /// were and the area count now counted as taken.
    /// </summary>
    private eNetData.Common.RES_BASE dummy_ConquestGetReward(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_CONQUEST_GET_REWARD req = Unpack<eNetData.Common.REQ_CONQUEST_GET_REWARD>(data);

        if (req == null)
        {
            return null;
        }

        // The area count up to which rewards were taken, as GameInfo holds it.
        int taken = Single<GameInfo>.Instance.Conquest.RecvFirstRewardAreaCount;
        int areaCount = Single<GameInfo>.Instance.Conquest.Territory.AreaCount;
        eNetData.Common.RES_CONQUEST_GET_REWARD dummy = new eNetData.Common.RES_CONQUEST_GET_REWARD();
        // Rows whose required area count is above that count and within the current one: with 3
        // taken and 7 held, rows requiring 4 to 7.
        dummy.RecvRewardItemCount = Array.FindAll(DbManager.Instance._data_ConquestGetReward._dataList,
            r => r.require_totalarea > taken && r.require_totalarea <= areaCount).Length;
        // Max keeps it from going down if areas were lost.
        dummy.RecvFirstRewardAreaCount = Math.Max(taken, areaCount);

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_ConquestLogInfo(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_CONQUEST_LOG_INFO req = Unpack<eNetData.Common.REQ_CONQUEST_LOG_INFO>(data);

        // A null request or an unknown log ID gives a failure.
        eNetData.Common.ConquestBattleLog log = req != null ? _conquestLogs.Find(l => l.LogID == req.LogID) : null;
        if (log == null)
        {
            return null;
        }

        eNetData.Common.RES_CONQUEST_LOG_INFO dummy = new eNetData.Common.RES_CONQUEST_LOG_INFO();
        dummy.Log = log;

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_ConquestHpRecover(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_CONQUEST_HP_RECOVER req = Unpack<eNetData.Common.REQ_CONQUEST_HP_RECOVER>(data);

        if (req == null)
        {
            return null;
        }

        // An empty answer, accepted for any request.
        eNetData.Common.RES_CONQUEST_HP_RECOVER dummy = new eNetData.Common.RES_CONQUEST_HP_RECOVER();

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_ExploreList(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_EXPLORE_LIST req = Unpack<eNetData.Common.REQ_EXPLORE_LIST>(data);

        if (req == null)
        {
            return null;
        }

        eNetData.Common.RES_EXPLORE_LIST dummy = new eNetData.Common.RES_EXPLORE_LIST();
        dummy.Floors = new List<eNetData.Common.RES_EXPLORE_LIST_DATA>();
        // One floor per row of the explore base table, each made idle on its first listing.
        foreach (Explore_BaseInfo info in DbManager.Instance._data_ExploreBaseTable._dataList)
        {
            dummy.Floors.Add(GetExploreFloor(info.index));
        }

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_StartExplore(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_START_EXPLORE req = Unpack<eNetData.Common.REQ_START_EXPLORE>(data);

        if (req == null)
        {
            return null;
        }

        // The floor's base row supplies the level, early-finish limit and price.
        Explore_BaseInfo info = DbManager.Instance._data_ExploreBaseTable.getData(req.ExploreID);
        // A floor is explored by owned heroes that explore nowhere else, for one of the client's hour tabs.
        if (info == null || req.HeroIDX == null || req.HeroIDX.Count == 0 || req.ExploreTime <= 0
            || !req.HeroIDX.TrueForAll(id => Single<GameInfo>.Instance.HeroInven.HasHero(id) && !Single<GameInfo>.Instance.Explore.isExploringHero(id)))
        {
            // A bad floor, hero list or time is ERROR_FAIL.
            return null;
        }

        // A level below the floor's requirement answers with its own sub code.
        if (Single<GameInfo>.Instance.User.Level < info.level_require)
        {
            return Pack(new eNetData.Common.RES_START_EXPLORE(), eResType.ERROR_FAIL, eSubResType.ERROR_EXPLORE_NOT_ENOUGH_ACCOUNT_LEVEL);
        }

        eNetData.Common.RES_EXPLORE_LIST_DATA floor = GetExploreFloor(req.ExploreID);
        // A floor with heroes on it is still being explored.
        if (floor.HeroIDX.Count > 0)
        {
            return Pack(new eNetData.Common.RES_START_EXPLORE(), eResType.ERROR_FAIL, eSubResType.ERROR_EXPLORE_NOT_FINISH);
        }

        // A copy, so later changes to the request's list do not reach the floor.
        floor.HeroIDX = new List<int>(req.HeroIDX);
        floor.StartTime = GameServer.Instance.CurrentServerTime();
        // The time is in hours: 4 gives 14400 seconds.
        floor.EndTime = floor.StartTime + req.ExploreTime * 3600L;

        eNetData.Common.RES_START_EXPLORE dummy = new eNetData.Common.RES_START_EXPLORE();
        dummy.ExploreID = floor.ExploreID;
        dummy.HeroIDX = floor.HeroIDX;
        dummy.StartTime = floor.StartTime;
        dummy.EndTime = floor.EndTime;

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_EndExplore(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_END_EXPLORE req = Unpack<eNetData.Common.REQ_END_EXPLORE>(data);

        if(req == null)
        {
            return null;
        }

        Explore_BaseInfo info = DbManager.Instance._data_ExploreBaseTable.getData(req.ExploreID);
        eNetData.Common.RES_EXPLORE_LIST_DATA floor = null;
        // An unknown floor, one never started, or one idle is refused.
        if (info == null || !_exploreFloors.TryGetValue(req.ExploreID, out floor) || floor.HeroIDX.Count == 0)
        {
            return null;
        }

        eNetData.Common.RES_END_EXPLORE dummy = new eNetData.Common.RES_END_EXPLORE();
        dummy.ExploreID = req.ExploreID;
        dummy.Immediately = req.Immediately;

        // Seconds left; zero or less means the time is up.
        long remainTime = floor.EndTime - GameServer.Instance.CurrentServerTime();
        if (req.Immediately && 0 < remainTime)
        {
            // Finishing early costs cost_rate / 10 cash a started minute left, at most cash_count times a floor.
            if (floor.CashCount >= info.cash_count)
            {
                // The floor's early finishes are used up.
                return Pack(dummy, eResType.ERROR_FAIL, eSubResType.ERROR_NOT_ANYMORE_IMMEDIATELY_END_EXPLORE);
            }

            // Minutes are rounded up: 61 seconds left count as 2 minutes, 60 as 1; with cost_rate
            // 50, 2 minutes cost 2 * 50 / 10 = 10 cash.
            dummy.UsedCash = ((int)(remainTime - 1) / 60 + 1) * info.cost_rate / 10;
            // The cash is only checked; the answer reports what is used.
            if (!Single<GameInfo>.Instance.User.HasCash(dummy.UsedCash))
            {
                return Pack(dummy, eResType.ERROR_BUY_FAIL, eSubResType.SUB_NONE);
            }

            // Counted against the floor's limit; CashCount is not cleared when the floor ends, so
            // the limit holds for the floor across runs.
            ++floor.CashCount;
        }
        else if (0 < remainTime)
        {
            // Not finished and not ended early: refused with NOT_FINISH.
            return Pack(dummy, eResType.ERROR_FAIL, eSubResType.ERROR_EXPLORE_NOT_FINISH);
        }

        // The floor is idle again and may be started anew.
        floor.HeroIDX.Clear();
        floor.StartTime = 0;
        floor.EndTime = 0;
        dummy.CashCount = floor.CashCount;

        // A reward row drawn by its chance goes to the post box.
        Explore_RewardInfo reward = PickByWeight(new List<Explore_RewardInfo>(DbManager.Instance._data_ExploreRewardTable._dataList), row => row.chance);
        // The reward is posted under the floor's name.
        SendPost(info.name, reward.reward_type, reward.reward_index, reward.reward_value);

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_FriendSearch(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_FRIEND_SEARCH req = Unpack<eNetData.Common.REQ_FRIEND_SEARCH>(data);

        if (req == null)
        {
            return null;
        }

        eNetData.Common.RES_FRIEND_SEARCH dummy = new eNetData.Common.RES_FRIEND_SEARCH();
        // 100 with the user found by name or ID, 0 when the server has no such user.
        eNetData.Common.FriendInvite user = FindUser(req.Name, req.Type == (int)eFriendSearchType.ID);
        // The type decides whether the text is matched against GameIDs or names.
        if (user != null)
        {
            dummy.ResCode = 100;
            dummy.GameID = user.FriendGameID;
            dummy.Name = user.FriendName;
            dummy.Level = user.Level;
            dummy.MasterIdx = user.MasterIDX;
            dummy.CGrade = user.CGrade;
        }

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_FriendInvite(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_FRIEND_INVITE req = Unpack<eNetData.Common.REQ_FRIEND_INVITE>(data);

        if (req == null)
        {
            return null;
        }

        eNetData.Common.RES_FRIEND_INVITE dummy = new eNetData.Common.RES_FRIEND_INVITE();
        // 0: no such user, 1: the player's friend list is full, 3: already invited, 100: sent.
        eNetData.Common.FriendInvite user = FindUser(req.Name, req.Type == (int)eFriendSearchType.ID);
        // Checked in order: unknown user, full friend list, already invited.
        if (user == null)
        {
            dummy.ResCode = 0;
        }
        else if (Single<GameInfo>.Instance.Friend.IsFullFriend() == true)
        {
            dummy.ResCode = 1;
        }
        else if (_invitedNames.Contains(user.FriendName) == true)
        {
            dummy.ResCode = 3;
        }
        else
        {
            // Names are recorded, so the same user can be invited only once per instance.
            _invitedNames.Add(user.FriendName);
            dummy.ResCode = 100;
        }

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_FriendInviteResult(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_FRIEND_INVITE_RESULT req = Unpack<eNetData.Common.REQ_FRIEND_INVITE_RESULT>(data);

        if (req == null)
        {
            return null;
        }

        // The invite must be one the client's GameInfo holds.
        cFriendInvite invite = Single<GameInfo>.Instance.Friend.FindInvite(req.FriendKey);

        if (invite == null || invite.IsEmpty() == true)
        {
            return null;
        }

        eNetData.Common.RES_FRIEND_INVITE_RESULT dummy = new eNetData.Common.RES_FRIEND_INVITE_RESULT();

        // 친구 자리가 가득차서 더 이상 추가할 수 없는 상황이다.
        if (Single<GameInfo>.Instance.Friend.IsFullFriend() == true)
        {
            // A full friend list refuses the acceptance.
            dummy.ResCode = 1;
        }
        else
        {
            dummy.ResCode = 100;
            dummy.Data = new eNetData.Common.FriendData();
            // The new friend is built from the invite's own fields.
            dummy.Data.FriendType = 12;
            dummy.Data.MasterIDX = invite.HeroIndex;
            dummy.Data.Level = invite.Level;
            dummy.Data.CGrade = invite.ConquestGrade;
            dummy.Data.FriendName = invite.Name;
            dummy.Data.FriendGameID = invite.ID;
            dummy.Data.PresentTime = 0;
            dummy.Data.LastLoginTime = 0;
            dummy.Data.LastSummonTime = 0;
        }

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_FriendRemove(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_FRIEND_CLOSE req = Unpack<eNetData.Common.REQ_FRIEND_CLOSE>(data);

        if (req == null)
        {
            return null;
        }

        eNetData.Common.RES_FRIEND_CLOSE dummy = new eNetData.Common.RES_FRIEND_CLOSE();
        // Always 100.
        dummy.ResCode = 100;

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_FriendPresent(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_FRIEND_PRESENT req = Unpack<eNetData.Common.REQ_FRIEND_PRESENT>(data);

        if (req == null)
        {
            return null;
        }

        eNetData.Common.RES_FRIEND_PRESENT dummy = new eNetData.Common.RES_FRIEND_PRESENT();
        dummy.ResCode = 100;
        // 5000 added to the server time.
        dummy.NextTime = GameServer.Instance.CurrentServerTime() + (long)(5.0f * 1000);

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_RecommendFriend(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_FRIEND_RECOMMAND req = Unpack<eNetData.Common.REQ_FRIEND_RECOMMAND>(data);

        if (req == null)
        {
            return null;
        }

        // An empty answer, accepted for any request.
        eNetData.Common.RES_FRIEND_RECOMMAND dummy = new eNetData.Common.RES_FRIEND_RECOMMAND();

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_RecommendedFriendList(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_FRIEND_RECOMMAND_LIST req = Unpack<eNetData.Common.REQ_FRIEND_RECOMMAND_LIST>(data);

        if (req == null)
        {
            return null;
        }

        eNetData.Common.RES_FRIEND_RECOMMAND_LIST dummy = new eNetData.Common.RES_FRIEND_RECOMMAND_LIST();
        // The users who are neither the player's friends nor among the invites sent or received.
        dummy.List = Users().FindAll(user => Single<GameInfo>.Instance.Friend.FindFriend(user.FriendGameID) == null
            && Single<GameInfo>.Instance.Friend.FindInvite(user.FriendGameID) == null && _invitedNames.Contains(user.FriendName) == false);

        // Users already friends, already inviting, or invited by the player are left out.
        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    /// <summary>
    /// The guilds of the offline server other than the player's own, made on first use: five
    /// guilds keyed "10" to "14" with 4900 down to 4896 points, taking members at once or by
    /// request in turn, each with as many members as its number, the first of them its master.
    /// The player's own guild is the one GameInfo.MyGuild holds.
    /// </summary>
    private List<eNetData.Common.Guild> _otherGuilds = null;

    /// <summary>
    /// The guilds that the accounts of the game server stand-in make, by key, shared as a game server's players share
    /// them: each is the guild data of its maker's state, which the maker's answers keep (the guild, its members and
    /// their profiles); the offline servers of the other accounts add to it the requests to join it and the members who
    /// join or leave on their own. Null for the offline server alone, whose own guild is the one GameInfo.MyGuild holds.
    /// </summary>
    public static Dictionary<string, MyGuildData> GuildsSetting = null;

    /// <summary>
    /// Keys of the guilds the player makes, from "1" up, one series for every account that the process serves.
    /// </summary>
    private static int _nextGuildKey = 1;

    /// <summary>
    /// Made once and kept, so guild changes such as member counts last for the instance.
    /// </summary>
    private List<eNetData.Common.Guild> OtherGuilds
    {
        get
        {
            if (_otherGuilds == null)
            {
                _otherGuilds = new List<eNetData.Common.Guild>();

                for (int ii = 0; ii < 5; ++ii)
                {
                    // Keys "10" to "14", names OtherGuild1 to OtherGuild5, emblem 1.
                    eNetData.Common.Guild guild = NewGuild((10 + ii).ToString(), string.Format("OtherGuild{0}", ii + 1), string.Empty, 1);
                    // Points fall by one per guild: 4900 for the first down to 4896.
                    guild.Exp = 4900 - ii;
                    // The master is member 1: "OtherGuild1_1" for the first guild.
                    guild.MasterGameID = OtherGuildMemberID(guild, 0);
                    // The guild's member count equals its number.
                    guild.MemberNum = ii + 1;
                    // Guilds 1, 3 and 5 take members at once; 2 and 4 by request.
                    guild.JoinType = (int)(ii % 2 == 0 ? eGuildJoinType.INSTANT : eGuildJoinType.REQUEST);
                    _otherGuilds.Add(guild);
                }
            }

            return _otherGuilds;
        }
    }

    /// <summary>
    /// A copy made through JSON, so that an answer never shares an object with GameInfo.
    /// </summary>
    private T CopyOf<T>(T src) where T : class
    {
        if (src == null)
        {
            return null;
        }

        // A JSON round trip: the copy holds what serialization keeps, and changes to it never
        // reach the source.
        return NSJson.Deserialize<T>(NSJson.Serialize(src));
    }

    /// <summary>
    /// A new guild of level 1 with no points and no buffs; its member cap comes from the guild
    /// level table.
    /// </summary>
    private eNetData.Common.Guild NewGuild(string key, string name, string notice, int emblemIndex)
    {
        // The level-1 row sets the member cap.
        Guild_LevelInfo levelInfo = DbManager.Instance._data_GuildLevel.GetData(1);

        eNetData.Common.Guild guild = new eNetData.Common.Guild();
        guild.Key = key;
        guild.Name = name;
        guild.Exp = 0;
        guild.Level = 1;
        guild.EmblemIndex = emblemIndex;
        guild.MemberNum = 0;
        // Without the row the cap is 0, and every join is then refused as full.
        guild.MaxMemberNum = (levelInfo != null) ? levelInfo.guild_member : 0;
        guild.IsFull = false;
        guild.Notice = notice;
        guild.JoinType = (int)eGuildJoinType.REQUEST;
        guild.BuffList = new List<eNetData.Common.GuildBuff>();
        guild.UsagePoint = 0;
        guild.LastResetTime = 0;

        return guild;
    }

    private eNetData.Common.GuildMember NewGuildMember(string guildKey, string gameID, eGuildGrade grade)
    {
        eNetData.Common.GuildMember member = new eNetData.Common.GuildMember();
        member.GuildKey = guildKey;
        member.GameID = gameID;
        member.Grade = (int)grade;
        member.TotalExp = 0;
        // The member joins at the current server time.
        member.JoinTime = GameServer.Instance.CurrentServerTime();
        member.RestrictTime = 0;
        member.PointList = new List<eNetData.Common.GuildMemberPoint>();

        return member;
    }

    private string OtherGuildMemberID(eNetData.Common.Guild guild, int index)
    {
        // Guild "OtherGuild2" with index 2 gives "OtherGuild2_3".
        return string.Format("{0}_{1}", guild.Name, index + 1);
    }

    /// <summary>
    /// The player's own guild as GameInfo holds it, copied; null without one.
    /// </summary>
    private eNetData.Common.Guild MyGuildCopy()
    {
        // Null when the guild data holds no guild.
        return CopyOf(MyGuild().GuildInfo);
    }

    /// <summary>
    /// The guild data that holds the player's own guild: GameInfo's, or the shared guild that has the player among its
    /// members. A shared guild that GameInfo still holds but no longer has the player is none.
    /// </summary>
    private MyGuildData MyGuild()
    {
        MyGuildData mine = Single<GameInfo>.Instance.MyGuild;

        // Without shared guilds GameInfo's guild data is the own guild.
        if (GuildsSetting == null)
        {
            return mine;
        }

        // The first shared guild that lists the player as a member.
        foreach (MyGuildData guild in GuildsSetting.Values)
        {
            if (guild.GetMember(Single<GameInfo>.Instance.User.GameID) != null)
            {
                return guild;
            }
        }

        // GameInfo still naming a shared guild that no longer has the player gives empty guild
        // data, so the player counts as guildless.
        return (mine.GuildInfo != null && GuildsSetting.ContainsKey(mine.GuildInfo.Key) == true) ? new MyGuildData() : mine;
    }

    /// <summary>
    /// The shared guild of the key; null for any other guild and for the offline server alone.
    /// </summary>
    private MyGuildData SharedGuild(string guildKey)
    {
        MyGuildData guild = null;

        // Any key is looked up only when sharing is on.
        if (GuildsSetting != null && guildKey != null)
        {
            GuildsSetting.TryGetValue(guildKey, out guild);
        }

        return guild;
    }

    /// <summary>
    /// Whether the player's request to join the guild stands: a shared guild holds it among its requests until it is
    /// answered, any other guild in the player's own list.
    /// </summary>
    private bool RequestStands(string guildKey)
    {
        MyGuildData shared = SharedGuild(guildKey);

        // A shared guild is asked directly, since other instances may have answered the request;
        // other guilds are checked in GameInfo's own request list.
        return (shared != null) ? shared.GetGuildRequest(Single<GameInfo>.Instance.User.GameID) != null : Single<GameInfo>.Instance.MyGuild.IsExistsMyRequest(guildKey);
    }

    /// <summary>
    /// The player, who has joined a guild, withdrawn from the requests that the shared guilds hold.
    /// </summary>
    private void DropSharedRequests(string gameID)
    {
        if (GuildsSetting == null)
        {
            return;
        }

        foreach (MyGuildData guild in GuildsSetting.Values)
        {
            // Removed from every shared guild at once.
            guild.RemoveGuildRequest(gameID);
        }
    }

    /// <summary>
    /// The player's own member entry in the own guild, copied; null outside a guild.
    /// </summary>
    private eNetData.Common.GuildMember MyMemberCopy()
    {
        eNetData.Common.GuildMember member = MyGuild().GetMember(Single<GameInfo>.Instance.User.GameID);

        // A member entry with an empty guild key counts as no guild, as the leave and disband
        // answers leave it.
        if (member == null || string.IsNullOrEmpty(member.GuildKey) == true)
        {
            return null;
        }

        return CopyOf(member);
    }

    /// <summary>
    /// The guild of the key, null for a key no guild has.
    /// </summary>
    private eNetData.Common.Guild FindGuild(string guildKey)
    {
        // The match is searched in AllGuilds, so the own guild comes back as a copy and the others
        // as their kept objects.
        return AllGuilds().Find(x => x.Key == guildKey);
    }

    /// <summary>
    /// Every guild: the own guild first, as GameInfo holds it, then the others and the shared guilds.
    /// </summary>
    private List<eNetData.Common.Guild> AllGuilds()
    {
        eNetData.Common.Guild myGuild = MyGuildCopy();
        // The other guilds except one that has the own guild's key; the list holds the kept
        // objects themselves.
        List<eNetData.Common.Guild> guilds = OtherGuilds.FindAll(x => myGuild == null || x.Key != myGuild.Key);

        if (GuildsSetting != null)
        {
            foreach (MyGuildData shared in GuildsSetting.Values)
            {
                // Shared guilds other than the own one, as their own data objects.
                if (shared.GuildInfo != null && (myGuild == null || shared.GuildInfo.Key != myGuild.Key))
                {
                    guilds.Add(shared.GuildInfo);
                }
            }
        }

        if (myGuild != null)
        {
            // The own guild comes first in the list.
            guilds.Insert(0, myGuild);
        }

        return guilds;
    }

    /// <summary>
    /// The members of one of the other guilds with their profiles: a shared guild's as its guild
    /// data holds them; else its master first, then plain members, at levels 10 and up.
    /// </summary>
    private List<eNetData.Common.GuildMember> OtherGuildMembers(eNetData.Common.Guild guild, List<eNetData.Common.GuildUserInfo> users)
    {
        MyGuildData shared = SharedGuild(guild.Key);

        if (shared != null)
        {
            // Profiles that the guild data lacks are left out.
            users.AddRange(shared.MemberList.ConvertAll(x => shared.GetMemberUserData(x.GameID)).FindAll(x => x != null));
            // A copy of the shared member list, so the answer does not share objects with the
            // guild data.
            return CopyOf(shared.MemberList);
        }

        List<eNetData.Common.GuildMember> members = new List<eNetData.Common.GuildMember>();

        // Members are made up from MemberNum each call, so the list grows with the count.
        for (int ii = 0; ii < guild.MemberNum; ++ii)
        {
            string gameID = OtherGuildMemberID(guild, ii);
            members.Add(NewGuildMember(guild.Key, gameID, ii == 0 ? eGuildGrade.MASTER : eGuildGrade.NORMAL));

            eNetData.Common.GuildUserInfo user = new eNetData.Common.GuildUserInfo();
            user.GameID = gameID;
            user.Name = gameID;
            // Levels rise from 10 for the master.
            user.Level = 10 + ii;
            user.LastLogin = 0;
            users.Add(user);
        }

        return members;
    }

    /// <summary>
    /// The player's profile as a guild member shows it.
    /// </summary>
    private eNetData.Common.GuildUserInfo MyGuildUserInfo()
    {
        eNetData.Common.GuildUserInfo user = new eNetData.Common.GuildUserInfo();
        user.GameID = Single<GameInfo>.Instance.User.GameID;
        user.Name = Single<GameInfo>.Instance.User.UserName;
        user.Level = Single<GameInfo>.Instance.User.Level;
        // The login is reported as now.
        user.LastLogin = GameServer.Instance.CurrentServerTime();

        return user;
    }

    /// <summary>
    /// Counts one activity of the member for the guild: the guild point table gives the points
    /// and how many times a day they count. The points add to the guild's experience and to the
    /// member's total; past the day's limit nothing changes.
    /// </summary>
    private void AddGuildPoint(eNetData.Common.Guild guild, eNetData.Common.GuildMember member, eGuildPointType pointType)
    {
        Guild_PointInfo pointInfo = DbManager.Instance._data_GuildPoint.GetData((int)pointType);

        if (guild == null || member == null || pointInfo == null)
        {
            return;
        }

        // The start of the current day in whole seconds: server time 90061 gives 86400.
        long dayStart = GameServer.Instance.CurrentServerTime() / 86400L * 86400L;

        // The member's counter for this activity, made on first use.
        eNetData.Common.GuildMemberPoint point = member.PointList.Find(x => x.Type == (byte)pointType);

        if (point == null)
        {
            point = new eNetData.Common.GuildMemberPoint();
            point.Type = (byte)pointType;
            member.PointList.Add(point);
        }

        // A counter last reset before today restarts at 0.
        if (point.LastResetTime < dayStart)
        {
            point.Count = 0;
            point.LastResetTime = dayStart;
        }

        // Past the day's limit neither the guild nor the member gains.
        if (point.Count >= pointInfo.day_limits)
        {
            return;
        }

        point.Count += 1;
        // The points add to the guild's experience, which ranks the guilds.
        guild.Exp += pointInfo.point;
        member.TotalExp += pointInfo.point;
    }

    /// <summary>
    /// Every guild ranked by its points, the own guild among them when there is one.
    /// </summary>
    private List<eNetData.Common.GuildRank> GuildRankingList()
    {
        List<eNetData.Common.Guild> guilds = AllGuilds();
        // Sorted by points, highest first; ties may come in any order.
        guilds.Sort((x, y) => y.Exp.CompareTo(x.Exp));

        List<eNetData.Common.GuildRank> ranking = new List<eNetData.Common.GuildRank>();

        for (int ii = 0; ii < guilds.Count; ++ii)
        {
            eNetData.Common.GuildRank rank = new eNetData.Common.GuildRank();
            // Ranks count from 1.
            rank.Rank = ii + 1;
            rank.Point = guilds[ii].Exp;
            rank.GuildKey = guilds[ii].Key;
            rank.GuildName = guilds[ii].Name;
            rank.Level = guilds[ii].Level;
            rank.EmblemIndex = guilds[ii].EmblemIndex;
            rank.StartTime = 0;

            ranking.Add(rank);
        }

        return ranking;
    }

    private eNetData.Common.RES_BASE dummy_GuildRanking(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_GET_GUILD_RANKING req = Unpack<eNetData.Common.REQ_GET_GUILD_RANKING>(data);

        if (req == null)
        {
            return null;
        }

        eNetData.Common.RES_GET_GUILD_RANKING dummy = new eNetData.Common.RES_GET_GUILD_RANKING();
        dummy.RankingList = GuildRankingList();

        eNetData.Common.Guild myGuild = MyGuildCopy();

        if (myGuild != null)
        {
            // The own guild's entry in the same ranking.
            dummy.MyGuildRanking = dummy.RankingList.Find(x => x.GuildKey == myGuild.Key);
        }

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_GuildRankReward(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_GET_GUILD_RANK_REWARD req = Unpack<eNetData.Common.REQ_GET_GUILD_RANK_REWARD>(data);

        if (req == null)
        {
            return null;
        }

        // 100 sends the reward to the post box; it is sent only while the guild's reward waits to
        // be taken.
        eNetData.Common.RES_GET_GUILD_RANK_REWARD dummy = new eNetData.Common.RES_GET_GUILD_RANK_REWARD();
        // The status is read from GameInfo's guild data.
        dummy.ResCode = (Single<GameInfo>.Instance.MyGuild.RewardReceiveStatus == eGuildRewardReceiveStatus.NOT_RECEIVE) ? 100 : 0;

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_MyGuildInfo(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_GET_MY_GUILD_INFO req = Unpack<eNetData.Common.REQ_GET_MY_GUILD_INFO>(data);

        if (req == null)
        {
            return null;
        }

        // The own guild and its members as its guild data holds them; the player's login of the day
        // counts for the guild. Without a guild, the guilds that take members are recommended
        // when asked for, along with the player's own join requests.
        MyGuildData myGuild = MyGuild();

        // The guild parts are filled below only when the player has a guild.
        eNetData.Common.RES_GET_MY_GUILD_INFO dummy = new eNetData.Common.RES_GET_MY_GUILD_INFO();
        dummy.Guild = MyGuildCopy();
        dummy.MemberList = CopyOf(myGuild.MemberList);
        dummy.MemberUserList = new List<eNetData.Common.GuildUserInfo>();
        dummy.RecommandGuildList = new List<eNetData.Common.Guild>();
        // Only the player's requests that still stand, checked against the shared guilds.
        dummy.RequestList = CopyOf(Single<GameInfo>.Instance.MyGuild.MyRequestList.FindAll(x => RequestStands(x.GuildKey)));
        dummy.IsDelegatedMaster = false;
        dummy.RewardReceiveStatus = (int)eGuildRewardReceiveStatus.NONE;

        if (dummy.Guild != null)
        {
            foreach (eNetData.Common.GuildMember member in dummy.MemberList)
            {
                // The player's own profile is built fresh; the others come from the guild data.
                eNetData.Common.GuildUserInfo user = (member.GameID == Single<GameInfo>.Instance.User.GameID) ? MyGuildUserInfo() : myGuild.GetMemberUserData(member.GameID);

                if (user != null)
                {
                    dummy.MemberUserList.Add(user);
                }

                if (member.GameID == Single<GameInfo>.Instance.User.GameID)
                {
                    // The login point is added to the answer's copies of the guild and member,
                    // which the client takes over.
                    AddGuildPoint(dummy.Guild, member, eGuildPointType.DAILY_LOGIN);
                }
            }
        }
        else if (req.ReqRecommandGuildList == true)
        {
            // Only the other guilds are recommended, those open to joining and not full.
            dummy.RecommandGuildList = OtherGuilds.FindAll(x => x.JoinType != (int)eGuildJoinType.BLOCK && x.MemberNum < x.MaxMemberNum);
        }

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_GuildInfo(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_GET_GUILD_INFO req = Unpack<eNetData.Common.REQ_GET_GUILD_INFO>(data);

        if (req == null)
        {
            return null;
        }

        // A key no guild has fails, which tells the client the guild is gone.
        eNetData.Common.Guild guild = FindGuild(req.GuildKey);

        // A missing guild fails as ERROR_FAIL.
        if (guild == null)
        {
            return null;
        }

        eNetData.Common.RES_GET_GUILD_INFO dummy = new eNetData.Common.RES_GET_GUILD_INFO();
        dummy.Guild = guild;
        dummy.MemberUserList = new List<eNetData.Common.GuildUserInfo>();

        eNetData.Common.GuildMember me = MyMemberCopy();

        // The own guild lists its members from its guild data, with only the player's profile.
        if (me != null && me.GuildKey == guild.Key)
        {
            dummy.MemberList = CopyOf(MyGuild().MemberList);
            dummy.MemberUserList.Add(MyGuildUserInfo());
        }
        else
        {
            // Any other guild lists its members as OtherGuildMembers gives them.
            dummy.MemberList = OtherGuildMembers(guild, dummy.MemberUserList);
        }

        // Null when the guild is not in the ranking.
        dummy.Rank = GuildRankingList().Find(x => x.GuildKey == guild.Key);

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_SearchGuild(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_SEARCH_GUILD req = Unpack<eNetData.Common.REQ_SEARCH_GUILD>(data);

        if (req == null || string.IsNullOrEmpty(req.Name) == true)
        {
            return null;
        }

        // The first guild whose name holds the text, the case ignored; with none the answer holds
        // no guild.
        eNetData.Common.RES_SEARCH_GUILD dummy = new eNetData.Common.RES_SEARCH_GUILD();
        // IndexOf with OrdinalIgnoreCase: "guild2" finds OtherGuild2.
        dummy.Guild = AllGuilds().Find(x => x.Name.IndexOf(req.Name, StringComparison.OrdinalIgnoreCase) >= 0);

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_MakeGuild(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_MAKE_GUILD req = Unpack<eNetData.Common.REQ_MAKE_GUILD>(data);

        if (req == null || string.IsNullOrEmpty(req.Name) == true)
        {
            return null;
        }

        // A player in a guild, below the level or short of the gold the creation table asks, or
        // a name another guild bears, is refused.
        int needLevel = DbManager.Instance._data_GuildCreate.GetValue(eGuildCreateReqType.REQ_LEVEL);
        // The gold the creation table asks.
        int needGold = DbManager.Instance._data_GuildCreate.GetValue(eGuildCreateReqType.REQ_GOLD);
        UserInfo user = Single<GameInfo>.Instance.User;

        // Checks membership, level, gold and that no guild already bears the name.
        if (MyMemberCopy() != null || user.Level < needLevel || user.Gold < needGold || AllGuilds().Exists(x => x.Name == req.Name) == true)
        {
            return null;
        }

        // The series is static, so guilds made by any instance of the process get different keys.
        string guildKey = _nextGuildKey.ToString();
        _nextGuildKey += 1;

        eNetData.Common.RES_MAKE_GUILD dummy = new eNetData.Common.RES_MAKE_GUILD();
        // The gold left after paying the price; only the answer carries it.
        dummy.RemainGold = user.Gold - needGold;
        dummy.Guild = NewGuild(guildKey, req.Name, req.Notice, req.EmblemIndex);
        dummy.Guild.MasterGameID = user.GameID;
        dummy.Guild.MemberNum = 1;
        dummy.Member = NewGuildMember(guildKey, user.GameID, eGuildGrade.MASTER);
        // The new guild starts with one day's login points for its master.
        AddGuildPoint(dummy.Guild, dummy.Member, eGuildPointType.DAILY_LOGIN);

        if (GuildsSetting != null)
        {
            // The guild is shared as the very MyGuildData object GameInfo holds, so later changes
            // by the client are seen by other instances.
            GuildsSetting[guildKey] = Single<GameInfo>.Instance.MyGuild;
        }

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_ChangeGuildMemberGrade(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_CHANGE_MEMBER_GRADE req = Unpack<eNetData.Common.REQ_CHANGE_MEMBER_GRADE>(data);

        if (req == null)
        {
            return null;
        }

        // Only the master changes grades, of another member of the own guild. Handing over the
        // master grade gives the old master the grade the new one had.
        eNetData.Common.Guild guild = MyGuildCopy();
        // The player's own member entry, a copy.
        eNetData.Common.GuildMember me = MyMemberCopy();
        // The member whose grade changes, a copy.
        eNetData.Common.GuildMember target = CopyOf(MyGuild().GetMember(req.MemberGameID));

        // Only the master changes another member of the own guild, to a grade from NORMAL to
        // MASTER.
        if (guild == null || me == null || target == null || guild.Key != req.GuildKey || me.Grade != (int)eGuildGrade.MASTER || target.GameID == me.GameID
            || req.Grade < (int)eGuildGrade.NORMAL || req.Grade > (int)eGuildGrade.MASTER)
        {
            return null;
        }

        eNetData.Common.RES_CHANGE_MEMBER_GRADE dummy = new eNetData.Common.RES_CHANGE_MEMBER_GRADE();
        dummy.Guild = guild;
        dummy.MemberList = new List<eNetData.Common.GuildMember>();

        // Handing over the master grade changes two members and the guild's master.
        if (req.Grade == (int)eGuildGrade.MASTER)
        {
            // The old master takes the new master's former grade: a SUB_MASTER who becomes master
            // leaves the old master as SUB_MASTER.
            me.Grade = target.Grade;
            guild.MasterGameID = target.GameID;
            dummy.MemberList.Add(me);
        }

        // The target's new grade.
        target.Grade = req.Grade;
        dummy.MemberList.Add(target);

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_JoinGuild(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_JOIN_GUILD req = Unpack<eNetData.Common.REQ_JOIN_GUILD>(data);

        if (req == null)
        {
            return null;
        }

        // A player in a guild, or one who asked that guild already, is refused, as is a guild that
        // takes nobody or is full. A guild that takes members at once takes the player in, who
        // withdraws from the requests to the shared guilds; one that takes them by request keeps
        // the player's request (a shared guild among its requests, for its managers).
        eNetData.Common.Guild guild = FindGuild(req.GuildKey);
        // Non-null only when the guild is shared.
        MyGuildData shared = SharedGuild(req.GuildKey);

        // A player already in a guild, one whose request to it stands, a closed guild, or a full
        // one is refused.
        if (guild == null || MyMemberCopy() != null || RequestStands(req.GuildKey) == true
            || guild.JoinType == (int)eGuildJoinType.BLOCK || guild.MemberNum >= guild.MaxMemberNum)
        {
            return null;
        }

        eNetData.Common.RES_JOIN_GUILD dummy = new eNetData.Common.RES_JOIN_GUILD();

        // A guild taking members by request only records the request.
        if (guild.JoinType == (int)eGuildJoinType.REQUEST)
        {
            dummy.Request = new eNetData.Common.GuildRequest();
            dummy.Request.GuildKey = guild.Key;
            dummy.Request.GuildName = guild.Name;
            dummy.Request.GameID = Single<GameInfo>.Instance.User.GameID;

            // A shared guild also holds the request and the requester's profile for its managers.
            if (shared != null)
            {
                shared.GuildRequestList.Add(dummy.Request);
                shared.GuildRequestUserList.Add(MyGuildUserInfo());
            }

            return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
        }

        dummy.MemberUserList = new List<eNetData.Common.GuildUserInfo>();
        // The guild's members as OtherGuildMembers gives them, with the player added after them.
        dummy.MemberList = OtherGuildMembers(guild, dummy.MemberUserList);
        eNetData.Common.GuildMember me = NewGuildMember(guild.Key, Single<GameInfo>.Instance.User.GameID, eGuildGrade.NORMAL);
        dummy.MemberList.Add(me);
        dummy.MemberUserList.Add(MyGuildUserInfo());
        // Joining withdraws the player's requests to every shared guild.
        DropSharedRequests(me.GameID);

        if (shared != null)
        {
            // A shared guild takes the member and profile into its guild data.
            shared.SetGuildMember(me);
            shared.SetMemberUserData(MyGuildUserInfo());
        }

        // FindGuild hands back the other and shared guild objects themselves, so the count lasts.
        guild.MemberNum += 1;
        guild.IsFull = guild.MemberNum >= guild.MaxMemberNum;
        // The player's first login point goes to the guild.
        AddGuildPoint(guild, me, eGuildPointType.DAILY_LOGIN);
        // The answer holds a copy, not the kept guild.
        dummy.Guild = CopyOf(guild);
        dummy.MyGuildRanking = GuildRankingList().Find(x => x.GuildKey == guild.Key);

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_HandleJoinRequest(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_HANDLE_JOIN_REQUEST req = Unpack<eNetData.Common.REQ_HANDLE_JOIN_REQUEST>(data);

        if (req == null)
        {
            return null;
        }

        // A manager of the own guild answers a request the guild holds; an accepted requester
        // joins as a plain member while the guild has room, withdrawn from the requests to the
        // shared guilds.
        MyGuildData myGuild = MyGuild();
        // A copy, so the count changes below only reach the answer.
        eNetData.Common.Guild guild = MyGuildCopy();
        eNetData.Common.GuildMember me = MyMemberCopy();

        // A manager of the own guild must answer a request the guild holds; accepting needs room.
        if (guild == null || me == null || guild.Key != req.GuildKey || me.Grade < (int)eGuildGrade.SUB_MASTER || myGuild.GetGuildRequest(req.UserGameID) == null
            || (req.IsAccept == true && guild.MemberNum >= guild.MaxMemberNum))
        {
            return null;
        }

        eNetData.Common.RES_HANDLE_JOIN_REQUEST dummy = new eNetData.Common.RES_HANDLE_JOIN_REQUEST();
        dummy.Guild = guild;

        // A refusal changes nothing and only sends the guild.
        if (req.IsAccept == true)
        {
            dummy.Member = NewGuildMember(guild.Key, req.UserGameID, eGuildGrade.NORMAL);
            // The requester's profile as the guild data holds it.
            dummy.MemberUserData = CopyOf(myGuild.GetGuildRequester(req.UserGameID));
            guild.MemberNum += 1;
            guild.IsFull = guild.MemberNum >= guild.MaxMemberNum;
            // The accepted requester's other shared requests are withdrawn.
            DropSharedRequests(req.UserGameID);
        }

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_FireGuildMember(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_FIRE_GUILD_MEMBER req = Unpack<eNetData.Common.REQ_FIRE_GUILD_MEMBER>(data);

        if (req == null)
        {
            return null;
        }

        // A manager fires a member of a lower grade of the own guild.
        eNetData.Common.Guild guild = MyGuildCopy();
        eNetData.Common.GuildMember me = MyMemberCopy();
        // The guild data's own member entry, not a copy.
        eNetData.Common.GuildMember target = MyGuild().GetMember(req.MemberGameID);

        // A manager fires only a member of a strictly lower grade.
        if (guild == null || me == null || target == null || guild.Key != req.GuildKey || me.Grade < (int)eGuildGrade.SUB_MASTER || target.Grade >= me.Grade)
        {
            return null;
        }

        // The change goes to the copy that is sent.
        guild.MemberNum -= 1;
        guild.IsFull = false;

        eNetData.Common.RES_FIRE_GUILD_MEMBER dummy = new eNetData.Common.RES_FIRE_GUILD_MEMBER();
        dummy.Guild = guild;

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_CancelJoinGuildRequest(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_CANCEL_JOIN_GUILD_REQUEST req = Unpack<eNetData.Common.REQ_CANCEL_JOIN_GUILD_REQUEST>(data);

        // Only a request the player has made can be withdrawn; a shared guild no longer holds it.
        if (req == null || Single<GameInfo>.Instance.MyGuild.IsExistsMyRequest(req.GuildKey) == false)
        {
            // A request not in GameInfo's list fails.
            return null;
        }

        MyGuildData shared = SharedGuild(req.GuildKey);

        if (shared != null)
        {
            // A shared guild drops the request; any other guild is left to the client's list.
            shared.RemoveGuildRequest(Single<GameInfo>.Instance.User.GameID);
        }

        UnityEngine.Object dummy = new UnityEngine.Object();

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_ModifyGuildInfo(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_MODIFY_GUILD_INFO req = Unpack<eNetData.Common.REQ_MODIFY_GUILD_INFO>(data);

        if (req == null)
        {
            return null;
        }

        // A manager of the own guild sets its notice, emblem and join type.
        eNetData.Common.Guild guild = MyGuildCopy();
        eNetData.Common.GuildMember me = MyMemberCopy();

        // The join type must be a defined value of eGuildJoinType.
        if (guild == null || me == null || me.Grade < (int)eGuildGrade.SUB_MASTER || Enum.IsDefined(typeof(eGuildJoinType), req.JoinType) == false)
        {
            return null;
        }

        // Changed on the copy that is sent.
        guild.Notice = req.Notice;
        guild.EmblemIndex = req.EmblemIndex;
        guild.JoinType = req.JoinType;

        eNetData.Common.RES_MODIFY_GUILD_INFO dummy = new eNetData.Common.RES_MODIFY_GUILD_INFO();
        dummy.Guild = guild;

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_RemoveGuild(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_REMOVE_GUILD req = Unpack<eNetData.Common.REQ_REMOVE_GUILD>(data);

        if (req == null)
        {
            return null;
        }

        // Only the master of the own guild, left alone in it, disbands it; the answer is the
        // player's member entry with no guild.
        eNetData.Common.Guild guild = MyGuildCopy();
        eNetData.Common.GuildMember me = MyMemberCopy();

        // Only the master, alone in the guild, may disband it.
        if (guild == null || me == null || guild.Key != req.GuildKey || me.Grade != (int)eGuildGrade.MASTER || guild.MemberNum > 1)
        {
            return null;
        }

        eNetData.Common.RES_REMOVE_GUILD dummy = new eNetData.Common.RES_REMOVE_GUILD();
        // The player's entry with an empty guild key, which counts as no guild.
        dummy.Member = NewGuildMember(string.Empty, me.GameID, eGuildGrade.NORMAL);

        if (GuildsSetting != null)
        {
            // A shared guild is no longer offered to other instances.
            GuildsSetting.Remove(guild.Key);
        }

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_LeaveGuild(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_LEAVE_GUILD req = Unpack<eNetData.Common.REQ_LEAVE_GUILD>(data);

        if (req == null)
        {
            return null;
        }

        // A member other than the master leaves the own guild, which has one member less (a
        // shared guild loses the member too).
        eNetData.Common.GuildMember me = MyMemberCopy();

        // A player without a guild, or the master, cannot leave.
        if (me == null || me.Grade == (int)eGuildGrade.MASTER)
        {
            return null;
        }

        MyGuildData shared = SharedGuild(me.GuildKey);
        // The guild whose count drops: a shared guild's data, or one of the other guilds;
        // GameInfo's own unshared guild gives null.
        eNetData.Common.Guild guild = (shared != null) ? shared.GuildInfo : OtherGuilds.Find(x => x.Key == me.GuildKey);

        if (shared != null)
        {
            // A shared guild drops the member from its data.
            shared.RemoveGuildMember(me.GameID);
        }

        if (guild != null)
        {
            // One member fewer, so the guild has room again.
            guild.MemberNum -= 1;
            guild.IsFull = false;
        }

        eNetData.Common.RES_LEAVE_GUILD dummy = new eNetData.Common.RES_LEAVE_GUILD();
        // The player's entry with an empty guild key.
        dummy.Member = NewGuildMember(string.Empty, me.GameID, eGuildGrade.NORMAL);

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_UpgradeGuildBuff(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_UPGRADE_GUILD_BUFF req = Unpack<eNetData.Common.REQ_UPGRADE_GUILD_BUFF>(data);

        if (req == null)
        {
            return null;
        }

        // A manager raises one buff of the own guild to its next level: the buff table's row of
        // that level asks the guild level and the guild points it spends.
        eNetData.Common.Guild guild = MyGuildCopy();
        // A manager's entry is required.
        eNetData.Common.GuildMember me = MyMemberCopy();

        if (guild == null || me == null || me.Grade < (int)eGuildGrade.SUB_MASTER)
        {
            return null;
        }

        // The buff's current entry, null before its first level.
        eNetData.Common.GuildBuff buff = guild.BuffList.Find(x => x.Type == req.BuffType);
        // The table's next row after the current level, 0 counting as none.
        Guild_BuffInfo buffInfo = DbManager.Instance._data_GuildBuff.GetNextData((eGuildBuffType)req.BuffType, (buff != null) ? buff.Level : 0);

        // The request must name that level, and the guild must reach its level and hold its
        // points: with 500 points and 200 used, 300 are free.
        if (buffInfo == null || buffInfo.level != req.BuffLevel || buffInfo.require_guildLevel > guild.Level || buffInfo.require_guildPoint > guild.Exp - guild.UsagePoint)
        {
            return null;
        }

        if (buff == null)
        {
            // The buff is added at its first level.
            buff = new eNetData.Common.GuildBuff();
            buff.Type = req.BuffType;
            guild.BuffList.Add(buff);
        }

        buff.Level = buffInfo.level;
        // The points spent are recorded, leaving experience and rank unchanged.
        guild.UsagePoint += buffInfo.require_guildPoint;

        eNetData.Common.RES_UPGRADE_GUILD_BUFF dummy = new eNetData.Common.RES_UPGRADE_GUILD_BUFF();
        dummy.Guild = guild;

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    /// <summary>
    /// The guild battle of the player's guild in the round under way: whether it applied, the
    /// guards of its strongholds (one a row of the guild battle table), the guild it was matched
    /// with and that guild's guards, and how its members fared. A round is an hour of game time,
    /// so a new hour begins a new round.
    /// </summary>
    private class GuildBattleRound
    {
        /// <summary>
        /// -1 matches no hour, so the first call makes a new round.
        /// </summary>
        public int Hour = -1;
        /// <summary>
        /// Set once by a manager during applying.
        /// </summary>
        public bool Applied;
        /// <summary>
        /// One entry per stronghold, empty while unguarded.
        /// </summary>
        public List<eNetData.Common.GuildBattleStrongHoldUnit> Guards = new List<eNetData.Common.GuildBattleStrongHoldUnit>();
        /// <summary>
        /// Matched once, after applying ends.
        /// </summary>
        public eNetData.Common.Guild Enemy;
        /// <summary>
        /// One guard per stronghold, made at matching.
        /// </summary>
        public List<eNetData.Common.GuildBattleStrongHoldUnit> EnemyGuards = new List<eNetData.Common.GuildBattleStrongHoldUnit>();
        /// <summary>
        /// GameIDs of the enemy guards beaten this round.
        /// </summary>
        public List<string> Defeated = new List<string>();
        /// <summary>
        /// Points taken from each enemy stronghold.
        /// </summary>
        public List<int> EnemySubtraction = new List<int>();
        /// <summary>
        /// The enemy's battle points left.
        /// </summary>
        public int EnemyPoint;
        /// <summary>
        /// Battles lost since the last win.
        /// </summary>
        public int Attacks;
        /// <summary>
        /// The key of the battle under way, null otherwise.
        /// </summary>
        public string BattleKey;
        /// <summary>
        /// The stronghold index of the battle under way.
        /// </summary>
        public int BattleTarget = -1;
        public int Win;
        public int Lose;
        /// <summary>
        /// Set once the round's reward is taken.
        /// </summary>
        public bool Rewarded;
    }

    /// <summary>
    /// Replaced by GuildBattleRoundNow when the hour changes.
    /// </summary>
    private GuildBattleRound _guildBattle = new GuildBattleRound();

    /// <summary>
    /// Battle keys are unique for the instance, not reset each round.
    /// </summary>
    private int _nextGuildBattleKey = 1;

    /// <summary>
    /// The offline server plays the guild battle by the hour, as the battle time table's test
    /// columns give it (minutes within each hour: applying, matching, battle, then the lull), on
    /// game time, so that a whole round passes within a play.
    /// </summary>
    private eGuildBattleStep GuildBattleStep()
    {
        // Time.unscaledTime counts seconds since the game started, ignoring time scale: 3725
        // seconds is minute 62, and 62 % 60 gives 2.
        int minute = (int)(Time.unscaledTime / 60f) % 60;

        foreach (eGuildBattleStep step in new[] { eGuildBattleStep.Apply, eGuildBattleStep.Matching, eGuildBattleStep.Battle })
        {
            int start, end;
            // The test columns give each step's start and end minute.
            DbManager.Instance._data_GuildBattleTime.getTimeTest(step, true, out start, out end);

            // The end minute is excluded, so adjacent steps do not overlap.
            if (start <= minute && minute < end)
            {
                return step;
            }
        }

        // Any minute outside the three steps is the lull.
        return eGuildBattleStep.LukeWarm;
    }

    /// <summary>
    /// The round of the current hour, a new one with every stronghold unguarded when the hour has
    /// changed. Once applying is over, an applied guild is matched with the guild ranked next to
    /// it, whose members guard its strongholds in turn with the first heroes of the hero table.
    /// </summary>
    private GuildBattleRound GuildBattleRoundNow()
    {
        // Hours since start: 7300 seconds is hour 2.
        int hour = (int)(Time.unscaledTime / 3600f);
        Guild_Battle_InfoInfo[] strongHolds = DbManager.Instance._data_GuildBattleInfo._dataList;

        // A new hour discards the old round, its guards and its result.
        if (_guildBattle.Hour != hour)
        {
            _guildBattle = new GuildBattleRound();
            _guildBattle.Hour = hour;

            foreach (Guild_Battle_InfoInfo strongHold in strongHolds)
            {
                // One empty guard slot per stronghold row.
                _guildBattle.Guards.Add(new eNetData.Common.GuildBattleStrongHoldUnit());
            }
        }

        eNetData.Common.Guild myGuild = MyGuildCopy();

        // Matching happens once per round, after applying, for an applied guild.
        if (_guildBattle.Applied == true && _guildBattle.Enemy == null && myGuild != null && GuildBattleStep() != eGuildBattleStep.Apply)
        {
            List<eNetData.Common.GuildRank> ranking = GuildRankingList();
            // The own guild's position in the points ranking, from 0.
            int myRank = ranking.FindIndex(x => x.GuildKey == myGuild.Key);
            // The guild ranked first meets the second; any other guild meets the one ranked just
            // above it.
            _guildBattle.Enemy = FindGuild(ranking[(myRank > 0) ? myRank - 1 : myRank + 1].GuildKey);

            List<eNetData.Common.GuildUserInfo> users = new List<eNetData.Common.GuildUserInfo>();
            List<eNetData.Common.GuildMember> members = OtherGuildMembers(_guildBattle.Enemy, users);
            HeroInfo[] heroes = DbManager.Instance._data_hero._dataList;

            for (int ii = 0; ii < strongHolds.Length; ++ii)
            {
                // Enemy members guard the strongholds in turn, starting over when there are more
                // strongholds than members.
                eNetData.Common.GuildUserInfo user = users[ii % users.Count];

                eNetData.Common.GuildBattleStrongHoldUnit guard = new eNetData.Common.GuildBattleStrongHoldUnit();
                guard.GameID = user.GameID;
                guard.UserName = user.Name;
                guard.UserLevel = user.Level;

                for (int jj = 0; jj < 2; ++jj)
                {
                    eNetData.Common.GuildBattleStrongHoldUnitHero unitHero = new eNetData.Common.GuildBattleStrongHoldUnitHero();
                    unitHero.Hero = new eNetData.Common.Hero();
                    // Stronghold ii gets table heroes ii and ii + 1, wrapping round the table.
                    unitHero.Hero.HeroIDX = heroes[(ii + jj) % heroes.Length].index;
                    unitHero.Hero.Level = 1;
                    unitHero.Hero.Grade = 1;
                    unitHero.Deck = new eNetData.Common.DeckHero();
                    unitHero.Deck.HeroIndex = unitHero.Hero.HeroIDX;
                    unitHero.Deck.PositionX = jj;
                    unitHero.Deck.PositionY = 0;
                    guard.Heros.Add(unitHero);
                }

                _guildBattle.EnemyGuards.Add(guard);
                _guildBattle.EnemySubtraction.Add(0);
            }

            // The enemy starts with all its points.
            _guildBattle.EnemyPoint = GuildBattleMaxPoint();
        }

        return _guildBattle;
    }

    /// <summary>
    /// A side's battle points at the start: what its strongholds are worth together.
    /// </summary>
    private int GuildBattleMaxPoint()
    {
        int point = 0;

        foreach (Guild_Battle_InfoInfo strongHold in DbManager.Instance._data_GuildBattleInfo._dataList)
        {
            // Each stronghold row's battle point is read as text and added up.
            point += StringUtil.ConvertToInt32(strongHold.reawrd_battle_point);
        }

        return point;
    }

    private List<int> GuildBattleGuardHeroes(GuildBattleRound round)
    {
        // An unguarded stronghold shows hero 0.
        return round.Guards.ConvertAll(x => x.Heros.Count > 0 ? x.getMasterHeroIndex() : 0);
    }

    private eNetData.Common.RES_BASE dummy_GuildBattleInfo(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_GUILD_BATTLE_INFO req = Unpack<eNetData.Common.REQ_GUILD_BATTLE_INFO>(data);
        eNetData.Common.Guild myGuild = MyGuildCopy();

        if (req == null || myGuild == null)
        {
            return null;
        }

        GuildBattleRound round = GuildBattleRoundNow();

        eNetData.Common.RES_GUILD_BATTLE_INFO dummy = new eNetData.Common.RES_GUILD_BATTLE_INFO();
        dummy.GuildBattleStep = (int)GuildBattleStep();
        dummy.IsApplyCompleted = round.Applied;
        dummy.StrongHoldHeroIndexes = GuildBattleGuardHeroes(round);
        // An unguarded stronghold lists an empty GameID.
        dummy.JoinBattleGameId = round.Guards.ConvertAll(x => x.GameID ?? string.Empty);
        dummy.OurGuildName = myGuild.Name;
        dummy.OurMaxBattlePoint = GuildBattleMaxPoint();
        // The own side loses no points, so its points stay at the maximum.
        dummy.OurLastBattlePoint = dummy.OurMaxBattlePoint;
        dummy.EnemyGuildName = (round.Enemy != null) ? round.Enemy.Name : string.Empty;
        dummy.EnemyMaxBattlePoint = (round.Enemy != null) ? GuildBattleMaxPoint() : 0;
        // The enemy's points as battles have lowered them.
        dummy.EnemyLastBattlePoint = round.EnemyPoint;
        dummy.Win = round.Win;
        dummy.Lose = round.Lose;
        dummy.Draw = 0;
        // The round's reward waits once its members have won a battle.
        dummy.IsReward = round.Win > 0 && round.Rewarded == false;
        // Always true.
        dummy.IsHourInterval = true;

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_GuildBattleApply(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_GUILD_BATTLE_APPLY req = Unpack<eNetData.Common.REQ_GUILD_BATTLE_APPLY>(data);

        // A manager applies the guild once, while applying is open.
        if (req == null || Single<GameInfo>.Instance.MyGuild.IsGuildManagerOfUser() == false || GuildBattleStep() != eGuildBattleStep.Apply || GuildBattleRoundNow().Applied == true)
        {
            // Outside applying, by a non-manager, or a second time: refused.
            return null;
        }

        // GuildBattleRoundNow above has already renewed _guildBattle for this hour.
        _guildBattle.Applied = true;

        eNetData.Common.RES_GUILD_BATTLE_APPLY dummy = new eNetData.Common.RES_GUILD_BATTLE_APPLY();
        dummy.IsApplyCompleted = true;

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_GuildBattleSelectUnit(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_GUILD_BATTLE_SELECT_UNIT req = Unpack<eNetData.Common.REQ_GUILD_BATTLE_SELECT_UNIT>(data);

        if (req == null || MyGuildCopy() == null)
        {
            return null;
        }

        GuildBattleRound round = GuildBattleRoundNow();

        // A stronghold index out of range is refused.
        if (req.StrongHoldUnitIndex < 0 || req.StrongHoldUnitIndex >= round.Guards.Count)
        {
            return null;
        }

        eNetData.Common.RES_GUILD_BATTLE_SELECT_UNIT dummy = new eNetData.Common.RES_GUILD_BATTLE_SELECT_UNIT();
        dummy.StrongHoldUnitIndex = req.StrongHoldUnitIndex;
        dummy.StrongHoldUnit = round.Guards[req.StrongHoldUnitIndex];
        // The hero index of each stronghold's guard, for the client's view.
        dummy.StrongHoldHeroIndexes = GuildBattleGuardHeroes(round);

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_GuildBattleResetUnit(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_GUILD_BATTLE_RESET_UNIT req = Unpack<eNetData.Common.REQ_GUILD_BATTLE_RESET_UNIT>(data);

        // A manager sends a guard away while applying is open.
        if (req == null || Single<GameInfo>.Instance.MyGuild.IsGuildManagerOfUser() == false || GuildBattleStep() != eGuildBattleStep.Apply)
        {
            // Only a manager, and only while applying.
            return null;
        }

        GuildBattleRound round = GuildBattleRoundNow();

        // An unguarded stronghold cannot be reset.
        if (req.StrongHoldUnitIndex < 0 || req.StrongHoldUnitIndex >= round.Guards.Count || round.Guards[req.StrongHoldUnitIndex].Heros.Count <= 0)
        {
            return null;
        }

        // The stronghold is unguarded again.
        round.Guards[req.StrongHoldUnitIndex] = new eNetData.Common.GuildBattleStrongHoldUnit();

        eNetData.Common.RES_GUILD_BATTLE_RESET_UNIT dummy = new eNetData.Common.RES_GUILD_BATTLE_RESET_UNIT();
        dummy.StrongHoldUnitIndex = req.StrongHoldUnitIndex;

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_GuildBattleSetDeck(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_GUILD_BATTLE_SET_DECK req = Unpack<eNetData.Common.REQ_GUILD_BATTLE_SET_DECK>(data);

        if (req == null || MyGuildCopy() == null || GuildBattleStep() != eGuildBattleStep.Apply || req.Decks == null || req.Decks.Count <= 0)
        {
            return null;
        }

        // A member guards one stronghold with heroes of their own: one guarded before moves to the
        // new one.
        GuildBattleRound round = GuildBattleRoundNow();
        // The player's GameID marks the guard as theirs.
        string gameID = Single<GameInfo>.Instance.User.GameID;

        if (req.StrongHoldUnitIndex < 0 || req.StrongHoldUnitIndex >= round.Guards.Count)
        {
            return null;
        }

        eNetData.Common.GuildBattleStrongHoldUnit guard = new eNetData.Common.GuildBattleStrongHoldUnit();
        guard.GameID = gameID;
        guard.UserName = Single<GameInfo>.Instance.User.UserName;
        guard.UserLevel = Single<GameInfo>.Instance.User.Level;

        foreach (eNetData.Common.DeckHero deckHero in req.Decks)
        {
            // Heroes are found by table index; any hero the player lacks makes the request fail.
            HeroSlot hero = Single<GameInfo>.Instance.HeroInven.GetHero(deckHero.HeroIndex);

            if (hero == null || hero.IsEmpty() == true)
            {
                return null;
            }

            eNetData.Common.GuildBattleStrongHoldUnitHero unitHero = new eNetData.Common.GuildBattleStrongHoldUnitHero();
            unitHero.Deck = deckHero;
            // The hero's server data as GameInfo holds it.
            unitHero.Hero = hero.CloneServerData();
            guard.Heros.Add(unitHero);
        }

        eNetData.Common.RES_GUILD_BATTLE_SET_DECK dummy = new eNetData.Common.RES_GUILD_BATTLE_SET_DECK();
        // The stronghold the player guarded before, or -1.
        dummy.OldStrongHoldUnitIndex = round.Guards.FindIndex(x => x.GameID == gameID);

        if (dummy.OldStrongHoldUnitIndex < 0)
        {
            // With no earlier stronghold, the old index reports the new one.
            dummy.OldStrongHoldUnitIndex = req.StrongHoldUnitIndex;
        }
        else
        {
            // The earlier stronghold is emptied, so a player guards one at a time.
            round.Guards[dummy.OldStrongHoldUnitIndex] = new eNetData.Common.GuildBattleStrongHoldUnit();
        }

        // The new guard replaces whoever guarded that stronghold.
        round.Guards[req.StrongHoldUnitIndex] = guard;
        dummy.SetStrongHoldUnitIndex = req.StrongHoldUnitIndex;
        dummy.StrongHoldUnit = guard;

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_GuildBattleEnter(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_GUILD_BATTLE_ENTER req = Unpack<eNetData.Common.REQ_GUILD_BATTLE_ENTER>(data);

        // The battle is entered while it is on, by a member of a guild that applied and was
        // matched.
        if (req == null || MyGuildCopy() == null || GuildBattleStep() != eGuildBattleStep.Battle || GuildBattleRoundNow().Enemy == null)
        {
            // Only during battle, for a matched guild.
            return null;
        }

        eNetData.Common.RES_GUILD_BATTLE_ENTER dummy = new eNetData.Common.RES_GUILD_BATTLE_ENTER();
        dummy.EnemyGuildLevel = _guildBattle.Enemy.Level;
        dummy.EnemyGuildName = _guildBattle.Enemy.Name;
        dummy.EnemyLastBattlePoint = _guildBattle.EnemyPoint;
        dummy.EnemyMaxBattlePoint = GuildBattleMaxPoint();
        // The enemy guards as matching made them.
        dummy.EnemyStrongHoldUnits = _guildBattle.EnemyGuards;
        dummy.EnemySubtractionBattlePoints = _guildBattle.EnemySubtraction;
        dummy.DefeatedEnemyGameIDs = _guildBattle.Defeated;
        // Losses since the last win.
        dummy.LastUnitAttackCount = _guildBattle.Attacks;

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_GuildBattleStart(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_GUILD_BATTLE_START req = Unpack<eNetData.Common.REQ_GUILD_BATTLE_START>(data);

        if (req == null || MyGuildCopy() == null || GuildBattleStep() != eGuildBattleStep.Battle || GuildBattleRoundNow().Enemy == null)
        {
            return null;
        }

        // A stronghold whose guard is not beaten yet is attacked; the battle's key names it in the
        // battle's end.
        if (req.StrongHoldUnitIndex < 0 || req.StrongHoldUnitIndex >= _guildBattle.EnemyGuards.Count || _guildBattle.Defeated.Contains(_guildBattle.EnemyGuards[req.StrongHoldUnitIndex].GameID) == true)
        {
            // Out of range or an already beaten guard is refused.
            return null;
        }

        eNetData.Common.GuildBattleStrongHoldUnit guard = _guildBattle.EnemyGuards[req.StrongHoldUnitIndex];
        // Each battle gets a new key; only the latest one can be ended.
        _guildBattle.BattleKey = string.Format("GuildBattle{0}", _nextGuildBattleKey);
        _nextGuildBattleKey += 1;
        // Remembered so the battle end knows which stronghold was attacked.
        _guildBattle.BattleTarget = req.StrongHoldUnitIndex;

        eNetData.Common.RES_GUILD_BATTLE_START dummy = new eNetData.Common.RES_GUILD_BATTLE_START();
        dummy.BattleKey = _guildBattle.BattleKey;
        // The guard's decks and heroes in the same order.
        dummy.enemyDeckList = guard.Heros.ConvertAll(x => x.Deck);
        dummy.enemyHeroList = guard.Heros.ConvertAll(x => x.Hero);
        // The enemy's guild buffs apply to its heroes.
        dummy.enemyGuildBuffList = _guildBattle.Enemy.BuffList;

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_GuildBattleEnd(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_GUILD_BATTLE_END req = Unpack<eNetData.Common.REQ_GUILD_BATTLE_END>(data);

        // Only the battle under way can end; a key from a past round or one already ended is
        // refused.
        if (req == null || string.IsNullOrEmpty(req.BattleKey) == true || req.BattleKey != GuildBattleRoundNow().BattleKey)
        {
            return null;
        }

        // The battle is won when no enemy hero is left standing and the player did not give up:
        // the stronghold's guard is beaten and its worth comes off the enemy's battle points.
        int target = _guildBattle.BattleTarget;
        // The guard of the stronghold attacked.
        eNetData.Common.GuildBattleStrongHoldUnit guard = _guildBattle.EnemyGuards[target];
        // Every enemy deck hero must be at HP 0 or less; List.TrueForAll is true for an empty
        // list.
        bool isWin = req.IsGiveUp == false && req.EnemyDeckList != null && req.EnemyDeckList.TrueForAll(x => x.HP <= 0);

        eNetData.Common.RES_GUILD_BATTLE_END dummy = new eNetData.Common.RES_GUILD_BATTLE_END();
        dummy.Reward = new List<eNetData.Common.Item>();
        dummy.ItemData = new List<eNetData.Common.GameItemData>();
        dummy.IsWin = isWin;
        dummy.OldEnemyBattlePoint = _guildBattle.EnemyPoint;
        // The player's heroes at HP 0 or less.
        dummy.OurHeroDeadCount = (req.MyDeckList != null) ? req.MyDeckList.FindAll(x => x.HP <= 0).Count : 0;
        dummy.OurHeroDeadPoint = 0;

        if (isWin == true)
        {
            // The stronghold's worth, from its row of the battle info table.
            dummy.WinBattlePoint = StringUtil.ConvertToInt32(DbManager.Instance._data_GuildBattleInfo._dataList[target].reawrd_battle_point);
            // The enemy's points never go below 0.
            _guildBattle.EnemyPoint = Mathf.Max(0, _guildBattle.EnemyPoint - dummy.WinBattlePoint);
            // The loss is recorded against that stronghold.
            _guildBattle.EnemySubtraction[target] += dummy.WinBattlePoint;
            _guildBattle.Defeated.Add(guard.GameID);
            // A win resets the attack count.
            _guildBattle.Attacks = 0;
            _guildBattle.Win += 1;
            dummy.IsEnemyDefeated = true;
            dummy.EnemyGameID = guard.GameID;
        }
        else
        {
            // A loss counts another attack.
            _guildBattle.Attacks += 1;
            _guildBattle.Lose += 1;
        }

        dummy.NewEnemyBattlePoint = _guildBattle.EnemyPoint;
        // Cleared so the same battle cannot end twice.
        _guildBattle.BattleKey = null;

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_GuildBattleReward(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_GUILD_BATTLE_REWARD req = Unpack<eNetData.Common.REQ_GUILD_BATTLE_REWARD>(data);

        // The round's reward is taken once, after a battle won and before the lull.
        if (req == null || MyGuildCopy() == null || GuildBattleRoundNow().Win <= 0 || _guildBattle.Rewarded == true || GuildBattleStep() == eGuildBattleStep.LukeWarm)
        {
            // No win, already rewarded, or in the lull: refused.
            return null;
        }

        // Marked before posting, so the reward is taken once per round.
        _guildBattle.Rewarded = true;

        // The reward row of the guild's rank goes to the post box.
        int rank = GuildRankingList().FindIndex(x => x.GuildKey == MyGuildCopy().Key) + 1;
        // The reward row whose rank range covers the guild's 1-based rank.
        Guild_RewardInfo reward = Array.Find(DbManager.Instance._data_GuildReward._dataList, row => row.min <= rank && rank <= row.max);
        SendPost(reward.reward_string, (int)reward.reward_type1, reward.reward_index1, reward.reward_value1);

        eNetData.Common.RES_GUILD_BATTLE_REWARD dummy = new eNetData.Common.RES_GUILD_BATTLE_REWARD();
        dummy.ResCode = 100;

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_GetGuildRaidList(eNetData.Common.REQ_DATA data)
    {
        // Always one raid of guild "1", index 1, for any request.
        eNetData.Common.RES_GET_GUILD_RAID_LIST dummy = new eNetData.Common.RES_GET_GUILD_RAID_LIST();
        dummy.TodayStartTime = 0;
        dummy.GuildRaidList = new List<eNetData.Common.GuildRaidData>();

        eNetData.Common.GuildRaidData dummyData = new eNetData.Common.GuildRaidData();
        dummyData.GuildKey = "1";
        dummyData.GuildRaidIndex = 1;
        dummyData.PlayerGameID = string.Empty;
        dummyData.LockEndTime = 0;
        dummyData.StartTime = 0;
        dummyData.EndTime = 0;
        dummyData.IsSuccess = false;
        dummyData.ResultList = null;
        dummyData.UnitList = null;
        dummyData.RewardAccepterList = null;

        dummy.GuildRaidList.Add(dummyData);

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.GuildRaidData Clone_GuildRaidData(eNetData.Common.GuildRaidData src)
    {
        if (src == null)
        {
            return null;
        }

        // Scalar fields are copied directly.
        eNetData.Common.GuildRaidData clone = new eNetData.Common.GuildRaidData();
        clone.GuildKey = src.GuildKey;
        clone.GuildRaidIndex = src.GuildRaidIndex;
        clone.PlayerGameID = src.PlayerGameID;
        clone.LockEndTime = src.LockEndTime;
        clone.StartTime = src.StartTime;
        clone.EndTime = src.EndTime;
        clone.IsSuccess = src.IsSuccess;
        clone.ResultList = null;
        clone.UnitList = null;
        clone.RewardAccepterList = null;

        // A null or empty source list stays null in the copy.
        if (src.ResultList != null && src.ResultList.Count > 0)
        {
            clone.ResultList = new List<eNetData.Common.GuildRaidResult>();

            for (int ii = 0; ii < src.ResultList.Count; ++ii)
            {
                eNetData.Common.GuildRaidResult item = src.ResultList[ii];

                // Null entries are skipped.
                if (item == null)
                {
                    continue;
                }

                eNetData.Common.GuildRaidResult itemClone = new eNetData.Common.GuildRaidResult();
                itemClone.ID = item.ID;
                itemClone.GameID = item.GameID;
                itemClone.DayStartTime = item.DayStartTime;
                itemClone.TotalDamage = item.TotalDamage;
                itemClone.EndTime = item.EndTime;

                clone.ResultList.Add(itemClone);
            }
        }

        if (src.UnitList != null && src.UnitList.Count > 0)
        {
            clone.UnitList = new List<eNetData.Common.GuildRaidUnit>();

            for (int ii = 0; ii < src.UnitList.Count; ++ii)
            {
                eNetData.Common.GuildRaidUnit item = src.UnitList[ii];

                if (item == null)
                {
                    continue;
                }

                eNetData.Common.GuildRaidUnit itemClone = new eNetData.Common.GuildRaidUnit();
                itemClone.Index = item.Index;
                itemClone.MonsterIndex = item.MonsterIndex;
                itemClone.OriginHP = item.OriginHP;
                itemClone.RemainHP = item.RemainHP;

                clone.UnitList.Add(itemClone);
            }
        }

        // The accepters' names are copied one by one.
        if (src.RewardAccepterList != null && src.RewardAccepterList.Count > 0)
        {
            clone.RewardAccepterList = new List<string>();

            for (int ii = 0; ii < src.RewardAccepterList.Count; ++ii)
            {
                clone.RewardAccepterList.Add(src.RewardAccepterList[ii]);
            }
        }

        return clone;
    }

    private eNetData.Common.RES_BASE dummy_OpenGuildRaid(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_OPEN_GUILD_RAID req = Unpack<eNetData.Common.REQ_OPEN_GUILD_RAID>(data);

        if (req == null)
        {
            return null;
        }

        // The raid as GameInfo holds it; an unknown index fails.
        eNetData.Common.GuildRaidData guildRaid = Single<GameInfo>.Instance.GuildRaid.GetRaid(req.GuildRaidIndex);

        if (guildRaid == null)
        {
            return null;
        }

        eNetData.Common.RES_OPEN_GUILD_RAID dummy = new eNetData.Common.RES_OPEN_GUILD_RAID();
        // No guild points are used.
        dummy.UsagePoint = 0;
        dummy.GuildRaid = Clone_GuildRaidData(guildRaid);

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_LockGuildRaid(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_LOCK_GUILD_RAID req = Unpack<eNetData.Common.REQ_LOCK_GUILD_RAID>(data);

        if (req == null)
        {
            return null;
        }

        eNetData.Common.GuildRaidData guildRaid = Single<GameInfo>.Instance.GuildRaid.GetRaid(req.GuildRaidIndex);

        if (guildRaid == null)
        {
            return null;
        }

        eNetData.Common.RES_GET_LOCK_GUILD_RAID dummy = new eNetData.Common.RES_GET_LOCK_GUILD_RAID();
        // A copy of the raid, so the answer shares no objects with GameInfo.
        dummy.GuildRaid = Clone_GuildRaidData(guildRaid);

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_StartGuildRaid(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_START_GUILD_RAID req = Unpack<eNetData.Common.REQ_START_GUILD_RAID>(data);

        if (req == null)
        {
            return null;
        }

        eNetData.Common.GuildRaidData guildRaid = Single<GameInfo>.Instance.GuildRaid.GetRaid(req.GuildRaidIndex);

        if (guildRaid == null)
        {
            return null;
        }

        eNetData.Common.RES_START_GUILD_RAID dummy = new eNetData.Common.RES_START_GUILD_RAID();
        // A copy of the raid, unchanged.
        dummy.GuildRaid = Clone_GuildRaidData(guildRaid);

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_EndGuildRaid(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_END_GUILD_RAID req = Unpack<eNetData.Common.REQ_END_GUILD_RAID>(data);

        if (req == null)
        {
            return null;
        }

        eNetData.Common.GuildRaidData guildRaid = Single<GameInfo>.Instance.GuildRaid.GetRaid(req.GuildRaidIndex);

        if (guildRaid == null)
        {
            return null;
        }

        eNetData.Common.RES_END_GUILD_RAID dummy = new eNetData.Common.RES_END_GUILD_RAID();
        // No post reset is reported.
        dummy.IsResetPost = false;
        dummy.GuildRaid = Clone_GuildRaidData(guildRaid);

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_RewardGuildRaid(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_REWARD_GUILD_RAID req = Unpack<eNetData.Common.REQ_REWARD_GUILD_RAID>(data);

        if (req == null)
        {
            return null;
        }

        eNetData.Common.GuildRaidData guildRaid = Single<GameInfo>.Instance.GuildRaid.GetRaid(req.GuildRaidIndex);

        if (guildRaid == null)
        {
            return null;
        }

        // An empty answer once the raid exists.
        UnityEngine.Object dummy = new UnityEngine.Object();

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_UseHeroPiece(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_USE_HERO_PEICES req = Unpack<eNetData.Common.REQ_USE_HERO_PEICES>(data);

        if (req == null)
        {
            return null;
        }

        // all_GetHero finds the hero by index whether the player owns it or not.
        HeroSlot heroInstance = Single<GameInfo>.Instance.HeroInven.all_GetHero(req.HeroSourceIndex);

        if (heroInstance == null || heroInstance.IsEmpty() || heroInstance.SlotHeroInfo == null)
        {
            return null;
        }

        // Owned heroes grade up; others are recruited with the same stones.
        bool hasMyHero = Single<GameInfo>.Instance.HeroInven.HasHero(heroInstance.HeroID);
        bool isFailGradeUp = false;
        bool isSuccessGradeUp = false;

        // 보유량
        long requiredItemTotalCount = 0;
        // The stones needed for the next grade.
        long requiredGradeUpPiece = 0;

        // 교환에 필요한 아이템 Index
        int requiredItemIndex = heroInstance.SlotHeroInfo.hero_piece_item;
        // The next grade of the hero's grade table.
        int nextGrade = DbManager.Instance._data_Hero_Grade.GetNextGrade(heroInstance.SlotHeroInfo.grade_index, heroInstance.Grade);

        if (heroInstance.SlotHeroInfo.hero_piece_item > 0)
        {
            // How many stones the player holds in total.
            Single<GameInfo>.Instance.ItemInven.GetAmount_ByItemIndex(heroInstance.SlotHeroInfo.hero_piece_item, out requiredItemTotalCount);
        }

        if (heroInstance.SlotHeroInfo.grade_index > 0)
        {
            // 다음 단계로 가려면 몇개 필요한지
            requiredGradeUpPiece = DbManager.Instance._data_Hero_Grade.GetRequiredSoulStone(heroInstance.SlotHeroInfo.grade_index, nextGrade);
        }

        // 용병등급 승격 가능체크
        if (hasMyHero == true)
        {
            // 최대 등급보다는 낮아야되고
            // 승급용 갯수가 있어야 하고
            // 보유 조각 숫자가 필요 갯수 이상이어야 하고
            if (heroInstance.Grade < heroInstance.MaxGrade &&
                requiredGradeUpPiece > 0 &&
                requiredItemTotalCount >= requiredGradeUpPiece)
            {
                // An owned hero needs to be below its top grade and enough stones held.
                isSuccessGradeUp = true;
            }
        }
        else
        {
            // A hero not owned needs only enough stones.
            if (requiredGradeUpPiece > 0 &&
                requiredItemTotalCount >= requiredGradeUpPiece)
            {
                isFailGradeUp = true;
            }
        }

        if (isFailGradeUp == false && isSuccessGradeUp == false)
        {
            // Neither case: refused.
            return null;
        }

        ItemInfo itemInfo = DbManager.Instance._data_Item_List.GetData(requiredItemIndex);

        if (itemInfo == null)
        {
            // The stone must have an item row.
            return null;
        }

        eNetData.Common.Hero cloneHero = heroInstance.CloneServerData();

        if (cloneHero == null)
        {
            return null;
        }

        eNetData.Common.RES_USE_HERO_PEICES dummy = new eNetData.Common.RES_USE_HERO_PEICES();
        dummy.Hero = cloneHero;
        // One grade up in the answer.
        dummy.Hero.Grade += 1;
        dummy.UseList = new List<eNetData.Common.ItemUseData>();
        dummy.isSuccessNextGradeUp = true;

        if (requiredGradeUpPiece > 0)
        {
            // Stones are taken from the bag's stacks in order until the count is met.
            int piece = (int)requiredGradeUpPiece;

            List<ItemSlot> itemList = Single<GameInfo>.Instance.ItemInven.ItemList;

            for (int ii = 0; ii < itemList.Count; ++ii)
            {
                ItemSlot instanceItem = itemList[ii];

                if (instanceItem == null || instanceItem.IsEmpty())
                {
                    continue;
                }

                if (instanceItem.ItemIndex != requiredItemIndex)
                {
                    continue;
                }

                eNetData.Common.ItemUseData useData = new eNetData.Common.ItemUseData();
                useData.ItemID = instanceItem.ItemID;

                // A stack larger than what is left gives only what is needed: needing 30 from
                // stacks of 20 and 25 takes 20, then 10.
                if (instanceItem.Amount > piece)
                {
                    useData.Count = piece;
                    piece = 0;
                }
                else
                {
                    // A stack equal or smaller is used up.
                    useData.Count = instanceItem.Amount;
                    piece -= instanceItem.Amount;
                }

                dummy.UseList.Add(useData);

                // 조각 완료
                if (piece <= 0)
                {
                    // Done once the count is met.
                    break;
                }
            }
        }

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_EnchantHero(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_ENCHANT_HERO req = Unpack<eNetData.Common.REQ_ENCHANT_HERO>(data);

        if (req == null)
        {
            return null;
        }

        // The hero found by index, owned or not.
        HeroSlot heroInstance = Single<GameInfo>.Instance.HeroInven.all_GetHero(req.HeroSourceIndex);

        if (heroInstance == null || heroInstance.IsEmpty() || heroInstance.SlotHeroInfo == null)
        {
            return null;
        }

        if (Single<GameInfo>.Instance.HeroInven.HasHero(heroInstance.HeroID) == false)
        {
            // Only an owned hero can be enchanted.
            return null;
        }

        if (heroInstance.EnchantLevel >= 10)
        {
            // Enchant level 10 is the cap.
            return null;
        }

        if (heroInstance.SlotHeroInfo.enchant_index <= 0)
        {
            // A hero without an enchant table cannot be enchanted.
            return null;
        }

        // 용병 강화 가능 체크
        HERO_EnchantInfo enchantInfo = DbManager.Instance._data_Hero_Enchant.GetData(heroInstance.SlotHeroInfo.enchant_index, heroInstance.EnchantLevel + 1);

        // The row of the next enchant level.
        if (enchantInfo == null)
        {
            return null;
        }

        // 골드 검사
        if (Single<GameInfo>.Instance.User.HasGold(enchantInfo.require_gold) == false)
        {
            // The gold must be held.
            return null;
        }

        ItemInfo itemInfo1 = DbManager.Instance._data_Item_List.GetData(enchantInfo.item_id1);
        ItemInfo itemInfo2 = DbManager.Instance._data_Item_List.GetData(enchantInfo.item_id2);
        ItemInfo itemInfo3 = DbManager.Instance._data_Item_List.GetData(enchantInfo.item_id3);
        ItemInfo itemInfo4 = DbManager.Instance._data_Item_List.GetData(enchantInfo.item_id4);

        ItemInfo[] itemInfoArray = { itemInfo1, itemInfo2, itemInfo3, itemInfo4, };
        // The four materials' counts, matched to the items above.
        int[] itemAmountArray = { enchantInfo.item_value1, enchantInfo.item_value2, enchantInfo.item_value3, enchantInfo.item_value4, };

        // Every material is checked before any is taken, so a shortage refuses the whole request.
        for (int ii = 0; ii < itemInfoArray.Length; ++ii)
        {
            ItemInfo item = itemInfoArray[ii];
            int amount = itemAmountArray[ii];

            // Missing items and zero counts are skipped.
            if (item == null || amount <= 0)
            {
                continue;
            }

            long total = 0;
            Single<GameInfo>.Instance.ItemInven.GetAmount_ByItemIndex(item.index, out total);

            if (total < amount)
            {
                return null;
            }
        }

        eNetData.Common.RES_ENCHANT_HERO dummy = new eNetData.Common.RES_ENCHANT_HERO();
        // The gold left after paying.
        dummy.LastGold = Single<GameInfo>.Instance.User.Gold - enchantInfo.require_gold;
        dummy.ItemUseList = new List<eNetData.Common.ItemUseData>();

        // Each material's count is taken from its stacks in bag order.
        for (int ii = 0; ii < itemInfoArray.Length; ++ii)
        {
            ItemInfo item = itemInfoArray[ii];
            int amount = itemAmountArray[ii];

            if (item == null || amount <= 0)
            {
                continue;
            }

            int remainAmount = amount;

            List<ItemSlot> itemList = Single<GameInfo>.Instance.ItemInven.ItemList;

            for (int jj = 0; jj < itemList.Count; ++jj)
            {
                ItemSlot instanceItem = itemList[jj];

                if (instanceItem == null || instanceItem.IsEmpty())
                {
                    continue;
                }

                if (instanceItem.ItemIndex != item.index)
                {
                    continue;
                }

                eNetData.Common.ItemUseData itemUseData = new eNetData.Common.ItemUseData();
                itemUseData.ItemID = instanceItem.ItemID;

                // A larger stack gives only what remains; a smaller or equal one is used up.
                if (instanceItem.Amount > remainAmount)
                {
                    itemUseData.Count = remainAmount;
                    remainAmount = 0;
                }
                else
                {
                    itemUseData.Count = instanceItem.Amount;
                    remainAmount -= instanceItem.Amount;
                }

                dummy.ItemUseList.Add(itemUseData);

                // 조각 완료
                if (remainAmount <= 0)
                {
                    break;
                }
            }
        }

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_SaveHeroDeck(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_CONQUEST_SAVE_DECK req = Unpack<eNetData.Common.REQ_CONQUEST_SAVE_DECK>(data);

        if (req == null || req.DeckList == null)
        {
            return null;
        }

        // A hero deck (Type 1) holds one to five of the user's heroes, each once, each on its own place of the
        // five by three position map; the colosseum's list holds its two teams one after the other, each with its
        // own map.
        if (req.Type == 1)
        {
            // Heroes already placed, by table index.
            HashSet<int> heroes = new HashSet<int>();
            // Places used, keyed y * 5 + x.
            HashSet<int> places = new HashSet<int>();
            // Colosseum decks hold two teams.
            bool teams = req.ContentNo == (int)eHeroDeckType.Colosseum;

            // One to five heroes, or up to ten for the colosseum.
            if (req.DeckList.Count <= 0 || req.DeckList.Count > (teams ? 10 : 5))
            {
                return null;
            }

            foreach (eNetData.Common.DeckHero deckHero in req.DeckList)
            {
                // Each hero must be owned and appear once, within the five by three grid: place
                // (3, 2) is key 13, and for a plain deck each key may be used once.
                if (Single<GameInfo>.Instance.HeroInven.HasHero(deckHero.HeroIndex) == false || heroes.Add(deckHero.HeroIndex) == false ||
                    deckHero.PositionX < 0 || deckHero.PositionX >= 5 || deckHero.PositionY < 0 || deckHero.PositionY >= 3 ||
                    (places.Add(deckHero.PositionY * 5 + deckHero.PositionX) == false && teams == false))
                {
                    return null;
                }
            }
        }

        // A deck of another type is accepted without checks.
        eNetData.Common.RES_BASE dummy = new eNetData.Common.RES_BASE();

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    /// <summary>
    /// Draws the offers when there are none or their day is over.
    /// </summary>
    private eNetData.Common.RES_BASE dummy_GetPersuadeData(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_GET_PERSUADE_DATA req = Unpack<eNetData.Common.REQ_GET_PERSUADE_DATA>(data);

        if (req == null)
        {
            return null;
        }

        // The offers are drawn again once their day has passed.
        if (_persuade == null || _persuade.NextResetTime <= GameServer.Instance.CurrentServerTime())
        {
            _persuade = new eNetData.Common.PersuadeData();
            // A new day starts with no paid refreshes.
            _persuade.ResetCount = 0;
            DrawPersuadeOffers();
        }

        eNetData.Common.RES_GET_PERSUADE_DATA dummy = new eNetData.Common.RES_GET_PERSUADE_DATA();
        dummy.Data = _persuade;

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    /// <summary>
    /// Three offers from the persuade table, each row at most once, drawn by its probability weight, for one day.
    /// </summary>
    private void DrawPersuadeOffers()
    {
        // A copy of the table, so taking drawn rows out leaves the table intact.
        List<HeropersuadeGroupInfo> rows = new List<HeropersuadeGroupInfo>(DbManager.Instance._data_HeroPersuadeGroup._dataList);

        _persuade.GameID = Single<GameInfo>.Instance.User.GameID;
        // The offers last a day.
        _persuade.NextResetTime = GameServer.Instance.CurrentServerTime() + 24 * 60 * 60;
        _persuade.PersuadeList = new List<eNetData.Common.Persuade>();

        // At most three, fewer if the table holds fewer rows.
        for (int no = 1; no <= 3 && rows.Count > 0; ++no)
        {
            HeropersuadeGroupInfo info = PickByWeight(rows, row => row.probability);
            // Removing the drawn row means no row is offered twice.
            rows.Remove(info);

            eNetData.Common.Persuade persuade = new eNetData.Common.Persuade();
            persuade.No = no;
            persuade.PersuadeGroup = info.group;
            persuade.PersuadeGroupIndex = info.index;
            persuade.Count = 0;
            persuade.IsPersuaded = false;

            _persuade.PersuadeList.Add(persuade);
        }
    }

    /// <summary>
    /// New offers for cash: ResCode 0 without the refresh count's price, 1 past the VIP level's refreshes a day, 10
    /// when there are no offers to replace.
    /// </summary>
    private eNetData.Common.RES_BASE dummy_ResetPersuadeData(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_RESET_PERSUADE_DATA req = Unpack<eNetData.Common.REQ_RESET_PERSUADE_DATA>(data);

        if (req == null)
        {
            return null;
        }

        eNetData.Common.RES_RESET_PERSUADE_DATA dummy = new eNetData.Common.RES_RESET_PERSUADE_DATA();
        Vip_TableInfo vipInfo = DbManager.Instance._data_Vip_Table.GetData(Single<GameInfo>.Instance.User.Vip.VipLevel);

        // Checked in order: no offers, no refreshes left, short of cash.
        if (_persuade == null || _persuade.NextResetTime <= GameServer.Instance.CurrentServerTime())
        {
            dummy.ResCode = 10;
        }
        else if (vipInfo == null || _persuade.ResetCount >= vipInfo.HeroPersuade_Reset)
        {
            dummy.ResCode = 1;
        }
        else if (Single<GameInfo>.Instance.User.HasCash(DbManager.Instance._data_BuyCountCost.GetHeroPersuadeRefreshCost(_persuade.ResetCount)) == false)
        {
            dummy.ResCode = 0;
        }
        else
        {
            // New offers for a new day; the count below is kept.
            DrawPersuadeOffers();
            // Each paid refresh raises the next refresh's price.
            _persuade.ResetCount += 1;

            dummy.ResCode = 100;
            dummy.Data = _persuade;
        }

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    /// <summary>
    /// A persuasion of an offer not yet won: for cash it always succeeds; for gold, at the attempt count's price, it
    /// succeeds by that attempt's probability and a failure raises the count. A success brings the offer's soul
    /// stones; a failure answers without item lists.
    /// </summary>
    private eNetData.Common.RES_BASE dummy_TryPersuade(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_TRY_PERSUADE req = Unpack<eNetData.Common.REQ_TRY_PERSUADE>(data);

        if (req == null || _persuade == null)
        {
            return null;
        }

        // The offer with the requested number.
        eNetData.Common.Persuade persuade = _persuade.PersuadeList.Find(offer => offer.No == req.No);
        HeropersuadeGroupInfo info = (persuade != null) ? DbManager.Instance._data_HeroPersuadeGroup.GetData(persuade.PersuadeGroupIndex) : null;

        // A missing or already won offer is refused.
        if (info == null || persuade.IsPersuaded)
        {
            return null;
        }

        int[] goldCost = { info.persuade1_gold, info.persuade2_gold, info.persuade3_gold };
        int[] goldProbability = { info.persuade1_probability, info.persuade2_probability, info.persuade3_probability };
        // The attempt picks the price: counts 0, 1 and 2 pick their own, and any later count keeps
        // the third.
        int attempt = Mathf.Min(persuade.Count, goldCost.Length - 1);
        bool success;

        if (req.IsInstantly)
        {
            if (Single<GameInfo>.Instance.User.HasCash(info.persuade_cashCost) == false)
            {
                // The cash price must be held.
                return null;
            }
            success = true;
        }
        else
        {
            if (Single<GameInfo>.Instance.User.HasGold(goldCost[attempt]) == false)
            {
                // The gold price must be held.
                return null;
            }
            // The probability is a percentage: 40 succeeds when the roll of 0 to 99 is below 40.
            success = UnityEngine.Random.Range(0, 100) < goldProbability[attempt];
        }

        eNetData.Common.RES_TRY_PERSUADE dummy = new eNetData.Common.RES_TRY_PERSUADE();
        // 100 on success and on failure alike.
        dummy.ResCode = 100;

        if (success)
        {
            // A won offer cannot be persuaded again.
            persuade.IsPersuaded = true;

            ItemInfo stoneInfo = DbManager.Instance._data_Item_List.GetData(info.item_index);

            eNetData.Common.GameItemData itemData = new eNetData.Common.GameItemData();
            itemData.ItemType = info.item_type;
            itemData.ItemCount = info.item_value;
            itemData.ItemCode = info.item_index.ToString();

            dummy.ItemDataList = new List<eNetData.Common.GameItemData>();
            dummy.ItemDataList.Add(itemData);
            dummy.ResItemList = new List<eNetData.Common.Item>();

            if (stoneInfo != null)
            {
                // The stones join the stack already held.
                dummy.ResItemList.Add(AddedToStack(stoneInfo, info.item_value));
            }
        }
        else if (req.IsInstantly == false)
        {
            // A failed gold try raises the next price; a cash try never fails.
            persuade.Count += 1;
        }

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    /// <summary>
    /// The item that count more of a kind make: the stack already held grown, or a new item.
    /// </summary>
    private eNetData.Common.Item AddedToStack(ItemInfo itemInfo, int count)
    {
        ItemSlot stack = Single<GameInfo>.Instance.ItemInven.GetItem_byItemIndex(itemInfo.index);
        // An empty slot counts as not held.
        bool held = stack != null && stack.IsEmpty() == false;

        eNetData.Common.Item item = new eNetData.Common.Item();
        // A held stack keeps its key; a new kind gets a new one.
        item.ID = held ? stack.ItemID : CreateItemKey();
        item.ItemIDX = itemInfo.index;
        item.ItemType = (int)itemInfo.type;
        // The count is the new total: 7 held plus 5 gives 12.
        item.Count = (held ? stack.Amount : 0) + count;
        item.Grade = 1;
        item.EnchantLevel = 1;
        item.SocketNum = 0;
        item.StatList = new List<eNetData.Common.ItemStatData>();

        return item;
    }

    private eNetData.Common.RES_BASE dummy_EquipItem(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_EQUIP_ITEM req = Unpack<eNetData.Common.REQ_EQUIP_ITEM>(data);

        if (req == null)
        {
            return null;
        }

        // The hero by its key.
        HeroSlot hero = Single<GameInfo>.Instance.HeroInven.GetHero_ByKey(req.HeroID);

        if (hero == null || hero.IsEmpty() == true)
        {
            return null;
        }

        // The item from the bag.
        ItemSlot item = Single<GameInfo>.Instance.ItemInven.GetItem_byItemID(req.ItemID);

        if (item == null || item.IsEmpty() == true)
        {
            return null;
        }

        // An empty answer once both are found.
        eNetData.Common.RES_EQUIP_ITEM dummy = new eNetData.Common.RES_EQUIP_ITEM();

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_SellItem(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_SELL_ITEM req = Unpack<eNetData.Common.REQ_SELL_ITEM>(data);

        if (req == null)
        {
            return null;
        }

        ItemSlot item = Single<GameInfo>.Instance.ItemInven.GetItem_byItemID(req.ItemID);

        if (item == null || item.IsEmpty() == true)
        {
            return null;
        }

        int lastGold = Single<GameInfo>.Instance.User.Gold;
        // The whole stack's price: 4 items at 50 give 200.
        int sellGold = item.Amount * item.GetItemInfo().sell_price;

        eNetData.Common.RES_SELL_ITEM dummy = new eNetData.Common.RES_SELL_ITEM();
        // The gold after selling.
        dummy.LastGold = lastGold + sellGold;
        dummy.ItemID = item.ItemID;
        dummy.SellCount = req.SellCount;

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_ItemInfuse(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_ENCHANT_EQUIPMENT req = Unpack<eNetData.Common.REQ_ENCHANT_EQUIPMENT>(data);

        if (req == null)
        {
            return null;
        }

        // The item to infuse, worn or in the bag.
        ItemSlot target = FindEquipment(req.HeroID, req.TargetItemID);

        if (target == null || target.IsEmpty() == true || req.MaterialItemIDList == null || req.MaterialItemIDList.Count <= 0)
        {
            return null;
        }

        // Each material comes from the bag and costs its own infuse price.
        int cost = 0;

        // Each material must be in the bag and not the target itself.
        for (int ii = 0; ii < req.MaterialItemIDList.Count; ++ii)
        {
            ItemSlot material = Single<GameInfo>.Instance.ItemInven.GetItem_byItemID(req.MaterialItemIDList[ii]);

            if (material == null || material.IsEmpty() == true || material.ItemID == target.ItemID)
            {
                return null;
            }

            // Each material adds its own infuse price.
            cost += material.GetCostForMaterial();
        }

        if (Single<GameInfo>.Instance.User.HasGold(cost) == false)
        {
            return null;
        }

        eNetData.Common.RES_ENCHANT_EQUIPMENT dummy = new eNetData.Common.RES_ENCHANT_EQUIPMENT();
        // The gold left after paying.
        dummy.RemainGold = Single<GameInfo>.Instance.User.Gold - cost;

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_ItemSummon(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_SUMMON_ITEM req = Unpack<eNetData.Common.REQ_SUMMON_ITEM>(data);

        if (req == null)
        {
            return null;
        }

        ItemSummonInfo info = null;

        // The last row with the summon index wins.
        foreach (ItemSummonInfo row in DbManager.Instance._data_ItemSummon._dataList)
        {
            if (row.summon_index == req.SummonIndex)
            {
                info = row;
            }
        }

        if (info == null)
        {
            return null;
        }

        eNetData.Common.RES_SUMMON_ITEM dummy = new eNetData.Common.RES_SUMMON_ITEM();

        if (req.IsFree == true)
        {
            // A free summon is refused once the day's free count is used.
            eNetData.Common.FreeSummonInfo used = Single<GameInfo>.Instance.ItemSummon.GetUserFreeSummonInfo_BySummonIndex(info.summon_index);

            // A free summon needs a free count, and the day's free summons must not be used up.
            if (info.freesummon_count <= 0 || (used != null && used.SummonCount >= info.freesummon_count))
            {
                return null;
            }
        }
        else
        {
            // The same price the client takes off after the answer: ResCode 0 is short of gold,
            // 1 short of cash.
            int price = (req.IsOneTime == true)
                ? (req.isDiscount == true ? info.requireitem_value1 / 2 : (req.isRetry == true ? info.retry_Cost_Value1 : info.requireitem_value1))
                : (req.isRetry == true ? info.retry_Cost_Value10 : info.requireitem_value10);

            // The price by summon kind: one summon at half price when discounted, the retry price
            // on a retry, or the normal price; a set of ten uses the ten-summon prices. A
            // one-summon price of 300 discounted costs 150.
            if (Single<GameInfo>.Instance.ItemSummon.CheckCost((eDetailItemType)info.requireitem_type, price) == false)
            {
                // Short of cash answers 1, short of anything else 0.
                dummy.ResCode = ((eDetailItemType)info.requireitem_type == eDetailItemType.Cash) ? 1 : 0;

                return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
            }
        }

        // The group's rows with a chance above 0.
        List<ItemSummon_RewardGroupInfo> group = new List<ItemSummon_RewardGroupInfo>(
            Array.FindAll(DbManager.Instance._data_ItemSummon_RewardGroup._dataList, row => row.index == info.rewarditem_groupid && row.chance > 0));

        if (group.Count <= 0)
        {
            return null;
        }

        dummy.AddedItemList = new List<eNetData.Common.Item>();
        dummy.ItemDataList = new List<eNetData.Common.GameItemData>();

        // Each draw picks one row of the reward group, weighted by its chance.
        for (int ii = 0; ii < (req.IsOneTime == true ? 1 : 10); ++ii)
        {
            // Each draw is weighted by the rows' chances.
            ItemSummon_RewardGroupInfo reward = PickByWeight(group, row => row.chance);

            ItemInfo itemInfo = DbManager.Instance._data_Item_List.GetData(reward.reward_index);

            if (itemInfo == null)
            {
                // A drawn item without a row fails the whole summon.
                return null;
            }

            eNetData.Common.Item item = new eNetData.Common.Item();
            item.ID = CreateItemKey();
            item.ItemIDX = itemInfo.index;
            item.ItemType = (int)itemInfo.type;
            item.Count = reward.reward_value;
            item.Grade = (int)itemInfo.grade;
            item.EnchantLevel = 1;
            item.SocketNum = SocketCount(itemInfo.index);
            item.StatList = new List<eNetData.Common.ItemStatData>();

            // A kind that stacks adds to the stack held, or to the one an earlier draw of this summon grew.
            if (itemInfo.limit_stack > 1)
            {
                // A stackable item grows the stack: the last entry of this summon for the kind, or
                // the held stack counted from its current amount; with 10 held and two draws of 5,
                // the first entry says 15, the second draw raises the same object to 20 and lists
                // it again.
                item = dummy.AddedItemList.FindLast(added => added.ItemIDX == itemInfo.index) ?? AddedToStack(itemInfo, 0);
                item.Count += reward.reward_value;
            }
            dummy.AddedItemList.Add(item);

            eNetData.Common.GameItemData itemData = new eNetData.Common.GameItemData();
            itemData.ItemCode = itemInfo.index.ToString();
            itemData.ItemType = (int)itemInfo.type;
            itemData.ItemCount = reward.reward_value;
            // The item data reports each draw's own count.
            dummy.ItemDataList.Add(itemData);
        }

        // 100 once all draws are done.
        dummy.ResCode = 100;

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_ItemUse(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_ITEM_USE req = Unpack<eNetData.Common.REQ_ITEM_USE>(data);

        if (req == null || req.UseInfo == null)
        {
            return null;
        }

        eNetData.Common.RES_ITEM_USE dummy = new eNetData.Common.RES_ITEM_USE();
        dummy.ResCode = UseItemResultCode.UseItemCode_OK;

        // Each use gives what its row's use function names, use_function_value per item used; an
        // item the server can't use answers code 1.
        for (int ii = 0; ii < req.UseInfo.Count; ++ii)
        {
            // Each use names an item in the bag.
            eNetData.Common.ItemUseData useData = req.UseInfo[ii];
            ItemSlot item = Single<GameInfo>.Instance.ItemInven.GetItem_byItemID(useData.ItemID);

            // A missing item or too small a stack fails the whole request.
            if (item == null || item.IsEmpty() == true || item.Amount < useData.Count)
            {
                return null;
            }

            ItemInfo itemInfo = item.GetItemInfo();
            // The item's value times the count used: a 500 gold item used 3 times gives 1500.
            int value = itemInfo.use_function_value * useData.Count;

            switch (itemInfo.use_function_type)
            {
                case eItemUseType.IncreaseGold:
                    dummy.AddGold += value;
                    break;
                case eItemUseType.IncreaseStamina:
                    dummy.AddStamina += value;
                    break;
                case eItemUseType.IncreaseCash:
                    dummy.AddCash += value;
                    break;
                case eItemUseType.IncreaseUserExp:
                // User and hero experience both add to AddExp.
                case eItemUseType.IncreaseHeroExp:
                    dummy.AddExp += value;
                    break;
                case eItemUseType.ChargeSkillPoint:
                    dummy.AddSkillPoint += value;
                    break;
                default:
                    // An unknown use sets code 1, while the other uses still add.
                    dummy.ResCode = 1;
                    break;
            }
        }

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_TakeOffItem(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_TAKE_OFF_ITEM req = Unpack<eNetData.Common.REQ_TAKE_OFF_ITEM>(data);

        if (req == null)
        {
            return null;
        }

        HeroSlot hero = Single<GameInfo>.Instance.HeroInven.GetHero_ByKey(req.HeroID);
        // The item to take off, worn by that hero.
        ItemSlot item = FindEquipment(req.HeroID, req.ItemID);

        // The bag needs room, and the user the take-off price.
        if (hero == null || item == null || Single<GameInfo>.Instance.ItemInven.HasEmptySlot(1) == false ||
            Single<GameInfo>.Instance.User.HasGold(Single<GameInfo>.Instance.IGrade.GetRemoveEquipCost(item)) == false)
        {
            // Without room in the bag or the price held, refused.
            return null;
        }

        eNetData.Common.RES_TAKE_OFF_ITEM dummy = new eNetData.Common.RES_TAKE_OFF_ITEM();
        // The item as it will sit in the bag.
        dummy.AddedItem = item.CloneServerData();
        dummy.Hero = hero.CloneServerData();
        // The hero's answer leaves out the item taken off.
        dummy.Hero.ItemSlot.RemoveAll(worn => worn.ID == req.ItemID);

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_AttachSocket(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_ATTACH_SOCKET req = Unpack<eNetData.Common.REQ_ATTACH_SOCKET>(data);

        if (req == null)
        {
            return null;
        }

        ItemSlot equipment = FindEquipment(req.HeroID, req.EquipmentItemID);
        ItemSlot socket = Single<GameInfo>.Instance.ItemInven.GetItem_byItemID(req.SocketItemID);

        // The equipment must have that socket, and the socket item must be a socket category item.
        if (equipment == null || equipment.GetSocketAt(req.SlotNum) == null ||
            socket == null || socket.IsEmpty() == true || socket.GetItemInfo().sortType != eItemCategory.Socket)
        {
            return null;
        }

        eNetData.Common.RES_ATTACH_SOCKET dummy = new eNetData.Common.RES_ATTACH_SOCKET();

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_ItemCombine(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_ITEM_COMBINE req = Unpack<eNetData.Common.REQ_ITEM_COMBINE>(data);

        if (req == null || req.TargetList == null || req.TargetList.Count < 2)
        {
            return null;
        }

        // The target first, then the material from the bag, which must be the item its composite
        // row asks for.
        ItemSlot target = FindEquipment(req.HeroID, req.TargetList[0]);
        // The material from the bag.
        ItemSlot material = Single<GameInfo>.Instance.ItemInven.GetItem_byItemID(req.TargetList[1]);

        // The material must exist and not be the target itself.
        if (target == null || material == null || material.IsEmpty() == true || material.ItemID == target.ItemID)
        {
            return null;
        }

        // The mix data is initialized before it is asked.
        Single<GameInfo>.Instance.IMix.Initialize();
        ItemMixData mix = Single<GameInfo>.Instance.IMix.GetData(target.ItemIndex, (int)eItemEnchantType.ITEM_COMPOSITE);

        // The composite row must ask for this material, and the gold must be held.
        if (mix == null || mix.GetInfo().mix_item_index != material.ItemIndex ||
            Single<GameInfo>.Instance.User.HasGold(target.GetCostComposite()) == false)
        {
            return null;
        }

        eNetData.Common.RES_ITEM_COMBINE dummy = new eNetData.Common.RES_ITEM_COMBINE();

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_ItemUpgrade(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_UPGRADE_ITEM req = Unpack<eNetData.Common.REQ_UPGRADE_ITEM>(data);

        if (req == null)
        {
            return null;
        }

        // The item to promote, worn or in the bag.
        ItemSlot target = FindEquipment(req.HeroID, req.ItemID);

        if (target == null)
        {
            return null;
        }

        Single<GameInfo>.Instance.IMix.Initialize();
        // The promotion row of the item.
        ItemMixData mix = Single<GameInfo>.Instance.IMix.GetData(target.ItemIndex, (int)eItemEnchantType.ITEM_PROMOTION);
        int cost = target.GetCostPromotion();

        if (mix == null || Single<GameInfo>.Instance.User.HasGold(cost) == false)
        {
            return null;
        }

        // The promotion row's materials, taken from the bag's stacks in order.
        List<eNetData.Common.ItemUseData> useList = Single<GameInfo>.Instance.ItemInven.GetItemUseDataList_ByReqItemAmount(mix.GetInfo().mix_item_index, mix.GetInfo().mix_item_value);

        // A promotion needing material fails when none is held.
        if (mix.GetInfo().mix_item_value > 0 && useList.Count <= 0)
        {
            return null;
        }

        eNetData.Common.RES_UPGRADE_ITEM dummy = new eNetData.Common.RES_UPGRADE_ITEM();
        // The gold left after paying.
        dummy.RemainGold = Single<GameInfo>.Instance.User.Gold - cost;
        dummy.UseList = useList;

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_MissionData(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_MISSION_LOAD req = Unpack<eNetData.Common.REQ_MISSION_LOAD>(data);

        if (req == null)
        {
            return null;
        }

        eNetData.Common.RES_MISSION_LOAD dummy = new eNetData.Common.RES_MISSION_LOAD();
        // Every mission of the tables with the progress the server knows of the player: the lord
        // level for level-up goals, the finished missions of its list for a group mission, nothing
        // yet for the others. Daily missions reset a day after the load.
        int level = Single<GameInfo>.Instance.User.Level;
        dummy.missionTime = new eNetData.Common.cUserMissionTime();
        dummy.missionTime.DailyNextResetTime = GameServer.Instance.CurrentServerTime() + 24L * 3600;
        dummy.missionTime.Daily = new List<eNetData.Common.MissionData>();
        dummy.missionTime.Weekly = new List<eNetData.Common.MissionData>();
        dummy.missionTime.Monthly = new List<eNetData.Common.MissionData>();
        // The group missions come after the others of their list, whose finished ones they count.
        foreach (bool group in new[] { false, true })
        {
            // The time missions of the table, in its order.
            foreach (MissionTimeInfo info in DbManager.Instance._data_MissionTime._dataList)
            {
                if ((info.goal == eGoalType.SUBMISSIONCOMPLETE) != group)
                    continue;
                List<eNetData.Common.MissionData> list = (info.time == eTimeType.E_TIME_TYPE_DAILY) ? dummy.missionTime.Daily
                    : (info.time == eTimeType.E_TIME_TYPE_WEEKLY) ? dummy.missionTime.Weekly : dummy.missionTime.Monthly;
                // A group mission counts the completed missions already in its list: three done in
                // the daily list give 3; level-up missions use the lord level.
                int value = group ? list.FindAll(mission => mission.IsCompleted).Count : (info.goal == eGoalType.LEVELUP) ? level : 0;
                // The record is made or updated and sent.
                list.Add(MissionRecord(eMissionType.TIME, info.index, value, info.goal_value));
            }
        }
        dummy.missionAchieve = new eNetData.Common.cUserMissionAchieve();
        dummy.missionAchieve.mission = new List<eNetData.Common.MissionData>();
        // An achievement chain is sent at its current level, its first level whose reward is not
        // taken; the client counts the levels below it as done.
        List<int> chains = new List<int>();
        foreach (MissionAchieveInfo info in DbManager.Instance._data_MissionAchieve._dataList)
        {
            // Every achievement level is recorded, even those not sent.
            eNetData.Common.MissionData mission = MissionRecord(eMissionType.ACHIEVEMENT, info.index, (info.goal == eGoalType.LEVELUP) ? level : 0, info.goal_value);
            // Only the first level of each chain whose reward is not taken is sent.
            if (mission.IsReward == false && chains.Contains(info.achieve_id) == false)
            {
                chains.Add(info.achieve_id);
                dummy.missionAchieve.mission.Add(mission);
            }
        }
        dummy.missionEvent = new eNetData.Common.cUserMissionEvent();
        dummy.missionEvent.mission = new List<eNetData.Common.MissionData>();
        foreach (MissionEventInfo info in DbManager.Instance._data_MissionEvent._dataList)
        {
            // Event missions always start at 0.
            dummy.missionEvent.mission.Add(MissionRecord(eMissionType.EVENT, info.index, 0, info.goal_value));
        }

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_MissionReward(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_MISSION_REWARD req = Unpack<eNetData.Common.REQ_MISSION_REWARD>(data);

        if (req == null)
        {
            return null;
        }

        eNetData.Common.RES_MISSION_REWARD dummy = new eNetData.Common.RES_MISSION_REWARD();
        eNetData.Common.MissionData mission = null;
        // The record that the mission load made.
        _missions.TryGetValue(MissionKey(req.MissionType, req.MissionIndex), out mission);
        if (mission == null)
        {
            // No record: the mission was never loaded.
            dummy.ResCode = eNetData.Common.eMissionResCode.E_MISSION_RES_NOTEXIST;
        }
        else if (mission.IsCompleted == false)
        {
            dummy.ResCode = eNetData.Common.eMissionResCode.E_MISSION_RES_NOTCOMPLETE;
        }
        else if (mission.IsReward == true)
        {
            dummy.ResCode = eNetData.Common.eMissionResCode.E_MISSION_RES_ALREADY;
        }
        else
        {
            // Marked taken before posting, so a second claim answers ALREADY.
            mission.IsReward = true;
            dummy.ResCode = eNetData.Common.eMissionResCode.E_MISSION_RES_SUCCESS;
            // The row's reward goes to the post box: gold for a time mission, cash for an achievement, as their
            // reward icons show; an event mission's row holds no reward.
            if (req.MissionType == (int)eMissionType.TIME)
            {
                // The time mission's row, by index.
                MissionTimeInfo time = Array.Find(DbManager.Instance._data_MissionTime._dataList, info => info.index == req.MissionIndex);
                SendPost(time.name, (int)eDetailItemType.Gold, 0, time.reward_value1);
            }
            else if (req.MissionType == (int)eMissionType.ACHIEVEMENT)
            {
                MissionAchieveInfo achieve = Array.Find(DbManager.Instance._data_MissionAchieve._dataList, info => info.index == req.MissionIndex);
                // The achievement's reward is posted as cash.
                SendPost(achieve.name, (int)eDetailItemType.Cash, 0, achieve.reward_value1);
            }
        }

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_PostList(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_POSTLIST req = Unpack<eNetData.Common.REQ_POSTLIST>(data);

        if (req == null)
        {
            return null;
        }

        eNetData.Common.RES_POSTLIST dummy = new eNetData.Common.RES_POSTLIST();
        // A copy of the box, so the answer does not change as posts are added.
        dummy.PostList = new List<eNetData.Common.PostData>(PostBox());

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    /// <summary>
    /// The post box; a new one holds three currency posts and five item posts.
    /// </summary>
    private List<eNetData.Common.PostData> PostBox()
    {
        // The box is made once, with its first posts.
        if (_posts != null)
        {
            return _posts;
        }
        // Assigned before the SendPost calls below, which call PostBox and would otherwise start
        // another box.
        _posts = new List<eNetData.Common.PostData>();

        int[] dummyCashDiamond = { 1, 2, 3 };

        for (int ii = 0; ii < dummyCashDiamond.Length; ++ii)
        {
            // Kinds 1 to 3 with 100, 200 and 300.
            SendPost(string.Format("UserName{0}", ii + 1), dummyCashDiamond[ii], 0, 100 + (ii * 100));
        }

        int[] dummyItemIndex =
        {
            21001, 21002, 21003, 21004, 21005,
        };

        for (int ii = 0; ii < dummyItemIndex.Length; ++ii)
        {
            ItemInfo itemInfo = DbManager.Instance._data_Item_List.GetData(dummyItemIndex[ii]);

            if (itemInfo == null)
            {
                continue;
            }

            // The item index is passed as the post's kind, with counts 90 to 94.
            SendPost(StringUtil.GetString(itemInfo.name), dummyItemIndex[ii], itemInfo.index, 90 + (ii * 1));
        }

        return _posts;
    }

    /// <summary>
    /// Adds a post from the sender to the box, holding count of the item of that kind: its ItemData is kind|item|count,
    /// the item's index (0 for gold, cash or stamina, kinds 1 to 3) and the count.
    /// </summary>
    private void SendPost(string sendName, int kind, int item, int count)
    {
        // The box, made on first use.
        List<eNetData.Common.PostData> box = PostBox();
        eNetData.Common.PostData postData = new eNetData.Common.PostData();
        // Pre-incremented: the first post is 1.
        postData.PostID = ++_lastPostID;
        postData.ExpireTs = 0;
        postData.SendKey = string.Format("SendKey{0}", postData.PostID);
        postData.RecvKey = string.Format("RecvKey{0}", postData.PostID);
        postData.SendName = sendName;
        postData.Message = string.Format("Message{0}", postData.PostID);
        // Kind 1, item 0 and count 100 give "1|0|100".
        postData.ItemData = string.Format("{0}|{1}|{2}", kind, item, count);

        box.Add(postData);
    }

    private eNetData.Common.RES_BASE dummy_GetPostItem(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_POSTITEMGET req = Unpack<eNetData.Common.REQ_POSTITEMGET>(data);

        if (req == null)
        {
            return null;
        }

        // A post ID that does not read as a positive number fails.
        long postId = StringUtil.ConvertToInt64(req.PostID);

        if (postId <= 0)
        {
            return null;
        }

        // The post as the box holds it, its ItemData read as the client reads it.
        PostItem postItem = new PostItem();
        // PostItem reads the post's ItemData the way the client reads it.
        postItem.Set(PostBox().Find(post => post.PostID == postId));

        if (postItem == null || postItem.IsEmpty())
        {
            return null;
        }

        List<AttachedPostItem> itemList = postItem.AttachItems;

        eNetData.Common.RES_POSTITEMGET dummy = new eNetData.Common.RES_POSTITEMGET();
        dummy.RemovePost = new List<long>();
        dummy.ChangeItem = new List<eNetData.Common.Item>();
        dummy.PointData = new List<eNetData.Common.GameItemData>();

        // Only the claimed post is listed for removal, and it leaves the box.
        dummy.RemovePost.Add(postItem.PostID);
        // The post leaves the box; it can be claimed once.
        PostBox().RemoveAll(post => post.PostID == postId);

        for (int ii = 0; ii < itemList.Count; ++ii)
        {
            AttachedPostItem info = itemList[ii];

            ItemInfo itemInfo = info.GetItemInfo();

            // An item with a row becomes a new item; a currency becomes point data.
            if (itemInfo != null)
            {
                eNetData.Common.Item newItem = new eNetData.Common.Item();
                // A new item key for each item claimed.
                newItem.ID = CreateItemKey();
                newItem.ItemIDX = itemInfo.index;
                newItem.Count = (int)info.Amount;
                newItem.Grade = 0;
                newItem.EnchantLevel = 1;
                newItem.SocketNum = 0;
                newItem.SocketItemList = null;
                newItem.StatList = new List<eNetData.Common.ItemStatData>();

                dummy.ChangeItem.Add(newItem);
            }
            else
            {
                eNetData.Common.GameItemData itemData = new eNetData.Common.GameItemData();
                itemData.ItemCode = string.Empty;
                itemData.ItemType = (int)info.ItemType;
                itemData.ItemCount = (int)info.Amount;
                itemData.ItemSubType = 0;

                dummy.PointData.Add(itemData);
            }
        }

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_RegisterCoupon(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_REGISTER_COUPON req = Unpack<eNetData.Common.REQ_REGISTER_COUPON>(data);

        if (req == null)
        {
            return null;
        }

        // Coupons are kept per account, so a session is required.
        DummyAccount account = SessionAccount;
        if (account == null)
        {
            return null;
        }

        // A code registers once for an account; registering it again is refused.
        eNetData.Common.RES_REGISTER_COUPON dummy = new eNetData.Common.RES_REGISTER_COUPON();
        // A code already registered by this account is refused.
        if (account.Coupons.Contains(req.CouponCode))
        {
            dummy.ResCode = (int)eRESULTCODE.FAIL_ALREADY_COUPON_USED;
        }
        else
        {
            account.Coupons.Add(req.CouponCode);
            // Saved at once so the code stays used after a restart.
            SaveAccounts();
            dummy.ResCode = (int)eRESULTCODE.SUCCESS_COMPLETE_REGISTER_COUPON;
            // The coupon's reward goes to the post box: 100 cash.
            SendPost(req.CouponCode, (int)eDetailItemType.Cash, 0, 100);
        }
        // The cash as it stands; the coupon's reward waits in the post box.
        dummy.LastCash = Single<GameInfo>.Instance.User.Cash;

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_SocialInvite(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_SOCIAL_INVITE req = Unpack<eNetData.Common.REQ_SOCIAL_INVITE>(data);

        if (req == null)
        {
            return null;
        }

        // An empty answer, accepted for any request.
        eNetData.Common.RES_FRIEND_INVITE dummy = new eNetData.Common.RES_FRIEND_INVITE();

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_SocialGroupInvite(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_FRIEND_GROUP_INVITE req = Unpack<eNetData.Common.REQ_FRIEND_GROUP_INVITE>(data);

        if (req == null)
        {
            return null;
        }

        // An empty answer, accepted for any request.
        UnityEngine.Object dummy = new UnityEngine.Object();

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_ItemBuy(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_SHOPITEMBUY req = Unpack<eNetData.Common.REQ_SHOPITEMBUY>(data);

        if (req == null)
        {
            return null;
        }

        // The shop code as a number, for the product lookup.
        int shopCode = StringUtil.ConvertToInt32(req.ShopCode);

        // The product as GameInfo's shop holds it.
        ShopDataItem shopItem = Single<GameInfo>.Instance.Shop.GetProduct(shopCode);

        if (shopItem == null || shopItem.IsNull() == true)
        {
            return null;
        }

        eNetData.Common.Item item = new eNetData.Common.Item();
        item.ID = CreateItemKey();
        item.ItemIDX = shopItem.Info.index;
        item.Count = 1;
        item.Grade = 1;
        item.EnchantLevel = 1;
        item.SocketNum = 0;
        item.StatList = new List<eNetData.Common.ItemStatData>();

        eNetData.Common.RES_SHOPITEMBUY dummy = new eNetData.Common.RES_SHOPITEMBUY();

        // Real-money products are bought through billing; a game-money price must be covered by what the user holds.
        int price = shopItem.Info.buy_itemvalue;
        // A real-money product, or a cash or gold price the user cannot pay, answers
        // ERROR_BUY_FAIL.
        if (shopItem.Info.PayType_Money()
            || (shopItem.Info.buy_item_type == eDetailItemType.Cash && !Single<GameInfo>.Instance.User.HasCash(price))
            || (shopItem.Info.buy_item_type == eDetailItemType.Gold && Single<GameInfo>.Instance.User.Gold < price))
        {
            return Pack(dummy, eResType.ERROR_BUY_FAIL, eSubResType.SUB_NONE);
        }

        int buyCount = 0;
        // The count is kept under the shop code text; a code never bought starts at 0.
        _shopBuyCounts.TryGetValue(req.ShopCode, out buyCount);
        _shopBuyCounts[req.ShopCode] = buyCount + 1;
        dummy.ResCode = (int)eRESULTCODE.SUCCESS_SHOP_ITEM_BUY;
        // The product goes to the post box, as many as the item above holds of what its shop tab sells.
        eDetailItemType kind = (shopItem.Info.sort == eCashShopTab.TAB_STAMINA) ? eDetailItemType.Stamina : (shopItem.Info.sort == eCashShopTab.TAB_GOLD) ? eDetailItemType.Gold : eDetailItemType.Cash;
        // The post holds the kind by the shop tab and the count of the item above, 1.
        SendPost(shopItem.Info.name, (int)kind, 0, item.Count);

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_SkillLevelUp(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_SKILL_LEVEL_UP req = Unpack<eNetData.Common.REQ_SKILL_LEVEL_UP>(data);

        // A hero key or skill index of 0 or less is refused.
        if (req == null || req.HeroID <= 0 || req.SkillIndex <= 0)
        {
            return null;
        }

        HeroSlot hero = Single<GameInfo>.Instance.HeroInven.GetHero_ByKey(req.HeroID);

        if (hero == null || hero.IsEmpty())
        {
            return null;
        }

        // The skill must be the hero's, below the level table's top and the hero's enchant cap, and the next level's
        // gold and one skill point must be held.
        SkillSlot skill = hero.GetSkill(req.SkillIndex);
        // The row of the skill's next level.
        SKill_LevelInfo levelInfo = (skill != null) ? DbManager.Instance._data_SkillLevel.GetData(skill.Level + 1) : null;

        // The skill must be the hero's, below the enchant level's skill cap, with a skill point
        // and the gold held.
        if (levelInfo == null || skill.Level >= DbManager.Instance._data_Hero_EnchantBase.GetLimitSkillLevel(hero.EnchantLevel) ||
            Single<GameInfo>.Instance.Skill.HasSkillPoint() == false || Single<GameInfo>.Instance.User.HasGold(levelInfo.requireGold) == false)
        {
            return null;
        }

        // One point used.
        int lastSkillPt = Single<GameInfo>.Instance.Skill.SkillPoint - 1;
        int lastGold = Single<GameInfo>.Instance.User.Gold - levelInfo.requireGold;

        eNetData.Common.RES_SKILL_LEVEL_UP dummy = new eNetData.Common.RES_SKILL_LEVEL_UP();
        // What is left after paying one skill point and the next level's gold.
        dummy.LastSkillPt = lastSkillPt;
        // The next level's gold used.
        dummy.LastGold = lastGold;

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    /// <summary>
    /// The new master must be an owned hero: the key and the table index name the same one.
    /// </summary>
    private eNetData.Common.RES_BASE dummy_ChangeMasterHero(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_CHANGE_MASTER_HERO req = Unpack<eNetData.Common.REQ_CHANGE_MASTER_HERO>(data);

        if (req == null)
        {
            return null;
        }

        HeroSlot hero = Single<GameInfo>.Instance.HeroInven.GetHero_ByKey(req.NextID);

        // The hero of the key must have the table index asked.
        if (hero == null || hero.IsEmpty() || hero.HeroID != req.MasterHeroIDX)
        {
            return null;
        }

        eNetData.Common.RES_BASE dummy = new eNetData.Common.RES_BASE();

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    /// <summary>
    /// Sells a hero's soul stones for cash: the purchase count's price from the buy cost table, up to the VIP level's
    /// purchases a day. One purchase brings the stones the hero's next grade needs, added to the stack already held.
    /// </summary>
    private eNetData.Common.RES_BASE dummy_HeroPieceGotcha(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_HERO_PIECE_GOTCHA req = Unpack<eNetData.Common.REQ_HERO_PIECE_GOTCHA>(data);

        if (req == null)
        {
            return null;
        }

        // The hero by table index, owned or not.
        HeroSlot hero = Single<GameInfo>.Instance.HeroInven.all_GetHero(req.HeroIndex);

        if (hero == null || hero.IsEmpty() || hero.SlotHeroInfo == null)
        {
            return null;
        }

        ItemInfo pieceInfo = DbManager.Instance._data_Item_List.GetData(hero.SlotHeroInfo.hero_piece_item);
        int nextGrade = DbManager.Instance._data_Hero_Grade.GetNextGrade(hero.SlotHeroInfo.grade_index, hero.Grade);
        // One purchase gives the stones the next grade needs.
        int addedCount = DbManager.Instance._data_Hero_Grade.GetRequiredSoulStone(hero.SlotHeroInfo.grade_index, nextGrade);

        // Purchases of this hero so far set the price.
        int purchaseCount = Single<GameInfo>.Instance.HeroInven.SoulStonePurchaseInfo.GetPurchaseCountByHeroIndex(req.HeroIndex);
        int cashCost = DbManager.Instance._data_BuyCountCost.GetChargeSoulStoneCost(purchaseCount);
        Vip_TableInfo vipInfo = DbManager.Instance._data_Vip_Table.GetData(Single<GameInfo>.Instance.User.Vip.VipLevel);

        // A missing stone item, no stones needed, the VIP limit reached, or the cash short:
        // refused.
        if (pieceInfo == null || addedCount <= 0 || vipInfo == null || purchaseCount >= vipInfo.HeroBuy ||
            Single<GameInfo>.Instance.User.HasCash(cashCost) == false)
        {
            return null;
        }

        eNetData.Common.RES_HERO_PEICE_GOTCHA dummy = new eNetData.Common.RES_HERO_PEICE_GOTCHA();
        dummy.Gotcha = new eNetData.Common.HeroPieceGotcha();
        dummy.Gotcha.HeroIndex = req.HeroIndex;
        // One more purchase.
        dummy.Gotcha.Count = purchaseCount + 1;
        // The count resets a day later.
        dummy.Gotcha.NextResetTime = GameServer.Instance.CurrentServerTime() + 24 * 60 * 60;
        dummy.AddedItemList = new List<eNetData.Common.Item>();
        dummy.AddedItemList.Add(AddedToStack(pieceInfo, addedCount));
        dummy.AddedCount = addedCount;
        // The cash left after paying.
        dummy.RemainCash = Single<GameInfo>.Instance.User.Cash - cashCost;

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    /// <summary>
    /// Refills the skill points to the user level's limit for cash, only once none are left, at the buy count's price
    /// and up to the VIP level's charges.
    /// </summary>
    private eNetData.Common.RES_BASE dummy_SkillPointCharge(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_SKILL_POINT_CHARGE req = Unpack<eNetData.Common.REQ_SKILL_POINT_CHARGE>(data);

        if (req == null)
        {
            return null;
        }

        // Charges bought so far set the price.
        int buyCount = Single<GameInfo>.Instance.Skill.SkillPointBuyCount;
        int cashCost = DbManager.Instance._data_BuyCountCost.GetChargeSkillPointCost(buyCount);
        Vip_TableInfo vipInfo = DbManager.Instance._data_Vip_Table.GetData(Single<GameInfo>.Instance.User.Vip.VipLevel);

        // Points still held, the VIP limit reached, or the cash short: refused.
        if (Single<GameInfo>.Instance.Skill.HasSkillPoint() || vipInfo == null || buyCount >= vipInfo.skillPoint ||
            Single<GameInfo>.Instance.User.HasCash(cashCost) == false)
        {
            return null;
        }

        eNetData.Common.RES_SKILL_POINT_CHARGE dummy = new eNetData.Common.RES_SKILL_POINT_CHARGE();
        // The points after the charge are the maximum.
        dummy.SkillPoint = Single<GameInfo>.Instance.Skill.MaxSkillPoint;

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    /// <summary>
    /// A wake-up reward is the owned hero's next history step after the one claimed, once its enchant level has
    /// reached that step.
    /// </summary>
    private eNetData.Common.RES_BASE dummy_HeroWakeupReward(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_HERO_WAKEUP_REWARD req = Unpack<eNetData.Common.REQ_HERO_WAKEUP_REWARD>(data);

        if (req == null)
        {
            return null;
        }

        HeroSlot hero = Single<GameInfo>.Instance.HeroInven.GetHero(req.HeroID);

        if (hero == null || hero.IsEmpty())
        {
            return null;
        }

        // The next history step after the one claimed.
        HistoryRewardInfo reward = DbManager.Instance._data_HistoryReward.getNextData(hero.HeroID, hero.EnchantRewardStep);

        // The request must name that step, and the hero's enchant level must reach it.
        if (reward == null || reward.HistoryReward_Enchant != req.WakeUpStepIndex || hero.EnchantLevel < reward.HistoryReward_Enchant)
        {
            return null;
        }

        eNetData.Common.RES_BASE dummy = new eNetData.Common.RES_BASE();

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_StartSocketGathering(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_START_SOCKET_GATHERING req = Unpack<eNetData.Common.REQ_START_SOCKET_GATHERING>(data);

        if (req == null)
        {
            return null;
        }

        // An empty answer, accepted for any request.
        eNetData.Common.RES_START_SOCKET_GATHERING dummy = new eNetData.Common.RES_START_SOCKET_GATHERING();

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_EndSocketGathering(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_END_SOCKET_GATHERING req = Unpack<eNetData.Common.REQ_END_SOCKET_GATHERING>(data);

        if (req == null)
        {
            return null;
        }

        // An empty answer, accepted for any request.
        eNetData.Common.RES_END_SOCKET_GATHERING dummy = new eNetData.Common.RES_END_SOCKET_GATHERING();

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_TcpServerInfo(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_TCP_SERVER_INFO req = Unpack<eNetData.Common.REQ_TCP_SERVER_INFO>(data);

        if (req == null)
        {
            return null;
        }

        eNetData.Common.RES_TCP_SERVER_INFO dummy = new eNetData.Common.RES_TCP_SERVER_INFO();
        // The configured "host:port", or empty for no TCP server.
        dummy.Data = TcpServerSetting;

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_StartTrade(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_START_TRADE req = Unpack<eNetData.Common.REQ_START_TRADE>(data);

        if (req == null)
        {
            return null;
        }

        eNetData.Common.RES_START_TRADE dummy = new eNetData.Common.RES_START_TRADE();
        dummy.SourceItemDatas = new List<eNetData.Common.ItemUseData>();

        // Exactly 10 soul stones, each taken from what the user holds, and the table's gold.
        int stoneCount = 0;
        // A missing list counts as empty and then fails the count check below.
        foreach (eNetData.Common.REQ_START_TRADE_DATA trade in req.Datas ?? new List<eNetData.Common.REQ_START_TRADE_DATA>())
        {
            ItemInfo stone = DbManager.Instance._data_Item_List.GetData(trade.ItemId);
            // The stacks to take the stones from, empty when the user holds too few.
            List<eNetData.Common.ItemUseData> use = Single<GameInfo>.Instance.ItemInven.GetItemUseDataList_ByReqItemAmount(trade.ItemId, trade.TradeCount);
            // Each entry must name a soul stone, a positive count and stones held, else LackPiece.
            if (stone == null || stone.type != eDetailItemType.SoulStone || trade.TradeCount <= 0 || use.Count == 0)
            {
                return Pack(dummy, eResType.ERROR_FAIL, eSubResType.TradeUILackPiece);
            }

            dummy.SourceItemDatas.AddRange(use);
            // The counts add toward the 10 required.
            stoneCount += trade.TradeCount;
        }

        TradeInfo tradeInfo = DbManager.Instance._data_TradeTable.getData();
        // Exactly 10 stones: 9 or 11 fail with LackPiece.
        if (stoneCount != 10)
        {
            return Pack(dummy, eResType.ERROR_FAIL, eSubResType.TradeUILackPiece);
        }
        // The table's gold must be held.
        if (Single<GameInfo>.Instance.User.Gold < tradeInfo.gold_cost)
        {
            return Pack(dummy, eResType.ERROR_FAIL, eSubResType.TradeUILackGold);
        }

        // The reward is one of the soul stones, as many as the table's range (raised by the boost's) gives.
        List<ItemInfo> stones = new List<ItemInfo>(DbManager.Instance._data_Item_List._dataList).FindAll(x => x.type == eDetailItemType.SoulStone);
        // Every soul stone kind is equally likely.
        ItemInfo rewardInfo = stones[UnityEngine.Random.Range(0, stones.Count)];
        // Random.Range with ints excludes the upper bound, hence the + 1: a range of 2 to 4 gives
        // 2, 3 or 4, and with a boost of 1 to 2 it becomes 3 to 6.
        dummy.RewardItemCount = req.IsBoost
            ? UnityEngine.Random.Range(tradeInfo.reward_count_min + tradeInfo.boost_min, tradeInfo.reward_count_max + tradeInfo.boost_max + 1)
            : UnityEngine.Random.Range(tradeInfo.reward_count_min, tradeInfo.reward_count_max + 1);

        // The reward joins the user's stack of that stone (whose count the used stones then lower) or starts one.
        ItemSlot owned = Single<GameInfo>.Instance.ItemInven.GetItem_byItemIndex(rewardInfo.index);
        // The reward as the stack it joins.
        dummy.RewardItem = new eNetData.Common.Item();
        // A held stone keeps its stack key.
        dummy.RewardItem.ID = (owned != null) ? owned.ItemID : CreateItemKey();
        dummy.RewardItem.ItemIDX = rewardInfo.index;
        // The count is the held amount plus the reward.
        dummy.RewardItem.Count = ((owned != null) ? owned.Amount : 0) + dummy.RewardItemCount;
        dummy.RewardItem.Grade = 1;
        dummy.RewardItem.EnchantLevel = 1;
        dummy.RewardItem.StatList = new List<eNetData.Common.ItemStatData>();
        // The gold left after paying.
        dummy.LastGold = Single<GameInfo>.Instance.User.Gold - tradeInfo.gold_cost;

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_Tutorial(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_TUTORIAL req = Unpack<eNetData.Common.REQ_TUTORIAL>(data);

        if (req == null)
        {
            return null;
        }

        DummyAccount account = SessionAccount;
        // The tutorial is kept per account, so a session is required.
        if (account == null)
        {
            return null;
        }

        // The step reached is kept for the account; the login answers it.
        account.Tutorial = req.Step;
        // Saved at once.
        SaveAccounts();

        eNetData.Common.RES_TUTORIAL dummy = new eNetData.Common.RES_TUTORIAL();
        dummy.ChangeInfo = new List<eNetData.Common.Item>();

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    /// <summary>
    /// The floor's state, a new idle one on first use.
    /// </summary>
    private eNetData.Common.RES_EXPLORE_LIST_DATA GetExploreFloor(int exploreID)
    {
        eNetData.Common.RES_EXPLORE_LIST_DATA floor = null;
        // A floor not seen yet is made idle and kept.
        if (!_exploreFloors.TryGetValue(exploreID, out floor))
        {
            floor = new eNetData.Common.RES_EXPLORE_LIST_DATA();
            floor.ExploreID = exploreID;
            floor.HeroIDX = new List<int>();
            _exploreFloors.Add(exploreID, floor);
        }

        return floor;
    }

    /// <summary>
    /// The content shop of a type, its selling list made from the table on first use.
    /// </summary>
    private eNetData.Common.ContentShop GetContentShop(int shopType)
    {
        eNetData.Common.ContentShop shop = null;
        // A shop not made yet is filled from its table and kept.
        if (!_contentShops.TryGetValue(shopType, out shop))
        {
            shop = new eNetData.Common.ContentShop();
            shop.ShopType = shopType;
            FillContentShop(shop);
            _contentShops.Add(shopType, shop);
        }

        return shop;
    }

    /// <summary>
    /// Puts every table row of the shop's type on sale, priced by the row, and sets the next reset a day on.
    /// </summary>
    private void FillContentShop(eNetData.Common.ContentShop shop)
    {
        // A day ahead of the current server time.
        shop.ResetTimeTs = GameServer.Instance.CurrentServerTime() + 86400;
        shop.SellingList = new List<eNetData.Common.GameItemData>();
        foreach (SHOP_ContentsInfo info in DbManager.Instance._data_SHOP_Contents._dataList)
        {
            // Only rows of the shop's type.
            if (info.contents_type != shop.ShopType)
            {
                continue;
            }

            eNetData.Common.GameItemData item = new eNetData.Common.GameItemData();
            item.ItemType = info.item_type;
            item.ItemCode = info.item_index.ToString();
            item.ItemCount = info.item_value;
            // The price goes in TempValue; 0 there marks a slot as sold.
            item.TempValue = info.buy_itemvalue;
            shop.SellingList.Add(item);
        }
    }

    private eNetData.Common.RES_BASE dummy_ContentShopRefresh(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_CONTENTSHOP_REFRESH req = Unpack<eNetData.Common.REQ_CONTENTSHOP_REFRESH>(data);

        if (req == null)
        {
            return null;
        }

        // The shop of the type, made on first use.
        eNetData.Common.ContentShop shop = GetContentShop(req.Type);
        eNetData.Common.RES_CONTENTSHOP_REFRESH dummy = new eNetData.Common.RES_CONTENTSHOP_REFRESH();

        // A paid refresh costs the cash of the refreshes already paid, as many times a day as the VIP level allows.
        if (!req.Free)
        {
            // The VIP row sets how many paid refreshes are allowed.
            Vip_TableInfo vipInfo = DbManager.Instance._data_Vip_Table.GetData(Single<GameInfo>.Instance.User.Vip.VipLevel);
            int cost = Single<GameInfo>.Instance.ContentShopDat.GetRefreshCost(shop.RefreshCount);
            // The limit reached or the cash short: ERROR_BUY_FAIL.
            if (vipInfo == null || shop.RefreshCount >= vipInfo.shop_reset || !Single<GameInfo>.Instance.User.HasCash(cost))
            {
                return Pack(dummy, eResType.ERROR_BUY_FAIL, eSubResType.SUB_NONE);
            }

            // Each paid refresh raises the next one's price.
            ++shop.RefreshCount;
        }

        // Refilling from the table brings back sold slots and moves the reset a day on.
        FillContentShop(shop);
        dummy.NewData = shop;

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_ContentShopBuy(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_CONTENTSHOP_BUY req = Unpack<eNetData.Common.REQ_CONTENTSHOP_BUY>(data);

        if (req == null)
        {
            return null;
        }

        eNetData.Common.ContentShop shop = GetContentShop(req.Type);
        eNetData.Common.RES_CONTENTSHOP_BUY dummy = new eNetData.Common.RES_CONTENTSHOP_BUY();

        // A slot that is gone, sold or holds another item: ResCode 0 hands the client the list as it stands.
        eNetData.Common.GameItemData item = (0 <= req.Index && req.Index < shop.SellingList.Count) ? shop.SellingList[req.Index] : null;
        // An index out of range, a sold slot, or a different item code answers 0 with the list as
        // it stands.
        if (item == null || item.TempValue == 0 || item.ItemCode != req.ItemCode.ToString())
        {
            dummy.ResCode = 0;
            dummy.NewData = shop;
            return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
        }

        // The price is paid in the shop's medal, from the user's medal stacks.
        eDetailItemType medalType = eDetailItemType.None;
        // The shop type picks the medal that pays.
        switch ((eNetData.Common.eContentsType)req.Type)
        {
            case eNetData.Common.eContentsType.ConquestShop: medalType = eDetailItemType.ConquestMedal; break;
            case eNetData.Common.eContentsType.ArenaShop: medalType = eDetailItemType.ArenaMedal; break;
            case eNetData.Common.eContentsType.AllianceShop: medalType = eDetailItemType.AllianceMedal; break;
            case eNetData.Common.eContentsType.GuildShop: medalType = eDetailItemType.GuildMedal; break;
        }
        // The user's medal stack of that kind.
        ItemSlot medal = Single<GameInfo>.Instance.ItemInven.GetItem_byItemType(medalType);
        // The stacks that cover the price, empty when the user holds too few.
        dummy.UseList = (medal != null) ? Single<GameInfo>.Instance.ItemInven.GetItemUseDataList_ByReqItemAmount(medal.ItemIndex, item.TempValue) : null;
        if (dummy.UseList == null || dummy.UseList.Count == 0)
        {
            // Not enough medals: ERROR_BUY_FAIL.
            return Pack(dummy, eResType.ERROR_BUY_FAIL, eSubResType.SUB_NONE);
        }

        // The slot is sold until the next refresh.
        item.TempValue = 0;
        dummy.ResCode = (int)eRESULTCODE.SUCCESS_SHOP_ITEM_BUY;
        // The item goes to the post box under the shop type's name.
        SendPost(((eNetData.Common.eContentsType)req.Type).ToString(), item.ItemType, StringUtil.ConvertToInt32(item.ItemCode), item.ItemCount);

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }
}
