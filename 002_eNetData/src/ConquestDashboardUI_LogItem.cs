/*
 * Fills one row of the dashboard's battle log list. Start registers both callbacks on the row's
 * UIInfiniteScrollItem and draws the row once. After that, the row redraws when the scroll view
 * sends a Start event for this row's data index, or when it receives the custom "refresh" command.
 * RefreshUI reads the log entry at that index from the shared GameInfo data and writes the hero
 * portrait, level, name, attack or defense type, result and time.
 */
using System;
using UnityEngine;

public class ConquestDashboardUI_LogItem : MonoBehaviour
{
	// 유저 영웅.
	public UISprite _portrait;
	// 유저 레벨.
	public UILabel _userLevel;
	// 유저 이름.
	public UILabel _userName;
	// 방어전 타입.
	public UILabel _battleType;
	// 승/패.
	public UILabel _winLose;
	// 방어전 시간.
	public UILabel _time;

    public void ItemNotifyCallback(UIInfiniteScrollItem.EventType eventType, int targetItemDataIndex)
    {
		UIInfiniteScrollItem item = GetComponent<UIInfiniteScrollItem>();
		if(item == null) {
			return;
        }
		// Events carry a target data index, and those meant for another row are ignored.
		if(item.itemDataIndex != targetItemDataIndex) {
			return;
        }

		switch(eventType) {
		case UIInfiniteScrollItem.EventType.Start:
			RefreshUI(item.itemDataIndex);
			break;
		case UIInfiniteScrollItem.EventType.OnClick:
			break;
		}
    }
    
	public void ItemCustomNotifyCallback(object param1, object param2 = null)
	{
		UIInfiniteScrollItem item = GetComponent<UIInfiniteScrollItem>();
		if(item == null) {
			return;
        }
		string cmd = param1 as string;
		if(string.IsNullOrEmpty(cmd)) {
			return;
        }
		if(cmd == "refresh") {
			RefreshUI(item.itemDataIndex);
        }
	}

	//------------------------------------------------------------------------------
	void Start()
	{
		UIInfiniteScrollItem scrollItem = GetComponent<UIInfiniteScrollItem>();
		if(scrollItem != null) {
			// Callback 설정.
			scrollItem.AddEvent(new UIInfiniteScrollView.ItemNotifyCallback(ItemNotifyCallback));
			scrollItem.GetCustomEvent().AddListener(new UnityEngine.Events.UnityAction<object, object>(ItemCustomNotifyCallback));
			// UI를 갱신한다.
			RefreshUI(scrollItem.itemDataIndex);
		}
	}
	//------------------------------------------------------------------------------
	public void RefreshUI(int dataIndex)
    {
		ConquestBattleLogData logData = ns.Single<GameInfo>.Instance.Conquest.BattleLog.GetLogAt(dataIndex);
		if(logData == null) {
			return;
        }

		HeroSlot heroSlot = ns.Single<GameInfo>.Instance.HeroInven.all_GetHero(logData.UserHeroID);
		// If the log entry or the hero it names is not found, the method returns before touching
		// any label, so the row keeps its previous contents.
		if(heroSlot == null || heroSlot.SlotHeroInfo == null) {
			return;
		}

		if(_portrait != null) {
			UIUtils.SetHeroFace(_portrait, heroSlot.HeroImage);
			_portrait.gameObject.SetActive(_portrait.isValid);
		}
		if(_userLevel != null) {
			_userLevel.text = string.Format("Lv.{0}",logData.UserLevel);
		}
		if(_userName != null) {
			_userName.text = StringUtil.GetString(logData.UserName);
		}
		if(_battleType != null) {
			_battleType.text = (logData.BattleType == eConquestLogBattleType.Attack) ? StringUtil.GetString("Sys_ConquestMode_Pop_War_offense") : StringUtil.GetString("Sys_ConquestMode_Pop_War_Defense");
		}
		if(_winLose != null) {
			_winLose.text = (logData.Win == true) ? "Win" : "Lose";
		}
		if(_time != null) {
			_time.text = TimeUtil.ServerTimeToString(logData.BattleTime);
		}
    }
}
