/*
 * Shows one card of the summon result. Setup takes the whole server response, reads the entry at
 * _itemIndex, resolves the item definition, and fills the icon, slot colour, name, amount, card
 * faces and back-card sizes. Weapons are looked up by the ItemIDX in AddedItemList and other items
 * by parsing ItemCode from ItemDataList, and OnPress_Item repeats that split to build a tooltip.
 * Card faces come in a normal slot 0 and a rare slot 3, chosen by SetCardGrade and then decorated
 * by SetCardItemIcon from the reward group table. OpenCardAnimation plays the flip and sets
 * IsOpenCard, the flag the result popup polls each frame.
 */
using eNetData.Common;
using System;
using System.Collections.Generic;
using UnityEngine;

public class ItemSummonUI_ResultItem : MonoBehaviour
{
	/// <summary>
	/// Effect prefab names inside the bd_effect.unity3d bundle, indexed 0 to 5 by SetFxGrade from
	/// Normal to Immortal.
	/// </summary>
	public string[] _strFxGrade = new string[]
	{
		"ui_ItemGrade1",
		"ui_ItemGrade2",
		"ui_ItemGrade3",
		"ui_ItemGrade4",
		"ui_ItemGrade5",
		"ui_ItemGrade6"
	};
	[HideInInspector]
	public bool isDebug;
	public UISprite _itemIcon;
	public UISprite _itemSlot;
	public UILabel _itemAmount;
	public UILabel _itemName;
	//아이템이 카드의 어떤 아이템인지를 참조하기 위해서
	public eItemSummonType summondatatype;
	//0 : 일반 1 : 마법 2 : 희귀 3 : 유일
	//카드 정보 설정
	public GameObject[] _frontCard;
	/// <summary>
	/// Together with _frontCard, index 0 holds the normal face and index 3 the rare face; the code
	/// indexes 3 directly, so each array needs at least four entries.
	/// </summary>
	public GameObject[] _backCard;
	
	private eNetData.Common.RES_SUMMON_ITEM _resSummonItem;
	public SkinnedMeshRenderer _meshrender;
	
	/// <summary>
	/// Position of this card's entry in the response's ItemDataList, also used as the index into
	/// AddedItemList for weapons.
	/// </summary>
	public int _itemIndex;
	
	private Animator _animator;

	private GameObject _objFxGrade;

	/// <summary>
	/// Set by CheckSummonReady to the hero slot whose soul stones are enough for the next grade.
	/// </summary>
	HeroSlot ReadySummonHero;

	/// <summary>
	/// True when the soul stone on this card is enough to summon a hero not yet owned; only
	/// soul-stone cards update it.
	/// </summary>
	public bool IsSummon = false;

	bool _isOneTime;

	//카드 효과
	public GameObject _rarecard_Line;
	public GameObject _card_blinks;
	public GameObject _rarecard_blinks;

	/// <summary>
	/// Set by OpenCardAnimation; the result popup resets it on Open and polls it to know when all
	/// cards are face up.
	/// </summary>
	public bool IsOpenCard = false;

	private ItemInfo item;

	/// <summary>
	/// Used when Setup gets a null response: empties the amount and icon and restores the default
	/// slot colour, but leaves the name and card faces as they were.
	/// </summary>
	public void Clear()
	{
		_resSummonItem = null;
		this._itemAmount.text = string.Empty;
		this._itemSlot.color = ItemSlotUtil.GetDefaultSlotColor();
		this.setIcon(string.Empty);
	}
	
	public void Setup(eNetData.Common.RES_SUMMON_ITEM info, bool isOne)
	{
		if (info == null)
		{			
			Clear();
			return ;
		}
		// Rare and blink effects are switched off first so a reused card does not keep the last
		// result's highlights; later steps turn them back on by grade.
		_rarecard_Line.SetActive(false);
		_card_blinks.SetActive(false);
		_rarecard_blinks.SetActive(false);
		_isOneTime = isOne;
		_resSummonItem = info;
		// Each guard below returns with the effects already off and the previous icon, name and
		// amount still showing.
		if (_resSummonItem == null || _resSummonItem.ItemDataList == null)
		{
			return ;
		}
		if (_resSummonItem.ItemDataList.Count <= _itemIndex)
		{
			return;
		}
		if (_resSummonItem.ItemDataList[_itemIndex] == null)
		{
			return ;
		}

		// Relies on summondatatype being set before Setup runs, as the popup's SetSummonDataType
		// does.
		if(summondatatype == eItemSummonType.WEAPON)
		{
			//무기일 경우 개별적으로 인벤토리에 들어가기 때문에 ItemID로 ItemData를 가지고 와야된다.
			item = DbManager.Instance._data_Item_List.GetData(_resSummonItem.AddedItemList[_itemIndex].ItemIDX);
		}
		else 
		{
			//나머지 아이템 타입일 경우
			item = DbManager.Instance._data_Item_List.GetData(int.Parse(_resSummonItem.ItemDataList[_itemIndex].ItemCode));
		}
		if (item == null)
		{
			return ;
		}
		
		// 4각 이미지 색 변경
		this._itemSlot.color = ItemSlotUtil.GetSlotColor(item);
		
		setAtlas(item.atlas);
		
		setIcon(item.icon_resouce);

		// SetCardGrade must run before SetCardItemIcon, because it activates the normal or rare
		// back face whose grade icon SetCardItemIcon then replaces.
		SetCardGrade(item.grade);

		//카드 아이템 이미지 설정
		SetCardItemIcon(item.index,item.grade);
		if(_card_blinks != null)
		{
			_card_blinks.SetActive(true);
		}

		// The count comes from the response entry, not the definition; setAmount hides it for
		// non-stackable items.
		setAmount(item, _resSummonItem.ItemDataList[_itemIndex].ItemCount);

		//MeshRender의 Order를 88로 설정
		if(_meshrender != null)
		{
			// 88 keeps this mesh below the grade effect, which ShowObjFxGrade sets to sorting
			// order 100.
			_meshrender.sortingOrder = 88;
		}

		string value = StringUtil.GetString(item.name);
		
		//아이템 이름 설정
		SetItemName(value);

		UISprite Card_Grade_Icon = null; 

		//소울스톤은 Height : 178, Width : 131
		if(item.type == eDetailItemType.SoulStone)
		{
			// Soul stones use 131x178 on every back face, equipment types use 200x230, and any
			// other type uses 190x300 at Unique grade or above and 180x320 below it.
			for(int i = 0; i < _backCard.Length;i++)
			{
				Card_Grade_Icon = _backCard[i].transform.FindChild("img_CardGradeIcon").gameObject.GetComponent<UISprite>();
				
				Card_Grade_Icon.width = 131;
				Card_Grade_Icon.height = 178;
			}

			// Only soul-stone cards recompute IsSummon; other types keep the value from an earlier
			// Setup.
			IsSummon = CheckSummonReady(item.index);
		}
		//무기 Height : 230, Width : 200
		else if(item.type == eDetailItemType.Weapon ||
		        item.type == eDetailItemType.Armor ||
		        item.type == eDetailItemType.Ring ||
		        item.type == eDetailItemType.Necklace)
		{
			for(int i = 0; i < _backCard.Length ;i++)
			{
				Card_Grade_Icon = _backCard[i].transform.FindChild("img_CardGradeIcon").gameObject.GetComponent<UISprite>();

				Card_Grade_Icon.width = 200;
				Card_Grade_Icon.height = 230;
			}
		}
		else
		{
			//공용
			for(int i = 0; i < _backCard.Length; i++)
			{
				// Compares numeric enum values, so any grade whose value is at least Unique's gets
				// the 190x300 size.
				if((int)item.grade >= (int)eItemGrade.Unique)
				{
					Card_Grade_Icon = _backCard[i].transform.FindChild("img_CardGradeIcon").gameObject.GetComponent<UISprite>();
					
					Card_Grade_Icon.width = 190;
					Card_Grade_Icon.height = 300;
				}
				else
				{
					Card_Grade_Icon = _backCard[i].transform.FindChild("img_CardGradeIcon").gameObject.GetComponent<UISprite>();
					
					Card_Grade_Icon.width = 180;
					Card_Grade_Icon.height = 320;
				}
			}
		}
	}
	//모든 카드가 앞/뒤카드가 비활성화 상태로 시작하며 등급에 따라 앞/뒤 카드 활성화,비활성화를 설정한다.
	public void SetCardGrade(eItemGrade grade)
	{
		//유니크 이상부터는 앞뒤면이 GradeIcon이 있는 카드로 바꾸고 아닐경우 안 바꾼다.
		int rareSlot = 3;
		// Legend and Immortal hide the normal faces and show the rare faces with line and blink
		// effects; every other grade hides the rare faces and their effects and makes sure both
		// normal faces are on.
		int normalSlot = 0;

		switch(grade)
		{
		case eItemGrade.Legend:
			_frontCard[normalSlot].SetActive(false);
			_frontCard[rareSlot].SetActive(true);
			
			_backCard[normalSlot].SetActive(false);
			_backCard[rareSlot].SetActive(true);

			if(_rarecard_blinks != null && _rarecard_Line != null)
			{
				_rarecard_Line.SetActive(true);
				_rarecard_blinks.SetActive(true);
			}

			break;
		case eItemGrade.Immortal:
			_frontCard[normalSlot].SetActive(false);
			_frontCard[rareSlot].SetActive(true);
			
			_backCard[normalSlot].SetActive(false);
			_backCard[rareSlot].SetActive(true);

			if(_rarecard_blinks != null && _rarecard_Line != null)
			{
				_rarecard_Line.SetActive(true);
				_rarecard_blinks.SetActive(true);
			}
			break;
		default:
			// Each face's state is checked before toggling, so faces already in the wanted state
			// are left alone.
			if(_frontCard[rareSlot].activeSelf || _backCard[rareSlot].activeSelf)
			{
				_backCard[rareSlot].SetActive(false);
				_frontCard[rareSlot].SetActive(false);

				if(_rarecard_blinks != null && _rarecard_Line != null)
				{
					_rarecard_Line.SetActive (false);
					_rarecard_blinks.SetActive(false);
				}
			}

			if(!_frontCard[normalSlot].activeSelf || !_backCard[normalSlot].activeSelf)
			{
				_backCard[normalSlot].SetActive(true);
				_frontCard[normalSlot].SetActive(true);

				if(_rarecard_blinks != null && _rarecard_Line != null)
				{
					_rarecard_Line.SetActive(false);
					_rarecard_blinks.SetActive(false);
				}
			}

			break;
		}
	}
	//카드 뒷면 이미지변경
	public void SetCardItemIcon(int itemIndex, eItemGrade grade)
	{
		int normalSlot = 0;
		int rareSlot = 3;

		UISprite card_Icon = null;

		// Uses the same numeric comparison against Legend to pick the back face that SetCardGrade
		// left active, so a Legend item gets its icon on the rare face.
		if((int) grade >= (int)eItemGrade.Legend)
		{
			card_Icon = _backCard[rareSlot].transform.FindChild("img_CardGradeIcon").GetComponent<UISprite>();
		}
		else
		{
			card_Icon = _backCard[normalSlot].transform.FindChild("img_CardGradeIcon").GetComponent<UISprite>();
		}

		//아이템에 대한 Index의 Image_Icon을 변경시켜준다.
		ItemSummon_RewardGroupInfo[] items = DbManager._instance._data_ItemSummon_RewardGroup._dataList;

		// Scans the whole reward group table, and every row whose reward_index equals the item
		// index overwrites the sprite. With several matches the last row wins; with none, the face
		// keeps its existing sprite.
		for(int i = 0; i < items.Length;i++)
		{
			if(items[i].reward_index == itemIndex)
			{
				//items[i].BG_Image_Icon의 Spritename으로 UISprite의 기존 Spirte이름을 대체한다....!!(별카드)
				if(card_Icon != null)
				{
					card_Icon.spriteName = items[i].BG_Image_Icon;
					
					// The CardIcon_Grade5 background also turns on the rare line and blinks, even
					// when the normal face is showing.
					if(card_Icon.spriteName == "CardIcon_Grade5")
					{
						if(_rarecard_blinks != null || _rarecard_Line != null)
						{
							_rarecard_blinks.SetActive(true);
							_rarecard_Line.SetActive(true);
						}
					}
				}
			}
		}
	}

	//카드 이펙트 배경 FX Mesh 생성
	public void SetFxGrade(eItemGrade grade)
	{
		// A grade outside the six cases keeps fxIndex 0 and gets the Normal effect.
		int fxIndex = 0;
		switch (grade)
		{
		case eItemGrade.Normal:
			fxIndex = 0;
			break;
		case eItemGrade.Magic:
			fxIndex = 1;
			break;
		case eItemGrade.Rare:
			fxIndex = 2;
			break;
		case eItemGrade.Unique:
			fxIndex = 3;
			break;
		case eItemGrade.Legend:
			fxIndex = 4;
			break;
		case eItemGrade.Immortal:
			fxIndex = 5;
			break;
		}
		if (this._strFxGrade[fxIndex] == null)
		{
			return ;
		}
		// The previous effect is destroyed before a new one is made, so a card never carries two.
		if (this._objFxGrade != null)
		{
			GameObject.Destroy(_objFxGrade.gameObject);
		}
		CrateObjFxGrade(_strFxGrade[fxIndex]);
		// Showing is deferred through Invoke with a tiny delay instead of called directly; until
		// then the new effect stays inactive as CrateObjFxGrade left it.
		base.Invoke("ShowObjFxGrade", 0.0001f);
	}
	private void CrateObjFxGrade(string strFxGrade)
	{
		GameObject original = BundleManager.Inst.Load("bd_effect.unity3d", strFxGrade, typeof(GameObject)) as GameObject;
		if (original != null) 
		{
			// The effect is parented to the card at zero offset and unit scale and stays inactive
			// until ShowObjFxGrade.
			this._objFxGrade = (GameObject)GameObject.Instantiate (original);
			if ((this._objFxGrade != null) && (base.transform != null)) 
			{
				this._objFxGrade.transform.parent = base.transform;
				this._objFxGrade.transform.localPosition = Vector3.zero;
				this._objFxGrade.transform.localScale = Vector3.one;
				this._objFxGrade.SetActive (false);
			}
		}
	}

	private void PlayEffectSound()
	{
		// Uses the same sound names the popup's Setup plays for single and ten summons.
		if(_isOneTime)
		{
			SoundManager.Instance.PlayEffectSound("itemcall", false);
		}
		else
		{
			SoundManager.Instance.PlayEffectSound("itemcall10", false);
		}
	}

	public void ShowObjFxGrade()
	{
		//ItemSummonUI_ResultItem는 NGUI층에 있으므로 fx(ParticleSystem)를 따로 Layer를 변경시켜준다.
		//ParticleSystem의 SortingOrder를 높인다.
		if(this._objFxGrade != null)
		{
			// Deactivating and reactivating restarts the effect. The whole card hierarchy, effect
			// included, is moved to the GUI layer, and the effect's sorting order is raised to 100
			// so it draws above the card mesh at 88.
			this._objFxGrade.SetActive(false);
			this._objFxGrade.SetActive(true);
			UIUtils.ChangeLayersRecursively(transform,"GUI");
			UIUtils.ChangeSortingOrder(_objFxGrade,100);
		}
	}
	public void HideObjFxGrade()
	{
		if (this._objFxGrade != null)
		{
			this._objFxGrade.SetActive(false);
		}
	}
	
	public void setAtlas(string value)
	{
		if (this._itemIcon == null)
		{
			return;
		}
		// Loads the atlas by path from a Resources folder; on failure a warning is logged and the
		// icon keeps its current atlas.
		UIAtlas atlas = Resources.Load(value, typeof(UIAtlas)) as UIAtlas;
		if (atlas != null)
		{
			this._itemIcon.atlas = atlas;
		}
		else
		{
			NSDebug.DebugLogWarning("UIAtlas atlas == null " + value);
		}
	}
	
	public void setIcon(string value)
	{
		if (this._itemIcon != null)
		{
			this._itemIcon.spriteName = value;
		}
	}
	
	public void setAmount(ItemInfo info, int amount)
	{
		if (this._itemAmount == null)
		{			
			return ;
		}
		
		// The amount shows only for stackable items with a positive count: 5 of an item with
		// limit_stack 99 shows NumberText(5), while any count of an item with limit_stack 1 shows
		// nothing.
		if (info != null && info.limit_stack > 1 && amount > 0)
		{
			this._itemAmount.text = StringUtil.NumberText(amount);
		}
		else
		{
			this._itemAmount.text = string.Empty;
		}
	}

	public void SetItemName(string name)
	{
		if(_itemName == null)
		{
			return;
		}

		this._itemName.text = name;
	}
	
	public string getAmount()
	{
		if (this._itemAmount != null)
		{
			return this._itemAmount.text;
		}
		
		return string.Empty;
	}
	
	public void SetVisible_Amount(bool value)
	{
		if (this._itemAmount != null)
		{
			this._itemAmount.gameObject.SetActive(value);
		}
	}
	
	private eNetData.Common.Item FindInvenItem(int itemIndex)
	{
		// An index of zero or below never matches; otherwise the first added item with that
		// ItemIDX is returned, skipping null entries.
		if (itemIndex <= 0)
		{
			return null;
		}
		if (_resSummonItem == null || _resSummonItem.AddedItemList == null)
		{
			return null;
		}
		
		for (int i = 0; i < _resSummonItem.AddedItemList.Count; i++)
		{
			eNetData.Common.Item item = _resSummonItem.AddedItemList[i];
			if (item == null)
			{
				continue ;
			}
			if (item.ItemIDX == itemIndex)
			{
				return item;
			}
		}		
		
		return null;
	}
	
	public void OnPress_Item()
	{
		
		// An out-of-range index or a missing response makes a press do nothing.
		if (_resSummonItem == null || _resSummonItem.ItemDataList == null || _itemIndex < 0 || _itemIndex >= _resSummonItem.ItemDataList.Count)
		{
			return ;
		}
		
		eNetData.Common.GameItemData saveData = _resSummonItem.ItemDataList[_itemIndex];
		ItemInfo info = null;

		if (saveData == null)
		{			
			return ;
		}

		if(summondatatype == eItemSummonType.WEAPON)
		{
			//무기일 경우 개별적으로 인벤토리에 들어가기 때문에 ItemID로 ItemData를 가지고 와야된다.
			info = DbManager.Instance._data_Item_List.GetData(_resSummonItem.AddedItemList[_itemIndex].ItemIDX);
		}
		else 
		{
			//나머지 아이템 타입일 경우
			info = DbManager.Instance._data_Item_List.GetData(StringUtil.ConvertToInt32(saveData.ItemCode));
		}
		
		if (info == null)
		{
			return ;
		}
		
		// The tooltip needs a matching added item for its enchant level; without one the press
		// does nothing.
		eNetData.Common.Item ItemData = FindInvenItem(info.index);
		
		if (ItemData == null)	
			return;
		
		
		// Non-weapon tooltips are built from the response entry; weapons replace it with the
		// inventory slot found by the added item's ID.
		ItemSlot slot = new ItemSlot(saveData);

		if(summondatatype == eItemSummonType.WEAPON)
		{
			slot = GameInfo.Instance.ItemInven.GetItem_byItemID(_resSummonItem.AddedItemList[_itemIndex].ID);
		}

		if (ItemData == null)
		{
			return ;
		}
		
		// The enchant level always comes from the added item, overriding whatever the slot held.
		slot.EnchantLevel = ItemData.EnchantLevel;
		UIManager.Instance.ShowItemTooltip(slot, _itemSlot.transform.position, _itemSlot.localSize);
	}
	
	public ItemSlot FindItemEqualSummonItem(GameItemData data)
	{
		ItemSlot item = new ItemSlot(data);
		for (int i = 0; i < _resSummonItem.AddedItemList.Count; i++)
		{
			// A match needs both the same item index and the same item type. The first match's
			// inventory slot is returned; no match logs an error and gives null.
			if (_resSummonItem.AddedItemList[i].ItemIDX == item.ItemIndex 
			    && _resSummonItem.AddedItemList[i].ItemType == (int)item.GetItemInfo().type)
			{
				ItemSlot slot = GameInfo.Instance.ItemInven.GetItem_byItemID(_resSummonItem.AddedItemList[i].ID);
				
				return slot;
			}
		}
		NSDebug.DebugLogError("Cant Find Item");
		return null;
	}
	
	public void OnClick_Card()
	{
		OpenCardAnimation();
	}

	private Animator GetAnimator()
	{
		// Cached after the first lookup of the SellCardItem child.
		if(_animator == null)
		{
			//카드 Extand Animation Child List
			_animator = transform.FindChild("SellCardItem").gameObject.GetComponent<Animator>();
		}

		return _animator;
	}
	
	public void PlayAni(string name)
	{
		if(!string.IsNullOrEmpty(name))
		{
			Animator _animator = GetAnimator ();
			
			if(_animator != null)
			{
				// Rebind resets the Animator before Play, so the named state starts from its
				// beginning even if it played before.
				_animator.Rebind();
				_animator.Play(name);
				
			}
		}
	}

	//카드 애니메이션
	public void OpenCardAnimation()
	{
		// The card is marked open as soon as the flip starts, not when the animation finishes.
		_card_blinks.SetActive (false);
		PlayAni("HeroCard_Open");
		IsOpenCard = true;
	}

	private bool CheckSummonReady(int itemIndex)
	{
		int heroIndex = 0;

		//아이템DataBase에서 itemIndex으로 Item정보를 가져오고
		ItemInventory itemInven = GameInfo.Instance.ItemInven;
		long itemamount = 0;
		
		// Reads how many of this soul stone the inventory holds, then treats the item's
		// icon_resouce as a hero index; if it does not parse, heroIndex stays 0.
		itemInven.GetAmount_ByItemIndex(itemIndex, out itemamount);
		
		ItemInfo iteminfo = DbManager._instance._data_Item_List.GetData(itemIndex);
		int.TryParse(iteminfo.icon_resouce, out heroIndex);

		//icon_resource(heroIndex)로 HeroDB를 Hero정보를 가지고 와서 다음등급에 필요한 재화 양을 가지고오게한다.
		HeroSlot slot = GameInfo.Instance.HeroInven.all_GetHero(heroIndex);
		bool hasHero = GameInfo.Instance.HeroInven.HasHero(slot.HeroID);
		
		int NextGrade = DbManager.Instance._data_Hero_Grade.GetNextGrade(slot.SlotHeroInfo.grade_index, slot.Grade);
		
		// A hero the player already owns is never summon-ready. Otherwise the stone count must be
		// positive and at least the amount required for the next grade, so 30 stones against a
		// requirement of 30 returns true and stores the slot in ReadySummonHero.
		if(!hasHero)
		{
			if(itemamount > 0 && itemamount >= DbManager.Instance._data_Hero_Grade.GetRequiredSoulStone(slot.SlotHeroInfo.grade_index, NextGrade))
			{
				ReadySummonHero = slot;
				//소환가능!
				return true;
			}
			else
			{
				return false;
			}
		}
		else
		{
			return false;
		}
	}
}
