/*
 * A sub-mission row in the dungeon detail view, showing a reward item, the mission text, a claim
 * button and a cleared overlay. Callers set the item, the dungeon id and the field type. The claim
 * button starts a coroutine that sends the reward request for _dungeonID. On success the row hides
 * the button, shows the overlay and updates the cached sub-mission state; on any other state it
 * shows the state name.
 */
using System;
using System.Collections;
using UnityEngine;
using eNetData.Common;


public class DungeonUIDetailInfo_SubMission : MonoBehaviour
{
	public UISprite				_itemIcon		= null; // 아이템 아이콘
	public UISprite				_itemSlot		= null; // 아이템 슬롯
	public UILabel				_itemAmount		= null; // 아이템 개수
	public UIButton				_rewardGetButton= null; // 보상 버튼
	public GameObject			_clearBlind		= null; // 클리어 블라인드
	public UILabel				_mission		= null; // 보상 수행내용 ( ex: 전투중 즉사 하지 않고 클리어하면 보상 획득.)

	/// <summary>
	/// True from sending the reward request until its callback runs. This blocks repeated presses,
	/// and a failure clears it so the claim can be retried.
	/// </summary>
	private bool				_busy			= false;
	/// <summary>
	/// Zero means no item, which disables both the tooltip and the claim request.
	/// </summary>
	public	int					_itemIndex		= 0;
	public	int					_dungeonID		= 0; // 던전 ID
	public  int					_fieldType		= 0;

	/// <summary>
	/// Unlike SetRewardItem, this leaves _itemIndex unchanged, so the tooltip and the claim still
	/// use the last item.
	/// </summary>
	public void Clear()
	{
		if (_itemAmount != null)
		{
			_itemAmount.text = string.Empty;
		}

		if (_itemSlot != null)
		{
			_itemSlot.color = ItemSlotUtil.GetDefaultSlotColor ();
		}

		setIcon (string.Empty);
	}

	public void SetRewardItem(int itemID)
	{
		// Id 0 keeps the previous item. An id missing from the table is still stored as _itemIndex
		// but leaves the icon unchanged.
		if (itemID == 0)
		{
			return;
		}

		_itemIndex = itemID;

		ItemInfo itemInfo = DbManager.Instance._data_Item_List.GetData (itemID);
		if (itemInfo == null)
		{
			return;
		}

		if (_itemSlot != null)
		{
			_itemSlot.color = ItemSlotUtil.GetSlotColor (itemInfo);
		}

		setAtlas (itemInfo.atlas);
		setIcon (itemInfo.icon_resouce);
	}

	public void SetSubMissionLabel(string mission)
	{
		if (_mission == null) // 라벨 지정 X
		{
			return;
		}
		
		_mission.text = mission;
	}

	public void SetDungeonID(int dungeonID)
	{
		_dungeonID = dungeonID;
	}

	public void SetFieldType(int fieldType)
	{
		_fieldType = fieldType;
	}

	public void SetRewardButton(bool visible)
	{
		if (_rewardGetButton == null)
		{
			return;
		}

		_rewardGetButton.gameObject.SetActive (visible);
	}

	public void SetClearBlind(bool visible)
	{
		if (_clearBlind == null)
		{
			return;
		}

		_clearBlind.gameObject.SetActive (visible);
	}
	
	// Atlas 설정
	public void setAtlas(string value)
	{
		if (_itemIcon == null)
		{
			NSDebug.DebugLog ("보상 아이템 라벨이 지정이 되어 있지 않다.");
			return;
		}
		
		UIAtlas atlas = Resources.Load(value, typeof(UIAtlas)) as UIAtlas;
		if (atlas != null)
		{
			_itemIcon.atlas = atlas;
		}
		else
		{
			NSDebug.DebugLogWarning("UIAtlas atlas == null " + value);
		}
	}
	
	// 아이콘 설정
	public void setIcon(string value)
	{
		if (_itemIcon == null)
		{
			NSDebug.DebugLog ("보상 아이템 라벨이 지정이 되어 있지 않다.");
			return;
		}
		
		_itemIcon.spriteName = value;
	}
	
	// 아이템 개수 설정
	public void setAmount(string value)
	{
		if (_itemAmount == null)
		{
			NSDebug.DebugLog ("보상 아이템 라벨이 지정이 되어 있지 않다.");
			return;
		}
		
		_itemAmount.text = value;
	}
	
	// 아이템 개수 얻기
	public string getAmount()
	{
		if (_itemAmount == null)
		{
			NSDebug.DebugLog ("보상 아이템 라벨이 지정이 되어 있지 않다.");
			return string.Empty;
		}
		
		return _itemAmount.text;
	}
	
	public void SetVisible_Amount(bool value)
	{
		if (_itemAmount == null)
		{
			NSDebug.DebugLog ("보상 아이템 라벨이 지정이 되어 있지 않다.");
			return;
		}
		
		_itemAmount.gameObject.SetActive (value);
	}
	
	public void OnPress_Item ()
	{
		if (_itemIndex == 0)
		{
			return;
		}
		
		ItemInfo info = DbManager.Instance._data_Item_List.GetData (_itemIndex);
		if (info == null)
		{
			return;
		}
		
		UIManager.Instance.ShowItemTooltip (
			info
			, _itemSlot.transform.position
			, _itemSlot.localSize
		                                    );
	}

	public void OnClick_GetRewardItem()
	{
		if (_itemIndex == 0)
		{
			return;
		}

		StartCoroutine (Req_GetRewardItem ());
	}

	/// <summary>
	/// Returns right after sending; the result is handled in the callback rather than by the
	/// coroutine.
	/// </summary>
	public IEnumerator Req_GetRewardItem()
	{
		if (_busy)
		{
			yield break;
		}
		_busy = true;

		GameServer.Instance.Request.request_DungoenSubMissionReward(_dungeonID, new HttpNotifyCallback((object data, eResType state) => {
			if(state == eResType.ERROR_SUCCESS)
			{
				NSDebug.DebugLog ("SUCCESS");
				UIManager.Instance.CreateMessageBox1 (StringUtil.GetString("Guide"), StringUtil.GetString("Post_GetReward2"), null);
				SetRewardButton(false);
				SetClearBlind(true);
				// Writes state 2 for this field type and dungeon into the cached adventure data,
				// so it agrees with the hidden button and the shown overlay.
				ns.Single<GameInfo>.Instance.Adventure.SetSubMissionState(_fieldType, _dungeonID, 2);
			}
			else
			{
				UIManager.Instance.OpenMessageBox1("Error", state.ToString(), new MessageBoxOkCallback(()=>{}));
			}
			_busy = false;
		}));
	}
}
