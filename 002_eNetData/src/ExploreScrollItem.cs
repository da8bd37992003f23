/*
 * One cell of the exploration list, keyed by the exploration id it was created with. refresh picks
 * one of three layers. While the player's exploration is active, it shows a countdown, a progress
 * bar and an end button. Otherwise it shows a settings button if the player meets the level
 * requirement, or a level-requirement notice if not. While the end layer is shown, Update reruns
 * the countdown every frame. The end button opens the paid-finish popup while time remains, or
 * requests a normal end and refreshes the cell once time is up.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using eNetData;
using Common = eNetData.Common;


//==================================================================================================
//==================================================================================================
//==================================================================================================
/// <summary>
/// 탐사 스크롤 아이템.
/// </summary>
//==================================================================================================
public class ExploreScrollItem : CommonScrollItem
{

	//==================================================================================================
	//==================================================================================================
	public UILabel _requireUserLevel;                                        // 레벨 제한
	public UISlider _progressExploreTime;                                    // 탐사 경과 시간
	public UILabel _lastExploreTime;                                         // 탐사 남은 시간
	public UILabel _doneButtonLabel;                                         // 탐사 종료
	public UIButton _doneButton;                          // 탐사 종료

    public UILabel _exploreFloorName;
    
    public UISprite _banner;
    
    /// <summary>
    /// Must hold exactly one GameObject per eLayer value, in enum order, since setActiveLayer
    /// indexes it by the enum's integer value.
    /// </summary>
    public List<GameObject> _layers = new List<GameObject>();               // 레이어들
    
    
    private enum eLayer
    {
        RequireLevel,
        Done,
        Setting,
        /// <summary>
        /// Num counts the real layers and also serves as the value for no layer chosen yet.
        /// </summary>
        Num
    }
    
    /// <summary>
    /// Starts at Num so the first setActiveLayer call never matches and always applies a layer.
    /// </summary>
    private eLayer _curLayer = eLayer.Num;

	/// <summary>
	/// The base cell's id serves as the exploration id for every table and server lookup.
	/// </summary>
	private int exploreId { get { return id; } }

	//==================================================================================================
	/// <summary>
	/// 유저의 레벨이 레벨 요구 조건을 확인한다.
	/// </summary>
	/// <returns>조건을 만족하면 true</returns>
	//==================================================================================================
	private bool IsEnoughUserLevel(int requireLevel)
	{
		return (ns.Single<GameInfo>.Instance.User.Level >= requireLevel) ? true : false;
	}

	//==================================================================================================
	/// <summary>
	/// 갱신.
	/// </summary>
	//==================================================================================================
	public override void refresh()
	{
		Explore_BaseInfo baseData = DbManager.Instance._data_ExploreBaseTable.getData(exploreId);
		if (null == baseData)
		{
			NSDebug.DebugLogError(string.Format("Failed ExploreCell RefreshUI(), Failed find explore base table data {0}", exploreId));
			return;
		}

		// 단계창 배너 텍스쳐.
		this._banner.spriteName = baseData.icon;

		// 레이어 설정.
		eLayer layer = eLayer.Num;
		Common.RES_EXPLORE_LIST_DATA userData;
		// isExploring also returns the player's record for this exploration, used below for the
		// remaining time and cash count.
		if (ns.Single<GameInfo>.Instance.Explore.isExploring(exploreId, out userData) == true)		// Done 레이어.
		{
			// 탐사 시간 갱신.
			updateExploreTime();

			// 즉시종료 버튼 상태 갱신.
			long remainExploreTime = userData.EndTime - GameServer.Instance.CurrentServerTime();
			// Called directly because updateExploreTime returns early until _curLayer is Done,
			// which is set only by setActiveLayer at the end of this method; on a cell's first
			// refresh the call above therefore changes nothing.
			setDoneButtonStatus(userData.CashCount, remainExploreTime);

			// 완료 버튼 갱신.
			layer = eLayer.Done;
		}
		else         // Setting 레이어.
		{
			// 레벨 만족 유무.
			bool isEnoughLevel = IsEnoughUserLevel(baseData.level_require);
			if (isEnoughLevel == true)					// 레벨 만족.
			{
				_exploreFloorName.text = StringUtil.GetString(baseData.name);

				// Setting 레이어.
				layer = eLayer.Setting;
			}
			else									// 레벨 미달.
			{
				_requireUserLevel.text = StringUtil.GetString("Explore_Cell_Req_Lv", baseData.level_require.ToString());

				// In this branch isEnoughLevel is always false, so the label is always red.
				_requireUserLevel.color = (isEnoughLevel) ? Color.white : Color.red;

				// RequireLevel 레이어.
				layer = eLayer.RequireLevel;
			}
		}

		// Applied last, so the per-frame countdown starts only once the Done layer is active.
		setActiveLayer(layer);
	}
    
    //==================================================================================================
    /// <summary>
    /// 즉시 종료 버튼 상태 설정.
    /// </summary>
    //==================================================================================================
    private void setDoneButtonStatus(int userCashCount, long lastExploreTime)
    {
        // Time left with the cash allowance met leaves the button disabled. Time left without it
        // enables the button, which opens the paid finish. Once time is up, the button is enabled
        // as a reward button.
        bool enable = true;
        string labelLocalString = string.Empty;

        // Zero remaining still counts as running here, while isEnableImmediately needs a positive
        // remainder, so a click at exactly zero sends the normal end request.
        if (0 <= lastExploreTime)		// 탐사 중.
        {
            // isEnoughCashCount compares the record's CashCount with this exploration's table row;
            // when it returns true, the button is disabled.
            if (DbManager.Instance._data_ExploreBaseTable.isEnoughCashCount(userCashCount, exploreId) == true)    // 잔여 캐시량 만족.
            {
                enable = false;
                labelLocalString = "Explore_Cell_Cash";
            }
            else											// 잔여 캐시량 미달.
            {
                labelLocalString = "Explore_Cell_Cash";
            }
        }
        else                            // 탐사 보상 획득 가능.
        {
            labelLocalString = "Succese_Reward";
        }

        _doneButton.isEnabled = enable;
        _doneButtonLabel.text = StringUtil.GetString(labelLocalString);
    }

    //==================================================================================================
    /// <summary>
    /// 탐사 완료 클릭.
    /// </summary>
    //==================================================================================================
    public void OnClick_Done()
    {
        // Decided from fresh data at click time rather than from the button label, so a cell whose
        // timer just ran out sends the normal end.
        if (isEnableImmediately() == true)
        {
			ExploreImmediatelyDoneUI exploreImmediatelyDoneUI = UIManager.Instance.OpenPopup<ExploreImmediatelyDoneUI>(eUI.ExploreImmediatelyDone, false);
            if (null != exploreImmediatelyDoneUI)
            {
                // Set before RefreshUI because the popup's refresh does nothing while its id is
                // zero.
                exploreImmediatelyDoneUI.exploreID = exploreId;

                exploreImmediatelyDoneUI.RefreshUI();
            }
        }
        else
        {
            // False requests a normal end; on success only this cell is refreshed.
            GameServer.Instance.Request.request_EndExplore(exploreId, false,
                    delegate(System.Object data, Common.eResType state)
                    {
                        if (state != Common.eResType.ERROR_SUCCESS) return;
                        refresh();
                    }
                );
        }
    }

    //==================================================================================================
    /// <summary>
    /// 즉시 종료 가능 여부 확인.
    /// </summary>
    //==================================================================================================
    private bool isEnableImmediately()
    {
        Common.RES_EXPLORE_LIST_DATA userData = ns.Single<GameInfo>.Instance.Explore.getData(exploreId);
        if (null == userData)               return false;

        long lastTime = userData.EndTime - GameServer.Instance.CurrentServerTime();

        // Only a strictly positive remaining time allows the paid finish.
        return (0 < lastTime) ? true : false;
    }
    
	//==================================================================================================
    /// <summary>
    /// 탐사 설정 클릭.
    /// </summary>
    //==================================================================================================
    public void OnClick_Setting()
    {
		ExploreSettingUI exploreSettingUI = UIManager.Instance.OpenPopup<ExploreSettingUI>(eUI.ExploreSetting, false);
        if (null != exploreSettingUI)
        {
            // The setter also fills the popup's description from the base table.
            exploreSettingUI.exploreID = exploreId;
        }
    }

    //==================================================================================================
    /// <summary>
    /// 갱신.
    /// </summary>
    //==================================================================================================
    void Update()
   {
        updateExploreTime();
    }

    //==================================================================================================
    /// <summary>
    /// 탐사 시간 갱신.
    /// </summary>
    //==================================================================================================
	private void updateExploreTime()
	{
        if (eLayer.Done != _curLayer)               return;

		Common.RES_EXPLORE_LIST_DATA data = ns.Single<GameInfo>.Instance.Explore.getData(exploreId);
		if (null == data) return;

		long currentTime = GameServer.Instance.CurrentServerTime();
		// Fraction of the span elapsed: started at 100, ends at 400, now 250 gives 150 / 300 =
		// 0.5. Past the end time the fraction exceeds 1.
		_progressExploreTime.value = (float)(currentTime - data.StartTime) / (float)(data.EndTime - data.StartTime);

		long lastExploreTime = data.EndTime - currentTime;
		setLastExploreTime(lastExploreTime);
		// Re-evaluating the button every frame switches it from cash to reward once the remaining
		// time turns negative.
		setDoneButtonStatus(data.CashCount, lastExploreTime);
	}
    
	//==================================================================================================
	/// <summary>
	/// 탐사 남은 시간 표기.
	/// </summary>
	//==================================================================================================
	private void setLastExploreTime(long lastExploreTime)
	{
		if (0 < lastExploreTime)
		{
			long hour;			// 시
			long min;			// 분
			long sec;			// 초
			TimeUtil.parseTime(lastExploreTime, out hour, out min, out sec);

			_lastExploreTime.text = StringUtil.GetString("Explore_Countdown", hour.ToString(), min.ToString(), sec.ToString());
		}
		else
		{
			_lastExploreTime.text = StringUtil.GetString("Explore_Cell_Done_Notice");
		}
	}
    
    
    //==================================================================================================
    /// <summary>
    /// 레이어 설정.
    /// </summary>
    //==================================================================================================
    private void setActiveLayer(eLayer layer)
    {
        // Repeated refreshes with the same layer leave the objects untouched.
        if (_curLayer == layer) return;

        // The assert checks the one-object-per-layer rule that the indexing below relies on.
        NSDebug.Assert(_layers.Count == (int)eLayer.Num, "Failed ExploreCell.setActiveLayer, _layer count is invalid");
        _curLayer = layer;

        // Deactivates every layer before enabling the chosen one, so exactly one is visible.
        _layers.ForEach(x => x.SetActive(false));

        _layers[(int)layer].SetActive(true);
    }
}
