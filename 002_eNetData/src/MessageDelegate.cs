/// <summary>
/// Delegate form of IMessageHandler.OnMessage, taking an eMessage and an IMessageParameter.
/// </summary>
public delegate void MessageDelegate(eMessage msg, IMessageParameter param);
