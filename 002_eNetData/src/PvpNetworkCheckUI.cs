/*
 * Watches a realtime PvP match for network trouble and shows a waiting popup. UpdateUI checks each
 * frame for a stalled turn timer, a stuck turn sync, an opponent awaiting reconnection or our own
 * connection retry, then opens or closes the popup. The popup's coroutine updates its text and,
 * when waiting on the opponent, counts down a shared time limit and ends the match when it runs
 * out. Close resets that limit and blocks no further input.
 */
using UnityEngine;
using System;
using System.Collections;

public class PvpNetworkCheckUI : BattlePopUpPanel
{
	public UILabel _messageLb;
	public UILabel _counterLb;
	public GameObject _childGo;

	/// <summary>
	/// Turn-scoped timers measured in unscaled time; OnTurnEnter zeroes all three.
	/// </summary>
	private float _elapsedSinceZero;
	private float _elapsedSincePushTurnEndBt;
	private float _elapsedSinceTurnSync;
	/// <summary>
	/// Time left for the opponent to reconnect; it carries across popups and is reset only by
	/// PreInit and Close.
	/// </summary>
	private float _opponentWaitRemainTime;
	/// <summary>
	/// Guard so only one popup coroutine runs; Close clears it to stop the loop.
	/// </summary>
	private bool _doingUpdatePopUp;

	public override void PreInit(BattleUI battleUI, BattleUI_ID uiId, BUIElementArgs args = null)
	{
		base.PreInit(battleUI, uiId, args);
		_opponentWaitRemainTime = BattleCommonDefine.OPPONENT_RECONNECTION_MAX_TIME;
	}

	public override void OnTurnEnter()
	{
		base.OnTurnEnter();
		_elapsedSinceZero = 0f;
		_elapsedSinceTurnSync = 0f;
		_elapsedSincePushTurnEndBt = 0f;
	}

	private void Open(bool callerIsDisconnected, bool isOpenPopup)
	{
		if(BattleStateManager.Instance.state == BattleStateId.END)
			return;

		if(GameManager.Instance._isRealTimePvP == false)
			return;

		NSDebug.Log("PvpNetworkCheckUI Open callerIsDisconnected : " + callerIsDisconnected + ", isOpenPopup : " + isOpenPopup, LogCat.P2P_NETWORK_TEST);

		SetActive(isOpenPopup);
		StartCoroutine(_UpdatePopUp(callerIsDisconnected));

		// Marks input as blocked while the network check is shown; Close clears it.
		BattleInputManager.Inst._checkingPvpNetwork = true;
	}

	IEnumerator _UpdatePopUp(bool callerIsDisconnected)
	{
		if(_doingUpdatePopUp == false)
		{
			_doingUpdatePopUp = true;

			if(callerIsDisconnected)
			{
				_counterLb.enabled = false;
			}
			else
			{
				_counterLb.enabled = true;
			}

			// The loop also stops when the component is disabled or the object deactivated.
			while(_doingUpdatePopUp && enabled && gameObject.activeSelf)
			{
				if(callerIsDisconnected)
				{
					_messageLb.text = StringUtil.GetString("Battle_PvP_Reconnect",
					                                       StringUtil.NumberText<int>(GameManager.Instance._reconnectionCount),
					                                       StringUtil.NumberText<int>(BattleCommonDefine.RECONNECTION_COUNT_ALLOWABLE),
					                                       GameGlobal.Inst._p2pNetworkMgr._opponentName,
					                                       null);
				}
				else
				{
					// Unscaled time keeps the countdown running while the game is paused.
					_opponentWaitRemainTime -= Time.unscaledDeltaTime;

					if(_opponentWaitRemainTime <= 0f)
					{
						GameGlobal.Inst._p2pNetworkMgr.ChangeSceneByDisconnection(
							true, BattleCommonDefine.PVP_CONNECTION_ERROR_EXCEED_OPPONENT_RECONNECTION_MAX_TIME);
						break;
					}

					// Convert.ToInt32 rounds to the nearest second, so 12.6 seconds shows as
					// 00:00:13.
					TimeSpan remainTime = new TimeSpan(0, 0, Convert.ToInt32(_opponentWaitRemainTime));
					_counterLb.text = remainTime.ToString();
					_messageLb.text = StringUtil.GetString("Battle_PvP_WaitReconnectOtherUser");
				}

				yield return null;
			}

			_doingUpdatePopUp = false;
		}
	}

	public void Close()
	{
		BattleInputManager.Inst._checkingPvpNetwork = false;
		SetActive(false);
		_doingUpdatePopUp = false;
		_opponentWaitRemainTime = BattleCommonDefine.OPPONENT_RECONNECTION_MAX_TIME;

		NSDebug.Log("PvpNetworkCheckUI Close", LogCat.P2P_NETWORK_TEST);
	}

	public override void UpdateUI()
	{
		if(GameManager.Instance._isRealTimePvP == false)
			return;

		if(BattleStateManager.Instance.IsPlayState() == false)
			return;

		bool needOpen = false;
		bool callerIsDisconnected = false;
		// Reason codes: 0 stalled timer, 1 stuck turn sync, 2 own reconnect, 3 opponent reconnect.
		// Later checks overwrite earlier ones.
		int reason = -1;

		TurnCountUI turnCountUI = BattleUI.Instance.GetUI(BattleUI_ID.TURNCOUNT_UI) as TurnCountUI;
		bool isRetryingConnection = GameManager.Instance._isRetryingConnection;

		if(isRetryingConnection == false)
		{
			// A turn timer at or below -3.75 counts as a stall.
			if(turnCountUI.turnTimeSinceTurnEnter <= -3.75f)
			{
				_elapsedSinceZero += Time.unscaledDeltaTime;

				if(_elapsedSinceZero > BattleCommonDefine.OPPONENT_NO_RESPONSE_RECOGNITION_TIME)
				{
					needOpen = true;
					reason = 0;
				}

				_elapsedSincePushTurnEndBt += Time.unscaledDeltaTime;

				// The end-turn command is resent each time this timer passes the limit, then the
				// timer restarts.
				if(_elapsedSincePushTurnEndBt > BattleCommonDefine.OPPONENT_NO_RESPONSE_RECOGNITION_TIME)
				{
					_elapsedSincePushTurnEndBt = 0f;
					UserCommandController.Inst.Do(UserCommandId.BUTTON_END_TURN);
				}
			}
			else if(TurnManager.Instance.pvpTurnSync._nowDoingTurnSync)
			{
				_elapsedSinceTurnSync += Time.unscaledDeltaTime;

				if(_elapsedSinceTurnSync > BattleCommonDefine.OPPONENT_NO_RESPONSE_RECOGNITION_TIME)
				{
					needOpen = true;
					reason = 1;
				}
			}

			if(GameGlobal.Inst._p2pNetworkMgr._waitForOpponentReconnection)
			{
				needOpen = true;
				reason = 3;
			}
		}
		else
		{
			// Retrying our own connection overrides every other check and shows the reconnect
			// message without the counter.
			needOpen = true;
			reason = 2;
			callerIsDisconnected = true;
		}

		if(needOpen && gameObject.activeSelf == false)
		{
			switch(reason)
			{
				case 0:
					NSDebug.Log("[TurnSync no respone from opponent since turnCount zero]", LogCat.P2P_NETWORK_TEST);
					break;
				case 1:
					NSDebug.Log("[TurnSync no respone from opponent after action]", LogCat.P2P_NETWORK_TEST);
					break;
				case 2:
					NSDebug.Log("[Retrying Connection]", LogCat.P2P_NETWORK_TEST);
					break;
				case 3:
					NSDebug.Log("[Wait for opponent reconnection]", LogCat.P2P_NETWORK_TEST);
					break;
				default:
					needOpen = false;
					break;
			}

			// needOpen is passed as whether to show the popup, so an unknown reason starts nothing
			// visible.
			Open(callerIsDisconnected, needOpen);
		}

		// The popup closes as soon as no condition holds.
		if(needOpen == false && gameObject.activeSelf)
		{
			Close();
		}

		if(gameObject.activeSelf == false)
			return;

		PauseMenuPanel pauseMenuPanel = BattleUI.Instance.GetUI(BattleUI_ID.PAUSE_MENU_PANEL) as PauseMenuPanel;

		// The popup's contents are hidden while the pause menu is open and shown again after it
		// closes.
		if(pauseMenuPanel.gameObject.activeSelf && _childGo.activeSelf)
		{
			_childGo.SetActive(false);
		}

		if(pauseMenuPanel.gameObject.activeSelf == false && _childGo.activeSelf == false)
		{
			_childGo.SetActive(true);
		}
	}
}
