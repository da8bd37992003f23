// 정복전 수호자의 가호 팝업. 버프 아이템 정책 수정으로 안쓰기로함. 
// ConquestReview 팝업으로 통합됨.. 소스구조상 남겨만 둔다. 

using System.Collections;

using UnityEngine;

[System.Obsolete("ConquestReview로 통합이 되었습니다.")]
public class ConquestShieldUI : wUIDialog
{
	public UILabel				_shieldTime		= null;			//	방어 시간 
	private bool				_timeUpdate		= true;			//	시간 업데이터 사용여부 

	public ConquestShieldUI()
		: base(eUI.ConquestShield)
	{
	}
	
	public IEnumerator UpdateTime()
	{
		// The loop stops when OnClose clears this flag, even if the coroutine is not stopped by
		// name.
		while(_timeUpdate)
		{
			RefreshUI();

			yield return new WaitForSeconds(0.5f);
		}
	}
	

	public override void OnOpen(params object[] parameters)
	{	
		base.OnOpen();	
		
		_timeUpdate = true;
		StartCoroutine(UpdateTime());

	}
		

	public override void OnRefreshUI()
	{	
		base.OnRefreshUI();

		// 방어 시간 업데이트
		if(_shieldTime != null)
		{
			TimeTask task = GameTimer.Instance.FindTask("ConquestShield");
			// With no running "ConquestShield" task the label is cleared instead of showing a
			// stale time.
			if(task != null && task.IsRun == true)
			{
				_shieldTime.text =  TimeUtil.RemainedTimeToString(task.Remained);
			}
			else
			{
				_shieldTime.text = string.Empty;
			}
		}
		
	}


	public override void OnClose()
	{	
		base.OnClose();
		_timeUpdate = false;

		StopCoroutine("UpdateTime");
	
	}


}
