/*
 * Drives the play-time event button, refreshing every half second from a coroutine started on
 * open. While the user is inside the event window and a reward time is set, each refresh shows a
 * countdown to that time. Once the remaining time is zero or less, it hides the countdown and
 * shows the reward effect instead. Clicking the button opens the event popup.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class PlayTimeEventButtonUI : wUIDialog
{
	public GameObject _effect;
	public UILabel _rewardTime;

	private bool _isRefresh = true;

	public PlayTimeEventButtonUI()
		: base(eUI.PlayTimeEventButton)
	{
	}

	public override void OnOpen(params object[] parameters)
	{
		base.OnOpen(parameters);

		StartCoroutine(Refresh_Coroutine());
	}

	public override void OnClose()
	{
		base.OnClose();

		StopCoroutine("Refresh_Coroutine");
	}

	public IEnumerator Refresh_Coroutine()
	{
		while (_isRefresh)
		{
			RefreshUI();

			yield return new WaitForSeconds(0.5f);
		}
	}

	public override void OnRefreshUI()
	{
		base.OnRefreshUI();

		long timeRemain = 0;
		bool remainVisible = false;
		bool effectVisible = false;

		// Outside the event window, or when the reward time is 0 or less, both the countdown and
		// the effect stay hidden.
		if (ns.Single<GameInfo>.Instance.User.PlayTimeEvent.IsEventTimeZone())
		{
			long nextRewardTime = ns.Single<GameInfo>.Instance.User.PlayTimeEvent.RewardTime;

			if (nextRewardTime > 0)
			{
				timeRemain = GameServer.Instance.GetRemainedTime(nextRewardTime);

				if (timeRemain > 0)
				{
					remainVisible = true;
				}
				else
				{
					effectVisible = true;
				}
			}
		}

		if (_rewardTime != null)
		{
			// SetActive is called only on a change, because this runs every 0.5 seconds.
			if (_rewardTime.gameObject.activeSelf != remainVisible)
			{
				_rewardTime.gameObject.SetActive(remainVisible);
			}

			if (remainVisible)
			{
				_rewardTime.text = TimeUtil.RemainedTimeToString(timeRemain);
			}
		}

		if (_effect != null)
		{
			if (_effect.activeSelf != effectVisible)
			{
				_effect.SetActive(effectVisible);
			}

			if (effectVisible)
			{
				UIUtils.ChangeSortingOrder(_effect, 1);
			}
		}
	}

	public override void OnUpdate()
	{
		base.OnUpdate();

		if (!IsVisible)
		{
			return;
		}
	}

	public void OnClick_OpenEventUI()
	{
		UIManager.Instance.OpenPopup(eUI.PlayTimeEvent, false);
	}
}
