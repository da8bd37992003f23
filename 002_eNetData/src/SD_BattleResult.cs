using System;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// SceneData 基类
/// </summary>
public class SD_BattleStartBase : SceneData
{
    /// <summary>
    /// Every battle start payload derives from this; the constructor forwards the data type so
    /// HasSceneData(eSceneDataType) can find it in a scene's queue.
    /// </summary>
    public SD_BattleStartBase(eSceneDataType type) : base(type) { }

    /// <summary>
    /// Defaults to an empty string rather than null, so a payload queued without a key still
    /// carries a non-null string.
    /// </summary>
    public string battleKey = string.Empty; // 전투키
    /// <summary>
    /// Both skill lists start empty, never null, so readers can iterate them without a null check.
    /// </summary>
    public List<SetSkill> mySetSkillList = new List<SetSkill>(); // 유저 장착스킬 정보(몬스터전인 경우 무시해도 됨)
    public List<SetSkill> enemySetSkillList = new List<SetSkill>(); // 상대 장착스킬 정보(몬스터전인 경우 무시해도 됨)
    public int myDeckIndex; // 사용할 부대정보 인덱스(0, 1)
    public AttackTargetInfo target; // 공격할 대상 정보
    /// <summary>
    /// Guild buff, training and territory fields have no initializer, so the lists stay null until
    /// the sender fills them.
    /// </summary>
    public List<eNetData.Common.GuildBuff> _myGuildBuff;
    public List<eNetData.Common.GuildBuff> _enemyGuildBuff;
    public List<eNetData.Common.TrainingData> _training;
    public int _myTerritoryCount;
    public int _enemyTerritoryCount;
    public int _conquestNpcGroupIndex;

}

/// <summary>
/// 공통
/// </summary>
public class SD_BattleResultBase : SceneData
{
    /// <summary>
    /// Result payloads share one BattleResultInfo; subclasses add only what their own result screen
    /// needs.
    /// </summary>
    public SD_BattleResultBase(eSceneDataType type) : base(type) { }

    public BattleResultInfo resultInfo;
}

/// <summary>
/// 각 컨텐츠 별
/// </summary>
public class SD_FriendshipBattleStart : SD_BattleStartBase
{
    public SD_FriendshipBattleStart() : base(eSceneDataType.FriendshipBattleStart) {}

}

public class SD_FriendshipBattleResult : SD_BattleResultBase
{
    public SD_FriendshipBattleResult() : base(eSceneDataType.FriendshipBattleResult) {}

    /// <summary>
    /// Starts false, so a result queued without setting it reads as a loss.
    /// </summary>
    public bool isWin = false;
}

public class SD_ColosseumBattleStart : SD_BattleStartBase
{
    public SD_ColosseumBattleStart() : base(eSceneDataType.ColosseumBattleStart) { }

    public string targetName; // 투기장 대상자 닉네임
    /// <summary>
    /// Starts as an empty list; the comment expects three targets, but nothing here enforces that
    /// count.
    /// </summary>
    public List<AttackTargetInfo> targetList = new List<AttackTargetInfo>(); // 투기장 대상자 정보(3명)
    public SetSkillGroup mySetSkillGroup = new SetSkillGroup();
    public SetSkillGroup targetSetSkillGroup = new SetSkillGroup();
    public int mapIndex;
    public long myRankScore; // 공격전 유저의 랭킹점수
    public long myRank; // 공격전 유저의 랭킹순위
    public long targetRankScore; // 공격전 타깃의 랭킹점수
    public long targetRank; // 공격전 타깃의 랭킹순위

}

public class SD_ColosseumBattleResult : SD_BattleResultBase
{
    public SD_ColosseumBattleResult() : base(eSceneDataType.ColosseumBattleResult) { }
}

public class SD_AreaBattleStart : SD_BattleStartBase
{
    public SD_AreaBattleStart() : base(eSceneDataType.AreaBattleStart) {}
    /// <summary>
    /// Defaults to OCCUPY, so an area battle queued without a type runs as an occupy battle.
    /// </summary>
    public eNetData.Common.eConquestBattleType battleType = eNetData.Common.eConquestBattleType.OCCUPY;
    public int botInvasionDifficulty; // 난이도 1, 2, 3
    public int mapCount;
    public InvasionBotInfo botInvasionData;
    public ConquestMapAreaInfo areaData;
}

public class SD_AreaBattleResult : SD_BattleResultBase
{
    public SD_AreaBattleResult() : base(eSceneDataType.AreaBattleResult) { }

    /// <summary>
    /// Starts at rank D, so an unset result shows the lowest listed rank.
    /// </summary>
    public eRank rank = eRank.D;
    public eNetData.Common.eConquestBattleType battleType = eNetData.Common.eConquestBattleType.OCCUPY;
    public ConquestMapAreaInfo areaData;
    public string userName = string.Empty;
    public int civLevel;
    public List<HeroSlot> heroList = new List<HeroSlot>();
    public List<eNetData.Common.DeckHero> userHeroDeckList;
    public List<eNetData.Common.DeckHero> enemyHeroDeckList;
}

/// <summary>
/// 바벨 전투 시작에 필요한 정보를 담고 있을 SceneDataContainer입니다.
/// variable 입력 목록
/// int floor; // 바벨 전투 시작 층
/// int level; // 바벨 전투 시작 레벨
/// </summary>
public class SD_BabelBattleStart : SD_BattleStartBase
{
    public SD_BabelBattleStart() : base(eSceneDataType.BabelBattleStart) { }

    /// <summary>
    /// Floor and level default to 0 here, while the result payload defaults them to 1.
    /// </summary>
    public int floor;
    public int level;
    public string babelKey = string.Empty;
}

/// <summary>
/// 바벨 전투 결과에 필요한 정보를 담고 있을 SceneDataContainer입니다.
/// variable 입력 목록
///  - 없음. 서버에서 정보를 받아옵니다.
/// </summary>
public class SD_BabelBattleResult : SD_BattleResultBase
{
    public SD_BabelBattleResult() : base(eSceneDataType.BabelBattleResult) { }

    public int acquiredGold;				//얻은 금화량
	/// <summary>
	/// Starts at 1, so a result built without a floor or level reports floor 1, level 1.
	/// </summary>
	public int babelFloor = 1;				//바벨 탑의 몇층인지 전달
    public int babelLevel = 1;				//바벨 탑의 몇레벨까지 도전했는지전달
}

// 길드전 시작정보
public class SD_GuildBattleStart : SD_BattleStartBase
{
    public SD_GuildBattleStart() : base(eSceneDataType.GuildBattleStart) { }
}

// 길드전 결과정보
public class SD_GuildBattleResult : SD_BattleResultBase
{
    public SD_GuildBattleResult() : base(eSceneDataType.GuildBattleResult) { }

    public bool isBattleing;
    /// <summary>
    /// The trailing comment maps exit types to 0 to 3; keep it in step with eBattleExitType.
    /// </summary>
    public eBattleExitType Type;    // 정상 정산 0, 타임아웃 1, 강퇴 2, 탈퇴 3
}

public class SD_AdventureBattleStart : SD_BattleStartBase
{
    public SD_AdventureBattleStart() : base(eSceneDataType.AdventureBattleStart)
    {
    }
    
	// 스테이지 인덱스
	public int dungeonIndex;
	
    public int FieldType;
    public int FieldId;
    
    public bool IsRepeatBattle = false;
    
    
    /// <summary>
    /// One battle by default; this count matters only when IsRepeatBattle is true.
    /// </summary>
    public int RepeatBattleCount = 1;
}

public class SD_AdventureBattleResult : SD_BattleResultBase
{
    public SD_AdventureBattleResult() : base( eSceneDataType.AdventureBattleResult )
    {
    }
    
    public List<eNetData.Common.DeckHero> _deckHeroList;
     // 스테이지 인덱스
	public int dungeonIndex;
	
    public int FieldType;
    public int FieldId;
    
    public bool IsRepeatBattle = false;
    
    public eBattleExitType Type;	     // 정상 정산 0, 타임아웃 1, 강퇴 2, 탈퇴 3
    public int RepeatBattleCount = 1;
    
}

public class SD_RealTimePvPBattleStart : SD_BattleStartBase
{
    public SD_RealTimePvPBattleStart() : base(eSceneDataType.RealTimePvPBattleStart) { }

    public bool isFairMode;
    public int mapIndex;
    public string opponentName; // 상대 유저 닉네임
    /// <summary>
    /// Left null until set, so a real-time PvP start needs both opponent lists filled before the
    /// battle scene reads them.
    /// </summary>
    public List<HeroSlot> opponentHeroList; //상대 출전 영웅
    public List<Vector2_Int> opponentPosList; //상대 출전 영웅들의 초기 배치 위치
}

public class SD_RealTimePvPBattleResult : SD_BattleResultBase
{
    public SD_RealTimePvPBattleResult() : base(eSceneDataType.RealTimePvPBattleResult) { }
}
/// <summary>
/// 상점으로 네비게이트 시 사용되는 데이터
/// Tmp_Contents의 컨텐츠명 사용
/// </summary>
public class SD_OpenShop : SceneData
{
    /// <summary>
    /// The shop page is fixed at construction, so each queued payload opens exactly one shop type.
    /// </summary>
    public SD_OpenShop(eOpenShopContents contents) : base(eSceneDataType.OpenShop)
    {
        _shopType = contents;
    }

    public eOpenShopContents _shopType;
}

/// <summary>
/// 영웅으로 네비게이트할 때 열 컨텐츠 지정
/// </summary>
public class SD_OpenHeroContents : SceneData
{
    /// <summary>
    /// This constructor leaves contents at the enum's default value.
    /// </summary>
    public SD_OpenHeroContents() : base(eSceneDataType.OpenHeroContents)
    {
        
    }

    public SD_OpenHeroContents(eHeroContents con) : base(eSceneDataType.OpenHeroContents)
    {
        contents = con;
    }
    
    public eHeroContents contents;
}
