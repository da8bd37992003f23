/*
 * Hero inventory slot for the exploration setup. It marks heroes already on an exploration in red,
 * and heroes picked in the open setup popup in white.
 */
using UnityEngine;

//==================================================================================================
//==================================================================================================
//==================================================================================================
/// <summary>
/// 탐사 설정용 영웅 슬롯 아이템.
/// </summary>
//==================================================================================================
public class ExploreSettingSlotItem : HeroInventorySlotItem
{
    //==============================================================================================
    /// <summary>
    /// 해당 슬롯의 상태 변경.
    /// </summary>
    //==============================================================================================
    protected override void UpdateSlotState()
    {
        int heroID = Slot.HeroID;
        // An empty slot returns early, leaving its state marker as it was.
        if (0 == heroID) return;

        bool isDisplayState = false;                    // 상태 표시 여부.
        Color tint = Color.white;                       // 색

        // Exploring takes precedence: such a hero is marked red whether or not it is selected.
        if (ns.Single<GameInfo>.Instance.Explore.isExploringHero(heroID))            // 탐사 중인 캐릭터.
        {
            isDisplayState = true;
            tint = Color.red;
        }
        else
        {
           ExploreSettingUI exploreSettingUI = UIManager.Instance.FindPopup<ExploreSettingUI>(eUI.ExploreSetting);

           // With no setup popup open, the marker is hidden.
           if (null != exploreSettingUI)
           {
               if (exploreSettingUI.isSelectedSlot(heroID))                                 // 선택된 슬롯.
               {
                    isDisplayState = true;
                }
                else
                {
                    isDisplayState = false;
                }
            }
        }

        _slotState.gameObject.SetActive(isDisplayState);
        // Tint resets to white in every non-exploring case, so a reused slot does not keep the red
        // of a previous hero.
        _slotState.color = tint;
    }
}
