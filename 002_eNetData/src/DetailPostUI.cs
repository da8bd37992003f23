/*
 * Shows one post's sender, message and attachments, reading the post again from the shared
 * GameInfo post list by a stored index on every refresh. Open stores the index and shows the panel
 * only when that post exists and is not empty. OnRefreshUI then fills the count, slot and icon
 * arrays, each in its own loop, so they may differ in length. Collecting the post and showing an
 * attachment tooltip are passed on to the parent PostUI and to UIManager, using the same index.
 */
using UnityEngine;
using System;

public class DetailPostUI : wUIElement
{
	public UILabel _sender;
	public UILabel _message;
	public UILabel[] _itemCounts;
	public UISprite[] _itemSlots;
	public UISprite[] _itemIcons;

	/// <summary>
	/// -1 until Open runs. The index is kept rather than the post itself, so each refresh shows
	/// whichever post sits at that index at that moment.
	/// </summary>
	private int _postIndex = -1;

	private PostItem GetPostItem()
	{
		return ns.Single<GameInfo>.Instance.Post.GetPostAt(_postIndex);
	}

	public void Open(int postIndex)
	{
		_postIndex = postIndex;

		PostItem item = GetPostItem();
		// The index is already stored by this point, so a missing or empty post changes the index
		// but leaves the panel's visibility as it was.
		if (item == null || item.IsEmpty())
		{
			return;
		}

		SetVisible(true);
		RefreshUI();
	}

	public override void OnShow()
	{
		base.OnShow();
	}

	public override void OnHide()
	{
		base.OnHide();
	}

	public override void OnRefreshUI()
	{
		base.OnRefreshUI();

		PostItem item = GetPostItem();
		if (item == null || item.IsEmpty())
		{
			return;
		}

		if (_sender != null)
		{
			_sender.text = StringUtil.GetString("Post_Sender", item.UserName);
		}

		if (_message != null)
		{
			_message.text = item.Message;
		}

		if (_itemCounts != null)
		{
			// Label i shows attachment i, and a missing or empty attachment blanks the label. For
			// example, a post with two attachments and five labels leaves labels 2 to 4 empty.
			for (int i = 0; i < _itemCounts.Length; ++i)
			{
				if (_itemCounts[i] == null)
				{
					continue;
				}

				AttachedPostItem postItem = item.GetAttachItemAt(i);
				if (postItem != null && !postItem.IsEmpty())
				{
					_itemCounts[i].text = ItemSlot.GetAmountText(postItem.GetItemInfo(), (int)postItem.Amount);
				}
				else
				{
					_itemCounts[i].text = string.Empty;
				}
			}
		}

		if (_itemSlots != null)
		{
			for (int i = 0; i < _itemSlots.Length; ++i)
			{
				UISprite slot = _itemSlots[i];

				if (slot == null)
				{
					continue;
				}

				ItemInfo itemInfo = null;
				AttachedPostItem postItem = item.GetAttachItemAt(i);
				if (postItem != null && !postItem.IsEmpty())
				{
					itemInfo = postItem.GetItemInfo();
				}
				
				// The color is set even when itemInfo is null, so GetSlotColor receives null for
				// empty slots just before they are hidden.
				slot.color = ItemSlotUtil.GetSlotColor(itemInfo);
				slot.gameObject.SetActive(itemInfo != null);
			}
		}

		if (_itemIcons != null)
		{
			for (int i = 0; i < _itemIcons.Length; ++i)
			{
				UISprite icon = _itemIcons[i];

				if (icon == null)
				{
					continue;
				}

				ItemInfo itemInfo = null;
				AttachedPostItem postItem = item.GetAttachItemAt(i);
				if (postItem != null && !postItem.IsEmpty())
				{
					itemInfo = postItem.GetItemInfo();
				}

				if (itemInfo != null)
				{
					icon.spriteName = itemInfo.icon_resouce;
					// An icon whose sprite name does not resolve stays hidden even though the
					// attachment exists.
					icon.gameObject.SetActive(icon.isValid);
				}
				else
				{
					icon.spriteName = string.Empty;
					icon.gameObject.SetActive(false);
				}
			}
		}
	}

	public void OnClick_GetPost()
	{
		// Collecting the post is handed to the enclosing PostUI found up the hierarchy. Nothing
		// happens if this panel has none.
		PostUI postUI = GetComponentInParent<PostUI>();
		if (postUI != null)
		{
			postUI.GetPostItem(_postIndex);
		}
	}

	public void OnClick_Close()
	{
		SetVisible(false);
	}

	public AttachedPostItem GetPostItemAt(int index)
	{
		PostItem item = GetPostItem();
		if (item != null && !item.IsEmpty())
		{
			return item.GetAttachItemAt(index);
		}

		return null;
	}

	private void ShowItemTooltip(int index)
	{
		// Both arrays must cover the index, because the tooltip is placed at the slot's position
		// and sized by the icon.
		if (_itemSlots == null || _itemIcons == null)
		{
			return;
		}
		if (index < 0 || index >= _itemSlots.Length || index >= _itemIcons.Length)
		{
			return;
		}
		if (_itemSlots[index] == null || _itemIcons[index] == null)
		{
			return;
		}

		AttachedPostItem postItem = GetPostItemAt(index);

		if (postItem == null || postItem.IsEmpty())
		{
			return;
		}

		UIManager.Instance.ShowItemTooltip(postItem, _itemSlots[index].transform.position, _itemIcons[index].localSize);
	}

	public void OnClick_ItemSlot1()
	{
		ShowItemTooltip(0);
	}

	public void OnClick_ItemSlot2()
	{
		ShowItemTooltip(1);
	}

	public void OnClick_ItemSlot3()
	{
		ShowItemTooltip(2);
	}

	public void OnClick_ItemSlot4()
	{
		ShowItemTooltip(3);
	}

	public void OnClick_ItemSlot5()
	{
		ShowItemTooltip(4);
	}
}
