/*
 * Shows the details of an item the player has not yet equipped, with an Equip button that hands
 * the item back to the enclosing ItemEquipmentUI and a Back button that returns to its item list.
 * Setup stores the slot, or hides the panel for a null or empty slot, and then calls RefreshUI.
 * OnRefreshUI copies the slot's name, level, count, enchant text and experience progress into
 * whichever widgets are assigned, then fills the base option and one panel per socket.
 */
using System.Collections.Generic;
using UnityEngine;


public class ItemEquipmentUI_ItemInfo_NewItem : wUIElement
{
	public UISprite		_itemSlotImage;
	public UISprite		_itemIconImage;
	public UILabel		_itemName;
	public UILabel		_itemDesc;
	public UILabel		_itemLevel;
	public UILabel		_itemCount;
	public UILabel		_itemEnchantLevel;
	public ItemEquipmentUI_ItemInfo_Option	_baseOption;
	public ItemEquipmentUI_ItemInfo_Option[]	_socketOption;
    public UIProgressBar _baseItemExpbar;
    public UILabel       _baseItemExpLabel;
    public UILabel       _baseItemExpEnchantLevel;

	/// <summary>
	/// Null whenever Setup got a null or empty slot; OnRefreshUI and OnClick_Equip then do nothing.
	/// </summary>
	private ItemSlot	_itemData;				// current data

	public void Setup( ItemSlot slot )
	{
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

	private ItemEquipmentUI GetParent()
	{
		// Searched again on every call rather than cached, and null when no ancestor is an
		// ItemEquipmentUI, which both click handlers check for.
		return GetComponentInParent<ItemEquipmentUI>();
	}

	private bool IsSocketItem()
	{
		if( _itemData != null && _itemData.IsEmpty() == false )
		{
			return _itemData.GetItemInfo().sortType == eItemCategory.Socket;
		}

		return false;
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

			// An icon name that does not resolve to a sprite hides the icon object instead of
			// leaving an empty image.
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

        if (_baseItemExpEnchantLevel != null)
        {
            _baseItemExpEnchantLevel.text = _itemData.EnchantLevelText;
        }

        if(_baseItemExpbar != null)
        {
            // The bar shows progress inside the current enchant step: EnchantExp 150, previous
            // threshold 100 and next threshold 200 give (150-100)/(200-100) = 0.5.
            if( _itemData.GetIsMAXExp() )
			{
				_baseItemExpbar.value = 1.0f;
			}
			else
			{
				_baseItemExpbar.value = (_itemData.EnchantExp - _itemData.BeforeGetMaxExpForInfuse()) / ((float)_itemData.GetMaxExpForInfuse() - (float)_itemData.BeforeGetMaxExpForInfuse());
			}
        }

        if( _baseItemExpLabel != null )
        {
			if( _itemData.GetIsMAXExp())
            {
                _baseItemExpLabel.text = string.Format( "MAX" );
            }
            else
            {
                _baseItemExpLabel.text = string.Format( "{0}/{1}", _itemData.EnchantExp, _itemData.GetMaxExpForInfuse() );
            }
        }



		// 옵션, 소켓옵션 보여주기
		if( _baseOption != null )
		{
			// Every option panel is hidden first, so panels left from a previous item with more
			// sockets stay hidden; only those set up below get new data.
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


		if( _itemData.GetItemInfo() != null )
		{

			eItemCategory sortType = _itemData.GetItemInfo().sortType;

			// 장비
			if( _baseOption != null )
			{
				_baseOption.SetupItem( _itemData );
			}


			List<SocketItemSlot> listSocket = _itemData.SocketItems;

			if( _socketOption != null )
			{

				// Stops at the shorter of the two lists: three sockets with two panels fill only
				// panels 0 and 1.
				for( int i=0; i < listSocket.Count && i < _socketOption.Length; ++i )
				{
					if( _socketOption[i] != null )
					{
						// The second argument is true only when the item itself is Equipment.
						_socketOption[i].SetupSocket( listSocket[i], sortType == eItemCategory.Equipment);
					}
				}

			}
		}
	}


	public void OnClick_Equip()
	{
		if( _itemData == null || _itemData.IsEmpty() )
			return;

		//장비창 가져오기
		var parentUI = GetParent();
		if( parentUI != null )
		{
			// Socket items go through EquipSocket and all other items through EquipItem.
			if( IsSocketItem() == true )
			{
				parentUI.EquipSocket( _itemData );
			}
			else
			{
				parentUI.EquipItem( _itemData );
			}
		}
	}

	public void OnClick_Back()
	{
		// 원래의 장비창으로 돌아가기
		var parentUI = GetParent();
		if( parentUI != null )
		{
			parentUI.ShowItemList();
		}

	}

}
