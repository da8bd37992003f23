/*
 * Shows a buff's icon from a SkillInfo and drives a hover tooltip. Hovering fills the tooltip's
 * name and description through StringUtil and sizes its background. Leaving starts a coroutine
 * that keeps the tooltip fully visible for 3 seconds, fades it to zero alpha over 2 more, then
 * hides it. A shared flag stops a second fade from starting while one runs, and clearing it
 * through TurnOffImmediately ends the running loop at its next frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SetBuffIcon : MonoBehaviour {

	public UISprite _iconSp;
	public SetBuffIconToolTip _toolTip;
    private SkillInfo _skillInfo;
	private bool _isDoing_TurnOff = false;

	public void Setup( SkillInfo skillInfo )
	{
		_skillInfo = skillInfo;
		if(_skillInfo == null) return;

		if(_toolTip != null) _toolTip.SetActive(false);
		SetActive(true);
		_iconSp.spriteName = _skillInfo.icon;

		_isDoing_TurnOff = false;
	}

	public void SetActive( bool bShow )
	{
		gameObject.SetActive(bShow);
	}

	public void OnMouseOver()
	{
		if(_skillInfo == null || _toolTip == null || _toolTip._descLb == null) return;

		_toolTip.SetActive(true);
		_toolTip.SetAlpha(1f);

		string Buff_Desc = StringUtil.GetString(_skillInfo.Buff_Desc, null, null, null, null);
		string name = StringUtil.GetString(_skillInfo.name, null, null, null, null);

		_toolTip._nameLb.text = name;
		_toolTip._descLb.text = Buff_Desc;
		// The background width follows the description label's width plus 20 units of padding.
		_toolTip._bgSp.width = _toolTip._descLb.width + 20;
	}

	public void OnMouseOut()
	{
		if(_toolTip != null)
			StartCoroutine(TurnOffToolTip());
	}

	IEnumerator TurnOffToolTip()
	{
		if(!_isDoing_TurnOff)
		{
			_isDoing_TurnOff = true;

			float duration      = 3f;
			float fade_duration = 2f;
			float elapsed = 0f;
			while(_isDoing_TurnOff)
			{
				elapsed += Time.deltaTime;

				if(elapsed > duration)
				{
					// Example: at elapsed 4 seconds, (4 - 3) / 2 = 0.5 gives alpha 0.5; at 5
					// seconds it reaches 0.
					_toolTip.SetAlpha(Mathf.Lerp(1f, 0f, (elapsed - duration) / fade_duration));
				}

				if(elapsed > duration + fade_duration)
					break;

				yield return null;
			}
			_toolTip.SetActive(false);

			_isDoing_TurnOff = false;
		}
	}

	public void TurnOffImmediately()
	{
		_toolTip.SetActive(false);
		_isDoing_TurnOff = false;
	}

    public void SetSkillInfo(SkillInfo skillInfo)
    {
        _skillInfo = skillInfo;
    }
}
