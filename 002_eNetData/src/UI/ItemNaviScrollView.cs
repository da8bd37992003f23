using System;
using System.Collections.Generic;

/// <summary>
/// The places of the item navigation: the stages that drop the item, then the buildings that give
/// it (conquest plunder, hero persuade, item summon). A click goes to the place and closes the
/// navigation once the move went ahead.
/// </summary>
[Serializable]
public class ItemNaviScrollView : CommonScrollView
{
	private List<IItemNaviItemPlace> _places = new List<IItemNaviItemPlace>();

	public void setItem(ItemInfo itemInfo)
	{
		_places.Clear();

		// As on the item screens' get-info button, only stage ids that resolve to a dungeon count.
		foreach (int stage in new int[] { itemInfo.get_stageInfo1, itemInfo.get_stageInfo2, itemInfo.get_stageInfo3 })
		{
			if (DbManager.Instance._data_DungeonTable.GetDungeonInfo(stage) != null)
				_places.Add(new ItemNaviStagePlace(stage));
		}

		if (itemInfo.get_item_plunder > 0)
			_places.Add(new ItemNaviBuildingPlace(StruntureType.BD_CONQUEST));
		if (itemInfo.get_item_persuade > 0)
			_places.Add(new ItemNaviBuildingPlace(StruntureType.BD_APPOINT));
		if (itemInfo.get_item_summon > 0)
			_places.Add(new ItemNaviBuildingPlace(StruntureType.BD_ITEMSUMMON));
	}

	protected override void create()
	{
		base.create();

		for (int i = 0; i < _places.Count; ++i)
			addScrollItem<ItemNaviItemUI>(i).place = _places[i];
	}

	public override void clickScrollItem(CommonScrollItem scrollItem)
	{
		base.clickScrollItem(scrollItem);

		ItemNaviItemUI naviItem = scrollItem as ItemNaviItemUI;
		if (naviItem != null && naviItem.place != null && naviItem.place.goTo())
			UIManager.Instance.ClosePopup(eUI.ItemNavi);
	}
}
