/*
 * Turns a two-finger pinch into camera zoom. On the first frame that both touches are beginning or
 * moving, ProcessPinch switches the camera to ZOOM. It then feeds small zoom steps while they stay
 * that way and returns true so the caller skips other input. Once the touch count is no longer
 * two, it puts the camera back into SCROLL.
 */
using UnityEngine;

public class BattleInput_Pinch : BattleInput_Base
{
    private bool _pinchStart = false;
    private float _prevPinch = 0f;
    public float zoomSpeed = 0.1f;

    public bool ProcessPinch()
    {
        if (Input.touches.Length == 2)
        {
            Touch touch1 = Input.GetTouch(0);
            Touch touch2 = Input.GetTouch(1);

            if ((touch1.phase == TouchPhase.Began || touch1.phase == TouchPhase.Moved) &&
                (touch2.phase == TouchPhase.Began || touch2.phase == TouchPhase.Moved))
            {
                if (!_pinchStart)
                {
                    StartPinch(touch1, touch2);
                }
                else
                {
                    DoingPinch(touch1, touch2);
                }
                return true;
            }
        }
        else if (_pinchStart)
        {
            EndPinch();
            return false;
        }

        return false;
    }

    private void StartPinch(Touch t1, Touch t2)
    {
        GameManager.Instance._battleCamCtrl.ChangeState(BattleCamStateId.ZOOM, null);
        _prevPinch = Mathf.Abs(Vector2.Distance(t1.position, t2.position));
        _pinchStart = true;
    }

    private void DoingPinch(Touch t1, Touch t2)
    {
        float pinch = Mathf.Abs(Vector2.Distance(t1.position, t2.position));

        float deltaTime = Time.deltaTime;
        deltaTime = Mathf.Min(BattleCommonDefine.ALLOWED_DELTA_TIME * 0.2f, deltaTime);

        float addZoom = 0.0f;

        // Only the direction of the change counts, not its size. Spreading the fingers gives a
        // negative step and closing them gives a positive one. With zoomSpeed 0.1 and a 0.016 s
        // frame under the cap, each step is ±0.0016.
        if (pinch - _prevPinch > 0.0f)    
        {
            addZoom = -1.0f * zoomSpeed * deltaTime;
        }

        if (pinch - _prevPinch < 0.0f)    
        {
            addZoom = zoomSpeed * deltaTime;
        }

        GameManager.Instance._battleCamCtrl.DoZoom(addZoom);
        _prevPinch = pinch;
    }

    private void EndPinch()
    {
        _pinchStart = false;
        _prevPinch = 0;
        GameManager.Instance._battleCamCtrl.ChangeState(BattleCamStateId.SCROLL, new BattleCamStateArgs_Scroll(Vector2.zero));
    }
}
