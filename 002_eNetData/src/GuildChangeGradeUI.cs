/*
 * Popup for changing a guild member's grade to master, sub-master or normal member. OnInitialize
 * sets the labels and caches the viewing user's own membership. OnCommand receives the target's
 * game ID as cmd, loads that member and turns on the toggle for their current grade. OK asks for
 * confirmation, then sends the change. The popup closes after the response whatever its result,
 * and the success callback runs only on success.
 */
using UnityEngine;
using eNetData;
using eNetData.Common;


/// <summary>
/// Guild change grade U.
/// </summary>
public class GuildChangeGradeUI : wUIDialog
{
	public UILabel _titleLabel;
	public UILabel _masterToggleLabel;
	public UILabel _subMasterToggleLabel;
	public UILabel _normalToggleLabel;
	public UILabel _cancelButtonLabel;
	public UILabel _okButtonLabel;
	public UIToggle _masterToggle;
	public UIToggle _subMasterToggle;
	public UIToggle _normalToggle;
	public UIGrid _toggleGrid;

	private UIToggle _selectedToggle;
	private eGuildGrade _selectedGrade;
	private GuildMember _userMemberInfo;
	private GuildMember _targetMemberInfo;
	private GuildUserInfo _targetUser;
	private bool _isWait;
	private MessageBoxOkCallback _successCallback;

	public GuildChangeGradeUI() : base(global::eUI.GuildGradeChange)
	{
	}

	public override void OnInitialize()
	{
		base.OnInitialize();
		_titleLabel.text = StringUtil.GetString("Guild_ChangeGrade");
		_masterToggleLabel.text = StringUtil.GetString("Guild_Master");
		_subMasterToggleLabel.text = StringUtil.GetString("Guild_SubMaster");
		_normalToggleLabel.text = StringUtil.GetString("Guild_Member");
		_cancelButtonLabel.text = StringUtil.GetString("Cancel");
		_okButtonLabel.text = StringUtil.GetString("Ok");

		_userMemberInfo = ns.Single<GameInfo>.Instance.MyGuild.GetMember(ns.Single<GameInfo>.Instance.User.GameID);
	}

	public override void OnCommand(string cmd, string param)
	{
		base.OnCommand(cmd, param);
		_targetMemberInfo = ns.Single<GameInfo>.Instance.MyGuild.GetMember(cmd);
		_targetUser = ns.Single<GameInfo>.Instance.MyGuild.GetMemberUserData(cmd);
		// If the grade matches none of the three cases, no toggle is turned on.
		switch(_targetMemberInfo.Grade)
		{
		case (int)eGuildGrade.MASTER:
			_masterToggle.value = true;
			break;
		case (int)eGuildGrade.SUB_MASTER:
			_subMasterToggle.value = true;
			break;
		case (int)eGuildGrade.NORMAL:
			_normalToggle.value = true;
			break;
		}
	}

	/// <summary>
	/// Sets the success callback.
	/// </summary>
	/// <param name="cb">Cb.</param>
	public void SetSuccessCallback(MessageBoxOkCallback cb)
	{
		_successCallback = cb;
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

		// Only users whose grade number is at least MASTER's may pick a grade. For anyone else the
		// click is reverted.
		if(_userMemberInfo.Grade < (int)eGuildGrade.MASTER)
		{
			RestoreToggle(toggle);
			return;
		}

		if(toggle == _masterToggle)
		{
			_selectedGrade = eGuildGrade.MASTER;
		}
		else if(toggle == _subMasterToggle)
		{
			_selectedGrade = eGuildGrade.SUB_MASTER;
		}
		else if(toggle == _normalToggle)
		{
			_selectedGrade = eGuildGrade.NORMAL;
		}

		_selectedToggle = toggle;
	}

	/// <summary>
	/// Turns off the clicked toggle and turns the previous choice back on. If nothing was chosen
	/// yet, no toggle stays on.
	/// </summary>
	private void RestoreToggle(UIToggle toggle)
	{
		toggle.value = false;
		if(null != _selectedToggle)
		{
			_selectedToggle.value = true;
		}
	}

	/// <summary>
	/// Raises the cancel click event.
	/// </summary>
	public void OnClick_Cancel()
	{
		OnClick_Close();
	}

	private string GetGradeString(eGuildGrade grade)
	{
		if(grade == eGuildGrade.MASTER)
		{
			return StringUtil.GetString("Guild_Master");
		}
		else if(grade == eGuildGrade.SUB_MASTER)
		{
			return StringUtil.GetString("Guild_SubMaster");
		}
		return StringUtil.GetString("Guild_Member");
	}

	/// <summary>
	/// Raises the ok click event.
	/// </summary>
	public void OnClick_Ok()
	{
		if(_isWait)
		{
			return;
		}

		if(null == _targetMemberInfo ||
		   null == _targetUser)
		{
			return;
		}

		// Picking the member's current grade closes the popup without sending a request.
		if(_targetMemberInfo.Grade == (int)_selectedGrade)
		{
			OnClick_Close();
			return;
		}

		var name = GetGradeString(_selectedGrade);
		var comment = string.Empty;
		// Grades at or above MASTER use their own confirmation text.
		if(_selectedGrade >= eGuildGrade.MASTER)
		{
			comment = StringUtil.GetString("Guild_ChangeGradeMasterAsk", _targetUser.Name, name);
		}
		else
		{
			comment = StringUtil.GetString("Guild_ChangeGradeAsk", _targetUser.Name, name);
		}
		// Request is passed as the callback of the two-button confirmation box.
		UIManager.Instance.CreateMessageBox2(StringUtil.GetString("Guide"), comment, Request);
	}

	private void Request()
	{
		if(_isWait)
		{
			return;
		}

		_isWait = true;
		// Sends the viewing user's guild key, the target's game ID and the chosen grade as an int.
		GameServer._instance.Request.request_ChangeGuildMemberGrade(
			_userMemberInfo.GuildKey,
			_targetMemberInfo.GameID,
			(int)_selectedGrade,
			(object data, eResType state)=>{
				_isWait = false;
				if(state == eResType.ERROR_SUCCESS)
				{
					if(null != _successCallback)
					{
						_successCallback();
					}
				}
				// _isWait is cleared before this call because OnClick_Close refuses to close while
				// a request is pending.
				OnClick_Close();
			}
		);
	}

	/// <summary>
	/// Raises the click close event.
	/// </summary>
	public void OnClick_Close()
	{
		if(_isWait)
		{
			return;
		}
		UIManager.Instance.ClosePopup(this);
	}
}
