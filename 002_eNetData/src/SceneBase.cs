/*
 * Base MonoBehaviour for game scenes. On construction it registers itself as the current scene and
 * as the message handler. Awake binds the scene to the initializer and starts AwakeScene, which
 * creates GameGlobal in the first scene, waits for the UI camera, runs global startup once and,
 * outside the intro scene, runs the per-scene step. That step ends in PrepareScene, which calls
 * OnSceneReady, starts the named startup coroutine and feeds pending SceneData to OnRecvSceneData.
 * Messages are routed through a delegate table, and Update does nothing until Start or a level
 * load marks the scene loaded.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// 씬의 기본
/// </summary>
public abstract class SceneBase : MonoBehaviour, IMessageHandler
{
    /// <summary>
    /// Maps each message to its handler, filled by subclasses through AddMessageDelegate. Each
    /// message has at most one handler.
    /// </summary>
    Dictionary<eMessage, MessageDelegate> m_msgMap = new Dictionary<eMessage, MessageDelegate>();
    /// <summary>
    /// Name of a coroutine method on this scene that PrepareScene starts. Null or empty means none.
    /// </summary>
    private string _startUpCoroutine = null;
    bool _sceneLoaded = false;
    /// <summary>
    /// When false, PrepareScene leaves the queued scene data untouched.
    /// </summary>
    bool m_processSceneData = true;
    UIUtils _uiUtils = null;
    /// <summary>
    /// Uniform scale that ScreenResize applies to the UI camera transform.
    /// </summary>
    float _objectBalanceScale = 1f;

    public SceneBase()
    {
        // Called from the constructor, so an override of RegisterDelegate runs before the subclass
        // constructor body and before Awake.
        this.RegisterDelegate();
        ns.Single<MessageSender>.Instance.SetHandler(this);
        ns.Single<SceneManager>.Instance.CurrScene = this;
    }

    public SceneBase(bool processSceneData) : this()
    {
        m_processSceneData = processSceneData;
    }

	//  ------------------------------------------------------------------------

    public bool IsSceneLoaded
    {
        get { return _sceneLoaded; }
    }

    public string StartUpCoroutineName
    {
        get { return _startUpCoroutine; }
        set { _startUpCoroutine = value; }
    }

	//  ------------------------------------------------------------------------

    public void SetUIUtils()
    {
        // Reuses an attached UIUtils if there is one, so repeated calls add at most one component.
        UIUtils uiUtils = base.gameObject.GetComponent<UIUtils>();
        if (uiUtils == null) { uiUtils = base.gameObject.AddComponent<UIUtils>(); }

        this._uiUtils = uiUtils;
    }

    //  ------------------------------------------------------------------------

    public IEnumerator CheckPlatformInspect(ObsanorPlatformCallback cb)
    {
        // Without a callback there is nothing to report to, so no request is sent.
        if (cb == null)
        {
            yield break;
        }

        System.Collections.Generic.Dictionary<string, string> header = new System.Collections.Generic.Dictionary<string, string>();
        header["Content-Type"] = "application/x-www-form-urlencoded;charset=utf-8";

        int gameKey = 218;

        // The form body carries the fixed game key, the platform user type as an integer and zone
        // 1.
        string SendData = string.Format("gameKey={0}&userType={1}&zoneID={2}", gameKey, (int)ServiceInfo.Platform, "1");

        byte[] binaryData = System.Text.Encoding.UTF8.GetBytes(SendData);
        string obsanorApiUrl = ns.Single<ClientData>.Instance.ObsanorApiURL;

        WWW web = new WWW(obsanorApiUrl + "Game/Check", binaryData, header);

        yield return web;

        NSDebug.DebugLog("############ obsanorApiUrl : " + obsanorApiUrl);
        NSDebug.DebugLog("############ web.error : " + web.error);
        NSDebug.DebugLog("############ web.text : " + web.text);

        // Each outcome below invokes the callback exactly once. That call is what releases the
        // waiting loop in the service check step.
        if (!string.IsNullOrEmpty(web.error))
        {
            NSDebug.DebugLog("통신에 실패한 경우");

            cb(eObsanorPlatformState.CONNECTION_ERROR);
            yield break;
        }

        // 가끔 web통신은 성공하고 text가 비는 경우가 있어서 null제거 로직 추가.
        if (string.IsNullOrEmpty(web.text))
        {
            NSDebug.DebugLog("플랫폼 서버에서 응답을 받지 못한 경우");

            cb(eObsanorPlatformState.RESPONSE_ERROR);
            yield break;
        }

        // The reply is pipe-separated, and only its first field is read. "0|..." reports OK,
        // "1|..." reports INSPECTION, any other integer reports ERROR, and a non-numeric first
        // field reports TRYPARSE_ERROR.
        string[] resValues = web.text.Split('|');
        if (resValues.Length <= 0)
        {
            NSDebug.DebugLog("resValues.Length <= 0");

            cb(eObsanorPlatformState.RES_VALUE_LENTH_ERROR);
            yield break;
        }

        int state = 0;
        if (!int.TryParse(resValues[0], out state))
        {
            NSDebug.DebugLog("결과 파싱 실패");

            cb(eObsanorPlatformState.TRYPARSE_ERROR);
            yield break;
        }

        if (0 == state) // 점검 상태가 아닌 경우
        {
            NSDebug.DebugLog("점검중이지 않은 경우");

            cb(eObsanorPlatformState.OK);
        }
        else if (1 == state) // 점검 상태인 경우
        {
            NSDebug.DebugLog("점검중인 경우");

            cb(eObsanorPlatformState.INSPECTION);
        }
        else
        {
            cb(eObsanorPlatformState.ERROR);
        }
    }

	//  ------------------------------------------------------------------------

    public virtual void Awake()
    {
        // Must come before AwakeScene starts, so that every step, above all the per-scene one, has
        // this scene to start coroutines on.
        ns.Single<GameInitializer>.Instance.InitializeScene(this);
        
        // 스케일 조정
        if (!(this is scBattle))
        {
            this.ScreenResize();
        }

        this.StartCoroutine(this.AwakeScene());
    }

    /// <summary>시작 메시지</summary>
    public virtual void Start()
    {
        // Marks the scene loaded so that Update starts driving UIUtils.
        this._sceneLoaded = true;
    }

    //  ------------------------------------------------------------------------

    IEnumerator AwakeScene()
    {
        // Resets any pause or slow motion left over from the previous scene.
        Time.timeScale = 1f;
        
        bool bFirst = false;
        GameGlobal gameGlobal = GameObject.FindObjectOfType(typeof(GameGlobal)) as GameGlobal;
		
        // 글로벌 객체 생성.
        if (gameGlobal == null)
        {
            // Finding no GameGlobal object marks the first scene of the run. Only in that case are
            // the global startup steps executed below.
            bFirst = true;
            UnityEngine.Object gg = null;

            try
            {
                // 눈에 보이는 추가 로딩 없이 바로 로딩. UI로드 및 프리팹 로드에 연관.
                Resources.UnloadUnusedAssets();
                gg = Resources.Load("Prefabs/Common/GameGlobal", typeof(GameObject));
            }
            catch (Exception e)
            {
                NSDebug.DebugLog("SceneBase Exception: " + e.Message);
            }

            GameObject gameGlobalObj = Instantiate(gg) as GameObject;
            gameGlobalObj.name = "GameGlobal";

            gameGlobal = gameGlobalObj.GetComponent<GameGlobal>();
        }
		
        // UIManager가 초기화될 시간을 주기 위해서 잠깐 쉰다.
        while (UICamera.mainCamera == null)
        {
            yield return null;
        }
		
        UIManager.Instance.SceneEnter();
		
        this.OnSceneBegin();

        if (bFirst)
        {
            bool wait = true;

            // Step one completes synchronously, so wait is already false when the loop below is
            // reached.
            ns.Single<GameInitializer>.Instance.Step1_GlobalInitialize(
                () =>
                {
                    wait = false;
                }
            );

            while (wait)
            {
                yield break;
            }

            // 인트로 씬이 아닌 경우 서비스 체크.
            if (!(this is scIntro))
            {
                wait = true;

                ns.Single<GameInitializer>.Instance.Step2_ServiceCheck(
                    () =>
                    {
                        ns.Single<GameInitializer>.Instance.Step3_Bundle(
                            () =>
                            {
                                ns.Single<GameInitializer>.Instance.Step4_PostInitialize(
                                    () =>
                                    {
                                        wait = false;
                                    }
                                );
                            }
                        );
                    }
                );

                while (wait)
                {
                    yield return null;
                }
            }
        }

        // 인트로 씬이 아닌경우
        if (!(this is scIntro))
        {
            if (bFirst && !GameServer.Instance.IsLogined())
            {
                // 에디터나 디버그 빌드에서는 테스트 로그인.
                if (Application.isEditor || Debug.isDebugBuild)
                {
                    bool waitLogin = true;

                    // Only success clears waitLogin. After a failed login the coroutine stays here
                    // while the error box quits the app.
                    this.StartCoroutine(TestLogin(
                        (bool success) =>
                        {
                            if (success)
                            {
                                waitLogin = false;
                            }
                        }
                    ));

                    while (waitLogin)
                    {
                        yield return null;
                    }
                }
            }

            bool wait = true;

            // Step five runs in every non-intro scene, and its callback fires only after
            // PrepareScene has run.
            ns.Single<GameInitializer>.Instance.Step5_SceneInititlize(
                () =>
                {
                    wait = false;
                }
            );

            if (wait)
            {
                yield return null;
            }
        }

        NSDebug.Log("--- [MEMORY CHECK] Scene: " + this.GetType().ToString() + " awake ---", LogCat.PROFILING);
        NSDebug.PrintProfiler(false);

        // 데모 유저인 경우는 항상 보이도록
        if (ServiceInfo.Platform == eNetData.Common.eUserType.GUEST)
        {
            UIManager.Instance.CreateAndOpenDialog(eUI.DisplayInfo, "DisplayUI", -50f, -10f, eUIAnchor.BottomRight);
        }
    }

    //  ------------------------------------------------------------------------

    IEnumerator TestLogin(GameCallback_Bool cbEnd)
    {
        // Waits until any level load in progress has finished before attempting the login.
        while (Application.isLoadingLevel)
        {
            yield return null;
        }

        bool pass = false;
        bool wait = true;

        // Logs in with the stored user info. The step callback only logs the certification
        // progress.
        this.StartCoroutine(GameServer.Instance.TryLogin(null, null, ns.Single<GameInfo>.Instance.User.zalvanorInfo, (eCertStep step) =>
        {
            Debug.Log("===== step: " + (int)step + " =====");
        }
        , (bool success, string err) =>
        {
            if(success)
            {
                pass = true;
                wait = false;
            }

            // 실패 처리.
            if (!success)
            {
                string errMessage = null;
                if (!string.IsNullOrEmpty(err))
                {
                    // 닉네임이 이상한 경우 로컬 삭제.
                    if (err.Equals(eNetData.Common.eResType.ERROR_NEW_CREATE.ToString()))
                    {
                        ns.Single<LocalDB>.Instance.Cleanup();
                        ns.Single<GameInfo>.Instance.Reset();
                        ns.Single<SceneManager>.Instance.ChangeScene(eScene.Intro);
                    }
                    
                    errMessage = err;
                }
                else
                {
                    errMessage = StringUtil.GetEmbedString("LoginFailAppClose");
                }

                UIManager.Instance.OpenMessageBox1(
                    StringUtil.GetEmbedString("Error"),
                    errMessage,
                    () =>
                    {
                        Application.Quit();
                    }
                );
            }
        }));

        // Only success clears wait, so cbEnd is invoked with true or not at all.
        while (wait)
        {
            yield return null;
        }

        if (pass && cbEnd != null)
        {
            cbEnd.Invoke(true);
        }
    }

	//  ------------------------------------------------------------------------

    private void OnLevelWasLoaded()
    {
        // Marks the scene loaded when Unity reports a level load, the same as Start does.
        this._sceneLoaded = true;

        NSDebug.Log(string.Format("OnLevelWasLoaded(): {0}", this.GetType().ToString()), LogCat.SCENE_CHANGE_TEST);
    }

    private void OnApplicationQuit()
    {
        NSDebug.Log(string.Format("OnApplicationQuit(): {0}", this.GetType().ToString()), LogCat.SCENE_CHANGE_TEST);
    }

	//  ------------------------------------------------------------------------

    public void PrepareScene()
    {
        // 개별 처리
        this.OnSceneReady();

        // 개별 함수지정된 코루틴 실행 처리.
        this.StartCoroutine(this.RunStartUpCoroutine(this.StartUpCoroutineName, () =>
        {
            // 로딩창 제거
            if (LoadingUI.Inst)
            {
                Destroy(LoadingUI.Inst.gameObject);
            }
        }));

        // 데이터 처리.
        if (m_processSceneData && ns.Single<SceneManager>.Instance.HasSceneData(this))
        {
            SceneData sceneData = null;
            // Drains every queued entry for this scene until PopSceneData returns null, then
            // clears the manager's whole store.
            while ((sceneData = ns.Single<SceneManager>.Instance.PopSceneData(this)) != null)
            {
                this.OnRecvSceneData(sceneData);
            }
            ns.Single<SceneManager>.Instance.ClearSceneData();
        }
    }

    //  ------------------------------------------------------------------------

    IEnumerator RunStartUpCoroutine(string name, GameCallback_Void onFinished)
    {
        if (false == string.IsNullOrEmpty(name))
        {
            // Starting a coroutine by name looks up a method of that name on this object. Yielding
            // on it waits until that coroutine ends.
            yield return this.StartCoroutine(name);
        }

        if (null != onFinished)
        {
            onFinished.Invoke();
        }
    }

    //  ------------------------------------------------------------------------

    public virtual void OnSceneBegin()
    {
        // 씬이 새로로드되었을때.
    }

    public virtual void OnSceneReady()
    {
        // 씬 준비가 완료되었을 때.
    }

	//  ------------------------------------------------------------------------
	
    public virtual void ChangeScene(eScene scene, SceneData data)
    {
        
    }

	//  ------------------------------------------------------------------------

    public virtual void OnRecvSceneData(SceneData data)
    {
        
    }

	//  ------------------------------------------------------------------------

    protected void AddMessageDelegate(eMessage msg, MessageDelegate dele)
    {
        // Assigning through the indexer replaces any handler already registered for the same
        // message.
        this.m_msgMap[msg] = dele;
    }

	//  ------------------------------------------------------------------------

    protected virtual void RegisterDelegate()
    {
        
    }

    public void OnMessage(eMessage msg, IMessageParameter param)
    {
        MessageDelegate value;
        // Messages with no registered handler are ignored.
        if (this.m_msgMap.TryGetValue(msg, out value))
        {
            value(msg, param);
        }
    }

    //  ------------------------------------------------------------------------

    protected virtual void Update()
    {
        // Until Start or OnLevelWasLoaded has run, the per-frame UI utility update is skipped.
        if (!this._sceneLoaded)
        {
            return;
        }

        // UI 유틸 업데이트 (Null Pointer 방지)
        if (this._uiUtils != null) this._uiUtils.Update_UI_Util();
    }

    //  ------------------------------------------------------------------------

    void SetResolutionConfig()
    {
        Vector2 minScreenSize = new Vector2(0, 0);
        Vector2 maxScreenSize = Config.GetBaseResolution();
        Vector2 currentScreenSize = new Vector2(Screen.width, Screen.height);

        float maxWidthHeightDiff = Mathf.Abs(Vector2.Distance(minScreenSize, maxScreenSize));
        float currentWidthHeightDiff = Mathf.Abs(Vector2.Distance(minScreenSize, currentScreenSize));
        _objectBalanceScale = maxWidthHeightDiff != 0 ? currentWidthHeightDiff / maxWidthHeightDiff : 1;
        _objectBalanceScale = ns.Single<Config>.Instance.GetResizeScale();
    }

    public void ScreenResize()
    {
        if (UICamera.mainCamera == null)
        {
            return;
        }

        this.SetResolutionConfig();

        // The camera scale comes from Config's resize scale and is applied the same on all three
        // axes.
        float scale = ns.Single<Config>.Instance.GetResizeScale();

        this._objectBalanceScale = scale;

        float selfAspect = 1280f;
        float selfAspect2 = 720f;

        float aspW = Screen.width / selfAspect;
        float aspH = Screen.height / selfAspect2;

        UICamera.mainCamera.transform.localScale = new Vector3(this._objectBalanceScale, this._objectBalanceScale, this._objectBalanceScale);
    }
}
