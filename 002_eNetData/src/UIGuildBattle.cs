/*
 * Shows the guild battle fight dialog, which displays the enemy guild's status and opens the
 * matching popup. OnRefreshUI reads the shared GameInfo guild battle data each time and redraws
 * the battle point bar, the unit list size, the guild name and attack count, the stronghold hero
 * icons and the entry button. SortDisc_LevelForGuild is the comparer the guard deck UI uses to
 * order inventory heroes by level.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using eNetData;
using eNetData.Common;

public class GuildBattleFightUI : wUIDialog
{
	#region
	public UILabel _EnemyGuildName_Label;
	public UIProgressBar _EnemyBattlePointProgress;
	public UILabel _EnemyBattlePointValue;
	public UILabel _EnemyGuardText;
	public UILabel _AtkCountText;
	public UILabel _AtkCountLB;
	public GameObject _InGuardpage;
	
	public GameObject _NotInGuardPage;
	
	public UIButton _BattleEntBtn;

	public UIInfiniteScrollView _scrollView;

	public GuildBattleHeroItem[] _GuildBattleHeroItems;
	public HeroInventoryItemUI[] _DeckSetHeroesItem;
	#endregion




	#region Init
	public GuildBattleFightUI()
		: base(eUI.GUildBattleFight)
	{
	}
	#endregion

	#region wUIDialog 멤버
	void Start()
	{
		
	}

	// Update is called once per frame
	void Update()
	{

	}
   
    public override void OnOpen(params object[] parameters)
    {
        base.OnOpen(parameters);
    }
	void setScrollView()
	{
		if(_scrollView!=null)
		{
			int units_count=0;
			var units = ns.Single<GameInfo>.Instance.GuildBattle.SortUnits();
			// Only units with a non-null GameID are counted for the scroll view.
			for(int index=0;index<units.Count;index++)
			{
				if(units[index].GameID!=null)
				{
					units_count++;
				}
			}
			_scrollView.SetItemCount(units_count,false);

		}
	}
    public override void OnRefreshUI()
    {

		setBattlePoint();
		setScrollView();

		setEnemyGuildInfo();

		setEnemyHeroItems();

		setBattleEntBtn();
	}


	void setBattlePoint()
	{
		var guildBattleEnterData = ns.Single<GameInfo>.Instance.GuildBattle.GuildBattleEnterData;

		var enemyLastBattlePoint = guildBattleEnterData.getEnemyLastBattlePoint;
		var enemyMaxBattlePoint = guildBattleEnterData.getEnemyMaxBattlePoint;
		
		_EnemyBattlePointValue.text = String.Format("{0}/{1}", enemyLastBattlePoint, enemyMaxBattlePoint);
		// Progress is remaining points over maximum points. For example, 30 of 120 shows "30/120"
		// and a fill of 0.25.
		_EnemyBattlePointProgress.value = (float)enemyLastBattlePoint/(float)enemyMaxBattlePoint;
		
	}
	
	void setBattleEntBtn()
	{
		var	UnitData=ns.Single<GameInfo>.Instance.GuildBattle.SortUnits();
		if(UnitData!=null && _BattleEntBtn!=null){
			// The button is enabled when there is at least one sorted unit, counting units without
			// a GameID as well.
			if(UnitData.Count>0){
				_BattleEntBtn.isEnabled=true;
			}else{
				_BattleEntBtn.isEnabled=false;
			}
		}
	}
	void UpdateInvenHeroes()
	{
		if(_scrollView!=null)
		{
			_scrollView.SendCustomEvent("refresh", null);
		}
	}
	#endregion

	
	#region UI Button Fanction
	public void OnClick_Close()
	{
		UIManager.Instance.ClosePopup(this);
	}

	public void OnClick_EntBattle()
	{
		UIManager.Instance.OpenPopup(eUI.GuildBattleMatchingUI,false);		
	}
	
	public void Close_GuildBattleFightUI()
	{
		UIManager.Instance.ClosePopup(eUI.GUildBattleFight);		
	}
	
	#endregion
	
	#region Function
	void setEnemyGuildInfo()
	{
		var guildBattleEnterData = ns.Single<GameInfo>.Instance.GuildBattle.GuildBattleEnterData;
		_EnemyGuildName_Label.text = String.Format("Lv.{0} {1}", guildBattleEnterData.getEnemyGuildLevel,  StringUtil.GetString( guildBattleEnterData.getEnemyGuildName));
		// The attack count is shown against a fixed maximum of 2, as "used / 2".
		_AtkCountLB.text = String.Format("{0} / {1}", guildBattleEnterData.getLastUnitAttackCount, 2 );
	}
	
	void setEnemyHeroItems()
	{
		
		var enterData = ns.Single<GameInfo>.Instance.GuildBattle.GuildBattleEnterData;
		enterData.loopEnemyStrongHoldUnits((int strongHoldUnitIndex, GuildBattleStrongHoldUnit strongHoldUnit) => {
			if(strongHoldUnit == null)
				return;
			// The stronghold index is used directly as an index into _GuildBattleHeroItems, so
			// that array needs an entry for every index the loop reports.
			var uiSlot = _GuildBattleHeroItems[strongHoldUnitIndex];

			// A stronghold with no GameID is unoccupied, so its icon and defeat mark are both
			// hidden.
			if(string.IsNullOrEmpty(strongHoldUnit.GameID))
			{
				uiSlot._HeroIcon.gameObject.SetActive(false);
				uiSlot._DefeatEnemy.gameObject.SetActive(false);
				return;
			}else{
				uiSlot._HeroIcon.gameObject.SetActive(true);
			}
			
			var heroSlot = new HeroSlot();
		
			var heroInfo = DbManager.Instance._data_hero.GetHeroInfo(strongHoldUnit.getMasterHeroIndex());
			heroSlot.Set(heroInfo);
			// The HeroSlot is filled from table data only to compare its grade. Heroes below max
			// grade use face image 1, and heroes at max grade use face image 2.
			if (heroSlot.Grade < heroSlot.MaxGrade)
			{
				uiSlot._HeroIcon.spriteName = heroInfo.image_face1;
			}
			else
			{
				uiSlot._HeroIcon.spriteName = heroInfo.image_face2;
			}
			var defeated = enterData.isDefeated(strongHoldUnit.GameID);
			uiSlot._DefeatEnemy.gameObject.SetActive(defeated);

	    });
	}
	


	#endregion
}
/// 정렬
public class SortDisc_LevelForGuild : IComparer, IComparer<HeroSlot>
{
	#region IComparer<InventoryItem> 멤버
	public int Compare(HeroSlot x, HeroSlot y)
	{
		// Arguments are compared in reverse, so higher levels sort first. For example, level 30
		// sorts ahead of level 12.
		return y.Data.Level.CompareTo(x.Data.Level);
	}
	#endregion

	#region IComparer 멤버
	public int Compare(object x, object y)
	{
		// Passes the arguments in swapped order to the generic Compare, so this overload orders by
		// ascending level.
		return Compare((HeroSlot)y, (HeroSlot)x);
	}
	#endregion
}
