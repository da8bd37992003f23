/*
 * Marked obsolete, this dialog shows the player's conquest class icon, name, cash, gold, conquest
 * ticket count and ticket charge time. Opening starts a coroutine that calls RefreshActiveData
 * every 0.5 seconds while _refreshUI is true, so the changing values stay current. OnRefreshUI
 * also sets the user name. The rank, cash and gold handlers open other screens, and a finished
 * Conquest_ClassTouch tutorial touch acts like tapping the class.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;


[System.Obsolete("UserInfoUI로 대체되었습니다.")]
public class ConquestClassUI : wUIDialog
{
	public UISprite _classIcon;
	public UILabel _userName;
	public UILabel _cash;
	public UILabel _gold;

	// 정복
	public UILabel _conquestTicketTime;
	public UILabel _conquestTicketValue;

	private bool _refreshUI = true;


	public ConquestClassUI() : base( eUI.ConquestClass )
	{
	}

	public override void OnOpen(params object[] parameters)
	{
		base.OnOpen(parameters);

		StartCoroutine(RefreshUI_Coroutine());
	}

	public override void OnClose()
	{
		base.OnClose();
		StopCoroutine("RefreshUI_Coroutine");
	}

	private void RefreshActiveData()
	{
		//cash, gold
		if (_cash != null)
			_cash.text = ns.Single<GameInfo>.Instance.User.CashText;
		if (_gold != null)
			_gold.text = ns.Single<GameInfo>.Instance.User.GoldText;
		
		//class
        int myScore = ns.Single<GameInfo>.Instance.Conquest.Rank.MyRankInfo.Score;     //내 정복 점수.
        // The class comes from the player's conquest rank score. The icon is reassigned only when
        // the table gives a non-empty name that differs from the current sprite.
        ClassDataInfo classInfo = DbManager.Instance._data_ClassData.GetClassDataInfo(myScore);    //점수로 클래스 정보를 얻어온다.
		if (_classIcon != null && null != classInfo && false == string.IsNullOrEmpty(classInfo.icon) && !classInfo.icon.Equals(_classIcon.spriteName))
		{
			_classIcon.spriteName = classInfo.icon;
		}

		//정복
		UserInfo userInfo = ns.Single<GameInfo>.Instance.User;
		UIUtils.SetChargeTime("ConquestTicket", userInfo.ConquestTicket, 10, _conquestTicketTime);
		// Shows the ticket count capped at 99 over a fixed 10, so 7 tickets read "7/10" and 150
		// read "99/10".
		_conquestTicketValue.text = string.Format("{0}/{1}", Mathf.Min(userInfo.ConquestTicket, 99), 10);
	}

	// 주기적으로 변화가 일어나는 녀석들을 위해서 땜빵하자.
	public IEnumerator RefreshUI_Coroutine()
	{
		while ( _refreshUI )
		{
			RefreshActiveData();
			yield return new WaitForSeconds(0.5f);
		}
	}
	
	public override void OnRefreshUI()
	{
		base.OnRefreshUI();

		// Without the class table loaded, the user name and active data are not filled in.
		if (DbManager.Instance._data_ClassData == null)
			return;


		_userName.text = ns.Single<GameInfo>.Instance.User.UserName;
		RefreshActiveData();

	}

	#region TUTORIAL
	public override void OnUpdate()
	{
		base.OnUpdate();

		if (Tutorial.IsTouchActionFinished(TutorialAction.eEventTouchType.Conquest_ClassTouch, false, true))
		{
			OnClick_Me();
		}
	}
	#endregion

    #region Behavior (Command)
    public void OnClick_Me()
    {
		UIManager.Instance.OpenConquestRankUI();
    }

	public void OnClick_Cash()
	{
        UIManager.Instance.OpenCashShopDialog(eCashShopTab.TAB_CASH);
	}

	public void OnClick_Gold()
	{
		UIManager.Instance.OpenCashShopDialog(eCashShopTab.TAB_GOLD);
	}

	#endregion
}
