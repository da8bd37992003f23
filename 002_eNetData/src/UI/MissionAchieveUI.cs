/*
 * The popup creates up to CellCount cells, stacked down from MAScrollController._FixedOffset. On
 * each refresh it hands the controller the display list and fills every cell from the scroll
 * offset onward. Opening resets that shared static offset, so the list starts at its top.
 */
using System.Collections.Generic;
using UnityEngine;
using ns;

/// <summary>
/// Achievement mission popup: the display list of MissionAchieve in MACellController cells. Only
/// CellCount cells exist; ItemBag moves them as the list scrolls and MAScrollController refills
/// them.
/// </summary>
public class MissionAchieveUI : wUIPopup
{
	private const int CellCount = 6;

	public MAScrollController _scrollController;
	public GameObject _cellPrefab;
	public float _cellHeight = 100f;

	private List<GameObject> _cells = new List<GameObject>();

	public MissionAchieveUI() : base(eUI.MissionAchieve) {}

	public override void OnOpen(params object[] parameters)
	{
		base.OnOpen(parameters);

		MAScrollController._scrollCount = 0;
	}

	public override void OnRefreshUI()
	{
		base.OnRefreshUI();

		List<MissionAchieveData> list = Single<GameInfo>.Instance.MissionAchi._displayMissionAchieveList;
		_scrollController._items = list;
		_scrollController._ItemCount = list.Count;

		// Cells are only added, never removed: with 3 entries, 3 cells are made, and a later list
		// of 10 adds 3 more, up to 6.
		while (_cells.Count < Mathf.Min(CellCount, list.Count))
		{
			GameObject cell = Instantiate(_cellPrefab);
			cell.transform.parent = _scrollController.transform;
			cell.transform.localScale = Vector3.one;
			cell.transform.localPosition = new Vector3(0f, MAScrollController._FixedOffset - _cells.Count * _cellHeight, 0f);
			cell.GetComponent<MACellController>().SetInstance(gameObject);
			_cells.Add(cell);
		}

		for (int i = 0; i < _cells.Count; ++i)
		{
			int index = MAScrollController._scrollCount + i;
			// A cell past the list's end is hidden, and refreshCell then leaves its old data in
			// place.
			_cells[i].SetActive(index < list.Count);
			_scrollController.refreshCell(_cells[i], index);
			_cells[i].GetComponent<MACellController>().RefreshUI();
		}
	}

	public void OnClick_Close()
	{
		UIManager.Instance.ClosePopup(this);
	}
}
