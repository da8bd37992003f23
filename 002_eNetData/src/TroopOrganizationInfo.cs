/*
 * Keeps a singleton, found in the scene, that holds two copies of a hero deck. SetupDeck copies
 * the chosen deck type from GameInfo into both the original and the working deck. Edits go to
 * WorkDeck, IsSaved compares the two, and Save copies the working deck over the original.
 * GetWorkDeckCount counts the working slots that hold a hero.
 */
using UnityEngine;

public class TroopOrganizationInfo : MonoBehaviour
{
	public static TroopOrganizationInfo _instance;
	public bool isfairMode;

	public InventoryDeck OrigDeck { get { return _origDeck; } }

	public InventoryDeck WorkDeck { get { return _workDeck; } }

	public InventoryDeck GetDeck(eHeroDeckType type)
	{
		return ns.Single<GameInfo>.Instance.HeroDeck.GetDeck((int)type, 0);
	}
	InventoryDeck _origDeck = new InventoryDeck();
	InventoryDeck _workDeck = new InventoryDeck();

	public static TroopOrganizationInfo Instance
	{
		get
		{
			if(null == _instance)
			{
				// The lookup happens only on first access. If no instance is in the scene it logs
				// and returns null, and retries on the next access.
				_instance = FindObjectOfType(typeof(TroopOrganizationInfo)) as TroopOrganizationInfo;
				
				if(null == _instance)
				{
					NSDebug.DebugLog("Fail to get TroopOrganizationInfo Instance");	
				}
			}
			return _instance;
		}
	}

	public void SetupDeck(eHeroDeckType type)
	{
		InventoryDeck orig = new InventoryDeck();
		// The duplicate position check runs on the live GameInfo deck before copying, and again on
		// each copy.
		HeroPosInfoUIHeroBase.DuplicationCheck_HeroPos( GetDeck(type) );
		orig.Copy(GetDeck(type));

		if(null != orig)
		{
			_origDeck.Copy(orig);
			_workDeck.Copy(orig);
			HeroPosInfoUIHeroBase.DuplicationCheck_HeroPos( _origDeck );
			HeroPosInfoUIHeroBase.DuplicationCheck_HeroPos( _workDeck );
		}
	}

	public bool IsSaved()
	{
		return _workDeck.IsPerfectlyEqual(_origDeck);
	}

	public void Save()
	{
		_origDeck.Copy(_workDeck);
	}

	public int GetWorkDeckCount()
	{
		if(WorkDeck == null)
		{
			return 0;
		}

		int count = 0;

		for(int i = 0; i < WorkDeck.Count; i++)
		{

			// A slot with no inventory hero is counted only in fair mode, and only when
			// all_GetHero finds a non-empty hero for the slot's HeroID. Any slot reaching the
			// check below counts only when its HeroID is nonzero.
			HeroSlot heroSlot = WorkDeck.GetInvenHero(i);
			if(heroSlot == null)
			{
				if(isfairMode)
				{
					if(ns.Single<GameInfo>.Instance.HeroInven.all_GetHero(WorkDeck.GetSlot(i).HeroID) == null)
					{
						continue;
					}
					else
					{
						heroSlot = ns.Single<GameInfo>.Instance.HeroInven.all_GetHero(WorkDeck.GetSlot(i).HeroID);
						
						if(heroSlot.IsEmpty())
						{
							continue;
						}
					}
				}
				else
				{
					continue;
				}
			}
			
			if(heroSlot.HeroID != 0)
				count++;
			
		}
		return count;
	}
}
