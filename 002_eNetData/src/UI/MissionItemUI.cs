using UnityEngine;

/// <summary>
/// One time-mission cell of the mission window; MissionUI fills its widgets and wires its reward
/// button.
/// </summary>
public class MissionItemUI : MonoBehaviour
{
	public UILabel _missionNameLabel;
	public UILabel _missionModeLabel;
	public UILabel _missionRewardLabel;
	public UILabel _missionExplainLabel;
	public UILabel _missionReceiveResultLabel;
	public UILabel _progressLabel;
	public UISprite _missionRewardIcon;
	public UIButton _receiveResultBtn;
	public UIProgressBar _missionProgress;
	public GameObject _rewardBtnParticleEffect;
	public GameObject _reawrd_Tween_FX;
	public ParticleSystemClipper _rewardParticleEffect;

	[HideInInspector]
	public EventDelegate _onClickEvent;

	private MissionTimeData _missionTimeItem;

	public MissionTimeData MissionTimeItem
	{
		get { return _missionTimeItem; }
		set { _missionTimeItem = value; }
	}
}
