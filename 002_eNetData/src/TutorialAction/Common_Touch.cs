/*
 * Shows a touch target on the tutorial UI and waits until the action is flagged as touched, as
 * TutorialUI.OnClick_Test does. After the touch it waits for network flags held by the base
 * action: a completed flag finishes the action. If no reply arrives within networkErrorTime
 * seconds, the player gets a box to retry or to skip the whole tutorial. isExe_InProgress keeps
 * the touch target from being set up more than once per attempt.
 */
using System;
using UnityEngine;

namespace TutorialAction
{
    public class Common_Touch : Base
    {
        private bool isExe_InProgress;
        /// <summary>
        /// Seconds allowed for a network reply after the touch; debug mode shortens this to 3.
        /// </summary>
        private float networkErrorTime = 90f;
        public bool ignoreTimeScale;

        public Common_Touch(Tutorial tutor, int next_tutorial_type, eEventTouchType eventTouchType_ = eEventTouchType.None)
            : base(tutor, next_tutorial_type)
        {
            this.eventType = eEventType.Touch;
            this.eventTouchType = eventTouchType_;
            if (Tutorial.Instance.isDebug)
            {
                this.networkErrorTime = 3f;
            }
        }

        protected override bool OnUpdate()
        {
            if (!base.OnUpdate())
            {
                return false;
            }
            if (!this.isExe_InProgress)
            {
                if (this.State == TutorialState.InProgress)
                {
                    TutorialUI tutorialUI = Tutorial.GetTutorialUI();
                    if (tutorialUI != null)
                    {
                        this.isExe_InProgress = true;
                        // With eEventTouchType.None no target is placed, yet the action still
                        // counts as started and waits for a touch.
                        if (this.eventTouchType != eEventTouchType.None)
                        {
                            tutorialUI.touch.SetTouchEvent((int)this.eventTouchType, this.eventTouchType);
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            else if (this.isTouched)
            {
                if (!this.isFinishedNetworkProcess)
                {
                    // Counts down until the time runs out. The network step is then marked
                    // finished but not completed, so the next update shows the retry box.
                    this.networkErrorTime -= (this.ignoreTimeScale ? RealTime.deltaTime : UnityEngine.Time.deltaTime);
                    if (this.networkErrorTime > 0f)
                    {
                        return false;
                    }
                    this.isFinishedNetworkProcess = true;
                    return false;
                }
                else if (this.isCompletedNetworkProcese)
                {
                    Tutorial.ActiveAction.State = TutorialState.Finished;
                }
                else
                {
                    // isTouched is cleared first so that updates return false while the box is
                    // open, which keeps the box from opening again every frame. The UI is hidden,
                    // and its previous active state is kept in isTemp so it can be restored.
                    this.isTouched = false;
                    TutorialUI tutorialUI2 = Tutorial.GetTutorialUI();
                    bool isTemp = false;
                    if (tutorialUI2 != null)
                    {
                        tutorialUI2.touchBlock.SetActive(false);
                        isTemp = tutorialUI2.gameObject.activeSelf;
                        tutorialUI2.gameObject.SetActive(false);
                    }
                    string String = StringUtil.GetString("Tutorial_Connect", new object[0]);
                    string text = String;
                    if (string.IsNullOrEmpty(text))
                    {
                        NSDebug.DebugLogError("string strMsg = null");
                        text = " ";
                    }
                    UIManager.Instance.OpenMessageBox2(string.Empty, text, delegate
                    {
                        if (tutorialUI2 != null)
                        {
                            isTouched = false;
                            isFinishedNetworkProcess = true;
                            isCompletedNetworkProcese = true;
                            isConnectingNetwork = false;
                            isExe_InProgress = false;
                            tutorialUI2.gameObject.SetActive(isTemp);
                        }
                    }, delegate
                    {
                        // The other choice restores the UI, marks the touch handled, finishes the
                        // action, skips the rest of the tutorial and closes its UI.
                        tutorialUI2.gameObject.SetActive(isTemp);
                        isTouched = true;
                        Tutorial.ActiveAction.State = TutorialState.Finished;
                        Tutorial.SkipAll();
                        Tutorial.CloseUI();
                    });
                }
            }
            else
            {
                return false;
            }
            return true;
        }
    }

}
