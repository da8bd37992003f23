/*
 * Fills one row of the conquest buff list. It registers with the row's scroll item on Start. On
 * its Start event or a "refresh" message, it looks up the buff at its itemDataIndex and writes the
 * required territory count, name and description into the labels. The name and description go
 * through StringUtil.GetString using the buff's string keys.
 */
using UnityEngine;

public class ConquestBuffItem : MonoBehaviour {
    public UILabel TerritoryCount;
    public UILabel BuffName;
    public UILabel BuffContent;

    #region Scroll View과 연동됨.
    //----------------------------------------------------------
    /// <summary>
    /// 리스트가 해당 리스트아이템에 노티를 함.
    /// </summary>
    /// <param name="eventType"></param>
    /// <param name="targetItemDataIndex"></param>
    public void ItemNotifyCallback(UIInfiniteScrollItem.EventType eventType, int targetItemDataIndex) {
        UIInfiniteScrollItem scrollItem = GetComponent<UIInfiniteScrollItem>();
        if (scrollItem == null)
            return;

        // The event reaches every row, so only the row whose data index matches the target
        // redraws.
        if (scrollItem.itemDataIndex != targetItemDataIndex)
            return;

        switch (eventType) {
            case UIInfiniteScrollItem.EventType.Start:
                RefreshUI(scrollItem, scrollItem.itemDataIndex);
                break;
            case UIInfiniteScrollItem.EventType.OnClick:
                break;
        }
    }

    /// <summary>
    /// 뷰가 리스트아이템에 커스텀 메세지를 보냄.
    /// 현재 par1에 전달할 string을 넣으시면 됩니다.
    /// </summary>
    /// <param name="param1"></param>
    /// <param name="param2"></param>
    public void ItemCustomNotifyCallback(object param1, object param2 = null) {
        UIInfiniteScrollItem scrollItem = GetComponent<UIInfiniteScrollItem>();
        if (scrollItem == null)
            return;

        string message = param1 as string;
        if (string.IsNullOrEmpty(message))
            return;

        if (message == "refresh") {
            RefreshUI(scrollItem, scrollItem.itemDataIndex);
        }
    }
    //----------------------------------------------------------
    #endregion

	void Start()
	{
		//ScrollView에 Notify를 등록한다.
        UIInfiniteScrollItem scrollItem = GetComponent<UIInfiniteScrollItem>();
		if ( scrollItem != null )
		{
			scrollItem.AddEvent(ItemNotifyCallback);
			scrollItem.GetCustomEvent().AddListener(ItemCustomNotifyCallback);
            // Draws once right after registering, so the row has text before any event arrives.
            RefreshUI(scrollItem, scrollItem.itemDataIndex);
        }
	}

    void SetItem(BuffInfo info)
    {
        TerritoryCount.text = info.Require_Area.ToString();
        BuffName.text = StringUtil.GetString(info.BuffName_StringKey);
        BuffContent.text = StringUtil.GetString(info.BuffDiscription_StringKey);
    }

	//------------------------------------------------------
    public void RefreshUI(UIInfiniteScrollItem scrollItem, int index) {
        // The row's data index is used as the buff table index. A null result leaves the labels as
        // they were, such as text from an earlier buff.
        BuffInfo data = DbManager.Instance._data_ConquestBuff.GetBuffToIndex(index);

        if(data != null)
            SetItem(data);
    }
}
