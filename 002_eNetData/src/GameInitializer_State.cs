/*
 * Implements the startup steps that the initializer drives. Each step is a GameInitializerStep
 * that remembers the current scene and whether its work has already finished. Do runs the work on
 * the first call; after that it only invokes the end callback. Steps two to five run as coroutines
 * started on the scene, so without a scene they also skip straight to the callback. Callers chain
 * the steps by starting each one from the previous step's callback. A failed check shows a message
 * box whose button quits the application, and the coroutine then waits without ever invoking the
 * callback.
 */
using System;
using System.Collections;
using SimpleJSON;
using UnityEngine;

/// <summary>
/// 게임 초기화 스테이트 클래스
/// </summary>
public class GameInitializerStep
{
    /// <summary>
    /// Scene that hosts the step's coroutines. SetScene sets it and Clear nulls it.
    /// </summary>
    protected SceneBase _scene = null;
    /// <summary>
    /// Becomes true once the step's work completes. While it is true, Do only invokes the callback.
    /// </summary>
    protected bool _initialized = false;

    public GameInitializerStep()
    {
        
    }

    /// <summary>
    /// Resets the step so the next Do repeats its work. The scene has to be set again afterwards,
    /// or the coroutine steps skip their work.
    /// </summary>
    public void Clear()
    {
        _scene = null;
        _initialized = false;
    }

    public void SetScene(SceneBase scene)
    {
        _scene = scene;
    }

    public virtual void Do(GameCallback_Void cbEnd)
    {
    }
}

/// <summary>
/// 글로벌 초기화.
/// </summary>
public class GI_GlobalInitializeStep1 : GameInitializerStep
{
    public GI_GlobalInitializeStep1()
    {}

    public override void Do(GameCallback_Void cbEnd)
    {
        if (!this._initialized)
        {
            // Keeps the device screen from dimming or locking while the game runs.
            Screen.sleepTimeout = SleepTimeout.NeverSleep;

            // Creates the ClientData singleton that the later steps read their URLs and flags
            // from.
            ns.Single<ClientData>.CreateInstance();
            ns.Single<GameLocale>.Instance.SetLocale();
            
            this._initialized = true;
        }

        if (cbEnd != null)
        {
            cbEnd();
        }
    }
}

/// <summary>
/// 게임 서버 & 클라이언트 점검 검사 & 버전 체크
/// </summary>
public class GI_ServiceCheckStep : GameInitializerStep
{
    public GI_ServiceCheckStep()
    { }

    public override void Do(GameCallback_Void cbEnd)
    { 
        // Without a scene there is nothing to host the coroutine, so the check is skipped and the
        // flow moves on at once.
        if (!this._initialized && this._scene != null)
        {
            this._scene.StartCoroutine(ServiceCheck(cbEnd));
        }
        //  모두 통과됐으면 바로 다음 진행
        else if (cbEnd != null)
        {
            cbEnd.Invoke();
        }
    }

    IEnumerator ServiceCheck(GameCallback_Void cbEnd)
    {
        // 이미 초기화되어 있거나, 체크할 필요가 없으면 바로 콜백 호출.
        bool checkStartUpInfo = false == Application.isEditor;
        if (this._initialized || !checkStartUpInfo)
        {
            if (cbEnd != null)
            {
                cbEnd.Invoke();
            }
            yield break;
        }

        string configURL = null;

        //현재 빌드버전과 최신스토어버전 체크
        if (checkStartUpInfo)
        {
            // Test builds take the development config URL directly. Other builds first download
            // the version table and let ClientData choose the service config URL from it.
            if (ns.Single<ClientData>.Instance.IsTestVersion())
            {
                configURL = ns.Single<ClientData>.Instance.GetConfigURL_Development();
            }
            else
            {
                // 버전 테이블 파일
                WWW versionWWW = new WWW(ns.Single<ClientData>.Instance.VersionTableURL);
                yield return versionWWW;

                // A failed download or an unparsable table leaves configURL null, and the next
                // block reports that as error (1).
                if (versionWWW.error == null && !string.IsNullOrEmpty(versionWWW.text))
                {
                    JSONNode versionTable = JSONNode.Parse(versionWWW.text, false);
                    if (null != versionTable)
                    {
                        configURL = ns.Single<ClientData>.Instance.GetConfigURL_Service(versionTable);
                    }
                }
            }
        }

        JSONNode startUpInfo = null;

        // 서버정보를 받아온다.
        if (checkStartUpInfo)
        {
            if (string.IsNullOrEmpty(configURL))
            {
                UIManager.Instance.OpenMessageBox1(string.Format("{0}(1)", StringUtil.GetEmbedString("Error")), StringUtil.GetEmbedString("GetClienInfoFail"), () =>
                    {
                        Application.Quit();
                    }
                );

                // Nothing ends this loop, so the coroutine yields every frame until the message
                // box callback quits the application.
                while (true)
                {
                    yield return null;
                }
            }

            WWW configWWW = new WWW(configURL);
            yield return configWWW;

            // The parsed config is handed to ClientData before any of the checks below query
            // ClientData.
            if (configWWW.error == null && !string.IsNullOrEmpty(configWWW.text))
            {
                startUpInfo = JSONNode.Parse(configWWW.text, false);
                ns.Single<ClientData>.Instance.SetStartupData(startUpInfo);
            }
            else
            {
                UIManager.Instance.OpenMessageBox1(string.Format("{0}(2)", StringUtil.GetEmbedString("Error")), StringUtil.GetEmbedString("GetClienInfoFail"), () =>
                    {
                        Application.Quit();
                    }
                );

                while (true)
                {
                    yield return null;
                }
            }
        }

        // 게임 서버 점검 상태 체크.
        if (checkStartUpInfo && ns.Single<ClientData>.Instance.CheckGameServiceByObsanorOnPlatform)
        {
            bool popupOn = true;
            eObsanorPlatformState obsanorState = eObsanorPlatformState.ERROR;

            // CheckPlatformInspect reports its result through this callback. Clearing the flag
            // there ends the polling loop below.
            this._scene.StartCoroutine(this._scene.CheckPlatformInspect((eObsanorPlatformState state) =>
                {
                    obsanorState = state;
                    popupOn = false;
                }
            ));

            while (popupOn)
            {
                yield return null;
            }

            // Any state other than OK blocks startup, including connection, response and parse
            // errors. Unknown states show their numeric value in the message.
            if (eObsanorPlatformState.OK != obsanorState)
            {
                popupOn = true;
                if (eObsanorPlatformState.INSPECTION == obsanorState)
                {
                    UIManager.Instance.OpenMessageBox1(StringUtil.GetEmbedString("Service_Inspect2"), StringUtil.GetEmbedString("Service_Inspect3"),
                        () =>
                        {
                            Application.Quit();
                        }
                    );
                }
                else
                {
                    UIManager.Instance.OpenMessageBox1(StringUtil.GetEmbedString("Error"), StringUtil.GetEmbedString("Service_UnknownState", StringUtil.NumberText<int>((int)obsanorState)),
                        () =>
                        {
                            Application.Quit();
                        }
                    );
                }

                // popupOn was set back to true and nothing clears it, so startup stops here until
                // the player quits through the box.
                while (popupOn)
                {
                    yield return null;
                }
            }
        }

        // 클라이언트 점검중 체크.
        if (checkStartUpInfo && ns.Single<ClientData>.Instance.ClientShutdown)
        {
            bool popupOn = true;

            string msg = ns.Single<ClientData>.Instance.ClientShutdownMessage;

            // An empty server message falls back to the embedded Service_Inspect4 text.
            UIManager.Instance.OpenMessageBox1(StringUtil.GetEmbedString("Notification"), string.IsNullOrEmpty(msg) ? StringUtil.GetEmbedString("Service_Inspect4") : msg,
                () =>
                {
                    Application.Quit();
                }
            );

            // No code clears popupOn here, so while the client is shut down, startup never
            // proceeds past this point.
            while (popupOn)
            {
                yield return null;
            }
        }

        if (checkStartUpInfo)
        {
            WWW versionCheckWWW = new WWW(ns.Single<ClientData>.Instance.ClientVersionUrl);
            yield return versionCheckWWW;

            bool popupOn = true;

            if (versionCheckWWW.error == null && !string.IsNullOrEmpty(versionCheckWWW.text))
            {
                // The downloaded text is parsed with System.Version, e.g. "1.4.2", and
                // CheckClientVersion decides whether this build may continue. Text that is not
                // dotted numbers makes the constructor throw inside the coroutine.
                if (ns.Single<ClientData>.Instance.CheckClientVersion(new System.Version(versionCheckWWW.text)))
                {
                    popupOn = false;
                }
                else
                {
                    UIManager.Instance.OpenMessageBox1(StringUtil.GetEmbedString("Update"), StringUtil.GetEmbedString("App_OldVersion"),
                        () =>
                        {
                            // The update prompt opens the store page before quitting, so the
                            // player lands on the download.
                            string url = ns.Single<ClientData>.Instance.MarketURL;
                            Application.OpenURL(url);
                            Application.Quit();
                        }
                    );
                }
            }
            else
            {
                UIManager.Instance.OpenMessageBox1(StringUtil.GetEmbedString("Error"), StringUtil.GetEmbedString("GetVersionInfoFail"),
                    () =>
                    {
                        Application.Quit();
                    }
                );
            }

            // Only a passed version check clears popupOn. Otherwise the coroutine waits until the
            // box quits the application.
            while (popupOn)
            {
                yield return null;
            }
        }

        // Reached only when every check has passed. Later calls of Do then invoke the callback
        // straight away.
        this._initialized = true;

        if (cbEnd != null)
        {
            cbEnd.Invoke();
        }
    }
}

/// <summary>
/// 번들로드
/// </summary>
public class GI_BundleCheckStep : GameInitializerStep
{
    public GI_BundleCheckStep()
    {}

    public override void Do(GameCallback_Void cbEnd)
    {
        if (!this._initialized && this._scene != null)
        {
            this._scene.StartCoroutine(BundleLoading(cbEnd));
        }
        //  모두 통과됐으면 바로 다음 진행
        else if (cbEnd != null)
        {
            cbEnd.Invoke();
        }
    }

    IEnumerator BundleLoading(GameCallback_Void cbEnd)
    {
        if (this._initialized)
        {
            if (cbEnd != null)
            {
                cbEnd.Invoke();
            }
            yield break;
        }

        // BundleManager starts loading from ClientData's bundle URL. The loading proceeds outside
        // this coroutine, which polls the loader's all-loaded flag once per frame.
        string bundleURL = ns.Single<ClientData>.Instance.BundleURL;

        BundleManager.Inst.Init(bundleURL);

        // 번들로딩.
        while (!BundleManager.Inst._bundleLoader._allBundleLoaded)
        {
            yield return null;
        }

        // Called only after the loader reports that every bundle has loaded.
        BundleManager.Inst.InitAtlasTextures();

        this._initialized = true;

        if (cbEnd != null)
        {
            cbEnd.Invoke();
        }
    }
}

/// <summary>
/// 글로벌 초기화단계2
/// </summary>
public class GI_GlobalInitializeStep2 : GameInitializerStep
{
    public GI_GlobalInitializeStep2()
    {}

    public override void Do(GameCallback_Void cbEnd)
    {
        if (!this._initialized && this._scene != null)
        {
            this._scene.StartCoroutine(GlobalInitialize(cbEnd));
        }
        //  모두 통과됐으면 바로 다음 진행
        else if (cbEnd != null)
        {
            cbEnd.Invoke();
        }
    }

    /// <summary>
    /// Runs the DB setup, then loads each GameInfo section, then initializes the game server. The
    /// shop sections take the market from ServiceInfo. None of the work yields, so the callback
    /// fires in the same frame the coroutine starts.
    /// </summary>
    IEnumerator GlobalInitialize(GameCallback_Void cbEnd)
    {
        // DB 초기화
        DbManager.Instance.Init();

        // 게임 정보 초기화
        ns.Single<GameInfo>.Instance.Loading.Load();
        ns.Single<GameInfo>.Instance.HeroInven.Load();
        ns.Single<GameInfo>.Instance.Conquest.Load();
        ns.Single<GameInfo>.Instance.Shop.Load(ServiceInfo.Market);
        ns.Single<GameInfo>.Instance.ShopPackage.Load(ServiceInfo.Market);
        ns.Single<GameInfo>.Instance.LevelUpPackage.Load(ServiceInfo.Market);
        ns.Single<GameInfo>.Instance.Adventure.Load();
        ns.Single<GameInfo>.Instance.Skill.Load();
        ns.Single<GameInfo>.Instance.Arena.Load();

        // GameServer 초기화
        GameServer.Instance.Init();

        bool wait = false;

        while (wait)
        {
            yield return null;
        }

        // 콜백
        if (cbEnd != null)
        {
            cbEnd.Invoke();
        }

        // 초기화 완료.
        this._initialized = true;
    }
}

/// <summary>
/// 씬 초기화
/// 기존에 사용하던 초기화 루틴을 그대로 실행하는 단계.
/// </summary>
public class GI_SceneInitializeStep : GameInitializerStep
{
    public GI_SceneInitializeStep()
    {}

    public override void Do(GameCallback_Void cbEnd)
    {
        if (!this._initialized && this._scene != null)
        {
            this._scene.StartCoroutine(SceneInitialize(cbEnd));
        }
        else if (cbEnd != null)
        {
            cbEnd.Invoke();
        }
    }

    IEnumerator SceneInitialize(GameCallback_Void cbEnd)
    {
        if (this._initialized || this._scene == null)
        {
            if (cbEnd != null)
            {
                cbEnd.Invoke();
            }
            yield break;
        }

        // Ensures a UIUtils component exists on the scene object. SceneBase.Update drives it each
        // frame once the scene is loaded.
        this._scene.SetUIUtils();

        // UI 초기화
        UIManager.Instance.InitializeElements();
        UIManager.Instance.IsReady = true;

        // 사운드
        bool useBGM = ns.Single<LocalDB>.Instance.Option.BGM;
        bool useSnd = ns.Single<LocalDB>.Instance.Option.SoundEffect;

        SoundManager.Instance.OnSceneChanged(this._scene);
        SoundManager.Instance.SetBGMVolume(useBGM ? 1f : 0f);
        SoundManager.Instance.SetEffectVolume(useSnd ? 1f : 0f);
        SoundManager.Instance.PlayBgm(this._scene);

        // One frame passes before and after unloading unused assets. The middle yield waits for
        // the unload operation itself to finish.
        yield return null;

        yield return Resources.UnloadUnusedAssets();

        yield return null;

        // 씬 준비.
        this._scene.PrepareScene();
        
        this._initialized = true;
        
        if (cbEnd != null)
        {
            cbEnd.Invoke();
        }
    }
}
