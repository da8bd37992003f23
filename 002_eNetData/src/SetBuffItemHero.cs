/*
 * Fills a hero slot. A null hero hides _root and leaves every sprite untouched. Otherwise it sets
 * the portrait, attribute and battle-type icons, and the blind overlay covers heroes missing from
 * the inventory.
 */
using UnityEngine;


[System.Serializable]
public class SetBuffItemHero
{
    public GameObject _root;
    public GameObject _blind;
    public UISprite _portrait;
    public UISprite _attribute;
    public UISprite _battleType;

    public void Setup(HeroInfo hero)
    {
        if (_root != null)
        {
            _root.SetActive(hero != null);
        }

        if (hero == null)
        {
            return;
        }

        UIUtils.SetHeroFace(_portrait, hero.image_face1);

        if (_attribute != null)
        {
            _attribute.spriteName = HeroSlot.GetUnitTypeIcon((eUnitType)hero.unit_type, false);
            // Each icon is shown only when its sprite name resolves.
            _attribute.gameObject.SetActive(_attribute.isValid);
        }

        if (_battleType != null)
        {
            ArmyInfo unitInfo = hero.GetArmyInfo(1);
            // Battle type comes from GetArmyInfo(1) and falls back to 0 when that returns null.
            eHeroBattleType battleType = (eHeroBattleType)( unitInfo != null ? unitInfo.job : 0 );
            _battleType.spriteName = HeroSlot.GetBattleTypeIcon((eHeroBattleType)battleType);
            _battleType.gameObject.SetActive(_battleType.isValid);
        }

        if (_blind != null)
        {
            _blind.SetActive( !ns.Single<GameInfo>.Instance.HeroInven.HasHero(hero.index) );
        }
    }
}
