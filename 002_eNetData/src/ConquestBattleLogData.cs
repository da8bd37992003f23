/*
 * Holds one conquest battle log entry as plain settable properties. It is filled either from a
 * ConquestBattleLog record or by copying another instance. Each Setup overload resets every
 * property through Clear before copying, so a null source leaves the default state rather than
 * values from an earlier entry.
 */
using eNetData.Common;

public class ConquestBattleLogData
{
    public ConquestBattleLogData()
    {
        // Starts from the Clear defaults, so the string properties begin as empty strings rather
        // than null and BattleType begins as None.
        Clear();
    }

    public int AreaID
    {
        get;
        set;
    }

    public int MapCount
    {
        get;
        set;
    }

    public int UserLevel
    {
        get;
        set;
    }

    public int UserClass
    {
        get;
        set;
    }

    public int UserScore
    {
        get;
        set;
    }

    public int UserHeroID
    {
        get;
        set;
    }

    public int UserHeroLevel
    {
        get;
        set;
    }

    public bool SuccessRevenge
    {
        get;
        set;
    }

    public long BattleTime
    {
        get;
        set;
    }

    public eConquestLogBattleType BattleType
    {
        get;
        set;
    }

    public string UserName
    {
        get;
        set;
    }

    public string UserGameID
    {
        get;
        set;
    }

    public string MatchingID
    {
        get;
        set;
    }

    public string LogID
    {
        get;
        set;
    }

    public bool Win
    {
        get;
        set;
    }

    /// <summary>
    /// Resets every property to zero, false, empty string or None; after Clear, None marks an entry
    /// that holds no battle.
    /// </summary>
    public void Clear()
    {
        AreaID = 0;
        MapCount = 0;
        UserLevel = 0;
        UserClass = 0;
        UserScore = 0;
        UserHeroID = 0;
        UserHeroLevel = 0;
        SuccessRevenge = false;
        BattleTime = 0;
        BattleType = eConquestLogBattleType.None;
        UserName = string.Empty;
        UserGameID = string.Empty;
        MatchingID = string.Empty;
        LogID = string.Empty;
        Win = false;
    }

    public void Setup(ConquestBattleLog log)
    {
        // The reset runs before the null check, so Setup(null) clears out any earlier contents
        // instead of keeping them.
        Clear();

        if (log == null)
        {
            return;
        }
        // The record's MapID is stored as AreaID, and its T-prefixed fields become the
        // User-prefixed properties below.
        AreaID          = log.MapID;
        MapCount        = log.MapCount;
        UserLevel       = log.TLevel;
        UserClass       = log.TGrade;
        UserScore       = log.TScore;
        UserHeroID      = log.TMasterId;
        UserHeroLevel   = log.TMasterLv;
        SuccessRevenge  = log.Revenge;
        BattleTime      = log.TimeTS;
        // Only a server value of 1 maps to Attack. Every other value, including 0, becomes Defense,
        // so None never comes from a non-null record.
        BattleType      = (log.BattleType == 1) ? eConquestLogBattleType.Attack : eConquestLogBattleType.Defense;
        UserName        = log.TName;
        UserGameID      = log.TGameID;
        MatchingID      = log.MatchID;
        LogID           = log.LogID;
        Win             = log.Win;
    }

    /// <summary>
    /// Copies each property from another instance; because strings are immutable, sharing their
    /// references does not link the two objects.
    /// </summary>
    public void Setup(ConquestBattleLogData log)
    {
        Clear();

        if (log == null)
        {
            return;
        }
        AreaID          = log.AreaID;
        MapCount        = log.MapCount;
        UserLevel       = log.UserLevel;
        UserClass       = log.UserClass;
        UserScore       = log.UserScore;
        UserHeroID      = log.UserHeroID;
        UserHeroLevel   = log.UserHeroLevel;
        SuccessRevenge  = log.SuccessRevenge;
        BattleTime      = log.BattleTime;
        // Copied as it stands, so a source that was only cleared passes None along.
        BattleType      = log.BattleType;
        UserName        = log.UserName;
        UserGameID      = log.UserGameID;
        MatchingID      = log.MatchingID;
        LogID           = log.LogID;
        Win             = log.Win;
    }
}
