/*
 * Shows a popup for raising one hero's grade and sends the hero back to the caller. OnOpen stores
 * the hero id, and OnRefreshUI resolves the next grade row from the grade table. That row feeds
 * the icon preview, the success and bonus chances, the soul stone count and the effect text. If
 * the table yields no row, the popup keeps whatever it showed before. OK passes the current slot
 * to the registered callback, if any, and closes the popup.
 */
using System;
using UnityEngine;


public class HeroGradeUpUI : HeroIconInfoUI
{
    /// <summary>
    /// The serializable nested classes group widget references so they appear as foldouts in the
    /// inspector.
    /// </summary>
    [Serializable]
    public class _Probability
    {
        public UILabel _basic;
        public UILabel _bonus;
    }

    [Serializable]
    public class _NeedItem
    {
        public UISprite _icon;
        public UILabel  _count;
    }

    [Serializable] 
    public class _Effect
    {
        public UILabel _value;
    }
    
    private Action<HeroSlot> _requestCallBack = null;

    public _Probability _probability = new _Probability();
    public _NeedItem    _needItem    = new _NeedItem();
    public _Effect      _effect      = new _Effect();

	public HeroGradeUpUI() : base(eUI.HeroGradeUp){}



    public override void OnOpen(params object[] parameters)
    {
        NSDebug.Assert(1 == parameters.Length, "Failed HeroGradeUpUI.OnOpen(), parameters is one");
        this._heroId = int.Parse(parameters[0].ToString());
    }
    
    public override void OnRefreshUI()
    {
        if (this._heroId == 0)
        {
            return;
        }

        HeroSlot heroSlot = ns.Single<GameInfo>.Instance.HeroInven.GetHero(this._heroId);
        NSDebug.Assert(null != heroSlot, "Failed HeroGradeUpUI.OnRefreshUI(), heroSlot is null");

        // A null row leaves every widget untouched, because the refresh stops here.
        Hero_GradeInfo nextGradeInfo = this.getNextGradeInfo(heroSlot);
        if (null == nextGradeInfo)
        {
            return;
        }

        // Passing the next grade row makes the star display preview the grade after upgrading.
        this.setHeroInfo(heroSlot, nextGradeInfo);
        this.setProbability(heroSlot, nextGradeInfo);
        this.setNeedItem(heroSlot, nextGradeInfo.grade);
        this.setEffect(nextGradeInfo.grade_up_description);
    }

    private Hero_GradeInfo getNextGradeInfo(HeroSlot heroSlot)
    {
        int gradeIndex = heroSlot.SlotHeroInfo.grade_index;
        // The next grade is resolved from the hero's grade table index and its current grade, then
        // used as the key for the full row.
        int nextGrade = DbManager.Instance._data_Hero_Grade.GetNextGrade(gradeIndex, heroSlot.Grade);
        Hero_GradeInfo gradeInfo = DbManager.Instance._data_Hero_Grade.GetData(gradeIndex, nextGrade);
        
        return gradeInfo;
    }

    public void setRequestCallBack(System.Action<HeroSlot> callback)
    {
        this._requestCallBack = callback;
    }

    private void setProbability(HeroSlot heroSlot, Hero_GradeInfo nextGradeInfo)
    {
        // 보너스 확률
        int failBonus = nextGradeInfo.grade_up_chance_add * heroSlot.GradeUpFailCount;
        
        // 기본 확률
        int grade_up_chance = nextGradeInfo.grade_up_chance;

        // Chances are stored so that 10000 is 100%, and the total is capped there. For example,
        // chance 3000, add 500 and 2 failures give bonus 1000 and total 4000, which display as 40%
        // and 10%.
        int grade_up_chance_total = Mathf.Min(10000, grade_up_chance + failBonus);

        // Integer division truncates, so 2550 displays as 25. The bonus label is not capped, only
        // the total.
        grade_up_chance_total /= 100;
        failBonus /= 100;
        grade_up_chance /= 100;

        this._probability._basic.text = StringUtil.GetString("EhchantUI_Success_pct", grade_up_chance_total.ToString(),
                                                                                      null, null, null);
        this._probability._bonus.text = StringUtil.GetString("EhchantUI_Bonus_pct", failBonus.ToString(),
                                                                                    null, null, null);
    }

    private void setNeedItem(HeroSlot heroSlot, int nextGrade)
    {
        // The required item shows the hero's own face as its icon.
        UIUtils.SetHeroFace(this._needItem._icon, heroSlot.HeroImage);

        HeroInfo heroInfo = heroSlot.SlotHeroInfo;
        
        long amount = 0;
        // Amount stays 0 when the hero has no piece item index.
        if (0 < heroInfo.hero_piece_item)
        {
            ns.Single<GameInfo>.Instance.ItemInven.GetAmount_ByItemIndex(heroInfo.hero_piece_item, out amount);
        }

        int piece_cnt = 0;
        // The required count stays 0 when the hero has no grade table index.
        if (0 < heroInfo.grade_index)
        {
            piece_cnt = DbManager.Instance._data_Hero_Grade.GetRequiredSoulStone(heroInfo.grade_index, nextGrade);
        }

        // NGUI color tags colour the owned amount red when it is below the requirement, for
        // example "[FF0000]3[FFFFFF]/[01EFEC]10".
        string piece_color = (amount < piece_cnt) ? "[FF0000]" : "[FFFFFF]";
        this._needItem._count.text = string.Format("{0}{1}[FFFFFF]/[01EFEC]{2}",
                                            piece_color, StringUtil.NumberText(amount), StringUtil.NumberText((long)piece_cnt));
    }

    private void setEffect(string gradeUpDescription)
    {
        this._effect._value.text = StringUtil.GetString(gradeUpDescription, null, 
                                                                            null, null, null);
    }

    public void OnClickOk()
    {
        if (null != this._requestCallBack)
        {
            HeroSlot heroSlot = ns.Single<GameInfo>.Instance.HeroInven.GetHero(this._heroId);
            this._requestCallBack(heroSlot);
        }

        this.OnClickCancel();
    }

    public void OnClickCancel()
    {
        UIManager.Instance.ClosePopup(this);
    }

}
