/*
 * Clickable list entry for one soul stone item: it shows an icon, an owned count and a selection
 * marker. It remembers its item id and passes that id to the callback set by the scroll view when
 * clicked.
 */
using UnityEngine;
using System;

public class TradeHeroScrollViewItem : MonoBehaviour
{
	public UISprite _portrait;
	public UILabel _soulStoneCount;
	public GameObject _select;
		
	int _itemId;
	Action<int> _clickScrollViewCallBack;
	
	public Action<int> clickScrollViewCallBack
	{
		set
		{
			_clickScrollViewCallBack = value;
		}
	}
	
	public int itemId
	{
		get
		{
			return _itemId;
		}
		
		set
		{
			_itemId = value;
		}
	}
	
	public void setIcon(string iconName)
	{
		_portrait.spriteName = iconName;
	}

	public void setSoulStoneCount(long soulStoneCount)
	{
		_soulStoneCount.text = StringUtil.NumberText(soulStoneCount);
	}
	
	public void setSelect(bool select)
	{
		_select.SetActive(select);
	}
	
	/// <summary>
	/// NGUI sends OnClick to the clicked object; an entry with id 0 or no callback ignores the
	/// click.
	/// </summary>
	void OnClick()
	{
		if (_itemId == 0)
		{
			return;
		}
		
		if (null != _clickScrollViewCallBack)
		{
			_clickScrollViewCallBack(_itemId);
		}	
	}
}
