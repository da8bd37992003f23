/*
 * Holds the client-side mailbox. CPostData keeps a list of PostItem objects built from server
 * PostData records, and each PostItem parses its attachment string into AttachedPostItem entries
 * backed by item table rows. Setup_PostList replaces the whole list and records the load time.
 * IsInvalidData compares that time against a 30-second window, and SetNewPost or ClearCooltime
 * make the next check report stale data. EnoughInventorySlot checks a post's attachments against
 * the shared inventory's free slots.
 */
using UnityEngine;
using System.Collections.Generic;
using eNetData.Common;

/// <summary>
/// One attachment: an item table row, its detail type and an amount. An entry counts as empty when
/// it has no row, even if a type and amount were set.
/// </summary>
public class AttachedPostItem
{
	// fields.
	private	ItemInfo	_itemInfo	= null;
	private	long		_itemAmount	= 0;
	private	eDetailItemType _itemType = eDetailItemType.None;
	
	//---
	public	AttachedPostItem( ItemInfo info, eDetailItemType type, long amount ){		Set(info,type,amount);		}
	/// <summary>
	/// A null or empty source leaves this copy empty, with type None and amount 0. Later changes to
	/// Amount on the copy never touch the source.
	/// </summary>
	public	AttachedPostItem( AttachedPostItem from )
	{
		if( null != from )
		{
			if( false == from.IsEmpty() )
			{
				Set( from.GetItemInfo(), from.ItemType, from.Amount );
			}
		}
	}

	public	int		ItemIndex	{ get { return (_itemInfo!=null) ? _itemInfo.index : 0; } }
	public	long	Amount		{ get { return _itemAmount; } set { _itemAmount = value; } }
	public	eDetailItemType	ItemType	{ get { return _itemType; } }

	#region set.
	public	bool	IsEmpty()			{	return (null == _itemInfo);	}
	public	void	Clear()				
	{
		_itemInfo = null;
		_itemAmount = 0;
		_itemType = eDetailItemType.None;
	}

	/// <summary>
	/// Clear runs first so no stale field survives. A null info still stores type and amount, but
	/// IsEmpty then reports true.
	/// </summary>
	public	void	Set( ItemInfo info, eDetailItemType type, long amount )
	{
		Clear();

		_itemInfo = info;
		_itemAmount = amount;
		_itemType = type;
	}
	#endregion

	#region get.
	public ItemInfo GetItemInfo()
	{
		return _itemInfo;
	}
	#endregion
}

/// <summary>
/// One mail entry. It counts as empty while its ID is 0 or negative, which is how Set marks
/// rejected server records.
/// </summary>
public class PostItem
{
	// fields.
	private	long	_postID			= 0;
	private	long	_expireTime		= 0;
	private	string	_userName		= string.Empty;
	private	string	_message		= string.Empty;
	private	List<AttachedPostItem> _attachItems	= new List<AttachedPostItem>();

	//---
	public	PostItem(){}

	#region set.
	public	bool	IsEmpty()	{	return ( _postID <= 0 );	}

	public	void	Clear()
	{
		_postID = 0;
		_expireTime = 0;
		_userName = string.Empty;
		_message = string.Empty;
		_attachItems.Clear();
	}
	#endregion

	//---
	#region get.
	public	long	PostID{	get{ return _postID; }	}
	public	long	ExpireTime{	get{ return _expireTime; }	}
	public	string	UserName{	get{ return _userName; }	}
	public	string	Message{	get{ return _message; }	}
	public List<AttachedPostItem>	AttachItems{ get{ return _attachItems; } }
	#endregion

	//---
	#region setup server-data.
	public	void	Set( PostData data )
	{
		// Clearing first means a null record, or one with ID <= 0, leaves an empty post rather
		// than values from an earlier Set.
		Clear();

		if( null == data || 0 >= data.PostID )
		{
			return;
		}

		_postID		= data.PostID;
		_expireTime	= data.ExpireTs;

		_userName = (false == string.IsNullOrEmpty(data.SendName))? data.SendName : string.Empty;

		// The message is passed to StringUtil.GetString, with MessageParam as its single parameter
		// when non-zero. If that lookup returns null or empty, the raw message is kept instead.
		string temp = null;
		if( false == string.IsNullOrEmpty(data.Message) )
		{
			if( 0 != data.MessageParam )
			{
				temp = StringUtil.GetString( data.Message, data.MessageParam.ToString(), null, null, null );
			}
			else
			{
				temp = StringUtil.GetString( data.Message, null, null, null, null );
			}
		}
		if( string.IsNullOrEmpty(temp) )
		{
			temp = data.Message;
		}

		_message = ( false == string.IsNullOrEmpty( temp ) )? temp : string.Empty;

		// Attachments are appended after Clear emptied the list, so calling Set again never
		// duplicates items.
		ParseItem( data.ItemData );
	}
	#endregion

	//---
	public AttachedPostItem GetAttachItemAt( int index )
	{
		if( 0 <= index && index < _attachItems.Count )
		{
			return _attachItems[index];
		}
		return null;
	}

	#region inventory-check.
	public bool EnoughInventorySlot()
	{
		if( true == IsEmpty() )
		{
			return false;
		}

		// Fast path: with at least as many free slots as attachment entries, every entry fits in
		// its own slot, so no stacking needs to be worked out.
		int emptySlotCount = ns.Single<GameInfo>.Instance.ItemInven.EmptySlotCount;

		if( emptySlotCount >= _attachItems.Count )
		{
			return true;
		}
		
		int nonOverlapCount = 0;			// overlap-item을 제외한 아이템 갯수.
		// Stackable attachments are merged by ItemIndex into copies, so summing Amount here never
		// changes the post's own entries.
		List<AttachedPostItem> overlapList = new List<AttachedPostItem>();

		for( int i=0; i<_attachItems.Count; ++i )
		{
			AttachedPostItem item = _attachItems[i];

			if( null == item || true == item.IsEmpty() )
			{
				continue;
			}

			ItemInfo info = item.GetItemInfo();
			// Entries that are not inventory items need no slot and are skipped.
			if( null == info || false == info.IsInvenItem() )
			{
				continue;
			}

			// 중첩 가능.
			if( 1 < info.limit_stack )
			{
				// 첨부아이템 중 overlap-list에 이미 존재하는 아이템.
				AttachedPostItem listItem = null;
				for( int j=0; j<overlapList.Count; ++j )
				{
					if( item.ItemIndex == overlapList[j].ItemIndex )
					{
						listItem = overlapList[j];
						break;
					}
				}

				if( null != listItem )
				{
					listItem.Amount += item.Amount;
				}
				else
				{
					overlapList.Add( new AttachedPostItem(item) );
				}
			}
			else
			{
				// 중첩 불가능 아이템은 무조건 개별 슬롯을 필요로 한다.
				++nonOverlapCount;
			}
		}
		
		// With 4 free slots, 3 non-stackable entries leave 1 slot for the merged stackable items.
		// With 5 non-stackable entries, the check fails at once.
		if( nonOverlapCount > 0 )
		{
			if( nonOverlapCount > emptySlotCount )
			{
				return false;
			}

			emptySlotCount -= nonOverlapCount;
		}

		if( overlapList.Count > 0 )
		{
			for( int i=0; i<overlapList.Count; ++i )
			{
				// 해당 아이템을 획득하는데 필요한 슬롯의 갯수를 갱신한다.
				int dumy1 = 0, dumy2 = 0;
				AttachedPostItem item = overlapList[i];
				// The inventory decides whether each merged item fits, and a false result fails
				// the whole post. A positive second out value is charged against the remaining
				// slots, failing once the count drops below zero.
				if( ns.Single<GameInfo>.Instance.ItemInven.HasEmptySlot_OverlapedItem( item.GetItemInfo(), item.Amount, out dumy1, out dumy2 ) )
				{
					if( dumy2 > 0 )
					{
						emptySlotCount -= dumy2;
						if( emptySlotCount < 0 )
						{
							return false;
						}
					}
				}
				else
				{
					return false;
				}
			}
		}

		return true;
	}
	#endregion

	#region parse item-string.
	public void ParseItem( string itemStream )
	{
		if( string.IsNullOrEmpty( itemStream ) )
		{
			// 첨부 아이템이 없음.
			return;
		}

		// Both '|' and space split tokens, read as a flat run of type, index and amount triples.
		// For example, "1|0|500" gives one entry: type 1, index 0, amount 500. Adjacent separators
		// yield empty tokens, which still count toward the length checks.
		char[] sep = new char[2]{ '|', ' ' };

		string[] itemList = itemStream.Split( sep );
		if( null == itemList || itemList.Length < 3 )
		{
			return;
		}
		// A token count that is not a multiple of three rejects the whole stream, adding nothing.
		if( 0 != (itemList.Length%3) )
		{
			// 3의 배수가 아니면 안됨.
			return;
		}

		for( int i=0; i<itemList.Length; i+=3 )
		{
			int type	= StringUtil.ConvertToInt32( itemList[i] );
			int index	= StringUtil.ConvertToInt32( itemList[i+1] );
			long amount = StringUtil.ConvertToInt64( itemList[i+2] );

			ItemInfo info = null;
			if( 0 < index )
			{
				// 직접 인덱스 값으로 지칭해서 받은 아이템인 경우 그대로 세팅.
				info = DbManager.Instance._data_Item_List.GetData( index );
			}
			
			// With index 0, or an index the table lacks, the default row for the detail type is
			// used. If that is null too, the entry is still added but reports empty.
			if( null == info )
			{
				// 인덱스 값이 없거나 DB에서 찾을 수 없는 경우 타입별 기본값을 설정한다.
				info = DbManager.Instance._data_Item_List.GetData_byType( (eDetailItemType)type );
			}

			_attachItems.Add( new AttachedPostItem( info, (eDetailItemType)type, amount ) );
		}
	}
	#endregion
}

public class CPostData : GameInfoEntity
{
	// fields.
	private	float		_lastTime		= 0.0f;
	private bool		_hasNewPost		= false;

	private	List<PostItem>	_postList	= new List<PostItem>();
	
	//---
	public	CPostData(){}

	#region reset & cooltime.
	public	void	Reset()
	{
		_lastTime = 0.0f;
		_hasNewPost = false;
		_postList.Clear();
	}

	/// <summary>
	/// True when the list should be fetched again in any of three cases: a new post was flagged,
	/// nothing has loaded since Reset or ClearCooltime (time 0), or 30 seconds of real time have
	/// passed since the last Setup_PostList.
	/// </summary>
	public	bool	IsInvalidData()
	{
		if( true == _hasNewPost )
		{
			return true;
		}
		if( 0.0f == _lastTime )
		{
			return true;
		}
		if( Time.realtimeSinceStartup-_lastTime >= 30.0f )
		{
			return true;
		}

		return false;
	}
	#endregion

	//---
	#region get & set.
	
	public int PostCount()						{ return _postList.Count; }
	public bool HasPost()						{ return ( true == _hasNewPost || 0 < _postList.Count ); }
	public void SetNewPost()					{ _hasNewPost = true; }

	public void ClearCooltime()					{ _lastTime = 0f; }

	#region post-item.
	public PostItem GetPost( long postID )
	{
		for( int i=0; i<_postList.Count; ++i )
		{
			if( _postList[i].PostID == postID )
			{
				return _postList[i];
			}
		}
		return null;
	}

	public PostItem GetPostAt( int index )
	{
		if( 0 <= index && index < _postList.Count )
		{
			return _postList[index];
		}
		return null;
	}

	public List<PostItem>	GetPostList(){ return _postList; }
	#endregion
	#endregion

	#region setup server-data.
	/// <summary>
	/// A null list leaves the posts and timing untouched. Otherwise the list is rebuilt: null
	/// records are skipped, while records with ID &lt;= 0 are added as empty posts. Loading clears
	/// the new-post flag and restarts the 30-second window.
	/// </summary>
	public void	Setup_PostList( ref List<PostData> post )
	{
		if( null == post )
		{
			return;
		}

		_postList.Clear();

		for( int i=0; i<post.Count; ++i )
		{
			if( null == post[i] )
			{
				continue;
			}

			PostItem item = new PostItem();
			item.Set( post[i] );
			_postList.Add( item );
		}

		_hasNewPost = false;
		_lastTime = Time.realtimeSinceStartup;
	}
	#endregion

	//---
	#region remove post.
	public	void	RemovePost( long postID )
	{
		PostItem item = GetPost(postID);
		if( null != item )
		{
			_postList.Remove(item);
		}
	}

	public void RemovePost( List<long> postList )
	{
		if( null == postList )
		{
			return;
		}

		for( int i=0; i<postList.Count; ++i )
		{
			long postid = postList[i];
			if( 0 < postid )
			{
				RemovePost(postid);
			}
		}
	}
	#endregion
}
