/*
 * Base dialog for the hero enchant and grade-up popups. It holds the hero id that subclasses set
 * in OnOpen, plus inspector-assigned icon widgets. setHeroInfo fills the face, type icons, level,
 * name, enchant badge and grade stars, and can preview a new enchant level or a new grade row.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class HeroIconInfoUI : wUIDialog
{
    [Serializable]
    public class _HeroInfo
    {
        public UISprite _icon;
        public UISprite _attributeIcon;
        public UISprite _battleTypeIcon;
        
        public UILabel _enchant;
        public GameObject _enchantBack;
        public UILabel _level;
        public UILabel _name;
        public List<GameObject> _grades = new List<GameObject>();
    }

    /// <summary>
    /// Set by subclasses in OnOpen; 0 is treated as not yet opened.
    /// </summary>
    protected int _heroId;

    public _HeroInfo _heroInfo = new _HeroInfo();

    public HeroIconInfoUI(eUI id) : base(id){}

    protected void setHeroInfo(HeroSlot heroSlot, Hero_GradeInfo newGradeInfo = null, int newEnchantLevel = 0)
    {
        UIUtils.SetHeroFace(this._heroInfo._icon, heroSlot.HeroImage);
        this._heroInfo._battleTypeIcon.spriteName = heroSlot.GetBattleTypeIcon();
        this._heroInfo._attributeIcon.spriteName = heroSlot.GetUnitTypeIcon(false);
        this._heroInfo._level.text = string.Format("Lv.{0}", heroSlot.Level);
        this._heroInfo._name.text = heroSlot.HeroName;

        this.setEnchant(heroSlot.EnchantLevel, newEnchantLevel);
        this.setGrade(heroSlot.Grade, newGradeInfo, heroSlot.GradeIndex);
    }
    
    private void setEnchant(int curEnchantLevel, int newEnchantLevel)
    {
        // A new level of 0 means no preview. Current 2 with new 0 shows 2, current 2 with new 3
        // shows 3, and a result of 0 hides the badge and its background.
        int enchantLevel = (newEnchantLevel == 0) ? curEnchantLevel : newEnchantLevel;
        if (0 < enchantLevel)
        {
            this._heroInfo._enchant.text = enchantLevel.ToString();
            this._heroInfo._enchant.gameObject.SetActive(true);
            this._heroInfo._enchantBack.gameObject.SetActive(true);
        }
        else
        {
            this._heroInfo._enchant.gameObject.SetActive(false);
            this._heroInfo._enchantBack.gameObject.SetActive(false);
        }
    }

    private void setGrade(int curGrade, Hero_GradeInfo newGradeInfo, int herogradeindex)
    {
        int grade = (null == newGradeInfo) ? curGrade : newGradeInfo.grade;

        // Grade table indexes up to 10 use the GradeStar1 sprite for every star, and higher ones
        // use GradeStar2.
        if (herogradeindex <= 10)
        {
            for (int i = 0; i < _heroInfo._grades.Count; i++)
            {
                _heroInfo._grades[i].GetComponent<UISprite>().spriteName = GradeStar1;
            }
        }
        else
        {
            for (int i = 0; i < _heroInfo._grades.Count; i++)
            {
                _heroInfo._grades[i].GetComponent<UISprite>().spriteName = GradeStar2;
            }
        }

        int index = 0;
        // The first grade star objects are shown and the rest hidden. Grade 3 with 5 stars shows
        // stars 0 to 2 and hides 3 to 4. The grade must not exceed the number of star objects.
        for (index = 0; index < grade; index++)
        {
            this._heroInfo._grades[index].SetActive(true);
        }
        for (; index < this._heroInfo._grades.Count; index++)
        {
            this._heroInfo._grades[index].SetActive(false);
        }
    }
}
