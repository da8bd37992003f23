public class MessageSender : ns.ISingleton {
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
        // Messages are dropped silently when no handler is set or the message is NONE.
        if (null != m_handler && eMessage.NONE != msg) {
            m_handler.OnMessage(msg, param);
        }
    }
}
