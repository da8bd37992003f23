/*
 * Fills the reward popup from a pressed slot by copying that slot's icon and frame sprite names
 * and its amount text, then puts the item's localized name into the title label and its localized
 * description into the name label.
 */
using UnityEngine;

public class SelectAdventureUI_EpisodeRewardPopup : MonoBehaviour
{
    public UISprite _PopupitemIcon;
    public UISprite _PopupitemSlot;
    public UILabel _PopupitemAmount;
    public UILabel _PopupitemNameLabel;
    public UILabel _PopuptitleLabel;
    public GameObject _blindImage;


    public void Show(UISprite itemIcon, UISprite itemSlot, UILabel itemAmount, ItemInfo ItemInfo)
    {
        _PopupitemIcon.spriteName = itemIcon.spriteName;
        _PopupitemSlot.spriteName = itemSlot.spriteName;
        _PopupitemAmount.text = itemAmount.text.ToString();
        _PopuptitleLabel.text = StringUtil.GetString(ItemInfo.name);
        _PopupitemNameLabel.text = StringUtil.GetString(ItemInfo.description);

    }
}
