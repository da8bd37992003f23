using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// List of rows built from itemPrefab, maxPerLine data items per row. Each row carries a
/// UIInfiniteScrollItem whose itemDataIndex is its row number; rows set themselves up from that
/// index when they start and again on each EventType.Start sent by SetItemCount. Rows are kept when
/// the count drops and are hidden instead, so the callbacks they registered stay valid. Pages are
/// rows: the current page is the row the view was last moved to.
/// </summary>
public class UIInfiniteScrollView : MonoBehaviour
{
	public const UIInfiniteScrollItem.EventType EVENT_INIT = UIInfiniteScrollItem.EventType.Start;

	public delegate void ItemNotifyCallback(UIInfiniteScrollItem.EventType eventType, int itemDataIndex);

	[System.Serializable]
	public class ItemCustomEvent : UnityEvent<object, object> {}

	public GameObject itemPrefab;
	public float itemWidth = 100f;
	public float itemHeight = 100f;
	public int maxPerLine = 1;
	public bool horizontal = false;
	/// <summary>
	/// Test lists keep the itemCount saved with them instead of the one the screen sets.
	/// </summary>
	public bool testMode = false;
	public int itemCount = 0;
	public UIScrollView draggablePanel;

	[HideInInspector]
	public object itemData;
	public ItemCustomEvent customEvent = new ItemCustomEvent();
	public event ItemNotifyCallback ItemEvent;

	private object _customParam;
	private List<UIInfiniteScrollItem> _rows = new List<UIInfiniteScrollItem>();
	private int _curIndex = 0;

	public object CustomParam
	{
		get { return _customParam; }
		set { _customParam = value; }
	}

	private int RowCount
	{
		get
		{
			int perLine = Mathf.Max(1, maxPerLine);
			return (itemCount + perLine - 1) / perLine;
		}
	}

	public void SetItemData(object data)
	{
		itemData = data;
	}

	/// <summary>
	/// The view goes back to its first row unless keepContentPosition is set.
	/// </summary>
	public void SetItemCount(int count, bool keepContentPosition = false)
	{
		itemCount = count;
		BuildRows();
		if (keepContentPosition == false)
			Reposition_ResetPosition();
	}

	/// <summary>
	/// Sets the count but keeps the current page, for a JumpToIndex that follows.
	/// </summary>
	public void SetItemCountForJumpToIndex(int count)
	{
		itemCount = count;
		BuildRows();
		_curIndex = Mathf.Clamp(_curIndex, 0, Mathf.Max(0, RowCount - 1));
	}

	public void Reposition_ResetPosition()
	{
		_curIndex = 0;
		for (int i = 0; i < _rows.Count; ++i)
			_rows[i].transform.localPosition = RowPosition(i);

		if (draggablePanel != null)
			draggablePanel.ResetPosition();
	}

	public int GetCurPageNumber()
	{
		return _curIndex;
	}

	public bool HasNextPage(int index = -1)
	{
		return (index < 0 ? _curIndex : index) < RowCount - 1;
	}

	public bool HasPrevPage(int index = -1)
	{
		return (index < 0 ? _curIndex : index) > 0;
	}

	public void MoveToNextIndex()
	{
		if (HasNextPage())
			JumpToIndex(_curIndex + 1);
	}

	public void MoveToPrevIndex()
	{
		if (HasPrevPage())
			JumpToIndex(_curIndex - 1);
	}

	public void JumpToIndex(int index)
	{
		_curIndex = Mathf.Clamp(index, 0, Mathf.Max(0, RowCount - 1));
	}

	/// <summary>
	/// Moves the row list so the current row sits at the view's origin.
	/// </summary>
	public void CentOnCurChild()
	{
		for (int i = 0; i < _rows.Count; ++i)
			_rows[i].transform.localPosition = RowPosition(i - _curIndex);
	}

	public void SendEvent(UIInfiniteScrollItem.EventType eventType, int itemDataIndex)
	{
		if (ItemEvent != null)
			ItemEvent(eventType, itemDataIndex);
	}

	public ItemCustomEvent GetCustomEvent()
	{
		return customEvent;
	}

	public void AddCustomEvent(UnityAction<object, object> call)
	{
		customEvent.AddListener(call);
	}

	public void SendCustomEvent(object arg0, object arg1 = null)
	{
		customEvent.Invoke(arg0, arg1);
	}

	/// <summary>
	/// Every row has its own object, so a row leaving the view needs no recycling.
	/// </summary>
	public IEnumerator ItemIsInvisible(int itemNumber)
	{
		yield break;
	}

	private void Awake()
	{
		if (draggablePanel == null)
			draggablePanel = GetComponent<UIScrollView>();
	}

	private Vector3 RowPosition(int row)
	{
		return horizontal ? new Vector3(row * itemWidth, 0f, 0f) : new Vector3(0f, -row * itemHeight, 0f);
	}

	/// <summary>
	/// Creates the rows still missing, shows the rows in use and tells the started ones to set up
	/// again; rows past the count are hidden.
	/// </summary>
	private void BuildRows()
	{
		int rowCount = RowCount;
		while (_rows.Count < rowCount && itemPrefab != null)
			_rows.Add(CreateRow(_rows.Count));

		UIPanel panel = GetComponent<UIPanel>();
		for (int i = 0; i < _rows.Count; ++i)
		{
			UIInfiniteScrollItem row = _rows[i];
			row.maxPerLine = Mathf.Max(1, maxPerLine);
			row.lastRealIndex = itemCount;
			row.panel = panel;
			row.gameObject.SetActive(i < rowCount);
		}

		for (int i = 0; i < rowCount && i < _rows.Count; ++i)
			SendEvent(UIInfiniteScrollItem.EventType.Start, i);
	}

	private UIInfiniteScrollItem CreateRow(int row)
	{
		GameObject obj = Instantiate(itemPrefab);
		obj.name = string.Format("{0}_{1}", itemPrefab.name, row);
		obj.layer = gameObject.layer;
		obj.transform.parent = transform;
		obj.transform.localScale = Vector3.one;
		obj.transform.localPosition = RowPosition(row);

		UIInfiniteScrollItem item = obj.GetComponent<UIInfiniteScrollItem>();
		if (item == null)
			item = obj.AddComponent<UIInfiniteScrollItem>();

		item.listPopulator = this;
		item.itemNumber = row;
		item.itemDataIndex = row;
		item.lastIndex = row;
		return item;
	}
}
