/*
 * Shows the player's conquest summary in a popup: a class icon and name derived from their score,
 * rank and score, the share of areas held, the last defense and the defenses still running, and a
 * scrolled battle log. OnOpen sizes the log list from the shared GameInfo conquest data and starts
 * a coroutine that reruns UpdateRealtimeData every half second while _runCoroutine is true.
 * OnClose clears that flag. OnRefreshUI fills the slower-changing rank and territory labels, then
 * calls UpdateRealtimeData once so the timers appear immediately. Every widget reference is
 * null-checked, so any of them may be left unassigned.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ConquestDashboardUI : wUIPopup
{
    // 유저 계급.
    public UISprite     _userClassImage;
    // 점령 지역 수 슬라이더.
    public UISlider     _areaCountSlider;
    // 유저 계급명.
    public UILabel      _userClassName;
	// 유저 계급.
	public UILabel      _userRank;
	// 유저 점수.
	public UILabel      _userScore;
	// 점령 지역 수.
	public UILabel      _areaCount;
	// 지난 방어전 지역.
	public UILabel      _lastBattleArea;
	// 지난 방어전 시간.
	public UILabel      _lastBattleTime;
	// 진행 중인 방어전.
	public UILabel		_nowBattleCount;
	public UILabel      _nowBattleTime;
	// 진행 중인 방어전 스크롤뷰.
	public GameObject	_noLogMessage;
	public UIInfiniteScrollView _scrollView;

    /// <summary>
    /// Keeps the polling loop in UpdateRealtimeData_Coroutine alive; it is set true before each
    /// start in OnOpen and false in OnClose.
    /// </summary>
    bool _runCoroutine = true;



    //------------------------------------------------------------------------------
    public ConquestDashboardUI() : base(eUI.ConquestDashboard) { }
    //------------------------------------------------------------------------------
    public override void OnOpen(params object[] _params)
    {
        base.OnOpen(_params);
        
        ns.Single<GameInfo>.Instance.Conquest.ShowDashboard = false;

        // The log count drives both the scroll view's row count and the empty-state message; with
        // 0 logs the list gets no rows and the message is shown.
        int logCount = ns.Single<GameInfo>.Instance.Conquest.BattleLog.LogCount;
		if (_scrollView != null) {
			_scrollView.SetItemCount(logCount, false);
		}

		if(_noLogMessage != null) {
			_noLogMessage.SetActive(logCount <= 0);
		}

        // The flag must be set again before starting, because a previous OnClose left it false and
        // the loop would otherwise exit on its first check.
        _runCoroutine = true;
        StartCoroutine(UpdateRealtimeData_Coroutine());
    }
    //------------------------------------------------------------------------------
    public override void OnClose()
    {
        base.OnClose();

        // Clearing the flag ends the while loop in the coroutine at its next check.
        _runCoroutine = false;
        StopCoroutine("UpdateRealtimeData_Coroutine");
    }
    //------------------------------------------------------------------------------
    public IEnumerator UpdateRealtimeData_Coroutine()
    {
        while (_runCoroutine == true) {
            UpdateRealtimeData();
            // Refresh period is half a second, so the timer labels lag by at most that much.
            yield return new WaitForSeconds(0.5f);
        }
    }
    //------------------------------------------------------------------------------
    void UpdateRealtimeData()
    {
        // 지난 방어전.
        ConquestAreaData lastAttackArea = null;
        // An AreaID of 0 or below means there is no last defense, so the map lookup is skipped and
        // the label falls back to the None string.
        int areaID = ns.Single<GameInfo>.Instance.Conquest.LastAttackArea.AreaID;
        if (areaID > 0) {
            lastAttackArea = ns.Single<GameInfo>.Instance.Conquest.Map.GetArea(areaID);
        }
        if (_lastBattleArea != null) {
            if (lastAttackArea != null && lastAttackArea.Info != null){
                _lastBattleArea.text = StringUtil.GetString(lastAttackArea.Info.name);
            } else {
                _lastBattleArea.text = StringUtil.GetString("None");
            }
        }
        if(_lastBattleTime != null) {
            float remainedTime = 0.0f;
            if(lastAttackArea != null) {
                // The remaining time comes from the named GameTimer task and only counts while
                // that task is running; otherwise it stays 0 and the label is blanked.
                TimeTask endTask = GameTimer.Instance.FindTask("ConquestLastAttackEnd");
                if(endTask != null && endTask.IsRun == true) {
                    remainedTime = endTask.Remained;
                }
            }
            if(remainedTime > 0.0f) {
                // The value is truncated before comparing: 599.9 becomes 599 and turns the label
                // red, while 600.4 becomes 600 and stays white.
                bool nearEnd = 600 > (int)remainedTime;
                _lastBattleTime.text = TimeUtil.RemainedTimeToString(remainedTime);
                _lastBattleTime.color = (nearEnd == true) ? Color.red : Color.white;
            }
            else {
                _lastBattleTime.text = string.Empty;
                _lastBattleTime.color = Color.white;
            }
        }
		
        // 진행 중인 방어전
        if(_nowBattleCount != null) {
            int revengeCount = ns.Single<GameInfo>.Instance.Conquest.Revenge.RevengeAreaCount;
            _nowBattleCount.text = (revengeCount > 0) ? StringUtil.GetString("CountFormat", StringUtil.NumberText(revengeCount)) : StringUtil.GetString("None");
        }
        if(_nowBattleTime != null) {
            // 방어전 목록을 검색하여 가장 가까운 방어전 시간을 얻는다.
            long minRemainedTime = long.MaxValue;
            Dictionary<int, ConquestRevengeAreaData> revengeList = ns.Single<GameInfo>.Instance.Conquest.Revenge.AreaList;
            foreach(KeyValuePair<int, ConquestRevengeAreaData> pair in revengeList) {
                long remainedTime = GameServer.Instance.GetRemainedTime(pair.Value.EndTime);
                // Entries that have already ended (remaining 0 or less) are skipped. For example,
                // remaining times of 0, 900 and 300 give 300, which is under 600, so the label
                // turns red.
                if(remainedTime > 0 && minRemainedTime > remainedTime) {
                    minRemainedTime = remainedTime;
                }
            }
            if(minRemainedTime < long.MaxValue) {
                bool nearEnd = minRemainedTime < 600;
                _nowBattleTime.text = TimeUtil.RemainedTimeToString(minRemainedTime);
                _nowBattleTime.color = (nearEnd == true) ? Color.red : Color.white;
            }
            else {
                _nowBattleTime.text = string.Empty;
                _nowBattleTime.color = Color.white;
            }
        }
    }
    //------------------------------------------------------------------------------
    public override void OnRefreshUI()
    {
        base.OnRefreshUI();

        // Without the class table or the player's rank info, nothing below runs, and the labels
        // keep whatever they showed before.
        if(DbManager.Instance._data_ClassData == null) {
            return;
        }

        MyConquestRankData rankData = ns.Single<GameInfo>.Instance.Conquest.Rank.MyRankInfo;
        if(rankData == null) {
            return;
        }

        // 계급 이미지와 계급명.
        int myScore = rankData.Score;
        // The class is looked up from the score alone. When no class matches, the icon is hidden
        // and the name falls back to the Name stored in the rank info.
        ClassDataInfo myClassInfo = DbManager.Instance._data_ClassData.GetClassDataInfo(myScore);
        if(_userClassImage != null) {
            _userClassImage.spriteName = (myClassInfo != null) ? myClassInfo.icon : string.Empty;
            // Hides the icon object when NGUI cannot resolve the sprite, for example when the name
            // was set to empty above.
            _userClassImage.gameObject.SetActive(_userClassImage.isValid);
        }
        if(_userClassName != null) {
            string className = (myClassInfo != null) ? StringUtil.GetString(myClassInfo.name) : ns.Single<GameInfo>.Instance.Conquest.Rank.MyRankInfo.Name;
            _userClassName.text = className;
        }

        // 점수와 순위.
        if (_userScore != null) {
            _userScore.text = StringUtil.GetString("Content_ConquestUI_Menu5", StringUtil.NumberText(myScore));
        }
		if(_userRank != null) {
			int rank = rankData.Rank;
			int rate = rankData.Rate;
			// A rank of 0 or below is treated as unranked and shows a fixed string instead of the
			// rank and rate.
			if(rank > 0) {
				_userRank.text = StringUtil.GetString("Conquest_Dashboard_RankFormat", StringUtil.NumberText(rank), StringUtil.NumberText(rate));
			}
			else {
				_userRank.text = StringUtil.GetString("Conquest_Dashboard_NoRank");
			}
		}

        // 점령 지역 수.
        int territoryCount = ns.Single<GameInfo>.Instance.Conquest.Territory.AreaCount;
		int activeAreaCount = ns.Single<GameInfo>.Instance.Conquest.ActiveAreas.AreaCount;
        // With no active areas, the division is skipped: the slider shows 0 and the count text is
        // empty. For example, 3 held of 12 active gives 0.25 and "3 / 12"; the clamp caps the
        // slider at 1 if the held count exceeds the active total.
        if(_areaCountSlider != null) {
			if(activeAreaCount <= 0) {
				_areaCountSlider.value = 0.0f;
			}
			else {
				_areaCountSlider.value = Mathf.Clamp((float)territoryCount / (float)activeAreaCount, 0.0f, 1.0f);
			}
        }
        if (_areaCount != null) {
			if(activeAreaCount <= 0) {
				_areaCount.text = string.Empty;
			}
			else {
				_areaCount.text = string.Format("{0} / {1}", territoryCount, activeAreaCount);
			}
        }

        // Runs the realtime part right away, so the timers appear with this refresh instead of
        // after the next coroutine tick.
        UpdateRealtimeData();
    }
    //------------------------------------------------------------------------------
    public void OnClick_GotoConquest()
    {
        SceneBase currScene = ns.Single<SceneManager>.Instance.CurrScene;
        if(currScene == null) {
            return;
        }
        // Disables the button that fired this click so it cannot be pressed again while the scene
        // change is under way; when there is no current scene, nothing happens.
        UIButton button = UIButton.current;
        if(button != null) {
            button.isEnabled = false;
        }
        currScene.ChangeScene(eScene.Conquest, null);
    }
    //------------------------------------------------------------------------------
    public void OnClick_Close()
    {
        Close();
    }
}
