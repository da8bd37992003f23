/*
 * Mailbox dialog that lists posts from the shared Post data in an infinite scroll view and claims
 * their attachments from the server, either one post at a time or all in sequence. Single claims
 * and claim-all refuse to start while the shared _busy flag is set. After each change,
 * SetupPostItems resizes the scroll view to the post count and refreshes the count label, the
 * empty message and the claim-all button. Claimed items are read from the local post objects and
 * shown as acquired-item notifications.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using eNetData;
using eNetData.Common;

public class PostUI : wUIDialog {
	public DetailPostUI _postUI;
	public UIInfiniteScrollView _scrollView;
	public UILabel _postCount;
	public UILabel _noPostMsg;
	public UIButton _getAllItemButton;

	private bool _busy = false;
	
	public PostUI() : base( eUI.Post ) {
	}

	public bool IsBusy() {
		return _busy;
	}
	
	public override void OnOpen( params object[] parameters ) {
		base.OnOpen();
		// This is reset on open because OnClose can stop a coroutine before it clears the flag.
		_busy = false;
		
		if( _postUI != null ) {
			_postUI.SetVisible( false );
		}

		SetupPostItems();

		// The cached list is drawn first, and a fresh list is requested only when the cache is
		// marked invalid.
		if( ns.Single<GameInfo>.Instance.Post.IsInvalidData() == true ) {
			StartCoroutine( "RequestPostList" );
		}
	}
	
	public override void OnClose() {
		base.OnClose();

		// Both coroutines are started by name, which lets StopCoroutine(string) stop them here.
		StopCoroutine( "RequestPostList" );
		StopCoroutine( "RequestGetAllPost" );
	}

	public override void OnRefreshUI() {
		base.OnRefreshUI();

		bool hasPost = ns.Single<GameInfo>.Instance.Post.HasPost();
		if( _noPostMsg != null ) {
			_noPostMsg.gameObject.SetActive( !hasPost );
		}

		// An NGUI color tag colors the current count, shown against a fixed 100; for example, 3
		// posts renders a green "3" followed by " / 100".
		if( _postCount != null ) {
			// 0 / 100 - 색상값 [09C91B]
			_postCount.text = string.Format( "[09C91B]{0}[-] / {1}", ns.Single<GameInfo>.Instance.Post.PostCount(), 100 );
		}

		if( _getAllItemButton != null ) {
			_getAllItemButton.isEnabled = hasPost;
		}
	}

	IEnumerator RequestPostList() {
		_busy = true;

		GameServer.Instance.Request.request_PostList( new HttpNotifyCallback( delegate( object data, eResType state ) {
			// The list is rebuilt only if the dialog is still visible and the request succeeded,
			// and _busy is cleared either way.
			if( IsVisible == true && state == eResType.ERROR_SUCCESS ) {
				SetupPostItems();
			}

			_busy = false;
		} ) );

		while( _busy ) {
			yield return null;
		}
	}

	IEnumerator RequestGetAllPost() {
		if( _busy == true ) {
			yield break;
		}

		List<PostItem> postList = ns.Single<GameInfo>.Instance.Post.GetPostList();
		if( postList == null || postList.Count <= 0 ) {
			yield break;
		}

		// Post IDs are copied first and each post is looked up again by ID inside the loop, so a
		// post that can no longer be found is skipped.
		List<long> allPost = new List<long>();

		_busy = true;

		// 전체 포스트에 대한 id만 추린다.
		for( int i = 0; i < postList.Count; i++ ) {
			allPost.Add( postList[i].PostID );
		}

		bool success = true;
		int recvPost = 0;
		string err = null;

		List<ItemSlot_Info> acquiredItems = new List<ItemSlot_Info>();

		// Claims run one at a time, and each waits for its response. The loop stops at the first
		// server failure or at the first post that fails CheckGetPost, such as when the inventory
		// is full.
		for( int i = 0; i < allPost.Count; i++ ) {
			PostItem pi = ns.Single<GameInfo>.Instance.Post.GetPost( allPost[i] );
			if( pi == null || pi.IsEmpty() == true ) {
				continue;
			}

			if( CheckGetPost( pi, out err ) == true ) {
				bool waitLoop = true;

				GameServer.Instance.Request.request_GetPostItem( pi.PostID, new HttpNotifyCallback( delegate( object data, eResType state ) {
					if( state == eResType.ERROR_SUCCESS ) {
						recvPost += 1;

						GetAcquiredItems( pi, acquiredItems );
					}
					else {
						success = false;
					}

					waitLoop = false;
				} ) );

				while( waitLoop == true ) {
					yield return null;
				}

				if( success == false ) {
					break;
				}
			}
			else {
				success = false;
				break;
			}
		}

		SetupPostItems();

		// 획득 연출
		if( acquiredItems.Count > 1 ) {
			UIManager.Instance.OpenAcquiredItemNotification( acquiredItems );
		}
		else if( acquiredItems.Count == 1 ) {
			UIManager.Instance.OpenAcquiredItemNotification( acquiredItems[0].Info, acquiredItems[0].Amount, false );
		}

		// 완료 메시지
		if( success == false ) {
			// A CheckGetPost failure keeps its own message. A server failure leaves err empty, so
			// the text depends on recvPost: with 3 posts where the third fails, recvPost is 2 and
			// "Post_SomeGetReward" is shown.
			if( string.IsNullOrEmpty( err ) == true ) {
				err = recvPost > 0 ? StringUtil.GetString( "Post_SomeGetReward" ) : StringUtil.GetString( "Post_NoGetReward" );
			}

			UIManager.Instance.OpenMessageBox1( StringUtil.GetString( "Ok" ), err, null );
		}

		_busy = false;
	}

	void SetupPostItems() {
		if( _scrollView != null ) {
			int postCount = ns.Single<GameInfo>.Instance.Post.PostCount();
			_scrollView.SetItemCount( postCount, true );
		}

		RefreshUI();
	}

	/// <summary>
	/// Fails for a null or empty post, or when EnoughInventorySlot reports too little room.
	/// </summary>
	bool CheckGetPost( PostItem post, out string err ) {
		err = string.Empty;

		if( post == null || post.IsEmpty() == true ) {
			err = StringUtil.GetString( "Post_NoPost" );
			return false;
		}

		if( post.EnoughInventorySlot() == false ) {
			err = StringUtil.GetString( "ItemInven_NoEmptySlot" );
			return false;
		}
		
		return true;
	}

	public void OpenPost( int postIndex ) {
		if( _postUI != null ) {
			_postUI.Open( postIndex );
		}
	}

	public void GetPostItem( int postIndex ) {
		if( _busy == true ) {
			UIManager.Instance.ErrorMessage( StringUtil.GetString( "Busy" ) );
			return;
		}

		PostItem post = ns.Single<GameInfo>.Instance.Post.GetPostAt( postIndex );
		string err = null;
		if( CheckGetPost( post, out err ) == false ) {
			if( string.IsNullOrEmpty( err ) == false ) {
				UIManager.Instance.ErrorMessage( err );
			}
			return;
		}

		_busy = true;

		// Items are taken from the post captured before the request, not from the response; a
		// failed request only clears _busy.
		GameServer.Instance.Request.request_GetPostItem( post.PostID, new HttpNotifyCallback( delegate( object data, eResType state ) {
			if( state == eResType.ERROR_SUCCESS ) {

				if( _postUI != null && _postUI.IsVisible == true ) {
					_postUI.SetVisible( false );
				}

				SetupPostItems();
				
				RES_POSTITEMGET res = data as RES_POSTITEMGET;
				if( res != null ) {
					// 획득 연출
					List<ItemSlot_Info> itemList = new List<ItemSlot_Info>();
					GetAcquiredItems( post, itemList );

					if( itemList.Count > 1 ) {
						UIManager.Instance.OpenAcquiredItemNotification( itemList );
					}
					else if( itemList.Count == 1 ) {
						UIManager.Instance.OpenAcquiredItemNotification( itemList[0].Info, itemList[0].Amount, false );
					}
				}
			}

			_busy = false;
		} ) );
	}

	/// <summary>
	/// Adds one entry for each attachment that is present, not empty and has item info.
	/// </summary>
	void GetAcquiredItems( PostItem post, List<ItemSlot_Info> itemList ) {
		if( post == null || itemList == null ) {
			return;
		}

		for( int i = 0; i < post.AttachItems.Count; i++ ) {
			AttachedPostItem attachedItem = post.AttachItems[i];
			if( attachedItem == null || attachedItem.IsEmpty() == true || attachedItem.GetItemInfo() == null ) {
				continue;
			}

			itemList.Add( new ItemSlot_Info( attachedItem.GetItemInfo(), attachedItem.Amount ) );
		}
	}

	public void OnClick_GetAllItems() {
		if( _busy == true ) {
			UIManager.Instance.LineMessage( StringUtil.GetString( "Busy" ) );
			return;
		}

		StartCoroutine( "RequestGetAllPost" );
	}

	public void OnClick_Close() {
		UIManager.Instance.ClosePopup( this );
	}
}
