/*
 * Shows a refresh confirmation popup with a cost and the number of refreshes left. It enables OK
 * only when at least one refresh remains and the user's cash covers the cost. OnOpen stores the OK
 * callback and three numeric parameters, then redraws. OK runs the callback and closes the popup.
 */
using UnityEngine;
using System;

public class ContentsShopCountUI : wUIDialog 
{
    public UILabel _title;
    public UISprite _costIcon;       // 비용 아이콘.
    public UILabel _costValue;       // 비용.
    public UILabel _resetCount;      // 갱신 횟수.

    public UILabel _freeResetCount;   // 무료갱신.

    public UIButton    OkButton;
    public UISprite    OkButton_BG;

    int cost;
    int reset;
    int myresetcount = 0;

    MessageBoxOkCallback OkClick;
    
    public ContentsShopCountUI() : base(eUI.ContentsShopRefreshUI) {
    }

    public override void OnOpen(MessageBoxOkCallback cb, params object[] parameters)
    {
        base.OnOpen(parameters);
        // With more than three parameters the popup logs an error and returns before storing the
        // callback or any values, so the labels keep whatever they showed before.
        if (parameters.Length > 3)
        {
            NSDebug.DebugLogError("ContentsShopCountUI의 parameter의 개수가 3을 넘었습니다.");
            return;
        }

        setOK(cb);

        // The first three parameters must be present and convertible to int, in order: cost, the
        // value subtracted, and the value it is subtracted from.
        cost = Convert.ToInt32(parameters[0]);
        reset = Convert.ToInt32(parameters[1]);
        myresetcount = Convert.ToInt32(parameters[2]);

        OnRefreshUI();
    }

    void setOK(MessageBoxOkCallback cb) {
        OkClick = cb;
    }

    public override void OnRefreshUI()
    {
        base.OnRefreshUI();

        // Refreshes left come from the third parameter minus the second. For example, 5 - 2 gives
        // 3, which is shown in the label and allows OK.
        int count = myresetcount - reset;

        if(_title != null) {
            _title.text = StringUtil.GetString("Sys_Clear_Reset");
        }

        setText(count);
        setResetCountCost(count, cost);
    }

    void setText(int count) {
        _title.text = StringUtil.GetString("List_renewal");

        if(_costValue != null) {
            _costValue.text = string.Format("x {0}", cost);
        }

        string reset = StringUtil.GetString("Sys_Clear_Reset_Num", count.ToString());
        if(_resetCount != null) {
            _resetCount.text = reset;
        }
    }

    void setResetCountCost(int count, int cost) {
        // OK is enabled only when count is at least 1 and Cash is at least cost. For example,
        // count 3 with cash 100 and cost 150 disables it.
        if(count > 0 && GameInfo.Instance.User.Cash >= cost) {
            if(OkButton != null) {
                OkButton.isEnabled = true;
            }
        } else {
            if(OkButton != null) {
                OkButton.isEnabled = false;
            }
        }
    }

    #region Button Click.
    public void OnClick_OK()
    {
        if (OkClick != null) {
            OkClick();
        }
        // The popup closes after the callback whether or not a callback was set.
        OnClick_Cancel();
    }

    public void OnClick_Cancel()
    {
        UIManager.Instance.ClosePopup(this);
    }
    #endregion
}
