/*
 * Shows a popup for enchanting one hero and sends the chosen hero back to the caller. OnOpen
 * stores the hero id from its single parameter. OnRefreshUI looks up the hero slot, asks the
 * enchant table for the next enchant level, and fills the shared icon area, the success text, the
 * current and next levels and the effect text. OK passes the hero slot to the registered callback,
 * if one is set, and then closes the popup. Update also triggers OK once the tutorial reports its
 * enchant OK touch as finished.
 */
using System;
using UnityEngine;


public class HeroEnchantUI : HeroIconInfoUI
{
    public UILabel _probability;
    public UILabel _currentEnchantValue;
    public UILabel _nextEnchantValue;
    public UILabel _effect;

    private Action<HeroSlot> _requestCallBack = null;

	public HeroEnchantUI() : base(eUI.HeroEnchant){}

    public override void OnOpen(params object[] parameters)
    {
        NSDebug.Assert(1 == parameters.Length, "Failed HeroGradeUpUI.OnOpen(), parameters is one");
        // int.Parse on the parameter's text throws if the value is not a plain integer.
        this._heroId = int.Parse(parameters[0].ToString());
    }

    public override void OnRefreshUI()
    {
        // An id of 0 means OnOpen has not set a hero yet, so there is nothing to show.
        if (this._heroId == 0)
        {
            return;
        }

        HeroSlot heroSlot = ns.Single<GameInfo>.Instance.HeroInven.GetHero(this._heroId);
        NSDebug.Assert(null != heroSlot, "Failed HeroGradeUpUI.OnRefreshUI(), heroSlot is null");

        // The next level is looked up from the hero's enchant table index and its current enchant
        // level.
        int nextEnchantLevel = DbManager.Instance._data_Hero_Enchant.GetNextData(heroSlot.SlotHeroInfo.enchant_index,
                                                                                  heroSlot.EnchantLevel);

        // Passing the next level makes the icon's enchant badge preview the level after enchanting
        // rather than the current one.
        this.setHeroInfo(heroSlot, null, nextEnchantLevel);
        this.setProbability();
        this.setEnchant(heroSlot, nextEnchantLevel);
        this.setEffect(nextEnchantLevel);
    }

    public void setRequestCallBack(Action<HeroSlot> requestCallBack)
    {
        this._requestCallBack = requestCallBack;
    }

    private void setProbability()
    {
        this._probability.text = string.Format("성공확률 {0}%", 100);
        // This localized text with the fixed " 100" argument replaces the formatted text set on
        // the line above.
        this._probability.text = StringUtil.GetString("EhchantUI_Success_pct", " 100",
                                                                               null, null, null);
    }

    private void setEnchant(HeroSlot heroSlot, int nextEnchantLevel)
    {
        this._currentEnchantValue.text = heroSlot.EnchantLevel.ToString();
        this._nextEnchantValue.text = nextEnchantLevel.ToString();
    }

    private void setEffect(int nextEnchantLevel)
    {
        // The effect text describes the next level's base row, not the current one.
        HERO_Enchant_BaseInfo enchantBaseInfo = DbManager.Instance._data_Hero_EnchantBase.GetData(nextEnchantLevel);
        NSDebug.Assert((null != enchantBaseInfo), string.Format("Failed HeroEnchantUI.setEffect(), enchantBaseInfo is null, nextEnchantLevel is {0}", nextEnchantLevel));

        this._effect.text = StringUtil.GetString(enchantBaseInfo.enchant_up_description, null, 
                                                                                         null, null, null);
    }


    void Update()
    {
        // This is polled every frame, so a finished tutorial touch behaves like pressing OK.
        if (Tutorial.IsTouchActionFinished(TutorialAction.eEventTouchType.HeroEnchantUI_OK, true, true))
        {
            this.OnClickOk();
            return;
        }
    }
    
    public void OnClickOk()
    {
        if (null != this._requestCallBack)
        {
            // The slot is fetched again at click time and not cached from the last refresh.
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
