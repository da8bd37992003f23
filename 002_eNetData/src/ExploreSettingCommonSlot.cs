/*
 * Selected-hero slot of the exploration setup that shows the hero's face icon, or hides it when
 * the slot is empty or the hero is unknown.
 */
using UnityEngine;

//==============================================================================================
//==============================================================================================
//==============================================================================================
/// <summary>
/// 캐릭터 탐사용 슬롯.
/// </summary>
//==============================================================================================
public class ExploreSettingCommonSlot : CommonSelectSlot
{
    //==============================================================================================
    /// <summary>
    /// 아이콘 이미지 설정.
    /// </summary>
    //==============================================================================================
    protected override void setIcon()
    {
        // Hidden first, so an empty slot or a failed lookup leaves no previous hero's face
        // showing.
        _icon.gameObject.SetActive(false);

        if (id == 0) return;

        HeroInfo data = DbManager.Instance._data_hero.GetHeroInfo(id);
        if (null == data) return;

        UIUtils.SetHeroFace(_icon, data.image_face1);
        // Shown only if setting the face gave the sprite a valid image.
        _icon.gameObject.SetActive(_icon.isValid);
	}
	
}
