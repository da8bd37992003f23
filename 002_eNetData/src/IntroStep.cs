/*
 * Drives an intro sequence as a chain of step objects that all report to one shared scIntro
 * mediator. Each step moves the sequence on by calling NextStep on that mediator. The per-frame
 * Update reaches OnUpdate only while the mediator's CurrentStep is that same instance. LogoStep
 * advances through a list of logo views by timer or tap, and MovieStep advances after at most one
 * frame. The service-check, bundle and initialize steps hand their work to the GameInitializer
 * singleton and advance from its completion callbacks, meanwhile showing messages, a download
 * gauge and title visuals.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;


//===============================================================
public class IntroStep
{
    /// <summary>
    /// Shared mediator for all steps; when it is null, NextStep and Update do nothing.
    /// </summary>
    protected scIntro _mediator;

    //-------------------------------
    public IntroStep( scIntro med )
    {
        _mediator   = med;
    }
    //-------------------------------
    public void NextStep()
    {
        // The step only asks to advance; the mediator decides which step becomes current.
        if( null != _mediator )
            _mediator.NextStep();
    }
    //-------------------------------
	public void Update ()
	{
        // Update may be called on any step, but OnUpdate runs only for the one the mediator
        // reports as current, compared by reference, so non-current steps stay idle.
        if( null != _mediator && ReferenceEquals( _mediator.CurrentStep, this ) )
		    OnUpdate();
	}

    //-------------------------------
    public virtual void Do(){}
    //-------------------------------
    public virtual void OnEnter(){}
    //-------------------------------
    public virtual void OnLeave(){}
    //-------------------------------
    public virtual void OnUpdate(){}
    //-------------------------------
    public virtual void OnTouchScreen(){}
    //-------------------------------
    public virtual bool IsBusy(){ return false; }
}

//===============================================================
public class LogoStep : IntroStep
{
    /// <summary>
    /// Views shown one after another; OnEnter rebuilds it, and in this code it holds at most the
    /// publisher logo at index 0.
    /// </summary>
    List<GameObject>    _viewList           = new List<GameObject>();
    /// <summary>
    /// Optional; when null the view list stays empty.
    /// </summary>
    GameObject          _publisherLogo      = null;

    int                 _viewIndex          = 0;
    /// <summary>
    /// Seconds since the last automatic advance; reset on each 3-second tick and in OnEnter, but
    /// not by a tap, so a view reached by tapping may show for less than 3 seconds.
    /// </summary>
    float               _elapsedTime        = 0.0f;

    /// <summary>
    /// Set once the last view is passed, so timer ticks and taps cannot call NextStep a second
    /// time; only the constructor and OnEnter clear it.
    /// </summary>
    bool                _busy               = false;

    //-------------------------------
    public LogoStep ( scIntro med, GameObject publisher ) : base(med)
    {
        _viewList.Clear();
        _viewIndex      = 0;
        _elapsedTime    = 0f;
        // The logo is only stored here; OnEnter hides it and adds it to the list.
        _publisherLogo  = publisher;
        _busy           = false;
    }
    //-------------------------------
    public override bool IsBusy() { return _busy; }
    //-------------------------------
    public GameObject GetView( int index )
    {
        // Out-of-range indices, including any index into an empty list, give null so callers skip
        // the SetActive call.
        if( 0 <= index && index < _viewList.Count )
            return _viewList[index];

        return null;
    }
    //-------------------------------
    public bool IsLastView( int index )
    {
        // An out-of-range index counts as last, so with an empty list the first advance goes
        // straight to NextStep.
        if( index < 0 || _viewList.Count <= index )
            return true;

        // Example: with one view, index 0 gives 0 >= 0, so it is last.
        return index >= _viewList.Count - 1; ;
    }
    //-------------------------------
    public override void OnEnter()
    {
		// Clearing first lets the step be entered again without listing the logo twice.
		_viewList.Clear();
		_viewIndex      = 0;
		_elapsedTime    = 0f;
        _busy           = false;
		
        //=============================================================
        // 퍼블리셔 로고
        if( null != _publisherLogo )
        {
            // Hidden before being listed, so only the view chosen below becomes visible.
            _publisherLogo.SetActive(false);
            _viewList.Add( _publisherLogo );
        }

		//---------- 첫번째 화면 활성화. ----------
        GameObject view = GetView( _viewIndex );
		if( null != view )
			view.SetActive(true);
    }
    //-------------------------------
    public override void OnLeave ()
    {
        if( null != _publisherLogo )
        {
            _publisherLogo.SetActive(false);
        }
    }
    //-------------------------------
    public override void OnTouchScreen ()
    {
        // After the last view, taps are ignored so NextStep is not requested twice.
        if( _busy )
            return;

        Next();
    }
    //-------------------------------
    void Next()
    {
        // Decided before hiding the view, because the branch below either ends the step or shows
        // the next view.
        bool last_view  = IsLastView( _viewIndex );

        // 현재 보는 창 비활성화. ( !!. 0 번이 퍼블리셔 로고. )
        GameObject view = GetView( _viewIndex );
		if( null != view )
			view.SetActive(false);

        // 마지막이면 다음으로.
        if( true == last_view )
        {
            // Set before NextStep so later timer ticks and taps on this step are ignored.
            _busy   = true;
            NextStep();
        }
        else
        {
            // Example: with two views the index goes from 0 to 1, and the next advance finds 1 is
            // last and ends the step.
            _viewIndex++;

            // 다음 창 활성화.
            view = GetView( _viewIndex );
            if( null != view )
                view.SetActive(true);
        }
    }
    //-------------------------------
    public override void OnUpdate ()
    {
        if( !_busy )
        {
            _elapsedTime    += Time.deltaTime;
            // Example: at 60 frames per second about 180 frames pass before an advance; with only
            // the publisher logo listed, that advance ends the step.
            if( 3f <= _elapsedTime )
            {
                _elapsedTime    = 0f;
                // _viewList[0] 부터 출력.
                Next();
            }
        }
    }
}

//===============================================================
public class MovieStep : IntroStep
{
    //-------------------------------
    public MovieStep ( scIntro med ) : base(med){}
    //-------------------------------
    public override void Do ()
    {
        // The coroutine is hosted by the mediator, so it stops if the mediator's GameObject is
        // disabled or destroyed.
        _mediator.StartCoroutine( PlayStreamingVideo("") );
    }
    //-------------------------------
    IEnumerator PlayStreamingVideo ( string introVideoPath )
    {
        // On first run the step waits for the end of the frame; otherwise NextStep runs inside
        // StartCoroutine, before Do returns. ServiceCheckStep.OnEnter sets this flag to false.
        if( ns.Single<LocalDB>.Instance.Client.IsFirstRun )
            yield return new WaitForEndOfFrame();

        NextStep();
    }
}

//===============================================================
public class ServiceCheckStep : IntroStep
{
    /// <summary>
    /// Intro visuals handed in by the mediator; any may be null, and each use below checks for
    /// that.
    /// </summary>
    GameObject          _gameTitle;
    GameObject          _gameLogo;
    GameObject          _gameGrade;
    UILabel             _stepMessage;
    UILabel             _lbBundleVersion;

    //-------------------------------
    public ServiceCheckStep ( scIntro med, GameObject title, GameObject gameLogo, GameObject grade, UILabel stepMsg, UILabel lbBundleVersion ) : base(med)
    {
        _gameTitle      = title;
        _gameLogo       = gameLogo;
        _gameGrade      = grade;
        _stepMessage    = stepMsg;
        _lbBundleVersion  = lbBundleVersion;
        // The bundle version label is made visible when the step is built, not when it is entered.
        if( null != _lbBundleVersion )
            _lbBundleVersion.gameObject.SetActive(true);
    }
    //-------------------------------
    public override void OnEnter ()
    {
        // Clears the first-run flag that MovieStep reads, so later runs skip its one-frame wait.
        ns.Single<LocalDB>.Instance.Client.IsFirstRun  = false;

        if( null != _gameTitle )
            _gameTitle.SetActive(true);

        // Activated only when inactive; an already active logo is left as it is.
        if( null != _gameLogo && false == _gameLogo.activeSelf )
        {
            _gameLogo.SetActive( true );
        }

        if( null != _gameLogo )
        {
            // Runs whenever the logo exists, whether or not it was just activated.
            UIUtils.ChangeSortingOrder( _gameLogo, -6 );
        }

        if( null != _gameGrade )
            _gameGrade.SetActive(true);

        if( null != _stepMessage )
            _stepMessage.text  = StringUtil.GetEmbedString("CheckServiceState" );
    }
    //-------------------------------
    public override void OnLeave ()
    {
        // Only the message is cleared; title, logo and grade keep their state.
        if( null != _stepMessage )
            _stepMessage.text = string.Empty;
    }

    //-------------------------------
    public override void Do ()
    {
        // The step ends only when GameInitializer invokes this callback; until then the intro
        // stays on this step.
        ns.Single<GameInitializer>.Instance.Step2_ServiceCheck( ()=>{

            NextStep();

        } );
    }
}

//===============================================================
public class BundleStep : IntroStep
{
    /// <summary>
    /// Progress widgets: the slider takes the loader's ratio, the state label its message, and the
    /// count label is only reset to 0% on enter.
    /// </summary>
    UISlider            _downloadGauge;
    UILabel             _downloadingBundleCount;
    UILabel             _bundleState;

    //-------------------------------
    public BundleStep ( scIntro med, UISlider gauge, UILabel count, UILabel state ) : base(med)
    {
        _downloadGauge          = gauge;
        _downloadingBundleCount = count;
        _bundleState            = state;
    }
    //-------------------------------
    public override void OnEnter ()
    {
        if( null != _bundleState )
        {
            // Cleared so text from an earlier pass is not shown.
            _bundleState.text   = string.Empty;
            _bundleState.gameObject.SetActive(true);
        }

        if( null != _downloadGauge )
        {
            _downloadGauge.gameObject.SetActive(true);
            // Gauge starts empty; OnProgressRatioCallBack later sets it directly to each reported
            // rate.
            _downloadGauge.value    =   0f;
        }


        if( null != _downloadingBundleCount )
            _downloadingBundleCount.text   =   "0%";
    }
    //-------------------------------
    public override void OnLeave ()
    {
        if( null != _bundleState )
            _bundleState.gameObject.SetActive(false);

        if( null != _downloadGauge )
            _downloadGauge.gameObject.SetActive(false);

        // All three widgets are hidden on leave, including the count label that OnEnter does not
        // activate.
        if( null != _downloadingBundleCount )
            _downloadingBundleCount.gameObject.SetActive(false);
    }
    //-------------------------------
    public override void Do ()
    {
        // Callbacks are registered before Step3_Bundle starts; with no BundleManager the download
        // still runs but the widgets stay unchanged.
        BundleManager   manager     = BundleManager.Inst;
        if( null != manager )
            manager.SetLoaderProgressCallback( OnProgressMsgCallBack, OnProgressRatioCallBack );

        ns.Single<GameInitializer>.Instance.Step3_Bundle( ()=>{

            NextStep();

        });
    }
    //-------------------------------
    void OnProgressMsgCallBack( string name )
    {
        if( null != _bundleState )
            _bundleState.text   =   name;
    }
    //-------------------------------
    void OnProgressRatioCallBack( float rate )
    {
        if( null != _downloadGauge )
            _downloadGauge.value    =   rate;
    }
    //-------------------------------
    public override void OnUpdate ()
    {
        // Until the bundle manager, its table, its info list and an initialized loader all exist,
        // Escape is ignored.
        if( null == BundleManager.Inst || null == BundleManager.Inst._bundleTable || null == BundleManager.Inst._bundleTable._bundleInfoList
         || null == BundleManager.Inst._bundleLoader || false == BundleManager.Inst._bundleLoader.Initialized )
            return;

        // Escape toggles the quit dialog, so a second press closes it again.
        if( Input.GetKeyDown(KeyCode.Escape) )
            UIManager.Instance.ToggleQuitDialog();
    }
}

//===============================================================
public class GameInitializeStep : IntroStep
{
    UILabel             _stepMessage;

    //-------------------------------
    public GameInitializeStep ( scIntro med, UILabel stepMsg ) : base(med)
    {
        _stepMessage   = stepMsg;
    }
    //-------------------------------
    public override void OnEnter ()
    {
        if( null != _stepMessage )
            _stepMessage.text   = StringUtil.GetEmbedString("App_InitStart");
    }
    //-------------------------------
    public override void OnLeave ()
    {
        if( null != _stepMessage )
            _stepMessage.text   = string.Empty;
    }

    //-------------------------------
    public override void Do ()
    {
        // Step5_SceneInititlize starts only from Step4_PostInitialize's callback; only after both
        // complete does the message switch to the end text and the step advance.
        ns.Single<GameInitializer>.Instance.Step4_PostInitialize( ()=>{

            ns.Single<GameInitializer>.Instance.Step5_SceneInititlize( ()=>{

                _stepMessage.text   = StringUtil.GetEmbedString("App_InitEnd");
                NextStep();

            } );

        } );
    }
}
