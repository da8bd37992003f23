/*
 * Recycles one row of a scroll list. Start finds the controller object named ScrollController and
 * derives top and bottom limits at which the row lies wholly outside the viewport. Update moves a
 * row that passed the top down below the loaded rows, or one that passed the bottom back up, and
 * refills it through InitItemBag. The controller's _scrollCount, shared by all rows, picks both
 * the new position and the data index.
 */
using UnityEngine;

public class ItemScrollBag : MonoBehaviour
{
	public RectTransform _rect;
	
	private ScrollView _tableController;
	private int _offsetCount; // 이미 미리 로드한 ScrollBag 의 갯수
	private int _parentPreLoadCount = 5;
	
	private float _topMargin;
	private float _bottomMargin;
	
	void Start () 
	{
		_rect = GetComponent<RectTransform>();
		GameObject table = GameObject.Find("ScrollController");
		_tableController = table.GetComponent<ScrollView>();
		RectTransform parentRect = _tableController.GetComponent<RectTransform>();
		// The number of rows already laid out is the smaller of the item count and 5.
		if(_tableController._ItemCount > _parentPreLoadCount) {
			_offsetCount = _parentPreLoadCount;
		} else {
			_offsetCount = _tableController._ItemCount;
		}
		// Positions are divided by the UI scale factor. Each limit is the anchor's y plus or minus
		// half the viewport height and half the row height.
		_topMargin = (_tableController._Anchor_Bound.transform.position.y / _tableController._uiScaleFactor) + (parentRect.sizeDelta.y/2) + (_rect.sizeDelta.y/2);
		_bottomMargin = (_tableController._Anchor_Bound.transform.position.y / _tableController._uiScaleFactor) - (parentRect.sizeDelta.y/2) - (_rect.sizeDelta.y/2);
	}
	
	void Update () 
	{
		float curPos = transform.position.y / _tableController._uiScaleFactor;
		if(curPos > _topMargin) 
		{// current is Deactivated scrollbag when the scrollbars go down  
			if((_tableController._scrollWidth) - _tableController.transform.localPosition.y >= _tableController._Anchor_Bound.sizeDelta.y)
			{
				// The position is computed before _scrollCount grows. With row height 100,
				// _FixedOffset 0, five preloaded rows and _scrollCount 0, the row goes to y -500
				// and shows item 5.
				float position = (_tableController._FixedOffset) - (_rect.sizeDelta.y * (_offsetCount + _tableController._scrollCount));
				_tableController.InitItemBag(gameObject, _tableController._scrollCount + _parentPreLoadCount, _tableController._items);
				_tableController._scrollCount++;
				transform.localPosition = new Vector3(transform.localPosition.x, position , 0);          
				
			}
			
			
		}
		else if(curPos < _bottomMargin) 
		{
			
			if(_tableController._scrollCount > 0)
			{
				// Here the count is lowered first, so the row returns to the slot just above the
				// loaded window and shows that index.
				_tableController._scrollCount--;
				float position = (_tableController._FixedOffset) - (_rect.sizeDelta.y * (_tableController._scrollCount));
				_tableController.InitItemBag(gameObject, _tableController._scrollCount, _tableController._items);
				transform.localPosition = new Vector3(transform.localPosition.x, position , 0);
			}
			
		}
		
	}
}
