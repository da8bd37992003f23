/*
 * Guild battle result screen on BattleReward_Base. SetGuildBattleResult clears the slots and
 * records mission events. On a win it shows the enemy battle point bar and point values read from
 * the shared GuildBattleEndData. It also fills the non-card rewards from the guild battle result.
 * startProgressBarEffect then animates the bar from the old to the new enemy point ratio, only
 * when the enemy points went down and no animation is running.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BattleReward_GuildBattle : BattleReward_Base
{
    public UISprite _winSp;
    public UISprite _loseSp;
    public GameObject _loseMessage;
    public UIProgressBar _battlePointProgress;

    public UILabel _battlePointProgressTitle;
    public UILabel _battlePointProgressValue;
    public UILabel _ourDeadPointTitle;

    public UILabel _battleWinPoint;
    public UILabel _ourDeadPoint;
    public GameObject _ProgressParent;
    public GameObject _PointParent;
    public GameObject _scorePanel;

    public BattleReward_CardSelect _card;

    private bool isWin;

    public void SetGuildBattleResult(BattleResultInfo info)
    {
        ResetUIs();

        ns.Single<GameInfo>.Instance.Missiont.event_GoalRequiered(eNetData.Common.eGoalType.GUILDBATTLEPLAYCOUNT, 1);

        isWin = info._isWin;

        if (isWin)
        {
            _scorePanel.SetActive(true);
            _card.CardReward.SetActive(true);
            _winSp.gameObject.SetActive(true);
            _loseSp.gameObject.SetActive(false);
            _loseMessage.SetActive(false);
            ns.Single<GameInfo>.Instance.MissionAchi.event_GoalRequiered(eNetData.Common.eGoalType.GUILDBATTLEWIN, 1);
            _ProgressParent.SetActive(true);
            _PointParent.SetActive(true);
            setBattlePointProgress();
            setBattlePointValues();
        }
        else
        {
            _scorePanel.SetActive(false);
            _card.CardReward.SetActive(false);
            _loseSp.gameObject.SetActive(true);
            _winSp.gameObject.SetActive(false);
            _loseMessage.SetActive(true);
            _ProgressParent.SetActive(false);
            _PointParent.SetActive(false);
        }

        if (null != info._guildbattleResult)
        {
            SetReward(info._guildbattleResult.ItemData);
        }
    }

    private void On_End_GuildBattleResultAnim()
    {
        _btnExit.gameObject.SetActive(true);
    }

    /// <summary>
    /// The title names the enemy guild and the enemy user found by the enemy game id. When the
    /// enemy points dropped, the value shows old/new, so 80 then 50 gives "80/50"; otherwise it
    /// shows only the old value. The bar starts at old / winBattlePoint, so 80 / 100 gives 0.8.
    /// </summary>
    private void setBattlePointProgress()
    {
        GuildBattleEndData data = ns.Single<GameInfo>.Instance.GuildBattle.GuildBattleEndData;
        GuildBattleEnterData gbEnterData = ns.Single<GameInfo>.Instance.GuildBattle.GuildBattleEnterData;

        string enemyGameId = data.enemyGameID;
        string enemyName = gbEnterData.getEnemyUserName(enemyGameId);
        string enemyGuildName = gbEnterData.getEnemyGuildName;

        _battlePointProgressTitle.text = StringUtil.GetString("GuildBattle_Result_Msg1", enemyGuildName, enemyName);
        if (data.oldEnemyBattlePoint > data.newEnemyBattlePoint)
        {
            _battlePointProgressValue.text = string.Format("{0}/{1}", data.oldEnemyBattlePoint, data.newEnemyBattlePoint);
        }
        else
        {
            _battlePointProgressValue.text = string.Format("{0}", data.oldEnemyBattlePoint);
        }

        // Float division: a winBattlePoint of 0 gives infinity or NaN instead of throwing.
        _battlePointProgress.value = (float)data.oldEnemyBattlePoint / (float)data.winBattlePoint;
    }

    /// <summary>
    /// The handle is cleared when the coroutine finishes, so a later call can start the animation
    /// again.
    /// </summary>
    public void startProgressBarEffect()
    {
        GuildBattleEndData data = ns.Single<GameInfo>.Instance.GuildBattle.GuildBattleEndData;
        if (data.oldEnemyBattlePoint > data.newEnemyBattlePoint)
        {
            if (_progressBarCoroutine == null)
            {
                _progressBarCoroutine = StartCoroutine(coBattlePointProgressEffect());
            }
        }
    }

    private void setBattlePointValues()
    {
        GuildBattleEndData data = ns.Single<GameInfo>.Instance.GuildBattle.GuildBattleEndData;

        // The win points get a minus sign and our dead-hero points a plus sign, for example
        // "-100P" and "+30P".
        _battleWinPoint.text = string.Format("-{0}P", data.winBattlePoint);

        _ourDeadPointTitle.text = StringUtil.GetString("GuildBattle_Result_Msg2", data.ourHeroDeadCount.ToString());
        
        _ourDeadPoint.text = string.Format("+{0}P", data.ourHeroDeadPoint);
    }

    Coroutine _progressBarCoroutine;
    /// <summary>
    /// After 0.5 s, lowers the bar by 0.5 per second and clamps the last step so it never goes
    /// below the new ratio. Going from 0.8 to 0.5 takes about 0.6 s. If the start is not above the
    /// end, the loop is skipped.
    /// </summary>
    private IEnumerator coBattlePointProgressEffect()
    {
        yield return new WaitForSeconds(0.5f);

        GuildBattleEndData data = ns.Single<GameInfo>.Instance.GuildBattle.GuildBattleEndData;
        float startValue = (float)data.oldEnemyBattlePoint / (float)data.winBattlePoint;
        float endValue = (float)data.newEnemyBattlePoint / (float)data.winBattlePoint;

        float speed = 0.5f;

        while (startValue > endValue)
        {
            startValue -= speed * Time.deltaTime;

            if (startValue < endValue)
                startValue = endValue;

            _battlePointProgress.value = startValue;

            yield return null;
        }
        _progressBarCoroutine = null;
    }
}
