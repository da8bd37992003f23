/*
 * Runs the last intro step, which waits for a screen touch, asks the game server whether the user
 * is a member, and then either logs in or opens the account creation popup. OnTouchScreen starts
 * req_IsMember on the mediator; that coroutine waits for the server reply, sets _requireLogin or
 * _requireJoin, and then calls Login or opens the popup. Login runs the server's TryLogin
 * coroutine and either changes to the Territory scene or resets local data and reports the error.
 * The _isBusy flag is shared by all of these and blocks a new touch while a request is in flight.
 */
using UnityEngine;
using System.Collections;
using ns;

using eNetData.Common;

public class GameStartStep : IntroStep
{
	UILabel _stepMessage;
	bool _requireJoin;
	bool _requireLogin;

	/// <summary>
	/// True while the membership check or login is in flight; IsBusy exposes it, and OnTouchScreen
	/// ignores touches while it is set.
	/// </summary>
	bool _isBusy;
	public GameStartStep(scIntro med, UILabel stepMsg) : base(med)
	{
		_stepMessage = stepMsg;
		_requireJoin = false;
		_requireLogin = false;
		_isBusy = false;
	}

	public override bool IsBusy() { return _isBusy; }

	/// <summary>
	/// Clearing both flags here means a re-entered step never carries over a pending join or login
	/// from an earlier visit.
	/// </summary>
	public override void OnEnter()
	{
		_requireJoin = false;
		_requireLogin = false;
		_isBusy = false;

		UIManager.Instance.ClosePopup(eUI.CreateAccount);
		if (_stepMessage != null)
		{
			_stepMessage.text = string.Empty;
		}
	}
	public override void OnLeave()
	{
		UIManager.Instance.ClosePopup(eUI.CreateAccount);
		if (_stepMessage != null)
		{
			_stepMessage.text = string.Empty;
		}
	}

	public override void Do()
	{
		if (_mediator == null)
			return;

		if (_stepMessage != null)
		{
			_stepMessage.text = StringUtil.GetEmbedString("TouchScreen");
		}
	}
	
	public IEnumerator req_IsMember()
	{
		_isBusy = true;

		// Only the server callback clears this flag; the loop below polls it once per frame until
		// the reply arrives.
		bool wait = true;
		string UserID = string.Empty;
		// On the ZALVANOR platform the ID comes from the platform user info in GameInfo; otherwise
		// it comes from the locally stored account.
		if (ServiceInfo.Platform == eUserType.ZALVANOR)
			UserID = Single<GameInfo>.Instance.User.zalvanorInfo.userID;
		else
			UserID = Single<LocalDB>.Instance.Account.UserID;
		GameServer.Instance.Request.request_IsMember(UserID, delegate(object data, eResType state) {
            RES_ISMEMBER r = data as RES_ISMEMBER;
            if (r != null && state == eResType.ERROR_SUCCESS)
			{
				// ResCode 1 counts as an existing member. The ID is written into the stored ID,
				// password and token fields, and a login follows. Any other code wipes local and
				// game data and requests a new account.
				if (r.ResCode == 1)
				{
					Single<LocalDB>.Instance.Account.UserID = UserID;
					Single<LocalDB>.Instance.Account.UserPassword = UserID;
					Single<LocalDB>.Instance.Account.UserToken = UserID;
					_requireLogin = true;
				}
				else
				{
					Single<LocalDB>.Instance.CleanupAll();
					Single<GameInfo>.Instance.Reset();
					_requireJoin = true;
				}
			}
			else
			{
				//API request failed.
				if (!Single<LocalDB>.Instance.Account.HasAccountData())
				{
					Single<LocalDB>.Instance.CleanupAll();
					Single<GameInfo>.Instance.Reset();
					_requireJoin = true;
				}
				else
			{
					//We have it. 
					_requireLogin = true;
				}
			}

			wait = false;
			_isBusy = false;
		});
		while (wait)
			yield return null;

		// _isBusy must be false before Login runs, because Login returns early while busy.
		_isBusy = false;
		// Login wins when both flags could apply; the join path runs only when no login is
		// required.
		if (_requireLogin)
			Login();
		else
		if(_requireJoin )
		{
			_requireJoin = false;

			if (_stepMessage != null)
			{
				_stepMessage.text = string.Empty;
				_stepMessage.gameObject.SetActive(false);
			}
			UIManager.Instance.OpenPopup(eUI.CreateAccount);
		}
	}

	/// <summary>
	/// A touch while busy is dropped, so only one membership check runs at a time.
	/// </summary>
	public override void OnTouchScreen()
	{
		if (_isBusy)
			return;

		_mediator.StartCoroutine(req_IsMember());
	}

	/// <summary>
	/// Returns without doing anything unless a login is required, nothing is in flight and an
	/// account is stored. Otherwise it runs TryLogin on the mediator, shows each certification step
	/// number as it arrives, and handles the final result in the second callback.
	/// </summary>
	void Login()
	{
		if (!_requireLogin)
		{
			//If you have alreay request login, need to return.
			NSDebug.DebugLog("!_requireLogin || _isBusy");
			return;
		}

		if (_isBusy )
		{
			//If you have alreay request login, need to return.
			NSDebug.DebugLog("!_requireLogin || _isBusy");
			return;
		}
		if (!Single<LocalDB>.Instance.Account.HasAccountData())
		{
			//If no AccountData, need to return.
			NSDebug.DebugLog("!Single<LocalDB>.Instance.Account.HasAccountData()");
			return;
		}

		if (_stepMessage != null)
		{
			_stepMessage.text = StringUtil.GetEmbedString("Server_TryLogin");
		}

		_isBusy = true;
		_mediator.StartCoroutine(GameServer.Instance.TryLogin(Single<LocalDB>.Instance.Account.UserID, null, Single<GameInfo>.Instance.User.zalvanorInfo,
				delegate(eCertStep step)
		{
			Debug.Log(string.Format("===== step: {0} =====", step));
			_stepMessage.text = StringUtil.GetEmbedString("Server_TryLoginStep", ((int)step).ToString());
		}
		, delegate(bool success, string err)
		{
			if (success)
			{
				_requireLogin = false;
				// A successful login clears the request flag and leaves the intro for the
				// Territory scene.
				Single<SceneManager>.Instance.ChangeScene(eScene.Territory, new SD_GameStart());
			}
			else
			{
				string msg = null;
				if (!string.IsNullOrEmpty(err))
				{
					if (err.Equals(eResType.ERROR_NEW_CREATE.ToString()))
					{
						// A new-create error clears local data with Cleanup rather than CleanupAll
						// and opens account creation without any message box.
						Single<LocalDB>.Instance.Cleanup();
						Single<GameInfo>.Instance.Reset();

						if (_stepMessage != null)
						{
							_stepMessage.text = string.Empty;
							_stepMessage.gameObject.SetActive(false);
						}
						UIManager.Instance.OpenPopup(eUI.CreateAccount);
					}
					else if (err.Equals(eResType.ERROR_AUTO_TOKEN_NOT_MATCH.ToString()) ||
						err.Equals(eResType.ERROR_IDPASS_WRONG.ToString()))
					{
						// A token mismatch or wrong ID/password gets the same reset and popup,
						// plus a message box with the invalid ID/password text.
						Single<LocalDB>.Instance.Cleanup();
						Single<GameInfo>.Instance.Reset();
						
						if (_stepMessage != null)
						{
							_stepMessage.text = string.Empty;
							_stepMessage.gameObject.SetActive(false);
						}
						UIManager.Instance.OpenPopup(eUI.CreateAccount);
						msg = err.Equals(eResType.ERROR_AUTO_TOKEN_NOT_MATCH.ToString()) ||  err.Equals(eResType.ERROR_IDPASS_WRONG.ToString()) ? StringUtil.GetEmbedString("Account_InvalidIDPassword") : null;
					}
					else
					{
						// Any other error string is shown as is; an empty error falls back to the
						// generic login failure text.
						msg = err;
					}
				}
				else
				{
					msg = StringUtil.GetEmbedString("Server_LoginFail");
				}
				
				if (!string.IsNullOrEmpty(msg))
				{
					// Dismissing this error box quits the application.
					UIManager.Instance.OpenMessageBox1(StringUtil.GetEmbedString("Error"), msg, delegate { Application.Quit(); });
				}

				if (_stepMessage != null)
				{
					_stepMessage.text = StringUtil.GetEmbedString("TouchScreen");
				}
			}
			
			// Cleared after both success and failure, so a later touch can retry after a failed
			// login.
			_isBusy = false;
		}));
	}
	
}
