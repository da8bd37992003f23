/*
 * Popup that lets the player finish a running exploration at once by paying cash. The caller sets
 * exploreID and then refreshes. The refresh looks up the player's exploration record, colors the
 * cost and enables OK by whether the player holds enough cash, and shows how much remains of the
 * exploration's cash allowance. Each frame the countdown and cost are recomputed from the server
 * clock, so the cost falls as the end time nears. OK sends an end-exploration request with the
 * immediate flag; on success it closes the popup and refreshes the exploration screen.
 */
using System;
using UnityEngine;

using eNetData;
using Common = eNetData.Common;


//==================================================================================================
//==================================================================================================
//==================================================================================================
/// <summary>
/// 탐사 즉시 완료 UI.
/// </summary>
//==================================================================================================
public class ExploreImmediatelyDoneUI : wUIPopup
{
	//==================================================================================================
	//==================================================================================================
	public UILabel _lastExploreTime;						// 남은 탐사 시간 표시용 레이블
	public UILabel _cashCount;						// 캐시량
	public UISprite _cashIcon;                    // 캐시 아이콘
	public UILabel _lastCashCount;					// 마감 캐시량
	public UIButton _okButton;                    // 확인

    /// <summary>
    /// Zero means unset; OnRefreshUI does nothing until a nonzero id is assigned.
    /// </summary>
    private int _exploreID;
    
    public ExploreImmediatelyDoneUI()
        : base(eUI.ExploreImmediatelyDone)
    {;
    }

    /// <summary>
    /// Write-only and it only stores the id, so the caller must call RefreshUI afterward to fill
    /// the labels.
    /// </summary>
    public int exploreID
    {
        set
        {
            _exploreID = value;
        }
    }

    //==================================================================================================
    /// <summary>
    /// 갱신.
    /// </summary>
    //==================================================================================================
    void Update()
    {
        // Keeps the countdown and cost text current; the enough-cash check and the OK button state
        // are not redone here, only in OnRefreshUI.
        updateExploreTime();
    }
    
    //==================================================================================================
    /// <summary>
    /// UI 갱신.
    /// </summary>
    //==================================================================================================
	public override void OnRefreshUI()
	{
        if (0 == _exploreID) return;

        Common.RES_EXPLORE_LIST_DATA data = ns.Single<GameInfo>.Instance.Explore.getData(_exploreID);
        if (null == data) return;

        // The cash check and the cost text each compute the cost separately, from their own
        // reading of the server clock.
        checkEnoughCash(data.EndTime);
        updateExploreTime();
        
        setLastCashCount(data.CashCount);
    }
    
	//==================================================================================================
    /// <summary>
    /// 캐시량 확인.
    /// </summary>
    //==================================================================================================
    private void checkEnoughCash(long endTime)
    {
        long currentTime = GameServer.Instance.CurrentServerTime();
        int useCash = calcUseCash(endTime, currentTime);

        bool isEnough = isEnoughCash(useCash);
        _cashCount.color = (isEnough) ? Color.white : Color.red;

        // OK stays disabled while the player's cash is below the cost as of the last refresh.
        _okButton.isEnabled = isEnough;
    }
    
    //==================================================================================================
    /// <summary>
    /// 탐사 시간 갱신.
    /// </summary>
    //==================================================================================================
    private void updateExploreTime()
    {
        Common.RES_EXPLORE_LIST_DATA data = ns.Single<GameInfo>.Instance.Explore.getData(_exploreID);
        if (null == data) return;

        long currentTime = GameServer.Instance.CurrentServerTime();

        updateExploreLastTime(data.EndTime, currentTime);
        updateImmediatelyCost(data.EndTime, currentTime);
    }
    
    //==================================================================================================
    /// <summary>
    /// 탐사 남은시간 갱신.
    /// </summary>
    //==================================================================================================
    private void updateExploreLastTime(long endTime, long currentTime)
    {
        long hour = 0;
        long min = 0;
        long sec = 0;
        // Once the end time has passed, hour, min and sec stay zero, so the countdown shows all
        // zeros rather than a negative time.
        long lastTime = endTime - currentTime;

        if (0 < lastTime)
        {
            TimeUtil.parseTime(lastTime, out hour, out min, out sec);
        }

        _lastExploreTime.text = StringUtil.GetString("Explore_Countdown", hour.ToString(), min.ToString(), sec.ToString());
    }
    
    //==================================================================================================
    /// <summary>
    /// 즉시종료 비용 갱신.
    /// </summary>
    //==================================================================================================
    private void updateImmediatelyCost(long endTime, long currentTime)
    {
        int cash = calcUseCash(endTime, currentTime);

        _cashCount.text = StringUtil.NumberText(cash);
    }
    
    //==================================================================================================
    /// <summary>
    /// 사용 캐시량 산출.
    /// </summary>
    //==================================================================================================
    private int calcUseCash(long endTime, long currentTime)
    {
        Explore_BaseInfo baseData = DbManager.Instance._data_ExploreBaseTable.getData(_exploreID);
        // Without a base table row the cost is zero, which passes the enough-cash check.
        if (null == baseData) return 0;

        // With 125 left, 124 / 60 = 2 and the increment below makes 3; with exactly 120 left, 119
        // / 60 = 1, making 2, so a whole minute is not rounded up twice. The cast applies to the
        // difference before the division.
        int minTime = (int)(endTime - currentTime - 1) / 60;                // 남은 시간이 1초가 남아도 남은시간을 1분으로 계산한다.

        if (0 > minTime) return 0;                          // 남은 시간이 음수

        ++minTime;
        // Integer division drops the fraction: 3 minutes at a cost_rate of 25 gives 75 / 10 = 7.
        int useCash = minTime * baseData.cost_rate / 10;

        return useCash;
    }
    
    //==================================================================================================
    /// <summary>
    /// 마감 캐시량 표시.
    /// </summary>
    //==================================================================================================
    private void setLastCashCount(int userCashCount)
    {
        Explore_BaseInfo baseData = DbManager.Instance._data_ExploreBaseTable.getData(_exploreID);
        if (null == baseData) return;

        // The table's cash_count minus the record's CashCount, clamped at zero: a table value of 5
        // with 7 recorded shows 0.
        int lastCashCount = baseData.cash_count - userCashCount;
        lastCashCount = Mathf.Max(0, lastCashCount);

        _lastCashCount.text = StringUtil.GetString("Explore_ImmediatelyDone_UI_Notice", lastCashCount.ToString());
    }
    
    //==================================================================================================
    /// <summary>
    /// 캐시량 조건을 만족하는지 확인.
    /// </summary>
    //==================================================================================================
    private bool isEnoughCash(int useCash)
    {
        // Equal cash counts as enough.
        return (ns.Single<GameInfo>.Instance.User.Cash >= useCash) ? true : false;
    }

    //==================================================================================================
    /// <summary>
    /// 확인 클릭.
    /// </summary>
    //==================================================================================================
	public void OnClick_Ok()
	{
        // The true flag marks the immediate, paid end; the exploration list's own done button
        // sends false once time has run out.
        GameServer.Instance.Request.request_EndExplore(_exploreID, true,
                    delegate(System.Object data, Common.eResType state)
                    {
                        // On failure the popup stays open with no message.
                        if (state != Common.eResType.ERROR_SUCCESS) return;

                        
                        // Closes the popup first, then asks the exploration screen to refresh its
                        // cells.
                        OnClick_Cancel();

						UIManager.Instance.RefreshUI( eUI.Explore );
                    }
            );
	}
    
	//==================================================================================================
    /// <summary>
    /// 취소 클릭.
    /// </summary>
    //==================================================================================================
	public void OnClick_Cancel()
	{
		UIManager.Instance.ClosePopup(this);
	}
}
