/*
 * Drives the result popup shown after an item summon. Setup switches between the one-card and
 * ten-card layouts and fills every card from the same server response, Open resets the card flags
 * and respawns the summon effect, and Update polls the cards each frame until all are turned over.
 * Once they are, the all-open button is swapped for the retry button, and Check_RetryBtn prices
 * the retry from the parent ItemSummonUI's summon table, disabling the button if the player cannot
 * pay. A confirmed retry re-requests the same summon through the parent's Req_Item coroutine and
 * hides this popup; closing clears the shared new-hero list and summon counter on GameInfo.
 */
using UnityEngine;
using eNetData.Common;

public class ItemSummonUI_Result : wUIElement 
{
	public GameObject objReqItem_Value1;
	public GameObject objReqItem_Value10;

	public UILabel RePriceValue;
	public UISprite ReIconValue;

	/// <summary>
	/// Card slots for the one-card layout; Open resets only element 0 and OnClick_ALLOpen animates
	/// only element 0.
	/// </summary>
	public ItemSummonUI_ResultItem[] 	reqItem_Value1;
	/// <summary>
	/// Card slots for the ten-card layout; CheckIsAllOpenByClick needs every one of them opened
	/// before it shows the retry button.
	/// </summary>
	public ItemSummonUI_ResultItem[] 	reqItem_Value10;
	public GameObject AllOpenBtn;
	public GameObject RetryBuyBtn;
	public GameObject SummonEffect;
	public GameObject Blind;

	Animator _animator;

	//무기 / 방어구 / 반지 / 목걸이 / 아이템  지금 결과창에 따로 구분하고 있지 않으나 확장성을 위해 나눈다.
	public eItemSummonType _itemSummonDataType;
	
	/// <summary>
	/// The summon effect instance currently under this popup; Open destroys any previous copy
	/// before making a new one, so repeated opens do not stack effects.
	/// </summary>
	GameObject CardBoomEfxPrf;
	
	/// <summary>
	/// Sprite names that Check_RetryBtn puts on ReIconValue for cash and gold retry prices.
	/// </summary>
	string cashicon = "img_top_003";
	string goldicon = "img_top_002";
	
	//한번만 팝업창을 다루기로 인해 체크를 한다.
	bool isOneTimeCheck;

	int reqitemvalueindx;

	public void Open()
	{
		SetVisible(true);
		Blind.SetActive (true);
		AllOpenBtn.SetActive (true);
		RetryBuyBtn.SetActive (false);
		RetryBuyBtn.GetComponent<UIButton>().isEnabled = true;

		if(CardBoomEfxPrf != null)
		{
			GameObject.Destroy(CardBoomEfxPrf);
		}
		// A fresh copy of the SummonEffect prefab is parented to the popup and placed 50 units
		// below its centre at unit scale.
		CardBoomEfxPrf = (GameObject)Instantiate(SummonEffect);
		CardBoomEfxPrf.transform.SetParent(this.gameObject.transform);
		CardBoomEfxPrf.transform.localPosition = new Vector3(0f,-50f,0f);
		CardBoomEfxPrf.transform.localScale = Vector3.one;

		ItemSummonUI _uvalue1 = GetComponentInParent<ItemSummonUI>();
		ItemSummonUI_Item _itemSummon = _uvalue1._item;

		//열리는 카드 체크 초기화
		reqItem_Value1[0].IsOpenCard = false;
		// Every ten-card flag is cleared so CheckIsAllOpenByClick starts from nothing for the new
		// result.
		foreach( ItemSummonUI_ResultItem img in reqItem_Value10)
		{
			img.IsOpenCard = false;
		}


	}
	//궁 타입에 따른 정확한 팝업창 GUI가 잘못 나오는걸 방지
	public void SetSummonDataType(eItemSummonType type)
	{
		// Pushes the _itemSummonDataType field onto every card in both layouts, so it must run
		// before the cards' Setup reads summondatatype.
		foreach( ItemSummonUI_ResultItem image_value1 in reqItem_Value1)
		{
			image_value1.summondatatype = _itemSummonDataType;
		}
		foreach( ItemSummonUI_ResultItem image_value10 in reqItem_Value10)
		{
			image_value10.summondatatype = _itemSummonDataType;
		}
	}

	//ALLOpenBtn을 확인하여 다 풀렸을경우 재시도 버튼을 나오게한다....
	public void Update()
	{
		// Runs each frame; once all cards are open, the button swap and Check_RetryBtn run again
		// on every frame.
		CheckIsAllOpenByClick();
	}

	public void OnClick_Close()
	{
		if(CardBoomEfxPrf != null)
		{
			GameObject.Destroy(CardBoomEfxPrf);
		}
		//소환한 최신 리스트를 팝업창 나갈때 지워준다.
		//소환체크 리스트 또한 0으로 초기화한다.
		GameInfo.Instance.HeroInven._listNewHeroes.Clear();
		GameInfo.Instance.ItemSummon._checkSummonList = 0;
		
		SetVisible(false);
	}
	//재시도 버튼을 체크해주는 기능
	void Check_RetryBtn()
	{
		// Also clears the shared new-hero list and summon counter, the same reset done on close
		// and on retry.
		GameInfo.Instance.HeroInven._listNewHeroes.Clear();
		GameInfo.Instance.ItemSummon._checkSummonList = 0;

		ItemSummonUI uvalue = GetComponentInParent<ItemSummonUI>();
		ItemSummonUI_Item _itemSummon = uvalue._item;

		if (uvalue == null) 
		{
			return;
		}

		// The single-summon branch prices the retry with retry_Cost_Value1 and the ten-summon
		// branch with retry_Cost_Value10, both from the row at _itemDataIndex. For example, a Gold
		// row with retry_Cost_Value1 of 300 shows 300 with the gold icon and disables the button
		// if CheckCost rejects 300 gold.
		if (uvalue._isOneTime)
		{
			int value = uvalue._item.itemData.itemSummonInfoList [uvalue._itemDataIndex].requireitem_type;
			
			int num = uvalue._item.itemData.itemSummonInfoList [uvalue._itemDataIndex].retry_Cost_Value1;
			RePriceValue.text = num.ToString();
			
			// Currency types other than Gold and Cash leave the previous icon sprite in place.
			switch((eDetailItemType) value)
			{
			case eDetailItemType.Gold:
				ReIconValue.spriteName = goldicon;
				break;
			case eDetailItemType.Cash:
				ReIconValue.spriteName = cashicon;
				break;
			default:
				break;
			}
			
			// A passing check leaves isEnabled untouched; only Open and OnClick_ALLOpen set it
			// back to true.
			if(!CheckCostForRetry((eDetailItemType) value, num))
			{
				//재시도 버튼을 못누르게 isEnable을 false시켜둔다.
				if(RetryBuyBtn != null)
				{
					RetryBuyBtn.GetComponent<UIButton>().isEnabled = false;
				}
				return;
			}
		}
		else
		{
			int value = uvalue._item.itemData.itemSummonInfoList [uvalue._itemDataIndex].requireitem_type;
			
			int num = uvalue._item.itemData.itemSummonInfoList [uvalue._itemDataIndex].retry_Cost_Value10;
			RePriceValue.text = num.ToString();
			
			switch((eDetailItemType) value)
			{
			case eDetailItemType.Gold:
				ReIconValue.spriteName = goldicon;
				break;
			case eDetailItemType.Cash:
				ReIconValue.spriteName = cashicon;
				break;
			default:
				break;
			}
			
			if(!CheckCostForRetry((eDetailItemType) value, num))
			{
				//재시도 버튼을 못누르게 isEnable을 false시켜둔다.
				if(RetryBuyBtn != null)
				{
					RetryBuyBtn.GetComponent<UIButton>().isEnabled = false;
				}
				return;
			}
		}
	}

	// 재시도
	void Onclick_RetryBtn()
	{
		// Runs only from the confirm callback of ShowRetryButtonMessage, and removes the old
		// effect before the new request.
		if(CardBoomEfxPrf != null)
		{
			GameObject.Destroy(CardBoomEfxPrf);
		}
		// Turning Blind off and on again makes Unity run OnDisable then OnEnable on its
		// components, re-running any enable-time behaviour while it stays shown.
		Blind.SetActive (false);
		Blind.SetActive (true);
		//소환한 최신 리스트를 팝업창 나갈때 지워준다.
		//소환체크 리스트 또한 0으로 초기화한다.
		GameInfo.Instance.HeroInven._listNewHeroes.Clear();
		GameInfo.Instance.ItemSummon._checkSummonList = 0;

		ItemSummonUI uvalue = GetComponentInParent<ItemSummonUI>();
		
		ItemSummonUI_Item _itemSummon = uvalue._item;

		if (uvalue == null) 
		{
			return;
		}
		
		if (uvalue._isOneTime)
		{
			int value = uvalue._item.itemData.itemSummonInfoList [uvalue._itemDataIndex].requireitem_type;
			
			int num = uvalue._item.itemData.itemSummonInfoList [uvalue._itemDataIndex].retry_Cost_Value1;
			
			// The cost is checked again at confirm time; on failure nothing is requested and the
			// popup stays open.
			if(!CheckCostForRetry((eDetailItemType) value, num))
				return;
			//1개 재시도
			StartCoroutine( _itemSummon.Req_Item(uvalue._summonIndex, uvalue._isOneTime, false, false, true));
			SetVisible(false);
			//result를 꺼준다.
		}
		else
		{
			int value = uvalue._item.itemData.itemSummonInfoList [uvalue._itemDataIndex].requireitem_type;
			
			// The ten-summon retry differs from the single one only in using retry_Cost_Value10;
			// the Req_Item call below is identical and passes _isOneTime through.
			int num = uvalue._item.itemData.itemSummonInfoList [uvalue._itemDataIndex].retry_Cost_Value10;
			
			if(!CheckCostForRetry((eDetailItemType) value, num))
				return;
			//10개 재시도
			StartCoroutine(_itemSummon.Req_Item(uvalue._summonIndex, uvalue._isOneTime, false, false, true));
			SetVisible(false);
			//result를 꺼준다.
		}
	}

	/// <summary>
	/// Forwards to ItemSummon.CheckCost; true means the player can pay price in the given currency.
	/// </summary>
	public bool CheckCostForRetry(eDetailItemType type, int price)
	{
		if (GameInfo.Instance.ItemSummon.CheckCost(type, price))
		{
			return true;
		}
		return false;
	}

	//팝업창 띄우기
	public void ShowRetryButtonMessage()
	{
		ItemSummonUI uvalue = GetComponentInParent<ItemSummonUI>();
		ItemSummonUI_Item _itemSummon = uvalue._item;

		// Before asking for confirmation, the parent's CheckItemInventorySlot must accept 1 or 10
		// slots, matching the summon size; if it refuses, no prompt is shown.
		if(uvalue._isOneTime)
		{
			if(!_itemSummon.CheckItemInventorySlot(1,true))
			{
				return ;
			}

			// Confirming runs Onclick_RetryBtn; the cancel callback does nothing.
			UIManager.Instance.OpenMessageBox2(StringUtil.GetString("item_retryBtn_title"), 
		                                   StringUtil.GetString("item_retryBtn_msg"), 
		                                   delegate{
				Onclick_RetryBtn();
				},
				delegate { return; 
				});
		}
		else
		{
			if(!_itemSummon.CheckItemInventorySlot(10,true))
			{
				return ;
			}

			UIManager.Instance.OpenMessageBox2(StringUtil.GetString("item_retryBtn_title"), 
		                                   StringUtil.GetString("item_retryBtn_msg"), 
		                                   delegate{
				Onclick_RetryBtn();
				},
				delegate { return; 
				});
		}
	}
	/// <summary>
	/// Picks the short-money title and text keys for Cash or Gold and returns early for any other
	/// type; an empty message is logged and replaced with a single space.
	/// </summary>
	private void ShowShortMoneyMsgBoxForRetry(eDetailItemType type)
	{
		string strMsg = string.Empty;
		string strTitle = string.Empty;
		bool bExec = false;
		switch( type)
		{
		case eDetailItemType.Cash:
			strTitle = StringUtil.GetString("SummonItem_MsgTitle3");
			strMsg = StringUtil.GetString("SummonItem_MsgText3");
			bExec = true;
			break;
		case eDetailItemType.Gold:
			strTitle = StringUtil.GetString("SummonItem_MsgTitle2");
			strMsg = StringUtil.GetString("SummonItem_MsgText2");
			bExec = true;
			break;
		default:
			bExec = false;
			break;
		}
		if( bExec == false)
		{
			return;
		}
		
		if( string.IsNullOrEmpty(strMsg))
		{
			NSDebug.DebugLogError("string strMsg = null");
			strMsg = " ";
		}
		
	}
	//AllOpenButton을 누를시 나타나는 이펙트
	public void OnClick_ALLOpen()
	{
		// The active layout decides which cards to flip. If the one-card container is hidden, all
		// ten cards play their open animation; otherwise only the single card does. Both paths
		// then swap to the retry button and price it.
		if(!objReqItem_Value1.activeSelf)
		{
			checkanimation();

			if(AllOpenBtn.activeSelf)
			{
				if(AllOpenBtn != null)
				{
					AllOpenBtn.SetActive(false);
					RetryBuyBtn.SetActive(true);
					RetryBuyBtn.GetComponent<UIButton>().isEnabled = true;
					Check_RetryBtn();
				}
			}
		}
		else
		{
			reqItem_Value1[0].OpenCardAnimation();

			if(AllOpenBtn.activeSelf)
			{
				if(AllOpenBtn != null)
				{
					AllOpenBtn.SetActive(false);
					RetryBuyBtn.SetActive(true);
					RetryBuyBtn.GetComponent<UIButton>().isEnabled = true;
					Check_RetryBtn();
				}
			}
		}
	}


	//ALLOpen Btn으로 모두 오픈시킬경우 Button을 화면상 비활성화
	void CheckIsAllOpenByClick()
	{
		// In the ten-card branch the loop returns at the first closed card, so num reaches
		// reqItem_Value10.Length only when every card is open; an empty array counts as all open.
		int num = 0;
		if(AllOpenBtn != null && RetryBuyBtn != null)
		{
			// The one-card branch does the swap inside the loop after each card passes the open
			// check, so a closed card stops it before any swap.
			if(isOneTimeCheck == true)
			{
				foreach(ItemSummonUI_ResultItem value1 in reqItem_Value1)
				{
					if(!value1.IsOpenCard)
						return ;

					AllOpenBtn.SetActive(false);
					RetryBuyBtn.SetActive(true);
					Check_RetryBtn();
				}
			}
			else
			{
				foreach(ItemSummonUI_ResultItem value10 in reqItem_Value10)
				{
					if(!value10.IsOpenCard)
						return ;
						
					if(value10.IsOpenCard == true)
					{
						num++;
					}
				}

				if(num == reqItem_Value10.Length)
				{
					if(AllOpenBtn.activeSelf == true)
					{
						AllOpenBtn.SetActive(false);
					}

					if(RetryBuyBtn.activeSelf == false)
					{
						RetryBuyBtn.SetActive(true);
					}
	
					
					Check_RetryBtn();
				}
			}
		}
	}

	public void checkanimation()
	{
		// Flips every card of the ten-card layout; each OpenCardAnimation sets that card's
		// IsOpenCard, which the per-frame check then sees.
		for(int i = 0; i < reqItem_Value10.Length;i++)
		{
			reqItem_Value10[i].OpenCardAnimation();
		}

	}
	public void checkAllopenActive()
	{
		// Hides the all-open button without showing the retry button.
		if(AllOpenBtn.activeSelf)
		{
			if(AllOpenBtn != null)
			{
				AllOpenBtn.SetActive(false);
			}
		}
	}
	public void Setup(bool IsOneTime, eNetData.Common.RES_SUMMON_ITEM res_summon_item)
	{
		
		// Without both layout containers assigned, nothing is set up and isOneTimeCheck keeps its
		// previous value.
		if(null == objReqItem_Value1 || null == objReqItem_Value10)
			return ;
		
		// Stored for CheckIsAllOpenByClick, which uses it to pick which card array to poll.
		isOneTimeCheck = IsOneTime;

		if (IsOneTime)
		{
			//1개 뽑기일 경우
			objReqItem_Value1.SetActive(true);
			objReqItem_Value10.SetActive(false);
			SoundManager.Instance.PlayEffectSound("itemcall", false);
			// Every card gets the whole response and picks its own entry by its _itemIndex.
			foreach( ItemSummonUI_ResultItem itembox in reqItem_Value1)
			{
				itembox.Setup(res_summon_item, IsOneTime);
			}
			
		}
		else
		{
			// 10개 뽑기일 경우
			objReqItem_Value1.SetActive(false);
			objReqItem_Value10.SetActive(true);
			SoundManager.Instance.PlayEffectSound("itemcall10", false);
			foreach( ItemSummonUI_ResultItem itembox10 in reqItem_Value10)
			{
				itembox10.Setup(res_summon_item, IsOneTime);
			}
		}
	}
	
	

}
