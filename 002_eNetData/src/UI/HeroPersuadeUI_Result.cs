/*
 * Shows the soul stone's icon when the item table knows the ID, and always shows the count and the
 * panel.
 */
using UnityEngine;

/// <summary>
/// Result of a successful persuasion: the soul stones received.
/// </summary>
public class HeroPersuadeUI_Result : MonoBehaviour
{
	public UISprite _itemIcon;
	public UILabel _itemCount;

	public void Show(int soulStoneID, int soulStoneCount)
	{
		ItemInfo info = DbManager.Instance._data_Item_List.GetData(soulStoneID);
		if (info != null)
			UIUtils.SetSprite(_itemIcon, info.atlas, info.icon_resouce);
		_itemCount.text = StringUtil.NumberText(soulStoneCount);
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	public void OnClick_Close()
	{
		Hide();
	}
}
