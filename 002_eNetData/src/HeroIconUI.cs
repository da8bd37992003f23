/*
 * Opens the hero detail panel for the assigned unit when the pointer enters, and plays a select
 * sound. Nothing happens outside the battle scene, in the single-play tutorial, or before SetUnit
 * is called.
 */
using UnityEngine;
using ns;

public class HeroIconUI : BattleUI_Element {
	Unit _unit;


	public override void Init(BattleUI battleUI, BUIElementArgs args = null) {
		base.Init(battleUI, args);

		EnableMouseOverOutEvent_WithDrag();
	}

	public void SetUnit(Unit unit) {
		_unit = unit;
	}

	public override void OnMouseOver_BattleUI(object sender) {
		base.OnMouseOver_BattleUI(sender);

		SceneBase scene = SceneManager.Instance.CurrScene;
		if( !(scene is scBattle) ) {
			return;
		}

		scBattle scene_battle = scene as scBattle;
		if( scene_battle._battleSceneInfo._battleMode == BattleMode.SINGLE_PLAY_TUTORIAL ) {
			return;
		}

		if (_unit == null) return;
        SoundManager.Instance.PlayEffectSound("select", false);

		HeroDetailInfoPanel panel = BattleUI.Instance.GetUI(BattleUI_ID.HERO_DETAIL_INFO_PANEL) as HeroDetailInfoPanel;
		panel.SetHeroInfo(_unit);
	}

	public override void OnMouseOut_BattleUI(object sender) {
		base.OnMouseOut_BattleUI(sender);
	}
}
