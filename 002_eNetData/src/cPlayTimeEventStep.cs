/*
 * Wraps one play-time event step. Set takes a GameEventPlayTimeData and looks up its RewardIndex
 * in the login reward table through DbManager. It then keeps that reward info together with the
 * record's Index and TimeSecond. The step counts as empty while no reward info is held, and the
 * Step, ServerIndex and RewardTimeInterval getters then return -1, -1 and 0.
 */
using eNetData.Common;

public class cPlayTimeEventStep
{
    private LoginRewardsInfo _info;
    private int _serverIndex;
    private long _rewardTimeInterval;

    /*********************************************************************/
    public cPlayTimeEventStep() { }
    public cPlayTimeEventStep(eNetData.Common.GameEventPlayTimeData data) { Set(data); }

    /*********************************************************************/
    public LoginRewardsInfo Info { get { return _info; } }
    public int Step { get { return IsEmpty() ? -1 : _info.step; } }
    public int ServerIndex { get { return IsEmpty() ? -1 : _serverIndex; } }
    public long RewardTimeInterval { get { return IsEmpty() ? 0 : _rewardTimeInterval; } }
    /*********************************************************************/
    // 초기화
    public void Clear()
    {
        _info = null;
        _serverIndex = 0;
        _rewardTimeInterval = 0;
    }
    // 비어있는지 여부
    public bool IsEmpty() { return (_info == null); }
    /*********************************************************************/
    // 설정
    public void Set(eNetData.Common.GameEventPlayTimeData data)
    {
        // Clearing first means a null record or a failed lookup leaves the step empty rather than
        // keeping earlier values.
        Clear();
        if (data == null)
            return;

        LoginRewardsInfo info = DbManager.Instance._data_LoginReward.GetData(data.RewardIndex);
        if (info == null)
            return;

        _info = info;
        _serverIndex = data.Index;
        _rewardTimeInterval = data.TimeSecond;
    }
    /*********************************************************************/
}
