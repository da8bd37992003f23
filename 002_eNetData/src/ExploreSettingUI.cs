/*
 * Setup popup for starting an exploration: the player picks heroes through the inherited
 * select-slot scroll view, chooses one of three duration tabs, then presses start. Setting
 * exploreID fills the description from the base table. Initialize reads the first tab's sprites
 * and selects the first tab. Start builds a request from the exploration id, the tab's duration
 * value and the ids of the non-empty selected slots. It sends the request and, on success, closes
 * the popup and refreshes the exploration screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using eNetData;
using Common = eNetData.Common;


//==================================================================================================
//==================================================================================================
//==================================================================================================
/// <summary>
/// 탐사 설정 UI.
/// </summary>
//==================================================================================================
public class ExploreSettingUI : CommonSelectSlotScrollViewUI<ExploreSettingCommonSlot, ExploreSettingCommonScrollView>
{
    //==================================================================================================
    //==================================================================================================
    public UILabel _description;										    // 설명란

	/// <summary>
	/// Must be ordered to match eExploreTimeTab, since selectExploreTimeTab indexes it by the enum
	/// value.
	/// </summary>
	public List<UIButton> _exploreTimeTab = new List<UIButton>();			// 시간 변경 탭
    
	/// <summary>
	/// Both are taken from the first tab at initialization; every tab then shares these two
	/// sprites.
	/// </summary>
	private string _exploreTimeTabNormalSprite = string.Empty;				// 시간 변경 노말 탭 스프라이트
	private string _exploreTimeTabPressedSprite = string.Empty;				// 시간 변경 눌림 탭 스프라이트
    
	public enum eExploreTimeTab
	{
		One,
		Six,
		Twelve,
	}
	private eExploreTimeTab _curExploreTimeTab;
	
	private int _exploreID;


    //==================================================================================================
    /// <summary>
    /// 생성자.
    /// </summary>
    //==================================================================================================
    public ExploreSettingUI()
        : base(eUI.ExploreSetting)
    {;
    }

	//==================================================================================================
    public int exploreID
    {
        set 
        {
            _exploreID = value;
            // The description is filled as soon as the id is known.
            setDescription();
        }
    }

	//==============================================================================================
	public override void Initialize()
	{
		base.Initialize();

		// Sprites must be read before the first selection. That selection writes the pressed
		// sprite into a tab's normal sprite, so reading afterward would capture the wrong source.
		setExploreTimeTabSprites();
		selectExploreTimeTab(eExploreTimeTab.One);
	}
    
	//==============================================================================================
	private void setExploreTimeTabSprites()
	{
		// With no tabs, the sprite names stay empty.
		if (0 == _exploreTimeTab.Count) return;

		_exploreTimeTabNormalSprite = _exploreTimeTab[0].normalSprite;
		_exploreTimeTabPressedSprite = _exploreTimeTab[0].pressedSprite;

	}
    
	//==============================================================================================
	protected override void clickScrollItemCallBack(int heroId)
	{
		// Heroes already exploring cannot be selected; the click is dropped before the base
		// selection logic runs.
		if(ns.Single<GameInfo>.Instance.Explore.isExploringHero(heroId))		return;

		base.clickScrollItemCallBack(heroId);
	}
    
	//==============================================================================================
	private void selectExploreTimeTab(eExploreTimeTab exploreTimeTab)
	{
		_curExploreTimeTab = exploreTimeTab;

		foreach (UIButton tab in _exploreTimeTab)
		{
			// The selected tab is shown by giving it the pressed sprite as its normal sprite,
			// after all tabs are reset to normal.
			tab.normalSprite = _exploreTimeTabNormalSprite;
		}

		_exploreTimeTab[(int)_curExploreTimeTab].normalSprite = _exploreTimeTabPressedSprite;
	}

	//==============================================================================================
	public void OnClick_ExploreOneTime()
	{
		selectExploreTimeTab(eExploreTimeTab.One);
	}

	//==============================================================================================
	public void OnClick_ExploreSixTime()
	{
		selectExploreTimeTab(eExploreTimeTab.Six);
	}

	//==============================================================================================
	public void OnClick_ExploreTwelveTime()
	{
		selectExploreTimeTab(eExploreTimeTab.Twelve);
	}

    //==================================================================================================
    /// <summary>
    /// 시작 버튼 클릭.
    /// </summary>
    //==================================================================================================
	public void OnClick_Start()
	{
        Common.REQ_START_EXPLORE reqStartExplore = new Common.REQ_START_EXPLORE();

        reqStartExplore.ExploreID = _exploreID;
        reqStartExplore.ExploreTime = exploreTimeTabToTime(_curExploreTimeTab);
        // Zero is the unmapped case of exploreTimeTabToTime; the request is not sent.
        if (0 == reqStartExplore.ExploreTime) return;

        // Empty slots have id 0 and are skipped; with no hero selected, nothing is sent.
        reqStartExplore.HeroIDX = _selectSlots.Where(heroSlot => heroSlot.id != 0).Select(heroSlot => heroSlot.id).ToList();
        if (0 == reqStartExplore.HeroIDX.Count) return;
        
        GameServer.Instance.Request.request_StartExplore(reqStartExplore,
                    delegate(System.Object data, Common.eResType state)
                    {
                        // On failure the popup stays open.
                        if (state != Common.eResType.ERROR_SUCCESS) return;

                        // Closes the popup, then asks the exploration screen to refresh so its
                        // cell can show the running exploration.
                        OnClick_Close();

						UIManager.Instance.RefreshUI( eUI.Explore );
                    }
            );
	}
    
    //==============================================================================================
    /// <summary>
    /// 탐사 시간 텝을 실제 시간 값으로 전환.
    /// </summary>
    //==============================================================================================
	private int exploreTimeTabToTime(eExploreTimeTab exploreTimeTab)
	{
		// The tabs map to 1, 6 and 12, sent as ExploreTime.
		switch (exploreTimeTab)
		{
			case eExploreTimeTab.One:
				return 1;
			case eExploreTimeTab.Six:
				return 6;
			case eExploreTimeTab.Twelve:
				return 12;
			default:
				return 0;
		}
	}
	
    //==============================================================================================
    /// <summary>
    /// 설명 설정.
    /// </summary>
    //==============================================================================================
    private void setDescription()
    {
        Explore_BaseInfo baseData = DbManager.Instance._data_ExploreBaseTable.getData(_exploreID);
        if (null == baseData) return;

        _description.text = StringUtil.GetString(baseData.name_desc);
    }
    

}
