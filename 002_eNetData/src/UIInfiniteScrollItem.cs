/*
 * Makes each entry of an NGUI infinite scroll list act as a clickable, draggable cell and reports
 * its input and visibility to the owning UIInfiniteScrollView. listPopulator must be assigned
 * before Start, which binds drag scrolling to the list's UIScrollView and sizes the collider and
 * widget to the list's item dimensions. NGUI input callbacks forward to listPopulator.SendEvent,
 * tagged with itemDataIndex. While the list is moving, Update rechecks visibility; when the item
 * leaves the panel, its collider is disabled and the list's ItemIsInvisible coroutine is started.
 * The event helpers subscribe to ItemEvent and customEvent, which belong to the list and are
 * shared by every item.
 */
using UnityEngine;

/// <summary>
/// This script is attached to dynamically created list items so that they can receive onHover and onPress notifications.
/// </summary>
[ AddComponentMenu("NGUI/Interaction/Infinite Scroll Item") ]
[ RequireComponent( typeof( UIWidget ) ) ]
[ RequireComponent( typeof( BoxCollider ) ) ]
[ RequireComponent( typeof( UIDragScrollView ) ) ]
public class UIInfiniteScrollItem : MonoBehaviour
{
	/// <summary>
	/// Passed as the first argument of listPopulator.SendEvent; Start is 0 and the rest count up in
	/// declaration order.
	/// </summary>
	public enum EventType
	{
		Start = 0,
		OnDestroy,
		OnClick,
		OnMouseOver,
		OnMouseOut,
		OnPress,
		OnRelease,
		OnDoubleClick
	}


	[HideInInspector]
	public UILabel label;
	[HideInInspector]
	public UIPanel panel;
	[HideInInspector]
	public UIInfiniteScrollView listPopulator;
	[HideInInspector]
	public int maxPerLine = 1; // set by UIInfiniteScrollView.maxPerLine
	[HideInInspector]
	public int itemNumber;      //Real index number for this newly item.
	[HideInInspector]
	public int itemDataIndex;   //Row(line)
	[HideInInspector]
	public int lastRealIndex;
	[HideInInspector]
	public int lastIndex;
	
	[HideInInspector]
	public UIWidget thisWidget;
	BoxCollider thisCollider;
	bool isVisible = true;

	private object customParam; //custom by user, must be cast
	public object CustomParam
	{ 
		get { return customParam; }
		set { customParam = value; }
	} 

	[HideInInspector]
	public EventType eventType;

	public void SetEventType( EventType event_type )
	{ 
		eventType = event_type;
	} 

	public EventType GetEventType()
	{ 
		return eventType;
	} 


	/// <summary>
	/// Set only at the end of Start, so OnEnable skips the hover refresh until setup has run.
	/// </summary>
	private bool	mStarted = false;

	void Start()
	{
		if ( listPopulator == null )
			Debug.LogError( "UIInfiniteScrollItem:: listPopulator is not assigned" );
		
		thisCollider = GetComponent<BoxCollider>();
		thisWidget = GetComponent<UIWidget>();
		
		GetComponent<UIDragScrollView>().scrollView = listPopulator.GetComponent<UIScrollView>();
		
		transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
		// Only x and y follow the list's item size, and the collider keeps its own z depth; widget
		// sizes are truncated to int, so 120.7 becomes 120.
		thisCollider.size = new Vector3( listPopulator.itemWidth, listPopulator.itemHeight, thisCollider.size.z );
		thisWidget.width = (int) listPopulator.itemWidth;
		thisWidget.height = (int) listPopulator.itemHeight;

		mStarted = true;
	}

	void Update()
	{
		// Visibility is queried only while the scroll view has momentum on either axis, so a list
		// at rest does no per-frame panel check.
		if ( Mathf.Abs( listPopulator.draggablePanel.currentMomentum.x ) > 0 || Mathf.Abs( listPopulator.draggablePanel.currentMomentum.y ) > 0 )
			CheckVisibilty();
	}

	public bool verifyVisibility()
	{
		return panel.IsVisible( thisWidget );
	}


	void OnEnable()
	{
		// Re-reports the current highlight state to the list as a hover-over or hover-out event.
		if ( mStarted )
			OnHover( UICamera.IsHighlighted( gameObject ) );
	}


	void OnHover( bool isOver )
	{
		if ( enabled )
		{
			if ( isOver ) 
				listPopulator.SendEvent( EventType.OnMouseOver, itemDataIndex );
			else 
				listPopulator.SendEvent( EventType.OnMouseOut, itemDataIndex );
		}
	}

	void OnPress( bool isPressed )
	{
		if ( enabled )
		{
			if ( isPressed )
				listPopulator.SendEvent( EventType.OnPress, itemDataIndex );
			else 
				listPopulator.SendEvent( EventType.OnRelease, itemDataIndex );
		}
	}

	void OnSelect( bool isSelected )
	{
		// Deselection always maps to hover-out, while selection maps to hover-over only under the
		// Controller scheme.
		if ( enabled && (!isSelected || UICamera.currentScheme == UICamera.ControlScheme.Controller) )
			OnHover( isSelected );
	}

	void OnClick()
	{
		if ( enabled )
			listPopulator.SendEvent( EventType.OnClick, itemDataIndex );
	}

	void OnDoubleClick()
	{
		if ( enabled )
			listPopulator.SendEvent( EventType.OnDoubleClick, itemDataIndex );
	}

	public void CheckVisibilty()
	{
		if ( panel == null || thisWidget == null )
			return;

		bool checkVisible = panel.IsVisible( thisWidget );
		// Acts only on a change of state, so the collider toggles and ItemIsInvisible starts once
		// per transition to hidden, not every frame.
		if ( checkVisible != isVisible )
		{
			isVisible = checkVisible;
			thisCollider.enabled = isVisible;
			if ( !isVisible )
				StartCoroutine( listPopulator.ItemIsInvisible( itemNumber ) );
		}
	}

	/// <summary>
	/// ItemEvent lives on listPopulator, so a delegate added through any item receives the events
	/// sent by all items.
	/// </summary>
	public void AddEvent( UIInfiniteScrollView.ItemNotifyCallback item_delegate )
	{
		listPopulator.ItemEvent += item_delegate;
	}

	public void DeleteEvent( UIInfiniteScrollView.ItemNotifyCallback item_delegate )
	{
		listPopulator.ItemEvent -= item_delegate;
	}

	public void SendEvent( EventType event_type, int target_itemDataIndex )
	{
		listPopulator.SendEvent( event_type, target_itemDataIndex );
	}

	public UIInfiniteScrollView.ItemCustomEvent GetCustomEvent()
	{
		return listPopulator.customEvent;
	}

	public void AddCustomEvent( UnityEngine.Events.UnityAction<object,object> call )
	{
		listPopulator.customEvent.AddListener( call );
	}

	public void SendCustomEvent( object arg0, object arg1 )
	{
		listPopulator.customEvent.Invoke( arg0,arg1 );
	}

	public void RemoveCustomEvent( UnityEngine.Events.UnityAction<object,object> call )
	{
		listPopulator.customEvent.RemoveListener( call );
	}

	public void RemoveAllCustomEvent()
	{
		listPopulator.customEvent.RemoveAllListeners();
	}


	/// <summary>
	/// True when the flattened index for this column is below lastRealIndex.
	/// </summary>
	public bool HasRealIndex( int index )
	{
		int realLineIndex = GetRealIndexForItem( index );
		if ( realLineIndex < lastRealIndex )
			return true;
		return false;
	}

	/// <summary>
	/// Flattens a row and column: itemDataIndex * maxPerLine + index, with index clamped to
	/// maxPerLine - 1. With row 3, maxPerLine 4 and index 6, the index clamps to 3 and the result
	/// is 15. A negative row returns 0, and a maxPerLine of 0 or less returns the row itself.
	/// </summary>
	public int GetRealIndexForItem( int index )
	{
		if ( itemDataIndex < 0 )
			return 0;
		
		if ( maxPerLine > 0 )
		{   //number for max_item_multiple
            //!check clamped in each row
			if ( index >= maxPerLine )
				index = maxPerLine - 1;

			int real_index = itemDataIndex;
			real_index = itemDataIndex * maxPerLine + index;
			
			return real_index;  
		}
		return itemDataIndex;   //when pressed data index
	}

	/// <summary>
	/// Returns the list's shared itemData object, not an entry chosen for this item.
	/// </summary>
	public object GetItemData()
	{  
		return listPopulator.itemData;
	}

}
