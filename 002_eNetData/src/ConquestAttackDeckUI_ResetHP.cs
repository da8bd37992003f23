/*
 * Runs the HP reset panel that sits inside the conquest attack deck popup. Its OK button starts
 * RequestResetHP, which marks the panel busy, sends the conquest HP reset request and polls each
 * frame until the callback reports a state. It then shows a success or failure message and hides
 * the panel. The _busy flag blocks a second request while one is pending and is cleared again on
 * each show.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
///   빈영웅이 있는 에러로 들어온 경우 HP초기화 또는 선택 UI.
/// </summary>
public class ConquestAttackDeckUI_ResetHP : wUIElement
{
	public UISprite _costIcon;		// HP 초기화 Cost Resource Icon
	public UILabel _costValue;		// HP 초기화 Cost Resource Value
	public UILabel _resetCount;		// HP 초기화 카운트
	public UILabel _freeResetCount;	// Free HP 초기화 카운트


	/// <summary>
	/// Set while a reset request is waiting for its server response; OK clicks and new coroutines
	/// return early while it is true.
	/// </summary>
	bool _busy = false;

	public ConquestAttackDeckUI_ResetHP()
	{
	}

	//----------------------------------------------------
	public override void OnShow()
	{
		base.OnShow();

		_busy = false;

		RefreshUI();
	}

	public override void OnHide()
	{
		base.OnHide();

		StopCoroutine("RequestResetHP");
	}

	public void Update()
	{
	}

	//----------------------------------------------------
	public override void OnRefreshUI()
	{
		base.OnRefreshUI();

	}

	//----------------------------------------------------
	public bool AvailableReset(bool cashCheck, out string err)
	{
		err = null;
		return true;
	}

	public IEnumerator RequestResetHP()
	{
		//--------------------------------------------------------
		if ( _busy )		yield break;
		
		//--------------------------------------------------------
		string err = null;
		if ( !AvailableReset(true, out err) )		yield break;

		//--------------------------------------------------------
		eNetData.Common.eResType resultState = eNetData.Common.eResType.ERROR_FAIL;
		bool wait = true;

		_busy = true;

		GameServer.Instance.Request.request_ConquestHpReset(
			(object data, eNetData.Common.eResType state) =>
			{
				resultState = state;
				wait = false;
			} );
		// Yields one frame at a time until the callback clears wait, which keeps the coroutine
		// alive across the request.
		while ( wait )
			yield return null;

		// Busy is released before the result is shown, so a later OK click can send again.
		_busy = false;
		HpResetResult(resultState);
	}

	void HpResetResult(eNetData.Common.eResType state)
	{
		// Any state other than ERROR_SUCCESS counts as failure, and the panel hides in both cases.
		if (state == eNetData.Common.eResType.ERROR_SUCCESS)
		{
			UIManager.Instance.OpenMessageBox1( StringUtil.GetString("Ok"), StringUtil.GetString("Conquest_HpReset_Success"), null );
		}
		else
		{
			UIManager.Instance.OpenMessageBox1( StringUtil.GetString("Ok"), StringUtil.GetString("Conquest_HpReset_Fail"), null );
		}

		//--------------------------------------------------------
		// UI 닫기
		SetVisible(false);
	}

	//----------------------------------------------------
	public void OnClick_Ok()
	{
		//--------------------------------------------------------
		if ( _busy )
			return;

		//--------------------------------------------------------
		string err = null;
		if ( AvailableReset(true, out err) )
		{
			StartCoroutine(RequestResetHP());
		}
		else if ( !string.IsNullOrEmpty(err) )
		{
			UIManager.Instance.OpenMessageBox1( StringUtil.GetString("Ok"), err, null );
			SetVisible(false);
		}

		//--------------------------------------------------------
	}

	public void OnClick_Cancel()
	{
		SetVisible(false);
	}
}
