/*
 * Animates one hero row of the clear result. StartResultShow fills the experience slider from 0 to
 * _gaugeValue. When _levelUp is set, it also blinks the level-up label for about 5.5 seconds, then
 * leaves the label fully opaque. Both values are assigned from outside before the coroutine
 * starts.
 */
using System.Collections;
using UnityEngine;

public class ImmediatelyClearResultUIHero : MonoBehaviour
{
    public ImmediatelyClearResultUIHero_HeroItem item;

    [HideInInspector]
    public float _gaugeValue = 0;

    [HideInInspector]
    public bool _levelUp = false;

    public SimpleHeroSlotUI _heroSloutUI;
    public UISlider _expGaugeUI;
    public UILabel _levelUpLb;
    public UILabel _expLb;

    public IEnumerator StartResultShow()
    {
        StartCoroutine(UIUtils.Animate_SliderUpdate(_expGaugeUI, 0, _gaugeValue));
        
        if(_levelUpLb != null)
        {
            _levelUpLb.enabled = _levelUp;
        }

        var elapsed = 0f;
        var duration = 5.5f;
        Color origColor = _levelUpLb != null ? _levelUpLb.color : Color.white;
        while (elapsed <= duration)
        {
            elapsed += Time.deltaTime;
            if (_levelUpLb != null && _levelUpLb.enabled == true)
            {
                // PingPong of Time.time * 2.5 moves alpha from 0 to 1 and back, so one full blink
                // takes 0.8 seconds.
                _levelUpLb.color = new Color(origColor.r, origColor.g, origColor.b, Mathf.PingPong(Time.time * 2.5f, 1));
            }

            yield return null;
        }

        if (_levelUpLb != null)
        {
            _levelUpLb.color = new Color(origColor.r, origColor.g, origColor.b, 1);
        }
    }
}
