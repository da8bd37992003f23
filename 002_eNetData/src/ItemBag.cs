/*
 * Recycles one scroll-list cell: each frame it checks its own height against margins worked out
 * once in Start, and when the cell leaves the view it jumps to the opposite end and is handed
 * other row data by MAScrollController.refreshCell. The first visible row is kept in the static
 * MAScrollController._scrollCount, which every cell reads and changes, so one step by any cell
 * moves the index for all. Start must run before Update, since the margins and the controller are
 * set there.
 */
using UnityEngine;


public class ItemBag : MonoBehaviour
{

    RectTransform _rect = null;
    MAScrollController _tableController = null;
    /// <summary>
    /// Number of rows below the first visible one that a cell is moved past when it wraps downward:
    /// the item count, capped at 6.
    /// </summary>
    int _offsetCount = 0;


    float _topMargin = 0f;
    float _bottomMargin = 0f;

    // Use this for initialization
    void Start()
    {
        _rect = this.GetComponent<RectTransform>();
        GameObject tableController = GameObject.Find("ScrollController");
        _tableController = tableController.GetComponent<MAScrollController>();

        RectTransform tableControllerRect = _tableController.GetComponent<RectTransform>();
        if (_tableController._ItemCount > 6)
        {
            _offsetCount = 6;
        }
        else
        {
            _offsetCount = _tableController._ItemCount;
        }

        // Both margins are in unscaled UI units (positions are divided by _uiScaleFactor): the top
        // one is half a cell above the controller's upper edge, the bottom one a full cell below
        // its lower edge.
        _topMargin = ((_tableController._Anchor_Bound.transform.position.y / _tableController._uiScaleFactor) + tableControllerRect.sizeDelta.y / 2) + _rect.sizeDelta.y / 2;
        _bottomMargin = ((_tableController._Anchor_Bound.transform.position.y / _tableController._uiScaleFactor) - tableControllerRect.sizeDelta.y / 2) - (_rect.sizeDelta.y);
    }

    // Update is called once per frame
    void Update()
    {
        float testPositionY = this.transform.position.y / _tableController._uiScaleFactor;
        if (testPositionY >= _topMargin)
        {
            if (MAScrollController._scrollWidth - _tableController.transform.localPosition.y >= _tableController._Anchor_Bound.sizeDelta.y)
            {
                if (MAScrollController._scrollCount + 6 < _tableController._items.Count)
                {
                    // Example: _FixedOffset F, cell height 100, _offsetCount 6, _scrollCount 0
                    // gives F - 600, just below the six shown rows, filled with row 6.
                    float tempOffset = MAScrollController._FixedOffset - _rect.sizeDelta.y * (_offsetCount + MAScrollController._scrollCount);
                    _tableController.refreshCell(this.gameObject, MAScrollController._scrollCount + 6);
                    MAScrollController._scrollCount++;
                    this.transform.localPosition = new Vector3(this.transform.localPosition.x, tempOffset, 0);
                }
            }
        }
        else if (testPositionY < _bottomMargin)
        {
            if (MAScrollController._scrollCount > 0)
            {
                // The counter is lowered before the offset is computed, so from 1 the cell goes to
                // F and takes row 0.
                MAScrollController._scrollCount--;
                float tempOffset = MAScrollController._FixedOffset - _rect.sizeDelta.y * (MAScrollController._scrollCount);
                _tableController.refreshCell(this.gameObject, MAScrollController._scrollCount);
                this.transform.localPosition = new Vector3(this.transform.localPosition.x, tempOffset, 0);
            }
        }


    }
}
