/*
 * Loading scene that shows the loading UI with a random hero and then loads the next game scene
 * asynchronously. Start instantiates the UI prefab and launches StartLoad for the scene type
 * stored in SceneManager. Destroying this scene resets SceneManager's data.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;
using System;
using ns;


public class scLoading : SceneBase
{	
	//로딩이 끝났는지 확인하는 변수
	bool		_isLoading;

	float _aniTimer;

	public scLoading() : base(false)
	{
	}

	public override void Awake()
	{
		// not user base screen size
		ScreenResize();
	}

    /// <summary>
    /// Waits one frame, unloads unused assets, and waits two more frames before loading. The
    /// _isLoading flag ensures the level load is started only once.
    /// </summary>
    public IEnumerator StartLoad(eScene sceneType)
    {     
        yield return null;
        yield return Resources.UnloadUnusedAssets();
        yield return null;
        yield return null;

        if (_isLoading == false)
        {
            _isLoading = true;

            string sceneName = Single<SceneManager>.Instance.GetSceneName(sceneType);
            AsyncOperation async = Application.LoadLevelAsync(sceneName);
            // Keeps yielding until the async operation is done and the engine no longer reports a
            // level load.
            while (async.isDone == false || Application.isLoadingLevel)
            {
                yield return null;
            }            
        }
    }
	
	public override void Start()
	{
		base.Start();
		
		LoadingUI scUI = null;

		UnityEngine.Object loadPrefab = null;

		Resources.UnloadUnusedAssets();

        loadPrefab = Resources.Load("Prefabs/Common/LoadingUI Root (2D)", typeof(GameObject));

        GameObject go = Instantiate(loadPrefab) as GameObject;
        go.name = "LoadingUI Root (2D)";
		scUI = go.GetComponent<LoadingUI>();

		scUI.SetHero(Single<GameInfo>.Instance.Loading.GetRandomHero());

		scUI.SetCameraScale();

        eScene sceneType = Single<SceneManager>.Instance.NextGameSceneType;
		
		StartCoroutine(StartLoad(sceneType));
	}

	protected override void Update()
	{
		// Wraps back to 0 every second.
		_aniTimer += Time.deltaTime;
		if (_aniTimer >= 1.0f)
		{
			_aniTimer = 0.0f;
		}
	}

	void OnDestroy()
	{
		// 로딩이 끝난 후 scene의 data Reset 해야함
		Single<SceneManager>.Instance.Reset();
	}
	
	public override void OnRecvSceneData(SceneData data)
	{
	}

	protected override void RegisterDelegate()
	{
	}

	
}
