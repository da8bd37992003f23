/*
 * Fills one hero cell of a player's detail view from a HeroSimple record. A null record hides the
 * cell. Otherwise the face, unit-type icon and battle-type icon come from the hero's database
 * entry, and the grade root shows only for a grade above 0. The grade star sprite is chosen and
 * the stars are rebuilt. The level and enchant labels are filled, or blanked when their value is 0
 * or less.
 */
using UnityEngine;

public class UserDetailInfoHeroItem : wUIElement
{
    public UISprite  _portrait;
    public UILabel	 _level;
    public UILabel _grageLb;
    public GameObject _gradeRoot;

    public UISprite _heroType;
    public UISprite _battleType;

    public UILabel _maxLevelUpCount;
    public GameObject _gradeStar;

    public void SetItem(eNetData.Common.HeroSimple heroData)
    {
        if (heroData == null)
        {
            gameObject.SetActive(false);
            return;
        }

        var info = DbManager.Instance._data_hero.GetHeroInfo(heroData.HeroIdx);
        if (info != null)
        {
            UIUtils.SetHeroFace(_portrait, info.image_face1);

            if (_heroType != null)
            {
                _heroType.spriteName = HeroSlot.GetUnitTypeIcon((eUnitType)info.unit_type);
            }
            if (_battleType != null)
            {
                ArmyInfo Armyinfo = info.GetArmyInfo(1);
                // The battle type comes from the army info fetched with 1. If that info is
                // missing, the job value falls back to 0.
                eHeroBattleType battleType = (eHeroBattleType)((Armyinfo != null) ? Armyinfo.job : 0);

                _battleType.spriteName = HeroSlot.GetBattleTypeIcon(battleType);
            }
        }

        if (_gradeRoot != null)
            _gradeRoot.SetActive(heroData.HeroGrade > 0);

        if (_grageLb != null)
        {
            if (_grageLb != null)
            {
                ClearStar();
                // A grade index of 10 or below, or no database entry, picks GradeStar1; anything
                // above 10 picks GradeStar2.
                if (info == null || info.grade_index <= 10)
                {
                    _gradeStar.GetComponent<UISprite>().spriteName = GradeStar1;
                }
                else
                {
                    _gradeStar.GetComponent<UISprite>().spriteName = GradeStar2;
                }

                UpdateGrade(_gradeStar, heroData.HeroGrade, _gradeStar.transform.localPosition.x, _gradeStar.transform.localPosition.y, 10f);


            }
            _grageLb.text = string.Empty;

        }

        if (_level != null)
        {
            // A level of 0 or below leaves the label empty rather than showing "Lv.0".
            _level.text = (heroData.HeroLevel > 0) ? string.Format("Lv.{0}", heroData.HeroLevel) : string.Empty;
        }

        if (_maxLevelUpCount != null)
        {
            _maxLevelUpCount.text = (heroData.HeroEnchant > 0) ? StringUtil.NumberText(heroData.HeroEnchant) : string.Empty;
        }
    }
}
