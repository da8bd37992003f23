/// <summary>
/// A dialog kept in UIManager's popup list. Closing a popup unregisters and destroys it.
/// </summary>
public class wUIPopup : wUIDialog
{
	public wUIPopup(eUI id) : base(id)
	{
	}

	public override void Close()
	{
		UIManager.Instance.ClosePopup(this);
	}
}
