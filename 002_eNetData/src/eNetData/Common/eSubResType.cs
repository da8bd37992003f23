namespace eNetData.Common
{
    /// <summary>
    /// 사용자 에러호출 값(로컬랭귀지키)과 동기화 필요
    /// </summary>
    public enum eSubResType : byte
    {
        /// <summary>
        /// The numbering must stay in step with the localized message keys, because each value
        /// selects a user-facing error text.
        /// </summary>
        SUB_NONE                                        = 0,
        SUB_POPUPMSG                                    = 1,    // 팝업메시지창 호출
        SUB_POPUP_CLOSE                                 = 2,    // 팝업메시지창 닫기
        SUB_POPUP_MARKET                                = 3,    // 마켓 바로가기
        SUB_POPUP_LOGOUT                                = 4,    // 로그아웃 처리
        SUB_POPUP_WITHDRAW                              = 5,    // 강제탈퇴 처리
        SUB_INTERNAL                                    = 6,    // 시스템 설정을 불러오지 못한 상황(새로고침)
        SUB_SYNC                                        = 7,    // 서버상태 전체 동기화
        SUB_REMOVE_ITEM                                 = 8,    // 아이템 서버에서 삭제된경우
        SUB_ALREADY_MAX                                 = 9,    // 이미 최대Level입니다.
        SUB_NOT_SELL                                    = 10,   // 판매불가 장비
        SUB_REMAIN_DAY                                  = 11,   // 남은일수
        /// <summary>
        /// From here on the names use an ERROR_ prefix, yet these values share the byte range with
        /// the SUB_ actions above, so every number must stay unique.
        /// </summary>
        ERROR_NOT_ENOUGH_ACCOUNT_LEVEL                  = 12,    // 어카운트 레벨 미달성
        ERROR_EXPLORE_NOT_FINISH                        = 13,   // 탐색이 끝나지 않았음
        ERROR_NOT_ANYMORE_IMMEDIATELY_END_EXPLORE       = 14,   // 탐색 즉시 종료 끝남
        ERROR_EXPLORE_NOT_ENOUGH_ACCOUNT_LEVEL          = 15,   // 탐색을 위해 어카운트 레벨 미달성
        ERROR_TRADE_TOTAL_OVER_MAX_COUNT                = 16,   // 거래시 최대 소지 수량 초과
        ERROR_NOT_ENOUGH_GOLD                           = 17,   // 골드 부족
        ERROR_NOT_ENABLE_REMOVE_GUILD_WHEN_GUILD_BATTLE   = 18,  // 길드전 진행중에는 길드 삭제하지 못함
        ERROR_NOT_ENABLE_LEAVE_GUILD_WHEN_GUILD_BATTLE    = 19,  // 길드전 진행중에는 길드 탈퇴 하지 못함
        ERROR_NOT_ENABLE_FIRE_MEMBER_WHEN_GUILD_BATTLE    = 20, // 길드전 진행중에는 길드원 추방하지 못함
        ERROR_GUILD_BATTLE_NOT_ENOUGH_GUILD_GRADE       = 21,   // 길드전 프로필을 셋팅할 수 있는 계급이 아님
        ERROR_GUILD_BATTLE_ALREADY_APPLY_COMPLETED      = 22,   // 이미 해당 길드전에 대한 길드 프로필 설정을 완료했음
        ERROR_GUILD_BATTLE_NOT_APPLY_TIME               = 23,   // 길드전 프로필을 셋팅할 수 있는 시간이 아님
        /// <summary>
        /// Entries marked as fatal errors are meant to be prevented by client-side checks before
        /// the request is sent.
        /// </summary>
        ERROR_GUILD_BATTLE_NOT_START_TIME               = 24,   // 길드전 시작 전이라 실행할 수 없는 시점 - 치명적인 에러
        ERROR_GUILD_BATTLE_NOT_SET_DECK_TIME            = 25,   // 길드전 디펜스 설정 시간이 아닌데 셋팅 요청을 보냄 - 치명적인 에러
        ERROR_GUILD_BATTLE_NOT_APPLY                    = 26,   // 길드전 프로필 설정 10분 전 셋팅을 마치지않은 길드임 또는 길드전 프로필 설정 첨부터 하지 않은 길드
        ERROR_GUILD_BATTLE_EXIST_APPLY_DATA             = 27,    // 길드전 프로필 설정 10분 전까지 설정했는데 서버에서도 존재하는 데이터임(중복됨)(경계선에서의 이슈 - 실제로 발생할 가능성이 있음)
        ERROR_GUILD_BATTLE_NEED_AT_LEAST_ONE_UNT_IN_STRONG_HOLD  = 28,   // 길드전 아성설정시 아성에 공격부대 넣어주지 않음
        ERROR_GUILD_BATTLE_NOT_ENOUGH_LAST_ATTACK_COUNT  = 29,   // 길드전 공격횟수 소진 공격 불가
        ERROR_GUILD_BATTLE_RESET_HAS_ALREADY_DONE  = 30,   // 길드전 아성 설정시 이미 아성 리셋 했음 재설정 불가
        ERROR_GUILD_BATTLE_ENEMY_IS_ALREADY_DEFEATED  = 31,   // 길드전 상대 패배 했음 공격 불가
        ERROR_GUILD_BATTLE_ENEMY_IS_ALREADY_ATTACKED = 32,  // 길드전 상대가 이미 공격당했음
        ERROR_GUILD_BATTLE_SAME_STRONG_HOLD_INDEX  = 33,   // 길드전 이전과 같은 아성에 세팅됨
        ERROR_GUILD_BATTLE_ALREADY_SET_ANOTHER_DECK = 34,  // 길전 이미 다른 덱 설정됨
        ERROR_GUILD_BATTLE_NOT_START_NEED_SET_DECK = 35,   // 길드전 시작 전인데 덱을 설정 요청함 - 치명적인 에러 - 서버문제 가능성
        ERROR_GUILD_BATTLE_INVALID_BATTLE_STEP = 36,       // 길드전 진행상태가 이상함 - 따로 유효성체크 안함 - 클라이언트에서 이런경우의 수가 없는 방향으로 검증필요 - 치명적인 에러
        ERROR_GUILD_BATTLE_NOT_RECEIVE_REWARD_TIME  = 37,  // 길드전 보상받을 수 있는 시간이 아님 - 치명적인 에러 - 로비에서 보상 바로가기 호출시 실행안되게 검증필요
        ERROR_GUILD_BATTLE_NOT_EXIST_REWARD = 38,  // 길드전 보상 없음 - 치명적인 에러 - 클라이언트 UI로 따로 검증 필요
        ERROR_GUILD_BATTLE_ALREADY_RECEIVED_REWARD = 39, // 길드전 보상 이미 수령 함 - 치명적인 에러 - 클라이언트 UI로 따로 검증 필요
        ERROR_GUILD_BATTLE_EMPTY_ENEMY_GUILD_KEY = 40, // 길드전 아성 공격시 상대길드 정보 없음
        ERROR_GUILD_BATTLE_NOT_EXIST_APPLY_DATA = 41, // 길드전 아성 공격시 상대길드가 길드전 설정을 안함 - 정상적으로 플레이 중이면 발생하지 않음 - 단 프로필 설정 도중 실시간 등급에 의해 대상이 된 공성길드는 배제되지 않음
        /// <summary>
        /// No comment text exists for this value; it still needs a matching localized key.
        /// </summary>
        ERROR_FAIL_CHARGE_MAX_SKILL_POINT               = 42,

        // The names the error message table (HttpErrorData) uses for the codes above, in the same order; the two time
        // messages go by their message keys (Msg1 "Not_Start_Time", Msg2 "Not_ApplyTime").
        LowUserLevel                                     = ERROR_NOT_ENOUGH_ACCOUNT_LEVEL,
        ExploreSystem1                                   = ERROR_EXPLORE_NOT_FINISH,
        ExploreSystem2                                   = ERROR_NOT_ANYMORE_IMMEDIATELY_END_EXPLORE,
        ExploreCellCashAlert2                            = ERROR_EXPLORE_NOT_ENOUGH_ACCOUNT_LEVEL,
        TradeUILackPiece                                 = ERROR_TRADE_TOTAL_OVER_MAX_COUNT,
        TradeUILackGold                                  = ERROR_NOT_ENOUGH_GOLD,
        GuildWarErr1                                     = ERROR_NOT_ENABLE_REMOVE_GUILD_WHEN_GUILD_BATTLE,
        GuildWarErr2                                     = ERROR_NOT_ENABLE_LEAVE_GUILD_WHEN_GUILD_BATTLE,
        GuildWarErr3                                     = ERROR_NOT_ENABLE_FIRE_MEMBER_WHEN_GUILD_BATTLE,
        GuildWarMsg1                                     = ERROR_GUILD_BATTLE_NOT_ENOUGH_GUILD_GRADE,
        GuildWarMsg2                                     = ERROR_GUILD_BATTLE_ALREADY_APPLY_COMPLETED,
        GuildWarTimeMsg1                                 = ERROR_GUILD_BATTLE_NOT_START_TIME,
        GuildWarTimeMsg2                                 = ERROR_GUILD_BATTLE_NOT_APPLY_TIME,
        GuildWarTimeMsg3                                 = ERROR_GUILD_BATTLE_NOT_SET_DECK_TIME,
        GuildWarMsg3                                     = ERROR_GUILD_BATTLE_NOT_APPLY,
        GuildWarMsg4                                     = ERROR_GUILD_BATTLE_EXIST_APPLY_DATA,
        GuildWarGuardNotCount                            = ERROR_GUILD_BATTLE_NEED_AT_LEAST_ONE_UNT_IN_STRONG_HOLD,
        GuildWarAtkNotCount                              = ERROR_GUILD_BATTLE_NOT_ENOUGH_LAST_ATTACK_COUNT,
        GuildWarGuardEmpty                               = ERROR_GUILD_BATTLE_RESET_HAS_ALREADY_DONE,
        GuildWarErr4                                     = ERROR_GUILD_BATTLE_ENEMY_IS_ALREADY_DEFEATED,
        GuildWarMsg5                                     = ERROR_GUILD_BATTLE_ENEMY_IS_ALREADY_ATTACKED,
        GuildWarGuardMsg1                                = ERROR_GUILD_BATTLE_SAME_STRONG_HOLD_INDEX,
        GuildWarGuardMsg2                                = ERROR_GUILD_BATTLE_ALREADY_SET_ANOTHER_DECK,
        GuildWarGuardMsg3                                = ERROR_GUILD_BATTLE_NOT_START_NEED_SET_DECK,
        GuildWarMsg6                                     = ERROR_GUILD_BATTLE_INVALID_BATTLE_STEP,
        GuildWarMsgNotResultTime                         = ERROR_GUILD_BATTLE_NOT_RECEIVE_REWARD_TIME,
        GuildWarMsgNotDone                               = ERROR_GUILD_BATTLE_NOT_EXIST_REWARD,
        GuildWarMsgStatusDone                            = ERROR_GUILD_BATTLE_ALREADY_RECEIVED_REWARD,
        GuildWarErr5                                     = ERROR_GUILD_BATTLE_EMPTY_ENEMY_GUILD_KEY,
        GuildWarErr6                                     = ERROR_GUILD_BATTLE_NOT_EXIST_APPLY_DATA,
        MaxSkillPointAlready                             = ERROR_FAIL_CHARGE_MAX_SKILL_POINT,
    }
}
