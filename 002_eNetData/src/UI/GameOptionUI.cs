/// <summary>
/// Game option popup opened from the menu bar.
/// </summary>
public class GameOptionUI : wUIPopup
{
	public GameOptionUI() : base(eUI.GameOption) {}

	public void OnClick_Close()
	{
		UIManager.Instance.ClosePopup(this);
	}
}
