/*
 * Hosts the conquest review dialog, which owns a list of sub-panels, an open/close controller and
 * a reward-claim button. Initialize and OnClose pass on to every sub-panel's initialize and
 * finalize and to the controller. OnRefreshUI redraws the button and then every sub-panel. The
 * list is indexed by eSubType, so the panel at each position must match the enum order. Claiming a
 * reward sends a server request whose callback picks one of three message boxes and then
 * re-evaluates the button.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using eRes = eNetData.Common.eResType;

public class ConquestReviewUI : wUIDialog
{
    /// <summary>
    /// Values double as indexes into _subUi: Info 0, Buff 1, Reward 2, Rank 3.
    /// </summary>
    public enum eSubType
    {
        Info,
        Buff,
        Reward,
        Rank
    }

    public List<ConquestReviewUISubBase> _subUi = new List<ConquestReviewUISubBase>();

    public ConquestSmoothOpenCloseUIController _controller;

    public UIButton _getRewardButton;
    public UILabel _getRewardButtonLabel;

    public ConquestReviewUI()
        : base(eUI.ConquestReview)
    {
    }

    public override void Initialize()
    {
        base.Initialize();

        _subUi.ForEach((X) => X.initialize());
        _controller.initialize(ConquestSmoothOpenCloseUIController.eState.Open);
    }

    public override void OnClose()
    {
        StopAllCoroutines();
        base.OnClose();

        _subUi.ForEach((X) => X.finalize());
        _controller.finalize();
    }

    #region Button

    public void OnClickGetReward()
    {
        GameServer.Instance.Request.request_ConquestGetReward((data, state) =>
        {
            eNetData.Common.RES_CONQUEST_GET_REWARD res = (data as eNetData.Common.RES_CONQUEST_GET_REWARD);
            // A null or non-success response leaves the UI untouched, including the button.
            if (null != res && state == eRes.ERROR_SUCCESS)
            {
                if (0 == res.RecvRewardItemCount)
                {
                    UIManager.Instance.CreateMessageBox1(
                         StringUtil.GetString("Error"),
                         StringUtil.GetString("conquest_Reawrd_No"));
                }
                else
                {
                    // The first reward area count is read from GameInfo as it stands when the
                    // callback runs; a next threshold of 0 selects the limit message instead of
                    // the message carrying the count.
                    int RecvFirstRewardAreaCount = ns.Single<GameInfo>.Instance.Conquest.RecvFirstRewardAreaCount;
                    int RecvRewardAreaCount = DbManager.Instance._data_ConquestGetReward.getNextRecvRewardItemAreaCount(RecvFirstRewardAreaCount);

                    if (RecvRewardAreaCount != 0)
                    {
                        UIManager.Instance.CreateMessageBox1(
                            StringUtil.GetString("Notification"),
                            StringUtil.GetString("conquest_Reawrd_Msg", RecvRewardAreaCount.ToString()));
                    }
                    else
                    {
                        UIManager.Instance.CreateMessageBox1(
                             StringUtil.GetString("Notification"),
                             StringUtil.GetString("conquest_Reawrd_Limit_Msg"));
                    }
                }
                refreshGetRewardButton();
            }
        });
    }

    #endregion

    /// <summary>
    /// Button state depends only on the reward table's answer for the first reward area count and
    /// the current territory area count; enabled shows the claim text, disabled shows the
    /// requirement text.
    /// </summary>
    public void refreshGetRewardButton()
    {
        int RecvFirstRewardAreaCount = ns.Single<GameInfo>.Instance.Conquest.RecvFirstRewardAreaCount;
        int AreaCount = ns.Single<GameInfo>.Instance.Conquest.Territory.AreaCount;

        bool isEnabled = DbManager.Instance._data_ConquestGetReward.existRecvRewardItems(RecvFirstRewardAreaCount, AreaCount);

        _getRewardButton.isEnabled = isEnabled;
        _getRewardButtonLabel.text = isEnabled ? StringUtil.GetString("conquest_Reawrd_Btn") : StringUtil.GetString("conquest_Reawrd_Req");
    }

    #region override

    public override void OnRefreshUI()
    {
        base.OnRefreshUI();
        refreshGetRewardButton();
        _subUi.ForEach((X) => X.refresh());
    }

    #endregion override

    #region SetUIData

    public void refreshSubUi(eSubType subType)
    {
        // Guards the index: with only three panels listed, refreshSubUi(eSubType.Rank), index 3,
        // logs an error and returns.
        if (_subUi.Count <= (int)subType)
        {
            NSDebug.DebugLogError(string.Format("Conquest Review UI {0} type is null", subType));
            return;
        }

        _subUi[(int)subType].refresh();
    }

    #endregion SetUIData

    #region GetUI

    /// <summary>
    /// The as cast yields null when the panel at that index is not a T.
    /// </summary>
    private T getSubUi<T>(eSubType subType) where T : ConquestReviewUISubBase
    {
        return _subUi[(int)subType] as T;
    }

    #endregion GetUI

    public void setActiveShield(bool active)
    {
        getSubUi<ConquestReviewUIInfo>(eSubType.Info).setActiveShield(active);
    }
}
