using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One skill row. The action script names are method names of SkillScript; the kind of skill is
/// read from its target faction and from the name of its action script.
/// </summary>
[Serializable]
public class SkillInfo
{
	public int id;
	public string name;
	public string nameKor;
	public string icon;
	public string Desc;
	public string Buff_Desc;
	public SkillType type;
	public int Group;
	public int Grade_Learn;
	public int Phase_Unlock;
	public int Cooldown;
	public int phaseDuration;
	public float buffDuration;
	public float hitDuration;
	public int linked_skill;

	public SkillTargetType TargetFaction;
	public string ActionScript_TargetFaction;
	public string ActionScript_TargetSelf;
	public List<string> scriptList = new List<string>();
	public List<string> scriptListSelf = new List<string>();
	public string Condition_Script;

	/// <summary>
	/// Asset ids of the range and radius data (CustomAssetType.UNIT_RANGE in the asset table).
	/// </summary>
	public string range_type;
	public string radius_type;

	public int Tooltip_Value1;
	public int Tooltip_Value1_Level;
	public int Tooltip_Value2;
	public int Tooltip_Value2_Level;

	public bool show_casting;
	public bool black_screen_casting;
	public bool black_screen_skill;
	public string encounterCamera;
	public string hitSoundID;
	public string fx_fd_self_id;
	public string fx_fd_target_id;
	public string fx_fd_mainTarget_id;
	public string fx_fd_attack_target_id;
	public string fx_fd_radiusCenter_id;
	public string fx_fd_hit_id;
	public string fx_fd_buffType_id;

	/// <summary>
	/// Loaded again on every read; null if the asset is missing or is not a TextAsset.
	/// </summary>
	public TextAsset rangeData
	{
		get { return DbManager.Instance.GetAsset(this.range_type, CustomAssetType.UNIT_RANGE) as TextAsset; }
	}

	public TextAsset radiusData
	{
		get { return DbManager.Instance.GetAsset(this.radius_type, CustomAssetType.UNIT_RANGE) as TextAsset; }
	}

	bool ActionIs(string script)
	{
		return ActionScript_TargetFaction == script;
	}

	bool ActionStartsWith(string prefix)
	{
		return !string.IsNullOrEmpty(ActionScript_TargetFaction) && ActionScript_TargetFaction.StartsWith(prefix);
	}

	public bool IsForAlly()
	{
		return TargetFaction == SkillTargetType.SELF || TargetFaction == SkillTargetType.ALLY
			|| TargetFaction == SkillTargetType.ALLY_IN_RADIUS || TargetFaction == SkillTargetType.ALL_ALLIES;
	}

	public bool IsRadiusSkill()
	{
		return TargetFaction == SkillTargetType.ALLY_IN_RADIUS || TargetFaction == SkillTargetType.ENEMY_IN_RADIUS;
	}

	/// <summary>
	/// A radius skill without range data: its radius is the selectable area.
	/// </summary>
	public bool IsRadiusSkill_NoRange()
	{
		return IsRadiusSkill() && string.IsNullOrEmpty(range_type);
	}

	/// <summary>
	/// Buffs cast without choosing a target: on the caster, all allies or all enemies.
	/// </summary>
	public bool IsInstantBuff()
	{
		return type == SkillType.ACTIVE_BUFF && (TargetFaction == SkillTargetType.SELF
			|| TargetFaction == SkillTargetType.ALL_ALLIES || TargetFaction == SkillTargetType.ALL_ENEMIES);
	}

	public bool IsHealSkill()
	{
		return !string.IsNullOrEmpty(ActionScript_TargetFaction) && ActionScript_TargetFaction.Contains("Heal");
	}

	public bool IsCancelActiveBuffSkill()
	{
		return ActionStartsWith("Cancel_Active_Buff");
	}

	public bool IsShieldBuff()
	{
		return ActionStartsWith("Shield_");
	}

	public bool IsBuffMove()
	{
		return ActionIs("Move_Attack");
	}

	public bool IsDashAttackSkill()
	{
		return ActionIs("Dash_Attack");
	}

	/// <summary>
	/// The number of a Drop_Buff_Object_N action script, or -1 when the skill drops no buff object.
	/// </summary>
	public int GetBuffObjectIndex()
	{
		const string prefix = "Drop_Buff_Object_";
		int index;
		if (ActionStartsWith(prefix) && int.TryParse(ActionScript_TargetFaction.Substring(prefix.Length), out index))
		{
			return index;
		}
		return -1;
	}

	public bool IsDrop_BuffObject()
	{
		return GetBuffObjectIndex() >= 0;
	}

	public void CheckValidate()
	{
		NSDebug.Assert(!IsRadiusSkill() || !string.IsNullOrEmpty(radius_type), string.Format("radius skill without radius data, skill:{0}", id));
	}
}

public class GameData_Skill : GameData
{
	public SkillInfo[] _dataList;

	/// <summary>
	/// Linear scan; null when no row has the id.
	/// </summary>
	public SkillInfo GetData(int id)
	{
		foreach (SkillInfo info in _dataList)
		{
			if (info.id == id)
			{
				return info;
			}
		}
		return null;
	}
}
