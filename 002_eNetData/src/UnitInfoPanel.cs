/*
 * Shows one battle unit's portrait, name and level, attack value, class icons, buffs, HP bar and
 * dialogue bubble. PreInit hides the children; Init reads the args and caches the portrait's
 * resting position, which every tween and reset returns to. SetUnitInfo stores the unit and fills
 * every widget from its vars and hero info, then calls SetHpBar, which needs that unit to be set.
 * Portrait effects add a new TweenPosition each time and destroy the previous one. _hp and _maxHp
 * keep the last drawn values so UpdateHpBar can animate from them.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Carries the owning panel into HeroIconUI.Init so the icon can reach back to this panel.
/// </summary>
public class HeroIconUIArgs : BUIElementArgs
{
    public UnitInfoPanel _parentPanel;
    public HeroIconUIArgs(UnitInfoPanel parentPanel)
    {
        _parentPanel = parentPanel;
    }
}

public class UnitInfoPanel : BUI_Prefab_Element
{
    public bool                 EnemyPanel;
    public UITexture            _heroSp;                
    public UILabel              _heroNameLb;            
    public UISprite             _jobSp;                 
    public UISprite             _battleType;            // 근거리/원거리/지원    
    public UILabel              _atkLb;                 
    public BuffIconPanel        _buffIconPanel;         
    public GameObject           _heroIllustPanelObj;    
    public UISprite             _bgSp;                  
    public UISprite             _dialogueBgSp;          
    public UILabel              _dialogueLb;            
    protected TypewriterEffect  _dialogueTypeWriterEff;
    protected TweenPosition     _tweenEff;
    public TweenColor           _tweenColorEff;
    protected Vector3           _heroIllustOrigPos;

    private Coroutine           _coHpFlickering;
    public  UISlider            _hpBar;
    public  UISlider            _hpBar2;
    public  UILabel             _hpBarLb;
    private int                 _hp;
    private int                 _maxHp;

	protected PlayerInfo	    _playerInfo;
    protected bool			    _isEnemy;
    protected Unit		        _curUnit;

    public HeroIconUI           _heroIconUI;


    public override void PreInit(BattleUI battleUI, BattleUI_ID uiId, BUIElementArgs args = null)
    {
        base.PreInit(battleUI, uiId, args);

        // Clears any tint left by a hit effect so the portrait starts untinted.
        if (_tweenColorEff != null)
        {
            _tweenColorEff.enabled = false;
            _heroSp.color = Color.white;
        }

        // Hides each direct child; they come back when SetActive(true) runs, which SetUnitInfo
        // calls.
        foreach (Transform child in transform)
        {
            if (!child.gameObject.Equals(gameObject))
                child.gameObject.SetActive(false);
        }
    }

    public override void Init(BattleUI battleUI, BUIElementArgs args=null)
    {
        base.Init(battleUI, args);

		// args must be a UnitInfoPanel_Args; any other type makes the as-cast null and the field
		// reads below throw.
		UnitInfoPanel_Args uipArgs = args as UnitInfoPanel_Args;
		_playerInfo = uipArgs._playerInfo;
        _isEnemy    = uipArgs._isEnemy;

        // Cached before any tween can move the portrait; StartTweenEff, WaitForStopEff and
        // ResetEffect all use it as the home position.
        _heroIllustOrigPos = _heroIllustPanelObj.transform.localPosition;
        if (_tweenColorEff != null)
            _tweenColorEff.enabled = false;

        _buffIconPanel.Init(_battleUI, null);

        if (_heroIconUI != null)
            _heroIconUI.Init(_battleUI, new HeroIconUIArgs(this));

        SetDialogue(false);     // Hide dialogue
    }

    public override void UpdateUI()
    {
        _buffIconPanel.UpdateUI();
    }

    public override void SetActive(bool active)
    {
        if (!_isEnemy)
            NSDebug.Log("SetActive[User]: " + active.ToString(), LogCat.UNIT_INFO_PANEL);
        else
            NSDebug.Log("SetActive[Enemy]: " + active.ToString(), LogCat.UNIT_INFO_PANEL);

        // Child visibility changes only at the end of the frame through the coroutine, while the
        // flicker is stopped at once when hiding.
        StartCoroutine(WaitForEndOfFrame_ForSetActive(active));

        if (!active)
        {
            StopFlickering();
        }

		if (GameManager.Instance._battleLoaded == false || _curUnit == null)
			return;
    }

    IEnumerator WaitForEndOfFrame_ForSetActive(bool active)
    {
        yield return new WaitForEndOfFrame();

        foreach (Transform child in transform)
        {
            if (!child.gameObject.Equals(gameObject))
                child.gameObject.SetActive(active);
        }
    }

    public void SetUnitInfo(Unit unit)
    {
        NSDebug.Log("SetUnitInfo: " + unit.gameObject.name, LogCat.UNIT_INFO_PANEL);

        _curUnit = unit;

        if (_heroIconUI != null)
            _heroIconUI.SetUnit(_curUnit);

		SetActive(true);

        UnitVars uv = unit._unitVars;

        _atkLb.text = uv.physicalAttack.ToString();

		HeroInfo heroInfo = uv.GetHeroInfo();
        
        // The grade picks the portrait art: grade 5 of a max of 6 uses image_card1, and 6 of 6
        // uses image_card2.
        if (uv.GetGrade() < uv.GetMaxGrade())
        {
            UIUtils.SetHeroIllust_Tex(_heroSp, heroInfo.image_card1);
        }
        else    // max grade
        {
            UIUtils.SetHeroIllust_Tex(_heroSp, heroInfo.image_card2);
        }

        _jobSp.spriteName = heroInfo.GetUnitTypeSp().ToString();
        _jobSp.spriteName = uv.GetUnitTypeInfo().icon;
        _jobSp.spriteName = unit._heroSlot.GetUnitTypeIcon(false);

        if( _battleType != null )
        {
            _battleType.spriteName = unit._heroSlot.GetBattleTypeIcon();
        }
        
		// hero name
        string heroName = StringUtil.GetString(heroInfo.name, null, null, null, null);

        string name = heroName;
		
		string level = string.Empty;
		
		// The slot level is used when it is positive; otherwise the hero's base level is shown.
		if(_curUnit._heroSlot.Level > 0)
		{
			level = _curUnit._heroSlot.Level.ToString();
		}
		else
		{
			level = heroInfo.level.ToString();
		}

		// The level comes first: level 12 and name "Knight" give "Lv.12 Knight".
		_heroNameLb.text = string.Format("Lv.{1} {0}", name, level);
		
        _buffIconPanel.SetUnit(_curUnit);


        ResetEffect();

        // Draws the current HP with no damage preview, which also stops any flicker left from the
        // previous unit.
        SetHpBar(0, false); // Hp 게이지 갱신

        // 유닛 정보 바 배경 색 변경
        if (!_curUnit.GetIsEnemy())
        {
            // The background is blue for allies and red for enemies; the alpha after it applies to
            // both.
            _bgSp.color = Color.blue;
        }
        else
        {
            _bgSp.color = Color.red;
        }
        _bgSp.alpha = 0.31764707f;
    }
    

    /// <summary>
    /// Stops the flicker, snaps the portrait home and removes the position tween so no effect
    /// carries into the next turn.
    /// </summary>
    public override void OnTurnExit()
    {
        StopFlickering();

        ResetEffect();
		
		if (_tweenEff != null)
		{
            Destroy(_tweenEff);
        }
    }

    public override void OnTurnEnter()
    {
    }

    // 초상화 연출 효과
    public virtual void DoAttackEff(float duration)
    {
    }

    public virtual void DoHitEff(float duration)
    {
    }

    /// <summary>
    /// The sign of direction picks the side, moving the portrait 60 units right for 1 and left for
    /// -1. PingPong uses 30% of duration per leg, so 1.0 becomes 0.3 s. The previous tween is
    /// destroyed first so only one component drives the position.
    /// </summary>
    protected void StartTweenEff(float direction, float duration, bool doColorEff=false, UITweener.Style tweenStyle=UITweener.Style.Once)
    {
        if (_tweenEff != null)
        {
            Destroy(_tweenEff);
        }

        _tweenEff = _heroIllustPanelObj.AddComponent<TweenPosition>();
        _tweenEff.method = UITweener.Method.EaseIn;
        _tweenEff.style = tweenStyle;
        _tweenEff.ignoreTimeScale = false;
        _tweenEff.duration  = tweenStyle == UITweener.Style.PingPong ? duration*0.3f : duration ;
        _tweenEff.from      = _heroIllustOrigPos;
        _tweenEff.to        = new Vector3(_heroIllustOrigPos.x + 60 * direction, _heroIllustOrigPos.y, _heroIllustOrigPos.z);

        // The colour tween runs only when it is requested and the component is assigned.
        if (doColorEff)
            if (_tweenColorEff != null)
                _tweenColorEff.enabled = true;
    }

    public void StopEff()
    {
        if (_tweenEff != null)
        {
            Destroy(_tweenEff);
        }

        // The slide-back coroutine runs on BattleUI.Instance, so its lifetime is tied to that
        // object and not to this panel.
        BattleUI.Instance.StartCoroutine(WaitForStopEff());
    }

    IEnumerator WaitForStopEff()
    {
        Vector3 startPos = _heroIllustPanelObj.transform.localPosition;

        float lerp = 0;
        while (true)
        {
            // lerp grows by 5 each second, so the portrait reaches home in about 0.2 s.
            // Vector3.Lerp clamps t, so the last step lands exactly on the origin.
            lerp += Time.deltaTime * 5;
            _heroIllustPanelObj.transform.localPosition = Vector3.Lerp(startPos, _heroIllustOrigPos ,lerp);
            if (lerp >=1)
                break;
            
            yield return null;
        }

        // Snaps to the exact origin and clears tint and alpha after the glide.
        ResetEffect();
    }

    private void ResetEffect()
    {
        _heroIllustPanelObj.transform.localPosition = _heroIllustOrigPos;

        if (_tweenColorEff != null)
        {
            _tweenColorEff.enabled = false;
            _heroSp.color = Color.white;
        }
        _heroSp.alpha = 1.0f;
    }

    /// <summary>
    /// Fades the portrait from alpha 1 to 0 over duration, then sets it back to full alpha. A
    /// duration of zero or less skips the fade.
    /// </summary>
    public IEnumerator DoIllustFadeOut(float duration)
    {
        float elapsed = 0.0f;

        while ((duration > 0.0f) && elapsed < duration)
        {
            elapsed += Time.deltaTime;
            _heroSp.alpha = Mathf.Lerp(1.0f, 0.0f, elapsed / duration);

            yield return null;
        }
        _heroSp.alpha  = 1.0f;
    }


    /// <summary>
    /// With doDamageSimulating, _hpBar shows the HP left after damage and _hpBar2 shows the current
    /// HP behind it. For example, hp 80, maxHp 100 and damage 30 give 0.5 and 0.8. Without it, only
    /// the current fraction is shown and the preview bar is zeroed.
    /// </summary>
    public void SetHpBar(int damage=0, bool doDamageSimulating=false)
    {
        UISprite sp  = (_hpBar.foregroundWidget as UISprite);
        UISprite sp2 = (_hpBar2.foregroundWidget as UISprite);

        if (_curUnit.GetIsEnemy())
        {
            sp.spriteName   = "ui_hp_enemy";
            sp2.spriteName  = "ui_hp_enemy";
        }
        else
        {
            sp.spriteName   = "ui_hp_user";
            sp2.spriteName  = "ui_hp_user";
        }

        int hp      = _curUnit._unitVars.hp;
        int maxHp   = _curUnit._unitVars.maxHp;
        // Clamping maxHp to at least 1 keeps the divisions below from dividing by zero.
        maxHp       = Math.Max(1, maxHp);

        if (doDamageSimulating)
        {
            _hpBarLb.text = string.Format("{0}", _curUnit._unitVars.hp);
            _hpBar.value    = (float)(hp - damage ) / maxHp;
            _hpBar2.value   = (float)hp / maxHp;

            // The stored handle keeps repeated previews from starting a second flicker coroutine.
            if (_coHpFlickering == null)
                _coHpFlickering = StartCoroutine(PlayFlickering());
        }
        else
        {
            _hpBarLb.text = string.Format("{0}", _curUnit._unitVars.hp);
            _hpBar.value  = (float)hp / maxHp;
            _hpBar2.value = 0f;

            StopFlickering();
        }

        // Remembered as the starting point for UpdateHpBar's animation.
        _hp = hp;
        _maxHp = maxHp;
    }

    IEnumerator PlayFlickering()
    {
        UISprite sprite = (_hpBar2.foregroundWidget as UISprite);
        while (true)
        {
            // PingPong of Time.time*2 over 0.5 moves alpha between 0 and 0.5, taking 0.25 s each
            // way.
            sprite.alpha = Mathf.PingPong(Time.time * 2, 0.5f);
            yield return null;
        }
    }

    public void StopFlickering()
    {
        if (_coHpFlickering != null)
        {
            StopCoroutine(_coHpFlickering);
            _coHpFlickering = null;
        }
    }
    
    /// <summary>
    /// Animates _hpBar from the last drawn fraction to the unit's current one, for example 80/100
    /// to 50/100 goes from 0.8 to 0.5. It depends on SetHpBar having set _hp and _maxHp first.
    /// Float operands keep the division fractional.
    /// </summary>
    public void UpdateHpBar()
    {
        float prevHp    = _hp;
        float prevMaxHp = _maxHp;
        float updatedHp       = _curUnit._unitVars.hp;
        float updatedMaxHp    = _curUnit._unitVars.maxHp;

         BattleUI.Instance.StartCoroutine(
             UIUtils.Animate_SliderUpdate(_hpBar, (prevHp/ prevMaxHp), ( updatedHp / updatedMaxHp )));

        _hp     = (int)updatedHp;
        _maxHp  = (int)updatedMaxHp;
    }

    /// <summary>
    /// Each time the dialogue is shown, the old TypewriterEffect is replaced with a new one, so the
    /// new text types out from the start. The text is set before the component is added.
    /// </summary>
    public void SetDialogue(bool visible, string dlgStr="")
    {
        _dialogueLb.enabled = visible;
        _dialogueBgSp.enabled = visible;
        if (visible)
        {
            if (_dialogueTypeWriterEff != null)
                Destroy(_dialogueTypeWriterEff);

            _dialogueLb.text = dlgStr;
            _dialogueTypeWriterEff = _dialogueLb.gameObject.AddComponent<TypewriterEffect>();
        }
        else
        {
            if (_dialogueTypeWriterEff != null)
                Destroy(_dialogueTypeWriterEff);
        }
    }
}
