/*
 * Lets the player edit the two colosseum troops. On open it calls SetupWorkDeck on both troop
 * settings, shows troop 1 and sizes the hero inventory scroll view. Clicking an inventory hero
 * adds it to the first empty slot of the current troop's WorkDeck, or removes it if that deck
 * already holds it. Clicking a deck slot image removes its hero. Each change redraws the slot
 * images, battle score and set-buff icons from the WorkDeck and refreshes the scroll view. Saving
 * sends both WorkDecks to the server and, on success, marks both settings saved; closing with
 * unsaved changes asks first.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using eNetData.Common;
using JsonFx.Json;

/// <summary>
/// One row of slot images serves both troops; curTroop and _deckData choose which troop's WorkDeck
/// it shows and edits.
/// </summary>
public class ColosseumDeckSettingUI : wUIPopup {
	public UILabel _myBattleTitle;
	public UILabel _myBattleScore;
	/// <summary>
	/// One anchor per deck slot: image i always displays WorkDeck slot i, so anchor order must
	/// follow deck slot order.
	/// </summary>
	public GameObject[] _heroPos;
	public UIButton _saveButton;
	public SetBuffIconController setBuffIcons;

    /// <summary>
    /// Kept parallel to _heroPos: a null entry stands for a null anchor, so index i always matches
    /// anchor i and deck slot i.
    /// </summary>
    private List<HeroSlotImage_Long> _heros = new List<HeroSlotImage_Long>();
	/// <summary>
	/// True while a save is in flight; AvailableSave rejects saving while it is set.
	/// </summary>
	private bool _isBusy;

	private GameObject _itemPrefab;

    #region init UI
    public UILabel _title;
    public UIButton _firstDeckButton;
    public UIButton _secondDeckButton;
    public UIInfiniteScrollView _scrollView;
    #endregion

    private ColosseumDeckSetting _deckData = null;

    /// <summary>
    /// Current troop, 1 or 2. It stops the already shown tab from reloading and is passed to the
    /// hero position popup.
    /// </summary>
    private int curTroop;

	public ColosseumDeckSettingUI()
		: base(eUI.ColosseumDeckSettingUI)
	{}
	
	public override void OnInitialize()
	{
		base.OnInitialize();

		// Cleared so entries from an earlier initialize are not kept and indices restart at 0.
		_heros.Clear();

		// The prefab is loaded once and cached for later initializations.
		if (_itemPrefab == null)
		{
			_itemPrefab = Resources.Load("Prefabs/NGUI_Prefabs/HeroItem_Long") as GameObject;
		}

		if (_heroPos != null)
		{
			for (int i = 0; i < _heroPos.Length; i++)
			{
				HeroSlotImage_Long ui = null;

				GameObject go = _heroPos[i];
				if (go != null)
				{
					GameObject _item = GameObject.Instantiate(_itemPrefab) as GameObject;
					// Scale and position are reset after parenting so the item sits centred on its
					// anchor at unit scale.
					_item.transform.parent = go.transform;
					_item.transform.localScale = Vector3.one;
					_item.transform.localPosition = Vector3.zero;

					ui = _item.GetComponent<HeroSlotImage_Long>();
					if (ui != null)
					{
						ui.SetEnemy(false);
						ui.SetSortOrder(20);
						// A click on a slot image comes back to OnClick_DeckSlot, which removes
						// that slot's hero.
						ui.SetClickCallback(OnClick_DeckSlot);
					}
				}

				// Added even when null so that the index stays aligned with the anchor.
				_heros.Add(ui);
			}
		}
	}

    public override void OnOpen(params object[] parameters)
    {
        base.OnOpen();

        // Both troops are prepared before anything is shown, because registering checks both
        // WorkDecks for the same hero.
        ns.Single<GameInfo>.Instance.Colosseum.FirstDeckSettingData.SetupWorkDeck();
        ns.Single<GameInfo>.Instance.Colosseum.SecondDeckSettingData.SetupWorkDeck();
        
        // ShowFirstDeck sets _deckData; the click handlers read it without a null check, so it
        // must run first.
        ShowFirstDeck();

        if(_scrollView != null)
        {
            int invenHeroCount = ns.Single<GameInfo>.Instance.HeroInven.HeroCount;
            // One scroll view item per inventory hero.
            _scrollView.SetItemCount(invenHeroCount, false);
        }
    }

    private void SetWorkDeck(int troopNum = 1)
    {
        // The troop is chosen in the shared colosseum data, and its current setting is cached here
        // so later edits go to that troop's WorkDeck.
        curTroop = troopNum;
        ns.Single<GameInfo>.Instance.Colosseum.SetCurDeckSettingData(troopNum);
        _deckData = ns.Single<GameInfo>.Instance.Colosseum.CurDeckSettingData;
    }

    public void OnClick_ShowFirstCeck()
    {
        // Does nothing when troop 1 is already shown; the second-troop handler below does the same
        // for troop 2.
        if (curTroop != 1)
            ShowFirstDeck();
    }

    public void OnClick_ShowSecondCeck()
    {
        if (curTroop != 2)
            ShowSecondDeck();
    }

    private void ShowFirstDeck()
    {
        if (_firstDeckButton != null)
        {
            // The button of the shown troop gets "btn_015" and the other button gets "btn_017";
            // ShowSecondDeck swaps them.
            _firstDeckButton.normalSprite = "btn_015";
        }
        if (_secondDeckButton != null)
        {
            _secondDeckButton.normalSprite = "btn_017";
        }
        if (_title != null)
        {
            // The title is the "Colosseum_Troop" format string filled with the troop number.
            _title.text = StringUtil.GetString("Colosseum_Troop", "1", null,null,null);
        }

        SetWorkDeck(1);
        RefreshUI();
    }

    private void ShowSecondDeck()
    {
        if (_firstDeckButton != null)
        {
            _firstDeckButton.normalSprite = "btn_017";
        }
        if (_secondDeckButton != null)
        {
            _secondDeckButton.normalSprite = "btn_015";
        }
        if (_title != null)
        {
            _title.text = StringUtil.GetString("Colosseum_Troop", "2", null, null, null);
        }

        SetWorkDeck(2);
        RefreshUI();
    }


	public override void OnRefreshUI()
	{
		base.OnRefreshUI();

		SetWorkDeckUI();
	}

	private void SetWorkDeckUI()
	{
        // Stays silent until a troop has been selected.
        if (_deckData == null)
        {
            return;
        }

        InventoryDeck _deck = _deckData.WorkDeck;

		HeroSlot invenHero = null;
		// For each image, the inventory hero in that deck slot is used. With no WorkDeck, every
		// image is set up with null.
		for (int i = 0; i < _heros.Count; i++)
		{
			if (_deck != null)
			{
				invenHero = _deck.GetInvenHero(i);
                if (invenHero == null)
                {
                    int heroId = 0;
                    // The slot has no inventory hero, so a fresh HeroSlot is built from the slot's
                    // stored HeroID for the image to show.
                    invenHero = new HeroSlot();
                    heroId = _deck.GetSlot(i).HeroID;
                    invenHero.Set(heroId);
                }
			}
			else
			{
				invenHero = null;
			}
			_heros[i].Setup(invenHero, false);
			_heros[i].SetEnemy(false);
		}

		SetStat(_deck, ref _myBattleScore);

        setBuffIcons.Setup(_deck);
	}

    /// <summary>
    /// 전투력
    /// </summary>
    private void SetStat(InventoryDeck deck, ref UILabel score)
    {
        // Sums BattleScore over the non-empty inventory heroes. The label stays blank unless at
        // least one hero counted, so an empty deck shows nothing rather than 0. Example: two
        // heroes at 1200 and 800 show NumberText(2000).
        int battleStat = 0;
        int heroCount = 0;
        score.text = string.Empty;
        if (deck != null)
        {
            for (int i = 0; i < deck.Count; i++)
            {
                HeroSlot invenHero = deck.GetInvenHero(i);
                if (invenHero != null &&
                    !invenHero.IsEmpty())
                {
                    heroCount++;
                    battleStat += invenHero.BattleScore;
                }
            }
        }

        if (heroCount > 0)
        {
            score.text = StringUtil.NumberText(battleStat);
        }
    }

    private void UpdateInvenHeroes()
    {
		if (_scrollView != null)
		{
			// Asks the scroll view to refresh its items after the deck changed.
			_scrollView.SendCustomEvent("refresh", null);
		}
    }

    /// <summary>
    /// Matches the image by reference and returns its index, or -1 for null or an image not in
    /// _heros.
    /// </summary>
    private int FindSlot(HeroSlotImage_Long uiSlot)
    {
        if (uiSlot != null)
        {
            for (int i = 0; i < _heros.Count; i++)
            {
                if (_heros[i] == uiSlot)
                {
                    return i;
                }
            }
        }

        return -1;
    }

    /// <summary>
    /// Checks, in this order: the current WorkDeck exists; the inventory hero at invenIndex exists
    /// and is not empty; its HeroID is in neither troop's WorkDeck; the current deck has an empty
    /// slot. The first failure sets err to a localized message and returns false with the outputs
    /// left at null and -1. A hero may therefore sit in only one of the two troops.
    /// </summary>
    public bool AvailableRegisterDeck(int invenIndex, out HeroSlot invenHero, out InventoryDeckData deckSlot, out int deckSlotIndex, out string err)
    {
        err = null;
        invenHero = null;
        deckSlot = null;
        deckSlotIndex = -1;

        InventoryDeck _deck = _deckData.WorkDeck;
		InventoryDeck _firstDeck = ns.Single<GameInfo>.Instance.Colosseum.FirstDeckSettingData.WorkDeck;
		InventoryDeck _secondDeck = ns.Single<GameInfo>.Instance.Colosseum.SecondDeckSettingData.WorkDeck;

        if (_deck == null)
        {
            err = StringUtil.GetString("HeroDeck_NoDeckInfo", null, null, null, null);
            return false;
        }

        HeroSlot _invenHero = ns.Single<GameInfo>.Instance.HeroInven.GetHeroAt(invenIndex);
        if (_invenHero == null ||
            _invenHero.IsEmpty())
        {
            err = StringUtil.GetString("HeroDeck_NoHeroInfo", null, null, null, null);
            return false;
        }


		// 중복 확인
		if (_firstDeck.HasHero(_invenHero.HeroID) || _secondDeck.HasHero(_invenHero.HeroID))
		{
			err = StringUtil.GetString("HeroDeck_ExistSameHero", null, null, null, null);
			return false;
		}

        int slotIndex = _deck.GetEmptySlot();
        // GetEmptySlot returns a negative index when the deck is full.
        if (slotIndex < 0)
        {
            err = StringUtil.GetString("HeroDeck_NoEmptySlot", null, null, null, null);
            return false;
        }

        InventoryDeckData _deckSlot = _deck.GetSlot(slotIndex);
        if (_deckSlot == null)
        {
            err = StringUtil.GetString("HeroDeck_NoEmptySlot", null, null, null, null);
            return false;
        }

        invenHero = _invenHero;
        deckSlot = _deckSlot;
        deckSlotIndex = slotIndex;
        return true;
    }

    private void RegisterDeck(int invenIndex)
    {
        string warning = null;
        HeroSlot invenHero = null;
        InventoryDeckData deckSlot = null;
        int deckSlotIndex = -1;

        if(!AvailableRegisterDeck(invenIndex, out invenHero, out deckSlot, out deckSlotIndex, out warning))
        {
            // A failed check with a message shows it in a one-button box.
            if (!string.IsNullOrEmpty(warning))
            {
                UIManager.Instance.OpenMessageBox1(
                    StringUtil.GetString("Ok", null, null, null, null),
                    warning,
                    null);
            }
            return;
        }

        if (invenHero == null || deckSlot == null)
        {
            return;
        }

        // Only the slot's HeroID is written; the slot's other fields are left as they are.
        deckSlot.HeroID = invenHero.HeroID;

        // The slots and score are redrawn first, then the inventory list, so both reflect the new
        // assignment.
        SetWorkDeckUI();

        UpdateInvenHeroes();

        SoundManager.Instance.PlayEffectSound("select", false);
    }

    private void UnregisterHero(int index)
    {
        InventoryDeck _deck = _deckData.WorkDeck;
        if (_deck == null)
        {
            return;
        }

        InventoryDeckData ddata = _deckData.WorkDeck.GetSlot(index);
        // Only a non-empty slot is cleared, so clicking an empty image plays no sound and changes
        // nothing.
        if (ddata != null &&
            !ddata.IsEmpty())
        {
            SoundManager.Instance.PlayEffectSound("select", false);
            _deck.ClearHero(index);

            RefreshUI();
            UpdateInvenHeroes();
        }
    }

    public void OnClick_InvenSlot(int invenIndex)
    {
        InventoryDeck _deck = _deckData.WorkDeck;
        if (_deck == null)
        {
            return;
        }

        HeroSlot invenHero = ns.Single<GameInfo>.Instance.HeroInven.GetHeroAt(invenIndex);
        if (invenHero == null || invenHero.IsEmpty())
        {
            return;
        }

        // A hero held by the other troop also takes this branch and is rejected by the duplicate
        // check in AvailableRegisterDeck.
        if (!_deck.HasHero(invenHero.HeroID))
        {
            RegisterDeck(invenIndex);
        }
        else
        {
            // The hero is already in this troop, so its slot is found by HeroID and cleared; this
            // makes the inventory click a toggle.
            int OnClick_DeckSlotIndex = _deck.FindSlot(invenHero.HeroID);
            UnregisterHero(OnClick_DeckSlotIndex);
        }
    }

    public void OnClick_DeckSlot(HeroSlotImage_Long slot)
    {
        int OnClick_DeckSlotIndex = FindSlot(slot);
        UnregisterHero(OnClick_DeckSlotIndex);
    }

    private bool AvailableSave(out string err)
    {
        err = null;

        ColosseumDeckSetting _firstData = ns.Single<GameInfo>.Instance.Colosseum.FirstDeckSettingData;
        ColosseumDeckSetting _secondData = ns.Single<GameInfo>.Instance.Colosseum.SecondDeckSettingData;

        // Rejects a save when both troops are already saved, when troop 1's WorkDeck is empty, or
        // while a save is running. Troop 2 may be saved empty.
        if(_firstData.IsSaved() && _secondData.IsSaved())
        {
            err = StringUtil.GetString("HeroDeck_NoChangedHero", null, null, null, null);
            return false;
        }

        if (_firstData == null || _secondData == null)
        {
            err = StringUtil.GetString("HeroDeck_NoDeckInfo", null, null, null, null);
            return false;
        }
        if(_firstData.WorkDeck.IsEmpty())
        {
            err = StringUtil.GetString("HeroDeck_Empty", null, null, null, null);
            return false;
        }

        if (_isBusy)
        {
            err = StringUtil.GetString("Busy", null, null, null, null);
            return false;
        }

        return true;
    }

    public void OnClick_Save()
    {
        // DuplicationCheck_HeroPos is run on both WorkDecks before validation and the request.
        HeroPosInfoUIHeroBase.DuplicationCheck_HeroPos(ns.Single<GameInfo>.Instance.Colosseum.FirstDeckSettingData.WorkDeck);
        HeroPosInfoUIHeroBase.DuplicationCheck_HeroPos(ns.Single<GameInfo>.Instance.Colosseum.SecondDeckSettingData.WorkDeck);

		string err;
		if (AvailableSave(out err))
		{
			// The request runs in a coroutine; a failed check with a message shows it instead.
			StartCoroutine(RequestColosseumDeckSave());
		}
		else if (!string.IsNullOrEmpty(err))
		{
			UIManager.Instance.OpenMessageBox1(
				StringUtil.GetString("Ok", null, null, null, null),
				err,
				null);
		}
    }

    public void OnClick_HeroPosition()
    {
        UIManager.Instance.OpenHeroPosInfoUI(eHeroDeckType.Colosseum,curTroop);
    }

	public IEnumerator RequestColosseumDeckSave()
	{
		string err;
		// The AvailableSave check is repeated here; a failure ends the coroutine without a
		// message.
		if (!AvailableSave(out err))
		{
			yield break;
		}

		_isBusy = true;

		List<InventoryDeck> _decks = new List<InventoryDeck>();
        ColosseumDeckSetting firstDeckData = ns.Single<GameInfo>.Instance.Colosseum.FirstDeckSettingData;
        ColosseumDeckSetting secondDeckData = ns.Single<GameInfo>.Instance.Colosseum.SecondDeckSettingData;
		// The list holds troop 1's WorkDeck, then troop 2's.
		_decks.Add(firstDeckData.WorkDeck); _decks.Add(secondDeckData.WorkDeck);

		GameServer.Instance.Request.request_SaveHeroDeck(_decks, eHeroDeckType.Colosseum, (data, state) =>
				{
					// Only on success are both settings marked saved and the entire-deck popup
					// refreshed. The popup closes only after the user dismisses the confirmation;
					// other states show nothing.
					if (state == eResType.ERROR_SUCCESS)
					{
                        firstDeckData.Save();
                        secondDeckData.Save();
						UIManager.Instance.RefreshUI(eUI.ColosseumEntireDeckUI);
						UIManager.Instance.OpenMessageBox1(
							StringUtil.GetString("Ok", null, null, null, null),
							StringUtil.GetString("HeroDeck_Saved", null, null, null, null),
							delegate(){
								Close();
							});
					}

					_isBusy = false;
				});

		_isBusy = false;
	}

    public void OnClick_Close()
    {
        ColosseumDeckSetting _firstData = ns.Single<GameInfo>.Instance.Colosseum.FirstDeckSettingData;
        ColosseumDeckSetting _secondData = ns.Single<GameInfo>.Instance.Colosseum.SecondDeckSettingData;

        // Closes at once when both troops are saved. Otherwise a two-button box asks, and only its
        // confirm callback closes the popup.
        if (_firstData.IsSaved() && _secondData.IsSaved())
        {
            Close();           
        }
        else
        {
            UIManager.Instance.OpenMessageBox2(
                            StringUtil.GetString("Ok", null, null, null, null),
                            StringUtil.GetString("HeroDeck_NotSavedDeckCloseAsk", null, null, null, null),
                            delegate()
                            {
                                Close();
                            },
                            delegate()
                            {
                                //Cancel -> 아무 일도 안 일어난다.
                            });
        }  
    }

}
