/*
 * Shows the details of an item that is already equipped, with a take-off button showing its
 * removal cost and up to one button per socket for fitting or changing a socket item. Setup stores
 * the slot and clears the socket selection, then calls RefreshUI. OnRefreshUI fills the common
 * labels and experience bar, hides every option panel, socket highlight and socket button, and
 * re-enables them for each socket only when the item is Equipment. A socket button calls
 * SelectSocket, which records the index, moves the highlight and reports the index to the parent
 * through OnSelect_Socket.
 */
using UnityEngine;


public class ItemEquipmentUI_ItemInfo_OldItem : wUIElement
{
	public UISprite		_itemSlotImage;
	public UISprite		_itemIconImage;
	public UILabel		_itemName;
	public UILabel		_itemDesc;
	public UILabel		_itemLevel;
	public UILabel		_itemCount;
	public UILabel		_itemEnchantLevel;
    public UILabel		_ItemTakeOffCost;
	public UILabel[]	_socketButtonText;
	public UIButton[]	_socketButton;
	public GameObject[]	_socketSelect;
	public ItemEquipmentUI_ItemInfo_Option	_baseOption;
	public ItemEquipmentUI_ItemInfo_Option[]	_socketOption;
	public UIProgressBar	_baseItemExpbar;
	public UILabel			_baseItemExpLabel;
	public UILabel			_baseItemExpEnchantLevel;


	private ItemSlot	_itemData	= null;	// current data
	/// <summary>
	/// Cached after the first successful lookup in GetParent; while no parent is found, every call
	/// searches again.
	/// </summary>
	private ItemEquipmentUI _parent	= null;			// parent ui

	/// <summary>
	/// -1 means no socket is selected; every index from 0 up matches the widget arrays.
	/// </summary>
	private int			_selectedSocket	= -1;		// selected socket index


	public void Setup( ItemSlot slot )
	{
		// A newly shown item starts with no socket selected, so an index chosen on the previous
		// item does not carry over.
		_selectedSocket = -1;

		if( slot == null || slot.IsEmpty() )
		{
			_itemData = null;
			SetVisible( false );
		}
		else
		{
			_itemData = slot;
			SetVisible( true );

			RefreshUI();
		}
	}

	public int SelectedSocketIndex()
	{
		return _selectedSocket;
	}

	private ItemEquipmentUI GetParent()
	{
		if( _parent == null )
		{
			_parent = GetComponentInParent<ItemEquipmentUI>();
		}

		return _parent;
	}


	/// <summary>
	/// These four getters return null for a missing array or an out-of-range index, which lets
	/// OnRefreshUI loop over more sockets than there are widgets.
	/// </summary>
	private ItemEquipmentUI_ItemInfo_Option GetSocketOption( int index )
	{
		if( _socketOption != null && 0 <= index && index < _socketOption.Length )
		{
			return _socketOption[index];
		}

		return null;
	}

	private GameObject GetSocketSelect( int index )
	{
		if( _socketSelect != null && 0 <= index && index < _socketSelect.Length )
		{
			return _socketSelect[index];
		}

		return null;
	}

	private UIButton GetSocketButton( int index )
	{
		if( _socketButton != null && 0 <= index && index < _socketButton.Length )
		{
			return _socketButton[index];
		}

		return null;
	}

	private UILabel GetSocketButtonText( int index )
	{
		if( _socketButtonText != null && 0 <= index && index < _socketButtonText.Length )
		{
			return _socketButtonText[index];
		}

		return null;
	}


	private void SelectSocket( int index )
	{
		// The index is stored before the early return, so SelectedSocketIndex reflects the click
		// even when no highlight array is assigned.
		_selectedSocket	= index;

		// Without highlight objects the parent is not told about the selection.
		if( _socketSelect == null )
			return;


		for( int i=0; i<_socketSelect.Length; ++i )
		{
			if( _socketSelect[i] != null )
			{
				// Exactly one highlight stays active, the one at the chosen index; with index -1
				// all of them are off.
				_socketSelect[i].SetActive( index == i );
			}
		}


		var parentUI = GetParent();
		if( parentUI != null )
		{
			parentUI.OnSelect_Socket( index );
		}
	}


	public override void OnRefreshUI()
	{
		base.OnRefreshUI();

		if( _itemData == null || _itemData.IsEmpty() )
			return;


		if( _itemSlotImage != null )
		{
			_itemSlotImage.color = _itemData.GetSlotColor();
		}

		if( _itemIconImage != null )
		{
			_itemIconImage.spriteName = _itemData.GetItemInfo().icon_resouce;

			_itemIconImage.gameObject.SetActive( _itemIconImage.isValid );
		}

		if( _itemName != null )
		{
			_itemName.text = _itemData.ItemName;
		}

		if( _itemLevel != null )
		{
			_itemLevel.text = string.Format( "Lv.{0}", _itemData.Level );
		}

		if( _itemDesc != null )
		{
			_itemDesc.text = _itemData.ItemDesc;
		}

		if( _itemCount != null )
		{
			_itemCount.text = _itemData.AmountText;
		}

		if( _itemEnchantLevel != null )
		{
			_itemEnchantLevel.text = _itemData.EnchantLevelText;
		}
		if( _baseItemExpEnchantLevel != null )
		{
			_baseItemExpEnchantLevel.text = _itemData.EnchantLevelText;
		}

		if( _baseItemExpbar != null )
		{
			if( _itemData.GetIsMAXExp() )
			{
				_baseItemExpbar.value = 1.0f;
			}
			else
			{
				// Same progress fraction as the bar above: EnchantExp 30 between thresholds 0 and
				// 120 gives 30/120 = 0.25.
				_baseItemExpbar.value = (_itemData.EnchantExp - _itemData.BeforeGetMaxExpForInfuse()) / ((float)_itemData.GetMaxExpForInfuse() - (float)_itemData.BeforeGetMaxExpForInfuse());
			}
		}

		if( _baseItemExpLabel != null )
		{
			if( _itemData.GetIsMAXExp() )
			{
				_baseItemExpLabel.text = string.Format( "MAX" );
			}
			else
			{
				_baseItemExpLabel.text = string.Format( "{0}/{1}", _itemData.EnchantExp, _itemData.GetMaxExpForInfuse() );
			}
		}



		// 옵션, 소켓옵션 닫아놓기
		if( _baseOption != null )
		{
			_baseOption.SetVisible( false );
		}

		if( _socketOption != null )
		{
			for( int i=0; i<_socketOption.Length; ++i )
			{
				if( _socketOption[i] != null )
				{
					_socketOption[i].SetVisible( false );
				}
			}
		}

		// Highlights and buttons are cleared here and turned back on in the socket loop below, so
		// an item with fewer sockets leaves no stale buttons.
		if( _socketSelect != null )
		{
			for( int i=0; i<_socketSelect.Length; ++i )
			{
				if( _socketSelect[i] != null )
				{
					_socketSelect[i].SetActive( false );
				}
			}
		}

		if( _socketButton != null )
		{
			for( int i=0; i<_socketButton.Length; ++i )
			{
				if( _socketButton[i] != null )
				{
					_socketButton[i].gameObject.SetActive( false );
				}
			}
		}

        if (_ItemTakeOffCost != null)
        {
            int takeoffPrice = 0;
			 
            // The cost comes from the grade table for this item and is shown through
            // StringUtil.NumberText.
            takeoffPrice = GameInfo.Instance.IGrade.GetRemoveEquipCost(_itemData);

            _ItemTakeOffCost.text = StringUtil.NumberText(takeoffPrice);
        }


		// 장비 클릭시
		if( 	_itemData.GetItemInfo() != null
			&& 	_itemData.GetItemInfo().sortType == eItemCategory.Equipment)
		{

			// 장비
			if( _baseOption != null )
			{
				_baseOption.SetupItem( _itemData );
			}


			int sockCountMax = _itemData.GetSocketCount();

			// GetSocketCount drives the loop; with 3 sockets and 2 buttons, index 2 gets null
			// widgets and is skipped.
			for( int i=0; i<sockCountMax; ++i )
			{
				var	enchantInfo	= _itemData.GetSocketAt( i );

				var	socketButton = GetSocketButton( i );

				var	socketButtonText = GetSocketButtonText( i );

				var	socketSelect = GetSocketSelect( i );

				var socket	= GetSocketOption( i );
				if( socket != null )
				{
					socket.SetupSocket( enchantInfo, true );
				}

				

				if( socketButton != null )
				{
					socketButton.gameObject.SetActive( true );
				}

				if( socketButtonText != null )
				{
					// An occupied socket offers a change and an empty or null socket offers
					// equipping.
					if( enchantInfo != null && enchantInfo.IsEmpty() == false )
					{
						socketButtonText.text = StringUtil.GetString( "ItemEquip_Socket_Change");
					}
					else
					{
						socketButtonText.text = StringUtil.GetString( "ItemEquip_Socket_Equip");
					}
				}

				if( socketSelect != null )
				{
					// Restores the highlight for a socket picked since the last Setup, because the
					// reset above turned it off.
					socketSelect.SetActive( _selectedSocket == i );
				}
			}
		}
	}

	public void OnClick_TakeOff()
	{
		if( _itemData == null || _itemData.IsEmpty() )
			return;

		//장비창 가져오기
		var parentUI = GetParent();
		if( parentUI != null )
		{
			parentUI.TakeOffItem( _itemData );
		}
	}

	public void OnClick_Socket1()
	{
		// The two socket buttons map to indices 0 and 1.
		SelectSocket( 0 );
	}

	public void OnClick_Socket2()
	{
		SelectSocket( 1 );
	}
}
