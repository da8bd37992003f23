/*
 * Button that opens the special attendance popup. Every half second while visible it checks the
 * event data and closes itself once that data is no longer valid.
 */
using System.Collections;
using UnityEngine;

public class SpecialAttendanceButtonUI : wUIDialog
{
	private bool _isCheckData = true;

	public SpecialAttendanceButtonUI() : base(eUI.SpecialAttendanceButton) { }

	public override void OnOpen(params object[] parameters)
	{
		base.OnOpen(parameters);
		StartCoroutine(CheckSpecialAttendanceData());
	}

	public override void OnClose()
	{
		base.OnClose();
		StopCoroutine("CheckSpecialAttendanceData");
	}


	public IEnumerator CheckSpecialAttendanceData()
	{
		while(_isCheckData)
		{
			yield return new WaitForSeconds(0.5f);

			if(IsVisible == true)
			{
				if( ns.Single<GameInfo>.Instance.User.Event.SpecialAttendance.HasValidData() == false)
				{
					_isCheckData = false;
					Close();
				}
			}
		}
	}

	public void OnClick_OpenSpecialAttendanceUI()
	{
		// Passing true opens the popup even during a tutorial or after it was dismissed today.
		SpecialAttendanceUI.TryOpen(true);
	}
}
