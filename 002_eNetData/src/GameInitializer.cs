/*
 * Holds one instance of each of the five startup steps and passes calls through to them. The
 * initializer is a singleton, so the step objects and their done flags outlive scene changes.
 * InitializeScene resets only the scene step. As a result, global setup, service checks, bundle
 * loading and post-initialization run once per application, while scene setup runs again for every
 * scene. Each scene must call InitializeScene before any step, so that the coroutine-based steps
 * have a scene to run on.
 */
using UnityEngine;

/// <summary>
/// 게임 상태 이니셜라이져
/// </summary>
public class GameInitializer : ns.ISingleton
{
    GI_GlobalInitializeStep1 _step1;
    GI_ServiceCheckStep _step2;
    GI_BundleCheckStep _step3;
    GI_GlobalInitializeStep2 _step4;
    GI_SceneInitializeStep _step5;

    public GameInitializer()
    {
        this._step1 = new GI_GlobalInitializeStep1();
        this._step2 = new GI_ServiceCheckStep();
        this._step3 = new GI_BundleCheckStep();
        this._step4 = new GI_GlobalInitializeStep2();
        this._step5 = new GI_SceneInitializeStep();
    }

    public void InitializeScene(SceneBase scene)
    {
        this._step5.Clear();

        this._step1.SetScene(scene);
        this._step2.SetScene(scene);
        this._step3.SetScene(scene);
        this._step4.SetScene(scene);
        this._step5.SetScene(scene);
    }

    /// <summary>
    /// Step one finishes synchronously: the callback runs before this call returns.
    /// </summary>
    public void Step1_GlobalInitialize(GameCallback_Void cbEnd = null)
    {
        this._step1.Do(cbEnd);
    }

    //  ------------------------------------------------------------------------

    public void Step2_ServiceCheck(GameCallback_Void cbEnd = null)
    {
        this._step2.Do(cbEnd);    
    }

    //  ------------------------------------------------------------------------

    public void Step3_Bundle(GameCallback_Void cbEnd = null)
    {
        this._step3.Do(cbEnd);
    }

    //  ------------------------------------------------------------------------

    public void Step4_PostInitialize(GameCallback_Void cbEnd = null)
    {
        this._step4.Do(cbEnd);
    }

    //  ------------------------------------------------------------------------

    public void Step5_SceneInititlize(GameCallback_Void cbEnd = null)
    {
        this._step5.Do(cbEnd);
    }
}
