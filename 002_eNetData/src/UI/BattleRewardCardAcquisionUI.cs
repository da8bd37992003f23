using UnityEngine;

/// <summary>
/// One face-down reward card of the card round. StartEffect turns it over on an item and amount;
/// a card the player picked is marked selected, the decoys shown afterwards are not.
/// </summary>
public class BattleRewardCardAcquisionUI : MonoBehaviour
{
	public GameObject _back;
	public GameObject _front;
	public UISprite _itemIcon;
	public UILabel _itemCount;
	public GameObject _selectMark;

	[HideInInspector]
	public bool _selected = false;

	public void Init(int index, BattleReward_CardSelect owner)
	{
		_selected = false;
		_back.SetActive(true);
		_front.SetActive(false);
		_selectMark.SetActive(false);
	}

	public void StartEffect(int itemIndex, int itemCount, bool selected = true)
	{
		_selected = selected;

		ItemInfo info = DbManager.Instance._data_Item_List.GetData(itemIndex);
		if (info != null)
			UIUtils.SetSprite(_itemIcon, info.atlas, info.icon_resouce);
		_itemCount.text = StringUtil.NumberText(itemCount);

		_back.SetActive(false);
		_front.SetActive(true);
		_selectMark.SetActive(selected);
	}
}
