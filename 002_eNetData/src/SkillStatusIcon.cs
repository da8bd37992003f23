/*
 * Shows a skill's icon together with its cooldown and phase-lock overlays, passing Init and
 * SetSkillInfo to both children. UpdateUI refreshes the phase lock before the cooldown and does
 * nothing until a unit is bound.
 */
using UnityEngine;

public class SkillStatusIcon : BattleUI_Element
{
	public UISprite _skillIconSp;
	public CoolTimeUI _coolTimeUI;
	public PhaseLockUI _phaseLockUI;

	Unit _unit; //for checking null..

	public override void Init(BattleUI battleUI, BUIElementArgs args = null)
	{
		base.Init(battleUI, args);
		_coolTimeUI.Init (battleUI, args);
		_phaseLockUI.Init (battleUI, args);
	}

	public void SetSkillInfo(Unit unit, SkillInfo skillInfo, int slotIndex)
	{
		// A null skill hides the icon and returns before _unit is set, so UpdateUI stays inert for
		// a never-bound icon.
		if(skillInfo == null)
		{
			//액팅 버튼에서의 예외처리. null끼리 lock상태는 뜰 필요가 없다.
			gameObject.SetActive(false);
			return;
		}
		else
		{
			gameObject.SetActive(true);
		}

		_coolTimeUI.SetSkillInfo(unit, skillInfo, slotIndex);
		_phaseLockUI.SetSkillInfo(unit, skillInfo, slotIndex);

		// _unit is set after the children are bound; UpdateUI reads only this null check.
		_unit = unit;
		_skillIconSp.spriteName = skillInfo.icon;
	}

	public override void UpdateUI()
	{
		base.UpdateUI ();

		if(_unit == null)
			return;

		_phaseLockUI.UpdateUI();
		_coolTimeUI.UpdateUI();
	}
}
