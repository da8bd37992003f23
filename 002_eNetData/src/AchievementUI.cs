/*
 * Shows the player's achievements for one reset period (daily, weekly or normal) as a scrolling
 * list of rows and lets the player claim rewards. Opening the dialog or switching tabs first runs
 * UpdateShowTypeData, which filters and sorts the period's achievements into _showTypeItems. A
 * builder then turns that list into AchievementItemUI rows under the grid. A coroutine started on
 * open polls GameInfo every 0.7 seconds to light the reward badge on each tab, and rows call back
 * into OnGetReward, which the _busy flag guards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class AchievementUI : wUIDialog
{
	public GameObject _itemPrefab;
	public GameObject _itemGrid;
	public GameObject _scrollView;
	public GameObject _dailyNotice;
	public GameObject _weeklyNotice;
	public GameObject _normalNotice;
	public UIButton _dailyTypeButton;
	public UIButton _weeklyTypeButton;
	public UIButton _normalTypeButton;

	/// <summary>
	/// Filtered, sorted achievements for the current tab; after a build or reset, _itemList holds
	/// one row per entry in the same order.
	/// </summary>
	private List<AchievementData> _showTypeItems = new List<AchievementData>();
	private List<AchievementItemUI> _itemList = new List<AchievementItemUI>();

	/// <summary>
	/// Selected tab. It starts on daily and is not reset by OnOpen, so a reopened dialog shows the
	/// last tab used.
	/// </summary>
	private eAchieveResetType _showType = eAchieveResetType.TYPE_DAILY;

	/// <summary>
	/// Set once a claim passes its checks. While it is set, OnGetReward ignores clicks, and only
	/// Clear, called from OnOpen, resets it.
	/// </summary>
	private bool _busy;
	/// <summary>
	/// Loop condition for UpdateRewardNotice. OnClose sets it false so the loop ends at its next
	/// check, at most 0.7 seconds later.
	/// </summary>
	private bool _updateNotice = true;

	public AchievementUI()
		: base(eUI.Achievement)
	{
	}

	public bool IsBusy()
	{
		return this._busy;
	}

	private void Clear()
	{
		this._busy = false;
	}

	public override void OnOpen(params object[] parameters)
	{
		base.OnOpen(new object[0]);
		this.Clear();
		this.UpdateShowTypeData();
		this.SetupAchievementItems();
		this._dailyNotice.gameObject.SetActive(false);
		this._weeklyNotice.gameObject.SetActive(false);
		this._normalNotice.gameObject.SetActive(false);
		this._updateNotice = true;
		base.StartCoroutine(this.UpdateRewardNotice());
	}

	public override void OnClose()
	{
		base.OnClose();
		this._updateNotice = false;
		base.StopCoroutine("UpdateRewardNotice");
	}

	public override void OnRefreshUI()
	{
		base.OnRefreshUI();
		// The selected tab's button is drawn white and the other two gray; UpdateColor(true)
		// applies the new color at once.
		this._dailyTypeButton.defaultColor = (this._showType != eAchieveResetType.TYPE_DAILY) ? Color.gray : Color.white;
		this._weeklyTypeButton.defaultColor = ((this._showType != eAchieveResetType.TYPE_WEEKLY) ? Color.gray : Color.white);
		this._normalTypeButton.defaultColor = ((this._showType != eAchieveResetType.TYPE_NORMAL) ? Color.gray : Color.white);
		this._dailyTypeButton.UpdateColor(true);
		this._weeklyTypeButton.UpdateColor(true);
		this._normalTypeButton.UpdateColor(true);
	}

	private IEnumerator UpdateRewardNotice()
	{
		while (this._updateNotice)
		{
			if (base.IsVisible)
			{
				this._dailyNotice.gameObject.SetActive(ns.Single<GameInfo>.Instance.Achi.HasDailyReward());
				this._weeklyNotice.gameObject.SetActive(ns.Single<GameInfo>.Instance.Achi.HasWeeklyReward());
				this._normalNotice.gameObject.SetActive(ns.Single<GameInfo>.Instance.Achi.HasNormalReward());
			}
			yield return new WaitForSeconds(0.7f);
		}
		yield break;
	}

	/// <summary>
	/// An achievement is listed only if its info exists, its type is in one of the accepting case
	/// groups, it is not yet claimed, and any prerequisite is both completed and claimed. Friend
	/// count, summon success, unit survive and every unlisted type are hidden.
	/// </summary>
	private bool ValidShowData(AchievementData data)
	{
		if (data == null)
		{
			return false;
		}
		AchievementInfo info = data.GetInfo();
		if (info == null)
		{
			return false;
		}
		eAchievementType type = (eAchievementType)info.achievement_type;
		switch (type)
		{
		case eAchievementType.TYPE_TERRITORY_VICTORY:
		case eAchievementType.TYPE_REVENGE_VICTORY:
		case eAchievementType.TYPE_PUNDER_VICTORY:
		case eAchievementType.TYPE_ARENA_PARTICIPATION:
		case eAchievementType.TYPE_ARENA_VICTORY:
		case eAchievementType.TYPE_RANK_GRADE:
		case eAchievementType.TYPE_TOWER_VICTORY:
		case eAchievementType.TYPE_FRIEND_SUMMON:
		case eAchievementType.TYPE_150PER_TARGET_VICTORY:
		case eAchievementType.TYPE_125PER_TARGET_VICTORY:
		case eAchievementType.TYPE_100PER_TARGET_VICTORY:
		case eAchievementType.TYPE_75PER_TARGET_VICTORY:
		case eAchievementType.TYPE_50PER_TARGET_VICTORY:
			break;
		case eAchievementType.TYPE_GET_GOLD:
		case eAchievementType.TYPE_ACCOUNT_LEVEL:
			break;
		case eAchievementType.TYPE_TERRITORY_COUNT:
			break;
		case eAchievementType.TYPE_PLUNDER_TOPAZ:
		case eAchievementType.TYPE_PLUNDER_SAPPHIRE:
		case eAchievementType.TYPE_PLUNDER_EMERALD:
		case eAchievementType.TYPE_PLUNDER_RUBY:
		case eAchievementType.TYPE_PLUNDER_DIAMOND:
			break;
		case eAchievementType.TYPE_PERSUASION_SUCCESS:
		case eAchievementType.TYPE_COMPOSE_SUCCESS:
		case eAchievementType.TYPE_EVOLUTION_SUCCESS:
		case eAchievementType.TYPE_HERO_MAXLVUP_SUCCESS:
			break;
		case eAchievementType.TYPE_FRIEND_COUNT:
		case eAchievementType.TYPE_SUMMON_SUCCESS:
		case eAchievementType.TYPE_UNIT_SURVIVE:
		default:
			return false;
		}
		if (data.IsGetReward)
		{
			return false;
		}
		// An achievement chained after another stays hidden until the earlier one's reward is
		// collected, so a chain shows one step at a time.
		if (data.RequireAchievement != null)
		{
			if (!data.RequireAchievement.IsCompleted || !data.RequireAchievement.IsGetReward)
			{
				return false;
			}
		}
		return true;
	}

	private void UpdateShowTypeData()
	{
		this._showTypeItems.Clear();
		List<AchievementData> list = ns.Single<GameInfo>.Instance.Achi.GetList(this._showType);
		for (int i = 0; i < list.Count; i++)
		{
			AchievementData data = list[i];
			if (this.ValidShowData(data))
			{
				this._showTypeItems.Add(data);
			}
		}
		// Completed achievements come first. Among items with the same completion state, those
		// with Value above zero come before those at zero or below, and the rest compare equal.
		// For example, {incomplete, 3}, {completed, 0} and {incomplete, 0} sort to completed, then
		// 3, then 0. List.Sort is not stable, so equal items may swap places between calls.
		if (this._showTypeItems.Count > 1)
		{
			this._showTypeItems.Sort((AchievementData a, AchievementData b) => {
				if (a.IsCompleted && !b.IsCompleted)
				{
					return -1;
				}
				if (!a.IsCompleted && b.IsCompleted)
				{
					return 1;
				}
				if (a.Value > 0 && b.Value <= 0)
				{
					return -1;
				}
				if (a.Value <= 0 && b.Value > 0)
				{
					return 1;
				}
				return 0;
			});
		}
	}

	private void ClearAchievementItems()
	{
		foreach (AchievementItemUI item in this._itemList)
		{
			NGUITools.DestroyImmediate(item.gameObject);
		}
		this._itemList.Clear();
	}

	/// <summary>
	/// Instantiates one row from _itemPrefab and parents it to the grid. Local position and scale
	/// are reset after reparenting so the row fits the grid's space. The row then gets this dialog
	/// as mediator and its data, and is recorded in _itemList. Null data creates nothing and
	/// returns null.
	/// </summary>
	private AchievementItemUI MakeAchievementItem(AchievementData data)
	{
		if (data == null)
		{
			return null;
		}
		GameObject gameObject = UnityEngine.Object.Instantiate(this._itemPrefab, new Vector3(0f, 0f, 0f), Quaternion.identity) as GameObject;
		gameObject.transform.parent = this._itemGrid.transform;
		gameObject.transform.localPosition = new Vector3(0f, 0f, 0f);
		gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
		AchievementItemUI component = gameObject.GetComponent<AchievementItemUI>();
		component.SetMediator(this);
		component.SetData(data);
		this._itemList.Add(component);
		return component;
	}

	/// <summary>
	/// Full rebuild used on open: all rows are destroyed, one is created per entry, then the grid
	/// is repositioned and the scroll view returns to its start.
	/// </summary>
	private void SetupAchievementItems()
	{
		this.ClearAchievementItems();
		for (int i = 0; i < this._showTypeItems.Count; i++)
		{
			this.MakeAchievementItem(this._showTypeItems[i]);
		}
		base.RefreshUI();
		UIGrid component = this._itemGrid.GetComponent<UIGrid>();
		component.Reposition();
		UIScrollView component2 = this._scrollView.GetComponent<UIScrollView>();
		component2.ResetPosition();
	}

	/// <summary>
	/// Reuses rows instead of rebuilding. With 8 rows and 5 items, rows 5 to 7 are destroyed and
	/// rows 0 to 4 get new data. With 5 rows and 8 items, num is negative, so nothing is removed:
	/// rows 0 to 4 are reused and three rows are created.
	/// </summary>
	private void ResetAchievementItems()
	{
		int count = this._showTypeItems.Count;
		int count2 = this._itemList.Count;
		int num = count2 - count;
		if (num > 0)
		{
			for (int i = count; i < count2; i++)
			{
				NGUITools.DestroyImmediate(this._itemList[i].gameObject);
			}
			this._itemList.RemoveRange(count, num);
		}
		for (int j = 0; j < this._showTypeItems.Count; j++)
		{
			AchievementData data = this._showTypeItems[j];
			if (j < this._itemList.Count)
			{
				this._itemList[j].SetData(data);
			}
			else
			{
				this.MakeAchievementItem(data);
			}
		}
		base.RefreshUI();
		UIGrid component = this._itemGrid.GetComponent<UIGrid>();
		component.Reposition();
		UIScrollView component2 = this._scrollView.GetComponent<UIScrollView>();
		component2.ResetPosition();
	}

	/// <summary>
	/// Only check type 1 is handled. Rank grade pushes this week's arena grade and get gold pushes
	/// the user's current gold into the tracker. Account level, territory count and other types do
	/// nothing.
	/// </summary>
	private void UpdateCurrentValueAchievement(AchievementData data)
	{
		if (data == null || data.IsNull())
		{
			return;
		}
		AchievementInfo info = data.GetInfo();
		if (info == null)
		{
			return;
		}
		if (info.achievement_check_type != 1)
		{
			return;
		}
		eAchievementType type = (eAchievementType)info.achievement_type;
		switch (type)
		{
		case eAchievementType.TYPE_RANK_GRADE:
		{
			int grade = ns.Single<GameInfo>.Instance.ArenaRank.ThisWeek.Grade;
			ns.Single<GameInfo>.Instance.Achi.event_ArenaGrade(grade);
			break;
		}
		case eAchievementType.TYPE_ACCOUNT_LEVEL:
			break;
		case eAchievementType.TYPE_GET_GOLD:
		{
			int gold = ns.Single<GameInfo>.Instance.User.Gold;
			ns.Single<GameInfo>.Instance.Achi.event_Gold(gold);
			break;
		}
		case eAchievementType.TYPE_TERRITORY_COUNT:
			break;
		}
	}

	/// <summary>
	/// Fills err with a localized reason. A missing info returns false with err empty, so the
	/// caller shows no message.
	/// </summary>
	private bool CheckGetReward(AchievementData data, out string err)
	{
		err = string.Empty;
		if (data == null || data.IsNull())
		{
			err = StringUtil.GetString("Achievement_None");
			return false;
		}
		if (data.IsGetReward)
		{
			err = StringUtil.GetString("Achievement_AlreadyGetReward");
			return false;
		}
		if (!data.IsCompleted)
		{
			err = StringUtil.GetString("Achievement_NotComplete");
			return false;
		}
		AchievementInfo info = data.GetInfo();
		if (info == null)
		{
			return false;
		}
		return true;
	}

	public void OnGetReward(AchievementItemUI item)
	{
		if (this._busy || item == null)
		{
			return;
		}
		AchievementData data = item.GetData();
		string err;
		if (!this.CheckGetReward(data, out err))
		{
			if (!string.IsNullOrEmpty(err))
			{
				UIManager.Instance.ErrorMessage(err);
			}
			return;
		}
		AchievementInfo info = data.GetInfo();
		if (info == null)
		{
			return;
		}
		this._busy = true;
		// Records the claim time in the tracker after every check has passed and the dialog is
		// marked busy.
		ns.Single<GameInfo>.Instance.Achi.SetLastGetRewardTime();
	}

	public void OnUpdateAchievement()
	{
		this.UpdateShowTypeData();
		this.ResetAchievementItems();
	}

	/// <summary>
	/// Clicking the tab already shown does nothing. Otherwise the list is refiltered for the new
	/// period and existing rows are reused.
	/// </summary>
	public void OnClick_DailyAchievement()
	{
		if (this._showType == eAchieveResetType.TYPE_DAILY)
		{
			return;
		}
		this._showType = eAchieveResetType.TYPE_DAILY;
		this.UpdateShowTypeData();
		this.ResetAchievementItems();
	}

	public void OnClick_WeeklyAchievement()
	{
		if (this._showType == eAchieveResetType.TYPE_WEEKLY)
		{
			return;
		}
		this._showType = eAchieveResetType.TYPE_WEEKLY;
		this.UpdateShowTypeData();
		this.ResetAchievementItems();
	}

	public void OnClick_NormalAchievement()
	{
		if (this._showType == eAchieveResetType.TYPE_NORMAL)
		{
			return;
		}
		this._showType = eAchieveResetType.TYPE_NORMAL;
		this.UpdateShowTypeData();
		this.ResetAchievementItems();
	}

	public void OnClick_Close()
	{
		UIManager.Instance.ClosePopup(this);
	}
}
