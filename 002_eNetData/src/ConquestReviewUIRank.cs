/*
 * Shows the player's conquest rank card: class icon and name from score and grade, the win/loss
 * record with a whole-number win rate, the current ranking, and the days and hours left in the
 * season. refresh reads MyRankInfo once and passes its fields to each setter.
 */
using UnityEngine;
using System;

public class ConquestReviewUIRank : ConquestReviewUISubBase
{
    public UISprite _classIcon;
    public UILabel _className;
    public UILabel _winLose;
    public UILabel _currentRank;
    public UILabel _lastSeasonTime;


    public override void initialize()
    {
    }

    public override void refresh()
    {
        base.refresh();
        MyConquestRankData myRankInfo = ns.Single<GameInfo>.Instance.Conquest.Rank.MyRankInfo;

        setClassIcon(myRankInfo.Score);
        setClassName(myRankInfo.Grade, myRankInfo.Score);
        setWinLose(myRankInfo.Win, myRankInfo.Lose);
        setRanking(myRankInfo.Rank, myRankInfo.Rate);
        setLastSeasonTime();
    }

    private void setClassIcon(int score)
    {
        ClassDataInfo cdInfo = DbManager.Instance._data_ClassData.GetClassDataInfo(score);
        // A score with no class entry clears the sprite name.
        _classIcon.spriteName = null != cdInfo ? cdInfo.icon : String.Empty;
    }

    private void setClassName(int grade, int score)
    {
        _className.text = StringUtil.GetString("ConquestUI_Rank_Score", grade.ToString(), score.ToString());
    }

    private void setWinLose(int win, int lose)
    {
        string winLoseText = StringUtil.GetString("ConquestUI_Rank_WinLose", StringUtil.NumberText<int>(win), StringUtil.NumberText<int>(lose));
        string rateText = String.Empty;

        int total = win + lose;

        // No games played shows a rate of 0 instead of dividing by zero.
        if (total == 0)
        {
            rateText = StringUtil.GetString("ConquestUI_Rank_Rate", "0");
        }
        else
        {
            // The rate is truncated, not rounded: 2 wins and 1 loss give 66.67, shown as 66.
            float winRate = (float)win / (float)total;
            winRate *= 100f;
            rateText = StringUtil.GetString("ConquestUI_Rank_Rate", ((int)winRate).ToString());
        }
        _winLose.text = winLoseText + rateText;
    }

    private void setRanking(int rank, int rate)
    {
        // Only a positive rank shows the ranking text; 0 or below shows NoRank.
        if (0 < rank)
            _currentRank.text = StringUtil.GetString("ConquestUI_Rank_Ranking", StringUtil.NumberText<int>(rank), rate.ToString());
        else
            _currentRank.text = StringUtil.GetString("NoRank");
    }

    private void setLastSeasonTime()
    {
        long EndTime = ns.Single<GameInfo>.Instance.Conquest.Season.SeasonEndTime;
        long remainTime = GameServer.Instance.GetRemainedTime(EndTime);

        long OneDay = 86400L;
        int OneHour = 3600;

        // Remaining time is split as seconds: 200000 gives 2 days with 27200 left over, which is 7
        // whole hours; minutes are dropped.
        long day = remainTime / OneDay;

        long time = remainTime % OneDay;
        long hour = time / OneHour;

        _lastSeasonTime.text = StringUtil.GetString("ConquestUI_Rank_Countdown", StringUtil.NumberText<long>(day), hour.ToString());
    }
}
