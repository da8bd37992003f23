/*
 * Fades the label and background together, and keeps the background alpha read in Init as its
 * maximum: with a stored 0.8, SetAlpha(0.5) gives 0.5 and 0.4.
 */
using UnityEngine;

public class BuffIconToolTip : BattleUI_Element {
	public UILabel _descLb;
	public UISprite _bgSp;
	float _origBgAlpha;

	public override void Init(BattleUI battleUI, BUIElementArgs args = null) {
		base.Init(battleUI, args);
		_origBgAlpha = _bgSp.alpha;
	}

	public void SetAlpha(float alpha) {
		_descLb.alpha = alpha;
		_bgSp.alpha = _origBgAlpha * alpha;
	}
}
