/*
 * Builds the hero list for the position screen from the working deck and keeps the equipped heroes
 * by slot. LoadHeroData reads deck slots 0 to 4, resolves each hero from the inventory, records
 * its grid position and makes one icon per deck slot, keyed by that slot index. CreateHeroes then
 * turns up to five of those entries into HeroPosInfoUIHero objects bound to their icons and equips
 * each one into the slot array. Because CreateHeroes looks up icons by data_slot, LoadHeroData
 * must run first on the same data. Equip, Unequip, GetHero and HasEquipped all work on that slot
 * array through Replace.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HeroPosInfoUIHeroes : MonoBehaviour
{
	public GameObject _prefabHeroIcon;
	
	/// <summary>
	/// The array is indexed by the slot's integer value minus one. It is allocated on the first
	/// Replace with a slot other than None and stays null until then; GetHero and HasEquipped
	/// return null or false in that case.
	/// </summary>
	private HeroPosInfoUIHero[] _heroes;

	/// <summary>
	/// One deck entry gathered by LoadHeroData. data_slot is the deck index and also the key into
	/// _heroIconList; x and y are grid cells.
	/// </summary>
	public struct HeroData
	{
		public int x;
		public int y;
		public int id;
		public UIAtlas iconAtlas;
		public string  iconName;
		public string  name;
		public string  des;
		public int slot;
		public int data_slot;
		public HeroSlot heroSlot;
	}

	public List<HeroData> HeroDataList
	{
		get
		{
			return _heroDataList;
		}
	}

	public List<HeroPosInfoUIHero> HeroList
	{
		get
		{
			return _heroList;
		}
	}

	private List<HeroData> _heroDataList = new List<HeroData>();
	
	private List<HeroPosInfoUIHero> _heroList = new List<HeroPosInfoUIHero>();
	
	/// <summary>
	/// MakeHeroIcon fills this dictionary, keyed by deck slot index, and LoadHeroData clears it
	/// first.
	/// </summary>
	private Dictionary<int,HeroPosInfoUIIcon> _heroIconList = new Dictionary<int, HeroPosInfoUIIcon>();

	private static bool EndsWithHeroInfoList (string s)
	{
		return s.ToLower().EndsWith("heroinfolist");
	}

	public void ClearHeroData()
	{
		if (_heroDataList == null)
		{
			_heroDataList = new List<HeroData>();
		}
		else if (_heroDataList.Count > 0)
			_heroDataList.Clear();
	}

	public void ClearHero()
	{
		if (_heroList == null)
		{
			_heroList = new List<HeroPosInfoUIHero>();
		}
		else if (_heroList.Count > 0)
			_heroList.Clear ();
	}

	public void CreateHeroes()
	{
		if (_heroDataList == null || _heroList == null) return;

		// GetComponent returns the first HeroPosInfoUIHeroes on this GameObject, which is this one
		// unless several are attached. Equipping goes through that component.
		HeroPosInfoUIHeroes es = GetComponent<HeroPosInfoUIHeroes>();
		if( es == null )
			es = gameObject.AddComponent<HeroPosInfoUIHeroes>();

		// Heroes get equip slots One..Five in list order; any extra is logged and skipped.
		int index = (int)HeroPosInfoUIHeroBase.Slot.One;
		foreach (var item in HeroDataList)
		{
			if (index < (int)(HeroPosInfoUIHeroBase.Slot.Five + 1))
			{
				
				HeroPosInfoUIHeroBase data = new HeroPosInfoUIHeroBase();

				HeroPosInfoUIHero hero = new HeroPosInfoUIHero(index, data);
				hero.baseHero.iconAtlas = item.iconAtlas; 
				hero.baseHero.iconName =  item.iconName; 
				hero.baseHero.slot = (HeroPosInfoUIHeroBase.Slot)index;
				hero.baseHero.name =  item.name; 
				hero.baseHero.description =  string.Empty; 
				hero.baseHero.id16 =  item.id; 
				hero.baseHero.position.x = item.x;
				hero.baseHero.position.y = item.y;
				hero.baseHero.data_slot = item.data_slot;
				hero.quality = HeroPosInfoUIHero.Quality.Broken;				
				// This throws KeyNotFoundException when no icon was made for data_slot.
				// LoadHeroData adds the icon and the HeroData for the same index together.
				hero.baseHero.icon =  _heroIconList[item.data_slot];

				HeroList.Add(hero);

			
				index++;
			}
			else
			{
				NSDebug.DebugLog("최대 슬롯 갯수보다 많습니다.");
			}
		}

		foreach (var item in _heroList)
		{		
			// The previous occupant that Equip returns is ignored, so running CreateHeroes again
			// overwrites whatever the slots held.
			es.Equip(item);
		}

	}

	public void LoadHeroData()
	{
		if (_heroDataList == null)
			return;

		if (_heroIconList == null)
			return;

		_heroIconList.Clear ();
		
		HeroPosInfoUIHeroBase.DuplicationCheck_HeroPos(HeroPosInfoUI.GetWorkDeck());

		// Empty deck slots and heroes not found in the inventory are skipped. The list can
		// therefore hold fewer than five entries, with gaps in data_slot (for example 0, 2, 3).
		for (int i = 0; i < 5; i++)
		{			
			InventoryDeckData slot = HeroPosInfoUI.GetWorkDeck().GetSlot(i);

			if (slot == null) continue;

			HeroData hd = new HeroData();
			hd.data_slot = i;
			hd.x = slot.PosX;
			hd.y = slot.PosY;
			
			HeroSlot h2 = ns.Single<GameInfo>.Instance.HeroInven.all_GetHero(slot.HeroID);						
			if(h2 == null) continue;

			hd.name = h2.HeroName;
			hd.id = h2.HeroID;
			hd.heroSlot = h2;

			MakeHeroIcon(h2,i);

			hd.des = h2.Level.ToString();
			HeroDataList.Add(hd);			
		}
	}

	
	/// <summary>
	/// 영웅 교체하고, 교체 영웅 반환
	/// </summary>
	public HeroPosInfoUIHero Replace (HeroPosInfoUIHeroBase.Slot slot, HeroPosInfoUIHero hero)
	{
		// A hero whose own slot differs from the target is refused and returned unchanged.
		// Otherwise it is stored and the previous occupant is returned. A null hero clears the
		// slot. Slot None logs a warning and hands the hero back.
		HeroPosInfoUIHeroBase h = (hero != null) ? hero.baseHero : null;
		
		if (slot != HeroPosInfoUIHeroBase.Slot.None)
		{
			if (h != null && h.slot != slot)
			{
				return hero;
			}
			
			if (_heroes == null) 
			{
				// The array gets Five+1 entries, one more than slots 1..5 use.
				int count = (int)HeroPosInfoUIHeroBase.Slot.Five + 1;
				_heroes = new HeroPosInfoUIHero[count];
			}
			
			HeroPosInfoUIHero ret = _heroes[(int)slot-1];
			
			_heroes[(int)slot-1] = hero;
			
			return ret;
		}

		if (hero != null)
		{
			NSDebug.DebugLogWarning("Can't equip \"" + hero.name + "\" because it doesn't specify an hero slot");
		}
		return hero;
	}

	/// <summary>
	/// 영웅 할당()
	/// </summary>
	public HeroPosInfoUIHero Equip (HeroPosInfoUIHero hero)
	{
		
		if (hero != null)
		{
			HeroPosInfoUIHeroBase baseHero = hero.baseHero;
			
			if (baseHero != null)
			{
				return Replace(baseHero.slot, hero);
			}
			else
			{
				NSDebug.DebugLogWarning("Can't resolve the hero ID of " + hero.baseHeroID);
			}
		}
		return hero;
	}

	/// <summary>
	/// 영웅 해체
	/// </summary>
	public HeroPosInfoUIHero Unequip (HeroPosInfoUIHero hero)
	{
		if (hero != null)
		{
			HeroPosInfoUIHeroBase baseHero = hero.baseHero;
			// This clears the hero's slot even if another hero is stored there, and returns
			// whatever was there.
			if (baseHero != null) return Replace(baseHero.slot, null);
		}
		return hero;
	}

	/// <summary>
	/// 영웅 해체
	/// </summary>
	public HeroPosInfoUIHero Unequip (HeroPosInfoUIHeroBase.Slot slot)
	{
		return Replace(slot, null);
	}

	/// <summary>
	/// 할당된 영웅 체크
	/// </summary>
	public bool HasEquipped (HeroPosInfoUIHero hero)
	{
		if (_heroes != null)
		{
			for (int i = 0, imax = _heroes.Length; i < imax; ++i)
			{
				// Entries are compared by reference. Once the array exists, passing null returns
				// true if any entry is empty.
				if (_heroes[i] == hero) return true;
			}
		}
		return false;
	}

	/// <summary>
	/// 해당 영웅 슬롯정보 반환
	/// </summary>
	/// <returns>The hero.</returns>
	/// <param name="slot">Slot.</param>
	public HeroPosInfoUIHero GetHero (HeroPosInfoUIHeroBase.Slot slot)
	{
		if (slot != HeroPosInfoUIHeroBase.Slot.None)
		{
			int index = (int)slot - 1;

			if (_heroes != null && index < _heroes.Length)
			{
				return _heroes[index];
			}
		}
		return null;
	}

	/// <summary>
	/// 영웅 아이콘 생성
	/// </summary>
	/// <param name="slot">Slot.</param>
	/// <param name="index">Index.</param>
	private void MakeHeroIcon(HeroSlot slot, int index)
	{
		GameObject eqUi = GameObject.Instantiate(_prefabHeroIcon, new Vector3(0,0,0), Quaternion.identity) as GameObject;

		eqUi.transform.parent = this.transform;
		eqUi.transform.localPosition = new Vector3(0,0,0);
		eqUi.transform.localScale = new Vector3(1,1,1);

		HeroPosInfoUIIcon HeroIcon = eqUi.GetComponent<HeroPosInfoUIIcon>();
		// Dictionary.Add throws on a repeated index, which is why LoadHeroData clears the
		// dictionary before the loop.
		_heroIconList.Add(index, HeroIcon);

		HeroPosInfoUIIcon HeroIcons = _heroIconList[index];

		if (HeroIcons != null)
		{			
			HeroIcons.SetHero(slot, 0);			
		}


	}


}
