/*
 * Runs the conquest attack deck editor popup. It holds a row of deck slot objects built from
 * _heroPos and a scroll list of the hero inventory, and both read the work deck held in GameInfo's
 * conquest attack deck setting. Opening sets up the work deck again and sizes the list to the hero
 * count. Clicking an inventory hero toggles it into the first empty deck slot or out of its slot,
 * and clicking a filled deck slot removes it. Each change refreshes the affected deck slot, buff
 * icons and battle score, then sends "refresh" to the inventory rows. Saving sends the work deck
 * to the server, and only a success marks the setting saved and closes the popup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ConquestAttackDeckUI : wUIPopup
{
	// hp 초기화
	public ConquestAttackDeckUI_ResetHP _hpResetUI = null;

	// 장착중인 영웅.
	public UIInfiniteScrollView _scrollView = null;

	// 타이틀
	public UILabel _title;
	public UIButton _friendButton;
	public UIButton _heroPositionButton;
	public UIButton _resetHPButton;
	public UIButton _saveButton;
	public UILabel _battleScore;
	public GameObject[] _heroPos;					// 영잡 배치 포지션 0~5
	public SetBuffIconController setBuffIcons;

	//................................
	// private
	//................................
	bool					_isBusy = false;

	/// <summary>
	/// Deck slot components indexed like _heroPos and the work deck slots. A null position still
	/// adds a null entry, so the indexes stay aligned.
	/// </summary>
	List<ConquestAttackDeckItemUI_Deck>		_heroes = new List<ConquestAttackDeckItemUI_Deck>();
	/// <summary>
	/// Deck slot prefab, loaded from Resources on the first OnInitialize and reused afterwards.
	/// </summary>
	GameObject				_itemPrefab = null;

	public ConquestAttackDeckUI() : base( eUI.ConquestAttackDeck )
	{
	}

	#region virtual
	public override void OnInitialize()
	{
		base.OnInitialize();

		// Cleared first so that a repeated initialization does not append a second set of slot
		// entries.
		_heroes.Clear();

		if (_itemPrefab == null)
			_itemPrefab = Resources.Load( "Prefabs/NGUI_Prefabs/ConquestAttackDeckItemUI_Deck" ) as GameObject;

		if( _heroPos != null )
		{
			for( int i = 0 ; i < _heroPos.Length ; ++i )
			{
				ConquestAttackDeckItemUI_Deck item = null;
				GameObject go = _heroPos[i];
				if( go != null )
				{
					GameObject newSlotGo = GameObject.Instantiate( _itemPrefab ) as GameObject;
					newSlotGo.transform.parent = go.transform;
					newSlotGo.transform.localScale = Vector3.one;
					newSlotGo.transform.localPosition = Vector3.zero;

					item = newSlotGo.GetComponent<ConquestAttackDeckItemUI_Deck>();
					if (item != null)
					{
						item.OnInitialize();
						// Each deck slot gets this popup and its position index i.
						item.Setup(this, i);
					}
				}
				_heroes.Add( item );
			}
		}
	}

	public override void OnOpen(params object[] parameters)
	{
		base.OnOpen();
		
		// 영웅 시퀀스 변경 버튼 활성화
		if (_heroPositionButton != null)
			_heroPositionButton.gameObject.SetActive(true);

		//--------------------------------------------------------
		GameInfo ginfo = ns.Single<GameInfo>.Instance;
		// The work deck is set up again on every open, before the list and the slots read it.
		ginfo.Conquest.AttackDeckSetting.SetupWorkDeck(); //항상 다시 씯업해준다.

		// 강제 변경 UI 가 열려있다면 닫는다.
		if ( _hpResetUI != null && _hpResetUI.IsVisible )
		{
			_hpResetUI.SetVisible(false);
		}

		//--------------------------------------------------------
		//인벤토리갯수를 세팅한다.
		if ( _scrollView != null )			
		{
			int itemCount = ginfo.HeroInven.HeroCount;
			// The item count equals the hero inventory size; the rows split it into columns of
			// maxPerLine.
			_scrollView.SetItemCount(itemCount, false);
		}
	}

	public override void OnClose()
	{
		base.OnClose();
	}

	public override void OnRefreshUI()
	{
		base.OnRefreshUI();

		// Deck slots are refreshed before UpdateInfo recomputes buffs and battle score from the
		// same work deck.
		UpdateDeckHeroes();
		UpdateInfo();
	}

	public override void OnUpdate()
	{
		base.OnUpdate();
	}

	#endregion

	//----------------------------------------------------
	public void RefreshAll()
	{	
		RefreshUI();

		// RefreshAll adds the inventory rows to the popup's own refresh.
		UpdateInvenHeroes();
	}

	#region UI Updating	
	// #인벤
	void UpdateInvenHeroes()
	{
		// #인벤 갱신
		if( _scrollView != null )
            _scrollView.SendCustomEvent("refresh");
	}
	#endregion
	
	#region UI Updating	
    // #덱변경시
	void UpdateDeckHeroes()
	{
		// #덱변경시
		for (int i = 0; i < _heroes.Count; i++ )
		{
			var hero = _heroes[i];
			if ( hero != null )
			{
				hero.RefreshUI();
			}
		}
	}

	void UpdateInfo()
	{
        var deck = ns.Single<GameInfo>.Instance.Conquest.AttackDeckSetting.WorkDeck; // workDeck
		if (setBuffIcons != null)
			setBuffIcons.Setup(deck);

		if (deck != null && _battleScore != null)
		{
			int battleScore = 0;
			// Sums BattleScore over the non-empty slots. For example, heroes of 1200 and 800 with
			// one empty slot give 2000, shown through StringUtil.NumberText.
			for (int i=0; i<deck.Count; ++i)
			{
				HeroSlot inven = deck.GetInvenHero(i);
				if ( inven == null || inven.IsEmpty() )	continue;

				//--------
				//인벤토리의 파워를 갱신한다.
				battleScore += inven.BattleScore;
			}
			_battleScore.text = StringUtil.NumberText(battleScore);
		}
	}


	#endregion
	
	#region deck

	/// <summary>
	/// Checks, in order, that a work deck exists, the inventory hero exists, the hero is not
	/// already in the deck, and an empty slot with data is available. The first failure sets err to
	/// its localized message and returns false. Outputs are reset first, so on failure invenHero
	/// and deckSlot are null and deckSlotIndex is -1.
	/// </summary>
	public bool AvailableRegisterDeck(int invenIndex, out HeroSlot invenHero, out InventoryDeckData deckSlot, out int deckSlotIndex, out string err)
	{
		err = null;
		invenHero = null;
		deckSlot = null;
		deckSlotIndex = -1;

		var deck = ns.Single<GameInfo>.Instance.Conquest.AttackDeckSetting.WorkDeck;
		if ( deck == null ) //정보가 없음.
		{
			err = StringUtil.GetString("HeroDeck_NoDeckInfo");
			return false;
		}

		HeroSlot heroSlot = ns.Single<GameInfo>.Instance.HeroInven.GetHeroAt(invenIndex);
		if ( heroSlot == null || heroSlot.IsEmpty() ) //해당영웅은 비어있음.
		{
			err = StringUtil.GetString("Conquest_NoRegisterHeroInfo");
			return false;
		}

		if ( deck.HasHero(heroSlot.HeroID) ) //대상영웅이 이미 셋업되어 있음.
		{
			err = StringUtil.GetString("Conquest_RegisterExistHero");
			return false;
		}

        // A negative index is treated as a full deck.
        int emptySlotIndex = deck.GetEmptySlot();
		if ( emptySlotIndex < 0 )
		{
			err = StringUtil.GetString("HeroDeck_NoEmptySlot");
			return false;
		}

		InventoryDeckData deckData = deck.GetSlot(emptySlotIndex);
		if ( deckData == null )
		{
			err = StringUtil.GetString("HeroDeck_NoEmptySlot");
			return false;
		}

        invenHero = heroSlot;
        deckSlot = deckData;
        deckSlotIndex = emptySlotIndex;
		return true;
	}

	private void RegisterDeck(int invenIndex)
	{
		string err = null;
		HeroSlot invenHero = null;
        InventoryDeckData deckSlot = null;
        int deckSlotIndex = -1;
		if ( !AvailableRegisterDeck(invenIndex, out invenHero, out deckSlot, out deckSlotIndex, out err) )
		{
			if ( !string.IsNullOrEmpty(err) )
			{
				UIManager.Instance.OpenMessageBox1( StringUtil.GetString("Ok"), err, null );
			}
			return;
		}
		// Guards against a true result without outputs before the hero ID is written.
		if ( invenHero == null || deckSlot == null )
			return;

		//세팅.
		deckSlot.HeroID = invenHero.HeroID;

		//갱신.
		if (0 <= deckSlotIndex && deckSlotIndex < _heroes.Count )
			_heroes[deckSlotIndex].RefreshUI();

		// Only the filled slot view is redrawn; score, buffs and the inventory used marks are then
		// refreshed for the whole deck.
		UpdateInfo();

		UpdateInvenHeroes();
		SoundManager.Instance.PlayEffectSound("select");
	}

	private void UnregisterDeck(int slotIndex)
	{
        var deck = ns.Single<GameInfo>.Instance.Conquest.AttackDeckSetting.WorkDeck;
		if ( deck == null )
			return;

		// Clears the hero from the work deck slot, then empties the matching slot view. An index
		// outside _heroes, such as a negative one, skips the view update.
		InventoryDeckData deckSlot = deck.GetSlot(slotIndex);
		if ( deckSlot != null )
			deckSlot.ClearHero();

		if (0 <= slotIndex && slotIndex < _heroes.Count )
            _heroes[slotIndex].Clear();

		UpdateInfo();

		UpdateInvenHeroes();
		SoundManager.Instance.PlayEffectSound("select");
	}

	#endregion

	#region Button Callback
	public void OnClick_InvenSlot(int invenIndex)
	{
		//해당 인벤토리의 정보를 얻어온다.
		var deck = ns.Single<GameInfo>.Instance.Conquest.AttackDeckSetting.WorkDeck;
		if ( deck == null )
			return;

		//찍힌 놈의 영웅 정보를 얻어온다.
		HeroSlot invenInfo = ns.Single<GameInfo>.Instance.HeroInven.GetHeroAt(invenIndex);
		if ( invenInfo == null || invenInfo.IsEmpty() )
			return;

		if (!deck.HasHero(invenInfo.HeroID))	RegisterDeck(invenIndex);
		else				//이미 등록된 영웅인 경우
		{
            // The hero is already in the deck, so its slot is found by hero ID and emptied.
            int slotIndex = deck.FindSlot(invenInfo.HeroID);
			UnregisterDeck(slotIndex);
        }
	}

    public void OnClick_DeckSlot(int slotIndex)
	{
        var deck = ns.Single<GameInfo>.Instance.Conquest.AttackDeckSetting.WorkDeck;
		if ( deck == null )
			return;

		//해제하려면 비어있지 말아야 한다.
		InventoryDeckData deckData = deck.GetSlot(slotIndex);
		// Empty or missing deck slots ignore the click, so only filled slots can be unregistered.
		if ( deckData == null || deckData.IsEmpty() )
			return;

		UnregisterDeck(slotIndex);
	}

    public void OnClick_Friend()
    {
		//친구영웅 선택 창입니다.
	}

	public void OnClick_HeroPosition()
	{
		// Opens the hero position screen for the conquest attack deck type.
		UIManager.Instance.OpenHeroPosInfoUI(eHeroDeckType.ConquestAttack, 0);
	}

	public void OnClick_ResetHP()
	{
		if ( _hpResetUI != null )
		{
			string err = null;
			// Passes false for the cash check here, while the panel's own OK button passes true.
			if ( _hpResetUI.AvailableReset(false, out err) )
			{
				_hpResetUI.SetVisible(true);
			}
			else if ( !string.IsNullOrEmpty(err) )
			{
				UIManager.Instance.OpenMessageBox1( StringUtil.GetString("Ok"), err, null );
			}
		}
	}

	private bool AvailableSave(out string err)			// 저장가능여부.
	{
		err = null;

		// An unchanged deck is rejected first, before the deck, emptiness and busy checks, and
		// each failure returns its own localized message.
		if ( ns.Single<GameInfo>.Instance.Conquest.AttackDeckSetting.IsSaved() )
		{
			err = StringUtil.GetString("HeroDeck_NoChangedHero");
			return false;
		}

		var deck = ns.Single<GameInfo>.Instance.Conquest.AttackDeckSetting.WorkDeck;
		if ( deck == null )
		{
			err = StringUtil.GetString("HeroDeck_NoDeckInfo");
			return false;
		}

		if ( deck.IsEmpty() )
		{
			err = StringUtil.GetString("HeroDeck_Empty");
			return false;
		}

		if ( _isBusy )
		{
			err = StringUtil.GetString("Busy");
			return false;
		}

		return true;
	}

	public void OnClick_Save()
	{
		//--------------------------------------------------------
		//0. 중복포지션 킬링
		HeroPosInfoUIHeroBase.DuplicationCheck_HeroPos(ns.Single<GameInfo>.Instance.Conquest.AttackDeckSetting.WorkDeck);
		
		//--------------------------------------------------------
		string err;
		// The duplicate position check runs on the work deck before the save checks.
		if ( AvailableSave(out err) )			//1.저장가능하면
		{
			StartCoroutine(RequestConquestAttackDeckSave());

		}
		else if ( !string.IsNullOrEmpty(err) )
		{
			UIManager.Instance.OpenMessageBox1( StringUtil.GetString("Ok"), err, null );
		}
	}

	// 등록된 영웅 저장하기.
	public IEnumerator RequestConquestAttackDeckSave()
	{
		//1.저장가능하면
		string err;
		// Checks again inside the coroutine, so a request already waiting for its response (which
		// sets _isBusy) blocks another one.
		if (!AvailableSave(out err))
			yield break;

		//1.세팅된 상태에서 이놈입장.
		_isBusy = true;

		//2. get workDeck
		var workDeck = ns.Single<GameInfo>.Instance.Conquest.AttackDeckSetting.WorkDeck;

		//2.세팅된 영웅 갱신.
		GameServer.Instance.Request.request_SaveHeroDeck(workDeck, eHeroDeckType.ConquestAttack,
			(object data, eNetData.Common.eResType state) =>
			{
				// On success, the setting is marked saved, listeners get UpdateConquestAttackDeck,
				// and the popup closes once the confirmation box is dismissed.
				if ( state == eNetData.Common.eResType.ERROR_SUCCESS )
				{
					ns.Single<GameInfo>.Instance.Conquest.AttackDeckSetting.Save();
					ns.Single<MessageSender>.Instance.SendMessage(eMessage.UpdateConquestAttackDeck, null);

					UIManager.Instance.OpenMessageBox1( StringUtil.GetString("Ok"), StringUtil.GetString("HeroDeck_Saved"), () => { Close(); } );
				}
				else
				{
				}
			
				// _isBusy is cleared on every response, success or not, so the next save can be
				// tried.
				_isBusy = false;
			} );
	}

	/// <summary>
	/// A saved deck closes at once. Otherwise a confirm box closes the popup only on OK, and the
	/// second choice leaves it open.
	/// </summary>
	public void OnClick_Close()
	{
		//--------------------------------------------------------
		if ( ns.Single<GameInfo>.Instance.Conquest.AttackDeckSetting.IsSaved() )	
		{
			Close();
		}
		else
		{
			UIManager.Instance.OpenMessageBox2( StringUtil.GetString("Ok"), StringUtil.GetString("HeroDeck_NotSavedDeckCloseAsk"), () => { Close(); }, () => { } );
		}
	}

	#endregion

    //////////////////////////////////////////////////
}
