/*
 * Per-hero result entry. StartResultShow fills the experience slider from 0 to _gaugeValue on
 * BattleUI's coroutine runner. When _levelUp is set, it blinks the level-up label for about 5.5
 * seconds, then restores full opacity. Both fields are read when the coroutine starts.
 */
using UnityEngine;
using System.Collections;
using eNetData.Common;


public class HeroResultUI : MonoBehaviour 
{
    //시간때우기 : 레벨업 하나만 보여주자.

    public SimpleHeroSlotUI _heroSloutUI;
    public UISlider _expGaugeUI;

    public UILabel _levelUpLb;
    public UILabel _expLb;

    [HideInInspector]
    public float _gaugeValue = 0f;
    [HideInInspector]
    public bool _levelUp;

	public IEnumerator StartResultShow()
    {
        BattleUI.Instance.StartCoroutine(UIUtils.Animate_SliderUpdate(_expGaugeUI, 0.0f, _gaugeValue));
        
        _levelUpLb.enabled = _levelUp;

        float elapsed = 0f;
        float duration = 5.5f;

        Color origColor = _levelUpLb.color;

        //레벨업이 나오면 깜빡깜빡 하면서 나오자
        while (elapsed <= duration)
        {
            elapsed += Time.deltaTime;
            if (_levelUpLb.enabled)
                _levelUpLb.color = new Color(origColor.r, origColor.g, origColor.b, Mathf.PingPong(Time.time * 2.5f, 1f));

            yield return null;
        }

        _levelUpLb.color = new Color(origColor.r, origColor.g, origColor.b, 1f);

       
    }
}
