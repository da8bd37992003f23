using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One cell of the battle map (GameManager.map[x][y]), a battle object at its grid position. It
/// carries the marker sprites shown on it (move range, attack range, skill range) and the shortcut
/// target markers UnitTargetEffectManager puts on it.
/// </summary>
public class Tile : BattleObject
{
	public Transform _moveSp;
	public Transform _attackSp;
	public Transform _skillSp;

	[HideInInspector] public UnitTargetEffect _shortcutTargetEff;
	[HideInInspector] public UnitTargetEffect _shortcutTargetEff_Skill1;
	[HideInInspector] public UnitTargetEffect _shortcutTargetEff_Skill2;

	/// <summary>
	/// The up to four tiles beside this one (up, down, left, right) that lie on the map.
	/// </summary>
	public List<Tile> neighbors
	{
		get
		{
			List<Tile> result = new List<Tile>();
			List<List<Tile>> map = GameManager.Instance.map;
			int x = (int)gridPosition.x;
			int y = (int)gridPosition.y;
			AddIfOnMap(map, x - 1, y, result);
			AddIfOnMap(map, x + 1, y, result);
			AddIfOnMap(map, x, y - 1, result);
			AddIfOnMap(map, x, y + 1, result);
			return result;
		}
	}

	static void AddIfOnMap(List<List<Tile>> map, int x, int y, List<Tile> result)
	{
		if (0 <= x && x < map.Count && 0 <= y && y < map[x].Count && map[x][y] != null)
			result.Add(map[x][y]);
	}

	public void ShowMoveSp(bool show)
	{
		if (_moveSp != null)
			_moveSp.gameObject.SetActive(show);
	}

	/// <summary>
	/// Shows or hides the attack marker, or the skill marker for a skill. A given sprite object
	/// stands in for either.
	/// </summary>
	public void ShowAttackSp(bool show, bool isSkill, Transform spriteObj = null, int skillSlotIndex = -1)
	{
		Transform sp = spriteObj != null ? spriteObj : (isSkill ? _skillSp : _attackSp);
		if (sp != null)
			sp.gameObject.SetActive(show);
	}

	/// <summary>
	/// Brings the shortcut target markers set on this tile onto it.
	/// </summary>
	public void MoveShortcutTarget()
	{
		UnitTargetEffect[] effs = { _shortcutTargetEff, _shortcutTargetEff_Skill1, _shortcutTargetEff_Skill2 };
		foreach (UnitTargetEffect eff in effs)
		{
			if (eff != null)
				eff.cachedTransform.position = cachedTransform.position;
		}
	}

	/// <summary>
	/// A confirming tap on this tile for the controlled unit: it acts on what stands here (with the
	/// selected skill, if any), or else moves here, which isTileMove then tells.
	/// </summary>
	public bool OnMouseDownFromManager(ref bool isTileMove)
	{
		isTileMove = false;
		Unit conUnit = TurnManager.Instance.GetControlledUnit();
		UserUnitController controller = conUnit._controller as UserUnitController;
		if (controller == null)
			return false;

		ControlUI ctrl_ui = (ControlUI)BattleUI.Instance.GetUI(BattleUI_ID.CONTROL_UI);
		int skillSlotIndex = ctrl_ui.GetSelectedSkillSlotIndex();
		SkillInfo skillInfo = skillSlotIndex != -1 ? conUnit._unitVars.GetSkillInfo(skillSlotIndex) : null;
		if (controller.DoActionFromTile(this, this, skillSlotIndex != -1, skillSlotIndex, skillInfo))
			return true;

		isTileMove = true;
		return conUnit._actionSelector.DoAction(UnitActionType.MOVE, new UnitActionArgs_Move(this));
	}
}
