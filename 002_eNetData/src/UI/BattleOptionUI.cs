/// <summary>
/// Option popup opened during a battle.
/// </summary>
public class BattleOptionUI : wUIPopup
{
	public BattleOptionUI() : base(eUI.BattleOption) {}

	public void OnClick_Close()
	{
		UIManager.Instance.ClosePopup(this);
	}
}
