using UnityEngine;
using System.Collections;
using eNetData;
using eNetData.Common;

/// <summary>
/// Shop dialog with four tabs. _busy is set while a purchase or the account notice is pending.
/// </summary>
public class CashShopUI : wUIDialog
{
	private bool _busy = false;
	 
	public ScrollController _scrollcontroller;
	
	private eCashShopTab _currentTab = eCashShopTab.TAB_CASH;
	
	public UIButton _btn_cash;
	public UIButton _btn_stamina;
	public UIButton _btn_gold;
	public UIButton _btn_etc;
	
	public CashShopUI() : base(eUI.CashShop)
	{
	}
	
	public bool IsBusy()
	{
		return _busy;
	}
	
	void Clear()
	{
		_busy = false;
	}
	
	public override void OnOpen(params object[] parameters)
	{
		NSDebug.Log("CashShopUI_OnOpen", LogCat.DEFAULT);

		base.OnOpen();
		
		eCashShopTab eTab = eCashShopTab.TAB_CASH;
		if (parameters != null && parameters.Length > 0)
		{
			// The optional first parameter selects the starting tab. It must unbox to
			// eCashShopTab, or the cast throws.
			eTab = (eCashShopTab)parameters[0];
			 
		}
		SetTabButton( eTab );
		// Runs after the tab is set, and resets _busy on every open.
		Clear();
		// The cells show the purchase counts that come with the in-app list.
		GameServer.Instance.Request.request_InappList((data, state) =>
		{
			if (_scrollcontroller._IsInitiateComplete)
				_scrollcontroller.ReloadCell();
		});
	}
	
	public override void OnClose()
	{
		base.OnClose();
	}
	
	public override void OnRefreshUI()
	{
		base.OnRefreshUI();
	}
	
	IEnumerator RequestPostList()
	{
		_busy = true;
		while( _busy )
			yield return null;
	}

	public void SetTabButton( eCashShopTab tab )
	{
		_currentTab = tab;
		
		// The selected tab gets sprite "btn_015" and the others "btn_017".
		if (_btn_cash != null)
			_btn_cash.normalSprite = (_currentTab == eCashShopTab.TAB_CASH) ? "btn_015" : "btn_017";
		if (_btn_stamina != null)
			_btn_stamina.normalSprite = (_currentTab == eCashShopTab.TAB_STAMINA) ? "btn_015" : "btn_017";
		if (_btn_gold != null)
			_btn_gold.normalSprite = (_currentTab == eCashShopTab.TAB_GOLD) ? "btn_015" : "btn_017";
		if (_btn_etc != null)
			_btn_etc.normalSprite = (_currentTab == eCashShopTab.TAB_ETC) ? "btn_015" : "btn_017";
	}
	public eCashShopTab GetTabType()
	{
		return _currentTab;
	}
	
	public void OnClick_Close()
	{
		UIManager.Instance.ClosePopup( this );
	}
	
	//구입 요청함수
	public void OnRequestBuyItem( CellController cell, string userName )
	{
		if ( cell._itemData == null || cell._itemData.IsNull() )
			return;
		
		// RequestBuyItem and RequestSignItem unpack this array by position: index 0 is the cell,
		// index 1 is the user name.
		object[] prams = new object[2]{ cell, userName };
		
		// Items priced in real money go through store billing. Everything else goes through the
		// game server.
		if ( cell._itemData.Info.PayType_Money() )			//돈으로 구입하는 경우 영수증 요청
		{
			StartCoroutine( RequestSignItem(prams) );
		}
		else												//돈없이 구입하는 경우
		{
			StartCoroutine( RequestBuyItem(prams) );		
		}
	}

	//돈으로 구입하지 않는 경우의 아이템 구입 요청 함수
	public IEnumerator RequestBuyItem( object[] prams )
	{
		//잠금중
		_busy = true;
		
		CellController cell = (CellController)prams[0];
		string userName = (string)prams[1];
		
		GameServer.Instance.Request.request_BuyItem( cell._itemData.Info.index, userName, new HttpNotifyCallback(delegate(object data, eResType state)
		{
			// A transport failure shows the failure message. A response arriving while hidden
			// shows nothing.
			if (IsVisible == true && state == eResType.ERROR_SUCCESS)
			{
				RES_SHOPITEMBUY res = data as RES_SHOPITEMBUY;
				if (res.ResCode == (int)eRESULTCODE.SUCCESS_SHOP_ITEM_BUY)
				{
					//구입에 성공한 경우
					cell._itemData._buyItemCount++;
					cell._buyInfoLabel.text =StringUtil.GetString( "Shop_BuyCount" , StringUtil.NumberText<int>(cell._itemData._buyItemCount) , StringUtil.NumberText<int>(cell._itemData.Info.addresult_count));
					Debug.Log( cell._itemData._buyItemCount.ToString() );
					Debug.Log( cell._itemData.Info.addresult_count.ToString() );
					 
					// The local balance is lowered only for Cash or Gold prices. Other price types
					// leave balances unchanged here.
					switch (cell._itemData.Info.buy_item_type)
					{
					case eDetailItemType.Cash:
						ns.Single<GameInfo>.Instance.User.DecreaseCash(cell._itemData.Info.buy_itemvalue);
						break;
					case eDetailItemType.Gold:
						ns.Single<GameInfo>.Instance.User.DecreaseGold(cell._itemData.Info.buy_itemvalue);
						break;
					}

					//셀 갱신. 구입 카운트가 달라짐.
					_scrollcontroller.InitCellInfo(cell.transform, cell, cell._itemData);
					_scrollcontroller.RefreshCell();
					
					UIManager.Instance.ErrorMessage(StringUtil.GetString("Shop_BuySuccess")); // 구매에 성공하였습니다.
				}
			}
			else
			{
				
				UIManager.Instance.ErrorMessage(StringUtil.GetString("Shop_BuyFail")); // 구입에 실패하였습니다.
			}
			
			// 종료
			_busy = false; 
			
		}));
		// The coroutine ends only when the callback clears _busy.
		while (_busy)
			yield return null;
	}
	
	//영수증 요청
	public IEnumerator RequestSignItem( object[] prams )
	{
		// When the Google Play account check fails, billing is not started. _busy stays set until
		// the message box is dismissed.
		if (Prime31.GoogleIABManager.IsIncorrectGooglePlayLoginInfo)
		{
			_busy = true;
			
			UIManager.Instance.OpenMessageBox1(
				StringUtil.GetString("Ok") // 확인
				, StringUtil.GetString("GOOGLE_PLAY_LOGIN_INFO_INCORRECT_LIMIT_PURCHASE_PRODUCT") // 구매에 관련되어서는 Google Play에 로그인된 계정이 대표 계정이어야하므로,
				// 구매에 제한이 있을 수 있습니다.
				// 이 기기에서 사용되는 대표 구매 계정을 설정하려면 계정 설정에
				// 들어간 다음 Google 계정 관리 > 구매 설정을 확인하고
				// Google Play 구매 시 암호 입력이 체크되어 있지 않는지 확인 후 우측
				// 상단 계정 선택 버튼을 눌러 이 기기에서만 사용될 대표 계정
				// 추가 혹은 변경 후 다시 구매를 진행해 주세요.

				, delegate ()
				{
					// 종료
					_busy = false;
				}
			); 
			
			while (_busy)
			{
				yield return null;
			}
			
			yield break;
		}

		_busy = true;
		
		CellController cell = (CellController)prams[0];
		
		GameServer.Instance._billing.PurchaseStart(eInappOrderType.CashShop, cell._itemData.Info.index.ToString(), cell._itemData.Info.ProductID, delegate(bool success, long value, string errorCode)
		{
			if (success)
			{
				// RES_POST_INFO 메세지가 2회이상 응답될 수 있어서 
				// HTTP 요청 없이 클라이언트에서 메일이 있다고 간주하여 일단 UI에 표시해줌.
				// 그 이후 HTTP 요청을 하게되면 받은 메일로 정확하게 갱신됨.
				ns.Single<GameInfo>.Instance.Post.ClearCooltime();
				cell._itemData._buyItemCount++;
				// Only billing purchases also raise _buyCountForClient.
				cell._itemData._buyCountForClient++;
				cell._buyInfoLabel.text =StringUtil.GetString( "Shop_BuyCount" , StringUtil.NumberText<int>(cell._itemData._buyItemCount) , StringUtil.NumberText<int>(cell._itemData.Info.addresult_count));
				
				//셀 갱신. 구입 카운트가 달라짐.
				_scrollcontroller.InitCellInfo(cell.transform, cell, cell._itemData);
				_scrollcontroller.RefreshCell();
			}
			else
			{
				UIManager.Instance.ErrorMessage(StringUtil.GetString("Shop_BuyFail")); // 구입에 실패하였습니다.
			}
			
			// 종료
			_busy = false;

		});
		
		while (_busy)
			yield return null;
	}

	
	public void OnClick_CashTAB()
	{
		// Picking the current tab does nothing. Switching tabs reloads the cells.
		if (_currentTab != eCashShopTab.TAB_CASH)
		{
			SetTabButton(eCashShopTab.TAB_CASH);
			_scrollcontroller.ReloadCell();
		}
	}
	public void OnClick_StaminaAB()
	{
		if (_currentTab != eCashShopTab.TAB_STAMINA)
		{
			SetTabButton(eCashShopTab.TAB_STAMINA);
			_scrollcontroller.ReloadCell();
		}
	}
	
	public void OnClick_GoldTAB()
	{
		if (_currentTab != eCashShopTab.TAB_GOLD)
		{
			SetTabButton(eCashShopTab.TAB_GOLD);
			_scrollcontroller.ReloadCell();
		}
	}
	
	public void OnClick_EtcTAB()
	{
		if (_currentTab != eCashShopTab.TAB_ETC)
		{
			SetTabButton(eCashShopTab.TAB_ETC);
			_scrollcontroller.ReloadCell();
		}
	}
	
}
