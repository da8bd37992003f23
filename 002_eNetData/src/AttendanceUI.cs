/*
 * Popup for daily attendance rewards. On open it refreshes every day slot from the user's event
 * data and clears the attendance-event flag. On close it resets the day count and chains into the
 * next popups.
 */
using System;
using UnityEngine;

public class AttendanceUI : wUIPopup
{
	public AttendanceUI_Item[] _days;
	public UILabel _attendanceDay;

	public AttendanceUI() : base(eUI.Attendance) { }

	public override void OnOpen(params object[] parameters)
	{
		base.OnOpen();

		RefreshUI();

		ns.Single<GameInfo>.Instance.User.Event.AttendanceEvent = false;
	}

	public override void OnRefreshUI()
	{
		base.OnRefreshUI();

		int AttendanceDay = ns.Single<GameInfo>.Instance.User.Event.AttendanceDay;

		if(_attendanceDay != null)
		{
			_attendanceDay.text = StringUtil.GetString("Attendance_Day", StringUtil.NumberText(AttendanceDay));
		}

		if(_days == null)
			return;

		// Every slot gets the same event data plus its index and picks its own reward entry by
		// that index.
		for(int i = 0; i < _days.Length; i++)
		{
			if(_days[i] == null)
				continue;

			var data = ns.Single<GameInfo>.Instance.User.Event.AttandanceEventData;
			_days[i].Setup(data);
			_days[i].RefreshUI(i);
		}

	}//OnRefreshUI()

	public void OnClick_Dialog()
	{
		// Opens the conquest dashboard only when it is enabled and the tutorial cannot register an
		// action. It then tries the follow-up popups and closes itself last.
		ns.Single<GameInfo>.Instance.User.Event.AttendanceDay = 0;

		if( ns.Single<GameInfo>.Instance.Conquest.ShowDashboard == true &&
			ns.Single<GameInfo>.Instance.Tutor.IsAbleRegisterAction() == false )
		{
			UIManager.Instance.OpenPopup(eUI.ConquestDashboard, false);
		}

		ShopPackageUI.TryOpen_EnterTerritory();
		SpecialAttendanceUI.TryOpen();

        ns.Single<GameInfo>.Instance.Tutor.RegisterAction();

		UIManager.Instance.ClosePopup(this);
	}

}//	// AttendanceUI
