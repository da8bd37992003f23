/// <summary>
/// Message box with a single OK button.
/// </summary>
public class MessageBox1 : wUISystemPopup
{
	public MessageBox1() : base(eUI.MessageBox1) {}
}
