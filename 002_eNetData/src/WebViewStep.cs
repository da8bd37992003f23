/*
 * Intro step that opens the news web page on the ZALVANOR platform. It advances to the next intro
 * step once the platform component reports that the page call has completed.
 */
using UnityEngine;

using eNetData.Common;

public class WebViewStep : IntroStep
{
	Platform_Calvalor _platformCalvalor;
	public WebViewStep(scIntro med, GameObject web) : base(med)
	{
		_platformCalvalor = web.GetComponent<Platform_Calvalor>();
	}

    public override void OnEnter()
    {
        if (ServiceInfo.Platform == eUserType.ZALVANOR)
        {
			if(_platformCalvalor != null)
			{
				_platformCalvalor.OpenNews();
			}
        }
    }

	public override void OnLeave()
	{
	}

	/// <summary>
	/// Polled every frame; NextStep is called as soon as the completion flag is set.
	/// </summary>
	public override void OnUpdate()
	{
		if (_platformCalvalor.isCompleted_WorkingUpdateSubCallWebpage)
		{
			NextStep();
		}
	}

	public override void Do()
	{
	}
}
