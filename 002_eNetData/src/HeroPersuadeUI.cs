/*
 * Drives the hero persuasion popup, which shows one card per hero slot and lets the player win a
 * hero's soul stones by paying gold or cash, or pay cash to get a new set of heroes. Opening the
 * popup either shows the cards from cached data or polls the server until the hero list arrives.
 * Each server action runs as a coroutine that sets the shared _isBusy flag, waits for the callback
 * by yielding every frame, waits for card animations to finish, and then clears the flag. The
 * click handlers run a Check method before starting a coroutine, and each coroutine runs that
 * check again when it starts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HeroPersuadeUI : wUIPopup
{
	/// <summary>
	/// Shows the cash cost of the next refresh, as computed from the current refresh count in
	/// OnRefreshUI.
	/// </summary>
	public UILabel		_refreshHeroCost;
	public UIButton		_refreshHeroButton;				//자리가 부족한데도 클릭하면 메세지를 보여줄 때 사용한다.
	public HeroPersuadeUI_Card[] _cardList;				//영웅설득 카드들
	public HeroPersuadeUI_Result _resultUI;				//영웅 설득 결과 보여줄 UI
	public GameObject	_refreshHeroMessage;			//영웅 설득 정보 로딩 중 메세지를 담을 GameObject
	public GameObject	_noHeroMessage;					//지금 새로고침을 하면 영웅을 얻을 수 있으니, 잠시만 기다려 주세요.
	public GameObject	_heroPersuadeRefreshMenu;		//영웅 영역 새로고침 메뉴 GameObject
	private bool		_isBusy;						//영웅 설득 Request 중에는 등장 설득 시도가 불가

	/// <summary>
	/// Passes this popup's eUI id to the base popup.
	/// </summary>
	public HeroPersuadeUI()	: base(eUI.HeroPersuade)
	{

	}

	/// <summary>
	/// 카드 정보 초기화
	/// </summary>
	void InitAllCards()
	{
		if(_cardList == null)
		{
			return;
		}

		for(int i = 0 ; i < _cardList.Length ; ++ i)
		{
			HeroPersuadeUI_Card card = _cardList[i];
			if(card != null)
			{
				card.SetParent(this);
			}
		}

		// Cards start hidden and become visible only through ShowCards.
		HideCards();
	}
	/// <summary>
	/// 모든 카드 숨긴다.
	/// </summary>
	void HideCards()
	{
		if(_cardList == null)
		{
			return;
		}

		for(int i = 0 ; i < _cardList.Length ; ++ i)
		{
			HeroPersuadeUI_Card card = _cardList[i];
			if(card != null)
			{
				card.Hide();
			}
		}
	}
	/// <summary>
	/// 카드 정보 보여줌
	/// </summary>
	void ShowCards()
	{
		HideCards();

		if(_cardList == null)
		{
			return;
		}

		for(int i = 0 ; i < _cardList.Length ; ++ i)
		{
			HeroPersuadeUI_Card card = _cardList[i];
			if(card == null)
			{
				continue;
			}

			PersuadeHero hero = GameInfo.Instance.HeroPersuade.GetHeroAt(i);
			if(hero != null)
			{
				card.SetCard(hero);
				// A won hero's card still receives SetCard, so it holds current data while it
				// stays hidden.
				if(hero.IsGetHero == false)
					card.Show(hero.IsShow);
			}
		}

		// Updates the refresh cost label and the no-hero message to match the new data.
		RefreshUI();
	}

	/// <summary>
	/// 해당 영웅이 있는지 찾는다.
	/// </summary>
	/// <param name="hero">Hero.</param>
	HeroPersuadeUI_Card FindCard(PersuadeHero hero)
	{
		if(hero == null || hero.IsEmpty() == true)
		{
			return null;
		}

		if(_cardList == null)
		{
			return null;
		}

		for(int i = 0 ; i < _cardList.Length ; ++ i)
		{
			HeroPersuadeUI_Card card = _cardList[i];
			if(card != null && card.ItsMe(hero) == true)
			{
				return card;
			}
		}

		return null;
	}

    public override void OnOpen(params object[] parameters)
    {
        base.OnOpen(parameters);

		// Cleared on every opening, so a flag left set from an earlier opening does not block the
		// buttons.
		_isBusy = false;

		if(_heroPersuadeRefreshMenu != null)
		{
			// The refresh menu is shown or hidden from the client-side setting each time the popup
			// opens.
			if(ClientData.Instance.ShowHeroPersuadeUIRefreshMenu == true)
			{
				_heroPersuadeRefreshMenu.SetActive(true);
			}
			else
			{
				_heroPersuadeRefreshMenu.SetActive(false);
			}
		}

		if(_resultUI != null)
		{
			_resultUI.Hide();
		}

		if(_refreshHeroMessage != null)
		{
			_refreshHeroMessage.SetActive(false);
		}

		InitAllCards();

		// Cached data is shown at once. Otherwise the list is requested, and RequestHeroList calls
		// ShowCards once the data arrives.
		if(GameInfo.Instance.HeroPersuade.IsValidData() == true)
		{
			ShowCards();
		}
		else
		{
			StartCoroutine(RequestHeroList());
		}

		// The flag is set before the message is sent, so any handler that reads it sees the popup
		// as open.
		GameInfo.Instance.HeroPersuade.IsShowPersuadeUI = true;
		MessageSender.Instance.SendMessage(eMessage.UpdateTerritoryAlarm, null);
	}
	public override void OnClose()
	{
		base.OnClose ();

		StopCoroutine("RequestHeroList");
		StopCoroutine("RequestGoldPersuade");
		StopCoroutine("RequestCashPersuade");
		StopCoroutine("RequestRefreshHero");
	}

    public override void OnCommand(string cmd, string param)
    {
        base.OnCommand(cmd, param);

        // Commands are ignored while the popup is hidden. The only command handled is
        // on_refresh_hero, which redraws the cards from the current data.
        if(IsVisible == false || string.IsNullOrEmpty(cmd) == true)
        {
            return;
        }

        if(cmd == "on_refresh_hero")
        {
            ShowCards();
            return;
        }
    }

	/// <summary>
	/// 영웅 설득 목록을 요청한다.
	/// </summary>
	public IEnumerator RequestHeroList()
	{
		_isBusy = true;

		bool hasData = false;

		if(_refreshHeroMessage != null)
		{
			_refreshHeroMessage.SetActive(true);
		}

		while(hasData == false)
		{
			bool wait = true;

			GameServer.Instance.Request.request_GetPersuadeData(
				(data, state)=>
				{
					if(state == eNetData.Common.eResType.ERROR_SUCCESS)
					{
						hasData = true;
					}

					wait = false;
				}
				);

			// The callback clears wait from the network layer. This loop yields one frame at a
			// time until that happens.
			while(wait == true)
			{
				yield return null;
			}//while(wait == true)

			// The delay runs only after a failed attempt, so a successful answer goes straight to
			// ShowCards.
			if(hasData == false)
			{
				yield return new WaitForSeconds(1f);
			}
		}//while(hasData == false)

		if(_refreshHeroMessage != null)
		{
			_refreshHeroMessage.SetActive(false);
		}

		ShowCards();

		_isBusy = false;
	}

    /// <summary>
    /// Recomputes the refresh cost from the refresh count each time the popup refreshes. The
    /// no-hero message is shown only when HasHero reports no hero.
    /// </summary>
    public override void OnRefreshUI()
    {
        base.OnRefreshUI();

		int refreshCount = GameInfo.Instance.HeroPersuade.HeroRefreshCount;
		int needCash = DbManager.Instance._data_BuyCountCost.GetHeroPersuadeRefreshCost(refreshCount);	//99999이면 최대 횟수에 도달했다 는 뜻

		if(_refreshHeroCost != null)
		{
			_refreshHeroCost.text = StringUtil.NumberText(needCash);
		}

		if (_noHeroMessage != null)
        {
			_noHeroMessage.SetActive(!GameInfo.Instance.HeroPersuade.HasHero());
        }

	}

	/// <summary>
	/// 골드로 영웅 설득을 할 수 있는지 체크
	/// </summary>
	/// <returns><c>true</c>, if gold persuade was checked, <c>false</c> otherwise.</returns>
	bool CheckGoldPersuade(PersuadeHero hero, out PersuadeError err)
	{
		err = null;

		if(hero == null || hero.IsEmpty() == true)
		{
			err = new PersuadeError(ePersuadeError.NoHero, StringUtil.GetString("Persuade_NoGoldPersuadeHero"));
			return false;
		}

		if(GameInfo.Instance.User.HasGold(hero.GoldCost) == false)
		{
			err = new PersuadeError(ePersuadeError.NoCost, StringUtil.GetString("Persuade_NoGoldPersuadeCost"));
			return false;
		}

		if(_isBusy == true)
		{
			err = new PersuadeError(ePersuadeError.Busy, StringUtil.GetString("Busy"));
			return false;
		}

		return true;
	}

	/// <summary>
	/// 캐시로 영웅 설득을 할 수 있는지 체크
	/// </summary>
	/// <returns><c>true</c>, if cash persuade was checked, <c>false</c> otherwise.</returns>
	bool CheckCashPersuade(PersuadeHero hero, out PersuadeError err)
	{
		err = null;

		if(hero == null || hero.IsEmpty() == true)
		{
			err = new PersuadeError(ePersuadeError.NoHero, StringUtil.GetString("Persuade_NoCashPersuadeHero"));
			return false;
		}

		if(GameInfo.Instance.User.HasCash(hero.CashCost) == false)
		{
			err = new PersuadeError(ePersuadeError.NoCost, StringUtil.GetString("Persuade_NoCashPersuadeCost"));
			return false;
		}

		if(_isBusy == true)
		{
			err = new PersuadeError(ePersuadeError.Busy, StringUtil.GetString("Busy"));
			return false;
		}

		return true;
	}


	/// <summary>
	/// 골드로 영웅 설득을 시도
	/// </summary>
	/// <returns>The gold persuade.</returns>
	public IEnumerator RequestGoldPersuade(PersuadeHero hero)
	{
		PersuadeError err = null;
		if(CheckGoldPersuade(hero, out err) == false)
		{
			yield break;
		}

		HeroPersuadeUI_Card card = FindCard(hero);
		if(card == null)
		{
			yield break;
		}

		// Set only after both checks and the card lookup pass, so an early yield break leaves the
		// flag unchanged.
		_isBusy = true;

		card.PersuadeCardAnimation();
		while(card.IsAniNow(ePersuadeAni.PersuadeNow) == true)
		{
			yield return null;
		}

		bool wait = true;
		bool success = false;

		//통신 시작
		GameServer.Instance.Request.request_TryPersuade(
			hero.PersuadeID,
			false,
			(data, state)=>
			{
				if(state == eNetData.Common.eResType.ERROR_SUCCESS)
				{
					eNetData.Common.RES_TRY_PERSUADE res = data as eNetData.Common.RES_TRY_PERSUADE;
					if (res != null && res.ResCode == 100 && res.ItemDataList != null && res.ResItemList != null)
					{
						success = true;
					}
				}

				wait = false;
			}
		);

		while(wait == true)
		{
			yield return null;
		}//while(wait == true)
		//통신 종료

		card.UpdateGoldPersuadeData();

		if(success == true)
		{
			card.PersuadeSuccessAnimation();
			while(card.IsAniNow(ePersuadeAni.PersuadeSuccess) == true)
			{
				yield return null;
			}

			card.Hide();

			if(_resultUI != null)
			{
				_resultUI.Show(hero.SoulStoneID, hero.SoulStoneCount);
			}
		}
		else
		{
			card.PersuadeFailAnimation();
			while(card.IsAniNow(ePersuadeAni.PersuadeFail) == true)
			{
				yield return null;
			}
		}

		RefreshUI();
		_isBusy = false;
	}

	/// <summary>
	/// 캐시로 영웅 설득을 시도
	/// </summary>
	/// <returns>The cash persuade.</returns>
	public IEnumerator RequestCashPersuade(PersuadeHero hero)
	{
		PersuadeError err = null;
		if(CheckCashPersuade(hero, out err) == false)
		{
			yield break;
		}

		HeroPersuadeUI_Card card = FindCard(hero);
		if(card == null)
		{
			yield break;
		}

		_isBusy = true;

		bool wait = true;
		bool success = false;

		//통신 시작
		GameServer.Instance.Request.request_TryPersuade(
			hero.PersuadeID,
			true,
			(data, state)=>
			{
				if(state == eNetData.Common.eResType.ERROR_SUCCESS)
				{
					eNetData.Common.RES_TRY_PERSUADE res = data as eNetData.Common.RES_TRY_PERSUADE;
					if (res != null && res.ResCode == 100 && res.ItemDataList != null && res.ResItemList != null)
					{
						success = true;
					}
				}

				wait = false;
			}
			);

		while(wait == true)
		{
			yield return null;
		}//while(wait == true)
		//통신 종료

		if(success == true)
		{
			card.PersuadeSuccessAnimation();
			while(card.IsAniNow(ePersuadeAni.PersuadeSuccess) == true)
			{
				yield return null;
			}

			card.Hide();

			if(_resultUI != null)
			{
				_resultUI.Show(hero.SoulStoneID, hero.SoulStoneCount);
			}
		}
		else
		{
			card.PersuadeFailAnimation();
			while(card.IsAniNow(ePersuadeAni.PersuadeFail) == true)
			{
				yield return null;
			}
		}

		RefreshUI();
		_isBusy = false;
	}

	/// <summary>
	/// 영웅 설득 새로고침을 시도
	/// </summary>
	/// <returns>The refresh hero.</returns>
	bool CheckRefreshHero(out PersuadeError err)
	{
		err = null;

		int refreshCount = GameInfo.Instance.HeroPersuade.HeroRefreshCount;
		int needCash = DbManager.Instance._data_BuyCountCost.GetHeroPersuadeRefreshCost(refreshCount);	//99999이면 최대 횟수에 도달했다 는 뜻

		if(GameInfo.Instance.User.HasCash(needCash) == false)
		{
			err = new PersuadeError(ePersuadeError.NoCost, StringUtil.GetString("Persuade_NoRefreshHeroCost"));
			return false;
		}

		//최대 새로고침 가능 확인
		int vipLevel = GameInfo.Instance.User.Vip.VipLevel;
		Vip_TableInfo vipInfo = DbManager.Instance._data_Vip_Table.GetData(vipLevel);
		// A missing VIP row also refuses the refresh. With a HeroPersuade_Reset of 3 and a
		// refreshCount of 3, the refresh is refused.
		if(vipInfo == null || refreshCount >= vipInfo.HeroPersuade_Reset)
		{
			err = new PersuadeError(ePersuadeError.MaxRefreshHero, StringUtil.GetString("Persuade_MaxDailyRefreshHero"));
			return false;
		}

		long totalSec = GameInfo.Instance.HeroPersuade.GetRemainedHeroRefreshTime();

		// At 61 seconds or more remaining, the check passes. At 45 seconds it fails with Notice1.
		// At 0 or less it fails with Notice2.
		if(totalSec <= 60)
		{
			string comeTime = totalSec > 0 ? StringUtil.GetString("Persuade_RefreshHeroNotice1") : StringUtil.GetString("Persuade_RefreshHeroNotice2");
			err = new PersuadeError(ePersuadeError.ComeNewHero, comeTime);
			return false;
		}

		if(_isBusy == true)
		{
			err = new PersuadeError(ePersuadeError.Busy, StringUtil.GetString("Busy"));
			return false;
		}
		return true;
	}

	/// <summary>
	/// Maps a non-100 ResCode from the reset response to a message. Any code that is not listed
	/// gets the general failure text.
	/// </summary>
	string GetHeroRefreshError(int errorCode)
	{
		switch(errorCode)
		{
			case 0:
				return StringUtil.GetString("Persuade_NoRefreshHeroCost");

			case 1:		//오류, 일일 최대 재시도
				return StringUtil.GetString("Persuade_RefreshHeroFail1");

			case 10:	//기존 영웅이 없다. 데이터가 만료
				return StringUtil.GetString("Persuade_ExpiredRefreshHeroData");;
				
			default:
				return StringUtil.GetString("Persuade_RefreshHeroFail2");
		}
	}

	/// <summary>
	/// 영웅 새로고침 시도
	/// </summary>
	public IEnumerator RequestRefreshHero()
	{
		_isBusy = true;
		if(_refreshHeroMessage != null)
        {
            _refreshHeroMessage.SetActive(true);
        }

		string err = null;
		bool success = false;
		bool wait = true;

		GameServer.Instance.Request.request_ResetPersuadeData(
			(data, state)=>
			{
				eNetData.Common.RES_RESET_PERSUADE_DATA res = null;
				if(state == eNetData.Common.eResType.ERROR_SUCCESS)
				{
					res = data as eNetData.Common.RES_RESET_PERSUADE_DATA;
				}

				if(res != null)
				{
					if(res.ResCode == 100)
					{
						success = true;
					}
					else
					{
						err = GetHeroRefreshError(res.ResCode);
					}
				}

				wait = false;
			}
			);

		while(wait == true)
		{
			yield return null;
		}//while(wait == true)

		if(_refreshHeroMessage != null)
		{
			_refreshHeroMessage.SetActive(false);
		}

		if(success == true)
		{
			//이미 카드뽑기 가능하면, 카드가 닫히기를 잠시 대기한다.
			if(_cardList != null)
			{
				// Every card currently shown plays its close animation. The loop that follows
				// yields at least one frame before it checks.
				bool waitClosing = false;
				for(int i = 0 ; i < _cardList.Length ; ++ i)
				{
					HeroPersuadeUI_Card card = _cardList[i];
					if(card != null && card.IsShow() == true)
					{
						card.CloseCardAnimation();
						waitClosing = true;
					}
				}

				// Polls every frame until no card is still playing CardClose, then lets ShowCards
				// lay out the new heroes.
				while(waitClosing == true)
				{
					yield return null;

					bool isEnd = true;
					for(int i = 0 ; i < _cardList.Length ; ++ i)
					{
						HeroPersuadeUI_Card card = _cardList[i];
						if(card != null && card.IsAniNow(ePersuadeAni.CardClose) == true)
						{
							isEnd = false;
							break;
						}
					}

					if(isEnd == true)
					{
						waitClosing = false;
					}
				}//while Closing
			}

			ShowCards();
		}
		else if(string.IsNullOrEmpty(err) == false)
		{
			UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), err);
		}

		_isBusy = false;
	}


	/// <summary>
	/// 골드 영웅 설득 버튼 클릭
	/// </summary>
	/// <param name="hero">Hero.</param>
	public void OnClick_GoldPersuade(PersuadeHero hero)
	{
		if(_isBusy == true)
		{
			return;
		}

		PersuadeError err = null;
		if(CheckGoldPersuade(hero, out err) == true)
		{
			StartCoroutine(RequestGoldPersuade(hero));
		}
		else if(err != null && err.HasErrorMessage() == true)
		{
			UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), err.ErrorMessage);
		}
	}

	/// <summary>
	/// 캐시 영웅 설득 버튼 클릭
	/// </summary>
	/// <param name="hero">Hero.</param>
	public void OnClick_CashPersuade(PersuadeHero hero)
	{
		if(_isBusy == true)
		{
			return;
		}

		PersuadeError err = null;
		if(CheckCashPersuade(hero, out err) == true)
		{
			UIManager.Instance.OpenMessageBox2(StringUtil.GetString("Persuade_CashPersuadeAskTitle"), StringUtil.GetString("Persuade_CashPersuadeAskMessage"),
				() =>
				{
					StartCoroutine(RequestCashPersuade(hero));
				},
				() => { }   // cancel callback			                                    
				);
		}
		else if(err != null && err.HasErrorMessage() == true)
		{
			// A cash shortage offers a jump to the cash shop tab of the shop dialog. Choosing it
			// closes this popup.
			if(err.ErrorType == ePersuadeError.NoCost)
			{
				UIManager.Instance.OpenMessageBox2(StringUtil.GetString("Ok"), StringUtil.GetString("Persuade_NoCashPersuadeCostShop"),
				() => // 상점 바로가기
				{
					//상점 바로가기
					UIManager.Instance.OpenCashShopDialog(eCashShopTab.TAB_CASH);
					Close();
				},
				() => { }   // cancel callback			                                    
				);				
			}
			else
			{
				UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), err.ErrorMessage);
			}
		}
	}

	/// <summary>
	/// 카드 클릭
	/// </summary>
	/// <param name="card">Card.</param>
	public void OnClickCard(HeroPersuadeUI_Card card)
	{
		if(_isBusy == true)
		{
			UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), StringUtil.GetString("Busy"));
			return;
		}

		if(card != null)
		{
			card.SetShowState(true);
			card.OpenCardAnimation();
		}
	}

	/// <summary>
	/// 영웅 설득 새로고침 버튼 클릭
	/// </summary>
	public void OnClick_RefreshHero()
	{
		PersuadeError err = null;
		if(CheckRefreshHero(out err) == true)
		{
			int refreshCount = GameInfo.Instance.HeroPersuade.HeroRefreshCount;
			int needCash = DbManager.Instance._data_BuyCountCost.GetHeroPersuadeRefreshCost(refreshCount);

			UIManager.Instance.OpenMessageBoxAmount(StringUtil.GetString("Persuade_RefreshHeroAskTitle"), StringUtil.GetString("Persuade_RefreshHeroAskMessage"), eDetailItemType.Cash, needCash,
				() =>
				{
					StartCoroutine(RequestRefreshHero());
				},
				() => { }   // cancel callback			                                    
				);
		}
		else if(err != null)
		{
			// A cash shortage always gets the shop prompt. Other errors show their message only
			// when there is one.
			if(err.ErrorType == ePersuadeError.NoCost)
			{
				UIManager.Instance.OpenMessageBox2(StringUtil.GetString("Ok"), StringUtil.GetString("Persuade_NoRefreshHeroCostShop"),
				() => // 상점 바로가기
				{
					//상점 바로가기
					UIManager.Instance.OpenCashShopDialog(eCashShopTab.TAB_CASH);
					Close();
				},
				() => { }   // cancel callback			                                    
				);				
			}
			else if(err.HasErrorMessage() == true)
			{
				UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), err.ErrorMessage);
			}
		}
	}

	
	public void OnClick_Close()
	{
		Close ();
	}

	/// <summary>
	/// While the tutorial's open-button touch action is finished, each frame clicks the first three
	/// cards. When the tutorial's close touch action is finished, the popup closes.
	/// </summary>
	public override void OnUpdate ()
	{
		if(Tutorial.IsTouchActionFinished(TutorialAction.eEventTouchType.HeroPersuadeUI_Back_OpenBtnTouch))
		{
			for(int i=0;i< 3;i++)
			{
				HeroPersuadeUI_Card card = _cardList[i];
				OnClickCard(card);
			}
		}
		if(Tutorial.IsTouchActionFinished(TutorialAction.eEventTouchType.HeroPersuadeUI_Close))
		{
			OnClick_Close();
		}
	}


}
