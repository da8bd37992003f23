/*
 * A tooltip element that appears at a world position with a title and message, then hides itself
 * after a given number of seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using eNetData.Common;

public class ContentsLockUI : wUIElement
{
    public UISprite _back;
    public UILabel _title;
    public UILabel _message;
    public Vector3 TargetPos;

    #region Open, Init
    public void OpenUI(string title, string message, Vector3 pos, float time)
    {
        TargetPos = pos;

        // Hidden while moved and shown again before StartCoroutine, since Unity cannot start a
        // coroutine on an inactive object.
        base.gameObject.SetActive(false);

        SetUIPos(TargetPos);

        base.gameObject.SetActive(true);

        SetTooltip(title, message);

        StartCoroutine(CloseWaitForSecond(time));
    }
	#endregion
	
	public void SetTooltip(string title, string message)
	{
		// Text is set only when both labels are assigned.
		if (_title == null || _message == null)
		{
			return;
		}
		
		_title.text         = title;
		_message.text       = message;
    }

    public void SetUIPos(Vector3 buildPos)
    {
        Vector3 offsetPos = buildPos;
        base.transform.position = offsetPos;
    }

    public IEnumerator CloseWaitForSecond(float time)
    {
        yield return new WaitForSeconds(time);
        base.gameObject.SetActive(false);
    }
}
