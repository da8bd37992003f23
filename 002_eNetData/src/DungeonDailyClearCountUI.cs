/*
 * Popup that lets the player pay to reset a dungeon's daily clear count. OnOpen stores the field
 * type, field id and area id. OnRefreshUI reads the cached dungeon state and shows the reset cost
 * and the resets left, disabling OK when cash or resets run out. The cost comes from the buy-count
 * row whose buy_count equals the resets already used. OK repeats the same checks locally, sends
 * the reset request and closes the popup. Success_InitClearCount then turns the result code into a
 * message, and on code 100 deducts the cost, updates the cached counts and invokes the success
 * callback.
 */
using System;
using System.Text;
using eNetData.Common;

public class DungeonDailyClearCountUI : wUIDialog
{
	public UILabel				_title				= null;
	public UISprite				_costIcon			= null;
	public UILabel				_costValue			= null;
	public UILabel				_resetCount			= null;
	public UILabel              _freeResetCount     = null; // 일일 정예 초기화 할인.

	public UIButton				OkButton			= null;
	public UISprite				OkButton_BG			= null;

	/// <summary>
	/// Invoked only on result code 100, after cached cash and dungeon counts have been updated.
	/// </summary>
	private System.Action		_callbackReqSuccess = null;
	public  System.Action	    callbackReqSuccess
	{ set { _callbackReqSuccess = value; } }

	public DungeonDailyClearCountUI() : base(eUI.DungeonDailyClearCountUI)
	{
	}
	
	/// <summary>
	/// Set by OnOpen, and reqInitClearCount sends nothing while any of them is zero. Dungeon state
	/// is looked up by field type and area id; field id is only passed to the server.
	/// </summary>
	private int _fieldType = 0;
	private int _fieldId   = 0;
	private int _areaId    = 0;

	public override void OnOpen (params object[] parameters)
	{
		// With fewer than three parameters, the keys from the previous open stay in place and
		// base.OnOpen is skipped.
		if (3 > parameters.Length)
		{
			NSDebug.DebugLogError ("DungeonDailyClearCount parameter must be 3");
			return;
		}

		base.OnOpen (parameters);

		_fieldType	= Convert.ToInt32 (parameters[0]);
		_fieldId	= Convert.ToInt32 (parameters[1]);
		_areaId		= Convert.ToInt32 (parameters[2]);
	}

	public override void OnRefreshUI()
	{
		base.OnRefreshUI();

		if (_title != null)
		{
			_title.text = StringUtil.GetString("Sys_Clear_Reset");
		}

		SetResetCountAndCost ();
	}

		
	/// <summary>
	/// The cost is the dungeonPlay_reset value of the first row whose buy_count exactly matches
	/// InitCount; if no row matches, the cost stays 0. The displayed count is the VIP allowance
	/// minus resets used. For example, an allowance of 3 and InitCount 1 shows 2, and OK is enabled
	/// if cash covers the cost.
	/// </summary>
	void SetResetCountAndCost ()
	{
		eNetData.Common.DungeonState dungeonState = ns.Single<GameInfo>.Instance.Adventure.GetDungeonState (_fieldType, _areaId);
		// With no state for this dungeon, the labels and the button keep their previous values.
		if (null == dungeonState)
		{
			return;
		}

		int initCount = dungeonState.InitCount;
		int vipLevel = ns.Single<GameInfo>.Instance.User.Vip.VipLevel;

		if (_resetCount != null)
		{
			Vip_TableInfo vipInfo = DbManager.Instance._data_Vip_Table.GetData (vipLevel);
			int resetPlayerCountViewListCost = 0;
			BuyCount_CostInfo[] buyCountCostList = DbManager.Instance._data_BuyCountCost._dataList;
			for (int cnt = 0; cnt < buyCountCostList.Length; ++cnt)
			{
				if (buyCountCostList [cnt].buy_count == initCount)
				{
					resetPlayerCountViewListCost = buyCountCostList [cnt].dungeonPlay_reset;
					break;
				}
			}

			if (vipInfo != null)
			{
				// Turns resets used into resets left; with no VIP row, the raw InitCount is shown
				// and tested instead.
				initCount = vipInfo.dungeon_playcountreset - initCount;
			}

			if (_costValue != null)
			{
				_costValue.text = string.Format ("x {0}", resetPlayerCountViewListCost);
			}

			string strCount = StringUtil.GetString("Sys_Clear_Reset_Num", initCount.ToString());

			if (_resetCount != null)
			{
				_resetCount.text = strCount;
			}

			// 캐쉬 & 횟수가 모자라면 버튼 비활성화.
			if (ns.Single<GameInfo>.Instance.User.Cash < resetPlayerCountViewListCost || initCount <= 0)
			{
				if (OkButton != null)
				{
					OkButton.isEnabled = false;
				}
			}
			else
			{
				if (OkButton != null)
				{
					OkButton.isEnabled = true;
				}
			}
		}
	}
	
	/// <summary>
	/// Local rejections show their message before the popup closes, but a server answer is handled
	/// only after ClosePopup has already been called.
	/// </summary>
	public void OnClick_Ok ()
	{
		reqInitClearCount ();
		OnClick_Cancel ();
	}

	public void OnClick_Cancel ()
	{
		UIManager.Instance.ClosePopup (this);
	}

	/// <summary>
	/// Repeats the checks from SetResetCountAndCost before sending, and reports a local rejection
	/// through Success_InitClearCount.
	/// </summary>
	void reqInitClearCount ()
	{
		if (_fieldType == 0 || _fieldId == 0 || _areaId == 0)
		{
			NSDebug.DebugLogError (string.Format ("Failed DungeonDailyClearCount.ReqInitClearCount(), fieldType = {0}, fieldId = {1}, areaid = {2} is zero", _fieldType, _fieldId, _areaId));
			return;
		}

		// 클리어 카운트가 이미 0이면 초기화하지 않는다. 클라이언트는 체크하고, 서버도 그냥 통과시킨다.
		int vipLevel = ns.Single<GameInfo>.Instance.User.Vip.VipLevel;
		// A negative VipLevel skips every local check and goes straight to the request.
		if (vipLevel >= 0)
		{
			eNetData.Common.DungeonState dungeonState = ns.Single<GameInfo>.Instance.Adventure.GetDungeonState (_fieldType, _areaId);
			int clearCount = 0;
			int initCount = 0;
			// A missing state counts as clear count 0, so no request is sent and no message is
			// shown.
			if (null != dungeonState)
			{
				clearCount  = dungeonState.ClearCount;
				initCount   = dungeonState.InitCount;
			}

			// 클리어 카운트가 0 이면 초기화 할 필요가 없다.
			if (clearCount <= 0)
			{
				return;
			}

			// 클리어 카운트가 0이 아니면 코스트 확인
			int resetPlayerCountViewListCost = 0;
			BuyCount_CostInfo[] buyCountCostList = DbManager.Instance._data_BuyCountCost._dataList;
			for (int cnt = 0; cnt < buyCountCostList.Length; ++cnt)
			{
				if (buyCountCostList [cnt].buy_count == initCount)
				{
					resetPlayerCountViewListCost = buyCountCostList [cnt].dungeonPlay_reset;
					break;
				}
			}

			// 코스 부족
			if (ns.Single<GameInfo>.Instance.User.Cash < resetPlayerCountViewListCost)
			{
				// Cash is checked before the VIP allowance, so a player who is short of cash and
				// has no resets left sees the cash message.
				Success_InitClearCount (    2);
				return;
			}

			Vip_TableInfo vipInfo = DbManager.Instance._data_Vip_Table.GetData (vipLevel);
			if (vipInfo != null)
			{
				// Same conversion as in SetResetCountAndCost: the VIP allowance minus resets used
				// gives the resets left.
				initCount = vipInfo.dungeon_playcountreset - initCount;
			}

			// 무료 초기화 횟수 소진.
			if (initCount <= 0)
			{
				Success_InitClearCount (1);
				return;
			}
		}
		
		int resCode = 0;
		GameServer.Instance.Request.request_InitClearCount(
			_fieldType
			, _fieldId
			, _areaId
			, new HttpNotifyCallback((object data, eResType state) => {
			// When the transport succeeds, the server's ResCode picks the message; any other state
			// gets the generic error message.
			if (state == eResType.ERROR_SUCCESS)
			{
				RES_INIT_CLEARCOUNT res = data as RES_INIT_CLEARCOUNT;
				resCode = res.ResCode;
				Success_InitClearCount (resCode);
			}
			else
			{
				Error_InitClearCount (state);
			}
		})
			);
	}
	
	/// <summary>
	/// Maps a result code to message text. Any code other than 1, 2, 3 and 100 falls through to the
	/// Reset05 text.
	/// </summary>
	private void Success_InitClearCount (int resCode)
	{
		string messageString = null;
		
		switch (resCode)
		{
		case 1:
			// 1회 무료 초기화
			messageString = StringUtil.GetString("Sys_Warning_Clear_Reset01");
			break;
		case 2:
			// 다이아 부족
			messageString = StringUtil.GetString("Sys_Warning_Clear_Reset02");
			break;
		case 3:
			// 횟수 초과
			messageString = StringUtil.GetString("Sys_Warning_Clear_Reset03");
			break;
		// The cost is recomputed from InitCount before Increase_UserInitCount runs. This keeps the
		// deducted amount equal to the price that was displayed; incrementing first would look up
		// the next row instead.
		case 100:
			{
			messageString	= StringUtil.GetString("Sys_Warning_Clear_Reset04");
			
			eNetData.Common.DungeonState dungeonState = ns.Single<GameInfo>.Instance.Adventure.GetDungeonState (_fieldType, _areaId);
			int initCount = 0;
			int resetPlayerCountViewListCost = 0;
			
			if (null != dungeonState)
			{
				initCount = dungeonState.InitCount;
			}
			
			BuyCount_CostInfo[] buyCountCostList = DbManager.Instance._data_BuyCountCost._dataList;
			for (int cnt = 0; cnt < buyCountCostList.Length; ++cnt)
			{
				if (buyCountCostList[cnt].buy_count == initCount)
				{
					resetPlayerCountViewListCost = buyCountCostList[cnt].dungeonPlay_reset;
					break;
				}
			}

			ns.Single<GameInfo>.Instance.User.DecreaseCash (resetPlayerCountViewListCost);
			ns.Single<GameInfo>.Instance.Adventure.Reset_UserClearCount (_fieldType, _areaId);
			ns.Single<GameInfo>.Instance.Adventure.Increase_UserInitCount (_fieldType, _areaId);

			if (_callbackReqSuccess != null)
			{
				_callbackReqSuccess ();
			}

			}
			break;
		default:
			messageString = StringUtil.GetString("Sys_Warning_Clear_Reset05");
			break;
		}

		if (string.IsNullOrEmpty (messageString) == false)
		{
			UIManager.Instance.OpenMessageBox1(string.Empty, messageString, new MessageBoxOkCallback(() => {}));
		}
	}
	
	/// <summary>
	/// The error state is ignored, so every failed request shows the same text as an unknown result
	/// code.
	/// </summary>
	private void Error_InitClearCount (eResType error)
	{
		string messageString = StringUtil.GetString("Sys_Warning_Clear_Reset05");
		UIManager.Instance.OpenMessageBox1(string.Empty, messageString, new MessageBoxOkCallback(() => {}));
	}
}
