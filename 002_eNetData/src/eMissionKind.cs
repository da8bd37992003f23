public enum eMissionKind 
{
    /// <summary>
    /// MissionReward = 0 and AchiveReward = 1 are implicit values.
    /// </summary>
    MissionReward,  //미션
    AchiveReward,   //업적
}
