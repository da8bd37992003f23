/*
 * Popup that lists the play-time event's reward steps, with one PlayTimeEventUI_RewardItem per
 * step index. OnOpen gives each item this popup and its array position. A half-second coroutine
 * then refreshes every item and moves a particle effect onto the current step when its reward is
 * ready. Item clicks come back through OnClick_RewardItem, which checks the event window and that
 * the step is current. RequestReward then sends the server request and waits for its callback, and
 * _isBusy stops a second request from starting in the meantime.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class PlayTimeEventUI : wUIPopup
{
	public PlayTimeEventUI_RewardItem[] _rewardItems;
	public PlayTimeEventUI_Tooltip _tooltip;
	public ParticleSystem _rewardEffect;
	/// <summary>
	/// True while a reward request waits for the server's answer. It is reset in OnOpen.
	/// </summary>
	private bool _isBusy;

	private bool _isRefresh = true;

	public PlayTimeEventUI()
		: base(eUI.PlayTimeEvent)
	{
	}

	public override void OnOpen(params object[] parameters)
	{
		base.OnOpen(parameters);

		_isBusy = false;

		if (_tooltip != null)
		{
			_tooltip.SetVisible(false);
		}

		if (_rewardItems != null)
		{
			for (int i = 0; i < _rewardItems.Length; ++i)
			{
				PlayTimeEventUI_RewardItem item = _rewardItems[i];

				if (item != null)
				{
					item.Setup(this, i);
				}
			}
		}

		StartCoroutine(RefreshUI_Coroutine());
	}

	public override void OnClose()
	{
		base.OnClose();

		StopCoroutine("RefreshUI_Coroutine");
	}

	public override void OnRefreshUI()
	{
		base.OnRefreshUI();

		PlayTimeEventUI_RewardItem currentRewardItem = null;
		if (_rewardItems != null)
		{
			for (int i = 0; i < _rewardItems.Length; ++i)
			{
				PlayTimeEventUI_RewardItem item = _rewardItems[i];
				if (item == null)
				{
					continue;
				}

				item.RefreshUI();

				// The effect targets the item whose index is the current step and whose reward is
				// ready. When no item qualifies, the effect is hidden.
				if (ns.Single<GameInfo>.Instance.User.PlayTimeEvent.IsCurrentStep(i))
				{
					if (ns.Single<GameInfo>.Instance.User.PlayTimeEvent.Current.RewardReady)
					{
						currentRewardItem = item;
					}
				}
			}
		}

		if (_rewardEffect != null)
		{
			bool currentVisible = _rewardEffect.gameObject.activeSelf;
			bool nextVisible = (currentRewardItem != null);
			// The effect is toggled, and Play is called, only when its visibility changes. This
			// keeps the 0.5-second refresh from restarting the particles.
			if (currentVisible != nextVisible)
			{
				_rewardEffect.gameObject.SetActive(false);

				if (nextVisible)
				{
					_rewardEffect.gameObject.SetActive(true);
					_rewardEffect.Play();
				}
			}

			if (nextVisible && _rewardEffect != null && currentRewardItem != null)
			{
				_rewardEffect.transform.localPosition = currentRewardItem.transform.localPosition;
			}
		}
	}

	public void ShowTooltip(cPlayTimeEventStep data, Vector3 pos)
	{
		if (_tooltip == null || data == null || data.IsEmpty())
		{
			return;
		}

		_tooltip.Open(data.Info, pos);
	}

	public IEnumerator RefreshUI_Coroutine()
	{
		while (_isRefresh)
		{
			RefreshUI();

			yield return new WaitForSeconds(0.5f);
		}
	}

	public IEnumerator RequestReward(int pos)
	{
		string err;
		if (_isBusy || !CheckGetReward(pos, out err))
		{
			yield break;
		}

		_isBusy = true;

		// The callback clears wait on every result. Success needs both a success state and an Ok
		// result code in the response.
		bool wait = true;
		bool success = false;

		GameServer.Instance.Request.request_PlayTimeEventReward(delegate(object data, eNetData.Common.eResType state)
			{
				if (data != null && state == eNetData.Common.eResType.ERROR_SUCCESS)
				{
					eNetData.Common.RES_EVENT_REWARD resp = data as eNetData.Common.RES_EVENT_REWARD;
					if (resp != null && resp.ResCode == ePlayTimeEvent_PostCode.Ok)
					{
						success = true;
					}
				}

				wait = false;
				return;
			});

		while (wait)
		{
			yield return null;
		}

		// Every kind of failure, including an error state from the server, shows the same
		// no-reward message.
		if (success)
		{
			ns.Single<GameInfo>.Instance.Post.SetNewPost();

			UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"),
				StringUtil.GetString("Post_GetReward"), null);
		}
		else
		{
			UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"),
				StringUtil.GetString("PlayTimeEvent_NoReward"), null);
		}

		_isBusy = false;
	}

	private bool CheckGetReward(int pos, out string err)
	{
		err = null;

		if (!ns.Single<GameInfo>.Instance.User.PlayTimeEvent.IsEventTimeZone())
		{
			err = StringUtil.GetString("PlayTimeEvent_IsNotEventTime");
			return false;
		}

		cPlayTimeEventStep stepInfo = ns.Single<GameInfo>.Instance.User.PlayTimeEvent.GetStepAt(pos);
		if (stepInfo == null)
		{
			err = StringUtil.GetString("PlayTimeEvent_NoEventInfo");
			return false;
		}

		if (!ns.Single<GameInfo>.Instance.User.PlayTimeEvent.IsCurrentStep(stepInfo))
		{
			err = StringUtil.GetString("PlayTimeEvent_IsNotCurrentReward");
			return false;
		}

		// Checked last, so event-window and step errors are reported ahead of the busy message.
		if (_isBusy)
		{
			err = StringUtil.GetString("Busy");
			return false;
		}

		return true;
	}

	public void OnClick_RewardItem(int pos)
	{
		string err = null;
		if (CheckGetReward(pos, out err))
		{
			StartCoroutine(RequestReward(pos));
		}
		else if (!string.IsNullOrEmpty(err))
		{
			UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"),
				err, null);
		}
	}

	public void OnClick_Close()
	{
		Close();
	}
}
