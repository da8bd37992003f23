/*
 * Shows one enemy stronghold entry of a guild battle: its name, its point value and its hero icons
 * in the HeroItems slots. _HeroDeckIndex picks the entry from the list that
 * GameInfo.GuildBattle.SortUnits returns. A click toggles the selection box and stores the index
 * as the shared GuildBattle.SelectIndex. Update hides the box whenever another entry holds that
 * index, so only the selected entry can keep its box shown.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuildBattleFightDeckItemUI_Inven : wUIElement
{
	
	public GameObject _SelectBox;
	public UILabel _AreaNameLB;
	public UILabel _AreaPointLB;
	
	
	/// <summary>
	/// Index into the sorted enemy list, set by Setup.
	/// </summary>
	public int _HeroDeckIndex = 0;
	
	int MaxGrade = 0;
	private List<eNetData.Common.GuildBattleStrongHoldUnit> _SortedEnemy = new List<eNetData.Common.GuildBattleStrongHoldUnit>();
	public List<eNetData.Common.GuildBattleStrongHoldUnit> getSortedEnemy
	{
		get
		{
			return _SortedEnemy;
		}
	}
	public List<HeroInventoryItemUI> HeroItems = new List<HeroInventoryItemUI>();
	
	
	
	void Start()
	{
	}
	
	/// <summary>
	/// Runs every frame and only hides the box. Showing it is left to OnClick_EnemyDeck.
	/// </summary>
	void Update()
	{
		if(ns.Single<GameInfo>.Instance.GuildBattle.SelectIndex != _HeroDeckIndex)
		{
			_SelectBox.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Stores the index and then redraws.
	/// </summary>
	public void Setup(UIInfiniteScrollItem scrollItem, int HeroDeckIndex)
	{
		_HeroDeckIndex = HeroDeckIndex;
		RefreshUI();
	}
	
	public void setSortedEnemy(List<eNetData.Common.GuildBattleStrongHoldUnit> UnitList)
	{
		_SortedEnemy = UnitList;
	}
	
	public void Clear()
	{
		for(int i = 0; i < HeroItems.Count; ++i)
			HeroItems[i]._ItemObject.SetActive(false);
	}
	
	public override void OnInitialize ()
	{
		base.OnInitialize ();
		
		Clear();
	}
	
	public override void OnRefreshUI ()
	{
		if(_SelectBox != null)
			_SelectBox.gameObject.SetActive(false);
		
		// The sorted list is fetched again on every refresh and kept in _SortedEnemy for
		// getSortedEnemy.
		List<eNetData.Common.GuildBattleStrongHoldUnit> SortedEnemy = ns.Single<GameInfo>.Instance.GuildBattle.SortUnits();
		GuildBattleEnterData gbEnterData = ns.Single<GameInfo>.Instance.GuildBattle.GuildBattleEnterData;
		
		setSortedEnemy(SortedEnemy);
		
		if(SortedEnemy != null)
		{
			// The points shown are the stronghold's reward minus the deduction found for its
			// index. For example, a reward of 500 and a deduction of 120 show "( 380 pt)".
			_AreaPointLB.text = string.Format("( {0} pt)", SortedEnemy[_HeroDeckIndex].rewardbattlepoint - gbEnterData.getFindEnemySubtractionBattlePoint(SortedEnemy[_HeroDeckIndex].index, gbEnterData.getEnemySubtractionBattlePoints()));
			_AreaNameLB.text = StringUtil.GetString(SortedEnemy[_HeroDeckIndex].strName);

			if(HeroItems.Count != 0)
			{
				// Slot i shows hero i of the stronghold, so HeroItems needs at least as many slots
				// as the stronghold has heroes.
				for(int i = 0; i < SortedEnemy[_HeroDeckIndex].Heros.Count; ++i)
				{
					HeroInfo heroInfo = DbManager.Instance._data_hero.GetHeroInfo(SortedEnemy[_HeroDeckIndex].Heros[i].Hero.HeroIDX);
					
					HeroItems[i]._ItemObject.SetActive(true);
					MaxGrade = DbManager._instance._data_Hero_Grade.GetMaxGrade(heroInfo.grade_index);
					
					// Heroes below their max grade use the first face image, and the others use
					// the second.
					if(SortedEnemy[_HeroDeckIndex].Heros[i].Hero.Grade < MaxGrade)
						HeroItems[i]._heroIcon.spriteName = heroInfo.image_face1;
					else
						HeroItems[i]._heroIcon.spriteName = heroInfo.image_face2;
										
					HeroItems[i]._enchant.text = SortedEnemy[_HeroDeckIndex].Heros[i].Hero.EnchantLevel.ToString();
					
					HeroItems[i]._attribute.spriteName = HeroSlot.GetUnitTypeIcon(heroInfo.GetUnitType(), false);
					HeroItems[i]._battleType.spriteName = HeroSlot.GetBattleTypeIcon((eHeroBattleType)heroInfo.GetArmyInfo(1).job);
					
					HeroItems[i]._level.text = SortedEnemy[_HeroDeckIndex].Heros[i].Hero.Level.ToString();
					
					// A grade index of 10 or lower picks the first star background.
					if(heroInfo.grade_index <= 10)
						HeroItems[i]._gradeBack.GetComponent<UISprite>().spriteName = GradeStar1;
					else HeroItems[i]._gradeBack.GetComponent<UISprite>().spriteName = GradeStar2;
					
					HeroItems[i].UpdateGrade(HeroItems[i]._gradeBack, SortedEnemy[_HeroDeckIndex].Heros[i].Hero.Grade, 
					                         		HeroItems[i]._gradeBack.transform.localPosition.x, HeroItems[i]._gradeBack.transform.localPosition.y, 15, true);
				}
			}
		}
	}
	
	public void OnClick_EnemyDeck()
	{
		if(_SelectBox.gameObject.activeSelf == false)
			_SelectBox.gameObject.SetActive(true);
		else _SelectBox.gameObject.SetActive(false);
		
		// The index is set even when the click hid the box, so this entry stays the selected one.
		ns.Single<GameInfo>.Instance.GuildBattle.SelectIndex = _HeroDeckIndex;
	}
}
