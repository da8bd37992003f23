/*
 * Popup for arranging where heroes stand in a deck. Setup writes the static deck type and number
 * that GetWorkDeck reads to choose the deck. Closing writes each hero's slot and x/y position back
 * to that deck before the popup closes. Closing happens by call or when the tutorial's close touch
 * finishes.
 */
using System;
using UnityEngine;

public class HeroPosInfoUI : wUIDialog
{
	/// <summary>
	/// Static, so values from the last Setup stay in effect for later opens until Setup is called
	/// again.
	/// </summary>
	public static int DeckNum = 0;
	public static eHeroDeckType HeroDeckType = eHeroDeckType.None;

	public HeroPosInfoUIMap map = null;
	public HeroPosInfoUIHeroes heroes = null;

	public static InventoryDeck GetWorkDeck()
	{
		InventoryDeck workDeck = null;
		switch (HeroDeckType)
		{
		case eHeroDeckType.ConquestAttack:
			workDeck = ns.Single<GameInfo>.Instance.Conquest.AttackDeckSetting.WorkDeck;
			break;
		case eHeroDeckType.Colosseum:
			// For colosseum, a deck number other than 1 or 2 yields null, and SaveHeroPosData then
			// saves nothing.
			if (DeckNum == 1)
			{
				workDeck = ns.Single<GameInfo>.Instance.Colosseum.FirstDeckSettingData.WorkDeck;
			}
			else if (DeckNum == 2)
			{
				workDeck = ns.Single<GameInfo>.Instance.Colosseum.SecondDeckSettingData.WorkDeck;
			}
			break;
		default:
			workDeck = TroopOrganizationInfo.Instance.WorkDeck;
			break;
		}

		if (workDeck == null)
		{
			NSDebug.DebugLog("InventoryDeck workDeck == null");
		}

		return workDeck;
	}
	
	public void Awake()
	{

	}
	
	public HeroPosInfoUI() : base(eUI.HeroPosInfo) {}
	
	public void Setup (eHeroDeckType troopType, int deckNum = 0)
	{
		HeroDeckType = troopType;
		DeckNum = deckNum;
	}
	
	public override void OnOpen(params object[] parameters)
	{
		base.OnOpen();
		
		map.CreateMap ();
	}
	
	void Update()
	{
		// Polled every frame, so the tutorial close step both saves and closes the popup.
		if (Tutorial.IsTouchActionFinished (TutorialAction.eEventTouchType.HeroPosInfoUI_Close))
		{
			CloseUI();
		}
	}
	
	public override void Initialize()
	{
		base.Initialize();
	}
	
	public void SetHeroPosInfo()
	{
		map.RefeshHeroes ();
	}
	
	public void SaveHeroPosData()
	{
		InventoryDeck workDeck = GetWorkDeck();
		if (workDeck == null)
		{
			return;
		}
		
		foreach (HeroPosInfoUIHero info in heroes.HeroList)
		{
			GetWorkDeck().SetSlot (info.baseHero.id16, info.baseHero.data_slot, info.baseHero.position.x, info.baseHero.position.y);
		}
	}

	public void CloseUI()
	{
		SaveHeroPosData ();
		UIManager.Instance.ClosePopup (this);
	}
}
