using UnityEngine;
using System.Collections.Generic;

public class HeroPosInfoUIMap : MonoBehaviour
{    
	/// <summary>
	/// 영웅 목록
	/// </summary>
	public HeroPosInfoUIHeroes heroes;
	/// <summary>
	/// 갯수
	/// </summary>
	public int maxItemCount = 15;
	/// <summary>
	/// 열
	/// </summary>
	public int maxRows = 3;
	/// <summary>
	/// 행
	/// </summary>
	public int maxColumns = 5;
	/// <summary>
	/// 영웅 간격
	/// </summary>
	public int spacing = 120;
	/// <summary>
	/// 패딩
	/// </summary>
	public int padding = 10;
	/// <summary>
	/// 슬롯 템플릿
	/// </summary>
	public GameObject template;


	private List<HeroPosInfoUIHero>		_heroList = new List<HeroPosInfoUIHero>();
	private List<HeroPosInfoUIMapSlot>	_mapSlotList = new List<HeroPosInfoUIMapSlot>();

	UISprite _background;

	/// <summary>
	/// 영웅 리스트
	/// </summary>
	public List<HeroPosInfoUIHero> heroList
	{
		get
		{
			while (_heroList.Count < maxItemCount) _heroList.Add(null);
			return _heroList;
		}
	}
	/// <summary>
	/// 맵 슬롯 리스트
	/// </summary>
	public List<HeroPosInfoUIMapSlot> mapSlotList
	{
		get
		{
			return _mapSlotList;
		}
	}
	/// <summary>
	/// 맵 슬롯 
	/// </summary>
	/// <returns>The map slot.</returns>
	/// <param name="slot">Slot.</param>
	private HeroPosInfoUIMapSlot GetMapSlot(int slot)
	{
		// Only the top bound is checked; a negative slot throws.
		return (slot < mapSlotList.Count) ? _mapSlotList[slot] : null;
	}

	/// <summary>
	/// 영웅 정보 반환
	/// </summary>
	/// <returns>The hero.</returns>
	/// <param name="slot">Slot.</param>
	public HeroPosInfoUIHero GetHero (int slot)
	{
		return (slot < heroList.Count) ? _heroList[slot] : null;
	}
	
	/// <summary>
	/// 영웅 교체
	/// </summary>
	public HeroPosInfoUIHero Replace (int slot, HeroPosInfoUIHero hero)
	{		
		// When the index is at or above maxItemCount, nothing is stored and the hero is returned,
		// which callers read as a refusal.
		if (slot < maxItemCount)
		{
			if (hero != null)
			{
				// preSlot records the cell, so a drag that is not dropped can return the hero
				// there.
				hero.preSlot = slot;
				if (GetMapSlot (slot) != null)
				{
					GetMapSlot (slot).RefreshPosition(hero);
					// The deck positions are fixed first, while the hero still holds its old x,y,
					// so an overlapping hero can take that old place.
					GetMapSlot (slot).Replace_DuplicatePosData(hero);
				}

			}

			HeroPosInfoUIHero h = heroList[slot];
			_heroList[slot] = hero;
			return h;
		}		
		return hero;
	}

	
	/// <summary>
	/// 강화정보 위치로 추가
	/// </summary>
	public void CreateMap()
	{
		if (template != null)
		{
			int index = 0;
			_mapSlotList.Clear ();
			Bounds b = new Bounds();

			for (int y = 0; y < maxRows; y++)
			{
				for (int x = 0; x < maxColumns; x++)
				{
					GameObject g = NGUITools.AddChild(gameObject, template);					
					Transform t = g.transform;
					// Cell centres are spacing apart, starting at padding. With spacing 120 and
					// padding 10, cell (1,0) sits at (190,-70).
					t.localPosition = new Vector3(padding + (x + 0.5f) * spacing, -padding - (y + 0.5f) * spacing, 0f);
					HeroPosInfoUIMapSlot slot = g.GetComponent<HeroPosInfoUIMapSlot>();
					_mapSlotList.Add(slot);
					if (slot != null)
					{
						slot.map = this;
						slot.slot = index;
						slot.x = x;
						slot.y = y;
					}

					// Each cell's outer corner, with padding added twice, grows the bounds used to
					// size the background.
					b.Encapsulate(new Vector3(padding*2f+(x+1)*spacing, -padding*2f-(y+1)*spacing, 0f));
					if (++index >= maxItemCount)
					{
						if (_background != null)
						{
							_background.transform.localScale = b.size;
						}			
						// Heroes are placed only once the last cell exists; if the grid has fewer
						// cells than maxItemCount this never runs.
						ReplaceHeroes();
						return;
					}
				}	
			}
			
			if (_background != null)
			{
				_background.transform.localScale = b.size;
			}
		}
		
	}

	/// <summary>
	/// 영웅 정보 위치로 변경
	/// </summary>
	private void ReplaceHeroes()
	{		
		for (int i = (int)HeroPosInfoUIHeroBase.Slot.One; i < (int)(HeroPosInfoUIHeroBase.Slot.Five+1); i++)
		{
			HeroPosInfoUIHero hero = heroes.GetHero((HeroPosInfoUIHeroBase.Slot)i);
			
			if (hero != null)
			{
				// A hero's grid x,y becomes a cell index. With 5 columns, (2,1) gives 7.
				int index = hero.baseHero.position.y * maxColumns + hero.baseHero.position.x;

				Replace (index, hero);

				if (GetMapSlot (index) != null)
				{
					GetMapSlot(index).RefreshPosition(hero);
				}				
			}
		}  
	}


	/// <summary>
	/// map slot의 홀더 초기화
	/// </summary>
	public void ResetMapSlot()
	{
		int index = 0;
		
		for (int y=0; y<maxRows; y++)
		{
			for (int x=0; x<maxColumns; x++)
			{
				Replace (index, null);				

				if (++index >= maxItemCount)
				{					
					return;
				}
			}	
		}
	}			

	/// <summary>
	/// 영웅 재정렬
	/// </summary>
	public void RefeshHeroes()
	{		
		heroes.ClearHeroData();
		heroes.ClearHero();
		// Order matters: data and icons load first, the grid is emptied, then heroes are made and
		// placed.
		heroes.LoadHeroData();		
		ResetMapSlot ();
		heroes.CreateHeroes();
		ReplaceHeroes();
	}
}
