/*
 * Drives one achievement row. It keeps a MissionAchieveData, writes its name, goal, progress and
 * claim state into the labels, and claims its reward from the server when it is clicked. After a
 * successful claim it marks the achievement rewarded, flags new mail and redraws the
 * MissionAchieveUI found on _instance. SetItemData has to come before RefreshUI or OnClick_OK, and
 * SetInstance has to come before a claim for that redraw to happen.
 */
using UnityEngine;

public class MACellController : MonoBehaviour
{
    // UI
    public UISprite _rewardIcon = null;
    public UILabel _receiveResultLabel = null;

    public UILabel _rewardLabel = null;
    public UILabel _resultLabel = null;
    public UILabel _explainLabel = null;
    public UILabel _missionModeLabel = null;
    public UILabel _missionNameLabel = null;

    public EventDelegate _onClickEvent = null;
    public UIButton _button = null;

    public GameObject _rewardBtnParticleEffect = null;
    public ParticleSystemClipper _rewardParticleEffect = null;
    public GameObject _reawrd_Tween_FX = null;

    private MissionAchieveData _missionTimeItem = null;

    public MissionAchieveData MissionTimeItem
    {
        get { return _missionTimeItem; }
        set { _missionTimeItem = value; }
    }

    public UIProgressBar _missionProgress = null;
    public UILabel _progressLabel = null;

    [HideInInspector]
    public MAScrollController _tableController = null;

    /// <summary>
    /// The object that holds the MissionAchieveUI redrawn after a successful claim; while it is
    /// null a claim still succeeds but nothing is redrawn.
    /// </summary>
    [HideInInspector]
    public GameObject _instance = null;
    [HideInInspector]
    public GameObject _selectImage = null;
    [HideInInspector]
    public bool _isSelected = false;

    private int _itemIndex = 0;
    public int ItemIndex
    {
        get { return _itemIndex; }
        set { _itemIndex = value; }
    }



    public void SetInstance(GameObject instance)
    {
        _instance = instance;
    }

    public void SetItemData(MissionAchieveData item)
    {
        MissionTimeItem = item;
    }

    /// <summary>
    /// Shows the cell's achievement: its name, goal, progress and whether its reward can be taken.
    /// </summary>
    public void RefreshUI()
    {
        MissionAchieveData data = MissionTimeItem;
        // With no data, or with empty data, the labels keep whatever they showed before.
        if (data == null || data.IsNull())
            return;

        MissionAchieveInfo info = data.GetInfo();
        _missionNameLabel.text = StringUtil.GetString(info.name);
        _explainLabel.text = StringUtil.GetString(info.info, StringUtil.NumberText(info.goal_value));
        _rewardLabel.text = info.reward_value1.ToString();
        // Example: Value 3 and goal 10 give "3/10" and a bar at 0.3.
        _progressLabel.text = string.Format("{0}/{1}", data.Value, info.goal_value);
        _missionProgress.value = (float)data.Value / info.goal_value;
        // A claimed reward comes before completion, so a completed and claimed achievement reads
        // "Complete", not the claim prompt.
        _receiveResultLabel.text = StringUtil.GetString(data.IsGetReward ? "Complete" : data.IsCompleted ? "Mission_GetReward" : "Mission_GotoTargetArea");
        // The button is active only while there is a reward left to claim, which is the same case
        // OnClick_OK accepts.
        _button.isEnabled = data.IsCompleted && !data.IsGetReward;
    }

    /// <summary>
    /// Claims the reward of the cell's achievement once it is complete, as the mission window claims
    /// a time mission's: the achievement reward request, then the achievement marked rewarded and the
    /// popup redrawn.
    /// </summary>
    public void OnClick_OK()
    {
        MissionAchieveData data = MissionTimeItem;
        // Taps with nothing to claim do nothing, with no message.
        if (data == null || data.IsNull() || data.IsGetReward || !data.IsCompleted)
            return;

        if (ns.Single<GameInfo>.Instance.MissionAchi.IsGetRewardCooltime())
        {
            UIManager.Instance.LineMessage(StringUtil.GetString("Busy"), 0f);
            return;
        }

        // The claim time is stored before the request goes out, so a second tap made before the
        // reply already hits the cooldown check above.
        ns.Single<GameInfo>.Instance.MissionAchi.SetLastGetRewardTime();
        GameServer.Instance.Request.request_MissionReward((int)eNetData.Common.eMissionType.ACHIEVEMENT, data.ID, (res, state) =>
        {
            eNetData.Common.RES_MISSION_REWARD reward = res as eNetData.Common.RES_MISSION_REWARD;
            // A claim counts only when the transport state, the reply type and the mission result
            // code all report success; in any other case the cell changes nothing.
            if (state == eNetData.Common.eResType.ERROR_SUCCESS && reward != null && reward.ResCode == eNetData.Common.eMissionResCode.E_MISSION_RES_SUCCESS)
            {
                ns.Single<GameInfo>.Instance.MissionAchi.SetReward(data.ID);
                ns.Single<GameInfo>.Instance.Post.SetNewPost();
                if (_instance != null)
                    _instance.GetComponent<MissionAchieveUI>().RefreshUI();
            }
        });
    }

}
