/*
 * A popup dialog that lists the items offered by one kind of event summon or trade. The caller
 * sets the event kind, which fills the title and description labels from localized string keys. A
 * refresh then sizes the infinite scroll view to the number of rows the event item table holds for
 * that kind. Each row reads the kind back through GetEventItemType to look up its own entry.
 */
using UnityEngine;

using eNetData;
using Common = eNetData.Common;

public class EventItemUI : wUIDialog
{
	public UILabel _lbTitle = null;
	public UILabel _lbDes = null;
	public UIInfiniteScrollView _scrollView;

	/// <summary>
	/// Defaults to EQUIP_SUMMON, so a dialog refreshed before SetEventItemType shows
	/// equipment-summon rows.
	/// </summary>
	private Common.eEventItemType eventItemType = Common.eEventItemType.EQUIP_SUMMON;

	public EventItemUI()
		: base( eUI.EventItem )
	{
	}

	public void SetEventItemType(Common.eEventItemType type)
	{
		eventItemType = type;
		SetLabels();
	}
	public void SetLabels()
	{
		// If either label is unassigned, nothing is written, but the new type set by
		// SetEventItemType still stands.
		if (null == _lbTitle || null == _lbDes)
		{
			NSDebug.DebugLog("_lbTitle == null || _lbDes == null");
			return;
		}

		switch (eventItemType)
		{
			case Common.eEventItemType.EQUIP_SUMMON :
				{
					_lbTitle.text = StringUtil.GetString("Summon_Parts_Event");
					_lbDes.text = StringUtil.GetString("Summon_Parts_Event_Desc");
				}
				break;
			case Common.eEventItemType.SOULSTONE_SUMMON :
				{
					_lbTitle.text = StringUtil.GetString("Summon_Hero_Event");
					_lbDes.text = StringUtil.GetString("Summon_Hero_Event_Desc");
				}
				break;
			case Common.eEventItemType.SOULSTONE_TRADE :
				{
					_lbTitle.text = StringUtil.GetString("Summon_Trade_Event");
					_lbDes.text = StringUtil.GetString("Summon_Trade_Event_Desc");
				}
				break;
			case Common.eEventItemType.BASIC_SUMMON :
                {
                    _lbTitle.text = StringUtil.GetString("Summon_Basic_Event");
                    _lbDes.text = StringUtil.GetString("Summon_Basic_Event_Desc");
                }
                break;
		}
	}

	public Common.eEventItemType GetEventItemType()
	{
		return eventItemType;
	}

	public override void OnRefreshUI()
	{
		SetUpScrollView();
	}

	private void SetUpScrollView()
	{
		int item_count = DbManager.Instance._data_EventItemListTable.getItemCount(eventItemType);
		_scrollView.SetItemCount(item_count, false);
	}

	public void OnClick_Close()
	{
		UIManager.Instance.ClosePopup(this);
	}
}
