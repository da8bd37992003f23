/*
 * A single buff icon that shows a tooltip on hover and fades the tooltip out after the pointer
 * leaves. On hover it first notifies its parent panel, taken from BuffIconUIArgs, so sibling
 * tooltips close, then fills the tooltip from the stored skill info. The _isDoing_TurnOff flag is
 * shared between the fade coroutine and TurnOffImmediately.
 */
using UnityEngine;
using System.Collections;

public class BuffIconUI : BattleUI_Element {
	public UISprite _iconSp;
	public BuffIconToolTip _toolTip;
	SkillInfo _skillInfo;
	bool _isDoing_TurnOff;

	public override void Init(BattleUI battleUI, BUIElementArgs args = null) {
		base.Init(battleUI, args);
		if (_toolTip != null) {
			_toolTip.Init(battleUI);
			_toolTip.SetActive(false);
		}

		EnableMouseOverOutEvent_WithDrag();
		_isDoing_TurnOff = false;
	}

	public override void OnMouseOver_BattleUI(object sender) {
		base.OnMouseOver_BattleUI(sender);

		BuffIconUIArgs args = _args as BuffIconUIArgs;
		args._parentPanel.OnNotify_BuffIcon_MouseOver(this);

		// Without skill info or a tooltip label, hovering only closes the sibling tooltips.
		if (_skillInfo == null || _toolTip == null || _toolTip._descLb == null) return;

		_toolTip.SetActive(true);
		_toolTip.SetAlpha(1f);
		// When the string lookup returns null or empty, nameKor is shown instead. The background
		// is then sized to the label width plus 20.
		string desc = StringUtil.GetString( _skillInfo.Buff_Desc );
		if (string.IsNullOrEmpty(desc)) {
			_toolTip._descLb.text = _skillInfo.nameKor;
		}
		else {
			_toolTip._descLb.text = desc;
		}
		_toolTip._bgSp.width = _toolTip._descLb.width + 20;
	}

	public override void OnMouseOut_BattleUI(object sender) {
		if (_toolTip != null) {
			StartCoroutine( TurnOffToolTip() );
		}
	}

	/// <summary>
	/// The flag keeps a second mouse-out from starting a parallel fade. The tooltip stays fully
	/// opaque for 3 seconds and then fades linearly for 2: at elapsed 4 the alpha is 0.5, and after
	/// 5 seconds the tooltip is hidden.
	/// </summary>
	IEnumerator TurnOffToolTip() {
		if (!_isDoing_TurnOff) {
			_isDoing_TurnOff = true;
			float duration = 3f;
			float fade_duration = 2f;
			float elapsed = 0f;
			while(_isDoing_TurnOff) {
				elapsed += Time.deltaTime;
				if (elapsed > duration) _toolTip.SetAlpha(Mathf.Lerp(1f, 0f, (elapsed - duration) / fade_duration));

				if (elapsed > duration + fade_duration) break;
				yield return null;
			}
			_toolTip.SetActive(false);
			_isDoing_TurnOff = false;
		}
	}

	/// <summary>
	/// Clearing the flag also makes a running fade leave its loop on its next frame and hide the
	/// tooltip.
	/// </summary>
	public void TurnOffImmediately() {
		_toolTip.SetActive(false);
		_isDoing_TurnOff = false;
	}

	public void SetSkillInfo(SkillInfo skillInfo) {
		_skillInfo = skillInfo;
	}
}

public class BuffIconUIArgs : BUIElementArgs {
	public BuffIconPanel _parentPanel;

	public BuffIconUIArgs(BuffIconPanel parentPanel) {
		_parentPanel = parentPanel;
	}
}
