/*
 * One reward step in the play-time event popup, identified by the index the parent passes to
 * Setup. RefreshUI picks one of three states from the shared event data. If the event is off or
 * the step is missing, the reward is shown with the button disabled. If the reward was already
 * taken, the result is shown. If the step is still pending, the current step counts down and
 * enables the button once time is up, while any other step shows its full interval. Clicks are
 * forwarded to the parent with the stored index.
 */
using UnityEngine;
using System;

public class PlayTimeEventUI_RewardItem : MonoBehaviour
{
	public GameObject _rewardRoot;
	public GameObject _resultRoot;
	public GameObject _tooltipTrigger;
	public UIButton _rewardButton;
	public UILabel _remainedTime;

	private PlayTimeEventUI _parent;
	/// <summary>
	/// Stays 0, with _parent null, until Setup runs, so clicks before then do nothing.
	/// </summary>
	private int _pos;

	public void Setup(PlayTimeEventUI parent, int pos)
	{
		_parent = parent;
		_pos = pos;
	}

	public void RefreshUI()
	{
		bool isEventTimeZone = ns.Single<GameInfo>.Instance.User.PlayTimeEvent.IsEventTimeZone();
		cPlayTimeEventStep stepInfo = ns.Single<GameInfo>.Instance.User.PlayTimeEvent.GetStepAt(_pos);

		if (!isEventTimeZone || stepInfo == null)
		{
			if (_rewardRoot != null && !_rewardRoot.activeSelf)
			{
				_rewardRoot.SetActive(true);
			}

			if (_resultRoot != null && _resultRoot.activeSelf)
			{
				_resultRoot.SetActive(false);
			}

			if (_rewardButton != null)
			{
				_rewardButton.isEnabled = false;
			}

			if (_tooltipTrigger != null)
			{
				_tooltipTrigger.SetActive(false);
			}
		}
		else if (ns.Single<GameInfo>.Instance.User.PlayTimeEvent.IsGetReward(stepInfo))
		{
			if (_rewardRoot != null && _rewardRoot.activeSelf)
			{
				_rewardRoot.SetActive(false);
			}

			if (_resultRoot != null && !_resultRoot.activeSelf)
			{
				_resultRoot.SetActive(true);
			}

			if (_tooltipTrigger != null)
			{
				_tooltipTrigger.SetActive(false);
			}
		}
		else
		{
			if (_rewardRoot != null && !_rewardRoot.activeSelf)
			{
				_rewardRoot.SetActive(true);
			}

			if (_resultRoot != null && _resultRoot.activeSelf)
			{
				_resultRoot.SetActive(false);
			}

			if (ns.Single<GameInfo>.Instance.User.PlayTimeEvent.IsCurrentStep(stepInfo))
			{
				long rewardTime = ns.Single<GameInfo>.Instance.User.PlayTimeEvent.Current.RewardTime;
				long remainSec = GameServer.Instance.GetRemainedTime(rewardTime);
				// Zero or negative remaining seconds means the reward can be claimed. The label
				// then shows a click prompt and the button is enabled.
				bool remainTimeOver = (remainSec <= 0);

				if (_remainedTime != null)
				{
					if (!remainTimeOver)
					{
						_remainedTime.text = TimeUtil.RemainedTimeToString(remainSec);
					}
					else
					{
						_remainedTime.text = StringUtil.GetString("Pop_Click");
					}
				}

				if (_rewardButton != null)
				{
					bool currentEnabled = _rewardButton.isEnabled;
					bool nextEnabled = remainTimeOver;
					if (currentEnabled != nextEnabled)
					{
						_rewardButton.isEnabled = nextEnabled;
					}
				}

				if (_tooltipTrigger != null)
				{
					// The tooltip trigger is shown only while the countdown is running.
					_tooltipTrigger.SetActive(!remainTimeOver);
				}
			}
			else
			{
				if (_remainedTime != null)
				{
					// A step that is not yet current shows its whole interval rather than a live
					// countdown.
					_remainedTime.text = TimeUtil.RemainedTimeToString(stepInfo.RewardTimeInterval);
				}

				if (_rewardButton != null)
				{
					_rewardButton.isEnabled = false;
				}

				if (_tooltipTrigger != null)
				{
					_tooltipTrigger.SetActive(true);
				}
			}
		}
	}

	public void OnClick_Me()
	{
		if (_parent != null)
		{
			_parent.OnClick_RewardItem(_pos);
		}
	}

	public void OnClick_TooltipTrigger()
	{
		cPlayTimeEventStep rewardInfo = ns.Single<GameInfo>.Instance.User.PlayTimeEvent.GetStepAt(_pos);
		if (_parent != null && rewardInfo != null)
		{
			_parent.ShowTooltip(rewardInfo, this.transform.position);
		}
	}
}
