/*
 * Select slot that also carries a soul stone count. Setting the count hides the count label at
 * zero and otherwise shows the formatted number. release and copy both set the count, so the label
 * stays in step.
 */
using UnityEngine;

public class TradeCommonSlot : CommonSelectSlot
{
	public UILabel _soulStoneCountLabel;
			
	long _soulStoneCount;
	public long soulStoneCount
	{
		get
		{
			return _soulStoneCount;
		}
		
		set
		{
			_soulStoneCount = value;
			if (soulStoneCount == 0)
			{
				_soulStoneCountLabel.gameObject.SetActive(false);
			}
			else
			{
				_soulStoneCountLabel.gameObject.SetActive(true);
				_soulStoneCountLabel.text = StringUtil.NumberText(_soulStoneCount);
			}
		}
	}
	
	public override void initialize()
	{
		base.initialize();
		
		_soulStoneCountLabel.gameObject.SetActive(false);
	}
	
	public override void release()
	{
		base.release();
		
		soulStoneCount = 0;
	}
	
	protected override void setIcon()
	{
		_icon.gameObject.SetActive(false);
		
		// The icon stays hidden when the id is zero or the item table has no entry for it.
		if (id == 0)
		{
			return;
		}
		
		ItemInfo itemInfo = DbManager.Instance._data_Item_List.GetData(id);
		if (null == itemInfo)
		{
			return;
		}
		
		_icon.spriteName = itemInfo.icon_resouce;
		_icon.gameObject.SetActive(true);
	}
	
	public override void copy(CommonSelectSlot src)
	{
		base.copy(src);
		
		TradeCommonSlot slot = src as TradeCommonSlot;
		// The base copy runs first, then the count is taken over through the setter so the label
		// is redrawn.
		soulStoneCount = slot.soulStoneCount;
	}
}
