/*
 * The row reads its mission by its own itemDataIndex from the list MissionEventUI gives the scroll
 * view. It redraws when it starts and whenever the view sends Start for that index. A reward claim
 * starts the cooldown, asks the server, and on success marks the reward taken, flags new post and
 * redraws.
 */
using System.Collections.Generic;
using UnityEngine;
using ns;

/// <summary>
/// One event mission row of MissionEventUI: the mission at the row's data index of the list that the
/// scroll view holds, its progress, and a reward button that claims it once it is complete.
/// </summary>
public class MissionEventItemUI : MonoBehaviour
{
	public UILabel _progressLabel;
	public UIButton _rewardButton;

	void Start()
	{
		GetComponent<UIInfiniteScrollItem>().AddEvent(ItemNotifyCallback);
		RefreshUI();
	}

	void ItemNotifyCallback(UIInfiniteScrollItem.EventType eventType, int targetItemDataIndex)
	{
		if (eventType == UIInfiniteScrollItem.EventType.Start && GetComponent<UIInfiniteScrollItem>().itemDataIndex == targetItemDataIndex)
			RefreshUI();
	}

	MissionEventData GetData()
	{
		UIInfiniteScrollItem scrollItem = GetComponent<UIInfiniteScrollItem>();
		List<MissionEventData> list = scrollItem.GetItemData() as List<MissionEventData>;
		// A missing list or an index past its end gives null, and both callers then do nothing.
		return (list != null && scrollItem.itemDataIndex < list.Count) ? list[scrollItem.itemDataIndex] : null;
	}

	public void RefreshUI()
	{
		MissionEventData data = GetData();
		if (data == null || data.IsNull())
			return;

		_progressLabel.text = string.Format("{0}/{1}", data.Value, data.GetInfo().goal_value);
		// The button is enabled only between completion and claim: a completed 5/5 mission not yet
		// claimed enables it.
		_rewardButton.isEnabled = data.IsCompleted && !data.IsGetReward;
	}

	public void OnClick_GetReward()
	{
		MissionEventData data = GetData();
		if (data == null || data.IsNull() || data.IsGetReward || !data.IsCompleted)
			return;

		if (Single<GameInfo>.Instance.MissionEv.IsGetRewardCooltime())
		{
			UIManager.Instance.LineMessage(StringUtil.GetString("Busy"), 0f);
			return;
		}

		// The cooldown starts before the request is sent, so a second tap within it gets the Busy
		// message instead of sending a second request.
		Single<GameInfo>.Instance.MissionEv.SetLastGetRewardTime();
		GameServer.Instance.Request.request_MissionReward((int)eNetData.Common.eMissionType.EVENT, data.ID, (res, state) =>
		{
			eNetData.Common.RES_MISSION_REWARD reward = res as eNetData.Common.RES_MISSION_REWARD;
			if (state == eNetData.Common.eResType.ERROR_SUCCESS && reward != null && reward.ResCode == eNetData.Common.eMissionResCode.E_MISSION_RES_SUCCESS)
			{
				Single<GameInfo>.Instance.MissionEv.SetReward(data.ID);
				Single<GameInfo>.Instance.Post.SetNewPost();
				RefreshUI();
			}
		});
	}
}
