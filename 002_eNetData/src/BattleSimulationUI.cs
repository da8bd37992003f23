/*
 * Previews an attack before it is made. SetInfo shows the predicted damage on the target's info UI
 * and on both unit panels, fills the attack, damage, critical and avoid labels, and, when no skill
 * is selected, marks the allies that can join in; ResetInfo hides all of that again. Target info
 * UIs gathered by SetInfo build up until ResetInfo clears them. SkillSimulAttack predicts magic
 * skill damage by running the skill's scripts, whose callbacks fill the buff fields, and
 * SimulMagicalDefence returns the defence multiplier that call leaves behind.
 */
using System.Collections.Generic;
using UnityEngine;

public class BattleSimulationUI : BattleUI_Element
{
	public UISprite _battleIconSp;
	public UILabel _attackLb;
	public UILabel _damageLb;
	public UILabel _criticalLb;
	public UILabel _avoidLb;

	/// <summary>
	/// Set by SkillSimulAttack from the control UI's selected skill slot.
	/// </summary>
	protected int selectedSkillSlotIndex;
	public SkillEffectType _buff_effect_type;
	public int _buff_damage_add;
	/// <summary>
	/// Damage percentage from the self-script callback; 100 means unchanged.
	/// </summary>
	public int _buff_damage_pcnt;
	/// <summary>
	/// Magic defence multiplier from the faction-script callback; 1 means unchanged.
	/// </summary>
	public float _buff_defence_pcnt;
	public float buffpcnt;
	
	private UnitInfoUI HeroInfoUI;
	private List<Unit> _coopAllyListForSimul;
	private List<Unit> _FindEnemyUnitListForSimul;
	/// <summary>
	/// Target info UIs that received a damage preview; each SetInfo adds one, and ResetInfo
	/// restores and clears them.
	/// </summary>
	private List<UnitInfoUI> _enemyInfoUIs = new List<UnitInfoUI>();
	
	public void SetInfo(Unit allyUnit, Unit targetUnit, BattleSimulationUI_Args args)
	{
		// ICON::off
		_battleIconSp.enabled 	= false;
		_attackLb.enabled 		= false;
		_damageLb.enabled 		= false;
		_criticalLb.enabled 	= false;
		_avoidLb.enabled 		= false;

		// The coop list is replaced on each call, so ResetInfo's non-null check passes after any
		// SetInfo.
		_coopAllyListForSimul = new List<Unit>();
		_FindEnemyUnitListForSimul = new List<Unit>();
		
		if ( args._doSimulatiing )
		{
			// ICON::on
			_battleIconSp.enabled 	= true;
		}
		
		UnitVars unitVars = allyUnit._unitVars;

		UnitInfoPanel enemyPanel = BattleUI.Instance.GetUI(BattleUI_ID.UNIT_INFO_PANEL_ENEMY) as UnitInfoPanel;
		enemyPanel.EnemyPanel = true;
		enemyPanel.SetUnitInfo(targetUnit);
		
		UnitInfoUI unitInfoUI = BattleUI.Instance.GetUnitInfoUI(targetUnit);
		UnitInfoPanel myPanel = BattleUI.Instance.GetUI(BattleUI_ID.UNIT_INFO_PANEL_ME) as UnitInfoPanel;

		_enemyInfoUIs.Add(unitInfoUI);

		ControlUI controlUI = BattleUI.Instance.GetUI(BattleUI_ID.CONTROL_UI) as ControlUI;
		
		if ( args._doSimulatiing )
		{
			// Within a simulation, a selected index of -1 means no skill is chosen, and only then
			// are cooperating allies searched.
			if (controlUI.GetSelectedSkillSlotIndex() == -1)
			{
				FindCooperationAvailableSimul(allyUnit, targetUnit);
			}

			// UI::Show::On
			_attackLb.enabled 		= true;
			_damageLb.enabled 		= true;
			_criticalLb.enabled 	= true;
			_avoidLb.enabled 		= true;
			
			// 타겟유닛의 UI에 피격 수치를 적용한다.
			unitInfoUI.SetEnemyHp(args._enemy_damage, true);
			
			// 해당 수치만큼 UI Panel도 Set한다.
			myPanel.SetHpBar(args._ally_damage, true);
			enemyPanel.SetHpBar(args._enemy_damage, true);
			
			// text 설정
			_damageLb.text 		= string.Format("-{0}", args._enemy_damage);
			// Example: enemy damage of 57 shows "-57"; the rates use one decimal, so 12.34 shows
			// "12.3%".
			_attackLb.text 		= string.Format("{0}", unitVars.physicalAttack);
			_avoidLb.text 		= string.Format("{0}%", (args._avoid_rate).ToString("N1"));
			_criticalLb.text 	= string.Format("{0}%", (args._critical_rate).ToString("N1"));
		}
		else
		{
			// HP bar 가리기
			myPanel.SetHpBar(0, false);
			enemyPanel.SetHpBar(0, false);
		}
	}
	
	public void ResetInfo()
	{
		// Each previewed target has its second HP bar hidden, its flickering stopped and its HP
		// bar redrawn from current values.
		foreach (var _unitInfoUI in _enemyInfoUIs)
		{
			_unitInfoUI.HPbar2.gameObject.SetActive(false);
			_unitInfoUI.HPbar2.enabled = false;
			_unitInfoUI.StopFlickering();
			_unitInfoUI.UpdateHPBar();
		}

		_enemyInfoUIs.Clear();


		UnitUI unitUI = BattleUI.Instance.GetUI(BattleUI_ID.UNIT_UI) as UnitUI;
		if (_coopAllyListForSimul != null)
		{

			// Coop labels are hidden on every unit info UI, not only on the allies that were
			// marked.
			foreach (var _unitInfoUI in unitUI._unitInfoUIList)
			{
				_unitInfoUI._CoopAttackLb.gameObject.SetActive(false);
			}
			_coopAllyListForSimul.Clear();
		}

		// UI::Show::Off
		SetActive( false );

		UnitInfoPanel enemyPanel = BattleUI.Instance.GetUI(BattleUI_ID.UNIT_INFO_PANEL_ENEMY) as UnitInfoPanel;
		enemyPanel.SetActive( false );
		
		UnitInfoPanel myPanel = BattleUI.Instance.GetUI(BattleUI_ID.UNIT_INFO_PANEL_ME) as UnitInfoPanel;
		myPanel.SetHpBar(0, false);
	}

	public int SkillSimulAttack(Unit conUnit)
	{
		ControlUI controlUI = BattleUI.Instance.GetUI(BattleUI_ID.CONTROL_UI) as ControlUI;
		int skill_damage = 0;
		selectedSkillSlotIndex = controlUI.GetSelectedSkillSlotIndex();
		int slotLV = conUnit._unitVars.GetSkillLevel(selectedSkillSlotIndex);
		SkillInfo skillInfo = conUnit._unitVars.GetSkillInfo(selectedSkillSlotIndex);

		// Example: Tooltip_Value2 50, Tooltip_Value2_Level 10 and slot level 3 give 80; with
		// magical attack 200 and a 150 percent buff, the result is 300 + 80 = 380, with the
		// product truncated to int.
		skill_damage = skillInfo.Tooltip_Value2 + (skillInfo.Tooltip_Value2_Level * slotLV);

		// These scripts run synchronously through callbacks that set _buff_damage_pcnt and
		// _buff_defence_pcnt. With no self script, _buff_damage_pcnt resets to 100.
		ReturnBuffForSkillSimul(conUnit,selectedSkillSlotIndex);
		// This call sets _buff_defence_pcnt, so SimulMagicalDefence reflects a skill only after
		// SkillSimulAttack has run for it.
		ReturnBuffADDForSkillSimul(conUnit, selectedSkillSlotIndex);

		return (int)(conUnit._unitVars.magicalAttack * (_buff_damage_pcnt / 100f )) + skill_damage; 
	}

	public float SimulMagicalDefence()
	{
		return _buff_defence_pcnt;
	}


	private void ReturnBuffForSkillSimul(Unit conUnit, int selectedSkillSlotIndex)
	{
		string actionScript_TargetSelf = conUnit._unitVars.GetSkillInfo(selectedSkillSlotIndex).ActionScript_TargetSelf;
		if(!string.IsNullOrEmpty(actionScript_TargetSelf))
		{
			SkillScriptManager.Inst.RunScript(actionScript_TargetSelf, ScriptCb);
		}
		else
		{
			// With no self script, the damage percentage resets to 100, meaning no change.
			_buff_damage_pcnt = 100;
		}
	}
	private void ReturnBuffADDForSkillSimul(Unit conUnit, int selectedSkillSlotIndex)
	{
		string actionScript_TargetFaction = conUnit._unitVars.GetSkillInfo(selectedSkillSlotIndex).ActionScript_TargetFaction;
		if(!string.IsNullOrEmpty(actionScript_TargetFaction))
		{
			SkillScriptManager.Inst.RunScript(actionScript_TargetFaction, MagicDefenceScriptCb);
		}
		else
		{
			_buff_defence_pcnt = 1f;
		}
	}

	/// <summary>
	/// Each callback overwrites the percentage whatever its effect type, so the last effect
	/// reported wins.
	/// </summary>
	private void ScriptCb(SkillEffectType effectType, int effectValue, params object[] paramList)
	{
		_buff_damage_pcnt = effectValue;
	}

	private void MagicDefenceScriptCb(SkillEffectType effectType, int effectValue, params object[] paramList)
	{
		// The multiplier is reset on every callback, so only the last effect counts:
		// MODIFY_MAGICAL_DEFENSE with 80 gives 0.8, and any other type leaves it at 1.
		_buff_defence_pcnt = 1f;
		switch(effectType)
		{
		case SkillEffectType.MODIFY_MAGICAL_DEFENSE:
			_buff_defence_pcnt *= effectValue / 100f;
			break;
		}
	}

	private void FindCooperationAvailableSimul( Unit conUnit, Unit targetUnit )
	{
		List<Tile> highlightedTiles = null;
		int[][] array = null;

		Tile targetTile = targetUnit.GetCurrentTile();
		
		// Each ally of the acting unit is tested with its range array from its current grid
		// position; if the target's tile lies in that range, the ally is added to the coop list
		// and its coop label is shown.
		List<Unit> targetUnits = GameManager.Instance.GetAllyUnits( conUnit, true, true );
		
		if ( targetUnits.Count > 0 )
		{
			foreach ( var unit in targetUnits )
			{
				array = unit._controller.GetRangeArray( -1 );
				
				highlightedTiles = TileHighlight.FindHighlight(unit.gridPosition, array, array.Length, Vector3.forward);

				if ( highlightedTiles.Contains(targetTile) )
				{
					//바로앞에 타일에 적이 있다면?
					_coopAllyListForSimul.Add(unit);

					HeroInfoUI = BattleUI.Instance.GetUnitInfoUI(unit);
					HeroInfoUI._CoopAttackLb.gameObject.SetActive(true);
					HeroInfoUI._CoopAttackLb.enabled = true;
				}
			}
		}
	}
}

public class BattleSimulationUI_Args
{
	public bool _doSimulatiing;			// 시뮬레이션을 진행할지 여부. 타겟유닛을 선택하지 않았다면 여기서 false가 됨.
	
	public int _ally_damage;			// 내 유닛이 받을 피해.
	public int _enemy_damage;			// 상대 유닛이 받을 피해.
	
	public float _avoid_rate;			// 회피 확률.
	public float _critical_rate;		// 크리티컬 확률.
	
	/// <summary>
	/// The defaults describe no simulation, so SetInfo then only hides the HP previews.
	/// </summary>
	public BattleSimulationUI_Args()
	{
		_doSimulatiing 	= false;
		_ally_damage 	= 0;
		_enemy_damage 	= 0;
		_avoid_rate 	= 0f;
		_critical_rate 	= 0f;
	}
}


// 프리팹화 되었기 때문에 Awake UI list에서 이런게 존재한다는 것을 알려줄 필요가 있음.
[System.Serializable]
public class UIPrefabLoadInfo
{
	/// <summary>
	/// Serializable, so entries can be edited in the Unity inspector; each entry pairs a
	/// BattleUI_ID with a prefab, a local position and scale, a start-active flag and a parent.
	/// </summary>
	public BattleUI_ID 	_uiId;
	public GameObject 	_prefab;
	public Vector3		_pos;
	public Vector3		_scale;
	public bool 		_activeOnStart;
	public Transform	_parent;
}
