/*
 * Hero picker for the exploration setup popup. setupScrollView copies the player's hero list and
 * sorts it from highest to lowest level. It hands the list to the infinite scroll view as item
 * data together with its count, and subscribes to the view's custom event. Clicks arrive through
 * that event with a hero id; they are passed to the owning window's callback, and then a refresh
 * event goes to every row. Single-row refreshes send the hero id through the same event.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using System.Linq;
using eNetData;

//==================================================================================================
//==================================================================================================
//==================================================================================================
/// <summary>
/// 탐사 캐릭터 선택 유형의 스크롤 뷰.
/// </summary>
//==================================================================================================
[Serializable]
public class ExploreSettingCommonScrollView : CommonSelectScrollView
{
	public UIInfiniteScrollView _scrollView;					// 스크롤 뷰

	//==============================================================================================
	// 캐릭터 데이터를 유저에서 가져옴
	TroopOrganizationUIHeroInvenItem.ItemData _itemData = new TroopOrganizationUIHeroInvenItem.ItemData();

	//==============================================================================================
	/// <summary>
	/// 스크롤 뷰 설정
	/// </summary>
	//==============================================================================================
	public override void setupScrollView()
    {
        if ( null == _scrollView ) return;

        _itemData.heroSlotList = GetHeroList_OrderByLevelDisc();
        _scrollView.SetItemData( _itemData );
        _scrollView.SetItemCount( _itemData.heroSlotList.Count, false );

        _scrollView.AddCustomEvent(ItemCustomNotifyCallback);
	}

	//==============================================================================================
	/// <summary>
	/// 레벨이 높은 자식순으로 나열된 리스트를 반환한다.
	/// </summary>
	/// <returns>레벨이 높은 자식순으로 나열된 리스트</returns>
	//==============================================================================================
	//==============================================================================================
	private List<HeroSlot> GetHeroList_OrderByLevelDisc()
	{
        List<HeroSlot> orgList = getHeroScrollViewList();

        // 비교 함수 델리게이트
        orgList.Sort
        (
            delegate( HeroSlot h1, HeroSlot h2 )
            {
                // Returns 1 when the first hero is lower, placing higher levels first: levels 3,
                // 9, 5 sort to 9, 5, 3. List.Sort is not stable, so heroes of equal level may end
                // up in any order.
                if ( h1.Data.Level < h2.Data.Level ) return 1;
                if ( h1.Data.Level > h2.Data.Level ) return -1;
                return 0;
            }
        );

		return orgList;
	}

	//==============================================================================================
	/// <summary>
	/// 영웅 스크롤 뷰 리스트.
	/// </summary>
	//==============================================================================================
	private List<HeroSlot> getHeroScrollViewList()
	{
		// Sorting happens on this new list, leaving whatever collection GetHeroList returns
		// untouched.
		return new List<HeroSlot>(ns.Single<GameInfo>.Instance.HeroInven.GetHeroList());
	}

    //==============================================================================================
    /// <summary>
    /// 스크롤뷰의 아이템에 이벤트가 호출.
    /// </summary>
    //==============================================================================================
    private void ItemCustomNotifyCallback(System.Object event_type_obj, System.Object value_obj)
	{
		// The event type arrives as an object and is cast unchecked; the value is cast to int only
		// for clicks, since refresh events may carry null.
		TroopOrganizationUIHeroInven.EventType nEventType = (TroopOrganizationUIHeroInven.EventType) event_type_obj;

		switch (nEventType)
		{
			case TroopOrganizationUIHeroInven.EventType.OnClick:
				clickHeroScrollItem((int)value_obj);
				break;
			case TroopOrganizationUIHeroInven.EventType.OnRefresh:
				// Refresh events reach this handler as well and need no action here.
				break;
		}
	}

	//==============================================================================================
	/// <summary>
	/// 스크롤뷰의 아이템을 클릭한 경우.
	/// </summary>
	//==============================================================================================
	private void clickHeroScrollItem(int heroId)
	{
        // A zero id is treated as no hero and ignored.
        if (0 == heroId) return;

		if (null != _clickItemWindowCallBack)
			_clickItemWindowCallBack(heroId);

        // After the window has handled the click, all rows are sent a refresh event with no hero
        // id.
        refreshScrollView();
	}

	//==============================================================================================
	/// <summary>
	/// 스크롤 뷰 전체 갱신
	/// </summary>
	//==============================================================================================
	public override void refreshScrollView()
    {
		if (null != _scrollView)
        {
			TroopOrganizationUIHeroInven.EventType eventType = TroopOrganizationUIHeroInven.EventType.OnRefresh;
			// A null value stands for all rows, while refreshScrollItem sends a single hero id
			// through the same event.
			_scrollView.GetCustomEvent().Invoke(eventType, null);
        }
	}

	//==============================================================================================
	/// <summary>
	/// 스크롤 아이템을 갱신
	/// </summary>
	//==============================================================================================
	public override void refreshScrollItem(int heroId)
    {
		if (null != _scrollView)
        {
			TroopOrganizationUIHeroInven.EventType eventType = TroopOrganizationUIHeroInven.EventType.OnRefresh;
			_scrollView.GetCustomEvent().Invoke(eventType, heroId);
        }
	}

}
