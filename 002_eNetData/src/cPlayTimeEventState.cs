/// <summary>
/// Tracks one play-time reward state as a step index, a reward time, and ready and received flags;
/// Clear, also run by the constructor, sets StepIndex to -1, unlike the other fields, which go to
/// zero or false.
/// </summary>
public class cPlayTimeEventState
{
    /*********************************************************************/
    /// <summary> 인덱스 </summary>
    public int StepIndex { get; set; }
    public long RewardTime { get; set; }
    public bool RewardReady { get; set; }
    public bool RewardGet { get; set; }

    /*********************************************************************/
    public cPlayTimeEventState() { Clear(); }
    /*********************************************************************/
    public void Clear()
    {
        StepIndex = -1;
        RewardTime = 0;
        RewardReady = false;
        RewardGet = false;
    }
    /*********************************************************************/
}
