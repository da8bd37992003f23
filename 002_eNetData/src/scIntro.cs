/*
 * Drives the intro scene as an ordered list of IntroStep objects. Each step is entered, run and
 * left in sequence through SetStep and NextStep. OnSceneBegin hides all intro widgets, builds the
 * step list once and starts at step 0. Update forwards the frame to the current step. Screen
 * touches reach only the last step, and only after the platform plugin's auth request completes.
 */
using UnityEngine;
using System;
using ns;


using System.Collections.Generic;

using eNetData.Common;

public class scIntro : SceneBase
{
	/// <summary>
	/// Unity inspector
	/// </summary>
	public GameObject	_googleLogo;
	public GameObject	_publisherLogo;
	public GameObject	_gameTitle;
	public GameObject	_gameLogo;
	public GameObject	_gameGrade;
	public GameObject	_platformCalvalor;

	public UISlider		_downloadGauge = null;
	public UILabel		_downloadCount = null;
	public UILabel		_bundleState = null;
	public UILabel		_sceneStepMessage = null;
	public UILabel		_lbConsumeProducts	= null;
	public UILabel		_lbBundleVersion	= null;

	/// <summary>
	/// The current step, its index in _steps, and the step list built in OnSceneBegin.
	/// </summary>
	IntroStep					_curStep;
	int							_stepIndex;
	List<IntroStep>				_steps = new List<IntroStep>();

	ZalvanorPlugin				_zalvanorPlugin;
	public override void Awake()
	{
		base.Awake();

		QualitySettings.SetQualityLevel(0, true);

		_zalvanorPlugin = ZalvanorPlugin.create(gameObject);
	}

	public override void OnRecvSceneData(SceneData data)
	{
	}

	protected override void RegisterDelegate()
	{
	}

	public override void OnSceneBegin()
	{
		base.OnSceneBegin();

		if (_lbConsumeProducts != null)
			_lbConsumeProducts.gameObject.SetActive(false);

		_sceneStepMessage.text = string.Empty;
		_platformCalvalor.SetActive(false);
		_googleLogo.SetActive(false);
		_publisherLogo.SetActive(false);
		_downloadGauge.gameObject.SetActive(false);
		_downloadCount.gameObject.SetActive(false);
		_bundleState.gameObject.SetActive(false);
		if(_gameLogo != null)
		{
			_gameLogo.SetActive(false);
		}
		_gameTitle.SetActive(false);
		_gameGrade.SetActive(false);

		if (_lbBundleVersion != null)
		{
			_lbBundleVersion.text = Single<ClientData>.Instance.GetClientVersion().ToString();
			_lbBundleVersion.gameObject.SetActive(false);
		}

		UIManager.Instance.ClosePopup(eUI.CreateAccount);

		// The list is built only while empty, so re-entering the scene reuses the same step
		// objects. The logo step is added only on the ZALVANOR platform, which shifts every later
		// index by one.
		if (_steps.Count <= 0)
		{
			GameObject firstBlinkPush = null;

			firstBlinkPush = _gameLogo;

			if (ServiceInfo.Platform == eUserType.ZALVANOR)
				_steps.Add(new LogoStep(this, _publisherLogo));

			_steps.Add(new MovieStep(this));
			_steps.Add(new ServiceCheckStep(this, _gameTitle, firstBlinkPush, _gameGrade , _sceneStepMessage, _lbBundleVersion));
			_steps.Add(new BundleStep(this, _downloadGauge, _downloadCount, _bundleState));
			_steps.Add(new GameInitializeStep(this, _sceneStepMessage));
			_steps.Add(new WebViewStep(this, _platformCalvalor));
			_steps.Add(new GameStartStep(this, _sceneStepMessage));
        }

		_curStep = null;
		_stepIndex = 0;

		SetStep(0);

		Partytrack.start(0, "PARTYTRACK_APP_KEY");
		Kochava.Tracker.Config.SetAppGuid("KOCHAVA_APP_GUID");
		Kochava.Tracker.Config.SetLogLevel(Kochava.DebugLogLevel.Info);
		Kochava.Tracker.Initialize();
	}

	public IntroStep CurrentStep
	{
		get { return _curStep; }
	}

	/// <summary>
	/// Leaves the old step before entering the new one, and calls OnEnter then Do. An out-of-range
	/// index leaves no current step.
	/// </summary>
	public void SetStep(int index)
	{
		if (_curStep != null)
		{
			_curStep.OnLeave();
		}

		_curStep = null;
		if (0 <= index && index < _steps.Count)
		{
			_stepIndex = index;
			_curStep = _steps[index];
			_curStep.OnEnter();
			_curStep.Do();
		}
	}

	/// <summary>
	/// On the last step this does nothing, so the final step stays current.
	/// </summary>
	public void NextStep()
	{
		int nextIndex = _stepIndex+1;
		if( nextIndex < _steps.Count)
		{
			SetStep(nextIndex);
		}
		
	}

	protected override void Update()
	{
		base.Update();
		
		if (_curStep != null)
		{
			_curStep.Update();			
		}
	}
	void NextScene()
	{
		SoundManager.Instance.PlayEffectSound("start");

		Single<SceneManager>.Instance.ChangeScene(eScene.Territory, null);
	}
	/// <summary>
	/// Ignored unless the last step is current and not busy; the touch is forwarded only from the
	/// plugin's auth completion callback.
	/// </summary>
	public void OnTouchScreen()
	{
		if (_curStep != null)
		{
			if (!isEndStep())
				return;

			if (_curStep.IsBusy())
				return;

			_zalvanorPlugin.reqAuth(() =>
			{
				_curStep.OnTouchScreen();
			});
		}
	}
	/// <summary>
	/// True only when the index points at the final entry of _steps.
	/// </summary>
	bool isEndStep()
	{
		return _stepIndex == (_steps.Count - 1) ;
	}


	/// <summary>
	/// Passes the auth response message on to the plugin.
	/// </summary>
	public void resZalvanorAuth(string msg)
	{
        _zalvanorPlugin.resAuth(msg);
    }
}
