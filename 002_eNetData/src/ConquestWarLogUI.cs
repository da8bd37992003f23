// 정복전 리뷰 팝업 
using UnityEngine;

public class ConquestWarLogUI : wUIDialog
{
    public UILabel lbTitle;
    public UIInfiniteScrollView _scrollView;

    public ConquestWarLogUI() : base(eUI.ConquestWarLog)
    {

    }

    public override void OnOpen(params object[] parameters)
    {
        base.OnOpen();
        SetupLogItems();
    }

    public override void OnClose()
    {
        base.OnClose();
    }

    void SetTitleLabel()
    {
        string str = StringUtil.GetString("Sys_ConquestMode_Pop_Warlog"); // ConquestReview
        // A missing string leaves the title label unchanged and only logs a warning.
        if (string.IsNullOrEmpty(str))
        {
            NSDebug.DebugLogWarning("string Sys_ConquestMode_Pop_Warlog == IsNullOrEmpty");
            return;
        }            

        if (lbTitle != null)
        {
            lbTitle.text = str;
        }
    }

    public void OnClick_Close()
    {
        UIManager.Instance.ClosePopup(this);
    }

    void SetupLogItems()
    {
        if (_scrollView != null)
        {            
            // With no battle log loaded, the method returns before RefreshUI, so the title stays
            // unset.
            if (ns.Single<GameInfo>.Instance.Conquest.BattleLog == null)
            {                
                return;
            }
            int cnt = ns.Single<GameInfo>.Instance.Conquest.BattleLog.LogCount;

            // One scroll entry is made per log; each item later reads its own log by index.
            _scrollView.SetItemCount(cnt, false);
        }

        // This also runs when there is no scroll view, so the title is still set.
        RefreshUI();
    }


    public override void OnRefreshUI()
    {
        base.OnRefreshUI();

        SetTitleLabel();

    }

}
