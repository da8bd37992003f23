/*
 * Lets the player build a guild battle hero deck, for either the defensive or the attacking side,
 * and save it to the server. The flow starts with SetArmyInfo, which picks the deck type and loads
 * the working deck through _ArmyInfo. OnOpen then fills the hero inventory scroll view and the
 * deck slot images. Inventory clicks reach OnClick_InventorySlotForGuildBattle through the scroll
 * view's custom event, and each click adds or removes a hero. Saving checks the deck with
 * AvailableSaveArmy, sends it in RequestGuildBattleDeckSave, and on success copies the working
 * deck into the stored deck for that type.
 */
using UnityEngine;
using eNetData;
using eNetData.Common;
using System.Collections;
using System.Collections.Generic;
using System;

public class GuildBattleGuardDeckUI : wUIPopup
{
	#region

	public UIInfiniteScrollView _scrollView;
	public UILabel _battleScore;
	public UILabel _MyBattleScoreValue;
	public UIButton _SetHeroPosBt;
	public UIButton _SaveButton;
	public SetBuffIconController setBuffIcons;

	
	public eHeroDeckType _ArmyType = eHeroDeckType.None;
	public HeroSlotImage_Long[] _heroSlots;
	#endregion

	/// <summary>
	/// Shared deck-editing state, taken from the singleton in OnInitialize. Every other method
	/// reads WorkDeck or OrigDeck from it, so it must be set before SetArmyInfo or OnOpen run.
	/// </summary>
	TroopOrganizationInfo _ArmyInfo;
	TroopOrganizationUIHeroInvenItem.ItemData _itemData = new TroopOrganizationUIHeroInvenItem.ItemData();

	#region private 멤버 변수
	/// <summary>
	/// Makes AvailableSaveArmy refuse a save while a request is waiting for its callback. Only the
	/// attack branch of RequestGuildBattleDeckSave sets it, and both callbacks clear it.
	/// </summary>
	bool _isBusy = false;
	#endregion

	public GuildBattleGuardDeckUI()
		: base(eUI.GuildBattleDeckSet)
	{

	}

	public override void OnInitialize()
	{
		base.OnInitialize();

		_ArmyInfo = TroopOrganizationInfo.Instance;
	}

	public override void OnOpen(params object[] parameters)
	{
		base.OnOpen();
		ResetUI();
	}

	void refreshGuildBattlePage()
	{
		// 길드전 방어덱 완료 후 이전 길드전 방어덱이 보여지면 어색하기에 길드ui를 리프레시 해준다.
		GuildUI guildUI = UIManager.Instance.FindPopup<GuildUI>(eUI.Guild);

		if (null != guildUI)
		{
			guildUI.refreshGuildBattlePage();
		}
	}

	void ResetUI()
	{
		SetupInventoryItems();	
		
		// Deck slot clicks go to OnClick_DeckSlotForGuildBattle, which removes the hero from that
		// slot.
		for (int i = 0; i < _heroSlots.Length; i++)
		{
			_heroSlots[i].SetClickCallback(OnClick_DeckSlotForGuildBattle);
		}

	}


	public void OnClick_CloseUI()
	{
		UIManager.Instance.ClosePopup(this);
		
		if (_ArmyType == eHeroDeckType.GuildBattleDefense)
		{
			UIManager.Instance.OpenGuildBattleGuardDeckUI();
		}
		else if (_ArmyType == eHeroDeckType.GuildBattleAttack)
		{
			UIManager.Instance.OpenGuildBattleMatchingUI();
		}
	}
	public override void OnRefreshUI()
	{
		base.OnRefreshUI();

		SetWorkDeckUIForGuild();
	}

	void SetWorkDeckUIForGuild()
	{
		// A null work deck leaves every slot image set up with null, and the score label stays
		// empty.
		InventoryDeck workDeck = _ArmyInfo.WorkDeck;

		HeroSlot heroData = null;
		for (int i = 0; i < _heroSlots.Length; ++i)
		{
			if (null != workDeck)
			{
				heroData = workDeck.GetInvenHero(i);

				// If the slot's hero is not in the inventory, a HeroSlot is built from the slot's
				// stored HeroID so the image still has something to show.
				if (null == heroData)
				{
					int heroID = 0;
					heroData = new HeroSlot();
					heroID = workDeck.GetSlot(i).HeroID;
					heroData.Set(heroID);
				}
			}
			else
			{
				heroData = null;
			}
			_heroSlots[i].Setup(heroData);
			_heroSlots[i].SetEnemy(false);
			_heroSlots[i].SetParent(eUI.TroopOrganization);
			_heroSlots[i].SetActive_SprLimitation(false);
		}
		SetStatForGuild(workDeck, ref _MyBattleScoreValue);
		setBuffIcons.HideAllIcon();
	}



	public void OnClick_SaveArmy()
	{		
		// hero slot clear.
		_ArmyInfo.OrigDeck.Clear();
		HeroPosInfoUIHeroBase.DuplicationCheck_HeroPos(_ArmyInfo.WorkDeck);
		string err;
		if (AvailableSaveArmy(out err))
		{
			StartCoroutine(RequestGuildBattleDeckSave());
		}
		else if (!string.IsNullOrEmpty(err))
		{			
			UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), err);
		}
	}
	//for 2DUI Page2 button  
	public void OpenGuardHeroPosUI()
	{
		UIManager.Instance.OpenHeroPosInfoUI(_ArmyType, 0);
	}


	public IEnumerator RequestGuildBattleDeckSave()
	{
		string err;
		// Checked again because the coroutine can be started on its own, and _isBusy may have
		// changed since the click.
		if (!AvailableSaveArmy(out err))
		{
			yield break;
		}

		InventoryDeck workDeck = _ArmyInfo.WorkDeck;

		if (_ArmyType == eHeroDeckType.GuildBattleDefense)
		{
			// The defense deck is sent together with the stronghold unit index chosen in the guild
			// battle selection data.
			GameServer.Instance.Request.request_GuildBattleSetDeck(workDeck, ns.Single<GameInfo>.Instance.GuildBattle.GuildBattleSelectUnitData._StrongHoldUnitIndex, (object data, eResType state) => {
				if (state == eResType.ERROR_SUCCESS)
				{
					if (CheckSaveDeckForGuild(workDeck, 0, out err))
					{
						
						InventoryDeck deck = ns.Single<GameInfo>.Instance.HeroDeck.GetDeck(_ArmyType, 0);
						// The local stored deck for this type is overwritten only after the server
						// reports success, so a failed request leaves it unchanged.
						deck.Copy(workDeck);

						_ArmyInfo.Save();

						UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), StringUtil.GetString("HeroDeck_Saved"));

						// Refreshes the guild UI so it does not keep showing the previous defense
						// deck.
						refreshGuildBattlePage();
					}
					else if (!string.IsNullOrEmpty(err))
					{
						UIManager.Instance.ErrorMessage(err);
					}
				}
				else
				{
				}
				_isBusy = false;
			});
			yield break;
		}
		else if (_ArmyType == eHeroDeckType.GuildBattleAttack)
		{
			_isBusy = true;
			GameServer.Instance.Request.request_SaveHeroDeck(workDeck, eHeroDeckType.GuildBattleAttack, (object data, eResType state) => {
				if (state == eResType.ERROR_SUCCESS)
				{

					InventoryDeck deck = ns.Single<GameInfo>.Instance.HeroDeck.GetDeck(_ArmyType, 0);
					deck.Copy(workDeck);

					_ArmyInfo.Save();
					// On the attack path, confirming the message box closes this popup.
					UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), StringUtil.GetString("HeroDeck_Saved"), () => { Close(); });
					
				}
				else
				{
				}
				_isBusy = false;
			});
			

		}

	}

	public void SetArmyInfo(eHeroDeckType type)
	{		
		// The scroll items read trooptype from this shared _itemData, so the inventory and the
		// deck agree on the deck type.
		_itemData.trooptype = type;
		_ArmyType = type;
		_ArmyInfo.SetupDeck(type);
	}

	bool AvailableSaveArmy(out string err)
	{
		err = null;

		// The checks run in a fixed order and only the first failure is reported: unchanged deck,
		// then no deck, then empty deck, then busy.
		bool isSaved = _ArmyInfo.IsSaved();
		if (isSaved)
		{
			err = StringUtil.GetString("HeroDeck_NoChangedHero");
			return false;
		}

		InventoryDeck deck = _ArmyInfo.WorkDeck;
		if (null == deck)
		{
			err = StringUtil.GetString("HeroDeck_NoDeckInfo");
			return false;
		}

		if (deck.IsEmpty())
		{
			err = StringUtil.GetString("HeroDeck_Empty");
			return false;
		}

		if (_isBusy)
		{
			err = StringUtil.GetString("Busy");
			return false;
		}

		return true;

	}

	void SetupInventoryItems()
	{
		SetUpHeroInvenScrollViewForGuild();
		RefreshUI();
	}

	void SetUpHeroInvenScrollViewForGuild()
	{
		List<HeroSlot> items = null;
		// The item count comes from the unsorted list and the item data from a sorted copy of the
		// same list, so both have the same length.
		items = ns.Single<GameInfo>.Instance.HeroInven.GetHeroList();
		_itemData.heroSlotList = GetHeroList_OrderByLevelDiscForGuild();
		
		_scrollView.SetItemData(_itemData);
		_scrollView.SetItemCount(items.Count, false);
		_scrollView.AddCustomEvent(ItemCustomNotifyCallbackForGuildBattle);
	}


	List<HeroSlot> GetHeroList_OrderByLevelDiscForGuild()
	{
		// guard deck 일때 inventory hero만 체크하도록
		if (_ArmyType != eHeroDeckType.GuildBattleDefense && ns.Single<GameInfo>.Instance.HeroInven.GetHeroList() == null)
		{
			return null;
		}
		else if(_ArmyType == eHeroDeckType.GuildBattleAttack && ns.Single<GameInfo>.Instance.HeroInven.GetAllHeroList() == null)
		{
			return null;
		}

		List<HeroSlot> origList = null;
		origList = ns.Single<GameInfo>.Instance.HeroInven.GetHeroList();

		if (null == origList)
		{
			return null;
		}

		// 정렬시킴.
		List<HeroSlot> sortedList = new List<HeroSlot>(origList);
		sortedList.Sort(new SortDisc_LevelForGuild());
		return sortedList;
	}
	public void ItemCustomNotifyCallbackForGuildBattle(object event_type_obj, object value_obj)
	{
		// The event arrives as a boxed int, so it is unboxed to int before the cast to the enum. A
		// direct cast to the enum would throw on the unboxing. The value is the clicked hero's ID.
		TroopOrganizationUIHeroInven.EventType event_type = (TroopOrganizationUIHeroInven.EventType)(int)event_type_obj;

		if (event_type == TroopOrganizationUIHeroInven.EventType.OnClick)
		{
			OnClick_InventorySlotForGuildBattle((int)value_obj);
		}
	}
	int FindSlot(HeroSlotImage_Long uiSlot)
	{
		if (null != uiSlot)
		{
			for (int i = 0; i < _heroSlots.Length; i++)
			{
				if (_heroSlots[i] == uiSlot)
				{
					return i;
				}
			}
		}
		// Returns -1 when the slot is null or is not one of _heroSlots.
		return -1;
	}

	public void OnClick_DeckSlotForGuildBattle(HeroSlotImage_Long slot)
	{
		int deckIndex = FindSlot(slot);
		UnregisterHero(deckIndex);
		if (_heroSlots[deckIndex] == null)
		{
			return;
		}

		if (_heroSlots[deckIndex] != null)
		{
			if (_ArmyType == eHeroDeckType.GuildBattleAttack || _ArmyType == eHeroDeckType.GuildBattleDefense)
			{
				_heroSlots[deckIndex].SetActive_SprLimitation(false);
			}
		}


	}

	public void OnClick_InventorySlotForGuildBattle(int HeroID)
	{
		HeroSlot invenSlot = ns.Single<GameInfo>.Instance.HeroInven.GetHero(HeroID);

		if (null == invenSlot)
		{
			return;
		}

		if (invenSlot.IsEmpty())
		{
			return;
		}

		InventoryDeck workDeck = _ArmyInfo.WorkDeck;

		// Clicking works as a toggle: a hero already in the deck is removed, and any other hero
		// goes into the first empty slot.
		int deckIndex = workDeck.FindSlot(invenSlot.HeroID);
		if (deckIndex >= 0)
		{
			UnregisterHero(deckIndex);
		}
		else
		{
			string err;
			int emptySlot = workDeck.GetEmptySlot();

			if (CheckAddDeckForGuild(workDeck, emptySlot, invenSlot, out err))
			{
				RegisterHero(invenSlot.HeroID, emptySlot);
			}
			else if (err.Length > 0)
			{
				UIManager.Instance.ErrorMessage(err);
			}
		}

	}

	bool CheckAddDeckForGuild(InventoryDeck deck, int deckIndex, HeroSlot invenSlot, out string err)
	{
		err = string.Empty;

		if (deck == null || invenSlot == null)
		{
			return false;
		}

		if (deckIndex < 0)
		{
			err = StringUtil.GetString("HeroDeck_NoEmptySlot");
			return false;
		}

		// Returns the duplicate error when the clicked hero's ID is already somewhere in the deck.
		if (deck.HasHero((int)invenSlot.HeroID))
		{
			err = StringUtil.GetString("HeroDeck_ExistSameHero");
			return false;
		}
		return true;
	}

	void RegisterHero(int heroID, int index)
	{		
		// A zero or negative hero ID is ignored. After the deck changes, the scroll items get
		// OnRefresh so their in-deck markers update.
		if (heroID > 0)
		{			
			SoundManager.Instance.PlayEffectSound("select", false);
			_ArmyInfo.WorkDeck.SetSlot((int)(heroID), index);
			RefreshUI();
			TroopOrganizationUIHeroInven.EventType event_type = TroopOrganizationUIHeroInven.EventType.OnRefresh;
			_scrollView.GetCustomEvent().Invoke(event_type, null);
		}
	}

	void UnregisterHero(int index)
	{
		InventoryDeckData slot = _ArmyInfo.WorkDeck.GetSlot(index);

		// An empty or missing slot does nothing, not even the sound or the refresh.
		if (null != slot && !slot.IsEmpty())
		{
			SoundManager.Instance.PlayEffectSound("select", false);
			_ArmyInfo.WorkDeck.ClearHero(index);
			RefreshUI();
			TroopOrganizationUIHeroInven.EventType event_type = TroopOrganizationUIHeroInven.EventType.OnRefresh;
			_scrollView.GetCustomEvent().Invoke(event_type, null);
			_heroSlots[index].SetActive_SprLimitation(false);
		}
	}

	bool CheckSaveDeckForGuild(InventoryDeck deck, int deckIndex, out string err)
	{
		err = null;

		if (deck == null)
		{
			err = StringUtil.GetString("HeroDeck_NoDeckInfo");
			return false;
		}

		// Counts the work deck through the singleton, not through the deck parameter.
		if (TroopOrganizationInfo.Instance.GetWorkDeckCount() <= 0)
		{
			err = StringUtil.GetString("Sys_Warning_NotHero");
			return false;
		}
		return true;
	}

	void SetStatForGuild(InventoryDeck deck, ref UILabel score)
	{
		int battleScore = 0;
		int invenHeroCount = 0;

		score.text = string.Empty;

		if (null != deck)
		{
			// Only heroes that resolve to a non-empty inventory hero are added. For example,
			// heroes with scores 1200 and 800 give NumberText(2000). With no heroes the label
			// stays blank rather than showing 0.
			for (int i = 0; i < deck.Count; ++i)
			{
				HeroSlot hero = deck.GetInvenHero(i);
				if (null != hero && !hero.IsEmpty())
				{
					invenHeroCount++;
					battleScore += hero.BattleScore;
				}
			}
		}

		if (invenHeroCount > 0)
		{
			score.text = StringUtil.NumberText(battleScore);
			
		}

	}
}
