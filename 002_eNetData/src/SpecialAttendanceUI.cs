/*
 * Special attendance popup: it downloads a reward image from a configured URL, shows a claim
 * button and sends the claim to the game server. TryOpen decides whether to show it automatically,
 * using a day key saved on close, so it appears once per game day. A polling coroutine closes it
 * when the event data stops being valid. _isBusy together with CheckGetReward keeps one claim in
 * flight at a time.
 */
using System;
using System.Collections;
using UnityEngine;
using eNetData.Common;

public class SpecialAttendanceUI : wUIPopup
{
	public UITexture _rewardImage;
	public UIButton _attendanceButton;
	public UILabel _attendanceButtonLabel;

	private bool _isLoadingImage;
	private bool _isBusy;
	private bool _checkData = true;

	public SpecialAttendanceUI() : base(eUI.SpecialAttendance) { }

	/// <summary>
	/// Builds a yyyyMMdd key where the day turns over at 06:00. At 03:00 the key is the previous
	/// calendar day's; at 06:00 it is the current day's.
	/// </summary>
	public static string TodayToString()
	{
		string result = string.Empty;

		DateTime now = TimeUtil.Now;
		if (0 <= now.Hour && now.Hour < 6)
		{
			now = now.AddDays(-1);
		}

		result += now.Year.ToString();
		result += string.Format("{0:00}", now.Month);
		result += string.Format("{0:00}", now.Day);
		return result;
	}	

	/// <summary>
	/// True when the key saved by OnClick_Close matches today's key, and false if nothing was
	/// saved.
	/// </summary>
	public static bool IsShowToday()
	{
		string day1 = SpecialAttendanceUI.TodayToString();
		string day2 = ns.Single<LocalDB>.Instance.Client.GetStringData("ShowSpecialAttendance");
		return !string.IsNullOrEmpty(day1) && !string.IsNullOrEmpty(day2) && day1.Equals(day2);
	}

	/// <summary>
	/// Automatic opens are skipped during a tutorial or after a dismissal today, and immediately
	/// bypasses both checks. Valid event data is required either way.
	/// </summary>
	public static void TryOpen(bool immediately = false)
	{
		if(immediately == false)
		{
			if (ns.Single<GameInfo>.Instance.Tutor.IsDoingTutorial())
			{
				return;
			}

			if(IsShowToday())
			{
				return;
			}
		}

		if( ns.Single<GameInfo>.Instance.User.Event.SpecialAttendance.HasValidData() == false )
		{
			return;
		}

		UIManager.Instance.OpenPopup(eUI.SpecialAttendance, false);
	}

	public override void OnOpen(params object[] parameters)
	{
		base.OnOpen(parameters);

		// Flags are reset on each open so a previous session's state cannot block the claim or the
		// image load.
		_isBusy = false;
		_checkData = true;
		_isLoadingImage = false;

		this.StartCoroutine( this.CheckSpecialAttendanceData() );
		this.StartCoroutine( this.LoadPackageImage(ns.Single<ClientData>.Instance.SpecialAttendanceImageURL) );
	}

	public override void OnClose()
	{
		base.OnClose();

		StopCoroutine("LoadPackageImage");
		StopCoroutine("RequestGetReward");
		StopCoroutine("CheckSpecialAttendanceData");
	}

	public override void OnCommand(string cmd, string param)
	{
		base.OnCommand(cmd, param);

		if (IsVisible == false)
		{
			return;
		}

		if(cmd == "refresh")
		{
			RefreshUI();
		}
	}

	public override void OnRefreshUI()
	{
		base.OnRefreshUI();

		bool valid = ns.Single<GameInfo>.Instance.User.Event.SpecialAttendance.HasValidData();
		bool equip = ns.Single<GameInfo>.Instance.User.Event.SpecialAttendance.IsGetReward;

		if (_attendanceButtonLabel != null)
		{
			// The label reads as complete only when the event is valid and already claimed. The
			// button is enabled only when the event is valid and not yet claimed.
			_attendanceButtonLabel.text = (valid && equip) 
											? StringUtil.GetString("AttendanceSpecial_GetRewardComplete")
											: StringUtil.GetString("GetReward");
		}

		if (_attendanceButton != null)
		{
			_attendanceButton.isEnabled = (valid && !equip);
		}
	}

	public IEnumerator CheckSpecialAttendanceData()
	{
		while (_checkData)
		{
			yield return new WaitForSeconds(0.5f);

			if(IsVisible == true)
			{
				if (ns.Single<GameInfo>.Instance.User.Event.SpecialAttendance.HasValidData() == false)
				{
					_checkData = false;
					Close();
				}

			}
		}
	}

	public IEnumerator LoadPackageImage(string url)
	{
		// Skips if a load is running, a texture is already set, or the URL is empty. A failed
		// download leaves mainTexture null, which keeps claims blocked.
		if (_isLoadingImage || _rewardImage.mainTexture != null || string.IsNullOrEmpty(url))
		{
			yield break;
		}

		_isLoadingImage = true;

		WWW web = new WWW(url);
		yield return web;

		if (web.isDone && web.texture != null)
		{
			_rewardImage.mainTexture = web.texture;
		}
		else
		{
			_rewardImage.mainTexture = null;
		}

		web.Dispose();

		_isLoadingImage = false;
	}

	private bool CheckGetReward(out string err)
	{
		err = null;

		if (ns.Single<GameInfo>.Instance.User.Event.SpecialAttendance.HasValidData() == false)
		{
			err = StringUtil.GetString("AttendanceSpecial_NoEvent");
			return false;
		}

		if (ns.Single<GameInfo>.Instance.User.Event.SpecialAttendance.IsGetReward)
		{
			err = StringUtil.GetString("AttendanceSpecial_AlreadyGetRewardToday");
			return false;
		}

		// The claim stays unavailable until the reward image is shown.
		if (_isLoadingImage || (_rewardImage != null && _rewardImage.mainTexture == null))
		{
			err = StringUtil.GetString("AttendanceSpecial_WaitImageLoading");
			return false;
		}

		if (_isBusy)
		{
			err = StringUtil.GetString("Busy");
			return false;
		}

		return true;
	}

	/// <summary>
	/// Code 100 shows a short line message, and codes 101, 99 and 1 each open a message box. Any
	/// other code shows nothing, including the 0 used when the response is missing.
	/// </summary>
	private void GetRewardResultMessage(int code)
	{
		if(code == 100)
		{
			UIManager.Instance.LineMessage(StringUtil.GetString("Post_GetReward"), 0.0f);
		}
		else if(code == 101)
		{
			UIManager.Instance.OpenMessageBox1(
				StringUtil.GetString("Ok"), 
				StringUtil.GetString("AttendanceSpecial_GetRewardAll"),
				null);
		}
		else if(code == 99)
		{
			UIManager.Instance.OpenMessageBox1(
				StringUtil.GetString("Ok"), StringUtil.GetString("AttendanceSpecial_NoEvent"),
				null);
		}
		else if (code == 1) 
		{
			UIManager.Instance.OpenMessageBox1(
				StringUtil.GetString("Ok"), StringUtil.GetString("AttendanceSpecial_AlreadyGetReward"),
				null);
		}
	}

	/// <summary>
	/// Checks again in case the state changed after the click, then sends the request. The
	/// coroutine waits until the callback clears _isBusy, so it ends only after the result has been
	/// shown.
	/// </summary>
	public IEnumerator RequestGetReward()
	{
		string err = null;

		if (!CheckGetReward(out err))
		{
			yield break;
		}

		_isBusy = true;

		GameServer.Instance.Request.request_GetSpecialAttendanceReward(delegate (object data, eResType state)
		{
			RES_SPECIAL_ATTANDANCE res = data as RES_SPECIAL_ATTANDANCE;
			GetRewardResultMessage(res != null ? res.ResCode : 0);

			RefreshUI();
			_isBusy = false;
		});

		while (_isBusy)
		{
			yield return null;
		}
	}

	public void OnClick_Attendance()
	{
		string err = null;
		// The checks run here only to show the error text; RequestGetReward repeats them before
		// sending.
		if (CheckGetReward(out err))
		{
			StartCoroutine(RequestGetReward());
		}
		else
		{
			if (!string.IsNullOrEmpty(err) )
			{
				UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), err);
			}
		}
	}

	public void OnClick_Close()
	{
		// Saves today's key so an automatic TryOpen stays quiet until the next 06:00 day boundary.
		ns.Single<LocalDB>.Instance.Client.SetStringData("ShowSpecialAttendance", TodayToString());
		Close();
	}

}
