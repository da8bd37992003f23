/*
 * Routes each HTTP response to a handler chosen by its request URL, and each handler copies the
 * server's result into the game-state singletons, the timers and the UI. The constructor fills the
 * URL-to-handler table once, and Handle looks up the URL, runs the handler and returns its result.
 * Login and join responses reset a private LoginTimeData record and fill it with refresh
 * timestamps. The CONQUEST and PLAYTIME_EVENT game-data responses add more timestamps to that
 * record. The TIME game-data response reads the record to start the countdown timers, so it gives
 * meaningful remaining times only after those earlier responses have been handled.
 * LastResponseTime is set from outside and is added to the server clock when the TIME data
 * arrives.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using eNetData.Common;

/// <summary>
/// Nothing here is static, so each instance has its own handler table and its own login time
/// record, and two instances would not share timestamps.
/// </summary>
public class HttpHandler
{
    /// <summary>
    /// Every handler gets the request object that was sent, the untyped response object and the
    /// result status, and its bool becomes the return value of Handle. The delegate is private, so
    /// only this class's own methods can be registered.
    /// </summary>
    private delegate bool HttpHandlerCallback(REQ_BASE reqData, object resData, eResType state);

    /// <summary>
    /// Each URL can be registered once, because Dictionary.Add throws on a duplicate key. One
    /// method may still serve several URLs, as the conquest match and rematch entries do.
    /// </summary>
    private Dictionary<eHttpRequestUrl, HttpHandlerCallback> _handlers = null;
    /// <summary>
    /// Read only when the TIME game data is applied, where it is cast to long and added to the
    /// server timestamp. The cast truncates toward zero, so 2.9 adds 2.
    /// </summary>
    private float _lastResponseTime = 0f;
    /// <summary>
    /// Written by SetLoginData and by the CONQUEST and PLAYTIME_EVENT game-data cases, and read by
    /// the TIME case. Join and login responses wipe it first, whether or not they pass validation.
    /// </summary>
    private LoginTimeData _loginTimeData = null;


    /// <summary>
    /// The time record is created before the table is filled, and the table must exist before
    /// SetPacketCallbacks runs, because that method returns at once when the table is null.
    /// </summary>
    public HttpHandler()
    {
        _loginTimeData = new LoginTimeData();

        _handlers = new Dictionary<eHttpRequestUrl, HttpHandlerCallback>();
        // Only the constructor calls this. The guard inside keeps a second call from adding every
        // key again, which would throw.
        SetPacketCallbacks();
    }

    /// <summary>
    /// Used only in the TIME case of response_GetGameData, where it shifts the server clock
    /// forward. Setting it after that response has been handled has no effect on timers that are
    /// already running.
    /// </summary>
    public float LastResponseTime
    {
        set { _lastResponseTime = value; }
        get { return _lastResponseTime; }
    }


    private void SetPacketCallbacks()
    {
        // Returns early when the table is missing or already filled, so registration happens at
        // most once per instance and Add never sees a duplicate key.
        if (null == _handlers || 0 < _handlers.Count) return;

        // Each entry binds one request URL to the method that handles its response. A URL with no
        // entry makes Handle return false.
        _handlers.Add(eHttpRequestUrl.ReqTcpServerInfo, new HttpHandlerCallback(response_TcpServerInfo));

        // Sync responses carry a type code and a string payload, which response_SyncData reads.
        _handlers.Add(eHttpRequestUrl.WcSync, new HttpHandlerCallback(response_SyncData));
        _handlers.Add(eHttpRequestUrl.WcIsMember, new HttpHandlerCallback(response_IsMember));
        _handlers.Add(eHttpRequestUrl.WcJoin, new HttpHandlerCallback(response_Join));
        // Join and login both end in SetLoginData, so the account, user and timestamp setup is
        // shared by the two.
        _handlers.Add(eHttpRequestUrl.WcLogin, new HttpHandlerCallback(response_Login));

        // A single URL serves many kinds of game data, and response_GetGameData switches on the
        // type field in the response.
        _handlers.Add(eHttpRequestUrl.WcGetGameData, new HttpHandlerCallback(response_GetGameData));

        _handlers.Add(eHttpRequestUrl.ReqAttandanceEvent, new HttpHandlerCallback(response_AttendanceEvent));
        _handlers.Add(eHttpRequestUrl.ReqSpecialAttandanceEvent, new HttpHandlerCallback(response_GetSpecialAttendanceReward));

        _handlers.Add(eHttpRequestUrl.WcEventGet, new HttpHandlerCallback(response_PlayTimeEventReward));

        _handlers.Add(eHttpRequestUrl.WcWithdraw, new HttpHandlerCallback(response_Withdraw));
        _handlers.Add(eHttpRequestUrl.WcGameOption, new HttpHandlerCallback(response_GameOption));

        _handlers.Add(eHttpRequestUrl.PostList, new HttpHandlerCallback(response_PostList));
        _handlers.Add(eHttpRequestUrl.PostItemGet, new HttpHandlerCallback(response_GetPostItem));


        //Hero
        _handlers.Add(eHttpRequestUrl.WcUseHeroPieces, new HttpHandlerCallback(response_UseHeroPiece));
        // Enchant and piece-use responses both subtract used materials from the bag with the same
        // filter-and-subtract loop.
        _handlers.Add(eHttpRequestUrl.WcEnchantHero, new HttpHandlerCallback(response_EnchantHero));

        // The deck-save URL is under the conquest name, but its handler only checks the status and
        // changes no local state.
        _handlers.Add(eHttpRequestUrl.WcConquestSaveDeck, new HttpHandlerCallback(response_SaveHeroDeck));
        _handlers.Add(eHttpRequestUrl.WcChangeMasterHero, new HttpHandlerCallback(response_ChangeMasterHero));

        _handlers.Add(eHttpRequestUrl.HeroWakeupReward, new HttpHandlerCallback(response_HeroWakeupReward));

        // The gotcha handler charges cash locally from the purchase count before raising that
        // count.
        _handlers.Add(eHttpRequestUrl.WcHeroPieceGotcha, new HttpHandlerCallback(response_HeroStoneGotcha));

        // The three persuade URLs share one persuade data object, which the get and reset handlers
        // replace.
        _handlers.Add(eHttpRequestUrl.WcGetPersuadeData, new HttpHandlerCallback(response_GetPersuadeData));
        _handlers.Add(eHttpRequestUrl.WcResetPersuadeData, new HttpHandlerCallback(response_ResetPersuadeData));
        _handlers.Add(eHttpRequestUrl.WcTryPersuade, new HttpHandlerCallback(response_TryPersuade));


        //Item
        _handlers.Add(eHttpRequestUrl.WcEquipItem, new HttpHandlerCallback(response_EquipItem));
        _handlers.Add(eHttpRequestUrl.WcSellItem, new HttpHandlerCallback(response_SellItem));
        // Item use is the widest handler: it can grant resources, add exp to a hero or the user,
        // add items and consume items.
        _handlers.Add(eHttpRequestUrl.WcItemUse, new HttpHandlerCallback(response_ItemUse));
        _handlers.Add(eHttpRequestUrl.WcTakeOffItem, new HttpHandlerCallback(response_TakeOffItem));

        _handlers.Add(eHttpRequestUrl.WcSkillLevelUp, new HttpHandlerCallback(response_SkillLevelUp));
        _handlers.Add(eHttpRequestUrl.WcSkillPointCharge, new HttpHandlerCallback(response_ChargeSkillPoint));


        //Adventure
        _handlers.Add(eHttpRequestUrl.WcEnterDungeon, new HttpHandlerCallback(response_EnterDungeon));
        // Leave and auto-clear both read their response as RES_LEAVE_DUNGEON.
        _handlers.Add(eHttpRequestUrl.WcLeaveDungeon, new HttpHandlerCallback(response_LeaveDungeon));

        _handlers.Add(eHttpRequestUrl.WcInitClearCount, new HttpHandlerCallback(response_InitClearCount));
        // Auto-clear applies exp, gold, item use, clear points, mission goals and rewards locally
        // in one pass.
        _handlers.Add(eHttpRequestUrl.WcUseAutoClear, new HttpHandlerCallback(response_UseAutoClear));

        _handlers.Add(eHttpRequestUrl.DungenClearPointReward, new HttpHandlerCallback(response_DungeonClearPointReward));
        _handlers.Add(eHttpRequestUrl.DungeonSubMissionReward, new HttpHandlerCallback(response_DungoenSubMissionReward));

        //Arena
        _handlers.Add(eHttpRequestUrl.ReqArenaMatch, new HttpHandlerCallback(response_ArenaMatch));

        // The arena URLs registered here only validate the response type and status, and none of
        // them writes game state.
        _handlers.Add(eHttpRequestUrl.WcArenaTargetFind, new HttpHandlerCallback(response_ArenaTargetFind));
        _handlers.Add(eHttpRequestUrl.ReqArenaMatchCheck, new HttpHandlerCallback(response_ArenaMatchCheck));
        _handlers.Add(eHttpRequestUrl.ReqArenaBattleResult, new HttpHandlerCallback(response_ArenaBattleResult));
        _handlers.Add(eHttpRequestUrl.ReqRankData, new HttpHandlerCallback(response_RankData));
        // The detail-info response type is also the one expected by the chat user-info handler.
        _handlers.Add(eHttpRequestUrl.WcDetailInfo, new HttpHandlerCallback(response_TargetDetailInfoArena));
        _handlers.Add(eHttpRequestUrl.WcGetArenaReward, new HttpHandlerCallback(response_ArenaReward));
        _handlers.Add(eHttpRequestUrl.WcArenaInvite, new HttpHandlerCallback(response_ArenaInvite));
        _handlers.Add(eHttpRequestUrl.WcArenaInviteList, new HttpHandlerCallback(response_ArenaInviteList));

        //Conquest
        _handlers.Add(eHttpRequestUrl.WcConquestMatch, new HttpHandlerCallback(response_ConquestMatch));
        // Match and rematch share response_ConquestMatch, so both spend tickets and update the
        // last attack area the same way.
        _handlers.Add(eHttpRequestUrl.WcConquestReMatch, new HttpHandlerCallback(response_ConquestMatch));
        _handlers.Add(eHttpRequestUrl.WcConquestBattle, new HttpHandlerCallback(response_ConquestBattle));
        _handlers.Add(eHttpRequestUrl.WcConquestBattleLeave, new HttpHandlerCallback(response_ConquestBattleLeave));
        // This handler returns true without looking at the status or the response.
        _handlers.Add(eHttpRequestUrl.WcConquestHpRecover, new HttpHandlerCallback(response_ConquestHpReset));
        _handlers.Add(eHttpRequestUrl.WcConquestLogInfo, new HttpHandlerCallback(response_ConquestLogInfo));
        _handlers.Add(eHttpRequestUrl.WcConquestDailyItem, new HttpHandlerCallback(response_ConquestDailyReward));
        _handlers.Add(eHttpRequestUrl.WcConquestSeasonReward, new HttpHandlerCallback(response_ConquestSeasonReward));
        _handlers.Add(eHttpRequestUrl.WcConquestResetMission, new HttpHandlerCallback(response_ConquestResetMission));
        _handlers.Add(eHttpRequestUrl.WcConquestGetReward, new HttpHandlerCallback(response_ConquestGetReward));

        //shop
        _handlers.Add(eHttpRequestUrl.WcShopItemBuy, new HttpHandlerCallback(response_ItemBuy));
        _handlers.Add(eHttpRequestUrl.WcShopSign, new HttpHandlerCallback(response_SignItem));
        _handlers.Add(eHttpRequestUrl.WcShopVerify, new HttpHandlerCallback(response_VerifyItem));

        // Refresh and buy both replace a single content-shop entry with the response's NewData.
        _handlers.Add(eHttpRequestUrl.WcContentShopRefresh, new HttpHandlerCallback(response_ContentShopRefresh));
        _handlers.Add(eHttpRequestUrl.WcContentShopItemBuy, new HttpHandlerCallback(response_ContentShopBuy));

        //Mission (미션 , 나의 계정 / 도전과제 / 이벤트 미션 3가지 타입)
        _handlers.Add(eHttpRequestUrl.WcMissionLoad, new HttpHandlerCallback(response_MissionData));
        _handlers.Add(eHttpRequestUrl.WcMissionReward, new HttpHandlerCallback(response_MissionReward));

        _handlers.Add(eHttpRequestUrl.WcStartSocketGathering, new HttpHandlerCallback(response_StartSocketGathering));
        _handlers.Add(eHttpRequestUrl.WcEndSocketGathering, new HttpHandlerCallback(response_EndSocketGathering));
        // Socket combine, attach, enchant and upgrade each rewrite gold or bag contents from the
        // response.
        _handlers.Add(eHttpRequestUrl.WcCombineSocket, new HttpHandlerCallback(response_SocketCombine));
        _handlers.Add(eHttpRequestUrl.WcAttachSocket, new HttpHandlerCallback(response_AttachSocket));
        _handlers.Add(eHttpRequestUrl.WcEnchantEquipment, new HttpHandlerCallback(response_ItemInfuse));
        _handlers.Add(eHttpRequestUrl.WcItemCombine, new HttpHandlerCallback(response_ItemCombine));
        _handlers.Add(eHttpRequestUrl.WcUpgradeItem, new HttpHandlerCallback(response_ItemUpgrade));

        //Chat
        _handlers.Add(eHttpRequestUrl.WcChatUserInfo, new HttpHandlerCallback(response_ChatUserInfo));
        // Loading the notice list also records when it was loaded, for the chat data's cooldown.
        _handlers.Add(eHttpRequestUrl.WcGameNoticeList, new HttpHandlerCallback(response_GameNotice));

        //Tutorial
        _handlers.Add(eHttpRequestUrl.WcTutorial, new HttpHandlerCallback(response_Tutorial));

        //Social
        _handlers.Add(eHttpRequestUrl.WcFriendSearch, new HttpHandlerCallback(response_FriendSearch));
        // The invite, result, close and present handlers each act only when ResCode is 100, apart
        // from the friend-relation code in the present handler.
        _handlers.Add(eHttpRequestUrl.WcFriendInvite, new HttpHandlerCallback(response_FriendInvite));
        _handlers.Add(eHttpRequestUrl.WcFriendInviteResult, new HttpHandlerCallback(response_FriendInviteResult));
        _handlers.Add(eHttpRequestUrl.WcFriendClose, new HttpHandlerCallback(response_FriendRemove));
        _handlers.Add(eHttpRequestUrl.WcFriendPresent, new HttpHandlerCallback(response_FriendPresent));
        _handlers.Add(eHttpRequestUrl.WcFriendRecommand, new HttpHandlerCallback(response_RecommendFriend));
        _handlers.Add(eHttpRequestUrl.WcFriendRecommandList, new HttpHandlerCallback(response_RecommendedFriendList));
        // Guild ranking data is also changed by the join, remove and guild-info handlers.
        _handlers.Add(eHttpRequestUrl.WcGetGuildRanking, new HttpHandlerCallback(response_GuildRanking));
        _handlers.Add(eHttpRequestUrl.WcGetGuildRankReward, new HttpHandlerCallback(response_GuildRankReward));

        _handlers.Add(eHttpRequestUrl.WcGetMyGuildInfo, new HttpHandlerCallback(response_MyGuildInfo));
        // A failed guild-info response removes that guild key from local ranking, recommendation
        // and request lists.
        _handlers.Add(eHttpRequestUrl.WcGetGuildInfo, new HttpHandlerCallback(response_GuildInfo));
        _handlers.Add(eHttpRequestUrl.WcMakeGuild, new HttpHandlerCallback(response_MakeGuild));
        _handlers.Add(eHttpRequestUrl.WcChangeGuildMemberGrade, new HttpHandlerCallback(response_ChangeGuildMemberGrade));
        _handlers.Add(eHttpRequestUrl.WcJoinGuild, new HttpHandlerCallback(response_JoinGuild));
        _handlers.Add(eHttpRequestUrl.WcHandleGuildJoinRequest, new HttpHandlerCallback(response_HandleJoinRequest));
        _handlers.Add(eHttpRequestUrl.WcFireGuildMember, new HttpHandlerCallback(response_FireGuildMember));
        _handlers.Add(eHttpRequestUrl.WcCancelJoinGuildRequest, new HttpHandlerCallback(response_CancelJoinGuildRequest));
        _handlers.Add(eHttpRequestUrl.WcModifyGuildInfo, new HttpHandlerCallback(response_ModifyGuildInfo));
        _handlers.Add(eHttpRequestUrl.WcRemoveGuild, new HttpHandlerCallback(response_RemoveGuild));
        _handlers.Add(eHttpRequestUrl.WcLeaveGuild, new HttpHandlerCallback(response_LeaveGuild));
        _handlers.Add(eHttpRequestUrl.WcUpgradeGuildBuff, new HttpHandlerCallback(response_UpgradeGuildBuff));
        _handlers.Add(eHttpRequestUrl.WcSearchGuild, new HttpHandlerCallback(response_SearchGuild));

        // The raid handlers other than list and reward replace one raid entry with the response's
        // GuildRaid.
        _handlers.Add(eHttpRequestUrl.WcGetGuildRaidList, new HttpHandlerCallback(response_GetGuildRaidList));
        _handlers.Add(eHttpRequestUrl.WcOpenGuildRaid, new HttpHandlerCallback(response_OpenGuildRaid));
        _handlers.Add(eHttpRequestUrl.WcLockGuildRaid, new HttpHandlerCallback(response_LockGuildRaid));
        _handlers.Add(eHttpRequestUrl.WcStartGuildRaid, new HttpHandlerCallback(response_StartGuildRaid));
        _handlers.Add(eHttpRequestUrl.WcEndGuildRaid, new HttpHandlerCallback(response_EndGuildRaid));
        _handlers.Add(eHttpRequestUrl.WcRewardGuildRaid, new HttpHandlerCallback(response_RewardGuildRaid));

        // The handler name is spelled GuildBattleIfo, and it copies every field of the battle-info
        // response into the local battle data.
        _handlers.Add(eHttpRequestUrl.WcGuildBattleInfo, new HttpHandlerCallback(response_GuildBattleIfo));
        _handlers.Add(eHttpRequestUrl.WcGuildBattleApply, new HttpHandlerCallback(response_GuildBattleApply));
        _handlers.Add(eHttpRequestUrl.WcGuildBattleEnter, new HttpHandlerCallback(response_GuildBattleEnter));
        _handlers.Add(eHttpRequestUrl.WcGuildBattleStart, new HttpHandlerCallback(response_GuildBattleStart));
        _handlers.Add(eHttpRequestUrl.WcGuildBattleEnd, new HttpHandlerCallback(response_GuildBattleEnd));
        _handlers.Add(eHttpRequestUrl.WcGuildBattleSelectUnit, new HttpHandlerCallback(response_GuildBattleSelectUnit));
        _handlers.Add(eHttpRequestUrl.WcGuildBattleResetUnit, new HttpHandlerCallback(response_GuildBattleResetUnit));
        // Setting a deck moves a stronghold hero index from the old slot to the new slot.
        _handlers.Add(eHttpRequestUrl.WcGuildBattleSetDeck, new HttpHandlerCallback(response_GuildBattleSetDeck));
        // A successful reward clears the local isReward flag and flags new mail.
        _handlers.Add(eHttpRequestUrl.WcGuildBattleReward, new HttpHandlerCallback(response_GuildBattleReward));






        //ItemSummon
        _handlers.Add(eHttpRequestUrl.WcSummonItem, new HttpHandlerCallback(response_ItemSummon));




        //Coupon
        _handlers.Add(eHttpRequestUrl.WcRegisterCoupon, new HttpHandlerCallback(response_RegisterCoupon));

        //외부초대/공유
        _handlers.Add(eHttpRequestUrl.WcSocialInvite, new HttpHandlerCallback(response_SocialInvite));
        // The group invite handler checks only the status, while the single invite handler also
        // requires a RES_FRIEND_INVITE response.
        _handlers.Add(eHttpRequestUrl.WcSocialGroupInvite, new HttpHandlerCallback(response_SocialGroupInvite));


        // arena inappList
        _handlers.Add(eHttpRequestUrl.WcInappList, new HttpHandlerCallback(response_InappList));



        // 레벨업 패키지
        _handlers.Add(eHttpRequestUrl.WcShopPackageGet, new HttpHandlerCallback(response_LevelUpPackage_GetReward));

        // 요일
        _handlers.Add(eHttpRequestUrl.WcDayOfToday, new HttpHandlerCallback(response_DayOfToday));
        // The debug guild-point handler is registered in every build and returns true without
        // reading anything.
        _handlers.Add(eHttpRequestUrl.WcDebugAddGuildPoint, new HttpHandlerCallback(response_DebugAddGuildPoint));


        //광역, 파견
        _handlers.Add(eHttpRequestUrl.WcExploreList, new HttpHandlerCallback(response_ExploreList));
        // Start and end explore hand the response to the explore data, and end also shows a reward
        // popup.
        _handlers.Add(eHttpRequestUrl.WcStartExplore, new HttpHandlerCallback(response_StartExplore));
        _handlers.Add(eHttpRequestUrl.WcEndExplore, new HttpHandlerCallback(response_EndExplore));

        // trade
        _handlers.Add(eHttpRequestUrl.WcStartTrade, new HttpHandlerCallback(response_StartTrade));
    }

    /// <param name="url">요청 URL</param>
    /// <param name="reqData">요청 데이터</param>
    /// <param name="resData">응답 데이터</param>
    /// <param name="state">응답 상태</param>
    /// <returns>처리 성공 여부</returns>
    public bool Handle(eHttpRequestUrl url, REQ_BASE reqData, object resData, eResType state)
    {
        // TryGetValue avoids an exception for an unregistered URL. In that case Handle returns
        // false, the same value a handler returns on failure, so the caller cannot tell the two
        // apart.
        HttpHandlerCallback callback;

        if (_handlers.TryGetValue(url, out callback))
            return callback(reqData, resData, state);

        return false;
    }

    /// <summary>
    /// Shared by the join and login handlers. A null response does nothing. The account ID and
    /// token go to the local database, cash and user data go to GameInfo, and three refresh
    /// timestamps go to the time record for the TIME game data to read later.
    /// </summary>
    private void SetLoginData(RES_LOGIN data)
    {
        if (null == data) return;

        // Debug builds only: the received user ID is both logged and shown as a toast.
        if (Debug.isDebugBuild)
        {
            NSDebug.DebugLog("data.UserID : " + data.UserID);
            GCM.ShowToast("data.UserID : " + data.UserID);
        }
        // Credentials and cash are written even when the nested User block is absent.
        ns.Single<LocalDB>.Instance.Account.UserID = data.UserID;
        ns.Single<LocalDB>.Instance.Account.UserToken = data.AuthToken;

        ns.Single<GameInfo>.Instance.User.Cash = data.Cash;

        // The User block is optional. Without it, the three refresh timestamps keep the zeros set
        // by Clear at the start of the login or join handler.
        if (null != data.User)
        {
            // The same user data sets up both the user info and the skill info, so skill state
            // comes from the login payload too.
            ns.Single<GameInfo>.Instance.User.Setup(data.User);
            ns.Single<GameInfo>.Instance.Skill.Setup(data.User);

            ns.Single<GameInfo>.Instance.Friend.FriendPoint = data.User.SocialPoint;

            // The TIME game-data case reads the stamina and conquest-ticket values to size their
            // recharge timers.
            _loginTimeData.StaminaRefreshTime = data.User.StaminaTs;
            _loginTimeData.SkillPointRefreshTime = data.User.SkillTs;
            _loginTimeData.ConquestTicketRefreshTime = data.User.ConquestTicketTs;

            // The push setting is overwritten in the local options with the server's value on
            // every login.
            ns.Single<LocalDB>.Instance.Option.PushMessage = data.User.EnablePush;
        }
        // VIP data is applied only when present, and the VIP game-data case can set it again
        // later.
        if (null != data.Vip)
        {
            ns.Single<GameInfo>.Instance.User.Vip.Setup(data.Vip);
        }
    }

    /// <summary>
    /// Returns true only when the request is a REQ_ISMEMBER, the response is a RES_ISMEMBER and the
    /// status is success. It writes nothing.
    /// </summary>
    private bool response_IsMember(REQ_BASE reqData, object resData, eResType state)
    {
        REQ_ISMEMBER req = reqData as REQ_ISMEMBER;
        if (null == req) return false;

        RES_ISMEMBER res = resData as RES_ISMEMBER;
        if (null == res || eResType.ERROR_SUCCESS != state) return false;
        return true;
    }

    private bool response_Join(REQ_BASE reqData, object resData, eResType state)
    {
        // Clearing comes before validation, so even a failed join leaves the timestamps at zero.
        _loginTimeData.Clear();

        REQ_JOIN req = reqData as REQ_JOIN;
        if (null == req) return false;

        RES_JOIN res = resData as RES_JOIN;
        if (null == res || eResType.ERROR_SUCCESS != state) return false;

        // SetLoginData takes a RES_LOGIN, so the join response is accepted as one here.
        SetLoginData(res);

        // Only on the MOBILE platform is the request's KeyValue2 stored as the local password.
        // Other platforms keep whatever password was stored before.
        if (eUserType.MOBILE == ServiceInfo.Platform)
        {
            ns.Single<LocalDB>.Instance.Account.UserPassword = req.KeyValue2;
        }
        return true;
    }

    private bool response_Login(REQ_BASE reqData, object resData, eResType state)
    {
        // Same order as the join handler: the old timestamps are dropped before the response is
        // checked.
        _loginTimeData.Clear();

        REQ_LOGIN req = reqData as REQ_LOGIN;
        if (null == req) return false;

        RES_LOGIN res = resData as RES_LOGIN;
        if (null == res || eResType.ERROR_SUCCESS != state) return false;

        SetLoginData(res);

        // The password is taken from the request that was sent, not from the response, and only
        // for the MOBILE platform.
        if (eUserType.MOBILE == ServiceInfo.Platform)
        {
            ns.Single<LocalDB>.Instance.Account.UserPassword = req.KeyValue2;
        }
        return true;
    }

    /// <summary>
    /// ResData1, and for some types ResData2, hold JSON text that NSJson turns into typed data.
    /// Cases that end in break return false from the bottom of the method. Cases that return inside
    /// their block report success even when the data was empty.
    /// </summary>
    private bool response_GetGameData(REQ_BASE reqData, object resData, eResType state)
    {
        RES_GET_GAME_DATA res = resData as RES_GET_GAME_DATA;
        if (null == res || eResType.ERROR_SUCCESS != state) return false;

        // The integer type code is cast to the enum. A code with no case falls out of the switch
        // and the method returns false.
        eGetGameDataType dataType = (eGetGameDataType)res.Type;
        switch (dataType)
        {
            case eGetGameDataType.HERO:
                {
                    // The same hero data sets up both the inventory and the deck. UpdateHeroes
                    // runs after both. A null result falls through to false.
                    HeroData heroData = NSJson.Deserialize<HeroData>(res.ResData1);

                    if (null != heroData)
                    {
                        ns.Single<GameInfo>.Instance.HeroInven.Setup(heroData);
                        ns.Single<GameInfo>.Instance.HeroDeck.Setup(heroData);
                        ns.Single<GameInfo>.Instance.HeroInven.UpdateHeroes();

                        return true;
                    }
                }
                break;

            case eGetGameDataType.ITEM:
                {
                    // A null inventory leaves the item data unchanged and returns false.
                    Inventory itemData = NSJson.Deserialize<Inventory>(res.ResData1);

                    if (null != itemData)
                    {
                        ns.Single<GameInfo>.Instance.ItemInven.Setup(itemData);

                        return true;
                    }
                }
                break;

            case eGetGameDataType.DUNGEON:
                {
                    // Dungeon progress is set up as a whole from one payload.
                    SendDungeonInfo dungeonData = NSJson.Deserialize<SendDungeonInfo>(res.ResData1);

                    if (null != dungeonData)
                    {
                        ns.Single<GameInfo>.Instance.Adventure.Setup(dungeonData);

                        return true;
                    }
                }
                break;

            case eGetGameDataType.ARENA:
                {
                    // SetArenaTime follows SetArena, so it runs after the new arena data is in
                    // place.
                    ArenaData arenaData = NSJson.Deserialize<ArenaData>(res.ResData1);

                    if (null != arenaData)
                    {
                        ns.Single<GameInfo>.Instance.Arena.SetArena(arenaData);
                        ns.Single<GameInfo>.Instance.Arena.SetArenaTime();

                        return true;
                    }
                }
                break;

            case eGetGameDataType.ARENA_FAIR:
                {
                    // Uses the same ArenaData type as the regular arena, stored through the fair
                    // setter.
                    ArenaData arenaFairData = NSJson.Deserialize<ArenaData>(res.ResData1);

                    if (null != arenaFairData)
                    {
                        ns.Single<GameInfo>.Instance.Arena.SetArenaFair(arenaFairData);
                        return true;
                    }
                }
                break;

            case eGetGameDataType.CONQUEST:
                {
                    // ResData1 is required. ResData2 holds optional rank data, and null is passed
                    // on when it is empty.
                    if (!string.IsNullOrEmpty(res.ResData1))
                    {
                        ConquestData conquestData = NSJson.Deserialize<ConquestData>(res.ResData1);
                        if (null != conquestData)
                        {
                            RankData rankData = null;
                            if (!string.IsNullOrEmpty(res.ResData2))
                            {
                                rankData = NSJson.Deserialize<RankData>(res.ResData2);
                            }

                            if (null != conquestData)
                            {
                                // Negative values are skipped, so the record keeps its earlier
                                // value, which is zero after Clear. For example, ShieldTime -1
                                // leaves the field unchanged, and 0 is stored.
                                if (conquestData.ShieldTime >= 0)
                                {
                                    _loginTimeData.ConquestShieldTime = conquestData.ShieldTime;
                                }

                                if (conquestData.SRefresh >= 0)
                                {
                                    _loginTimeData.ConquestDailyResetTime = conquestData.SRefresh;
                                }
                            }

                            // Setup receives the conquest data together with the rank data, which
                            // may be null.
                            ns.Single<GameInfo>.Instance.Conquest.Setup(conquestData, rankData);

                            return true;
                        }
                    }
                }

                break;

            case eGetGameDataType.CONQUEST_MAP:
                {
                    // The literal text "[]" is treated like an empty string, and the territory
                    // list is then not set up at all. The cost table is handled separately, so
                    // this case always returns true.
                    if (!string.IsNullOrEmpty(res.ResData1))
                    {
                        if (!res.ResData1.Equals("[]"))
                        {
                            GameDataArray<ConquestMapData> conquestData = NSJson.Deserialize<GameDataArray<ConquestMapData>>(res.ResData1);
                            ns.Single<GameInfo>.Instance.Conquest.Territory.SetupTerritory(conquestData.DataList);
                        }
                    }

                    Dictionary<string, int> costTable = null;
                    if (!string.IsNullOrEmpty(res.ResData2))
                    {
                        // The matching cost table is a string-to-int map. Null is passed on when
                        // ResData2 is empty.
                        costTable = NSJson.Deserialize<Dictionary<string, int>>(res.ResData2);
                    }

                    ns.Single<GameInfo>.Instance.Conquest.Setup_MatchingCostTable(costTable);

                    return true;
                }

            case eGetGameDataType.CONQUEST_MAP_PLUNDER:
                {
                    // Same "[]" skip as the map case. An empty plunder list leaves the old plunder
                    // data in place and still returns true.
                    if (!string.IsNullOrEmpty(res.ResData1))
                    {
                        if (!res.ResData1.Equals("[]"))
                        {
                            GameDataArray<ConquestMapPlunderData> conquestData = NSJson.Deserialize<GameDataArray<ConquestMapPlunderData>>(res.ResData1);
                            ns.Single<GameInfo>.Instance.Conquest.Plunder.setData(conquestData.DataList);
                        }
                    }

                    return true;
                }

            case eGetGameDataType.CONQUEST_LOG:
                {
                    if (!string.IsNullOrEmpty(res.ResData1))
                    {
                        if (!res.ResData1.Equals("[]"))
                        {
                            // The same log list sets up both the battle log and the revenge list,
                            // so revenge areas come from the logs.
                            GameDataArray<ConquestBattleLog> arryData = NSJson.Deserialize<GameDataArray<ConquestBattleLog>>(res.ResData1);

                            ns.Single<GameInfo>.Instance.Conquest.BattleLog.Setup(arryData.DataList);
                            ns.Single<GameInfo>.Instance.Conquest.Revenge.Setup(arryData.DataList);
                        }
                    }

                    return true;
                }

            case eGetGameDataType.CONQUEST_SEASON:
                {
                    // Season setup is always called, with null when ResData1 is empty, and the
                    // case always returns true.
                    SeasonData seasonData = null;
                    if (!string.IsNullOrEmpty(res.ResData1))
                    {
                        seasonData = NSJson.Deserialize<SeasonData>(res.ResData1);
                    }

                    ns.Single<GameInfo>.Instance.Conquest.Season.Setup(seasonData);

                    return true;
                }

            case eGetGameDataType.CONTENT_SHOP:
                {
                    // Initialize runs before Setup here, while the refresh and buy handlers call
                    // Setup alone with a one-entry list. An empty ResData1 breaks and returns
                    // false.
                    if (!string.IsNullOrEmpty(res.ResData1))
                    {
                        GameDataArray<ContentShop> contentShopDat = NSJson.Deserialize<GameDataArray<ContentShop>>(res.ResData1);
                        ns.Single<GameInfo>.Instance.ContentShopDat.Initialize();
                        ns.Single<GameInfo>.Instance.ContentShopDat.Setup(contentShopDat.DataList);
                        return true;
                    }
                }
                break;

            case eGetGameDataType.VIP:
                {
                    // A VIP response that fails to parse returns false and leaves the VIP data set
                    // at login.
                    UserVipData Data = NSJson.Deserialize<UserVipData>(res.ResData1);

                    if (Data != null)
                    {
                        ns.Single<GameInfo>.Instance.User.Vip.Setup(Data);
                        return true;
                    }
                }
                break;
            case eGetGameDataType.SPECIAL_ATTANDANCE:
                {
                    // Both strings must be non-empty. If either is missing, both values stay null
                    // and null is passed to Setup. The case returns true either way.
                    GameDataArray<GameEventSpecialAttandanceDB> arry = null;
                    SpecialAttandanceDB rewardData = null;

                    if (!string.IsNullOrEmpty(res.ResData1) && !string.IsNullOrEmpty(res.ResData2))
                    {
                        arry = NSJson.Deserialize<GameDataArray<GameEventSpecialAttandanceDB>>(res.ResData1);
                        rewardData = NSJson.Deserialize<SpecialAttandanceDB>(res.ResData2);
                    }

                    ns.Single<GameInfo>.Instance.User.Event.SpecialAttendance.Setup(arry, rewardData);
                }
                return true;

            // Either part may be missing and is passed on as null. The reset timestamp is stored
            // only when the play-time data exists. This case returns true after applying the data.
            case eGetGameDataType.PLAYTIME_EVENT:
                {
                    GameDataArray<GameEventPlayTime> arry = null;
                    PlayTimeData playTimeData = null;

                    if (!string.IsNullOrEmpty(res.ResData1))
                    {
                        arry = NSJson.Deserialize<GameDataArray<GameEventPlayTime>>(res.ResData1);
                    }

                    if (!string.IsNullOrEmpty(res.ResData2))
                    {
                        playTimeData = NSJson.Deserialize<PlayTimeData>(res.ResData2);
                    }

                    ns.Single<GameInfo>.Instance.User.PlayTimeEvent.Setup(arry != null ? arry.DataList : null, playTimeData);

                    if (null != playTimeData)
                    {
                        _loginTimeData.PlayTimeEventResetTime = playTimeData.ResetTs;
                    }
                }
                return true;

            case eGetGameDataType.GUILD_REQUEST:
                {
                    // Only ResData1 is tested before both strings are parsed. The case returns
                    // true whether or not any data was applied.
                    if (!string.IsNullOrEmpty(res.ResData1))
                    {
                        GameDataArray<GuildRequest> request = NSJson.Deserialize<GameDataArray<GuildRequest>>(res.ResData1);
                        GameDataArray<GuildUserInfo> userData = NSJson.Deserialize<GameDataArray<GuildUserInfo>>(res.ResData2);

                        ns.Single<GameInfo>.Instance.MyGuild.Setup(request.DataList, userData.DataList);
                    }
                }
                return true;


            case eGetGameDataType.SOCIAL:
                {
                    // The daily friend-remove count set here is the one response_FriendRemove
                    // increments.
                    SocialData socialData = NSJson.Deserialize<SocialData>(res.ResData1);

                    if (null != socialData)
                    {
                        ns.Single<GameInfo>.Instance.Friend.DailyFriendRemoveCount = socialData.DeleteCount;
                        return true;
                    }
                }
                break;

            case eGetGameDataType.FRIEND:
                {
                    // The friend list and the invite list are optional independently, and each is
                    // passed on as null when its string is empty.
                    GameDataArray<FriendData> friends = null;
                    GameDataArray<FriendInvite> invites = null;

                    if (!string.IsNullOrEmpty(res.ResData1))
                    {
                        friends = NSJson.Deserialize<GameDataArray<FriendData>>(res.ResData1);
                    }

                    if (!string.IsNullOrEmpty(res.ResData2))
                    {
                        invites = NSJson.Deserialize<GameDataArray<FriendInvite>>(res.ResData2);
                    }

                    ns.Single<GameInfo>.Instance.Friend.Setup(friends != null ? friends.DataList : null
                                                                                                      , invites != null ? invites.DataList : null);
                }
                return true;

            case eGetGameDataType.ITEM_SUMMON:
                {
                    // Set with null when no data is sent, and the case always returns true.
                    ItemSummonData allItemSummonData = null;
                    if (!string.IsNullOrEmpty(res.ResData1))
                    {
                        allItemSummonData = NSJson.Deserialize<ItemSummonData>(res.ResData1);
                    }
                    ns.Single<GameInfo>.Instance.ItemSummon.SetUserItemSummonData(allItemSummonData);
                }
                return true;

            case eGetGameDataType.GROWTH_PACKAGE:
                {
                    // The growth package list goes to the level-up package data, which
                    // response_LevelUpPackage_GetReward later marks complete.
                    GameDataArray<GrowthPackage> growthpacke = null;
                    if (!string.IsNullOrEmpty(res.ResData1))
                    {
                        growthpacke = NSJson.Deserialize<GameDataArray<GrowthPackage>>(res.ResData1);
                    }
                    ns.Single<GameInfo>.Instance.LevelUpPackage.Setup(growthpacke != null ? growthpacke.DataList : null);
                }
                return true;

            case eGetGameDataType.HERO_GOTCHA:
                {
                    // Holds per-hero purchase counts that the soul-stone gotcha handler reads and
                    // increments.
                    HeroGotcha heroGotcha = null;

                    if (!string.IsNullOrEmpty(res.ResData1))
                    {
                        heroGotcha = NSJson.Deserialize<HeroGotcha>(res.ResData1);
                    }

                    ns.Single<GameInfo>.Instance.HeroInven.SoulStonePurchaseInfo.Setup(heroGotcha);
                }
                return true;
            case eGetGameDataType.TIME:
                {
                    // Needs a SERVER_TIME entry in the time table. Without it, no timer is started
                    // and the method returns false. The timers below read values stored by the
                    // login, CONQUEST, PLAYTIME_EVENT, mission and item responses. If those have
                    // not run yet, they read zeros or empty data.
                    TimeData timeData = NSJson.Deserialize<TimeData>(res.ResData1);
                    if (timeData != null && timeData.TimeTable != null)
                    {
                        long serverTs = 0L;
                        if (timeData.TimeTable.TryGetValue("SERVER_TIME", out serverTs))
                        {
                            // The server clock is set first because every GetRemainedTime call
                            // below measures against it. For example, serverTs 1000 with
                            // LastResponseTime 2.7 gives 1002.
                            GameServer.Instance.SetupServerTime(serverTs + (long)LastResponseTime);

                            long staminaChargeTime = 0L;
                            // The stamina timer is registered whenever the table has a charge
                            // period. It is resumed only when time remains and stamina is not
                            // full.
                            if (timeData.TimeTable.TryGetValue("STAMINA_CHARGE", out staminaChargeTime))
                            {
                                // 스테미나 회복
                                long remainedTime = GameServer.Instance.GetRemainedTime(_loginTimeData.StaminaRefreshTime);
                                GameTimer.Instance.AddTask("Stamina", new TimeTask_Stamina((float)remainedTime, (float)staminaChargeTime));

                                if (0L < remainedTime && !ns.Single<GameInfo>.Instance.User.IsFullStamina)
                                {
                                    GameTimer.Instance.Resume("Stamina");
                                }
                            }

                            long ticketChargeTime = 0L;
                            // The ticket timer follows the same rule, with the free-recharge-full
                            // check in place of the stamina check.
                            if (timeData.TimeTable.TryGetValue("CONQUEST_TICKET_CHARGE", out ticketChargeTime))
                            {
                                // 전투티켓 회복
                                long remainedTime = GameServer.Instance.GetRemainedTime(_loginTimeData.ConquestTicketRefreshTime);
                                GameTimer.Instance.AddTask("ConquestTicket", new TimeTask_ConquestTicket((float)remainedTime, (float)ticketChargeTime));

                                if (0L < remainedTime && !ns.Single<GameInfo>.Instance.User.IsFreeRechargeFullConquestTicket)
                                {
                                    GameTimer.Instance.Resume("ConquestTicket");
                                }
                            }

                            // 보호 시간
                            {
                                // The shield timer needs no table entry. It is always registered
                                // and resumed only when the stored shield time is still ahead.
                                long remainedTime = GameServer.Instance.GetRemainedTime(_loginTimeData.ConquestShieldTime);
                                GameTimer.Instance.AddTask("ConquestShield", new TimeTask_ConquestShield((float)remainedTime));

                                if (0L < remainedTime) { GameTimer.Instance.Resume("ConquestShield"); }
                            }

                            // 일일 리셋
                            {
                                // Uses the daily reset time stored from the CONQUEST game data. A
                                // zero or past time leaves the timer registered without Resume.
                                long remainedTime = GameServer.Instance.GetRemainedTime(_loginTimeData.ConquestDailyResetTime);
                                GameTimer.Instance.AddTask("ConquestDailyReset", new TimeTask_ConquestDailyReset((float)remainedTime));

                                if (0L < remainedTime) { GameTimer.Instance.Resume("ConquestDailyReset"); }
                            }

                            // 정복 정기 싱크
                            {
                                // The conquest sync task has no countdown input and is always
                                // resumed.
                                GameTimer.Instance.AddTask("ConquestSync", new TimeTask_ConquestSync());
                                GameTimer.Instance.Resume("ConquestSync");
                            }

                            // 플레이타임 이벤트 리셋 시간 타이머
                            long playTimeSec = 0L;
                            // The GAME_PLAYTIME entry is passed as the task's second float
                            // argument, and the first is the time left until the stored play-time
                            // reset.
                            if (timeData.TimeTable.TryGetValue("GAME_PLAYTIME", out playTimeSec))
                            {
                                long remainedTime = GameServer.Instance.GetRemainedTime(_loginTimeData.PlayTimeEventResetTime);
                                GameTimer.Instance.AddTask("PlayEventResetTime", new TimeTask_PlayEventReset((float)remainedTime, (float)playTimeSec));

                                if (0L < remainedTime) { GameTimer.Instance.Resume("PlayEventResetTime"); }
                            }

                            // Daily 리셋 시간 타이머를 등록.
                            {
                                // Counts down to the next calendar midnight of the converted
                                // server time. One day is added, and the time of day is dropped.
                                // For example, 21:30:15 leaves 2 h 29 m 45 s, which is 8985.
                                long remainedTime = 0L;

                                // 정해진 시간에 DailyReset을 맞추기 위해 remainedTime을 생으로 계산한다. (GetRemainedTime() 쓰지 않음)
                                DateTime currentTime = TimeUtil.ConvertServerTime(GameServer.Instance.CurrentServerTime());

                                // 오늘 자정
                                DateTime dtToday = currentTime.AddDays(1);
                                DateTime dtMidnight = new DateTime(dtToday.Year, dtToday.Month, dtToday.Day, 0, 0, 0, 0);

                                TimeSpan remainSpan = dtMidnight - currentTime;
                                // TotalSeconds is truncated by the long cast. Unlike the other
                                // tasks, this one receives the remainder as a long.
                                remainedTime = (long)remainSpan.TotalSeconds;   // 단위 : sec

                                // Its second argument is one day in seconds, 86400.
                                GameTimer.Instance.AddTask("MidnightDailyReset", new TimeTask_MidnightDailyReset(remainedTime, 60f * 60f * 24f));
                                GameTimer.Instance.Resume("MidnightDailyReset");
                            }

                            {

                                // Uses the reset time held by the time-mission data, so mission
                                // data must be loaded first. It is resumed even when no time
                                // remains.
                                long remainedTime = GameServer.Instance.GetRemainedTime(ns.Single<GameInfo>.Instance.Missiont.DailyResetTime);
                                GameTimer.Instance.AddTask("DailyReset", new TimeTask_DailyReset((float)remainedTime, 60.0f * 60.0f * 24.0f));
                                GameTimer.Instance.Resume("DailyReset");
                            }

                            // Weekly 리셋 시간 타이머를 등록.
                            {
                                long remainedTime = GameServer.Instance.GetRemainedTime(ns.Single<GameInfo>.Instance.Missiont.WeeklyResetTime);
                                // The weekly task is given 7 days in seconds, 604800, and is
                                // resumed unconditionally.
                                GameTimer.Instance.AddTask("WeeklyReset", new TimeTask_WeeklyReset((float)remainedTime, 60.0f * 60.0f * 24.0f * 7.0f));
                                GameTimer.Instance.Resume("WeeklyReset");
                            }

                            // Monthly 리셋 시간 타이머를 등록.
                            {
                                long remainedTime = GameServer.Instance.GetRemainedTime(ns.Single<GameInfo>.Instance.Missiont.MonthlyResetTime);
                                // The monthly task is given 28 days in seconds, 2419200, and is
                                // resumed unconditionally.
                                GameTimer.Instance.AddTask("MonthlyReset", new TimeTask_MonthlyReset((float)remainedTime, 60.0f * 60.0f * 24.0f * 28.0f));
                                GameTimer.Instance.Resume("MonthlyReset");
                            }

                            // 각인석 채집
                            {
                                // Copies the slot size and the saved gathering slots from the item
                                // inventory, so item data must be loaded first. Null slots are
                                // skipped, and the assert reports them.
                                ns.Single<GameInfo>.Instance.socketGathering.SlotSize = ns.Single<GameInfo>.Instance.ItemInven._socketGatheringSlotSize;
                                List<SocketGatheringSlot> lstSocketGahtheirngSlot = ns.Single<GameInfo>.Instance.ItemInven._socketGatheringList;
                                if (lstSocketGahtheirngSlot != null)
                                {
                                    for (int n = 0; n < lstSocketGahtheirngSlot.Count; ++n)
                                    {
                                        if (lstSocketGahtheirngSlot[n] != null)
                                        {
                                            ns.Single<GameInfo>.Instance.socketGathering.Setup(lstSocketGahtheirngSlot[n]);
                                        }
                                        NSDebug.Assert(lstSocketGahtheirngSlot[n] != null, "Invalid socketItem data.");
                                    }
                                }

                                // The gathering timer is registered once, after every slot has
                                // been set up.
                                ns.Single<GameInfo>.Instance.socketGathering.RegisterSocketGatheringTimer();
                            }

                            // 마지막 공략 지역
                            {
                                ns.Single<GameInfo>.Instance.Conquest.LastAttackArea.checkTimeIsOverOneHour();
                            }

                            // The only successful exit of the TIME case. Every path that skips it
                            // breaks and returns false.
                            return true;
                        }
                    }
                }
                break;
        }

        return false;
    }
    private bool response_AttendanceEvent(REQ_BASE reqData, object resData, eResType state)
    {
        RES_ATTANDANCE_EVENT res = resData as RES_ATTANDANCE_EVENT;
        // Unlike most handlers, a success status returns true even with no response data. The day
        // and event data are copied only when a response object is present.
        if (eResType.ERROR_SUCCESS != state) return false;

        if (null != resData)
        {
            ns.Single<GameInfo>.Instance.User.Event.AttendanceDay = res.AttandanceDay;
            ns.Single<GameInfo>.Instance.User.Event.AttandanceEventData = res.EventData;
        }
        return true;
    }

    private bool response_GetSpecialAttendanceReward(REQ_BASE reqData, object resData, eResType state)
    {
        RES_SPECIAL_ATTANDANCE res = resData as RES_SPECIAL_ATTANDANCE;
        // After validation the method returns true for every ResCode. Code 100 marks the reward
        // taken and flags new mail, 101 clears the event and flags mail, 99 only clears, 1 only
        // marks it taken, and any other code changes nothing.
        if (res == null || eResType.ERROR_SUCCESS != state) return false;

        if (res.ResCode == 100)
        {
            ns.Single<GameInfo>.Instance.User.Event.SpecialAttendance.IsGetReward = true;
            ns.Single<GameInfo>.Instance.Post.SetNewPost();
        }
        else if (res.ResCode == 101) // 이벤트 종료 후 수령
        {
            ns.Single<GameInfo>.Instance.User.Event.SpecialAttendance.Clear();
            ns.Single<GameInfo>.Instance.Post.SetNewPost();
        }
        else if (res.ResCode == 99)
        {
            ns.Single<GameInfo>.Instance.User.Event.SpecialAttendance.Clear();
        }
        else if (res.ResCode == 1) // 이미 수령
        {
            ns.Single<GameInfo>.Instance.User.Event.SpecialAttendance.IsGetReward = true;
        }
        return true;
    }

    private bool response_PlayTimeEventReward(REQ_BASE reqData, object resData, eResType state)
    {
        RES_EVENT_REWARD res = resData as RES_EVENT_REWARD;
        if (res == null || eResType.ERROR_SUCCESS != state) return false;

        // On PostError the reset timer is moved to the server's next reset, the local event data
        // is cleared, listeners are told, and the play-time data is requested again. That data
        // returns through the PLAYTIME_EVENT game-data case.
        if (res.ResCode == ePlayTimeEvent_PostCode.PostError)
        {
            // The long remainder is stored in a float for SetRemainedTime.
            float remainTime = GameServer.Instance.GetRemainedTime(res.NextResetTs);

            //타이머 리셋
            GameTimer.Instance.SetRemainedTime("PlayEventResetTime", remainTime);
            //UI 리셋
            ns.Single<GameInfo>.Instance.User.PlayTimeEvent.Clear();
            ns.Single<MessageSender>.Instance.SendMessage(eMessage.ResetTimeEvent, null);

            // timedata 를 다시 가져온다.
            GameServer.Instance.Request.request_GetGameData(eNetData.Common.eGetGameDataType.PLAYTIME_EVENT, (data, resType) => { });
        }
        else if (res.ResCode == ePlayTimeEvent_PostCode.Ok)
        {
            // On Ok the reward is announced through mail and the next reward index and time are
            // applied. Other codes change nothing but still return true.
            ns.Single<GameInfo>.Instance.Post.SetNewPost();
            ns.Single<GameInfo>.Instance.User.PlayTimeEvent.RewardResult(res.NextRewardIndex, res.NextRewardTs);
        }
        return true;
    }

    private bool response_Withdraw(REQ_BASE reqData, object resData, eResType state)
    {
        // Returns true only on a success status, and no local data is removed here.
        if ((eResType.ERROR_SUCCESS != state)) return false;
        return true;
    }

    private bool response_GameOption(REQ_BASE reqData, object resData, eResType state)
    {
        // The option change is not copied locally, and only the status decides the result.
        if ((eResType.ERROR_SUCCESS != state)) return false;
        return true;
    }

    private bool response_EnterDungeon(REQ_BASE reqData, object resData, eResType state)
    {
        RES_ENTER_DUNGEON res = resData as RES_ENTER_DUNGEON;
        // The enter, leave and clear-count handlers only check the response type and the status.
        if (res == null || eResType.ERROR_SUCCESS != state) return false;

        return true;
    }

    private bool response_LeaveDungeon(REQ_BASE reqData, object resData, eResType state)
    {
        RES_LEAVE_DUNGEON res = resData as RES_LEAVE_DUNGEON;
        if (res == null || eResType.ERROR_SUCCESS != state) return false;

        return true;
    }

    private bool response_InitClearCount(REQ_BASE reqData, object resData, eResType state)
    {
        RES_INIT_CLEARCOUNT res = resData as RES_INIT_CLEARCOUNT;
        if (res == null || eResType.ERROR_SUCCESS != state) return false;

        return true;
    }

    private bool response_UseAutoClear(REQ_BASE reqData, object resData, eResType state)
    {
        // The request supplies the field type and the dungeon ID that the clear point, dungeon
        // item use and mission goals need.
        REQ_USE_AUTOCLEAR req = reqData as REQ_USE_AUTOCLEAR;
        if (null == req) return false;

        // The auto-clear response is read as RES_LEAVE_DUNGEON.
        RES_LEAVE_DUNGEON res = resData as RES_LEAVE_DUNGEON;
        if (null == res || eResType.ERROR_SUCCESS != state) return false;

        // The exp and gold amounts are cast to int before they are applied.
        ns.Single<GameInfo>.Instance.User.IncreaseExp((int)res.UserExp);
        ns.Single<GameInfo>.Instance.User.IncreaseGold((int)res.Gold);
        ns.Single<GameInfo>.Instance.ItemInven.UseItem(res.UseList);
        // The clear point is stored per field type and dungeon ID, and then the dungeon table's
        // items are used for the same dungeon.
        ns.Single<GameInfo>.Instance.Adventure.SetClearPoint(req.FieldType, req.DungeonId, res.ClearPoint);
        ns.Single<GameInfo>.Instance.Adventure.UseItem_ByDungeonTable(req.FieldType, req.DungeonId);

        // The gold goal fires for every dungeon type. The switch below adds a clear goal only for
        // NORMAL and HERO, and other types get none.
        ns.Single<GameInfo>.Instance.Missiont.event_GoalRequiered(eGoalType.GETGOLD, (int)res.Gold);
        ns.Single<GameInfo>.Instance.MissionAchi.event_GoalRequiered(eGoalType.GETGOLD, (int)res.Gold);
        switch (req.FieldType)
        {
            case (int)DungeonType.NORMAL:
                ns.Single<GameInfo>.Instance.Missiont.event_GoalRequiered(eGoalType.NORMALDUNGEONCLEAR, 1);
                ns.Single<GameInfo>.Instance.MissionAchi.event_GoalRequiered(eGoalType.NORMALDUNGEONCLEAR, 1);
                break;
            case (int)DungeonType.HERO:
                ns.Single<GameInfo>.Instance.Missiont.event_GoalRequiered(eGoalType.HERODUNGEONCLEAR, 1);
                ns.Single<GameInfo>.Instance.MissionAchi.event_GoalRequiered(eGoalType.HERODUNGEONCLEAR, 1);
                break;
        }

        // The new-item list is cleared before the rewards are added, so the alarm lists only this
        // clear's rewards.
        ns.Single<GameInfo>.Instance.Alarm.ClearNewItemList();
        if (null == res.Reward)
        {
            NSDebug.DebugLog("res.Reward == null");
        }
        else
        {
            // Each reward is added to the bag and marked new, and the alarm and territory menu are
            // refreshed once per reward.
            foreach (Item reward in res.Reward)
            {
                ns.Single<GameInfo>.Instance.ItemInven.AddItem(reward);
                ns.Single<GameInfo>.Instance.Alarm.AddNewItem(reward.ID);
                ns.Single<GameInfo>.Instance.Alarm.IsNewItem();
                TerritoryUIManager.Instance.territoryUIAccountMenu.SetAlarm();
            }
        }

        // Hero exp goes only to heroes found in the current work deck. The whole hero inventory is
        // walked to find them.
        InventoryDeck deck = TroopOrganizationInfo.Instance.WorkDeck;
        List<HeroSlot> list = ns.Single<GameInfo>.Instance.HeroInven.GetHeroList();
        foreach (HeroSlot node in list)
        {
            if (deck.HasHero(node.HeroID))
            {
                node.AddExp(res.HeroExp);
            }
        }

        // Sorting runs once, after every deck hero has received exp.
        ns.Single<GameInfo>.Instance.HeroInven.Sort();

        return true;
    }


    private bool response_DungeonClearPointReward(REQ_BASE reqData, object resData, eResType state)
    {

        // A successful claim only flags new mail, and the reward itself is not added locally.
        if ((eResType.ERROR_SUCCESS != state)) return false;

        ns.Single<GameInfo>.Instance.Post.SetNewPost();

        return true;

    }

    private bool response_DungoenSubMissionReward(REQ_BASE reqData, object resData, eResType state)
    {
        // Only the status decides the result, and no local state changes.
        if (eResType.ERROR_SUCCESS != state) return false;

        return true;

    }


    private bool response_DayOfToday(REQ_BASE reqData, object resData, eResType state)
    {
        // Only the status decides the result. The current weekday type arrives through the sync
        // handler instead.
        if (eResType.ERROR_SUCCESS != state) return false;
        return true;
    }


    //매칭 체크..
    public bool response_ArenaMatchCheck(REQ_BASE reqData, object resData, eResType state)
    {
        // The public arena handlers here only check the response type and the status, and none of
        // them changes local state.
        RES_ARENA_MATCH_CHECK res = resData as RES_ARENA_MATCH_CHECK;
        if (null == res || eResType.ERROR_SUCCESS != state) return false;

        return true;
    }

    //매칭 정보
    public bool response_ArenaTargetFind(REQ_BASE reqData, object resData, eResType state)
    {
        RES_ARENA_TARGET_FIND res = resData as RES_ARENA_TARGET_FIND;
        if (null == res || eResType.ERROR_SUCCESS != state) return false;

        return true;
    }

    //매칭 시작
    public bool response_ArenaMatch(REQ_BASE reqData, object resData, eResType state)
    {
        RES_ARENA_MATCH res = resData as RES_ARENA_MATCH;
        if (null == res || eResType.ERROR_SUCCESS != state) return false;

        return true;
    }

    //매칭 결과
    public bool response_ArenaBattleResult(REQ_BASE reqData, object resData, eResType state)
    {
        RES_ARENA_BATTLE_RESULT res = resData as RES_ARENA_BATTLE_RESULT;
        if (null == res || eResType.ERROR_SUCCESS != state) return false;

        return true;
    }

    //랭킹 결과
    public bool response_RankData(REQ_BASE reqData, object resData, eResType state)
    {
        // Rank data is validated here, but nothing is written to local state.
        RES_RANK_DATA res = resData as RES_RANK_DATA;
        if (null == res || eResType.ERROR_SUCCESS != state) return false;

        return true;
    }

    public bool response_TargetDetailInfoArena(REQ_BASE reqData, object resData, eResType state)
    {
        RES_TARGET_DETAIL_INFO res = resData as RES_TARGET_DETAIL_INFO;
        if (null == res || eResType.ERROR_SUCCESS != state) return false;

        return true;
    }

    public bool response_ArenaReward(REQ_BASE reqData, object resData, eResType state)
    {
        RES_ARENA_REWARD res = resData as RES_ARENA_REWARD;
        if (null == res || eResType.ERROR_SUCCESS != state) return false;

        return true;
    }

    public bool response_ArenaInvite(REQ_BASE reqData, object resData, eResType state)
    {
        RES_ARENA_INVITE res = resData as RES_ARENA_INVITE;
        if (null == res || eResType.ERROR_SUCCESS != state) return false;

        return true;
    }

    public bool response_ArenaInviteList(REQ_BASE reqData, object resData, eResType state)
    {
        RES_ARENA_INVITE_LIST res = resData as RES_ARENA_INVITE_LIST;
        if (null == res || eResType.ERROR_SUCCESS != state) return false;

        return true;
    }



    public bool response_InappList(REQ_BASE reqData, object resData, eResType state)
    {
        RES_INAPPLIST res = resData as RES_INAPPLIST;
        if (null == res || eResType.ERROR_SUCCESS != state) return false;

        // The buy list counts the shop's purchases by shop index.
        ns.Single<GameInfo>.Instance.Billing.SetupBuylist(string.IsNullOrEmpty(res.BuyList) ? null : NSJson.Deserialize<Dictionary<string, int>>(res.BuyList));

        return true;
    }

    private bool response_LevelUpPackage_GetReward(REQ_BASE reqData, object resData, eResType state)
    {
        // The request is needed because the package and reward indexes come from it, not from the
        // response.
        REQ_SHOP_PACKAGE_REWARD_GET req = reqData as REQ_SHOP_PACKAGE_REWARD_GET;
        if (null == req) return false;

        RES_SHOP_PACKAGE_REWARD_GET res = resData as RES_SHOP_PACKAGE_REWARD_GET;
        if (null == res || eResType.ERROR_SUCCESS != state) return false;

        // Only ResCode 100 changes state. Other codes still return true after validation.
        if (res.ResCode == 100)
        {
            // PIndex is converted to int through StringUtil, while RIndex is passed as it stands.
            int pIndex = StringUtil.ConvertToInt32(req.PIndex);

            LevelUpPackageItem lvUpPack = ns.Single<GameInfo>.Instance.LevelUpPackage.GetPackageByID(pIndex);
            if (lvUpPack != null)
            {
                LevelUpPackageRewardItem rewardItem = lvUpPack.GetRewardByID(req.RIndex);
                if (rewardItem != null) rewardItem.IsComplete = true;
            }

            // New mail is flagged even when the package or reward entry is not found locally.
            ns.Single<GameInfo>.Instance.Post.SetNewPost();
        }
        return true;
    }
    public bool response_ChatUserInfo(REQ_BASE reqData, object resData, eResType state)
    {
        // Expects the same RES_TARGET_DETAIL_INFO type as the arena detail handler, and writes
        // nothing.
        RES_TARGET_DETAIL_INFO res = resData as RES_TARGET_DETAIL_INFO;
        if (null == res || eResType.ERROR_SUCCESS != state) return false;

        return true;
    }

    public bool response_GameNotice(REQ_BASE reqData, object resData, eResType state)
    {
        RES_GAME_NOTICE res = resData as RES_GAME_NOTICE;
        if (null == res || eResType.ERROR_SUCCESS != state) return false;

        // realtimeSinceStartup is used, so the cooldown start is not affected by the game's time
        // scale.
        ns.Single<GameInfo>.Instance.Chat.LastGameNoticeCooltime = Time.realtimeSinceStartup;
        ns.Single<GameInfo>.Instance.Chat.SetGameNoticeList(res.List);

        return true;
    }

    private bool response_ConquestMatch(REQ_BASE reqData, object resData, eResType state)
    {
        RES_CONQUEST_MATCH res = resData as RES_CONQUEST_MATCH;
        if (null == res || eResType.ERROR_SUCCESS != state) return false;

        // Only the SUCCESS code and code 13 change state. Any other code returns true without
        // changes.
        if (res.ResCode == (int)eConquestMatchErrorCode.SUCCESS)
        {
            bool lastAttackArea = false;
            bool hasRevenge = false;
            // Read before Matching.Setup(res), so this is the area the match was requested for,
            // not one taken from this response.
            int currentArea = ns.Single<GameInfo>.Instance.Conquest.Matching.MatchingArea;
            if (currentArea > 0)
            {
                // The two flags decide below whether the last attack area is updated and whether
                // the round counter rises.
                lastAttackArea = ns.Single<GameInfo>.Instance.Conquest.LastAttackArea.CheckLastAttackArea(currentArea);

                hasRevenge = ns.Single<GameInfo>.Instance.Conquest.Revenge.HasArea(currentArea);

                // 강탈 지역에서 다시 시작하는 경우,
                // 또는 복수하여 시작하는 경우,
                // 마지막 정복 정보에 추가하지 않는다.
                if (false == lastAttackArea)
                {
                    // 마지막 공략 지역을 갱신.
                    UpdateConquestAreaParam param = new UpdateConquestAreaParam(currentArea);
                    // The previous last area is added only when one was recorded, and it is read
                    // before SetData overwrites it. For example, with previous area 3 and current
                    // area 5, the message covers 5 and 3, and the last area becomes 5.
                    if (ns.Single<GameInfo>.Instance.Conquest.LastAttackArea.HasData())
                    {
                        param.AddArea(ns.Single<GameInfo>.Instance.Conquest.LastAttackArea.AreaID);
                    }

                    ns.Single<GameInfo>.Instance.Conquest.LastAttackArea.SetData(currentArea, res.MatchLogID, res.MatchTimeTS);

                    // Listeners get the changed areas after the last attack area already holds the
                    // new data.
                    ns.Single<MessageSender>.Instance.SendMessage(eMessage.UpdateConquestArea, param);
                }
            }

            // The ticket is deducted after the matching data is set up, using the ticket cost
            // carried in the response.
            ns.Single<GameInfo>.Instance.Conquest.Matching.Setup(res);

            // 정상을 매칭목록을 받았다면 재화 차감.
            ns.Single<GameInfo>.Instance.User.DecreaseConquestTicket(res.MatchConquestTicket);

            // Example: a new area that is neither the last attack area nor a revenge area raises
            // MatchingCount by one, and either flag leaves it unchanged.
            if (false == lastAttackArea &&
                false == hasRevenge)
            {
                // 라운드 증가.
                ns.Single<GameInfo>.Instance.Conquest.MatchingCount++;
            }
        }
        else if (res.ResCode == 13)
        {
            // 해당 영역이 지도에서 없어졌다. 로컬의 마지막 공격 지역 초기화, 지도 UI 갱신.
            int currentArea = ns.Single<GameInfo>.Instance.Conquest.Matching.MatchingArea;
            // Area 0 or below means no area is set, and then nothing is cleared or broadcast.
            if (currentArea > 0)
            {
                bool lastAttackArea = ns.Single<GameInfo>.Instance.Conquest.LastAttackArea.CheckLastAttackArea(currentArea);
                if (lastAttackArea)
                {
                    ns.Single<GameInfo>.Instance.Conquest.LastAttackArea.ClearData();
                }

                bool hasRevenge = ns.Single<GameInfo>.Instance.Conquest.Revenge.HasArea(currentArea);
                if (hasRevenge)
                {
                    ns.Single<GameInfo>.Instance.Conquest.Revenge.RemoveArea(currentArea);
                }

                // This message names only the removed area, unlike the success path, which may add
                // the previous area.
                ns.Single<MessageSender>.Instance.SendMessage(eMessage.UpdateConquestArea, new UpdateConquestAreaParam(currentArea));
            }
        }

        return true;
    }

    private bool response_ConquestBattle(REQ_BASE reqData, object resData, eResType state)
    {
        RES_CONQUEST_BATTLE res = resData as RES_CONQUEST_BATTLE;
        if (null == res || eResType.ERROR_SUCCESS != state) return false;

        // The matching round count is reset when a battle starts.
        ns.Single<GameInfo>.Instance.Conquest.ClearMatchingCount();

        // Example: at level 14 the shield stays. At level 15 or above the shield flag is cleared
        // and its timer is stopped.
        bool isBeforeShieldRemoveLevel = ns.Single<GameInfo>.Instance.User.Level < 15;
        if (false == isBeforeShieldRemoveLevel)
        {
            // 전투 시작->15레벨 보호막 제거
            ns.Single<GameInfo>.Instance.Conquest.Shield = false;
            GameTimer.Instance.Stop("ConquestShield");
        }

        return true;
    }

    private bool response_ConquestBattleLeave(REQ_BASE reqData, object resData, eResType state)
    {
        RES_CONQUEST_BATTLE_LEAVE res = resData as RES_CONQUEST_BATTLE_LEAVE;
        if (null == res || eResType.ERROR_SUCCESS != state) return false;

        return true;
    }

    private bool response_ConquestHpReset(REQ_BASE reqData, object resData, eResType state)
    {
        // Returns true without checking the status or the response.
        return true;
    }

    private bool response_ConquestLogInfo(REQ_BASE reqData, object resData, eResType state)
    {
        RES_CONQUEST_LOG_INFO res = resData as RES_CONQUEST_LOG_INFO;
        if (null == res || eResType.ERROR_SUCCESS != state) return false;

        // Appends the single log in the response instead of replacing the log list.
        ns.Single<GameInfo>.Instance.Conquest.BattleLog.AddLog(res.Log);

        return true;
    }

    private bool response_ConquestDailyReward(REQ_BASE reqData, object resData, eResType state)
    {
        RES_CONQUEST_DAILY_ITEM res = resData as RES_CONQUEST_DAILY_ITEM;
        if (null == res || eResType.ERROR_SUCCESS != state) return false;

        // Only ResCode 100 marks the daily reward taken and flags mail.
        if (res.ResCode == 100)
        {
            ns.Single<GameInfo>.Instance.Conquest.Reward.daily_GetReward = true;
            ns.Single<GameInfo>.Instance.Post.SetNewPost();
        }

        return true;
    }

    private bool response_ConquestSeasonReward(REQ_BASE reqData, object resData, eResType state)
    {
        RES_CONQUEST_SEASON_REWARD res = resData as RES_CONQUEST_SEASON_REWARD;
        if (null == res || eResType.ERROR_SUCCESS != state) return false;

        // Only ResCode 100 marks the season reward taken and flags mail.
        if (res.ResCode == 100)
        {
            ns.Single<GameInfo>.Instance.Conquest.Reward.season_GetReward = true;
            ns.Single<GameInfo>.Instance.Post.SetNewPost();
        }

        return true;
    }

    private bool response_ConquestResetMission(REQ_BASE reqData, object resData, eResType state)
    {
        RES_CONQUEST_RESET_MISSION res = resData as RES_CONQUEST_RESET_MISSION;
        if (null == res || eResType.ERROR_SUCCESS != state) return false;

        // A new plunder record is built. It keeps the locally known reset time for the map, sets
        // the reward count to 0 and takes the reset count from the server.
        ConquestMapPlunderData data = new ConquestMapPlunderData();
        data.MapID = res.MapID;
        data.PlunderMissionResetTime = ns.Single<GameInfo>.Instance.Conquest.Plunder.getResetTime(res.MapID);
        data.PlunderMissionRewardCount = 0;
        data.ResetCount = res.ResetCount;

        ns.Single<GameInfo>.Instance.Conquest.Plunder.updateData(data, false);
        // Cash is replaced with the server's remaining value instead of being reduced locally.
        ns.Single<GameInfo>.Instance.User.Cash = res.RemainCash;

        return true;
    }

    private bool response_ConquestGetReward(REQ_BASE reqData, object resData, eResType state)
    {
        // The status is checked before the type, the reverse of most handlers, but a failure in
        // either gives false.
        if (eResType.ERROR_SUCCESS != state) return false;

        RES_CONQUEST_GET_REWARD res = resData as RES_CONQUEST_GET_REWARD;
        if (null == res) return false;

        // Replaces the count of areas whose first reward has been received.
        ns.Single<GameInfo>.Instance.Conquest.RecvFirstRewardAreaCount = res.RecvFirstRewardAreaCount;

        return true;
    }

    private bool response_ExploreList(REQ_BASE reqData, object resData, eResType state)
    {
        RES_EXPLORE_LIST res = resData as RES_EXPLORE_LIST;
        if (null == res || eResType.ERROR_SUCCESS != state) return false;

        // The floor list replaces the explore data.
        ns.Single<GameInfo>.Instance.Explore.set(res.Floors);

        return true;
    }

    private bool response_StartExplore(REQ_BASE reqData, object resData, eResType state)
    {
        RES_START_EXPLORE res = resData as RES_START_EXPLORE;
        if (null == res || eResType.ERROR_SUCCESS != state) return false;

        ns.Single<GameInfo>.Instance.Explore.start(res);

        return true;
    }

    private bool response_EndExplore(REQ_BASE reqData, object resData, eResType state)
    {
        RES_END_EXPLORE res = resData as RES_END_EXPLORE;
        if (null == res || eResType.ERROR_SUCCESS != state) return false;
        // Mail is flagged and the reward popup is shown before the explore entry is ended locally.
        ns.Single<GameInfo>.Instance.Post.SetNewPost();

        UIManager.Instance.OpenMessageBox1(
            StringUtil.GetString("Sys_ConquestMode_Pop_Reward"),
            StringUtil.GetString("Sys_Arena_SeasonReward01"));

        // The explore entry is ended with the cash count from the response. The cash spent is
        // deducted only when the exploration was finished immediately.
        ns.Single<GameInfo>.Instance.Explore.end(res.ExploreID, res.CashCount);

        if (res.Immediately)
        {
            ns.Single<GameInfo>.Instance.User.DecreaseCash(res.UsedCash);
        }

        return true;
    }

    public bool response_FriendSearch(REQ_BASE reqData, object resData, eResType state)
    {
        RES_FRIEND_SEARCH res = resData as RES_FRIEND_SEARCH;
        if (null == res || eResType.ERROR_SUCCESS != state) return false;

        // ResCode 100 passes the whole response as the search result, and any other code passes
        // null.
        ns.Single<GameInfo>.Instance.Friend.Setup_SearchFriend((res.ResCode == 100) ? res : null);

        return true;
    }

    public bool response_FriendInvite(REQ_BASE reqData, object resData, eResType state)
    {
        REQ_FRIEND_INVITE req = reqData as REQ_FRIEND_INVITE;
        if (null == req) return false;

        RES_FRIEND_INVITE res = resData as RES_FRIEND_INVITE;
        if (null == res || eResType.ERROR_SUCCESS != state) return false;


        // On ResCode 100 the invited user is removed from the search and recommendation lists. An
        // ID search removes by key and a nickname search by name, and other types remove nothing.
        if (res.ResCode == 100)
        {
            if (req.Type == (int)eFriendSearchType.ID)
            {
                ns.Single<GameInfo>.Instance.Friend.RemoveSearch(req.Name);
                ns.Single<GameInfo>.Instance.Friend.RemoveRecommend(req.Name);
            }
            else if (req.Type == (int)eFriendSearchType.Nick)
            {
                ns.Single<GameInfo>.Instance.Friend.RemoveSearch_byName(req.Name);
                ns.Single<GameInfo>.Instance.Friend.RemoveRecommend_byName(req.Name);
            }
        }

        return true;
    }

    public bool response_FriendInviteResult(REQ_BASE reqData, object resData, eResType state)
    {
        REQ_FRIEND_INVITE_RESULT req = reqData as REQ_FRIEND_INVITE_RESULT;
        if (null == req) return false;

        RES_FRIEND_INVITE_RESULT res = resData as RES_FRIEND_INVITE_RESULT;
        if (null == res || eResType.ERROR_SUCCESS != state) return false;

        if (res.ResCode == 100)
        {
            // The request's Type decides the outcome. Accept adds the friend from res.Data and
            // drops the invite, Refuse only drops the invite, and both send UI commands.
            eFriendInviteResult type = (eFriendInviteResult)req.Type;
            if (type == eFriendInviteResult.Accept)
            {
                ns.Single<GameInfo>.Instance.Friend.AddFriend(res.Data);
                ns.Single<GameInfo>.Instance.Friend.RemoveInvite(req.FriendKey);

                UIManager.Instance.SendCommand(eUI.Friend, "on_invite_accept");
                UIManager.Instance.SendCommand(eUI.Friend, "on_add_friend");
            }
            else if (type == eFriendInviteResult.Refuse)
            {
                ns.Single<GameInfo>.Instance.Friend.RemoveInvite(req.FriendKey);
                UIManager.Instance.SendCommand(eUI.Friend, "on_invite_refuse");
            }
        }

        return true;
    }

    public bool response_FriendRemove(REQ_BASE reqData, object resData, eResType state)
    {
        REQ_FRIEND_CLOSE req = reqData as REQ_FRIEND_CLOSE;
        if (null == req) return false;

        RES_FRIEND_CLOSE res = resData as RES_FRIEND_CLOSE;
        if (null == res || eResType.ERROR_SUCCESS != state) return false;

        if (res.ResCode == 100)
        {
            // The daily removal count rises by one per successful removal, starting from the value
            // loaded by the SOCIAL game data.
            ns.Single<GameInfo>.Instance.Friend.DailyFriendRemoveCount += 1;
            ns.Single<GameInfo>.Instance.Friend.RemoveFriend(req.FriendKey);

            UIManager.Instance.SendCommand(eUI.Friend, "on_remove_friend");
        }

        return true;
    }

    public bool response_FriendPresent(REQ_BASE reqData, object resData, eResType state)
    {
        REQ_FRIEND_PRESENT req = reqData as REQ_FRIEND_PRESENT;
        if (null == req) return false;

        RES_FRIEND_PRESENT res = resData as RES_FRIEND_PRESENT;
        if (null == res || eResType.ERROR_SUCCESS != state) return false;

        // ResCode 100 stores the next allowed present time for that friend.
        if (res.ResCode == 100)
        {
            ns.Single<GameInfo>.Instance.Friend.SetNextPresentTime(req.FriendKey, res.NextTime);
            UIManager.Instance.SendCommand(eUI.Friend, "on_friend_present");
        }
        else if (res.ResCode == 7) //친구 관계가 아닙니다.
        {
            // Code 7 removes the friend locally and updates the friend UI the same way a removal
            // does.
            ns.Single<GameInfo>.Instance.Friend.RemoveFriend(req.FriendKey);
            UIManager.Instance.SendCommand(eUI.Friend, "on_remove_friend");
        }

        return true;
    }

    public bool response_RecommendFriend(REQ_BASE reqData, object resData, eResType state)
    {
        RES_FRIEND_RECOMMAND res = resData as RES_FRIEND_RECOMMAND;
        // Only validates. The recommended list itself arrives through the list handler.
        if (null == res || eResType.ERROR_SUCCESS != state) return false;

        return true;
    }

    public bool response_RecommendedFriendList(REQ_BASE reqData, object resData, eResType state)
    {
        RES_FRIEND_RECOMMAND_LIST res = resData as RES_FRIEND_RECOMMAND_LIST;
        if (null == res || eResType.ERROR_SUCCESS != state) return false;

        // The list from the response replaces the recommended-friend data.
        ns.Single<GameInfo>.Instance.Friend.Setup_RecommendedFriend(res.List);

        return true;
    }
    private bool response_GuildRanking(REQ_BASE reqData, object resData, eResType state)
    {
        RES_GET_GUILD_RANKING res = resData as RES_GET_GUILD_RANKING;
        if (null == res || eResType.ERROR_SUCCESS != state) return false;

        // Both the full ranking and the player's own guild ranking come from one response.
        ns.Single<GameInfo>.Instance.GuildRanking.Setup(res.RankingList, res.MyGuildRanking);

        return true;
    }

    private bool response_GuildRankReward(REQ_BASE reqData, object resData, eResType state)
    {
        RES_GET_GUILD_RANK_REWARD res = resData as RES_GET_GUILD_RANK_REWARD;
        if (null == res || eResType.ERROR_SUCCESS != state) return false;

        // Only ResCode 100 flags mail and shows the reward popup.
        if (res.ResCode == 100)
        {
            ns.Single<GameInfo>.Instance.Post.SetNewPost();
            UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Sys_ConquestMode_Pop_Reward"), StringUtil.GetString("Sys_Arena_SeasonReward01"));
        }

        return true;
    }

    private bool response_MyGuildInfo(REQ_BASE reqData, object resData, eResType state)
    {
        RES_GET_MY_GUILD_INFO res = resData as RES_GET_MY_GUILD_INFO;
        if (null == res || eResType.ERROR_SUCCESS != state) return false;

        // The reward status integer is cast to the enum before Setup.
        ns.Single<GameInfo>.Instance.MyGuild.Setup(res.Guild, res.MemberList, res.MemberUserList, res.RecommandGuildList, res.RequestList, (eGuildRewardReceiveStatus)res.RewardReceiveStatus);
        return true;
    }

    private bool response_GuildInfo(REQ_BASE reqData, object resData, eResType state)
    {
        RES_GET_GUILD_INFO res = resData as RES_GET_GUILD_INFO;
        // A failed lookup is taken to mean the guild no longer exists, and its key is removed from
        // the ranking, recommended and request lists. The method still returns false.
        if (null == res || eResType.ERROR_SUCCESS != state)
        {
            // 해당 guild는 없어진 상태.
            REQ_GET_GUILD_INFO req = reqData as REQ_GET_GUILD_INFO;
            if (null != req)
            {
                ns.Single<GameInfo>.Instance.GuildRanking.RemoveRank(req.GuildKey);
                ns.Single<GameInfo>.Instance.MyGuild.RemoveRecommand(req.GuildKey);
                ns.Single<GameInfo>.Instance.MyGuild.RemoveMyRequest(req.GuildKey);
            }

            return false;
        }

        // Old search results are cleared before the new guild, members and rank are set.
        ns.Single<GameInfo>.Instance.MyGuild.ClearSearchResult();
        ns.Single<GameInfo>.Instance.MyGuild.SetSearchResult(res.Guild, res.MemberList, res.MemberUserList, res.Rank);
        return true;
    }

    private bool response_MakeGuild(REQ_BASE reqData, object resData, eResType state)
    {
        RES_MAKE_GUILD res = resData as RES_MAKE_GUILD;
        if (null == res || eResType.ERROR_SUCCESS != state) return false;

        // Gold is replaced with the server's remaining value.
        ns.Single<GameInfo>.Instance.User.Gold = res.RemainGold;
        ns.Single<GameInfo>.Instance.MyGuild.SetMyGuild(res.Guild);
        ns.Single<GameInfo>.Instance.MyGuild.SetGuildMember(res.Member);
        // The player's own member entry is built from local user data, because the response holds
        // only the guild and member records.
        var userData = ns.Single<GameInfo>.Instance.User.GetData();
        if (null != userData)
        {
            GuildUserInfo guildUserData = new GuildUserInfo();
            guildUserData.GameID = userData.GameID;
            guildUserData.Name = userData.Name;
            guildUserData.Level = userData.Level;

            ns.Single<GameInfo>.Instance.MyGuild.SetMemberUserData(guildUserData);
        }

        return true;
    }

    private bool response_ChangeGuildMemberGrade(REQ_BASE reqData, object resData, eResType state)
    {
        RES_CHANGE_MEMBER_GRADE res = resData as RES_CHANGE_MEMBER_GRADE;
        if (null == res || eResType.ERROR_SUCCESS != state) return false;

        // The member list is always replaced, and the guild record only when the response includes
        // one.
        ns.Single<GameInfo>.Instance.MyGuild.SetGuildMember(res.MemberList);
        if (null != res.Guild)
        {
            ns.Single<GameInfo>.Instance.MyGuild.SetMyGuild(res.Guild);
        }
        return true;
    }

    private bool response_JoinGuild(REQ_BASE reqData, object resData, eResType state)
    {
        RES_JOIN_GUILD res = resData as RES_JOIN_GUILD;
        if (null == res || eResType.ERROR_SUCCESS != state) return false;

        ns.Single<GameInfo>.Instance.MyGuild.SetMyGuild(res.Guild);
        ns.Single<GameInfo>.Instance.MyGuild.SetGuildMember(res.MemberList);
        ns.Single<GameInfo>.Instance.MyGuild.SetMemberUserData(res.MemberUserList);

        // 구독자가 들어왔으므로 내 길드 정보를 갱신.
        ns.Single<GameInfo>.Instance.GuildRanking.Setup(null, res.MyGuildRanking);

        //가입시 가입신청 달라지는 부분 처리
        ns.Single<GameInfo>.Instance.MyGuild.SetMyRequest(res.Request);
        // The recommendation is removed by the request's guild key when a join request was
        // returned, and otherwise by the joined guild's key.
        if (null != res.Request)
        {
            ns.Single<GameInfo>.Instance.MyGuild.RemoveRecommand(res.Request.GuildKey);
        }
        else if (null != res.Guild)
        {
            ns.Single<GameInfo>.Instance.MyGuild.RemoveRecommand(res.Guild.Key);
        }

        return true;
    }

    private bool response_HandleJoinRequest(REQ_BASE reqData, object resData, eResType state)
    {
        REQ_HANDLE_JOIN_REQUEST req = reqData as REQ_HANDLE_JOIN_REQUEST;
        if (null == req) return false;

        RES_HANDLE_JOIN_REQUEST res = resData as RES_HANDLE_JOIN_REQUEST;
        // A missing response is handled before the status check and returns true.
        if (null == res)
        {
            // 길드에서 뗀 유저가 따로 길드가입신청 정보를 유지해 두었을 경우, 해당 길드는 없으므로
            // 해당 유저의 길드가입정보를 유지하고 있는 목록을 삭제한다.
            // 로컬 삭제이므로 성공/실패는 판단하지 않음.
            ns.Single<GameInfo>.Instance.MyGuild.RemoveGuildRequest(req.UserGameID);

            return true;
        }

        if (eResType.ERROR_SUCCESS != state) return false;

        // The guild, member and member user data are replaced before the handled request is
        // removed.
        ns.Single<GameInfo>.Instance.MyGuild.SetMyGuild(res.Guild);
        ns.Single<GameInfo>.Instance.MyGuild.SetGuildMember(res.Member);
        ns.Single<GameInfo>.Instance.MyGuild.SetMemberUserData(res.MemberUserData);
        ns.Single<GameInfo>.Instance.MyGuild.RemoveGuildRequest(req.UserGameID);
        return true;
    }

    private bool response_FireGuildMember(REQ_BASE reqData, object resData, eResType state)
    {
        REQ_FIRE_GUILD_MEMBER req = reqData as REQ_FIRE_GUILD_MEMBER;
        if (null == req) return false;

        RES_FIRE_GUILD_MEMBER res = resData as RES_FIRE_GUILD_MEMBER;
        if (null == res || eResType.ERROR_SUCCESS != state) return false;

        ns.Single<GameInfo>.Instance.MyGuild.SetMyGuild(res.Guild);
        // The fired member is removed by the game ID from the request.
        ns.Single<GameInfo>.Instance.MyGuild.RemoveGuildMember(req.MemberGameID);

        return true;
    }

    private bool response_CancelJoinGuildRequest(REQ_BASE reqData, object resData, eResType state)
    {
        REQ_CANCEL_JOIN_GUILD_REQUEST req = reqData as REQ_CANCEL_JOIN_GUILD_REQUEST;
        // Only the request and the status are checked. The response is never read.
        if (null == req || eResType.ERROR_SUCCESS != state) return false;

        ns.Single<GameInfo>.Instance.MyGuild.RemoveMyRequest(req.GuildKey);
        return true;
    }

    private bool response_ModifyGuildInfo(REQ_BASE reqData, object resData, eResType state)
    {
        RES_MODIFY_GUILD_INFO res = resData as RES_MODIFY_GUILD_INFO;
        if (null == res || eResType.ERROR_SUCCESS != state) return false;

        ns.Single<GameInfo>.Instance.MyGuild.SetMyGuild(res.Guild);
        return true;
    }

    private bool response_RemoveGuild(REQ_BASE reqData, object resData, eResType state)
    {
        REQ_REMOVE_GUILD req = reqData as REQ_REMOVE_GUILD;
        if (null == req) return false;

        RES_REMOVE_GUILD res = resData as RES_REMOVE_GUILD;
        if (null == res || eResType.ERROR_SUCCESS != state) return false;

        // Guild data is cleared and the player's own member record is set from the response. The
        // removed guild's rank is dropped by the request's key.
        ns.Single<GameInfo>.Instance.MyGuild.ClearGuildData();
        ns.Single<GameInfo>.Instance.MyGuild.SetGuildMember(res.Member);
        ns.Single<GameInfo>.Instance.GuildRanking.RemoveRank(req.GuildKey);

        return true;
    }

    private bool response_LeaveGuild(REQ_BASE reqData, object resData, eResType state)
    {
        RES_LEAVE_GUILD res = resData as RES_LEAVE_GUILD;
        if (null == res || eResType.ERROR_SUCCESS != state) return false;

        // Same local reset as removal, but without touching the ranking.
        ns.Single<GameInfo>.Instance.MyGuild.ClearGuildData();
        ns.Single<GameInfo>.Instance.MyGuild.SetGuildMember(res.Member);

        return true;
    }

    private bool response_UpgradeGuildBuff(REQ_BASE reqData, object resData, eResType state)
    {
        RES_UPGRADE_GUILD_BUFF res = resData as RES_UPGRADE_GUILD_BUFF;
        if (null == res || eResType.ERROR_SUCCESS != state) return false;

        ns.Single<GameInfo>.Instance.MyGuild.SetMyGuild(res.Guild);
        return true;
    }

    private bool response_SearchGuild(REQ_BASE reqData, object resData, eResType state)
    {
        // Returns true without checking the status or the response.
        return true;
    }

    private bool response_GetGuildRaidList(REQ_BASE reqData, object resData, eResType state)
    {
        RES_GET_GUILD_RAID_LIST res = resData as RES_GET_GUILD_RAID_LIST;
        if (null == res || eResType.ERROR_SUCCESS != state) return false;

        // The raid list and today's start time are set together.
        ns.Single<GameInfo>.Instance.GuildRaid.Setup(res.GuildRaidList, res.TodayStartTime);
        return true;
    }

    private bool response_OpenGuildRaid(REQ_BASE reqData, object resData, eResType state)
    {
        RES_OPEN_GUILD_RAID res = resData as RES_OPEN_GUILD_RAID;
        if (null == res || eResType.ERROR_SUCCESS != state) return false;

        ns.Single<GameInfo>.Instance.GuildRaid.SetRaid(res.GuildRaid);
        // Opening a raid also replaces the guild's usage point.
        ns.Single<GameInfo>.Instance.MyGuild.SetUsagePoint(res.UsagePoint);

        return true;
    }

    private bool response_LockGuildRaid(REQ_BASE reqData, object resData, eResType state)
    {
        RES_GET_LOCK_GUILD_RAID res = resData as RES_GET_LOCK_GUILD_RAID;
        if (null == res || eResType.ERROR_SUCCESS != state) return false;

        ns.Single<GameInfo>.Instance.GuildRaid.SetRaid(res.GuildRaid);

        return true;
    }

    private bool response_StartGuildRaid(REQ_BASE reqData, object resData, eResType state)
    {
        RES_START_GUILD_RAID res = resData as RES_START_GUILD_RAID;
        if (null == res || eResType.ERROR_SUCCESS != state) return false;

        ns.Single<GameInfo>.Instance.GuildRaid.SetRaid(res.GuildRaid);

        return true;
    }

    private bool response_EndGuildRaid(REQ_BASE reqData, object resData, eResType state)
    {
        RES_END_GUILD_RAID res = resData as RES_END_GUILD_RAID;
        if (null == res || eResType.ERROR_SUCCESS != state) return false;

        ns.Single<GameInfo>.Instance.GuildRaid.SetRaid(res.GuildRaid);

        // Mail is flagged only when the response sets IsResetPost.
        if (res.IsResetPost)
        {
            // clear에 실패한 기여도에 대한 응답.
            ns.Single<GameInfo>.Instance.Post.SetNewPost();
        }

        return true;
    }

    private bool response_RewardGuildRaid(REQ_BASE reqData, object resData, eResType state)
    {
        if (eResType.ERROR_SUCCESS != state) return false;

        // A successful claim only flags mail.
        ns.Single<GameInfo>.Instance.Post.SetNewPost();

        return true;
    }

    /// <summary>
    /// 테스트용
    /// </summary>
    private bool response_DebugAddGuildPoint(REQ_BASE reqData, object resData, eResType state)
    {
        // Returns true without checking the status or the response.
        return true;
    }

    private bool response_GuildBattleIfo(REQ_BASE reqData, object resData, eResType state)
    {
        // The variable named req holds the battle-info response, and each field is copied into the
        // local battle info.
        var req = resData as RES_GUILD_BATTLE_INFO;
        if (eResType.ERROR_SUCCESS != state) return false;

        var battleData = ns.Single<GameInfo>.Instance.GuildBattle;
        battleData.GuildBattleInfoData.SetGuildBattleStep(req.GuildBattleStep);
        battleData.GuildBattleInfoData.SetIsApplyCompleted(req.IsApplyCompleted);
        battleData.GuildBattleInfoData.SetStrongHoldHeroIndexes(req.StrongHoldHeroIndexes);
        battleData.GuildBattleInfoData.SetOurLastBattlePoint(req.OurLastBattlePoint);
        battleData.GuildBattleInfoData.SetOurMaxBattlePoint(req.OurMaxBattlePoint);
        battleData.GuildBattleInfoData.SetEnemyGuildName(req.EnemyGuildName);
        battleData.GuildBattleInfoData.SetEnemyLastBattlePoint(req.EnemyLastBattlePoint);
        battleData.GuildBattleInfoData.SetEnemyMaxBattlePoint(req.EnemyMaxBattlePoint);
        battleData.GuildBattleInfoData.SetjoinBattleGameId(req.JoinBattleGameId);
        battleData.GuildBattleInfoData.win = req.Win;
        battleData.GuildBattleInfoData.lose = req.Lose;
        battleData.GuildBattleInfoData.draw = req.Draw;
        battleData.GuildBattleInfoData.isReward = req.IsReward;
        battleData.GuildBattleInfoData.isHourInterval = req.IsHourInterval;

        // The request time is updated after all the fields are stored.
        battleData.updateBattleInfoRequestTime();

        return true;
    }

    private bool response_GuildBattleApply(REQ_BASE reqData, object resData, eResType state)
    {
        var req = resData as RES_GUILD_BATTLE_APPLY;
        if (eResType.ERROR_SUCCESS != state) return false;

        var battleData = ns.Single<GameInfo>.Instance.GuildBattle;
        // Only the apply-completed flag is copied from the response.
        battleData.GuildBattleInfoData.SetIsApplyCompleted(req.IsApplyCompleted);

        return true;
    }

    private bool response_GuildBattleEnter(REQ_BASE reqData, object resData, eResType state)
    {
        // The enter, start and end handlers depend only on the status.
        if (eResType.ERROR_SUCCESS != state) return false;

        return true;
    }

    private bool response_GuildBattleStart(REQ_BASE reqData, object resData, eResType state)
    {
        if (eResType.ERROR_SUCCESS != state) return false;

        return true;
    }

    private bool response_GuildBattleEnd(REQ_BASE reqData, object resData, eResType state)
    {
        if (eResType.ERROR_SUCCESS != state) return false;

        return true;
    }

    private bool response_GuildBattleSelectUnit(REQ_BASE reqData, object resData, eResType state)
    {
        var req = resData as RES_GUILD_BATTLE_SELECT_UNIT;
        if (eResType.ERROR_SUCCESS != state) return false;

        var battleData = ns.Single<GameInfo>.Instance.GuildBattle;

        var guildBattleSelectUnitData = battleData.GuildBattleSelectUnitData;
        // The selected unit index and unit data are stored, and the stronghold hero indexes are
        // replaced too.
        guildBattleSelectUnitData.SetStrongHoldUnitIndex(req.StrongHoldUnitIndex);
        guildBattleSelectUnitData.SetStrongHoldUnit(req.StrongHoldUnit);

        var gbInfo = ns.Single<GameInfo>.Instance.GuildBattle.GuildBattleInfoData;
        gbInfo.SetStrongHoldHeroIndexes(req.StrongHoldHeroIndexes);

        return true;
    }

    private bool response_GuildBattleResetUnit(REQ_BASE reqData, object resData, eResType state)
    {
        var req = resData as RES_GUILD_BATTLE_RESET_UNIT;
        if (eResType.ERROR_SUCCESS != state) return false;

        var info = ns.Single<GameInfo>.Instance.GuildBattle.GuildBattleInfoData;
        // The hero index at the reset slot is set to 0.
        info.setStrongHoldHeroIndex(req.StrongHoldUnitIndex, 0);

        return true;
    }

    private bool response_GuildBattleSetDeck(REQ_BASE reqData, object resData, eResType state)
    {
        var req = resData as RES_GUILD_BATTLE_SET_DECK;
        if (eResType.ERROR_SUCCESS != state) return false;

        var guildBattleData = ns.Single<GameInfo>.Instance.GuildBattle;
        var gbInfo = guildBattleData.GuildBattleInfoData;

        // The old slot is cleared before the new slot is set. If the two slots are the same, that
        // slot ends with the new master hero index.
        gbInfo.setStrongHoldHeroIndex(req.OldStrongHoldUnitIndex, 0);
        gbInfo.setStrongHoldHeroIndex(req.SetStrongHoldUnitIndex, req.StrongHoldUnit.getMasterHeroIndex());

        var unitInfo = guildBattleData.GuildBattleSelectUnitData;
        unitInfo.SetStrongHoldUnit(req.StrongHoldUnit);

        return true;
    }

    private bool response_GuildBattleReward(REQ_BASE reqData, object resData, eResType state)
    {
        if (eResType.ERROR_SUCCESS != state) return false;
        ns.Single<GameInfo>.Instance.GuildBattle.GuildBattleInfoData.isReward = false;
        ns.Single<GameInfo>.Instance.Post.SetNewPost();
        return true;
    }

    private bool response_UseHeroPiece(REQ_BASE reqData, object resData, eResType state)
    {
        RES_USE_HERO_PEICES res = resData as RES_USE_HERO_PEICES;
        if (null == res || eResType.ERROR_SUCCESS != state) return false;

        // The hero is replaced first, so the grade check below sees the summoned or promoted
        // grade.
        if (null != res.Hero)
        {
            ns.Single<GameInfo>.Instance.HeroInven.SetHero(res.Hero, true);
        }

        // 소환이거나 승급.
        if (res.isSummon || res.isSuccessNextGradeUp)
        {
            // The request's HeroSourceIndex selects the hero whose skills are unlocked.
            REQ_USE_HERO_PEICES req = reqData as REQ_USE_HERO_PEICES;
            HeroSlot targetSlot = ns.Single<GameInfo>.Instance.HeroInven.GetHero(req.HeroSourceIndex);
            if (null != targetSlot && false == targetSlot.IsEmpty())
            {
                // Every non-empty skill at level 0 or below whose Grade_Learn is not above the
                // hero's grade is set to level 1. Higher skills and already-learned skills keep
                // their level.
                targetSlot.Skills
                            .Where(S => false == S.IsEmpty() && S.Level <= 0 && targetSlot.Grade >= S.Info.Grade_Learn)
                            .ToList().ForEach(S =>
                            {
                                S.Level = 1;
                            });
            }
        }

        if (null != res.UseList)
        {
            for (int n = 0; n < res.UseList.Count; ++n)
            {
                ItemUseData useData = res.UseList[n];
                // Only entries of type AddItem with a positive ID and a positive count are
                // applied, and all others are skipped.
                if (null == useData || 0 >= useData.ItemID || 0 >= useData.Count || ((int)eItemUseData_Type.AddItem != useData.Type))
                {
                    continue;
                }

                ItemSlot targetSlot = ns.Single<GameInfo>.Instance.ItemInven.GetItem_byItemID(useData.ItemID);
                // Example: a stack of 5 using 3 keeps 2. Using 5 or more removes the whole slot,
                // and so does a missing or empty slot.
                if (null != targetSlot && false == targetSlot.IsEmpty() && targetSlot.Amount > useData.Count)
                {
                    targetSlot.Amount -= useData.Count;
                }
                else
                {
                    ns.Single<GameInfo>.Instance.ItemInven.RemoveItem_byItemID(useData.ItemID);
                }
            }
        }

        // UpdateHeroes runs once, after the items, and only when a hero was returned.
        if (null != res.Hero)
        {
            ns.Single<GameInfo>.Instance.HeroInven.UpdateHeroes();
        }

        return true;
    }

    private bool response_EnchantHero(REQ_BASE reqData, object resData, eResType state)
    {
        REQ_ENCHANT_HERO req = reqData as REQ_ENCHANT_HERO;
        if (null == req) return false;

        RES_ENCHANT_HERO res = resData as RES_ENCHANT_HERO;
        if (null == res || eResType.ERROR_SUCCESS != state) return false;

        // Gold is replaced with the server's remaining value.
        ns.Single<GameInfo>.Instance.User.Gold = res.LastGold;

        HeroSlot targetSlot = ns.Single<GameInfo>.Instance.HeroInven.GetHero(req.HeroSourceIndex);
        if (null != targetSlot && false == targetSlot.IsEmpty())
        {
            // The enchant level rises by one and is clamped to the min and max enchant levels, so
            // a hero already at the max stays there.
            int enchantLevel = Mathf.Clamp(targetSlot.EnchantLevel + 1, (int)eHeroDataValue.MIN_HeroEnchantLevel, (int)eHeroDataValue.MAX_HeroEnchantLevel);
            targetSlot.EnchantLevel = enchantLevel;
        }

        if (null != res.ItemUseList)
        {
            for (int n = 0; n < res.ItemUseList.Count; ++n)
            {
                ItemUseData useData = res.ItemUseList[n];
                // Same filter and subtract-or-remove rule as the hero-piece handler.
                if (null == useData || 0 >= useData.ItemID || 0 >= useData.Count || ((int)eItemUseData_Type.AddItem != useData.Type))
                {
                    continue;
                }

                ItemSlot itemSlot = ns.Single<GameInfo>.Instance.ItemInven.GetItem_byItemID(useData.ItemID);
                if (null != itemSlot && false == itemSlot.IsEmpty() && itemSlot.Amount > useData.Count)
                {
                    itemSlot.Amount -= useData.Count;
                }
                else
                {
                    ns.Single<GameInfo>.Instance.ItemInven.RemoveItem_byItemID(useData.ItemID);
                }
            }
        }

        return true;
    }

    private bool response_SaveHeroDeck(REQ_BASE reqData, object resData, eResType state)
    {
        // Only the status decides the result, and the deck is not changed locally.
        if (eResType.ERROR_SUCCESS != state) return false;
        return true;
    }

    private bool response_ChangeMasterHero(REQ_BASE reqData, object resData, eResType state)
    {
        if (eResType.ERROR_SUCCESS != state) return false;

        REQ_CHANGE_MASTER_HERO req = reqData as REQ_CHANGE_MASTER_HERO;
        if (null == req) return false;

        // The master hero is taken from the request's index, because the response is not read.
        ns.Single<GameInfo>.Instance.HeroInven.SetMasterHero(req.MasterHeroIDX);
        return true;
    }

    private bool response_HeroWakeupReward(REQ_BASE reqData, object resData, eResType state)
    {
        // Checks the status and the request type only.
        if (eResType.ERROR_SUCCESS != state) return false;

        REQ_HERO_WAKEUP_REWARD req = reqData as REQ_HERO_WAKEUP_REWARD;
        if (null == req) return false;

        return true;
    }

    private bool response_HeroStoneGotcha(REQ_BASE reqData, object resData, eResType state)
    {
        if (eResType.ERROR_SUCCESS != state) return false;

        REQ_HERO_PIECE_GOTCHA req = reqData as REQ_HERO_PIECE_GOTCHA;
        if (null == req) return false;

        RES_HERO_PEICE_GOTCHA res = resData as RES_HERO_PEICE_GOTCHA;
        if (null == res || eResType.ERROR_SUCCESS != state) return false;

        // Every added item goes into the bag before the cash is charged.
        for (int n = 0; n < res.AddedItemList.Count; ++n)
        {
            ns.Single<GameInfo>.Instance.ItemInven.AddItem(res.AddedItemList[n]);
        }

        // The cost comes from the purchase count before it is raised. Reading it after
        // IncreasePurchaseCount would charge the next purchase's price.
        int purchaseCount = ns.Single<GameInfo>.Instance.HeroInven.SoulStonePurchaseInfo.GetPurchaseCountByHeroIndex(req.HeroIndex);
        int needCash = DbManager.Instance._data_BuyCountCost.GetChargeSoulStoneCost(purchaseCount);
        ns.Single<GameInfo>.Instance.User.DecreaseCash(needCash);
        ns.Single<GameInfo>.Instance.HeroInven.SoulStonePurchaseInfo.IncreasePurchaseCount(req.HeroIndex);

        return true;
    }

    private bool response_GetPersuadeData(REQ_BASE reqData, object resData, eResType state)
    {
        RES_GET_PERSUADE_DATA res = resData as RES_GET_PERSUADE_DATA;
        if (null == res || eResType.ERROR_SUCCESS != state) return false;

        // The persuade data is replaced from the response.
        ns.Single<GameInfo>.Instance.HeroPersuade.Setup(res.Data);

        return true;
    }

    private bool response_ResetPersuadeData(REQ_BASE reqData, object resData, eResType state)
    {
        RES_RESET_PERSUADE_DATA res = resData as RES_RESET_PERSUADE_DATA;
        if (null == res || eResType.ERROR_SUCCESS != state) return false;

        if (res.ResCode == 100)
        {
            // The refresh count and its cost are read before Setup replaces the persuade data.
            // Only ResCode 100 charges cash.
            int refreshCount = ns.Single<GameInfo>.Instance.HeroPersuade.HeroRefreshCount;
            int cash = DbManager.Instance._data_BuyCountCost.GetHeroPersuadeRefreshCost(refreshCount);
            ns.Single<GameInfo>.Instance.User.DecreaseCash(cash);

            ns.Single<GameInfo>.Instance.HeroPersuade.Setup(res.Data);
        }

        return true;
    }

    private bool response_TryPersuade(REQ_BASE reqData, object resData, eResType state)
    {
        REQ_TRY_PERSUADE req = reqData as REQ_TRY_PERSUADE;
        if (null == req) return false;

        RES_TRY_PERSUADE res = resData as RES_TRY_PERSUADE;
        if (null == res || eResType.ERROR_SUCCESS != state) return false;

        if (res.ResCode == 100)
        {
            // The attempt counts as successful only when both result lists exist. The request
            // number and the instant flag are passed on.
            bool isPersuadeSuccess = (null != res.ItemDataList && null != res.ResItemList) ? true : false;
            ns.Single<GameInfo>.Instance.HeroPersuade.OnPersuadeResult(isPersuadeSuccess, req.No, req.IsInstantly);

            bool refreshHeroData = false;
            if (null != res.ResItemList && 0 < res.ResItemList.Count)
            {
                for (int n = 0; n < res.ResItemList.Count; ++n)
                {
                    Item mail = res.ResItemList[n];
                    if (null == mail) continue;

                    eDetailItemType type = (eDetailItemType)mail.ItemType;
                    // Soul stones and hero enchant items change hero data, so receiving either one
                    // triggers a hero sort and an inventory message after the loop.
                    if (eDetailItemType.SoulStone == type || eDetailItemType.HeroEnchant == type)
                    {
                        refreshHeroData = true;
                    }
                    ns.Single<GameInfo>.Instance.ItemInven.AddItem(mail);
                }

                if (refreshHeroData)
                {
                    ns.Single<GameInfo>.Instance.HeroInven.Sort();
                    ns.Single<MessageSender>.Instance.SendMessage(eMessage.UpdateHeroInventory, null);
                }
            }
        }

        return true;
    }

    private bool response_EquipItem(REQ_BASE reqData, object resData, eResType state)
    {
        REQ_EQUIP_ITEM req = reqData as REQ_EQUIP_ITEM;
        if (null == req) return false;

        RES_EQUIP_ITEM res = resData as RES_EQUIP_ITEM;
        if (null == res || eResType.ERROR_SUCCESS != state) return false;

        // The item is found in the bag by its ID and the hero by its key. If either is missing or
        // empty, the method returns false even though the server reported success.
        ItemSlot item = ns.Single<GameInfo>.Instance.ItemInven.GetItem_byItemID(req.ItemID);

        HeroSlot hero = ns.Single<GameInfo>.Instance.HeroInven.GetHero_ByKey(req.HeroID);

        if (null == item || item.IsEmpty() || null == hero || hero.IsEmpty())
        {
            return false;
        }

        // The item worn in that slot goes back to the bag.
        ItemSlot worn = hero.GetEquipItemAt(item.GetEquipIndex());
        if (null != worn) ns.Single<GameInfo>.Instance.ItemInven.AddItem(worn.CloneServerData());

        // The new item is equipped before its bag entry is removed by ID.
        hero.Equip(item);
        ns.Single<GameInfo>.Instance.ItemInven.RemoveItem_byItemID(req.ItemID);

        return true;
    }

    private bool response_TakeOffItem(REQ_BASE reqData, object resData, eResType state)
    {
        REQ_TAKE_OFF_ITEM req = reqData as REQ_TAKE_OFF_ITEM;
        if (null == req) return false;

        RES_TAKE_OFF_ITEM res = resData as RES_TAKE_OFF_ITEM;
        if (null == res || eResType.ERROR_SUCCESS != state) return false;

        // An added item with ID 0 counts as no item.
        if (null != res.AddedItem && 0 != res.AddedItem.ID)
        {
            ns.Single<GameInfo>.Instance.ItemInven.AddItem(res.AddedItem);
        }

        if (null != res.Hero)
        {
            // The returned hero replaces the local one, and then the heroes are updated.
            ns.Single<GameInfo>.Instance.HeroInven.SetHero(res.Hero, true);
            ns.Single<GameInfo>.Instance.HeroInven.UpdateHeroes();
        }

        return true;
    }

    private bool response_SellItem(REQ_BASE reqData, object resData, eResType state)
    {
        REQ_SELL_ITEM req = reqData as REQ_SELL_ITEM;
        if (null == req) return false;

        RES_SELL_ITEM res = resData as RES_SELL_ITEM;
        if (null == res || eResType.ERROR_SUCCESS != state) return false;

        // Gold is replaced with the server's remaining value before any items are removed.
        ns.Single<GameInfo>.Instance.User.Gold = res.LastGold;

        // A bulk sale removes each listed item with a positive ID entirely, using the request's
        // list. A single sale uses the response's item ID and sell count.
        if (null != req.BulkList && 0 < req.BulkList.Count)
        {
            for (int n = 0; n < req.BulkList.Count; ++n)
            {
                long targetIndex = req.BulkList[n];
                if (0 < targetIndex)
                {
                    ns.Single<GameInfo>.Instance.ItemInven.RemoveItem_byItemID(targetIndex);
                }
            }
        }
        else
        {
            ItemSlot item = null;

            if (0 < res.ItemID)
            {
                item = ns.Single<GameInfo>.Instance.ItemInven.GetItem_byItemID(res.ItemID);
            }

            if (null != item && false == item.IsEmpty())
            {
                // Example: a stack of 10 selling 4 keeps 6. Selling 10 removes the slot.
                if (item.Amount > res.SellCount)
                {
                    item.Amount -= res.SellCount;
                }
                else
                {
                    ns.Single<GameInfo>.Instance.ItemInven.RemoveItem_byItemID(res.ItemID);
                }
            }
        }

        return true;
    }

    private bool response_ItemUse(REQ_BASE reqData, object resData, eResType state)
    {
        REQ_ITEM_USE req = reqData as REQ_ITEM_USE;
        if (null == req) return false;

        RES_ITEM_USE res = resData as RES_ITEM_USE;
        if (null == res || eResType.ERROR_SUCCESS != state) return false;

        // A failed use still returns true but applies nothing.
        if (UseItemResultCode.UseItemCode_OK != res.ResCode) return true;

        // Each resource is added only when its amount is positive.
        if (0 < res.AddGold)
        {
            ns.Single<GameInfo>.Instance.User.IncreaseGold(res.AddGold);
        }

        if (0 < res.AddStamina)
        {
            ns.Single<GameInfo>.Instance.User.IncreaseStamina(res.AddStamina);
        }

        if (0 < res.AddCash)
        {
            ns.Single<GameInfo>.Instance.User.IncreaseCash(res.AddCash);
        }

        if (0 < res.AddSkillPoint)
        {
            ns.Single<GameInfo>.Instance.Skill.SkillPoint += res.AddSkillPoint;
        }

        if (0 < res.AddConquestTicket)
        {
            ns.Single<GameInfo>.Instance.User.IncreaseConquestTicket(res.AddConquestTicket);
        }

        bool changedHeroLv = false;
        // Exp goes to the hero named by the request's HeroIDX when it is positive, and otherwise
        // to the user.
        if (0L < res.AddExp)
        {
            if (0 < req.HeroIDX)
            {
                HeroSlot heroSlot = ns.Single<GameInfo>.Instance.HeroInven.GetHero(req.HeroIDX);
                if (null != heroSlot)
                {
                    int prevHeroLv = heroSlot.Level;
                    heroSlot.AddExp(res.AddExp);
                    if (heroSlot.Level > prevHeroLv)
                    {
                        changedHeroLv = true;
                    }
                }
            }
            else
            {
                int prevLv = ns.Single<GameInfo>.Instance.User.Level;
                ns.Single<GameInfo>.Instance.User.IncreaseExp((int)res.AddExp);
                // A user level-up raises the LEVELUP achievement with the new level and sets
                // ChangeLv on the response object, so it can be read from the response after this
                // handler.
                if (ns.Single<GameInfo>.Instance.User.Level > prevLv)
                {
                    ns.Single<GameInfo>.Instance.MissionAchi.event_GoalRequiered(eGoalType.LEVELUP, ns.Single<GameInfo>.Instance.User.Level);
                    res.ChangeLv = true;
                }
            }
        }

        bool refreshHeroData = false;
        // Every changed item is added to the bag, and soul stones or hero enchant items mark hero
        // data for a refresh.
        if (null != res.ChangeInfo && 0 < res.ChangeInfo.Count)
        {
            int iTempCnt = res.ChangeInfo.Count;
            for (int n = 0; n < iTempCnt; n++)
            {
                Item mail = res.ChangeInfo[n];
                if (null == mail)
                {
                    continue;
                }
                eDetailItemType type = (eDetailItemType)mail.ItemType;
                if (eDetailItemType.SoulStone == type || eDetailItemType.HeroEnchant == type)
                {
                    refreshHeroData = true;
                }
                ns.Single<GameInfo>.Instance.ItemInven.AddItem(res.ChangeInfo[n]);
            }
        }

        // Consumption is taken from the request's UseInfo, with no type filter, unlike the
        // response-list loops in other handlers.
        if (null != req.UseInfo)
        {
            for (int n = 0; n < req.UseInfo.Count; ++n)
            {
                ItemUseData useData = req.UseInfo[n];
                if (null == useData)
                {
                    continue;
                }

                ItemSlot targetSlot = ns.Single<GameInfo>.Instance.ItemInven.GetItem_byItemID(useData.ItemID);
                if (null != targetSlot && false == targetSlot.IsEmpty())
                {
                    if (targetSlot.Amount > useData.Count)
                    {
                        targetSlot.Amount -= useData.Count;
                        // ReqSlot is set only when the slot keeps a positive amount. A removed
                        // slot leaves ReqSlot unset here.
                        res.ReqSlot = targetSlot;
                    }
                    else
                    {
                        ns.Single<GameInfo>.Instance.ItemInven.RemoveItem_byItemID(useData.ItemID);
                    }
                }
            }
        }

        // The sort and broadcast run once, when either a hero leveled up or a hero-related item
        // arrived.
        if (changedHeroLv || refreshHeroData)
        {
            ns.Single<GameInfo>.Instance.HeroInven.Sort();
            ns.Single<MessageSender>.Instance.SendMessage(eMessage.UpdateHeroInventory, null);
        }

        return true;
    }

    private bool response_ItemInfuse(REQ_BASE reqData, object resData, eResType state)
    {
        RES_ENCHANT_EQUIPMENT res = resData as RES_ENCHANT_EQUIPMENT;
        if (null == res || eResType.ERROR_SUCCESS != state) return false;
        REQ_ENCHANT_EQUIPMENT req = reqData as REQ_ENCHANT_EQUIPMENT;
        if (null == req) return false;
        // Only gold is updated, and the equipment itself is not changed here.
        ns.Single<GameInfo>.Instance.User.Gold = res.RemainGold;

        return true;
    }

    private bool response_ItemCombine(REQ_BASE reqData, object resData, eResType state)
    {
        RES_ITEM_COMBINE res = resData as RES_ITEM_COMBINE;
        if (null == res || eResType.ERROR_SUCCESS != state) return false;

        REQ_ITEM_COMBINE req = reqData as REQ_ITEM_COMBINE;
        if (null == req) return false;

        // Validates the response and the request, and changes nothing locally.
        return true;
    }

    private bool response_ItemUpgrade(REQ_BASE reqData, object resData, eResType state)
    {
        RES_UPGRADE_ITEM res = resData as RES_UPGRADE_ITEM;
        if (null == res || eResType.ERROR_SUCCESS != state) return false;

        REQ_UPGRADE_ITEM req = reqData as REQ_UPGRADE_ITEM;
        if (null == req) return false;

        // Gold is replaced, and then the used items are consumed through the inventory's UseItem.
        ns.Single<GameInfo>.Instance.User.Gold = res.RemainGold;

        if (null != res.UseList)
        {
            ns.Single<GameInfo>.Instance.ItemInven.UseItem(res.UseList);
        }

        return true;
    }







    public bool response_ItemSummon(REQ_BASE reqData, object resData, eResType state)
    {
        RES_SUMMON_ITEM res = resData as RES_SUMMON_ITEM;
        if (null == res || eResType.ERROR_SUCCESS != state) return false;

        // Validates only, and the summoned items are not added here.
        return true;
    }
    private bool response_MissionData(REQ_BASE reqData, object resData, eResType state)
    {
        RES_MISSION_LOAD res = resData as RES_MISSION_LOAD;
        if (null == res || eResType.ERROR_SUCCESS != state) return false;

        // The same load response is given to the time, achievement and event mission sets.
        ns.Single<GameInfo>.Instance.Missiont.Setup(res);
        ns.Single<GameInfo>.Instance.MissionAchi.Setup(res);
        ns.Single<GameInfo>.Instance.MissionEv.Setup(res);

        return true;
    }

    private bool response_MissionReward(REQ_BASE reqData, object resData, eResType state)
    {
        RES_MISSION_REWARD res = resData as RES_MISSION_REWARD;
        if (null == res || eResType.ERROR_SUCCESS != state) return false;

        REQ_MISSION_REWARD req = reqData as REQ_MISSION_REWARD;
        // The request's mission type chooses which set stores the ResCode, and an unknown type
        // stores none.
        switch (req.MissionType)
        {
            case (int)eMissionType.TIME:
                ns.Single<GameInfo>.Instance.Missiont.MissionResCode = res.ResCode;
                break;
            case (int)eMissionType.ACHIEVEMENT:
                ns.Single<GameInfo>.Instance.MissionAchi.MissionResCode = res.ResCode;
                break;
            case (int)eMissionType.EVENT:
                ns.Single<GameInfo>.Instance.MissionEv.MissionResCode = res.ResCode;
                break;
        }
        return true;
    }
    private bool response_PostList(REQ_BASE reqData, object resData, eResType state)
    {
        RES_POSTLIST res = resData as RES_POSTLIST;
        if (null == res || eResType.ERROR_SUCCESS != state) return false;

        // The list is passed by reference, so Setup_PostList may replace the response's list
        // field.
        ns.Single<GameInfo>.Instance.Post.Setup_PostList(ref res.PostList);

        return true;
    }

    private bool response_GetPostItem(REQ_BASE reqData, object resData, eResType state)
    {
        REQ_POSTITEMGET req = reqData as REQ_POSTITEMGET;
        if (null == req) return false;

        RES_POSTITEMGET res = resData as RES_POSTITEMGET;
        if (null == res || eResType.ERROR_SUCCESS != state) return false;

        // Point rewards go through ApplyPointItem, and item rewards through ApplyInvenItem with
        // the new-item alarm.
        if (null != res.PointData)
        {
            for (int n = 0; n < res.PointData.Count; ++n)
            {
                GameItemData pointData = res.PointData[n];
                if (null != pointData)
                {
                    ApplyPointItem((eDetailItemType)pointData.ItemType, pointData.ItemCount);
                }
            }
        }

        bool refreshHeroData = false;
        if (null != res.ChangeItem)
        {
            for (int n = 0; n < res.ChangeItem.Count; ++n)
            {
                Item mail = res.ChangeItem[n];
                if (null != mail)
                {
                    eDetailItemType type = (eDetailItemType)mail.ItemType;
                    if (eDetailItemType.SoulStone == type || eDetailItemType.HeroEnchant == type)
                    {
                        refreshHeroData = true;
                    }
                    ApplyInvenItem(mail);
                    ns.Single<GameInfo>.Instance.Alarm.AddNewItem(mail.ID);
                }
            }

            // The alarm is checked once after the loop, and the territory menu is updated only
            // when its manager exists.
            ns.Single<GameInfo>.Instance.Alarm.IsNewItem();
            if(TerritoryUIManager.Instance != null)
                TerritoryUIManager.Instance.territoryUIAccountMenu.SetAlarm();
        }

        // A positive shield time extends the conquest shield.
        if (0 < res.ShieldTime)
        {
            setShieldTime(res.ShieldTime);
        }

        // The claimed mail is removed whether or not anything was applied.
        ns.Single<GameInfo>.Instance.Post.RemovePost(res.RemovePost);

        if (refreshHeroData)
        {
            ns.Single<GameInfo>.Instance.HeroInven.Sort();
            ns.Single<MessageSender>.Instance.SendMessage(eMessage.UpdateHeroInventory, null);
        }

        return true;
    }

    /// <summary>
    /// Does nothing unless the shield time is still ahead. When it is, the existing shield task
    /// gets the new remainder and resumes. A shield that was off is announced before the flag is
    /// set.
    /// </summary>
    private void setShieldTime(long shieldTime)
    {
        // 보호시간 갱신. 타이머 업데이트
        long remainedTime = GameServer.Instance.GetRemainedTime(shieldTime);
        if (0L < remainedTime)
        {
            TimeTask shieldTimeTask = GameTimer.Instance.FindTask("ConquestShield");
            if (null != shieldTimeTask)
            {
                shieldTimeTask.Remained = remainedTime;
                shieldTimeTask.Resume();
            }

            if (false == ns.Single<GameInfo>.Instance.Conquest.Shield)
            {
                // 보호 상태가 아니었다면 보호상태를 실행하고 UI 상태 갱신을 전파.
                ns.Single<MessageSender>.Instance.SendMessage(eMessage.ConquestShieldStart);
                ns.Single<GameInfo>.Instance.Conquest.Shield = true;
            }
        }
    }

    /// <summary>
    /// Gold and cash are added directly. Stamina and conquest tickets stop their recharge timers
    /// once full. The other ticket types and any unlisted type change nothing.
    /// </summary>
    private void ApplyPointItem(eDetailItemType type, int amount)
    {
        switch (type)
        {
            case eDetailItemType.Gold:
                {
                    ns.Single<GameInfo>.Instance.User.IncreaseGold(amount);
                }
                break;

            case eDetailItemType.Cash:
                {
                    ns.Single<GameInfo>.Instance.User.IncreaseCash(amount);
                }
                break;

            case eDetailItemType.Stamina:
                {
                    ns.Single<GameInfo>.Instance.User.IncreaseStamina(amount);

                    if (ns.Single<GameInfo>.Instance.User.IsFullStamina)
                    {
                        GameTimer.Instance.Stop("Stamina");
                    }
                }
                break;

            case eDetailItemType.ConquestTicket:
                {
                    ns.Single<GameInfo>.Instance.User.IncreaseConquestTicket(amount);

                    if (ns.Single<GameInfo>.Instance.User.IsFreeRechargeFullConquestTicket)
                    {
                        GameTimer.Instance.Stop("ConquestTicket");
                    }
                }
                break;

            case eDetailItemType.ConquestTicketInven:
                { }
                break;

            case eDetailItemType.ChallengeTicket:
                { }
                break;

            case eDetailItemType.GuildBattleTicket:
                { }
                break;

            case eDetailItemType.GuildRaidTicket:
                { }
                break;
        }
    }

    /// <summary>
    /// The item is skipped when the item table has no entry for its index. With removeIfCountZero
    /// set and a count of 0 it is removed by ID, and otherwise it is added. Every caller shown uses
    /// the default, false.
    /// </summary>
    private void ApplyInvenItem(Item data, bool removeIfCountZero = false)
    {
        if (null == data) return;

        ItemInfo itemInfo = DbManager.Instance._data_Item_List.GetData(data.ItemIDX);
        if (null == itemInfo) return;

        if (removeIfCountZero && 0 == data.Count)
        {
            ns.Single<GameInfo>.Instance.ItemInven.RemoveItem_byItemID(data.ID);
            return;
        }

        ns.Single<GameInfo>.Instance.ItemInven.AddItem(data);
    }

    public bool response_RegisterCoupon(REQ_BASE reqData, object resData, eResType state)
    {
        RES_REGISTER_COUPON res = resData as RES_REGISTER_COUPON;
        if (null == res || eResType.ERROR_SUCCESS != state) return false;

        // Only ResCode 100 replaces cash with the server's value.
        if (res.ResCode == 100)
        {
            ns.Single<GameInfo>.Instance.User.Cash = res.LastCash;
        }

        return true;
    }

    public bool response_SocialInvite(REQ_BASE reqData, object resData, eResType state)
    {
        // The single invite response is read as RES_FRIEND_INVITE, the friend-invite type.
        var res = resData as RES_FRIEND_INVITE;
        if (null == res || eResType.ERROR_SUCCESS != state) return false;
        return true;
    }

    public bool response_SocialGroupInvite(REQ_BASE reqData, object resData, eResType state)
    {
        if (eResType.ERROR_SUCCESS != state) return false;
        return true;
    }

    private bool response_ItemBuy(REQ_BASE reqData, object resData, eResType state)
    {
        RES_SHOPITEMBUY res = resData as RES_SHOPITEMBUY;
        if (null == res || eResType.ERROR_SUCCESS != state) return false;

        // Only ResCode 100 flags new mail.
        if (res.ResCode == 100)
        {
            ns.Single<GameInfo>.Instance.Post.SetNewPost();
        }
        return true;
    }

    /// <summary>
    /// Mirrors ApplyPointItem, except that the conquest ticket case here changes nothing.
    /// </summary>
    private void ApplyShopPointItem(eDetailItemType type, int amount)
    {
        switch (type)
        {
            case eDetailItemType.Gold:
                {
                    ns.Single<GameInfo>.Instance.User.IncreaseGold(amount);
                }
                break;

            case eDetailItemType.Cash:
                {
                    ns.Single<GameInfo>.Instance.User.IncreaseCash(amount);
                }
                break;

            case eDetailItemType.Stamina:
                {
                    ns.Single<GameInfo>.Instance.User.IncreaseStamina(amount);

                    if (ns.Single<GameInfo>.Instance.User.IsFullStamina)
                    {
                        GameTimer.Instance.Stop("Stamina");
                    }
                }
                break;

            case eDetailItemType.ConquestTicket:
                { }
                break;

            case eDetailItemType.ChallengeTicket:
                { }
                break;

            case eDetailItemType.GuildBattleTicket:
                { }
                break;

            case eDetailItemType.GuildRaidTicket:
                { }
                break;
        }
    }

    /// <summary>
    /// Adds the items in list order after checking each item index against the item table.
    /// </summary>
    private void ApplyShopInvenItem(List<Item> datas)
    {
        if (null == datas) return;

        for (int i = 0; i < datas.Count; i++)
        {
            ItemInfo itemInfo = DbManager.Instance._data_Item_List.GetData(datas[i].ItemIDX);
            if (null == itemInfo) return;
            ns.Single<GameInfo>.Instance.ItemInven.AddItem(datas[i]);
        }
    }

    private bool response_SignItem(REQ_BASE reqData, object resData, eResType state)
    {
        RES_INAPP_SIGN res = resData as RES_INAPP_SIGN;
        // Validates the sign response only.
        if (null == res || eResType.ERROR_SUCCESS != state) return false;

        return true;
    }

    private bool response_VerifyItem(REQ_BASE reqData, object resData, eResType state)
    {
        RES_INAPP_VERIFY res = resData as RES_INAPP_VERIFY;
        if (null == res || eResType.ERROR_SUCCESS != state) return false;

        // The purchase-success text is shown through the ErrorMessage UI call.
        UIManager.Instance.ErrorMessage(StringUtil.GetString("Shop_BuySuccess2"));

        return true;
    }

    private bool response_ContentShopRefresh(REQ_BASE reqData, object resData, eResType state)
    {
        RES_CONTENTSHOP_REFRESH res = resData as RES_CONTENTSHOP_REFRESH;
        if (null == res || eResType.ERROR_SUCCESS != state) return false;

        // The single new entry is wrapped in a list for Setup. A null NewData returns false.
        if (res.NewData != null)
        {
            List<ContentShop> list = new List<ContentShop>();
            list.Add(res.NewData);

            ns.Single<GameInfo>.Instance.ContentShopDat.Setup(list);
            return true;
        }

        return false;
    }

    /// <summary>
    /// ResCode 100 subtracts the consumed materials. ResCode 0 replaces one shop entry with
    /// NewData, the same way the refresh handler does. Both return true, so the caller sees the
    /// ResCode; every other outcome returns false.
    /// </summary>
    private bool response_ContentShopBuy(REQ_BASE reqData, object resData, eResType state)
    {
        RES_CONTENTSHOP_BUY res = resData as RES_CONTENTSHOP_BUY;
        if (null == res || eResType.ERROR_SUCCESS != state) return false;

        if (res.ResCode == 100)
        {
            if (null != res.UseList && res.UseList.Count > 0)
            {
                for (int n = 0; n < res.UseList.Count; ++n)
                {
                    ItemUseData useData = res.UseList[n];
                    // Same filter and subtract-or-remove rule as the other consumption loops.
                    if (null == useData || 0 >= useData.ItemID || 0 >= useData.Count || ((int)eItemUseData_Type.AddItem != useData.Type))
                    {
                        continue;
                    }

                    ItemSlot targetSlot = ns.Single<GameInfo>.Instance.ItemInven.GetItem_byItemID(useData.ItemID);
                    if (null != targetSlot && false == targetSlot.IsEmpty() && targetSlot.Amount > useData.Count)
                    {
                        targetSlot.Amount -= useData.Count;
                    }
                    else
                    {
                        ns.Single<GameInfo>.Instance.ItemInven.RemoveItem_byItemID(useData.ItemID);
                    }
                }

            }
            return true;
        }
        else if(res.ResCode == 0)
        {
            List<ContentShop> list = new List<ContentShop>();
            list.Add(res.NewData);

            ns.Single<GameInfo>.Instance.ContentShopDat.Setup(list);
            return true;
        }

        return false;
    }

    private bool response_SkillLevelUp(REQ_BASE reqData, object resData, eResType state)
    {
        REQ_SKILL_LEVEL_UP req = reqData as REQ_SKILL_LEVEL_UP;
        if (null == req) return false;

        RES_SKILL_LEVEL_UP res = resData as RES_SKILL_LEVEL_UP;
        if (null == res || eResType.ERROR_SUCCESS != state) return false;

        // Gold and skill points are replaced with the server's values.
        ns.Single<GameInfo>.Instance.User.Gold = res.LastGold;
        ns.Single<GameInfo>.Instance.Skill.SkillPoint = res.LastSkillPt;

        HeroSlot hero = ns.Single<GameInfo>.Instance.HeroInven.GetHero_ByKey(req.HeroID);
        if (null != hero)
        {
            SkillSlot skill = hero.GetSkill(req.SkillIndex);
            if (null != skill)
            {
                // Example: level 5 with an enchant limit of 5 and a table max of 10 stays at 5.
                // The achievement event still fires when the level is clamped.
                int MaxLevel = DbManager.Instance._data_SkillLevel.GetMaxLevel();
                int EnchantLimitSkillLevel = DbManager.Instance._data_Hero_EnchantBase.GetLimitSkillLevel(hero.EnchantLevel);
                // 최대 레벨 제한.
                skill.Level = Mathf.Clamp(skill.Level + 1, (int)eSkillSlotLimit.MIN_SLOT_LEVEL, Mathf.Min(EnchantLimitSkillLevel, MaxLevel));

                ns.Single<GameInfo>.Instance.MissionAchi.event_GoalRequiered(eGoalType.ENCHANTSKILL);
            }
        }

        return true;
    }



    private bool response_ChargeSkillPoint(REQ_BASE reqData, object resData, eResType state)
    {
        // Only the status is checked before the response is read.
        if (eResType.ERROR_SUCCESS != state) return false;

        RES_SKILL_POINT_CHARGE res = resData as RES_SKILL_POINT_CHARGE;

        // The cost uses the buy count before it is incremented, and the skill point total is
        // replaced with the server's value.
        int remainBuyCount = ns.Single<GameInfo>.Instance.Skill.SkillPointBuyCount;

        int cash = DbManager.Instance._data_BuyCountCost.GetChargeSkillPointCost(remainBuyCount);
        ns.Single<GameInfo>.Instance.User.DecreaseCash(cash);

        ns.Single<GameInfo>.Instance.Skill.SkillPoint = res.SkillPoint;
        ns.Single<GameInfo>.Instance.Skill.SkillPointBuyCount++;

        return true;
    }

    private bool response_StartSocketGathering(REQ_BASE reqData, object resData, eResType state)
    {
        RES_START_SOCKET_GATHERING res = resData as RES_START_SOCKET_GATHERING;
        if (null == res || eResType.ERROR_SUCCESS != state) return false;

        REQ_START_SOCKET_GATHERING req = reqData as REQ_START_SOCKET_GATHERING;
        if (null == req) return false;

        // The new slot is set up before the gathering timer is registered again.
        ns.Single<GameInfo>.Instance.socketGathering.SetupSocketGathering(res.NewSlot);
        ns.Single<GameInfo>.Instance.socketGathering.RegisterSocketGatheringTimer();

        UIManager.Instance.LineMessage("각인석채집 등록이 완료되었습니다.");
        return true;
    }

    private bool response_EndSocketGathering(REQ_BASE reqData, object resData, eResType state)
    {
        RES_END_SOCKET_GATHERING res = resData as RES_END_SOCKET_GATHERING;
        if (null == res || eResType.ERROR_SUCCESS != state) return false;

        REQ_END_SOCKET_GATHERING req = reqData as REQ_END_SOCKET_GATHERING;
        if (null == req) return false;

        // The slot is removed and the gathering data updated before the reward is counted.
        ns.Single<GameInfo>.Instance.socketGathering.RemoveSlot(req.SlotNum);
        ns.Single<GameInfo>.Instance.socketGathering.UpdateData();
        // The current amount of the first reward's item kind is stored in _cAmount before any
        // reward is added, so it holds the count from before this collection. The code indexes the
        // first reward directly.
        ns.Single<GameInfo>.Instance.ItemInven.GetAmount_ByItemIndex(res.SocketItemList[0].ItemIDX, out ns.Single<GameInfo>.Instance.socketGathering._cAmount);

        UIManager.Instance.LineMessage("각인석채집이 완료되었습니다.");
        // Each reward is added, and one GETSOCKETSTONE goal event fires per list entry.
        for (int i = 0; i < res.SocketItemList.Count; i++)
        {
            ns.Single<GameInfo>.Instance.ItemInven.AddItem(res.SocketItemList[i]);
            ns.Single<GameInfo>.Instance.MissionAchi.event_GoalRequiered(eGoalType.GETSOCKETSTONE);
        }

        return true;
    }

    private bool response_SocketCombine(REQ_BASE reqData, object resData, eResType state)
    {
        RES_COMBINE_SOCKET res = resData as RES_COMBINE_SOCKET;
        if (null == res || eResType.ERROR_SUCCESS != state) return false;

        // Results are added first, then the consumed items are subtracted, and then gold is
        // replaced.
        if (null != res.AddedItemList)
        {
            for (int n = 0; n < res.AddedItemList.Count; ++n)
            {
                Item mail = res.AddedItemList[n];
                if (null != mail)
                {
                    ApplyInvenItem(mail);
                }
            }
        }

        if (null != res.UseList)
        {
            for (int n = 0; n < res.UseList.Count; ++n)
            {
                ItemUseData useData = res.UseList[n];
                if (null == useData || 0 >= useData.ItemID || 0 >= useData.Count || ((int)eItemUseData_Type.AddItem != useData.Type))
                {
                    continue;
                }

                ItemSlot targetSlot = ns.Single<GameInfo>.Instance.ItemInven.GetItem_byItemID(useData.ItemID);
                if (null != targetSlot && false == targetSlot.IsEmpty() && targetSlot.Amount > useData.Count)
                {
                    targetSlot.Amount -= useData.Count;
                }
                else
                {
                    ns.Single<GameInfo>.Instance.ItemInven.RemoveItem_byItemID(useData.ItemID);
                }
            }
        }

        ns.Single<GameInfo>.Instance.User.Gold = res.RemainGold;

        return true;
    }

    private bool response_AttachSocket(REQ_BASE reqData, object resData, eResType state)
    {
        REQ_ATTACH_SOCKET req = reqData as REQ_ATTACH_SOCKET;
        if (null == req) return false;

        RES_ATTACH_SOCKET res = resData as RES_ATTACH_SOCKET;
        if (null == res || eResType.ERROR_SUCCESS != state) return false;

        // The socket is found in the bag. The target is equipped on a hero when HeroID is
        // positive, and otherwise it is a bag item.
        var socketSlot = ns.Single<GameInfo>.Instance.ItemInven.GetItem_byItemID(req.SocketItemID);
        ItemSlot targetSlot = null;

        if (0 < req.HeroID)
        {
            HeroSlot heroSlot = ns.Single<GameInfo>.Instance.HeroInven.GetHero_ByKey(req.HeroID);
            if (null != heroSlot && false == heroSlot.IsEmpty())
            {
                targetSlot = heroSlot.GetEquipItem_ByID(req.EquipmentItemID);
            }
        }
        else
        {
            targetSlot = ns.Single<GameInfo>.Instance.ItemInven.GetItem_byItemID(req.EquipmentItemID);
        }

        // The socket is attached only when both slots exist and are non-empty. Its stack drops by
        // one, or the slot is removed at 1. The method returns true either way.
        if (null != targetSlot && false == targetSlot.IsEmpty() && null != socketSlot && false == socketSlot.IsEmpty())
        {
            targetSlot.SetSocketAt(socketSlot, req.SlotNum);
            if (socketSlot.Amount > 1)
            {
                socketSlot.Amount -= 1;
            }
            else
            {
                ns.Single<GameInfo>.Instance.ItemInven.RemoveItem_byItemID(socketSlot.ItemID);
            }
        }
        return true;
    }

    private bool response_TcpServerInfo(REQ_BASE reqData, object resData, eResType state)
    {
        RES_TCP_SERVER_INFO res = resData as RES_TCP_SERVER_INFO;

        // Also fails when the response's Data string is empty.
        if (null == res || string.IsNullOrEmpty(res.Data) || eResType.ERROR_SUCCESS != state)
        {
            return false;
        }

        return true;
    }

    private bool response_SyncData(REQ_BASE reqData, object resData, eResType state)
    {
        RES_SYNC res = resData as RES_SYNC;

        if (null == res || eResType.ERROR_SUCCESS != state)
        {
            return false;
        }

        eDataSyncType syncType = (eDataSyncType)res.SyncType;
        // Only S_FAIR_TODAY_TYPE is applied, by parsing the string into the arena weekday type.
        // Other types are ignored and still return true.
        switch (syncType)
        {
            case eDataSyncType.S_FAIR_TODAY_TYPE:
                {
                    ns.Single<GameInfo>.Instance.Arena.SetWeekDayType(StringUtil.ConvertToInt32(res.SyncData));
                }
                break;
            default:
                {}
                break;
        }

        return true;
    }

    private bool response_StartTrade(REQ_BASE reqData, object resData, eResType state)
    {
        RES_START_TRADE res = resData as RES_START_TRADE;
        // Only the response type is checked, and the status is not consulted.
        if (null == res) return false;

        return true;
    }

    public bool response_Tutorial(REQ_BASE reqData, object resData, eResType state)
    {
        RES_TUTORIAL res = resData as RES_TUTORIAL;
        // Validates only.
        if (null == res || eResType.ERROR_SUCCESS != state) return false;

        return true;
    }

    /// <summary>
    /// Holds the server timestamps that arrive in login and game-data responses until the TIME
    /// response turns them into timers. Each field starts at zero.
    /// </summary>
    private class LoginTimeData
    {
        public long StaminaRefreshTime { get; set; }
        public long SkillPointRefreshTime { get; set; }
        public long ConquestShieldTime { get; set; }
        public long ConquestDailyResetTime { get; set; }
        public long PlayTimeEventResetTime { get; set; }
        public long ConquestTicketRefreshTime { get; set; }

        /// <summary>
        /// Calls Clear, so a new record starts with every timestamp at zero.
        /// </summary>
        public LoginTimeData()
        {
            Clear();
        }

        /// <summary>
        /// Resets all six timestamps. Both login handlers call it before validating their response.
        /// </summary>
        public void Clear()
        {
            StaminaRefreshTime = 0;
            SkillPointRefreshTime = 0;
            ConquestShieldTime = 0;
            ConquestDailyResetTime = 0;
            PlayTimeEventResetTime = 0;
            ConquestTicketRefreshTime = 0;
        }
    }
}
