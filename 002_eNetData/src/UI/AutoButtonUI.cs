using UnityEngine;

/// <summary>
/// Auto battle button. _fx shows while auto battle is on; the player's controlled unit is handed
/// to the AI while it is on and back to the player when it is turned off.
/// </summary>
public class AutoButtonUI : BattleUI_Element
{
	public GameObject _fx;

	public override void OnClick_BattleUI(object sender)
	{
		base.OnClick_BattleUI(sender);

		SetAuto(_fx.activeSelf == false);
	}

	public void OnClick_AllAI_True()
	{
		SetAuto(true);
	}

	private void SetAuto(bool on)
	{
		_fx.SetActive(on);

		Unit unit = TurnManager.Instance.GetControlledUnit();
		if (unit != null && unit.GetIsEnemy() == false)
			unit.UpdateController(on);
	}
}
