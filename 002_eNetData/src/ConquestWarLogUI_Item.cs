/*
 * Fills one row of the conquest battle log in an infinite scroll view, using the GameInfo battle
 * log. Start subscribes to the row's UIInfiniteScrollItem events and draws the row once. After
 * that, a Start event for this row's index or a custom "refresh" event redraws it. The row index
 * is mapped through GetLogIndex, which reads the log in reverse. RefreshUI sets the level, name,
 * attack-or-defense, win-or-lose and time labels, then SetHeroIcon shows the hero portrait.
 */
using UnityEngine;

public class ConquestWarLogUI_Item : MonoBehaviour
{
	//	데이터 UI 
	public UILabel		lbLevel;
	public UILabel		lbNickName;
	public UILabel		lbWarType;
	public UILabel		lbWarResult;
	public UILabel		lbTime;

	//	이미지 아이콘 UI 
	public GameObject	_overlayRoot = null;
	public GameObject	_heroRoot = null;
	public UISprite		_portrait = null;

	public void ItemNotifyCallback(UIInfiniteScrollItem.EventType eventType, int targetItemDataIndex)
	{
		UIInfiniteScrollItem item = GetComponent<UIInfiniteScrollItem>();
		if (item == null)
		{
			return;
		}

		// Events carry the data index they target, and a row ignores any meant for another index.
		if ( item.itemDataIndex != targetItemDataIndex)
		{
			return;
		}

		switch (eventType)
		{
		case UIInfiniteScrollItem.EventType.Start:
			RefreshUI(item.itemDataIndex);
			break;
		case UIInfiniteScrollItem.EventType.OnClick:
			// Clicks on a row are received but do nothing.
			break;
		}

	}

	public void ItemCustomNotifyCallback(object param1, object param2 = null)
	{   
		UIInfiniteScrollItem item = GetComponent<UIInfiniteScrollItem>();

        if (item == null)
        {
            return;
        }

        string eventName = param1 as string;
        if (string.IsNullOrEmpty(eventName))
        {
            return;
        }

        // Only the "refresh" event name is acted on; other names are ignored.
        if (eventName == "refresh")
        {
            RefreshUI(item.itemDataIndex);
        }
    }

	void Start()
	{
        UIInfiniteScrollItem item = GetComponent<UIInfiniteScrollItem>();
        if (item != null)
        {                        
            // Subscribing before the first draw lets later scroll events redraw this row.
            item.AddEvent(ItemNotifyCallback);
            item.GetCustomEvent().AddListener(ItemCustomNotifyCallback);

            RefreshUI(item.itemDataIndex);
        }
    }

	public void RefreshUI(int index) 
	{ 
		int logIndex = GetLogIndex(index);
		ConquestBattleLogData logData = ns.Single<GameInfo>.Instance.Conquest.BattleLog.GetLogAt(logIndex);

		if (logData == null)
		{
			NSDebug.DebugLog("ConquestBattleLogData log == null");
			return;
		}

		// 유저 레벨 
		if (lbLevel != null)
		{
			lbLevel.text = "Lv."+logData.UserLevel;
		}

		// 닉네임 
		if (lbNickName != null)
		{
			lbNickName.text = StringUtil.GetString(logData.UserName);
		}

		// 공격 or 방어 
		if (lbWarType != null)
		{
			// Any battle type other than Attack is labelled as defense.
			if (logData.BattleType == eConquestLogBattleType.Attack)
			{
				lbWarType.text = StringUtil.GetString("Sys_ConquestMode_Pop_War_offense");
			}
			else
			{
				lbWarType.text = StringUtil.GetString("Sys_ConquestMode_Pop_War_Defense");
			}
		}


		// 승리, 패배 
		if (lbWarResult != null)
		{
			if (logData.Win == true)
			{
				lbWarResult.text = "Win";
			}
			else
			{
				lbWarResult.text = "Lose";	
			}
		}


		// 시간 
		if (lbTime != null)
		{
			lbTime.text = TimeUtil.ServerTimeToString(logData.BattleTime);
		}


		// 전투에 참여한 영웅 아이콘 
		SetHeroIcon(index);

	}

	void SetHeroIcon(int index)
	{
		// The log is looked up again with the same reversed index that RefreshUI used.
		int logIndex = GetLogIndex(index);
		ConquestBattleLogData logData = ns.Single<GameInfo>.Instance.Conquest.BattleLog.GetLogAt(logIndex);
		HeroInfo heroInfo = DbManager.Instance._data_hero.GetHeroInfo(logData.UserHeroID);


		// Without a matching hero entry, the roots and portrait are left as they were.
		if (heroInfo == null)
		{
			return;
		}

		if (_heroRoot != null)
		{
			_heroRoot.SetActive(true);		
		}
		if (_overlayRoot != null)
		{
			_overlayRoot.SetActive(true);
		}
		
		UIUtils.SetHeroFace(_portrait, heroInfo.image_face1);
	}
	
	private int GetLogIndex(int index)
	{
		// Row 0 maps to the last log: with LogCount 5, index 0 reads log 4 and index 4 reads log
		// 0; an empty log yields 0.
		if (ns.Single<GameInfo>.Instance.Conquest.BattleLog.LogCount > 0)
		{
			return ns.Single<GameInfo>.Instance.Conquest.BattleLog.LogCount - index - 1;
		}

		return 0;
	}

}
