using System;
using System.Collections.Generic;
using UnityEngine;

using eNetData.Common;
using ns;

/// <summary>
/// Offline replacement for HttpRequest. It answers each request url from a table of local creators
/// filled in Initialize. Responses are fixed sample data, partly shaped by what the client already
/// holds in GameInfo, the DbManager tables and GameServer time. The key counters live in the
/// instance, so keys are unique only within one instance.
/// </summary>
public class HttpRequest_Dummy : HttpRequest
{
    /// <summary>
    /// A creator receives the raw request and returns the packed response, or null to signal
    /// failure to Request.
    /// </summary>
    private delegate eNetData.Common.RES_BASE DummyDataCreator(eNetData.Common.REQ_DATA data);

    private Dictionary<eNetData.Common.eHttpRequestUrl, DummyDataCreator> _creators = new Dictionary<eNetData.Common.eHttpRequestUrl, DummyDataCreator>();

    /// <summary>
    /// Hero keys start at 1 and only grow, per instance. Each GetGameData HERO call issues new keys
    /// and never reuses earlier ones.
    /// </summary>
    private long _nextHeroKey = 1;

    /// <summary>
    /// One counter serves hero equipment, inventory, post attachments and shop purchases, so no two
    /// items from one instance share an ID.
    /// </summary>
    private long _nextItemKey = 1;

    /// <summary>
    /// The lobby/chat TCP server's address as "host:port", set by a test; empty means no TCP server.
    /// </summary>
    public static string TcpServerSetting = string.Empty;

    public HttpRequest_Dummy()
    {

    }

    public override void Initialize(MonoBehaviour obj)
    {
        // Dictionary.Add throws on a repeated key, so a second Initialize call must not register
        // again. This guard fills the table once per instance, with exactly one creator per url.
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
            // guild
            _creators.Add(eHttpRequestUrl.WcSearchGuild, dummy_SearchGuild);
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
        }
    }

    public override void Update()
    {

    }

    /// <summary>
    /// Answers synchronously: the callback runs before Request returns, and its third argument is
    /// always 0.0f. A null payload, a url with no registered creator, or a creator that returns
    /// null all reach the callback as a null response with ERROR_FAIL. With no callback, the result
    /// is dropped.
    /// </summary>
    public override void Request(eHttpRequestUrl url, eNetData.Common.REQ_DATA data, HttpResponseCallback cb)
    {
        eNetData.Common.RES_BASE res = null;

        if (data != null)
        {
            DummyDataCreator creator = null;
            if (_creators.TryGetValue(url, out creator))
            {
                res = creator(data);
            }
        }

        if (cb != null)
        {
            // The result is ERROR_FAIL unless a creator produced a response; in that case the
            // response's own ResType is passed on.
            eResType resType = eResType.ERROR_FAIL;
            if (res != null)
            {
                resType = res.ResType;
            }

            cb(res, resType, 0.0f);
        }
    }

    /// <summary>
    /// Returns the current key and then advances it, so the first hero gets 1 and the next gets 2.
    /// </summary>
    private long CreateHeroKey()
    {
        long result = _nextHeroKey;
        _nextHeroKey += 1;
        return result;
    }

    private long CreateItemKey()
    {
        long result = _nextItemKey;
        _nextItemKey += 1;
        return result;
    }

    /// <summary>
    /// Wraps a response object into a RES_BASE with the given result codes. Null data gives a null
    /// RES_BASE, which Request reports as ERROR_FAIL. That is why handlers with no response body
    /// pass a new placeholder object instead of null.
    /// </summary>
    private eNetData.Common.RES_BASE Pack(object data, eNetData.Common.eResType res1 = eResType.ERROR_SUCCESS, eNetData.Common.eSubResType res2 = default(eNetData.Common.eSubResType))
    {
        eNetData.Common.RES_BASE res = null;

        if (data != null)
        {
            res = new eNetData.Common.RES_BASE();
            res.ResData = HttpData.Pack(data);
            res.ResType = res1;
            res.SubResType = res2;
        }

        return res;
    }

    /// <summary>
    /// Null request data gives null, which every handler treats as failure.
    /// </summary>
    private T Unpack<T>(eNetData.Common.REQ_DATA data) where T : class
    {
        if (data != null)
        {
            return HttpData.Unpack<T>(data.Data);
        }

        return null;
    }

    /// <summary>
    /// Builds the fresh profile used by both join and login, with fixed starting resources: 250000
    /// gold, 5 social points, 10 skill points, level 5, 10000 stamina and tutorial step 0.
    /// </summary>
    private eNetData.Common.UserData CreateUserData(string name = null)
    {
        eNetData.Common.UserData newData = new eNetData.Common.UserData();

        newData.EnablePush = true;
        newData.Exp = 0;
        newData.Gold = 250000;
        newData.SocialPoint = 5;
        newData.SkillPoint = 10;
        newData.Level = 5;
        newData.Tutorial = 0;
        newData.Stamina = 10000;
        newData.GameID = "DummyGameID";
        newData.AuthTokenG = "DummyGameToken";

        // A null or empty name falls back to TestUser plus a random number. The int overload of
        // Range excludes its upper bound, so the suffix lies in 1..9998.
        if (string.IsNullOrEmpty(name) == false)
        {
            newData.Name = name;
        }
        else
        {
            newData.Name = string.Format("TestUser{0}", UnityEngine.Random.Range(1, 9999));
        }

        return newData;
    }

    /// <summary>
    /// Does nothing on null. The cash, ID and token values are the same on every call; only the
    /// name varies.
    /// </summary>
    private void SetLoginData(eNetData.Common.RES_LOGIN data, string name = null)
    {
        if (data == null)
        {
            return;
        }

        data.Cash = 500000;
        data.UserID = "DummyUserID";
        data.AuthToken = "DummyUserToken";
        data.User = CreateUserData(name);
    }

    // 아이디만 가지고 회원가입 여부 확인한다.
    private eNetData.Common.RES_BASE dummy_IsMember(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_ISMEMBER req = Unpack<eNetData.Common.REQ_ISMEMBER>(data);

        if (req == null)
        {
            return null;
        }

        eNetData.Common.RES_ISMEMBER dummy = new eNetData.Common.RES_ISMEMBER();
        // The offline server logs in any id (see dummy_Login), so every id it is asked about is a member.
        dummy.ResCode = 1;

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    // 신규 유저 가입하기
    private eNetData.Common.RES_BASE dummy_Join(eNetData.Common.REQ_DATA data)
    {
        // An empty name rejects the join outright. The name given becomes the profile name.
        eNetData.Common.REQ_JOIN req = Unpack<eNetData.Common.REQ_JOIN>(data);

        if (req == null || string.IsNullOrEmpty(req.Name) == true)
        {
            return null;
        }

        eNetData.Common.RES_JOIN dummy = new eNetData.Common.RES_JOIN();
        SetLoginData(dummy, req.Name);

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_Login(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_LOGIN req = Unpack<eNetData.Common.REQ_LOGIN>(data);

        if (req == null)
        {
            return null;
        }

        // Login ignores the request fields and always gets a randomly named profile.
        eNetData.Common.RES_LOGIN dummy = new eNetData.Common.RES_LOGIN();
        SetLoginData(dummy);

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    /// <summary>
    /// The requested type is echoed into the response. A type with no case below still succeeds,
    /// but with no ResData set.
    /// </summary>
    private eNetData.Common.RES_BASE dummy_GetGameData(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_GET_GAME_DATA req = Unpack<eNetData.Common.REQ_GET_GAME_DATA>(data);

        if (req == null)
        {
            return null;
        }

        eNetData.Common.RES_GET_GAME_DATA dummy = new eNetData.Common.RES_GET_GAME_DATA();
        dummy.Type = req.Type;

        eNetData.Common.eGetGameDataType type = (eNetData.Common.eGetGameDataType)req.Type;

        switch (type)
        {
            case eNetData.Common.eGetGameDataType.HERO:
                {
                    eNetData.Common.HeroData heroData = new eNetData.Common.HeroData();
                    heroData.ListHero = new List<eNetData.Common.Hero>();
                    heroData.ListDeck = new List<eNetData.Common.Deck>();

                    // Each hero takes one item of each slot kind from these pairs, alternating:
                    // heroes 1, 3 and 5 get the first entry, and heroes 2, 4 and 6 get the second.
                    int[] weaponDummy = { 31101, 31201 };
                    int[] armorDummy = { 32101, 32201 };
                    int[] ringDummy = { 33101, 33201 };
                    int[] helmetDummy = { 34101, 34201 };

                    // Six heroes, so a first call issues hero keys 1..6 and item keys 1..24, four
                    // per hero.
                    int[] dummyHeroIndex = { 1001, 3001, 3002, 5002, 1003, 1002 };
                    int[] dummyPositionX = { 2, 1, 3, 0, 4 };
                    int[] dummyPositionY = { 0, 1, 1, 2, 2 };

                    int weaponIndex = 0;
                    int armorIndex = 0;
                    int ringIndex = 0;
                    int helmetIndex = 0;

                    for (int ii = 0; ii < dummyHeroIndex.Length; ++ii)
                    {
                        eNetData.Common.Hero newHero = new eNetData.Common.Hero();
                        newHero.ID = CreateHeroKey();
                        newHero.HeroIDX = dummyHeroIndex[ii];
                        // The int Range excludes its upper bound, so the level is 1..9 and the
                        // enchant level is 0..4.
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

                        eNetData.Common.Item newWeapon = new eNetData.Common.Item();
                        newWeapon.ID = CreateItemKey();
                        newWeapon.ItemIDX = weaponDummy[weaponIndex];
                        weaponIndex = ((weaponIndex + 1) % weaponDummy.Length);
                        newWeapon.Count = 1;
                        newWeapon.Grade = 1;
                        newWeapon.EnchantLevel = 1;
                        newWeapon.SocketNum = 0;
                        newWeapon.StatList = new List<eNetData.Common.ItemStatData>();

                        eNetData.Common.Item newArmor = new eNetData.Common.Item();
                        newArmor.ID = CreateItemKey();
                        newArmor.ItemIDX = armorDummy[armorIndex];
                        armorIndex = ((armorIndex + 1) % armorDummy.Length);
                        newArmor.Count = 1;
                        newArmor.Grade = 1;
                        newArmor.EnchantLevel = 1;
                        newArmor.SocketNum = 0;
                        newArmor.StatList = new List<eNetData.Common.ItemStatData>();

                        eNetData.Common.Item newRing = new eNetData.Common.Item();
                        newRing.ID = CreateItemKey();
                        newRing.ItemIDX = ringDummy[ringIndex];
                        ringIndex = ((ringIndex + 1) % ringDummy.Length);
                        newRing.Count = 1;
                        newRing.Grade = 1;
                        newRing.EnchantLevel = 1;
                        newRing.SocketNum = 0;
                        newRing.StatList = new List<eNetData.Common.ItemStatData>();

                        eNetData.Common.Item newHelmet = new eNetData.Common.Item();
                        newHelmet.ID = CreateItemKey();
                        newHelmet.ItemIDX = helmetDummy[helmetIndex];
                        helmetIndex = ((helmetIndex + 1) % helmetDummy.Length);
                        newHelmet.Count = 1;
                        newHelmet.Grade = 1;
                        newHelmet.EnchantLevel = 1;
                        newHelmet.SocketNum = 0;
                        newHelmet.StatList = new List<eNetData.Common.ItemStatData>();

                        // Slots are filled in the order weapon, armor, ring, helmet.
                        newHero.ItemSlot.Add(newWeapon);
                        newHero.ItemSlot.Add(newArmor);
                        newHero.ItemSlot.Add(newRing);
                        newHero.ItemSlot.Add(newHelmet);

                        heroData.ListHero.Add(newHero);
                    }

                    // This index runs across all three decks without resetting, so each deck
                    // starts where the last one stopped. With six heroes and five places per deck,
                    // deck 0 gets 1001, 3001, 3002, 5002, 1003; deck 1 gets 1002, 1001, 3001,
                    // 3002, 5002; deck 2 gets 1003, 1002, 1001, 3001, 3002.
                    int heroDummyIndex = 0;
                    for (int ii = 0; ii < 3; ++ii)
                    {
                        eNetData.Common.Deck newDeck = new eNetData.Common.Deck();
                        // Decks are numbered 0, 1 and 2 in ContentsNo.
                        newDeck.ContentsNo = ii;
                        newDeck.ListHero = new List<eNetData.Common.DeckHero>();

                        for (int jj = 0; jj < 5; ++jj)
                        {
                            // Ends the deck early if a position table holds fewer than five
                            // entries. Entry jj pairs X with Y, so the two tables must stay the
                            // same length.
                            if (jj >= dummyPositionX.Length || jj >= dummyPositionY.Length)
                            {
                                break;
                            }

                            eNetData.Common.DeckHero deckHero = new eNetData.Common.DeckHero();
                            // DeckHero refers to a hero by its table index, not by the
                            // per-instance key issued above.
                            deckHero.HeroIndex = dummyHeroIndex[heroDummyIndex];
                            deckHero.HP = 0;
                            deckHero.PositionX = dummyPositionX[jj];
                            deckHero.PositionY = dummyPositionY[jj];

                            newDeck.ListHero.Add(deckHero);

                            heroDummyIndex = ((heroDummyIndex + 1) % dummyHeroIndex.Length);
                        }

                        heroData.ListDeck.Add(newDeck);
                    }

                    dummy.ResData1 = NSJson.Serialize(heroData);
                }
                break;
            case eNetData.Common.eGetGameDataType.ITEM:
                {
                    eNetData.Common.Inventory inventoryData = new eNetData.Common.Inventory();
                    inventoryData.Size = 30;
                    inventoryData.ListItem = new List<eNetData.Common.Item>();

                    int[] dummyItemIndex =
                    {
                        31101, 31201, 32101, 32201, 33101, 34201,
                        22052, 22071, 22090,
                    };

                    // Indices with no row in the item table are skipped, so the inventory may hold
                    // fewer than nine items. Size stays 30 either way.
                    for (int ii = 0; ii < dummyItemIndex.Length; ++ii)
                    {
                        ItemInfo itemInfo = DbManager.Instance._data_Item_List.GetData(dummyItemIndex[ii]);

                        if (itemInfo == null)
                        {
                            continue;
                        }

                        eNetData.Common.Item item = new eNetData.Common.Item();
                        item.ID = CreateItemKey();
                        item.ItemIDX = itemInfo.index;
                        // The count comes from the int Range with an exclusive upper bound, giving
                        // 1..limit_stack-1 when limit_stack is above 1.
                        item.Count = UnityEngine.Random.Range(1, itemInfo.limit_stack);
                        item.EnchantLevel = 1;

                        inventoryData.ListItem.Add(item);
                    }

                    dummy.ResData1 = NSJson.Serialize(inventoryData);
                }
                break;
            case eNetData.Common.eGetGameDataType.DUNGEON:
                {
                    eNetData.Common.SendDungeonInfo dungeonData = new eNetData.Common.SendDungeonInfo();
                    dungeonData.Field_List = new List<eNetData.Common.FieldState>();
                    dungeonData.Dungeon_List = new List<eNetData.Common.DungeonState>();
                    dungeonData.RewardState = new eNetData.Common.DungeonRewardData();

                    dummy.ResData1 = NSJson.Serialize(dungeonData);
                }
                break;
            case eNetData.Common.eGetGameDataType.ARENA:
                {
                    eNetData.Common.ArenaData arenaData = new eNetData.Common.ArenaData();
                    arenaData.TitleCode = 1;
                    arenaData.SuccessiveWin = 5;
                    arenaData.Rank = 1;
                    arenaData.Score = 100;
                    arenaData.Win = 5;
                    arenaData.Lose = 2;
                    arenaData.Rate = 0;
                    // Reads the current user from GameInfo, so that user must be set before this
                    // type is requested. ARENA and ARENA_FAIR send identical data.
                    arenaData.GameID = Single<GameInfo>.Instance.User.GameID;
                    arenaData.Name = Single<GameInfo>.Instance.User.UserName;
                    arenaData.Temp = "temp";

                    dummy.ResData1 = NSJson.Serialize(arenaData);
                }
                break;
            case eNetData.Common.eGetGameDataType.ARENA_FAIR:
                {
                    eNetData.Common.ArenaData arenaData = new eNetData.Common.ArenaData();
                    arenaData.TitleCode = 1;
                    arenaData.SuccessiveWin = 5;
                    arenaData.Rank = 1;
                    arenaData.Score = 100;
                    arenaData.Win = 5;
                    arenaData.Lose = 2;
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

                    dummy.ResData1 = NSJson.Serialize(conquestData);
                    dummy.ResData2 = NSJson.Serialize(rankData);
                }
                break;
            case eNetData.Common.eGetGameDataType.CONQUEST_MAP:
                {
                    List<eNetData.Common.ConquestMapData> mapList = new List<eNetData.Common.ConquestMapData>();

                    dummy.ResData1 = NSJson.Serialize(mapList);
                }
                break;
            case eNetData.Common.eGetGameDataType.CONQUEST_MAP_PLUNDER:
                {
                    List<eNetData.Common.ConquestMapPlunderData> plunderList = new List<eNetData.Common.ConquestMapPlunderData>();

                    dummy.ResData1 = NSJson.Serialize(plunderList);
                }
                break;
            case eNetData.Common.eGetGameDataType.CONQUEST_LOG:
                {
                    List<eNetData.Common.ConquestBattleLog> battleLogList = new List<eNetData.Common.ConquestBattleLog>();

                    dummy.ResData1 = NSJson.Serialize(battleLogList);
                }
                break;
            case eNetData.Common.eGetGameDataType.CONQUEST_SEASON:
                {
                    eNetData.Common.SeasonData seasonData = new eNetData.Common.SeasonData();

                    dummy.ResData1 = NSJson.Serialize(seasonData);
                }
                break;
            case eNetData.Common.eGetGameDataType.CONTENT_SHOP:
                {
                    eNetData.Common.GameDataArray<eNetData.Common.ContentShop> contentShopData = new eNetData.Common.GameDataArray<eNetData.Common.ContentShop>();
                    contentShopData.DataList = new List<eNetData.Common.ContentShop>();

                    dummy.ResData1 = NSJson.Serialize(contentShopData);
                }
                break;
            case eNetData.Common.eGetGameDataType.VIP:
                {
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
                    socialData.DailyTs = 0;
                    socialData.DailyInvite = 100;
                    socialData.TotalInvite = 10;
                    socialData.DeleteCount = 9;

                    dummy.ResData1 = NSJson.Serialize(socialData);
                }
                break;
            case eNetData.Common.eGetGameDataType.FRIEND:
                {
                    int[] dummyMasterIndex = { 1001, 3001, 3002, 5002, 1003, 1002 };

                    eNetData.Common.GameDataArray<eNetData.Common.FriendData> friendData = new eNetData.Common.GameDataArray<eNetData.Common.FriendData>();
                    eNetData.Common.GameDataArray<eNetData.Common.FriendInvite> inviteData = new eNetData.Common.GameDataArray<eNetData.Common.FriendInvite>();

                    friendData.DataList = new List<eNetData.Common.FriendData>();
                    inviteData.DataList = new List<eNetData.Common.FriendInvite>();

                    // Ten friends: levels 10..19, CGrade 1..10, game IDs "10000" to "10009", and
                    // names GameFriend_1 to GameFriend_10. MasterIDX cycles through the six
                    // indices, so the seventh friend starts again at 1001.
                    for (int ii = 0; ii < 10; ++ii)
                    {
                        eNetData.Common.FriendData buffData = new eNetData.Common.FriendData();
                        buffData.Level = 10 + ii;
                        buffData.FriendType = 12;
                        buffData.MasterIDX = dummyMasterIndex[ii % dummyMasterIndex.Length];
                        buffData.CGrade = 1 + ii;
                        buffData.PresentTime = 0;
                        buffData.LastLoginTime = 0;
                        buffData.LastSummonTime = 0;
                        buffData.FriendGameID = (10000 + ii).ToString();
                        buffData.FriendName = string.Format("GameFriend_{0}", ii + 1);

                        friendData.DataList.Add(buffData);
                    }

                    // Five pending invites: game IDs "20000" to "20004", levels 5..9, and CGrade
                    // falling from 20 to 16.
                    for (int ii = 0; ii < 5; ++ii)
                    {
                        eNetData.Common.FriendInvite inviteUser = new eNetData.Common.FriendInvite();
                        inviteUser.FriendGameID = (20000 + ii).ToString();
                        inviteUser.FriendName = string.Format("RequestUser_{0}", ii + 1);
                        inviteUser.Level = 5 + ii;
                        inviteUser.MasterIDX = dummyMasterIndex[ii % dummyMasterIndex.Length];
                        inviteUser.CGrade = 20 - ii;
                        inviteUser.InviteTs = 0;

                        inviteData.DataList.Add(inviteUser);
                    }

                    dummy.ResData1 = NSJson.Serialize(friendData);
                    dummy.ResData2 = NSJson.Serialize(inviteData);
                }
                break;
            case eNetData.Common.eGetGameDataType.ITEM_SUMMON:
                {
                    eNetData.Common.ItemSummonData itemSummonData = new eNetData.Common.ItemSummonData();
                    // This type writes the empty summon data straight into GameInfo and leaves
                    // ResData1 unset.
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
                    Package1.BuyCount = 1;
                    Package1.CStep = new List<int>();
                    Package1.CStep.Add(1);
                    growthPackage.DataList.Add(Package1);

                    dummy.ResData1 = NSJson.Serialize(growthPackage);
                }
                break;
            case eNetData.Common.eGetGameDataType.GUILD_REQUEST:
                {
                    // The requests to join the own guild that it holds, with the requesters.
                    eNetData.Common.GameDataArray<eNetData.Common.GuildRequest> requests = new eNetData.Common.GameDataArray<eNetData.Common.GuildRequest>();
                    eNetData.Common.GameDataArray<eNetData.Common.GuildUserInfo> users = new eNetData.Common.GameDataArray<eNetData.Common.GuildUserInfo>();
                    requests.DataList = Single<GameInfo>.Instance.MyGuild.GuildRequestList;
                    users.DataList = Single<GameInfo>.Instance.MyGuild.GuildRequestUserList;

                    dummy.ResData1 = NSJson.Serialize(requests);
                    dummy.ResData2 = NSJson.Serialize(users);
                }
                break;
            case eNetData.Common.eGetGameDataType.TIME:
                {
                    eNetData.Common.TimeData timeData = new eNetData.Common.TimeData();
                    timeData.TimeTable = new Dictionary<string, long>();
                    // All four timers are sent as 0.
                    timeData.TimeTable.Add("SERVER_TIME", 0);
                    timeData.TimeTable.Add("STAMINA_CHARGE", 0);
                    timeData.TimeTable.Add("ARENA_CHARGE", 0);
                    timeData.TimeTable.Add("CHARGE_SKILL_POINT", 0);

                    dummy.ResData1 = NSJson.Serialize(timeData);
                }
                break;
        }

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
        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_Withdraw(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_WITHDRAW req = Unpack<eNetData.Common.REQ_WITHDRAW>(data);

        if (req == null)
        {
            return null;
        }

        // No response body is needed here. Pack returns null for null data, so this placeholder
        // object keeps the request reported as a success.
        UnityEngine.Object dummy = new UnityEngine.Object();

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_GameOption(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_GAME_OPTION req = Unpack<eNetData.Common.REQ_GAME_OPTION>(data);

        if (req == null)
        {
            return null;
        }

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

        eNetData.Common.RES_ENTER_DUNGEON dummy = new eNetData.Common.RES_ENTER_DUNGEON();
        // The same battle key is sent for every dungeon entry.
        dummy.BattleKey = "123456789";

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_LeaveDungeon(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_LEAVE_DUNGEON req = Unpack<eNetData.Common.REQ_LEAVE_DUNGEON>(data);

        if (req == null)
        {
            return null;
        }

        eNetData.Common.RES_LEAVE_DUNGEON dummy = new eNetData.Common.RES_LEAVE_DUNGEON();

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_InitClearCount(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_INIT_CLEARCOUNT req = Unpack<eNetData.Common.REQ_INIT_CLEARCOUNT>(data);

        if (req == null)
        {
            return null;
        }

        eNetData.Common.RES_INIT_CLEARCOUNT res = new eNetData.Common.RES_INIT_CLEARCOUNT();
        res.ResCode = 3;

        return Pack(res, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_UseAutoClear(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_USE_AUTOCLEAR req = Unpack<eNetData.Common.REQ_USE_AUTOCLEAR>(data);

        if (req == null)
        {
            return null;
        }

        eNetData.Common.RES_LEAVE_DUNGEON dummy = new eNetData.Common.RES_LEAVE_DUNGEON();

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_DungeonClearPointReward(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_DUNGEON_CLEAR_POINT_REWARD req = Unpack<eNetData.Common.REQ_DUNGEON_CLEAR_POINT_REWARD>(data);

        if (req == null)
        {
            return null;
        }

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
        // DayOfWeek casts to 0 for Sunday through 6 for Saturday, taken from the device's local
        // date.
        dummy.Day = (int)(System.DateTime.Today.DayOfWeek);

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_ArenaMatchCheck(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_ARENA_MATCH_CHECK req = Unpack<eNetData.Common.REQ_ARENA_MATCH_CHECK>(data);

        if (req == null)
        {
            return null;
        }

        eNetData.Common.RES_ARENA_MATCH_CHECK dummy = new eNetData.Common.RES_ARENA_MATCH_CHECK();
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

        // Only RankType 1 with SubType 0 or 1 fills the list. Any other combination returns an
        // empty ranking as a success.
        if (req.RankType == 1)
        {
            // 아레나 랭킹
            if (req.SubType == 0)
            {
                // One entry per rank from MinRank to MaxRank inclusive. For example, 1 and 10 give
                // ten entries ranked 1..10, and a MaxRank below MinRank gives none. The name
                // suffix counts from 0, not from the rank.
                for (int ii = 0; ii < req.MaxRank - req.MinRank + 1; ++ii)
                {
                    eNetData.Common.RankData tmpData = new eNetData.Common.RankData();
                    tmpData.Rank = req.MinRank + ii;
                    tmpData.Name = "상위군주 " + ii.ToString();
                    tmpData.Rate = 98;
                    tmpData.Score = 990;

                    res.RankList.Add(tmpData);
                }
            }
            else if (req.SubType == 1)
            {
                // 친구 아레나 랭킹

                for (int ii = 0; ii < req.MaxRank - req.MinRank + 1; ++ii)
                {
                    eNetData.Common.RankData tmpData = new eNetData.Common.RankData();
                    tmpData.Rank = req.MinRank + ii;
                    tmpData.Name = "친구군주 " + ii.ToString();
                    tmpData.Rate = 98;
                    tmpData.Score = 990;

                    res.RankList.Add(tmpData);
                }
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
        res.Exp = 10000;
        res.Level = 15;
        res.MasterIdx = 5001;
        res.Title = 1;

        eNetData.Common.RankData dummyRank = new eNetData.Common.RankData();
        dummyRank.Name = "DummyLord";
        dummyRank.Rate = 90;
        dummyRank.Lose = 1;
        dummyRank.Win = 9;
        dummyRank.GameID = "sample0001";
        dummyRank.Score = 987;
        dummyRank.Rank = 109800;
        res.RankInfo = dummyRank;

        // Five fixed heroes in a set order, all at grade 5, level 10 and enchant 1.
        for (int ii = 0; ii < 5; ++ii)
        {
            eNetData.Common.HeroSimple dummyHero = new eNetData.Common.HeroSimple();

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

    private eNetData.Common.RES_BASE dummy_ArenaReward(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_ARENA_REWARD req = Unpack<eNetData.Common.REQ_ARENA_REWARD>(data);

        if (req == null)
        {
            return null;
        }

        eNetData.Common.RES_ARENA_REWARD dummy = new eNetData.Common.RES_ARENA_REWARD();
        dummy.ResCode = 0;

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_ArenaInvite(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_ARENA_INVITE req = Unpack<eNetData.Common.REQ_ARENA_INVITE>(data);

        if (req == null)
        {
            return null;
        }

        eNetData.Common.RES_ARENA_INVITE dummy = new eNetData.Common.RES_ARENA_INVITE();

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
        dummy.ResCode = 100;

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_ChatUserInfo(eNetData.Common.REQ_DATA data)
    {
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

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_ConquestMatch(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_CONQUEST_MATCH req = Unpack<eNetData.Common.REQ_CONQUEST_MATCH>(data);

        if (req == null)
        {
            return null;
        }

        eNetData.Common.RES_CONQUEST_MATCH dummy = new eNetData.Common.RES_CONQUEST_MATCH();

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_ConquestRematch(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_CONQUEST_REMATCH req = Unpack<eNetData.Common.REQ_CONQUEST_REMATCH>(data);

        if (req == null)
        {
            return null;
        }

        eNetData.Common.RES_CONQUEST_MATCH dummy = new eNetData.Common.RES_CONQUEST_MATCH();

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_ConquestBattle(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_CONQUEST_BATTLE req = Unpack<eNetData.Common.REQ_CONQUEST_BATTLE>(data);

        if (req == null)
        {
            return null;
        }

        eNetData.Common.RES_CONQUEST_BATTLE dummy = new eNetData.Common.RES_CONQUEST_BATTLE();

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_ConquestBattleLeave(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_CONQUEST_BATTLE_LEAVE req = Unpack<eNetData.Common.REQ_CONQUEST_BATTLE_LEAVE>(data);

        if (req == null)
        {
            return null;
        }

        eNetData.Common.RES_CONQUEST_BATTLE_LEAVE dummy = new eNetData.Common.RES_CONQUEST_BATTLE_LEAVE();

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_ConquestDailyReward(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_CONQUEST_DAILY_ITEM req = Unpack<eNetData.Common.REQ_CONQUEST_DAILY_ITEM>(data);

        if (req == null)
        {
            return null;
        }

        eNetData.Common.RES_CONQUEST_DAILY_ITEM dummy = new eNetData.Common.RES_CONQUEST_DAILY_ITEM();

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_ConquestSeasonReward(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_CONQUEST_SEASON_REWARD req = Unpack<eNetData.Common.REQ_CONQUEST_SEASON_REWARD>(data);

        if (req == null)
        {
            return null;
        }

        eNetData.Common.RES_CONQUEST_SEASON_REWARD dummy = new eNetData.Common.RES_CONQUEST_SEASON_REWARD();

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_ConquestResetMission(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_CONQUEST_RESET_MISSION req = Unpack<eNetData.Common.REQ_CONQUEST_RESET_MISSION>(data);

        if (req == null)
        {
            return null;
        }

        eNetData.Common.RES_CONQUEST_RESET_MISSION dummy = new eNetData.Common.RES_CONQUEST_RESET_MISSION();

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_ConquestGetReward(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_CONQUEST_GET_REWARD req = Unpack<eNetData.Common.REQ_CONQUEST_GET_REWARD>(data);

        if (req == null)
        {
            return null;
        }

        eNetData.Common.RES_CONQUEST_GET_REWARD dummy = new eNetData.Common.RES_CONQUEST_GET_REWARD();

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

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_StartExplore(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_START_EXPLORE req = Unpack<eNetData.Common.REQ_START_EXPLORE>(data);

        if (req == null)
        {
            return null;
        }

        eNetData.Common.RES_START_EXPLORE dummy = new eNetData.Common.RES_START_EXPLORE();

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_EndExplore(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_END_EXPLORE req = Unpack<eNetData.Common.REQ_END_EXPLORE>(data);

        if(req == null)
        {
            return null;
        }

        eNetData.Common.RES_END_EXPLORE dummy = new eNetData.Common.RES_END_EXPLORE();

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
        dummy.ResCode = -1;

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_FriendInviteResult(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_FRIEND_INVITE_RESULT req = Unpack<eNetData.Common.REQ_FRIEND_INVITE_RESULT>(data);

        if (req == null)
        {
            return null;
        }

        // The invite is looked up by FriendKey in the client's own friend state. An unknown or
        // empty invite fails the request.
        cFriendInvite invite = Single<GameInfo>.Instance.Friend.FindInvite(req.FriendKey);

        if (invite == null || invite.IsEmpty() == true)
        {
            return null;
        }

        eNetData.Common.RES_FRIEND_INVITE_RESULT dummy = new eNetData.Common.RES_FRIEND_INVITE_RESULT();

        // 친구 자리가 가득차서 더 이상 추가할 수 없는 상황이다.
        if (Single<GameInfo>.Instance.Friend.IsFullFriend() == true)
        {
            // ResCode 1 goes with the full-list case. 100 goes with a friend entry built from the
            // invite.
            dummy.ResCode = 1;
        }
        else
        {
            dummy.ResCode = 100;
            dummy.Data = new eNetData.Common.FriendData();
            // FriendType 12 matches the entries sent for the FRIEND game data type.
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
        // Adds 5000 (5.0 × 1000) to the value returned by CurrentServerTime.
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
    /// Keys of the guilds the player makes, from "1" up, per instance.
    /// </summary>
    private int _nextGuildKey = 1;

    private List<eNetData.Common.Guild> OtherGuilds
    {
        get
        {
            if (_otherGuilds == null)
            {
                _otherGuilds = new List<eNetData.Common.Guild>();

                for (int ii = 0; ii < 5; ++ii)
                {
                    eNetData.Common.Guild guild = NewGuild((10 + ii).ToString(), string.Format("OtherGuild{0}", ii + 1), string.Empty, 1);
                    guild.Exp = 4900 - ii;
                    guild.MasterGameID = OtherGuildMemberID(guild, 0);
                    guild.MemberNum = ii + 1;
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

        return NSJson.Deserialize<T>(NSJson.Serialize(src));
    }

    /// <summary>
    /// A new guild of level 1 with no points and no buffs; its member cap comes from the guild
    /// level table.
    /// </summary>
    private eNetData.Common.Guild NewGuild(string key, string name, string notice, int emblemIndex)
    {
        Guild_LevelInfo levelInfo = DbManager.Instance._data_GuildLevel.GetData(1);

        eNetData.Common.Guild guild = new eNetData.Common.Guild();
        guild.Key = key;
        guild.Name = name;
        guild.Exp = 0;
        guild.Level = 1;
        guild.EmblemIndex = emblemIndex;
        guild.MemberNum = 0;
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
        member.JoinTime = GameServer.Instance.CurrentServerTime();
        member.RestrictTime = 0;
        member.PointList = new List<eNetData.Common.GuildMemberPoint>();

        return member;
    }

    private string OtherGuildMemberID(eNetData.Common.Guild guild, int index)
    {
        return string.Format("{0}_{1}", guild.Name, index + 1);
    }

    /// <summary>
    /// The player's own guild as GameInfo holds it, copied; null without one.
    /// </summary>
    private eNetData.Common.Guild MyGuildCopy()
    {
        return CopyOf(Single<GameInfo>.Instance.MyGuild.GuildInfo);
    }

    /// <summary>
    /// The player's own member entry in the own guild, copied; null outside a guild.
    /// </summary>
    private eNetData.Common.GuildMember MyMemberCopy()
    {
        eNetData.Common.GuildMember member = Single<GameInfo>.Instance.MyGuild.GetMember(Single<GameInfo>.Instance.User.GameID);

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
        return AllGuilds().Find(x => x.Key == guildKey);
    }

    /// <summary>
    /// Every guild: the own guild first, as GameInfo holds it, then the others.
    /// </summary>
    private List<eNetData.Common.Guild> AllGuilds()
    {
        eNetData.Common.Guild myGuild = MyGuildCopy();
        List<eNetData.Common.Guild> guilds = OtherGuilds.FindAll(x => myGuild == null || x.Key != myGuild.Key);

        if (myGuild != null)
        {
            guilds.Insert(0, myGuild);
        }

        return guilds;
    }

    /// <summary>
    /// The members of one of the other guilds with their profiles: its master first, then plain
    /// members, at levels 10 and up.
    /// </summary>
    private List<eNetData.Common.GuildMember> OtherGuildMembers(eNetData.Common.Guild guild, List<eNetData.Common.GuildUserInfo> users)
    {
        List<eNetData.Common.GuildMember> members = new List<eNetData.Common.GuildMember>();

        for (int ii = 0; ii < guild.MemberNum; ++ii)
        {
            string gameID = OtherGuildMemberID(guild, ii);
            members.Add(NewGuildMember(guild.Key, gameID, ii == 0 ? eGuildGrade.MASTER : eGuildGrade.NORMAL));

            eNetData.Common.GuildUserInfo user = new eNetData.Common.GuildUserInfo();
            user.GameID = gameID;
            user.Name = gameID;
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

        long dayStart = GameServer.Instance.CurrentServerTime() / 86400L * 86400L;

        eNetData.Common.GuildMemberPoint point = member.PointList.Find(x => x.Type == (byte)pointType);

        if (point == null)
        {
            point = new eNetData.Common.GuildMemberPoint();
            point.Type = (byte)pointType;
            member.PointList.Add(point);
        }

        if (point.LastResetTime < dayStart)
        {
            point.Count = 0;
            point.LastResetTime = dayStart;
        }

        if (point.Count >= pointInfo.day_limits)
        {
            return;
        }

        point.Count += 1;
        guild.Exp += pointInfo.point;
        member.TotalExp += pointInfo.point;
    }

    /// <summary>
    /// Every guild ranked by its points, the own guild among them when there is one.
    /// </summary>
    private List<eNetData.Common.GuildRank> GuildRankingList()
    {
        List<eNetData.Common.Guild> guilds = AllGuilds();
        guilds.Sort((x, y) => y.Exp.CompareTo(x.Exp));

        List<eNetData.Common.GuildRank> ranking = new List<eNetData.Common.GuildRank>();

        for (int ii = 0; ii < guilds.Count; ++ii)
        {
            eNetData.Common.GuildRank rank = new eNetData.Common.GuildRank();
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

        // The own guild and its members as GameInfo holds them; the player's login of the day
        // counts for the guild. Without a guild, the guilds that take members are recommended
        // when asked for, along with the player's own join requests.
        MyGuildData myGuild = Single<GameInfo>.Instance.MyGuild;

        eNetData.Common.RES_GET_MY_GUILD_INFO dummy = new eNetData.Common.RES_GET_MY_GUILD_INFO();
        dummy.Guild = MyGuildCopy();
        dummy.MemberList = CopyOf(myGuild.MemberList);
        dummy.MemberUserList = new List<eNetData.Common.GuildUserInfo>();
        dummy.RecommandGuildList = new List<eNetData.Common.Guild>();
        dummy.RequestList = CopyOf(myGuild.MyRequestList);
        dummy.IsDelegatedMaster = false;
        dummy.RewardReceiveStatus = (int)eGuildRewardReceiveStatus.NONE;

        if (dummy.Guild != null)
        {
            foreach (eNetData.Common.GuildMember member in dummy.MemberList)
            {
                eNetData.Common.GuildUserInfo user = (member.GameID == Single<GameInfo>.Instance.User.GameID) ? MyGuildUserInfo() : myGuild.GetMemberUserData(member.GameID);

                if (user != null)
                {
                    dummy.MemberUserList.Add(user);
                }

                if (member.GameID == Single<GameInfo>.Instance.User.GameID)
                {
                    AddGuildPoint(dummy.Guild, member, eGuildPointType.DAILY_LOGIN);
                }
            }
        }
        else if (req.ReqRecommandGuildList == true)
        {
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

        if (guild == null)
        {
            return null;
        }

        eNetData.Common.RES_GET_GUILD_INFO dummy = new eNetData.Common.RES_GET_GUILD_INFO();
        dummy.Guild = guild;
        dummy.MemberUserList = new List<eNetData.Common.GuildUserInfo>();

        eNetData.Common.GuildMember me = MyMemberCopy();

        if (me != null && me.GuildKey == guild.Key)
        {
            dummy.MemberList = CopyOf(Single<GameInfo>.Instance.MyGuild.MemberList);
            dummy.MemberUserList.Add(MyGuildUserInfo());
        }
        else
        {
            dummy.MemberList = OtherGuildMembers(guild, dummy.MemberUserList);
        }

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
        int needGold = DbManager.Instance._data_GuildCreate.GetValue(eGuildCreateReqType.REQ_GOLD);
        UserInfo user = Single<GameInfo>.Instance.User;

        if (MyMemberCopy() != null || user.Level < needLevel || user.Gold < needGold || OtherGuilds.Exists(x => x.Name == req.Name) == true)
        {
            return null;
        }

        string guildKey = _nextGuildKey.ToString();
        _nextGuildKey += 1;

        eNetData.Common.RES_MAKE_GUILD dummy = new eNetData.Common.RES_MAKE_GUILD();
        dummy.RemainGold = user.Gold - needGold;
        dummy.Guild = NewGuild(guildKey, req.Name, req.Notice, req.EmblemIndex);
        dummy.Guild.MasterGameID = user.GameID;
        dummy.Guild.MemberNum = 1;
        dummy.Member = NewGuildMember(guildKey, user.GameID, eGuildGrade.MASTER);
        AddGuildPoint(dummy.Guild, dummy.Member, eGuildPointType.DAILY_LOGIN);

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
        eNetData.Common.GuildMember me = MyMemberCopy();
        eNetData.Common.GuildMember target = CopyOf(Single<GameInfo>.Instance.MyGuild.GetMember(req.MemberGameID));

        if (guild == null || me == null || target == null || guild.Key != req.GuildKey || me.Grade != (int)eGuildGrade.MASTER || target.GameID == me.GameID
            || req.Grade < (int)eGuildGrade.NORMAL || req.Grade > (int)eGuildGrade.MASTER)
        {
            return null;
        }

        eNetData.Common.RES_CHANGE_MEMBER_GRADE dummy = new eNetData.Common.RES_CHANGE_MEMBER_GRADE();
        dummy.Guild = guild;
        dummy.MemberList = new List<eNetData.Common.GuildMember>();

        if (req.Grade == (int)eGuildGrade.MASTER)
        {
            me.Grade = target.Grade;
            guild.MasterGameID = target.GameID;
            dummy.MemberList.Add(me);
        }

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
        // takes nobody or is full. A guild that takes members at once takes the player in; one
        // that takes them by request keeps the player's request.
        eNetData.Common.Guild guild = OtherGuilds.Find(x => x.Key == req.GuildKey);

        if (guild == null || MyMemberCopy() != null || Single<GameInfo>.Instance.MyGuild.IsExistsMyRequest(req.GuildKey) == true
            || guild.JoinType == (int)eGuildJoinType.BLOCK || guild.MemberNum >= guild.MaxMemberNum)
        {
            return null;
        }

        eNetData.Common.RES_JOIN_GUILD dummy = new eNetData.Common.RES_JOIN_GUILD();

        if (guild.JoinType == (int)eGuildJoinType.REQUEST)
        {
            dummy.Request = new eNetData.Common.GuildRequest();
            dummy.Request.GuildKey = guild.Key;
            dummy.Request.GuildName = guild.Name;
            dummy.Request.GameID = Single<GameInfo>.Instance.User.GameID;

            return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
        }

        dummy.MemberUserList = new List<eNetData.Common.GuildUserInfo>();
        dummy.MemberList = OtherGuildMembers(guild, dummy.MemberUserList);
        eNetData.Common.GuildMember me = NewGuildMember(guild.Key, Single<GameInfo>.Instance.User.GameID, eGuildGrade.NORMAL);
        dummy.MemberList.Add(me);
        dummy.MemberUserList.Add(MyGuildUserInfo());

        guild.MemberNum += 1;
        guild.IsFull = guild.MemberNum >= guild.MaxMemberNum;
        AddGuildPoint(guild, me, eGuildPointType.DAILY_LOGIN);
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
        // joins as a plain member while the guild has room.
        MyGuildData myGuild = Single<GameInfo>.Instance.MyGuild;
        eNetData.Common.Guild guild = MyGuildCopy();
        eNetData.Common.GuildMember me = MyMemberCopy();

        if (guild == null || me == null || guild.Key != req.GuildKey || me.Grade < (int)eGuildGrade.SUB_MASTER || myGuild.GetGuildRequest(req.UserGameID) == null
            || (req.IsAccept == true && guild.MemberNum >= guild.MaxMemberNum))
        {
            return null;
        }

        eNetData.Common.RES_HANDLE_JOIN_REQUEST dummy = new eNetData.Common.RES_HANDLE_JOIN_REQUEST();
        dummy.Guild = guild;

        if (req.IsAccept == true)
        {
            dummy.Member = NewGuildMember(guild.Key, req.UserGameID, eGuildGrade.NORMAL);
            dummy.MemberUserData = CopyOf(myGuild.GetGuildRequester(req.UserGameID));
            guild.MemberNum += 1;
            guild.IsFull = guild.MemberNum >= guild.MaxMemberNum;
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
        eNetData.Common.GuildMember target = Single<GameInfo>.Instance.MyGuild.GetMember(req.MemberGameID);

        if (guild == null || me == null || target == null || guild.Key != req.GuildKey || me.Grade < (int)eGuildGrade.SUB_MASTER || target.Grade >= me.Grade)
        {
            return null;
        }

        guild.MemberNum -= 1;
        guild.IsFull = false;

        eNetData.Common.RES_FIRE_GUILD_MEMBER dummy = new eNetData.Common.RES_FIRE_GUILD_MEMBER();
        dummy.Guild = guild;

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_CancelJoinGuildRequest(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_CANCEL_JOIN_GUILD_REQUEST req = Unpack<eNetData.Common.REQ_CANCEL_JOIN_GUILD_REQUEST>(data);

        // Only a request the player has made can be withdrawn.
        if (req == null || Single<GameInfo>.Instance.MyGuild.IsExistsMyRequest(req.GuildKey) == false)
        {
            return null;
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

        if (guild == null || me == null || me.Grade < (int)eGuildGrade.SUB_MASTER || Enum.IsDefined(typeof(eGuildJoinType), req.JoinType) == false)
        {
            return null;
        }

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

        if (guild == null || me == null || guild.Key != req.GuildKey || me.Grade != (int)eGuildGrade.MASTER || guild.MemberNum > 1)
        {
            return null;
        }

        eNetData.Common.RES_REMOVE_GUILD dummy = new eNetData.Common.RES_REMOVE_GUILD();
        dummy.Member = NewGuildMember(string.Empty, me.GameID, eGuildGrade.NORMAL);

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_LeaveGuild(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_LEAVE_GUILD req = Unpack<eNetData.Common.REQ_LEAVE_GUILD>(data);

        if (req == null)
        {
            return null;
        }

        // A member other than the master leaves the own guild, which has one member less.
        eNetData.Common.GuildMember me = MyMemberCopy();

        if (me == null || me.Grade == (int)eGuildGrade.MASTER)
        {
            return null;
        }

        eNetData.Common.Guild guild = OtherGuilds.Find(x => x.Key == me.GuildKey);

        if (guild != null)
        {
            guild.MemberNum -= 1;
            guild.IsFull = false;
        }

        eNetData.Common.RES_LEAVE_GUILD dummy = new eNetData.Common.RES_LEAVE_GUILD();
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
        eNetData.Common.GuildMember me = MyMemberCopy();

        if (guild == null || me == null || me.Grade < (int)eGuildGrade.SUB_MASTER)
        {
            return null;
        }

        eNetData.Common.GuildBuff buff = guild.BuffList.Find(x => x.Type == req.BuffType);
        Guild_BuffInfo buffInfo = DbManager.Instance._data_GuildBuff.GetNextData((eGuildBuffType)req.BuffType, (buff != null) ? buff.Level : 0);

        if (buffInfo == null || buffInfo.level != req.BuffLevel || buffInfo.require_guildLevel > guild.Level || buffInfo.require_guildPoint > guild.Exp - guild.UsagePoint)
        {
            return null;
        }

        if (buff == null)
        {
            buff = new eNetData.Common.GuildBuff();
            buff.Type = req.BuffType;
            guild.BuffList.Add(buff);
        }

        buff.Level = buffInfo.level;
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
        public int Hour = -1;
        public bool Applied;
        public List<eNetData.Common.GuildBattleStrongHoldUnit> Guards = new List<eNetData.Common.GuildBattleStrongHoldUnit>();
        public eNetData.Common.Guild Enemy;
        public List<eNetData.Common.GuildBattleStrongHoldUnit> EnemyGuards = new List<eNetData.Common.GuildBattleStrongHoldUnit>();
        public List<string> Defeated = new List<string>();
        public List<int> EnemySubtraction = new List<int>();
        public int EnemyPoint;
        public int Attacks;
        public string BattleKey;
        public int BattleTarget = -1;
        public int Win;
        public int Lose;
        public bool Rewarded;
    }

    private GuildBattleRound _guildBattle = new GuildBattleRound();

    private int _nextGuildBattleKey = 1;

    /// <summary>
    /// The offline server plays the guild battle by the hour, as the battle time table's test
    /// columns give it (minutes within each hour: applying, matching, battle, then the lull), on
    /// game time, so that a whole round passes within a play.
    /// </summary>
    private eGuildBattleStep GuildBattleStep()
    {
        int minute = (int)(Time.unscaledTime / 60f) % 60;

        foreach (eGuildBattleStep step in new[] { eGuildBattleStep.Apply, eGuildBattleStep.Matching, eGuildBattleStep.Battle })
        {
            int start, end;
            DbManager.Instance._data_GuildBattleTime.getTimeTest(step, true, out start, out end);

            if (start <= minute && minute < end)
            {
                return step;
            }
        }

        return eGuildBattleStep.LukeWarm;
    }

    /// <summary>
    /// The round of the current hour, a new one with every stronghold unguarded when the hour has
    /// changed. Once applying is over, an applied guild is matched with the guild ranked next to
    /// it, whose members guard its strongholds in turn with the first heroes of the hero table.
    /// </summary>
    private GuildBattleRound GuildBattleRoundNow()
    {
        int hour = (int)(Time.unscaledTime / 3600f);
        Guild_Battle_InfoInfo[] strongHolds = DbManager.Instance._data_GuildBattleInfo._dataList;

        if (_guildBattle.Hour != hour)
        {
            _guildBattle = new GuildBattleRound();
            _guildBattle.Hour = hour;

            foreach (Guild_Battle_InfoInfo strongHold in strongHolds)
            {
                _guildBattle.Guards.Add(new eNetData.Common.GuildBattleStrongHoldUnit());
            }
        }

        eNetData.Common.Guild myGuild = MyGuildCopy();

        if (_guildBattle.Applied == true && _guildBattle.Enemy == null && myGuild != null && GuildBattleStep() != eGuildBattleStep.Apply)
        {
            List<eNetData.Common.GuildRank> ranking = GuildRankingList();
            int myRank = ranking.FindIndex(x => x.GuildKey == myGuild.Key);
            _guildBattle.Enemy = FindGuild(ranking[(myRank > 0) ? myRank - 1 : myRank + 1].GuildKey);

            List<eNetData.Common.GuildUserInfo> users = new List<eNetData.Common.GuildUserInfo>();
            List<eNetData.Common.GuildMember> members = OtherGuildMembers(_guildBattle.Enemy, users);
            HeroInfo[] heroes = DbManager.Instance._data_hero._dataList;

            for (int ii = 0; ii < strongHolds.Length; ++ii)
            {
                eNetData.Common.GuildUserInfo user = users[ii % users.Count];

                eNetData.Common.GuildBattleStrongHoldUnit guard = new eNetData.Common.GuildBattleStrongHoldUnit();
                guard.GameID = user.GameID;
                guard.UserName = user.Name;
                guard.UserLevel = user.Level;

                for (int jj = 0; jj < 2; ++jj)
                {
                    eNetData.Common.GuildBattleStrongHoldUnitHero unitHero = new eNetData.Common.GuildBattleStrongHoldUnitHero();
                    unitHero.Hero = new eNetData.Common.Hero();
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
            point += StringUtil.ConvertToInt32(strongHold.reawrd_battle_point);
        }

        return point;
    }

    private List<int> GuildBattleGuardHeroes(GuildBattleRound round)
    {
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
        dummy.JoinBattleGameId = round.Guards.ConvertAll(x => x.GameID ?? string.Empty);
        dummy.OurGuildName = myGuild.Name;
        dummy.OurMaxBattlePoint = GuildBattleMaxPoint();
        dummy.OurLastBattlePoint = dummy.OurMaxBattlePoint;
        dummy.EnemyGuildName = (round.Enemy != null) ? round.Enemy.Name : string.Empty;
        dummy.EnemyMaxBattlePoint = (round.Enemy != null) ? GuildBattleMaxPoint() : 0;
        dummy.EnemyLastBattlePoint = round.EnemyPoint;
        dummy.Win = round.Win;
        dummy.Lose = round.Lose;
        dummy.Draw = 0;
        // The round's reward waits once its members have won a battle.
        dummy.IsReward = round.Win > 0 && round.Rewarded == false;
        dummy.IsHourInterval = true;

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_GuildBattleApply(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_GUILD_BATTLE_APPLY req = Unpack<eNetData.Common.REQ_GUILD_BATTLE_APPLY>(data);

        // A manager applies the guild once, while applying is open.
        if (req == null || Single<GameInfo>.Instance.MyGuild.IsGuildManagerOfUser() == false || GuildBattleStep() != eGuildBattleStep.Apply || GuildBattleRoundNow().Applied == true)
        {
            return null;
        }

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

        if (req.StrongHoldUnitIndex < 0 || req.StrongHoldUnitIndex >= round.Guards.Count)
        {
            return null;
        }

        eNetData.Common.RES_GUILD_BATTLE_SELECT_UNIT dummy = new eNetData.Common.RES_GUILD_BATTLE_SELECT_UNIT();
        dummy.StrongHoldUnitIndex = req.StrongHoldUnitIndex;
        dummy.StrongHoldUnit = round.Guards[req.StrongHoldUnitIndex];
        dummy.StrongHoldHeroIndexes = GuildBattleGuardHeroes(round);

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_GuildBattleResetUnit(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_GUILD_BATTLE_RESET_UNIT req = Unpack<eNetData.Common.REQ_GUILD_BATTLE_RESET_UNIT>(data);

        // A manager sends a guard away while applying is open.
        if (req == null || Single<GameInfo>.Instance.MyGuild.IsGuildManagerOfUser() == false || GuildBattleStep() != eGuildBattleStep.Apply)
        {
            return null;
        }

        GuildBattleRound round = GuildBattleRoundNow();

        if (req.StrongHoldUnitIndex < 0 || req.StrongHoldUnitIndex >= round.Guards.Count || round.Guards[req.StrongHoldUnitIndex].Heros.Count <= 0)
        {
            return null;
        }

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
            HeroSlot hero = Single<GameInfo>.Instance.HeroInven.GetHero(deckHero.HeroIndex);

            if (hero == null || hero.IsEmpty() == true)
            {
                return null;
            }

            eNetData.Common.GuildBattleStrongHoldUnitHero unitHero = new eNetData.Common.GuildBattleStrongHoldUnitHero();
            unitHero.Deck = deckHero;
            unitHero.Hero = hero.CloneServerData();
            guard.Heros.Add(unitHero);
        }

        eNetData.Common.RES_GUILD_BATTLE_SET_DECK dummy = new eNetData.Common.RES_GUILD_BATTLE_SET_DECK();
        dummy.OldStrongHoldUnitIndex = round.Guards.FindIndex(x => x.GameID == gameID);

        if (dummy.OldStrongHoldUnitIndex < 0)
        {
            dummy.OldStrongHoldUnitIndex = req.StrongHoldUnitIndex;
        }
        else
        {
            round.Guards[dummy.OldStrongHoldUnitIndex] = new eNetData.Common.GuildBattleStrongHoldUnit();
        }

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
            return null;
        }

        eNetData.Common.RES_GUILD_BATTLE_ENTER dummy = new eNetData.Common.RES_GUILD_BATTLE_ENTER();
        dummy.EnemyGuildLevel = _guildBattle.Enemy.Level;
        dummy.EnemyGuildName = _guildBattle.Enemy.Name;
        dummy.EnemyLastBattlePoint = _guildBattle.EnemyPoint;
        dummy.EnemyMaxBattlePoint = GuildBattleMaxPoint();
        dummy.EnemyStrongHoldUnits = _guildBattle.EnemyGuards;
        dummy.EnemySubtractionBattlePoints = _guildBattle.EnemySubtraction;
        dummy.DefeatedEnemyGameIDs = _guildBattle.Defeated;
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
            return null;
        }

        eNetData.Common.GuildBattleStrongHoldUnit guard = _guildBattle.EnemyGuards[req.StrongHoldUnitIndex];
        _guildBattle.BattleKey = string.Format("GuildBattle{0}", _nextGuildBattleKey);
        _nextGuildBattleKey += 1;
        _guildBattle.BattleTarget = req.StrongHoldUnitIndex;

        eNetData.Common.RES_GUILD_BATTLE_START dummy = new eNetData.Common.RES_GUILD_BATTLE_START();
        dummy.BattleKey = _guildBattle.BattleKey;
        dummy.enemyDeckList = guard.Heros.ConvertAll(x => x.Deck);
        dummy.enemyHeroList = guard.Heros.ConvertAll(x => x.Hero);
        dummy.enemyGuildBuffList = _guildBattle.Enemy.BuffList;

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_GuildBattleEnd(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_GUILD_BATTLE_END req = Unpack<eNetData.Common.REQ_GUILD_BATTLE_END>(data);

        if (req == null || string.IsNullOrEmpty(req.BattleKey) == true || req.BattleKey != GuildBattleRoundNow().BattleKey)
        {
            return null;
        }

        // The battle is won when no enemy hero is left standing and the player did not give up:
        // the stronghold's guard is beaten and its worth comes off the enemy's battle points.
        int target = _guildBattle.BattleTarget;
        eNetData.Common.GuildBattleStrongHoldUnit guard = _guildBattle.EnemyGuards[target];
        bool isWin = req.IsGiveUp == false && req.EnemyDeckList != null && req.EnemyDeckList.TrueForAll(x => x.HP <= 0);

        eNetData.Common.RES_GUILD_BATTLE_END dummy = new eNetData.Common.RES_GUILD_BATTLE_END();
        dummy.Reward = new List<eNetData.Common.Item>();
        dummy.ItemData = new List<eNetData.Common.GameItemData>();
        dummy.IsWin = isWin;
        dummy.OldEnemyBattlePoint = _guildBattle.EnemyPoint;
        dummy.OurHeroDeadCount = (req.MyDeckList != null) ? req.MyDeckList.FindAll(x => x.HP <= 0).Count : 0;
        dummy.OurHeroDeadPoint = 0;

        if (isWin == true)
        {
            dummy.WinBattlePoint = StringUtil.ConvertToInt32(DbManager.Instance._data_GuildBattleInfo._dataList[target].reawrd_battle_point);
            _guildBattle.EnemyPoint = Mathf.Max(0, _guildBattle.EnemyPoint - dummy.WinBattlePoint);
            _guildBattle.EnemySubtraction[target] += dummy.WinBattlePoint;
            _guildBattle.Defeated.Add(guard.GameID);
            _guildBattle.Attacks = 0;
            _guildBattle.Win += 1;
            dummy.IsEnemyDefeated = true;
            dummy.EnemyGameID = guard.GameID;
        }
        else
        {
            _guildBattle.Attacks += 1;
            _guildBattle.Lose += 1;
        }

        dummy.NewEnemyBattlePoint = _guildBattle.EnemyPoint;
        _guildBattle.BattleKey = null;

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_GuildBattleReward(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_GUILD_BATTLE_REWARD req = Unpack<eNetData.Common.REQ_GUILD_BATTLE_REWARD>(data);

        // The round's reward is taken once, after a battle won and before the lull.
        if (req == null || MyGuildCopy() == null || GuildBattleRoundNow().Win <= 0 || _guildBattle.Rewarded == true || GuildBattleStep() == eGuildBattleStep.LukeWarm)
        {
            return null;
        }

        _guildBattle.Rewarded = true;

        eNetData.Common.RES_GUILD_BATTLE_REWARD dummy = new eNetData.Common.RES_GUILD_BATTLE_REWARD();
        dummy.ResCode = 100;

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_GetGuildRaidList(eNetData.Common.REQ_DATA data)
    {
        // The request is never unpacked. The one raid returned has no results, units or reward
        // takers.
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

    /// <summary>
    /// Deep copy of a raid, so the response holds new lists and entries instead of the ones
    /// GameInfo holds. Null entries are dropped, and a list that is null or empty in the source is
    /// null in the copy.
    /// </summary>
    private eNetData.Common.GuildRaidData Clone_GuildRaidData(eNetData.Common.GuildRaidData src)
    {
        if (src == null)
        {
            return null;
        }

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

        if (src.ResultList != null && src.ResultList.Count > 0)
        {
            clone.ResultList = new List<eNetData.Common.GuildRaidResult>();

            for (int ii = 0; ii < src.ResultList.Count; ++ii)
            {
                eNetData.Common.GuildRaidResult item = src.ResultList[ii];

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

        // The raid is taken from the client's own GuildRaid state. An index it does not know fails
        // the request.
        eNetData.Common.GuildRaidData guildRaid = Single<GameInfo>.Instance.GuildRaid.GetRaid(req.GuildRaidIndex);

        if (guildRaid == null)
        {
            return null;
        }

        eNetData.Common.RES_OPEN_GUILD_RAID dummy = new eNetData.Common.RES_OPEN_GUILD_RAID();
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

        // Reaching this point requires the raid to exist in GameInfo; the body is only a
        // placeholder.
        UnityEngine.Object dummy = new UnityEngine.Object();

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    /// <summary>
    /// Handles a hero piece exchange by checking the pieces held in the client's own inventory, so
    /// the result follows GameInfo state and not the request body. It returns null, which Request
    /// reports as a failure, when the hero is unknown, the grade table gives no cost, or too few
    /// pieces are held.
    /// </summary>
    private eNetData.Common.RES_BASE dummy_UseHeroPiece(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_USE_HERO_PEICES req = Unpack<eNetData.Common.REQ_USE_HERO_PEICES>(data);

        if (req == null)
        {
            return null;
        }

        HeroSlot heroInstance = Single<GameInfo>.Instance.HeroInven.all_GetHero(req.HeroSourceIndex);

        if (heroInstance == null || heroInstance.IsEmpty() || heroInstance.SlotHeroInfo == null)
        {
            return null;
        }

        // There are two paths. An owned hero raises its grade and must still be below MaxGrade. A
        // hero not owned skips the grade cap and only needs enough pieces.
        bool hasMyHero = Single<GameInfo>.Instance.HeroInven.HasHero(heroInstance.HeroID);
        bool isFailGradeUp = false;
        bool isSuccessGradeUp = false;

        // 보유량
        long requiredItemTotalCount = 0;
        // This stays 0 when grade_index is not positive. A zero cost makes both checks below fail.
        long requiredGradeUpPiece = 0;

        // 교환에 필요한 아이템 Index
        int requiredItemIndex = heroInstance.SlotHeroInfo.hero_piece_item;
        // nextGrade is looked up before the cost, so the cost read below is the one for reaching
        // that grade.
        int nextGrade = DbManager.Instance._data_Hero_Grade.GetNextGrade(heroInstance.SlotHeroInfo.grade_index, heroInstance.Grade);

        // With no piece item set, the held total stays 0, and every check that needs pieces then
        // fails.
        if (heroInstance.SlotHeroInfo.hero_piece_item > 0)
        {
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
                isSuccessGradeUp = true;
            }
        }
        else
        {
            if (requiredGradeUpPiece > 0 &&
                requiredItemTotalCount >= requiredGradeUpPiece)
            {
                isFailGradeUp = true;
            }
        }

        // Neither path qualified, so nothing is exchanged.
        if (isFailGradeUp == false && isSuccessGradeUp == false)
        {
            return null;
        }

        // A piece item with no row in the item table also fails the request.
        ItemInfo itemInfo = DbManager.Instance._data_Item_List.GetData(requiredItemIndex);

        if (itemInfo == null)
        {
            return null;
        }

        eNetData.Common.Hero cloneHero = heroInstance.CloneServerData();

        if (cloneHero == null)
        {
            return null;
        }

        eNetData.Common.RES_USE_HERO_PEICES dummy = new eNetData.Common.RES_USE_HERO_PEICES();
        dummy.Hero = cloneHero;
        // The grade is raised on the object returned by CloneServerData, not on heroInstance. It
        // is raised on both paths, and isSuccessNextGradeUp is set to true on both paths as well.
        dummy.Hero.Grade += 1;
        dummy.UseList = new List<eNetData.Common.ItemUseData>();
        dummy.isSuccessNextGradeUp = true;

        // Splits the cost over the piece stacks in inventory order. Example: a cost of 10 with
        // stacks of 4 and 8 gives use entries of 4 and 6.
        if (requiredGradeUpPiece > 0)
        {
            // The cost is a long, but item counts are ints.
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

                // The test is strictly greater. A stack holding exactly what remains falls to the
                // else branch, is used up whole, brings piece to 0 and ends the loop.
                if (instanceItem.Amount > piece)
                {
                    useData.Count = piece;
                    piece = 0;
                }
                else
                {
                    useData.Count = instanceItem.Amount;
                    piece -= instanceItem.Amount;
                }

                dummy.UseList.Add(useData);

                // 조각 완료
                if (piece <= 0)
                {
                    break;
                }
            }
        }

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    /// <summary>
    /// Checks an enchant against GameInfo and the enchant table, then lists which stacks pay for
    /// the materials. Every check runs before the response is built, so a failure never returns a
    /// partial use list.
    /// </summary>
    private eNetData.Common.RES_BASE dummy_EnchantHero(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_ENCHANT_HERO req = Unpack<eNetData.Common.REQ_ENCHANT_HERO>(data);

        if (req == null)
        {
            return null;
        }

        HeroSlot heroInstance = Single<GameInfo>.Instance.HeroInven.all_GetHero(req.HeroSourceIndex);

        if (heroInstance == null || heroInstance.IsEmpty() || heroInstance.SlotHeroInfo == null)
        {
            return null;
        }

        // Only heroes the player owns can be enchanted. The piece exchange above has no such
        // limit.
        if (Single<GameInfo>.Instance.HeroInven.HasHero(heroInstance.HeroID) == false)
        {
            return null;
        }

        // A hero already at enchant level 10 or above fails the request.
        if (heroInstance.EnchantLevel >= 10)
        {
            return null;
        }

        // A hero with no enchant table entry cannot be enchanted.
        if (heroInstance.SlotHeroInfo.enchant_index <= 0)
        {
            return null;
        }

        // 용병 강화 가능 체크
        HERO_EnchantInfo enchantInfo = DbManager.Instance._data_Hero_Enchant.GetData(heroInstance.SlotHeroInfo.enchant_index, heroInstance.EnchantLevel + 1);

        // The row is keyed by enchant_index and EnchantLevel + 1, the level being reached. For
        // example, a hero at level 3 needs the row for level 4. A missing row fails the request.
        if (enchantInfo == null)
        {
            return null;
        }

        // 골드 검사
        if (Single<GameInfo>.Instance.User.HasGold(enchantInfo.require_gold) == false)
        {
            return null;
        }

        ItemInfo itemInfo1 = DbManager.Instance._data_Item_List.GetData(enchantInfo.item_id1);
        ItemInfo itemInfo2 = DbManager.Instance._data_Item_List.GetData(enchantInfo.item_id2);
        ItemInfo itemInfo3 = DbManager.Instance._data_Item_List.GetData(enchantInfo.item_id3);
        ItemInfo itemInfo4 = DbManager.Instance._data_Item_List.GetData(enchantInfo.item_id4);

        // Up to four materials, each paired by position with its amount. A slot with no item row,
        // or an amount of 0 or less, is skipped both when checking and when paying.
        ItemInfo[] itemInfoArray = { itemInfo1, itemInfo2, itemInfo3, itemInfo4, };
        int[] itemAmountArray = { enchantInfo.item_value1, enchantInfo.item_value2, enchantInfo.item_value3, enchantInfo.item_value4, };

        for (int ii = 0; ii < itemInfoArray.Length; ++ii)
        {
            ItemInfo item = itemInfoArray[ii];
            int amount = itemAmountArray[ii];

            if (item == null || amount <= 0)
            {
                continue;
            }

            long total = 0;
            Single<GameInfo>.Instance.ItemInven.GetAmount_ByItemIndex(item.index, out total);

            // One short material fails the whole enchant.
            if (total < amount)
            {
                return null;
            }
        }

        eNetData.Common.RES_ENCHANT_HERO dummy = new eNetData.Common.RES_ENCHANT_HERO();
        // Gold left after paying. Example: 250000 held and require_gold 12000 gives 237000.
        dummy.LastGold = Single<GameInfo>.Instance.User.Gold - enchantInfo.require_gold;
        dummy.ItemUseList = new List<eNetData.Common.ItemUseData>();

        for (int ii = 0; ii < itemInfoArray.Length; ++ii)
        {
            ItemInfo item = itemInfoArray[ii];
            int amount = itemAmountArray[ii];

            if (item == null || amount <= 0)
            {
                continue;
            }

            // Uses the same split as the hero pieces: stacks in inventory order, each giving at
            // most what remains.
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

        if (req == null)
        {
            return null;
        }

        eNetData.Common.RES_BASE dummy = new eNetData.Common.RES_BASE();

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_GetPersuadeData(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_GET_PERSUADE_DATA req = Unpack<eNetData.Common.REQ_GET_PERSUADE_DATA>(data);

        if (req == null)
        {
            return null;
        }

        eNetData.Common.RES_GET_PERSUADE_DATA dummy = new eNetData.Common.RES_GET_PERSUADE_DATA();

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_ResetPersuadeData(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_RESET_PERSUADE_DATA req = Unpack<eNetData.Common.REQ_RESET_PERSUADE_DATA>(data);

        if (req == null)
        {
            return null;
        }

        eNetData.Common.RES_RESET_PERSUADE_DATA dummy = new eNetData.Common.RES_RESET_PERSUADE_DATA();
        dummy.ResCode = 100;

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_TryPersuade(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_TRY_PERSUADE req = Unpack<eNetData.Common.REQ_TRY_PERSUADE>(data);

        if (req == null)
        {
            return null;
        }

        eNetData.Common.RES_TRY_PERSUADE dummy = new eNetData.Common.RES_TRY_PERSUADE();
        dummy.ResCode = 100;

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_EquipItem(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_EQUIP_ITEM req = Unpack<eNetData.Common.REQ_EQUIP_ITEM>(data);

        if (req == null)
        {
            return null;
        }

        HeroSlot hero = Single<GameInfo>.Instance.HeroInven.GetHero_ByKey(req.HeroID);

        if (hero == null || hero.IsEmpty() == true)
        {
            return null;
        }

        ItemSlot item = Single<GameInfo>.Instance.ItemInven.GetItem_byItemID(req.ItemID);

        if (item == null || item.IsEmpty() == true)
        {
            return null;
        }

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

        // The sale value is the held Amount times sell_price. For example, 3 items at sell_price
        // 50 add 150 to the current gold.
        int lastGold = Single<GameInfo>.Instance.User.Gold;
        int sellGold = item.Amount * item.GetItemInfo().sell_price;

        eNetData.Common.RES_SELL_ITEM dummy = new eNetData.Common.RES_SELL_ITEM();
        dummy.LastGold = lastGold + sellGold;
        dummy.ItemID = item.ItemID;
        // SellCount is echoed from the request.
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

        eNetData.Common.RES_ENCHANT_EQUIPMENT dummy = new eNetData.Common.RES_ENCHANT_EQUIPMENT();

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_ItemSummon(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_SUMMON_ITEM req = Unpack<eNetData.Common.REQ_SUMMON_ITEM>(data);

        if (req == null)
        {
            return null;
        }

        eNetData.Common.RES_SUMMON_ITEM dummy = new eNetData.Common.RES_SUMMON_ITEM();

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
        dummy.ResCode = eNetData.Common.eMissionResCode.E_MISSION_RES_SUCCESS;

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
        dummy.PostList = new List<eNetData.Common.PostData>();

        // Post IDs run on across both loops: the three currency posts take 1..3, and the item
        // posts continue from 4.
        int monthFreePostID = 1;
        int[] dummyCashDiamond = { 1, 2, 3 };

        for (int ii = 0; ii < dummyCashDiamond.Length; ++ii)
        {
            eNetData.Common.PostData postData = new eNetData.Common.PostData();
            postData.PostID = monthFreePostID;
            postData.ExpireTs = 0;
            postData.SendKey = string.Format("SendKey{0}", monthFreePostID);
            postData.RecvKey = string.Format("RecvKey{0}", monthFreePostID);
            postData.SendName = string.Format("UserName{0}", monthFreePostID);
            postData.Message = string.Format("Message{0}", monthFreePostID);
            // ItemData is three '|'-separated fields; here it is 1|0|100, 2|0|200 and 3|0|300.
            postData.ItemData = string.Format("{0}|{1}|{2}", dummyCashDiamond[ii], 0, 100 + (ii * 100));

            dummy.PostList.Add(postData);

            ++monthFreePostID;
        }

        int[] dummyItemIndex =
        {
            21001, 21002, 21003, 21004, 21005,
        };

        for (int ii = 0; ii < dummyItemIndex.Length; ++ii)
        {
            ItemInfo itemInfo = DbManager.Instance._data_Item_List.GetData(dummyItemIndex[ii]);

            // A missing row skips the post without using an ID. The third field still comes from
            // the array position, so the fifth entry gets 94.
            if (itemInfo == null)
            {
                continue;
            }

            eNetData.Common.PostData postData = new eNetData.Common.PostData();
            postData.PostID = monthFreePostID;
            postData.ExpireTs = 0;
            postData.SendKey = string.Format("SendKey{0}", monthFreePostID);
            postData.RecvKey = string.Format("RecvKey{0}", monthFreePostID);
            postData.SendName = StringUtil.GetString(itemInfo.name);
            postData.Message = string.Format("Message{0}", monthFreePostID);
            postData.ItemData = string.Format("{0}|{1}|{2}", dummyItemIndex[ii], itemInfo.index, 90 + (ii * 1));

            dummy.PostList.Add(postData);

            ++monthFreePostID;
        }

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_GetPostItem(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_POSTITEMGET req = Unpack<eNetData.Common.REQ_POSTITEMGET>(data);

        if (req == null)
        {
            return null;
        }

        // An ID of 0 or below fails the request before the post is looked up.
        long postId = StringUtil.ConvertToInt64(req.PostID);

        if (postId <= 0)
        {
            return null;
        }

        PostItem postItem = Single<GameInfo>.Instance.Post.GetPost(postId);

        if (postItem == null || postItem.IsEmpty())
        {
            return null;
        }

        List<AttachedPostItem> itemList = postItem.AttachItems;

        eNetData.Common.RES_POSTITEMGET dummy = new eNetData.Common.RES_POSTITEMGET();
        dummy.RemovePost = new List<long>();
        dummy.ChangeItem = new List<eNetData.Common.Item>();
        dummy.PointData = new List<eNetData.Common.GameItemData>();

        // Only the claimed post is listed for removal.
        dummy.RemovePost.Add(postItem.PostID);

        for (int ii = 0; ii < itemList.Count; ++ii)
        {
            AttachedPostItem info = itemList[ii];

            ItemInfo itemInfo = info.GetItemInfo();

            // Attachments with an item table row come back as new items with fresh keys. The rest
            // come back as GameItemData, by type and amount.
            if (itemInfo != null)
            {
                eNetData.Common.Item newItem = new eNetData.Common.Item();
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

        eNetData.Common.RES_REGISTER_COUPON dummy = new eNetData.Common.RES_REGISTER_COUPON();

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_SocialInvite(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_SOCIAL_INVITE req = Unpack<eNetData.Common.REQ_SOCIAL_INVITE>(data);

        if (req == null)
        {
            return null;
        }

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

        // The shop code arrives as a string and is converted before the product lookup. An unknown
        // product fails the request.
        int shopCode = StringUtil.ConvertToInt32(req.ShopCode);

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
        dummy.ResCode = 100;

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_SkillLevelUp(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_SKILL_LEVEL_UP req = Unpack<eNetData.Common.REQ_SKILL_LEVEL_UP>(data);

        // Hero and skill IDs of 0 or below are rejected before any lookup.
        if (req == null || req.HeroID <= 0 || req.SkillIndex <= 0)
        {
            return null;
        }

        HeroSlot hero = Single<GameInfo>.Instance.HeroInven.GetHero_ByKey(req.HeroID);

        if (hero == null || hero.IsEmpty())
        {
            return null;
        }

        int lastSkillPt = Single<GameInfo>.Instance.Skill.SkillPoint;
        int lastGold = Single<GameInfo>.Instance.User.Gold;

        eNetData.Common.RES_SKILL_LEVEL_UP dummy = new eNetData.Common.RES_SKILL_LEVEL_UP();
        // Both values are the current ones, so the client sees no change in skill points or gold.
        dummy.LastSkillPt = lastSkillPt;
        dummy.LastGold = lastGold;

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_StartSocketGathering(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_START_SOCKET_GATHERING req = Unpack<eNetData.Common.REQ_START_SOCKET_GATHERING>(data);

        if (req == null)
        {
            return null;
        }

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

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }

    private eNetData.Common.RES_BASE dummy_Tutorial(eNetData.Common.REQ_DATA data)
    {
        eNetData.Common.REQ_TUTORIAL req = Unpack<eNetData.Common.REQ_TUTORIAL>(data);

        if (req == null)
        {
            return null;
        }

        // The response carries Step 0 and State 0 whatever the request held.
        eNetData.Common.REQ_TUTORIAL dummy = new eNetData.Common.REQ_TUTORIAL();
        dummy.Step = 0;
        dummy.State = 0;

        return Pack(dummy, eResType.ERROR_SUCCESS, eSubResType.SUB_NONE);
    }
}
