/*
 * Edits the guild notice in a popup dialog. OnCommand loads the current notice into the input and
 * keeps it as the baseline. OK sends a modify request only when the text differs from that
 * baseline. While the request is pending, `_wait` blocks repeat submits and any close. The success
 * callback runs only on ERROR_SUCCESS, and the dialog closes after every response.
 */
using eNetData.Common;

public class GuildChangeNoticeUI : wUIDialog
{
    public UILabel _titleLabel;
    public UIInput _noticeInput;
    public UILabel _cancelButtonLabel;
    public UILabel _okButtonLabel;

    private MessageBoxOkCallback _successCb;
    private string _originNotice;
    private bool _wait;

    public GuildChangeNoticeUI() : base(eUI.GuildNoticeChange)
    {
    }

    public override void OnInitialize()
    {
        base.OnInitialize();

        _wait = false;
        // Limits the notice text the user can enter to 50 characters.
        _noticeInput.characterLimit = 50;

        SetStaticLabels();
    }

    private void SetStaticLabels()
    {
        _titleLabel.text = StringUtil.GetString("Guild_ChangeNotice");
        _cancelButtonLabel.text = StringUtil.GetString("Cancel");
        _okButtonLabel.text = StringUtil.GetString("Ok");
    }

    public void SetSuccessCallback(MessageBoxOkCallback cb)
    {
        _successCb = cb;
    }

    public override void OnCommand(string cmd, string param)
    {
        base.OnCommand(cmd, param);

        // The command string is the current notice, so it becomes both the baseline OnClick_OK
        // compares against and the initial input text.
        _originNotice = cmd;
        _noticeInput.value = cmd;
    }

    public void OnChange_Notice()
    {
    }

    public void OnClick_Cancel()
    {
        OnClick_Close();
    }

    public void OnClick_OK()
    {
        if (_wait)
            return;

        // If the text is unchanged, the dialog closes without contacting the server.
        if (_originNotice == _noticeInput.value)
        {
            OnClick_Close();
            return;
        }

        _wait = true;

        var guild = GameInfo.Instance.MyGuild.GuildInfo;
        // The guild's current emblem index and join type are sent back as they are, so only the
        // notice text changes.
        GameServer.Instance.Request.request_ModifyGuildInfo(_noticeInput.value, guild.EmblemIndex, guild.JoinType,
            (data, state) =>
            {
                // `_wait` must be cleared before OnClick_Close, which does nothing while `_wait`
                // is set.
                _wait = false;

                if (state == eResType.ERROR_SUCCESS)
                {
                    if (_successCb != null)
                        _successCb.Invoke();
                }

                OnClick_Close();
            });
    }

    public void OnClick_Close()
    {
        // This also makes Cancel a no-op while a modify request is in flight.
        if (_wait)
            return;

        UIManager.Instance.ClosePopup(this);
    }
}
