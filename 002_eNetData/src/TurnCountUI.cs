/*
 * Shows the phase number, the player names and, in real-time PvP, a countdown for the side whose
 * unit is in control. The countdown starts from the PvP turn skip time at Init and again on each
 * turn enter, and UpdateUI lowers it every frame. Outside real-time PvP both time labels are
 * hidden at Init, but UpdateUI still switches the my-turn and enemy-turn objects by the controlled
 * unit's side.
 */
using UnityEngine;
using System.Collections;
using System.Collections;
using ns;

public class TurnCountUI : BattleUI_Element {
    public UILabel _turnCountLb;


	public UILabel 		_userNameLb_p1;
	public UILabel 		_userNameLb_p2;

    public GameObject _myTurnUIObj;
    public GameObject _enemyTurnUIObj;

    public UILabel _myTurn_TimeLb;
    public UILabel _enemyTurn_TimeLb;

    /// <summary>
    /// Seconds left in the current turn, never below 0.
    /// </summary>
    private float _turnTimeSinceTurnEnter;
    public float turnTimeSinceTurnEnter { get { return _turnTimeSinceTurnEnter; } }


    public override void Init(BattleUI battleUI, BUIElementArgs args = null) {
        base.Init(battleUI, args);

        StartCoroutine(WaitForEnd());

		// In the single-play tutorial the name labels are hidden instead of filled.
		scBattleInfo battleInfo = GameManager.Instance._battleScene._battleSceneInfo;
		if (battleInfo._battleMode == BattleMode.SINGLE_PLAY_TUTORIAL) {
			_userNameLb_p1.gameObject.SetActive(false);		// player1 username
			_userNameLb_p2.gameObject.SetActive(false);		// player2 username
		} 
		else {
			_userNameLb_p1.text = battleInfo._userName_ally;		// player1 username
			_userNameLb_p2.text = battleInfo._userName_enemy;		// player2 username
		}

        bool isRealTimePvP = GameManager.Instance._isRealTimePvP;
        if (isRealTimePvP == false) {
            _myTurn_TimeLb.gameObject.SetActive(false);
            _enemyTurn_TimeLb.gameObject.SetActive(false);
        }
        else {
            _turnTimeSinceTurnEnter = BattleParam.Inst._p2pBattleSetting._turnSkipTime;
        }
    }

    public override void OnTurnEnter() {
        base.OnTurnEnter();
        StartCoroutine(WaitForEnd());

        _turnTimeSinceTurnEnter = BattleParam.Inst._p2pBattleSetting._turnSkipTime;
    }
	
	/// <summary>
	/// Writes TurnManager's _phase to the turn count label.
	/// </summary>
	IEnumerator WaitForEnd() {
        _turnCountLb.text = TurnManager.Instance._phase.ToString();
		yield return new WaitForSeconds(3f);
	}

    public override void UpdateUI() {
        // Unscaled time keeps the countdown running when the time scale is slowed or paused. The
        // value is truncated for display, so 9.7 seconds left shows as "09".
        _turnTimeSinceTurnEnter -= Time.unscaledDeltaTime;
        _turnTimeSinceTurnEnter = Mathf.Max(0f, _turnTimeSinceTurnEnter);

        Unit curControlledUnit = TurnManager.Instance.GetControlledUnit();
        string strTurnTimeSinceTurnEnter = ((int)_turnTimeSinceTurnEnter).ToString("D2");
        if (curControlledUnit.GetIsEnemy() == false) {
            _myTurn_TimeLb.text = strTurnTimeSinceTurnEnter;
            // SetActive is called only when the side changes, not on every frame.
            if (_myTurnUIObj.activeSelf == false) _myTurnUIObj.SetActive(true);
            if (_enemyTurnUIObj.activeSelf == true) _enemyTurnUIObj.SetActive(false);
        }
        else {
            _enemyTurn_TimeLb.text = strTurnTimeSinceTurnEnter;
            if (_myTurnUIObj.activeSelf == true) _myTurnUIObj.SetActive(false);
            if (_enemyTurnUIObj.activeSelf == false) _enemyTurnUIObj.SetActive(true);
        }
    }

}
