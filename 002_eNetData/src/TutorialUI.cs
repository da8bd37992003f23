/*
 * Tutorial window that holds the dialogue and touch panels, a touch blocker and the skip controls,
 * and reads Tutorial.ActiveAction on update to decide whether the skip button shows. The skip-all
 * flow saves which panels were visible and hides them behind a confirmation box. Cancel restores
 * the panels; confirming skips the tutorial and closes the UI. A touch click marks the active
 * action touched, which is what Common_Touch waits for.
 */
using System;
using System.Linq;
using UnityEngine;

public class TutorialUI : wUIDialog
{
    public class EventData
    {
        public int EventType;

        public string EventKey;
    }

    public TutorialUI_Dialogue dialogue;

    public TutorialUI_Touch touch;

    public GameObject touchBlock;

    public GameObject backGround;

    public GameObject btSkip;

    public GameObject objStepName;

    public UILabel lbStepName;

    public GameObject btAllSkip;

    private bool Pre_ActiveSelf;

    /// <summary>
    /// Visibility of the dialogue and touch panels, saved when the skip confirmation opens and put
    /// back by OnClick_SkipAll_Cancel.
    /// </summary>
    private bool Pre_Dialogue_ActiveSelf;

    private bool Pre_Touche_ActiveSelf;

    public GameObject Skip_MsgBox2;

    public UILabel Skip_Msg;

    public TutorialUI() : base(eUI.Tutorial)
    {
    }

    public void SetEventDataInfo(TutorialUI.EventData eventData_)
    {
        if (eventData_ == null)
        {
            NSDebug.DebugLog("EventData eventData_ == null");
            return;
        }
    }

    public void SetEnableTouchBlock(bool value)
    {
        if (this.touchBlock == null)
        {
            NSDebug.DebugLog("GameObject touchBlock == null");
            return;
        }
        this.touchBlock.SetActive(value);
    }

    public override void OnOpen(params object[] parameters)
    {
        // The base is opened with an empty parameter list whatever was passed in. The skip button
        // is hidden here only when no action is active; otherwise OnUpdate decides.
        base.OnOpen(new object[0]);
        if (this.Skip_MsgBox2 != null)
        {
            this.Skip_MsgBox2.SetActive(false);
        }
        if (Tutorial.ActiveAction == null)
        {
            this.btSkip.gameObject.SetActive(false);
        }
        this.objStepName.SetActive(false);
        this.btAllSkip.SetActive(false);
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
        // The skip button follows the current action's isEnabled_SkipBt, so it is hidden while a
        // Common_ReqTutorial is active.
        if (Tutorial.ActiveAction == null)
        {
            this.btSkip.gameObject.SetActive(false);
            return;
        }
        if (Tutorial.ActiveAction.isEnabled_SkipBt)
        {
            this.btSkip.gameObject.SetActive(true);
        }
        else
        {
            this.btSkip.gameObject.SetActive(false);
        }
    }

    public void OnClick_Test()
    {
        if (Tutorial.ActiveAction == null)
        {
            return;
        }
        // Hides the touch panel and flags the active action touched; Common_Touch.OnUpdate then
        // moves on to its network wait.
        this.touch.gameObject.SetActive(false);
        Tutorial.ActiveAction.isTouched = true;
    }

    public override void OnClose()
    {
        base.OnClose();
    }

    public void OnClick_Close()
    {
        this.Close();
    }

    public void HideBtSkip()
    {
        this.btSkip.SetActive(false);
    }

    public void ShowBtSkip()
    {
        this.btSkip.SetActive(true);
    }

    public void SetStepName(string stepName, bool isVisible = true)
    {
        this.lbStepName.text = stepName;
        this.objStepName.SetActive(isVisible);
    }

    public void OnClick_SkipAll()
    {
        if (Tutorial.ActiveAction == null)
        {
            return;
        }
        if (base.gameObject == null)
        {
            return;
        }
        SoundManager.Instance.PlayEffectSound("SelectButton", false);
        this.Pre_ActiveSelf = base.gameObject.activeSelf;
        // The confirmation opens only while the window itself is visible.
        if (!this.Pre_ActiveSelf)
        {
            return;
        }
        string String = StringUtil.GetString("Tutorial_SkipUI", new object[0]);
        string text = String;
        if (string.IsNullOrEmpty(text))
        {
            NSDebug.DebugLogError("string strMsg = null");
            text = " ";
        }
        if (this.Skip_Msg != null)
        {
            this.Skip_Msg.text = text;
        }
        // Without a confirmation box the message text is still set, but no panel is hidden or
        // shown.
        if (this.Skip_MsgBox2 != null)
        {
            this.Pre_Dialogue_ActiveSelf = this.dialogue.gameObject.activeSelf;
            this.Pre_Touche_ActiveSelf = this.touch.gameObject.activeSelf;
            this.dialogue.gameObject.SetActive(false);
            this.touch.gameObject.SetActive(false);
            this.btSkip.gameObject.SetActive(false);
            this.Skip_MsgBox2.SetActive(true);
        }
    }

    public void OnClick_EntirelySkip()
    {
        // Takes the largest next_step in the tutorial table and requests one less; for example, a
        // largest value of 40 requests step 39, passed with false and true. OnClick_SkipAll_Ok
        // then skips the tutorial and closes the UI.
        int num = DbManager.Instance._data_Tutorial._dataList.Max((TutorialInfo r) => r.next_step);
        Tutorial.Instance.RegisterAction_ReqTutorial(num - 1, false, true);
        this.OnClick_SkipAll_Ok();
    }

    public void OnClick_SkipAll_Ok()
    {
        SoundManager.Instance.PlayEffectSound("SelectButton", false);
        Tutorial.SkipAll();
        Tutorial.CloseUI();
    }

    public void OnClick_SkipAll_Cancel()
    {
        SoundManager.Instance.PlayEffectSound("SelectButton", false);
        if (this.Skip_MsgBox2 != null)
        {
            this.Skip_MsgBox2.SetActive(false);
        }
        this.dialogue.gameObject.SetActive(this.Pre_Dialogue_ActiveSelf);
        this.touch.gameObject.SetActive(this.Pre_Touche_ActiveSelf);
        // The skip button is shown again regardless of the action; OnUpdate then resets it from
        // isEnabled_SkipBt.
        this.btSkip.gameObject.SetActive(true);
    }
}
