/*
 * Full-list view of every star reward. Show activates the panel, gives the adventure state's whole
 * reward list to the infinite scroll view as shared item data, then sets the row count, which is
 * zero when that list is null. Each row reads the shared data itself.
 */
using UnityEngine;
using System.Collections.Generic; // List

public class SelectAdventureUI_EpisodeRewardList : MonoBehaviour
{
    public UIInfiniteScrollView     _scrollView;
    /// <summary>
    /// A single Data instance is reused on every Show; only its list reference is replaced.
    /// </summary>
    private SelectAdventureUI_EpisodeRewardList_Item.Data _itemData = new SelectAdventureUI_EpisodeRewardList_Item.Data();


    public void Show()
    { 
        gameObject.SetActive(true);
        NSDebug.DebugLog("OnShow");
        if (_scrollView != null)
        {
            List<StarGetRewardInfo> starGetRewardInfoList = ns.Single<GameInfo>.Instance.Adventure.GetStarGetRewardInfoList();
            _itemData.starGetRewardInfoList = starGetRewardInfoList;

            int itemCount = 0;
            if(_itemData.starGetRewardInfoList != null)
            {
                 itemCount = _itemData.starGetRewardInfoList.Count;
            }
            else
            {
                NSDebug.DebugLog("_itemData.starGetRewardInfoList == null");
            }
            _scrollView.SetItemData(_itemData);
            NSDebug.DebugLog(itemCount.ToString());
            _scrollView.SetItemCount(itemCount, false);
        }
	}

	public void OnClick_Close()
	{
        gameObject.SetActive(false);
    }
}
