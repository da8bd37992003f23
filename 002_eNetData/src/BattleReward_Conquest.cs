/*
 * Conquest result screen on BattleReward_Base. SetConquestResult clears the reward slots and
 * records a play-count mission event. It then switches the win or lose visuals and the card reward
 * object, and records a win achievement on victory. Finally it fills the medal, the score and the
 * non-card rewards from the conquest result.
 */
using System;
using UnityEngine;

public class BattleReward_Conquest : BattleReward_Base
{
    public UILabel _medalLb;
    public UILabel _scoreLb;
    public UISprite _winSp;
    public UISprite _loseSp;
    public GameObject _loseMessage;
    public GameObject _scorePanel;

    public BattleReward_CardSelect _card;

    private bool isWin;

    public void SetConquestResult(BattleResultInfo info)
    {
        ResetUIs();

        ns.Single<GameInfo>.Instance.Missiont.event_GoalRequiered(eNetData.Common.eGoalType.CONQUESTPLAYCOUNT, 1);

        isWin = info._isWin;

        if (isWin)
        {
            _scorePanel.SetActive(true);
            _card.CardReward.SetActive(true);
            _winSp.gameObject.SetActive(true);
            _loseMessage.SetActive(false);
            
            ns.Single<GameInfo>.Instance.MissionAchi.event_GoalRequiered(eNetData.Common.eGoalType.CONQUESTWIN, 1);
        }
        else
        {
            _scorePanel.SetActive(false);
            _card.CardReward.SetActive(false);
            _loseSp.gameObject.SetActive(true);
            _loseMessage.SetActive(true);
        }

        // Without a conquest result, the labels keep their previous text and the slots stay hidden
        // by ResetUIs.
        if (null != info._conquestResult)
        {
            _medalLb.text = info._conquestResult.GetMedal.ToString();
            _scoreLb.text = info._conquestResult.AddScore.ToString();
            SetReward(info._conquestResult.ReardList);
        }
    }

    private void On_End_ConquestBattleResultAnim()
    {
        _btnExit.gameObject.SetActive(true);
    }
}
