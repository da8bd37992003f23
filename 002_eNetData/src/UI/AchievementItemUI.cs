using UnityEngine;

/// <summary>
/// One achievement row of AchievementUI: its progress, and a reward button that asks the window
/// for the reward.
/// </summary>
public class AchievementItemUI : MonoBehaviour
{
	public UILabel _valueLabel;
	public UIButton _rewardButton;

	private AchievementUI _mediator;
	private AchievementData _data;

	public void SetMediator(AchievementUI mediator)
	{
		_mediator = mediator;
	}

	public void SetData(AchievementData data)
	{
		_data = data;
		_valueLabel.text = string.Format("{0}/{1}", data.Value, data.GetInfo().achievement_value);
		_rewardButton.isEnabled = data.IsCompleted && data.IsGetReward == false;
	}

	public AchievementData GetData()
	{
		return _data;
	}

	public void OnClick_GetReward()
	{
		if (_mediator != null)
			_mediator.OnGetReward(this);
	}
}
