/*
 * Draws one row of hero slots in an infinite scroll list. The row object carries a
 * UIInfiniteScrollItem, and this component spawns up to maxPerLine slot prefabs under _itemGrid,
 * one for each valid data index. Start and the scroll item's Start event build the slots, an
 * OnDestroy event tears them down, and a "refresh" custom event only redraws the slots already
 * built. Each slot is a HeroInventoryItemUI that gets the real data index for its position from
 * the scroll item.
 */
using UnityEngine;
using System.Collections.Generic;

public class HeroInventoryItemBagUI : wUIElement
{
    //해당 컨텐츠에서 쓰이는 UI들
    public GameObject _itemGrid;
    public GameObject _itemPrefab;

    //프리팹으로 만들어 인벤토리에 들어있는 _itemPrefab 표시를 위해 사용되는 아이템들
    List<Transform> _bagItems = new List<Transform>();

    //프리팹이 업데이트될때 불리는 함수
    public void ItemNotifyCallback(UIInfiniteScrollItem.EventType eventType, int itemDataIndex)
    {
        UIInfiniteScrollItem infiniteItemScrollData = GetComponent<UIInfiniteScrollItem>();
        if (infiniteItemScrollData == null)
            return;

        // Events reach every registered row, and only the row whose itemDataIndex matches the
        // event's index acts on them.
        if (infiniteItemScrollData.itemDataIndex != itemDataIndex)
            return;

        switch (eventType)
        {
            case UIInfiniteScrollItem.EventType.Start://시작시
                {
                    // SetupItems comes first so RefreshUI has slots to fill.
                    SetupItems();
                    RefreshUI(infiniteItemScrollData);
                    break;
                }
            case UIInfiniteScrollItem.EventType.OnDestroy: //프리팹 파괴되었을 때 (넘어갈 때마다)
                {
                    // Destroys the spawned slots so a recycled row starts empty.
                    ClearItems();
                    break;
                }
        }
    }

    //프리팹의 SendCustomEvent가 수신될 때 사용되는 함수 
    // ex) scrollItem.SendCustomEvent("refresh");
    public void ItemCustomNotifyCallback(object param1, object param2 = null)
    {
        UIInfiniteScrollItem infiniteItemScrollData = GetComponent<UIInfiniteScrollItem>();
        if (infiniteItemScrollData == null)
            return;

        string cmd = param1 as string;
        if (string.IsNullOrEmpty(cmd))
            return;

        // Any other command is ignored.
        if (cmd == "refresh")
        {
            RefreshUI(infiniteItemScrollData);
        }
    }

    void Start()
    {
        UIInfiniteScrollItem infiniteItemScrollData = GetComponent<UIInfiniteScrollItem>();
        if (infiniteItemScrollData != null)
        {
            // Both callbacks are registered before the first build, so later scroll events and
            // "refresh" reach this row.
            infiniteItemScrollData.AddEvent(ItemNotifyCallback);
            infiniteItemScrollData.GetCustomEvent().AddListener(ItemCustomNotifyCallback);

            SetupItems();
            RefreshUI(infiniteItemScrollData);
        }
    }

    //각각에 맞는 값들을 tranform에 넣는 함수
    void RefreshUI(UIInfiniteScrollItem scrollItem)
    {
        if (scrollItem == null)
        {
            return;
        }

        //0번부터 보이기 때문에  출력에 사용되는 숫자
        int visibleItemNumber = 0;

        for (int i = 0; i < _bagItems.Count; ++i)
        {
            HeroInventoryItemUI itemUI = _bagItems[i].GetComponent<HeroInventoryItemUI>();
            // visibleItemNumber always equals i here, so slot i shows whatever GetRealIndexForItem
            // maps position i to.
            itemUI.Setup(scrollItem, scrollItem.GetRealIndexForItem(visibleItemNumber));

            ++visibleItemNumber;
        }
    }

    void SetupItems()
    {
        UIInfiniteScrollItem infiniteItemScrollData = GetComponent<UIInfiniteScrollItem>();
        if (infiniteItemScrollData == null || infiniteItemScrollData.listPopulator == null)
        {
            return;
        }

        //한번에 보여지는 prefab 개수
        int maxBag = infiniteItemScrollData.listPopulator.maxPerLine;
        // A maxPerLine of 0 or less still yields one slot.
        if (maxBag < 1)
        {
            maxBag = 1;
        }

        // Clearing first lets SetupItems run again, since Start and the Start event both call it,
        // without piling up duplicate slots.
        ClearItems();
        
        //몇 개의 prefab을 보여줄 것인지 100개를 넣어두면 100개 씀.
        for (int i = 0; i < maxBag; ++i)
        {
            //HasReal(index)는 index보다 값이 적으면 거짓이 됨. 즉, 합당한 값만.
            if (infiniteItemScrollData.HasRealIndex(i) == true)
            {
                MakeItem(i);
            }
        }
    }

    void ClearItems()
    {
        for (int i = 0; i < _bagItems.Count; ++i)
        {
            Destroy(_bagItems[i].gameObject);
        }

        _bagItems.Clear();
    }

    void MakeItem(int index)
    {
        UIInfiniteScrollItem infiniteItemScrollData = GetComponent<UIInfiniteScrollItem>();
        if (infiniteItemScrollData == null)
        {
            return;
        }

        Vector3 position = new Vector3();
        position.x = 0;
        position.y = 0;
        position.z = 0;

        GameObject itemObject = Instantiate(_itemPrefab, position, Quaternion.identity) as GameObject;
        itemObject.transform.parent = _itemGrid.transform;
        // Slots are laid out left to right 170 units apart, so index 2 lands at x = 340.
        itemObject.transform.localPosition = new Vector3(index * 170, 0, 0);//Prefab 위치
        itemObject.transform.localScale = Vector3.one;
        _bagItems.Add(itemObject.transform);

        HeroInventoryItemUI itemUI = itemObject.GetComponent<HeroInventoryItemUI>();
        if (itemUI != null)
        {
            itemUI.Setup(infiniteItemScrollData, infiniteItemScrollData.GetRealIndexForItem(index));
            // Only slots made here get makeStar, which OnRefreshUI checks before drawing grade
            // stars; it is set after Setup has already run.
            itemUI.makeStar = true;
        }
    }
}
