/// <summary>
/// Receiver contract whose OnMessage has the same parameters as MessageDelegate.
/// </summary>
public interface IMessageHandler
    {
        void OnMessage(eMessage msg, IMessageParameter param);
    }
