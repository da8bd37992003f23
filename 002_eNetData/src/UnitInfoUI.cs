/*
 * A floating label that tracks one unit: its level, type icon, turn marker, disadvantage effect
 * and damage preview on the HP bar. UnitUI creates it, calls Init, points _target at the unit's
 * UIPos child, then calls SetTargetInfo and PostInit. After that, UpdateUI runs each frame: it
 * enables or disables widgets to match the model's visibility, repositions the label, and shows
 * the markers. Flicker from the HP preview stops on turn enter or Deactivate.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class UnitInfoUI : BattleObjectInfoUI
{
    public UILabel      _levelLb;

    public UILabel      _textLb;
    public UILabel      _turnLb;
    public UISprite     _CoopAttackLb;

    public UISprite     _attribute;
    public GameObject   _TurnObject;
    private GameObject  _currentTurnFxObj;

    private Coroutine   _coHpFlickering;

    protected Unit 		_curEnemy;

    /// <summary>
    /// Casts the base target to Unit; it is null when the target is another kind of BattleObject.
    /// </summary>
    public Unit targetUnit
    {
        get { return targetObject as Unit; }
    }

    public override void Init(BattleUI battleUI, BUIElementArgs args = null)
    {
        // Any args passed in are dropped; the base receives null.
        base.Init(battleUI, null);

        _turnLb.gameObject.SetActive(false);
        _CoopAttackLb.gameObject.SetActive(false);
		
		_textLb.enabled = false;

        // The turn glow is created once under _TurnObject and stays hidden until this unit is the
        // controlled one.
        _currentTurnFxObj = UIUtils.CreateUIFx("ui_hp_light", _TurnObject.transform, new Vector3(0, 0, -10));
        _currentTurnFxObj.transform.localScale = new Vector3(1, 1, 1);
        _currentTurnFxObj.SetActive(false);
    }

    private bool IsUserAI()
    {
        if (!targetUnit.GetIsEnemy() && targetUnit._unitVars._isAI)
        {
            return true;
        }

        return false;
    }

    // 활성화
    public override void Activate()
    {
        // Enables every UIWidget, including ones under inactive children, except the damage, text
        // and co-op damage labels, which keep the state their own effects set.
        UIWidget[] widgets = this.GetComponentsInChildren<UIWidget>(true);
        foreach (var wdt in widgets)
        {
            if (!wdt.Equals(_damageLb) && !wdt.Equals(_textLb) && !wdt.Equals(_coopdamageLb))
            {
                wdt.enabled = true;
            }
        }
        _activated = true;
    }

    // 비활성화
    public override void Deactivate()
    {
        // Also hides the turn label, co-op sprite and both effects, and stops the HP flicker, so
        // nothing is left showing over a hidden model.
        UIWidget[] widgets = this.GetComponentsInChildren<UIWidget>(true);
        foreach (var wdt in widgets)
        {
            if (!wdt.Equals(_damageLb) && !wdt.Equals(_textLb) && !wdt.Equals(_coopdamageLb))
            {
                wdt.enabled = false;
            }
        }

        _turnLb.gameObject.SetActive(false);
        _CoopAttackLb.gameObject.SetActive(false);

        _unitTypeDisadvantageFxObj.SetActive(false);
        _currentTurnFxObj.SetActive(false);

        _activated = false;

        StopFlickering();
    }

    public override void UpdateUI()
    {
        if (_target == null)
        {
            return;
        }

        // Activate and Deactivate run only when visibility differs from _activated, not on every
        // frame.
        if (_activated && !targetUnit.IsModelVisible())
        {
            Deactivate();
        }

        if (!_activated && targetUnit.IsModelVisible())
        {
            Activate();
        }

        SetPosition();

        // 스프라이트 활성화
        Unit controlledUnit = TurnManager.Instance.GetControlledUnit();
        GameManager gameMgr = GameManager.Instance;
        // In real-time PvP the turn marker is the player-name label; otherwise it is the glow
        // effect.
        GameObject goCurTurn = gameMgr._isRealTimePvP ? _turnLb.gameObject : _currentTurnFxObj;
        if (targetObject.Equals(controlledUnit))
        {
            if (!goCurTurn.activeSelf)
            {
                goCurTurn.SetActive(true);
            }
        }
        else
        {
            if (goCurTurn.activeSelf)
            {
                goCurTurn.SetActive(false);
            }
        }

		
        // The disadvantage effect shows only while the unit is in the weak-target list and its
        // model is visible.
        if (gameMgr._weakTargetList.Contains(targetUnit) && targetUnit.IsModelVisible())
        {
            if (!_unitTypeDisadvantageFxObj.activeSelf)
            {
                _unitTypeDisadvantageFxObj.SetActive(true);
            }
        }
        else
        {
            if (_unitTypeDisadvantageFxObj.activeSelf)
            {
                _unitTypeDisadvantageFxObj.SetActive(false);
            }
        }
    }

    public override void SetTargetInfo(BattleObject bo)
    {
        base.SetTargetInfo(bo);

        NSDebug.Assert(bo is Unit, string.Empty);

        Unit unit = bo as Unit;

        _ui_offset_y = unit._unitInfo.ui_offset_y;

        // Level and type icon are filled only for a unit with a non-empty hero slot.
        if ((unit != null) && (unit._heroSlot!=null) && (!unit._heroSlot.IsEmpty()))
        {
            if (_levelLb != null)
                _levelLb.text = unit._heroSlot.Level.ToString();

            if (_attribute != null)
                _attribute.spriteName = unit._heroSlot.GetUnitTypeIcon(true);
								
			if (unit.GetIsEnemy())
			{
			// Enemy units get a red lower gradient on the turn label.
			_turnLb.gradientBottom = Color.red;
			}
        }
        
        scBattle battle = GameManager.Instance._battleScene;

        string userName_ally    = battle._battleSceneInfo._userName_ally;
        string userName_enemy   = battle._battleSceneInfo._userName_enemy;

        // Allies show the ally user name and enemies the enemy user name.
        _turnLb.text = !targetUnit.GetIsEnemy() ? userName_ally : userName_enemy;
      }

    public override void OnTurnEnter()
    {
        // Hides the preview bar and stops its flicker, so a damage preview from the previous turn
        // does not stay on screen.
        HPbar2.gameObject.SetActive(false);
        StopFlickering();
    }

    /// <summary>
    /// Shows text that rises by _y_Move while fading out over _fadeout_duration. With 0.5 s, after
    /// 0.25 s the alpha is 0.5 and the label is halfway up. When duration is zero or less, the
    /// label hides at once. Afterwards alpha and position are restored for the next use.
    /// </summary>
    public IEnumerator Play_Text_Effect(string text)
    {
        _textLb.enabled = true;
        _textLb.text = text;

        Vector3 startPos = _textLb.cachedTransform.localPosition;
        Vector3 endPos = startPos + new Vector3(0, BattleParam.Inst._unitTypeDamage._y_Move, 0);

        float duration = BattleParam.Inst._unitTypeDamage._fadeout_duration;

        float elapsed = 0.0f;

        while (elapsed < duration)
        {
            elapsed += Time.deltaTime;

            _textLb.alpha = Mathf.Lerp(1.0f, 0.0f, elapsed / duration);
            _textLb.cachedTransform.localPosition = Vector3.Lerp(startPos, endPos, elapsed / duration);

            yield return null;
        }

        _textLb.enabled = false;
        _textLb.alpha = 1.0f;
        _textLb.cachedTransform.localPosition = startPos;
    }

    // 잠재적으로 감소될 체력 게이지 출력
    public void SetEnemyHp(int damage = 0, bool doDamageSimulating = false)
    {
        Unit controlledUnit = TurnManager.Instance.GetControlledUnit();

        HPbar2.gameObject.SetActive(true);
        if (doDamageSimulating)
        {
            int hp = targetUnit._unitVars.hp;
            int maxHp = targetUnit._unitVars.maxHp;
            maxHp = Mathf.Max(1, maxHp);

            HPbar2.enabled = true;

            HPbar.value = (float)(hp - damage ) / maxHp;
            HPbar2.value = (float)hp / maxHp;

            // The handle keeps repeated calls from starting more than one flicker.
            if (_coHpFlickering == null)
                _coHpFlickering = StartCoroutine(PlayFlickering());
        }
    }

    IEnumerator PlayFlickering()
    {
        UISprite sprite = (HPbar2.foregroundWidget as UISprite);
        while (true)
        {
            // Alpha swings between 0 and 0.5, taking 0.25 s each way.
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
}
