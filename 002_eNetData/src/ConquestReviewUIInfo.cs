/*
 * Fills the info sub-panel with occupied-area figures and a shield status line. refresh recomputes
 * the area text and both progress bars, then restarts the shield display; while the shield is on,
 * a coroutine rewrites the status label every half second from the game timer.
 */
using UnityEngine;
using System.Collections;
using eRes = eNetData.Common.eResType;

public class ConquestReviewUIInfo : ConquestReviewUISubBase
{
    public UILabel _occupyAreaValue;
    public UIProgressBar _attackedAreaProgress;
    public UIProgressBar _occupyAreaProgress;

    public UILabel _shieldStatus;

    public override void initialize()
    {
    }

    public override void finalize()
    {
        StopAllCoroutines();
    }

    #region override

    private void setOccupyAreaInfo()
    {
        int AreaCount = ns.Single<GameInfo>.Instance.Conquest.Territory.AreaCount;
        int ActiveAreaCount = ns.Single<GameInfo>.Instance.Conquest.ActiveAreas.AreaCount;

        _occupyAreaValue.text = StringUtil.GetString("ConquestUI_Area", AreaCount.ToString(), ActiveAreaCount.ToString());

        // With no active areas both bars are set to 0, which also keeps the divisions below from
        // dividing by zero.
        if (ActiveAreaCount == 0)
        {
            _attackedAreaProgress.value = 0f;
            _occupyAreaProgress.value = 0f;
            return;
        }

        int RevengeAreaCount = ns.Single<GameInfo>.Instance.Conquest.Revenge.RevengeAreaCount;
        // Both bars are fractions of active areas: 6 held, 2 of them revenge areas, and 10 active
        // give (6-2)/10 = 0.4 and 6/10 = 0.6.
        _attackedAreaProgress.value = (float)(AreaCount - RevengeAreaCount) / (float)ActiveAreaCount;
        _occupyAreaProgress.value = (float)AreaCount / (float)ActiveAreaCount;
    }

    public override void refresh()
    {
        setOccupyAreaInfo();
        setShieldInfo();
    }

    // 실드
    private void setShieldInfo()
    {
        setActiveShield(ns.Single<GameInfo>.Instance.Conquest.Shield);
    }

    public void setActiveShield(bool active)
    {
        // Stopping by name before restarting keeps at most one coShieldTime loop writing the
        // label; StopCoroutine with a string affects coroutines started with that same string, as
        // here.
        StopCoroutine("coShieldTime");
        if (active)
        {
            StartCoroutine("coShieldTime");
        }
        else
        {
            _shieldStatus.text = StringUtil.GetString("ConquestUI_Shield_Off");
        }
    }

    /**
     * 실드 시간 Coroutin
     **/
    IEnumerator coShieldTime()
    {
        while (true)
        {
            // Runs until setActiveShield(false) or finalize stops it; a missing or stopped
            // ConquestShield timer shows the beginner text instead of a remaining time.
            TimeTask timer = GameTimer.Instance.FindTask("ConquestShield");

            if (timer != null && timer.IsRun)
            {
                _shieldStatus.text = StringUtil.GetString("ConquestUI_Shield_Time", TimeUtil.RemainedTimeToString(timer.Remained));
            }
            else
            {
                _shieldStatus.text = StringUtil.GetString("ConquestUI_Shield_Beginner");
            }
            yield return new WaitForSeconds(0.5f);
        }
    }

    #endregion override

    #region Button

    public void OpenShop()
    {
        UIManager.Instance.OpenCashShopDialog(eCashShopTab.TAB_ETC);
    }
    #endregion Button
}
