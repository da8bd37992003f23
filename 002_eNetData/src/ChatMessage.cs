/// <summary>
/// Pairs a sender name with a message text, both stored exactly as given.
/// </summary>
public class ChatMessage
{
	public string name;
	public string msg;

	public ChatMessage(string name, string msg)
	{
		this.name = name;
		this.msg = msg;
	}
}
