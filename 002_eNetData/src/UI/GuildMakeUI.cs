using eNetData.Common;

/// <summary>
/// Dialog that makes a guild from the name and notice typed in. The success callback runs once the
/// server has made it; the dialog closes on any answer.
/// </summary>
public class GuildMakeUI : wUIDialog
{
	public UIInput _nameInput;
	public UIInput _noticeInput;
	public int _emblemIndex = 0;

	private MessageBoxOkCallback _successCb;
	private bool _wait = false;

	public GuildMakeUI() : base(eUI.GuildCreate) {}

	public void SetSuccessCallback(MessageBoxOkCallback cb)
	{
		_successCb = cb;
	}

	public void OnClick_OK()
	{
		if (_wait || string.IsNullOrEmpty(_nameInput.value))
			return;

		_wait = true;
		GameServer.Instance.Request.request_MakeGuild(_nameInput.value, _noticeInput.value, _emblemIndex,
			(data, state) =>
			{
				_wait = false;

				if (state == eResType.ERROR_SUCCESS && _successCb != null)
					_successCb();

				OnClick_Close();
			});
	}

	public void OnClick_Close()
	{
		if (_wait)
			return;

		UIManager.Instance.ClosePopup(this);
	}
}
