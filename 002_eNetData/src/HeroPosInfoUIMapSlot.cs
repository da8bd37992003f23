using UnityEngine;

public class HeroPosInfoUIMapSlot : HeroPosInfoUIHeroSlot
{	
	private HeroPosInfoUIMap _map;
	private int _slot;
	private int _x;
	private int _y;

	public HeroPosInfoUIMap map { set { _map = value; } }
	public int slot { get { return _slot; } set { _slot = value; } }
	public int x { get { return _x; } set { _x = value; } }
	public int y { get { return _y; } set { _y = value; } }

	/// <summary>
	/// 드래그 시작
	/// </summary>
	protected override void OnDragStart ()
	{
		base.OnDragStart();	
	}
	
	protected override HeroPosInfoUIHero observedHero
	{
		// A slot shows whatever hero the map holds at its index.
		get { return (_map != null) ? _map.GetHero(_slot) : null; }
	}

	/// <summary>
	/// 영웅 위치 갱신
	/// </summary>
	/// <param name="hero">Hero.</param>
	public override void RefreshPosition (HeroPosInfoUIHero hero)
	{
		if (hero != null)
		{
			hero.baseHero.icon.gameObject.SetActive(true);
			// The icon moves onto this cell's position under the map and takes its scale.
			hero.baseHero.icon.transform.parent = _map.transform;
			hero.baseHero.icon.transform.localPosition = this.gameObject.transform.localPosition;
			hero.baseHero.icon.transform.localScale = this.gameObject.transform.localScale;
		}
	}

	/// <summary>
	/// 중복된 위치정보 변경
	/// </summary>
	/// <param name="hero">Hero.</param>
	public override void Replace_DuplicatePosData(HeroPosInfoUIHero hero){
		if (hero != null)
		{				
			for (int i = 0; i < 5; i++)
			{
				InventoryDeckData slot = HeroPosInfoUI.GetWorkDeck().GetSlot(i);

				// The loop stops at the first empty deck slot, so later slots are not checked.
				if (slot == null)
				{					
					return;
				}

				// 중복됐던 영웅의 위치를 옮겨진 영웅의 이전 위치로 옮김
				if (hero.baseHero.data_slot != i && slot.PosX == _x && slot.PosY == _y)
				{
					slot.PosX = hero.baseHero.position.x;
					slot.PosY = hero.baseHero.position.y;
				} 
			}

			// Updated last, so the old position is still there for the swap above.
			hero.baseHero.position.x = _x;
			hero.baseHero.position.y = _y;			
		}
	}


	/// <summary>
	/// 영웅 교체(드래그된 영웅 반환)
	/// </summary>
	protected override HeroPosInfoUIHero Replace (HeroPosInfoUIHero hero)
	{
		return (_map != null) ? _map.Replace(_slot, hero) : hero;
	}
	
	/// <summary>
	/// 영웅 교체 드래그된 영웅 반환
	/// </summary>
	protected override HeroPosInfoUIHero Replace (int hero_slot, HeroPosInfoUIHero hero)
	{
		return (_map != null) ? _map.Replace(hero_slot,hero) : hero;
	}

}
