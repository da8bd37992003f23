/*
 * Popup that switches the guild's join type between instant join and join by request. SetData
 * reads the current type from the guild info and turns on the matching toggle; any value other
 * than INSTANT counts as request. OnToggle records the picked type. OK resends the guild's current
 * notice and emblem together with the new join type, then closes the popup.
 */
using UnityEngine;
using eNetData;
using eNetData.Common;


/// <summary>
/// Guild change join type U.
/// </summary>
public class GuildChangeJoinTypeUI : wUIDialog
{
	public UILabel _titleLabel;
	public UILabel _instatToggleLabel;
	public UILabel _requestToggleLabel;
	public UILabel _cancelButtonLabel;
	public UILabel _okButtonLabel;
	public UIToggle _instatToggle;
	public UIToggle _requestToggle;

	private UIToggle _selectedToggle;
	private eGuildJoinType _originType;
	private eGuildJoinType _selectedType;
	private bool _isWait;
	MessageBoxOkCallback _successCallback;

	public GuildChangeJoinTypeUI() : base(global::eUI.GuildJoinTypeChange)
	{
	}

	public override void OnInitialize()
	{
		base.OnInitialize();
		SetStaticLabels();
		SetData();
	}

	/// <summary>
	/// Sets the success callback.
	/// </summary>
	/// <param name="cb">Cb.</param>
	public void SetSuccessCallback(MessageBoxOkCallback cb)
	{
		_successCallback = cb;
	}

	private void SetStaticLabels()
	{
		_titleLabel.text = StringUtil.GetString("Guild_JoinCondition");
		_instatToggleLabel.text = StringUtil.GetString("Guild_ActiveJoin");
		_requestToggleLabel.text = StringUtil.GetString("Guild_PassiveJoin");
		_cancelButtonLabel.text = StringUtil.GetString("Cancel");
		_okButtonLabel.text = StringUtil.GetString("Ok");
	}

	private void SetData()
	{
		var guild = ns.Single<GameInfo>.Instance.MyGuild.GuildInfo;
		if(null == guild)
		{
			// Without guild info the popup closes at once and no toggle is set.
			OnClose();
			return;
		}

		_originType = (eGuildJoinType)guild.JoinType;
		switch(_originType)
		{
		case eGuildJoinType.INSTANT:
			_instatToggle.value = true;
			break;
		default:
			_requestToggle.value = true;
			break;
		}
	}

	/// <summary>
	/// Raises the toggle event.
	/// </summary>
	public void OnToggle(UIToggle toggle)
	{
		if(!toggle.value)
		{
			return;
		}

		if(_selectedToggle == toggle)
		{
			return;
		}

		if(toggle == _instatToggle)
		{
			_selectedType = eGuildJoinType.INSTANT;
		}
		else if(toggle == _requestToggle)
		{
			_selectedType = eGuildJoinType.REQUEST;
		}

		_selectedToggle = toggle;
	}

	/// <summary>
	/// Raises the cancel click event.
	/// </summary>
	public void OnClick_Cancel()
	{
		OnClick_Close();
	}

	/// <summary>
	/// Raises the O k click event.
	/// </summary>
	public void OnClick_OK()
	{
		if(_isWait)
		{
			return;
		}

		// An unchanged join type closes the popup without a request.
		if(_originType == _selectedType)
		{
			OnClick_Close();
			return;
		}
		_isWait = true;

		var guild = ns.Single<GameInfo>.Instance.MyGuild.GuildInfo;
		GameServer.Instance.Request.request_ModifyGuildInfo(
			guild.Notice,
			guild.EmblemIndex,
			(int)_selectedType,
			(object data, eResType state)=>{
				// _isWait is cleared first so the OnClick_Close call below is not blocked. The
				// popup then closes whether or not the request succeeded.
				_isWait = false;
				if(state == eResType.ERROR_SUCCESS)
				{
					if(null != _successCallback)
					{
						_successCallback();
					}
				}
				OnClick_Close();
			}
		);
	}

	/// <summary>
	/// Raises the click close event.
	/// </summary>
	public void OnClick_Close()
	{
		// Closing is refused while a request is pending, so a reply never arrives for a popup that
		// is already closed.
		if(_isWait)
		{
			return;
		}
		UIManager.Instance.ClosePopup(this);
	}
}
