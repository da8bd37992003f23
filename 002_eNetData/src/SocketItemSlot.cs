using UnityEngine;
using eNetData;

//! 아이템 슬롯.
public class SocketItemSlot {
	private ItemInfo	_info;			//! info 참조를 저장
	private int		_enchantLevel;	//! 강화 레벨

	// CONS / DEST -------------------------------------------------------------
	public SocketItemSlot() {
		Clear();
	}

	/// <summary>
	/// A null source gives an empty slot.
	/// </summary>
	public SocketItemSlot( SocketItemSlot from ) {
		Set( from );
	}

	// PROPERTIES --------------------------------------------------------------
	//! 아이템 등급 반환.
	//! (info가 null이면 None 반환)
	public eItemGrade Grade {
		get { return _info != null ? _info.grade : eItemGrade.None; }
	}

	//! 강화 레벨. (주의: info가 null이어도 강화는 설정 가능)
	public int EnchantLevel {
		get { return _enchantLevel; }
		// No range check is made, and Clear or any Set call resets this value.
		set { _enchantLevel = value; }
	}

	//! 소켓에 장착된 아이템이 있으면, 해당 정보에 대한 ItemInfo의 참조 - Read Only.
	public ItemInfo Info {
		get { return _info; }
	}

	// PUBLIC METHODS ----------------------------------------------------------
	//! info가 null인지 여부.
	//! (값이 null이라는 것은 장착된 아이템이 없다는 것을 의미)
	public bool IsEmpty() { return _info == null; }

	//! 비우기.
	public void Clear() {
		_info			= null;
		_enchantLevel	= 0;
	}

	//! 아이템 설정. (강화 값도 함께 설정)
	public void Set( int itemIndex, int enchantLevel ) {
		// Clearing first means an unknown item id leaves the slot empty with enchant level 0,
		// instead of keeping the previous item.
		Clear();

		ItemInfo info = DbManager.Instance._data_Item_List.GetData( itemIndex );
		// An id with no item data drops the given enchant level as well.
		if( info == null ) return;

		_info			= info;
		_enchantLevel	= enchantLevel;
	}

	//! 아이템 설정. (강화는 0으로 초기화)
	public void Set( int itemIndex ) {
		Set( itemIndex, 0 );
	}

	//! Server -> Client에서 쓰는 ItemSocket을 이용해 설정.
	public void Set( eNetData.Common.ItemSocket data ) {
		Clear();

		if( data == null ) return;

		Set( data.ItemIDX, data.Enchant );
	}

	//! 다른 소켓 슬롯의 값으로 설정.
	public void Set( SocketItemSlot data ) {
		Clear();

		if( data == null ) return;

		// Both slots now refer to the same ItemInfo object; only the enchant level is copied as a
		// value.
		_info			= data.Info;
		_enchantLevel	= data.EnchantLevel;
	}

	//! 아이템 슬롯 데이터를 설정.
	public void Set( ItemSlot data ) {
		Clear();

		// An empty inventory slot gives an empty socket, and its enchant level is not carried
		// over.
		if( data == null || data.IsEmpty() )	return;

		_info			= data.GetItemInfo();
		_enchantLevel	= data.EnchantLevel;
	}

	//! 다른 소켓 슬롯에서 복사.
	public void Copy( SocketItemSlot from ) {
		Set( from );
	}

	//! 첫번째 옵션 이름 반환.
	public string GetOption1_Name() {
		return ItemSlotUtil.GetOption1_Name( _info );
	}

	//! 두번째 옵션 이름 반환.
	public string GetOption2_Name() {
		return ItemSlotUtil.GetOption2_Name( _info );
	}

	//! 첫번째 옵션 타입 반환.
	public eItemOption GetOption1_Type() {
		return ItemSlotUtil.GetOption1_Type( _info );
	}

	//! 두번째 옵션 타입 반환.
	public eItemOption GetOption2_Type() {
		return ItemSlotUtil.GetOption2_Type( _info );
	}

	//! 아이템 첫번째 옵션 수치 반환. (강화 포함)
	public int GetOption1_Value() {
		return ItemSlotUtil.GetOption1_Value( _info, _enchantLevel );
	}

	//! 아이템 두번째 옵션 수치 반환. (강화 포함)
	public int GetOption2_Value() {
		return ItemSlotUtil.GetOption2_Value( _info, _enchantLevel );
	}

	//! 슬롯 색상 반환.
	public Color GetSlotColor() {
		return ItemSlotUtil.GetSlotColor( _info );
	}
}
