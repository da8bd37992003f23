/*
 * Places the tutorial touch target using touch data looked up by the event type's name. It
 * finishes a Touch-type active action when there is nothing to show or when Finish_TouchEvent is
 * called.
 */
using System;
using UnityEngine;

public class TutorialUI_Touch : MonoBehaviour
{
    public UIAnchor uiAnchor;

    public GameObject root;

    public GameObject BackGround;

    public UISprite sprFocusBlock;

    public void SetTouchEvent(int index = 0, TutorialAction.eEventTouchType eventTouchType_ = TutorialAction.eEventTouchType.None)
    {
        NSDebug.DebugLog(" eventTouchType_ : " + eventTouchType_);
        // The lookup uses the enum's name, so the touch data must be keyed by that exact name;
        // with no entry the touch event finishes at once.
        Tutorial_TouchInfo touchInfo = ns.Single<GameInfo>.Instance.Tutor.GetTouchInfo(eventTouchType_.ToString());
        if (touchInfo == null)
        {
            NSDebug.DebugLog("touchInfo == null");
            this.Finish_TouchEvent();
            return;
        }
        if (this.BackGround != null)
        {
            this.BackGround.SetActive(true);
        }
        if (this.uiAnchor != null)
        {
            this.uiAnchor.side = touchInfo.anchor_type;
            this.uiAnchor.gameObject.SetActive(true);
        }
        base.gameObject.SetActive(true);
        if (this.root != null)
        {
            // posx and posy become the local position, so 100 and -50 put the root at (100, -50,
            // 0) relative to its parent.
            this.root.transform.localPosition = new Vector3((float)touchInfo.posx, (float)touchInfo.posy, 0f);
        }
        this.SetHideFucosImg(touchInfo.type);
    }

    private void SetHideFucosImg(Tutorial_TouchInfo.eType type)
    {
        // The hide-focus type makes the focus sprite fully transparent; every other type shows it
        // at 0.7 alpha.
        if (type == Tutorial_TouchInfo.eType.eType_Touch_HideFocusImg)
        {
            if (this.sprFocusBlock != null)
            {
                this.sprFocusBlock.alpha = 0f;
            }
        }
        else if (this.sprFocusBlock != null)
        {
            this.sprFocusBlock.alpha = 0.7f;
        }
    }

    public void Finish_TouchEvent()
    {
        // Only a Touch-type action is finished here; otherwise the panel and background stay as
        // they are.
        if (Tutorial.ActiveAction != null && Tutorial.ActiveAction.eventType == TutorialAction.eEventType.Touch)
        {
            Tutorial.ActiveAction.State = TutorialState.Finished;
            base.gameObject.SetActive(false);
            if (this.BackGround != null)
            {
                this.BackGround.SetActive(false);
            }
        }
    }
}
