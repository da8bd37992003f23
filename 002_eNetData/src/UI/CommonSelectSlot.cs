using System;
using UnityEngine;

/// <summary>
/// Slot of a selection screen holding one picked id, shown by its icon. Pressing a filled slot
/// reports its id to the screen.
/// </summary>
public class CommonSelectSlot : MonoBehaviour
{
	public UISprite _icon;

	private int _id = 0;
	private Action<int> _pressCallBack;

	public int id
	{
		get { return _id; }
		set
		{
			_id = value;
			setIcon();
		}
	}

	public Action<int> pressCallBack
	{
		set { _pressCallBack = value; }
	}

	public virtual void initialize()
	{
		id = 0;
	}

	public virtual void release()
	{
		id = 0;
	}

	public virtual void copy(CommonSelectSlot src)
	{
		id = src.id;
	}

	protected virtual void setIcon()
	{
	}

	public void OnClick()
	{
		if (_id != 0 && _pressCallBack != null)
			_pressCallBack(_id);
	}
}
