/*
 * Shows the conquest buff list dialog. On open, it copies the buff list from DbManager into a new
 * list, gives it to the scroll view with its count, resets the scroll position and refreshes.
 * During updates, a finished Conquest_ShowBuffUIClose tutorial touch closes the dialog the same
 * way the close button does.
 */
using UnityEngine;
using System.Collections.Generic;

public class ConquestBuffInfoUI : wUIDialog {
    public ConquestBuffInfoUI()
        : base(eUI.ConquestBuffInfo) { }

    public UIInfiniteScrollView _scrollView;


    public override void OnOpen(params object[] parameters) {
        base.OnOpen(parameters);

        SetupBuffItems();
    }

    void SetupBuffItems() {
        if (_scrollView != null) {
            List<BuffInfo> data = new List<BuffInfo>(DbManager.Instance._data_ConquestBuff.GetBuffList());
            _scrollView.SetItemData(data);
            _scrollView.SetItemCount(data.Count);
            _scrollView.Reposition_ResetPosition();
            RefreshUI();
        }
    }
   
    public void OnClick_Close() {
		UIManager.Instance.ClosePopup(this);
    }

    public override void OnUpdate()
    {
        base.OnUpdate();

        #region TUTORIAL
        if (Tutorial.IsTouchActionFinished(TutorialAction.eEventTouchType.Conquest_ShowBuffUIClose, false, true))
        {
            OnClick_Close();
        }
        #endregion
    }
}
