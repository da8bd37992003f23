/*
 * Draws one row of the package list and forwards clicks to the enclosing LevelUpPackageUI, which
 * is found once with GetComponentInParent and then cached. Start registers both scroll-item
 * callbacks and draws the row. After that, the scroll view's Start event or the popup's custom
 * "refresh" and "refresh_selection" commands redraw either the content or only the highlight. A
 * click selects this row's data index in the popup.
 */
using ns;
using UnityEngine;
using UnityEngine.Events;

public class LevelUpPackageUI_PackageItem : MonoBehaviour
{
	public UISprite _backImage;
	public UISprite _Selection;
	public UILabel _packageName;
	public UILabel _packageDesc;

	LevelUpPackageUI _parent = null;

	public LevelUpPackageUI_PackageItem()
	{
	}

	/// <summary>
	/// The lookup repeats on each call while no parent has been found yet.
	/// </summary>
	LevelUpPackageUI GetParent()
	{
		if(null == _parent)
		{
			_parent = GetComponentInParent<LevelUpPackageUI>();
		}

		return _parent;
	}

	public void ItemNotifyCallback(UIInfiniteScrollItem.EventType eventType, int dataIndex)
	{
		UIInfiniteScrollItem itemScript = GetComponent<UIInfiniteScrollItem>();
		if (null == itemScript)
		{
			return;
		}

		// Ignores callbacks whose index differs from this row's current itemDataIndex.
		if (itemScript.itemDataIndex != dataIndex)
		{
			return;
		}

		switch (eventType)
		{
			case UIInfiniteScrollItem.EventType.Start:
			{
				RefreshUI(itemScript.itemDataIndex);
				break;
			}

			case UIInfiniteScrollItem.EventType.OnClick:
			{
				LevelUpPackageUI parent = GetParent();
				if (null != parent)
				{
					parent.SelectPackage(itemScript.itemDataIndex);
				}
				break;
			}
		}

	}

	public void ItemCustomNotifyCallback(object param1, object param2 = null)
	{
		UIInfiniteScrollItem itemScript = GetComponent<UIInfiniteScrollItem>();
		if (null == itemScript)
		{
			return;
		}

		string cmd = param1 as string;
		if(string.IsNullOrEmpty(cmd))
		{
			return;
		}

		if(cmd == "refresh")
		{
			RefreshUI(itemScript.itemDataIndex);
		}
		else if(cmd == "refresh_selection")
		{
			RefreshSelection();
		}
	}

	void RefreshSelection()
	{
		UIInfiniteScrollItem itemScript = GetComponent<UIInfiniteScrollItem>();
		if (null == itemScript)
		{
			return;
		}

		LevelUpPackageUI parent = GetParent();
		if (null == parent)
		{
			return;
		}

		if (null != _Selection)
		{
			_Selection.gameObject.SetActive(parent.IsSelectedPackage(itemScript.itemDataIndex));
		}
	}


	void Start()
	{
		UIInfiniteScrollItem itemScript = GetComponent<UIInfiniteScrollItem>();
		if (null != itemScript)
		{
			itemScript.AddEvent(new UIInfiniteScrollView.ItemNotifyCallback(ItemNotifyCallback));
			itemScript.GetCustomEvent().AddListener(ItemCustomNotifyCallback);

			RefreshUI(itemScript.itemDataIndex);
		}
	}

	public void RefreshUI(int dataIndex)
	{
		LevelUpPackageUI parent = GetParent();
		if(null == parent)
		{
			return;
		}

		// An index with no package returns early and leaves the earlier text in place.
		LevelUpPackageItem pkg = parent.GetPackageAt(dataIndex);
		if (null == pkg)
		{
			return;
		}

		RefreshSelection();

		if (null != _packageName)
		{
			_packageName.text = pkg.PackageName;
		}

		if (null != _packageDesc)
		{
			_packageDesc.text = pkg.PackageDesc;
		}

		if (null != _backImage)
		{
			_backImage.spriteName = pkg.PackageBackImage;
			// The background is hidden when the sprite name does not resolve.
			_backImage.gameObject.SetActive(_backImage.isValid);
		}
	}
}
