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

    /// <summary>
    /// The cell holds a MissionAchieveData, even though the property is named MissionTimeItem.
    /// </summary>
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

    public void OnClick_OK()
    {

    }

}
