/*
 * Draws one received arena invite per scroll row and handles that row's join and change-channel
 * buttons. Rows map to the shared invite list in GameInfo in reverse order through
 * GetReverseIndex, so row 0 shows the list's last entry. Start hooks the row into its
 * UIInfiniteScrollItem's events. Redraws come from those events and from the parent's "refresh"
 * broadcast. Both buttons look up the invite again at click time and ask for confirmation before
 * calling the parent ArenaMatchingUI_InviteMsgList.
 */
using UnityEngine;
using System.Collections.Generic;

public class ArenaMatchingUI_InviteMsgList_Item : MonoBehaviour
{
	[SerializeField]
	public UILabel _heroName;
	[SerializeField]
	public UILabel _inviteTs;

	[SerializeField]
	public UILabel _lbChannel;

	/// <summary>
	/// Cached on first use by GetParent, which searches up the hierarchy.
	/// </summary>
	ArenaMatchingUI_InviteMsgList _parent = null;
	UIInfiniteScrollItem _scrollItem = null;

	#region Unity Callback

	void Start()
	{
		UIInfiniteScrollItem scrollItem = GetScrollItem();
		if (scrollItem != null)
		{
			scrollItem.AddEvent(ItemNotifyCallback);
			scrollItem.GetCustomEvent().AddListener(ItemCustomNotifyCallback);

			// Draws immediately so the row shows data before any scroll view event arrives.
			RefreshUI(scrollItem.itemDataIndex);
		}
	}

	#endregion
	
	ArenaMatchingUI_InviteMsgList GetParent()
	{
		if (_parent == null)
		{
			_parent = GetComponentInParent<ArenaMatchingUI_InviteMsgList>();
		}
		
		return _parent;
	}
	
	UIInfiniteScrollItem GetScrollItem()
	{
		if (_scrollItem == null)
		{
			_scrollItem = GetComponent<UIInfiniteScrollItem>();
		}
		
		return _scrollItem;
	}

	// UIInfiniteScrollView.ItemNotifyCallback의 델리게이트
	public void ItemNotifyCallback(UIInfiniteScrollItem.EventType eventType, int targetItemDataIndex)
	{
		UIInfiniteScrollItem scrollItem = GetScrollItem();
		if (scrollItem == null)
			return;

		// 자신이 아닌 다른 스크롤뷰 아이템이면 리턴
		if (scrollItem.itemDataIndex != targetItemDataIndex)
			return;

		switch (eventType)
		{
		case UIInfiniteScrollItem.EventType.Start:			// start
			RefreshUI(scrollItem.itemDataIndex);
			break;
		case UIInfiniteScrollItem.EventType.OnClick:		// UI Button OnClick에서 호출
			ArenaMatchingUI_InviteMsgList parent = GetParent();
			if (parent != null)
			{
				parent.OnClick_Item(scrollItem.itemDataIndex);
			}
			break;
		}
	}
	// UIInifiniteScrolView.BroadcastMessage로 호출된 이벤트
	// itemIndex : UIInfiniteScrollView.SendCustomEvent()의 몇번째 Item에 대한 것인지 파라메터 param1으로 넘김
	public void ItemCustomNotifyCallback(object param1, object param2 = null /*not used*/)
	{
		UIInfiniteScrollItem scrollItem = GetScrollItem();
		if (scrollItem == null)
			return;

		string cmd = param1 as string;
		if (string.IsNullOrEmpty(cmd))
			return;

		if (cmd == "refresh")
		{
			RefreshUI(scrollItem.itemDataIndex);
		}
	}

	public void RefreshUI(int itemIndex)
	{
        List<eNetData.Common.ArenaInvite> arenaInviteList= GameInfo.Instance.Arena.GetArenaInviteList ();
		eNetData.Common.ArenaInvite arenaInvite = null;

		// The count check skips drawing when the list is empty, since GetReverseIndex then returns
		// 0.
		if (arenaInviteList.Count > GetReverseIndex(itemIndex)) {
			arenaInvite = arenaInviteList [GetReverseIndex (itemIndex)];
		}

		if (arenaInvite == null)
			return;

		if (_heroName != null)
		{
			_heroName.text = arenaInvite.GameName;
		}

		if (_inviteTs != null)
		{
			_inviteTs.gameObject.SetActive(true);
			// Shows the server time minus the invite time, e.g. 1000 and 940 give 60, with the
			// seconds-ago suffix; the value is fixed when the row is drawn and does not advance by
			// itself.
			_inviteTs.text = "( "+(GameServer.Instance.CurrentServerTime() - arenaInvite.InviteTs)+"초 전)";
		}

		if (_lbChannel != null) {
			// The channel number goes on the first line and the channel suffix on the second.
			_lbChannel.text = arenaInvite.Channel + "\n채널";
		}
	}

	public void OnClick_SetFin()
	{
		ArenaMatchingUI_InviteMsgList parent = GetParent();
		UIInfiniteScrollItem scrollItem = GetScrollItem();
		if (parent != null && scrollItem != null)
		{
            List<eNetData.Common.ArenaInvite> arenaInviteList= GameInfo.Instance.Arena.GetArenaInviteList ();
			eNetData.Common.ArenaInvite arenaInvite = null;

			if (arenaInviteList.Count > GetReverseIndex(scrollItem.itemDataIndex)) {
				arenaInvite = arenaInviteList [GetReverseIndex (scrollItem.itemDataIndex)];
			}

			if (arenaInvite == null)
				return;
			else
			{
				// The PIN is written into the parent's input before the confirm box opens, so it
				// stays set even if the player cancels.
				parent.SetPIN(arenaInvite.PIN);
				
				UIManager.Instance.OpenMessageBox2(StringUtil.GetString("Ok"), arenaInvite.GameName +"의 결투장에 바로 입장하시겠습니까?", delegate()
				                                           {
					// Confirming hands off to the parent, which forwards to ArenaMatchingUI's
					// friendly match search.
					parent.OnClick_FriendlyMatchFindUser();
				}
				, delegate()
				
					{
				}
				);
			}
		}
	}

	/// <summary>
	/// Maps a row to the list in reverse: with 5 invites, row 0 reads index 4 and row 4 reads index
	/// 0. An empty list returns 0, which the callers' Count checks reject.
	/// </summary>
	int GetReverseIndex(int index)
	{
		if (GameInfo.Instance.Arena.GetArenaInviteList ().Count > 0) {
			return GameInfo.Instance.Arena.GetArenaInviteList ().Count-index-1;
		}
		else {
			return 0;
		}
	}

	public void OnClick_ChangeChatChannel()
	{
		ArenaMatchingUI_InviteMsgList parent = GetParent();
		UIInfiniteScrollItem scrollItem = GetScrollItem();
		if (parent != null && scrollItem != null)
		{
            List<eNetData.Common.ArenaInvite> arenaInviteList= GameInfo.Instance.Arena.GetArenaInviteList ();
			eNetData.Common.ArenaInvite arenaInvite = null;
			
			if (arenaInviteList.Count > GetReverseIndex(scrollItem.itemDataIndex)) {
				arenaInvite = arenaInviteList [GetReverseIndex (scrollItem.itemDataIndex)];
			}
			
			if (arenaInvite == null)
				return;
			else
			{
				UIManager.Instance.OpenMessageBox2(StringUtil.GetString("Ok"), arenaInvite.Channel +"번 채널로 접속하시겠습니까?", delegate()
				                                           {
					// ChangeChatChannel applies the range, same-channel and ten-second cooldown
					// checks; its result is not used here.
					parent.ChangeChatChannel(arenaInvite.Channel);
				}
				, delegate()
				
					{
				}
				);
			}
		}
	}
}
