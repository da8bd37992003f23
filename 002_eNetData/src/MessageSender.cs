public class MessageSender : ns.ISingleton {
	public static MessageSender Instance { get { return ns.Single<MessageSender>.Instance; } }
    private IMessageHandler m_handler = null;

    public MessageSender() {
    }

    public void ClearHandler() {
        m_handler = null;
    }

    public void SetHandler(IMessageHandler handler) {
        m_handler = handler;
    }

    public void SendMessage(eMessage msg, IMessageParameter param = null) {
        // Messages are dropped silently when no handler is set or the message is None.
        if (null != m_handler && eMessage.None != msg) {
            m_handler.OnMessage(msg, param);
        }
    }
}
