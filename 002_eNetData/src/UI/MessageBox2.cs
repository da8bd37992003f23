/// <summary>
/// Message box with OK and Cancel buttons.
/// </summary>
public class MessageBox2 : wUISystemPopup
{
	public MessageBox2() : base(eUI.MessageBox2) {}
}
