/*
 * Keeps a registry of game scenes and drives the changes between them. Each SceneTypeData pairs a
 * scene type with its scene name and a first-in first-out queue of SceneData, so a caller can
 * leave data for a scene before switching and the arriving scene pops it. SceneManager keeps these
 * in an array indexed by the eScene value and fills it in OnCreate. ChangeScene checks the
 * request, queues the data, records the previous type and starts LoadScene on the current scene;
 * ChangeSceneAsync instead reserves one change that Update performs once the manager is idle.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class SceneTypeData
{
	private eScene _sceneType = eScene.None;
	private string _sceneName = string.Empty;
	/// <summary>
	/// Read back oldest first, so two pushes before one load are popped in push order.
	/// </summary>
	private Queue<SceneData> _sceneData = new Queue<SceneData>();

	public SceneTypeData()
	{
	}

	public SceneTypeData(eScene scene, string name)
	{
		_sceneType = scene;
		_sceneName = (!string.IsNullOrEmpty(name)) ? name : string.Empty;
	}

	public eScene SceneType { get { return _sceneType; } }

	public string SceneName { get { return _sceneName; } }

	public Queue<SceneData> SceneData { get { return _sceneData; } }

	public bool HasSceneData()
	{
		return 0 < _sceneData.Count;
	}

	public bool HasSceneData(eSceneDataType type)
	{
		if ( 0 < _sceneData.Count)
		{
			// Linear scan in queue order that removes nothing; returns true at the first entry
			// whose DataType matches.
			foreach(var data in _sceneData)
			{
				if (data.DataType == type)
					return true;
			}
		}

		return false;
	}

	public void PushSceneData(SceneData data)
	{
		// Null is dropped, so a null return from PopSceneData can only mean the queue is empty.
		if (data == null)
			return;

		_sceneData.Enqueue(data);
	}

	public SceneData PopSceneData()
	{
		if (0 < _sceneData.Count)
			return _sceneData.Dequeue();

		return null;
	}

	public void CleanupSceneData()
	{
		_sceneData.Clear();
	}
}

/// <summary>
/// 게임내 씬등록 및 관리.
/// </summary>
public class SceneManager : ns.ISingleton
{
	public static SceneManager Instance { get { return ns.Single<SceneManager>.Instance; } }
	/// <summary>
	/// 비동기 호출 준비.
	/// </summary>
	private SceneTypeData _changeSceneCall = null;
	

	/// <summary>
	/// Ready for scene load && load scene.
	/// </summary>
	private bool _busy = false;
	public bool IsBusy
	{
		get { return _busy; }
	}

	/// <summary>
	/// Current scene type
	/// </summary>
	private eScene _currGameSceneType = eScene.None;
	public eScene CurrGameSceneType { get { return _currGameSceneType; } }

	/// <summary>
	/// Previous scene type.
	/// </summary>
	private eScene _prevGameSceneType = eScene.None;
	public eScene PrevGameSceneType { get { return _prevGameSceneType; } }
	/// <summary>
	/// Next scene type.
	/// </summary>
	private eScene _nextGameSceneType = eScene.None;
	public eScene NextGameSceneType { get { return _nextGameSceneType; } }

	/// <summary>
	/// Get scene name.
	/// </summary>
	public string GetSceneName(eScene sceneType)
	{
		int com_value = (int)sceneType;
		// Indexes _scenes by the enum's integer value; an out-of-range value gives an empty string
		// instead of an exception.
		if ( 0 <= com_value && com_value < _scenes.Length )
		{
			return _scenes[com_value].SceneName;
		}
		return string.Empty;
	}

	/// <summary>
	/// 신을 등록된 씬
	/// </summary>
	private SceneTypeData[] _scenes = new SceneTypeData[6];
	
	private SceneBase _currScene = null;
	public SceneBase CurrScene 
	{
		set 
		{ 
			_currScene = value;

			// 이 조건이 추가되면 Loading씬은 Intro, Territory, Battle 셋 중의 하나로 Change된다.
			if (_currScene is scLoading == false)
			{
				// A loading scene is stored in _currScene but leaves _currGameSceneType alone, so
				// during a load it still names the last real scene, which becomes the previous
				// type on the next change.
				_currGameSceneType = GetSceneType(value);
			}
		}

		get
		{
			return _currScene;
		}
	}
	public eScene CurrSceneType { get { return GetSceneType(_currScene); } }

	/// <summary>
	/// 기본 정보 초기화 및 등록.
	/// </summary>
	private void InitScene(eScene scene, string name)
	{
		int com_value = (int)scene;
		// Out-of-range enum values are dropped silently, so a scene beyond the array's six slots
		// is never registered.
		if ( 0 <= com_value && com_value < _scenes.Length)
		{
			_scenes[com_value] = new SceneTypeData(scene, name);
		}
	}

	public SceneTypeData GetScene(eScene sceneType)
	{
		int value = (int)sceneType;
		if (value < 0 || _scenes.Length <= value)
			return null;

		SceneTypeData info = _scenes[value];
		// An empty slot and the slot registered for eScene.None both count as unregistered, so
		// every lookup with None returns null or false.
		if (info == null || info.SceneType == eScene.None)
			return null;

		return info;
	}

	public void PushSceneData(eScene sceneType, SceneData data)
	{
		if (data == null)
			return;

		SceneTypeData type = GetScene(sceneType);
		if (type == null)
			return;

		type.PushSceneData(data);
	}

	public SceneData PopSceneData(eScene sceneType)
	{
		SceneTypeData type = GetScene(sceneType);
		if (type == null)
			return null;

		return type.PopSceneData();
	}

	public SceneData PopSceneData(SceneBase scene)
	{
		SceneTypeData info = GetScene(GetSceneType(scene));
		if (info != null)
			return info.PopSceneData();

		return null;
	}
	
	public bool HasSceneData(eScene sceneType)
	{
		SceneTypeData type = GetScene(sceneType);
		if (type != null)
			return type.HasSceneData();

		return false;
	}

	public bool HasSceneData(SceneBase scene)
	{
		SceneTypeData info = GetScene(GetSceneType(scene));
		if (info != null)
			return info.HasSceneData();

		return false;
	}

	public bool HasSceneData(eScene sceneType, eSceneDataType dataType)
	{
		SceneTypeData type = GetScene(sceneType);
		if (type != null)
			return type.HasSceneData(dataType);

		return false;
	}

	public bool HasSceneData(SceneBase scene, eSceneDataType dataType)
	{
		SceneTypeData info = GetScene(GetSceneType(scene));
		if (info != null)
			return info.HasSceneData(dataType);

		return false;
	}

	public void ClearSceneData(eScene sceneType)
	{
		SceneTypeData type = GetScene(sceneType);
		if (type != null)
			type.CleanupSceneData();
	}

	public void ClearSceneData()
	{
		for (int i = 0; i < _scenes.Length; ++i) 
		{
			SceneTypeData type = _scenes[i];
			if (type != null)
				type.CleanupSceneData();
		}
	}

	// ---------------------------------------------------------------------------------------------
	// ns.ISingleton
	// ---------------------------------------------------------------------------------------------
	public override void OnCreate()
	{
		for (int i = 0; i < _scenes.Length; ++i)
			_scenes[i] = null;

		InitScene(eScene.None, string.Empty);
		InitScene(eScene.Intro, "scIntro");				// Intro.unity
		InitScene(eScene.Loading, "scLoading");			// Loading.unity
		InitScene(eScene.Territory, "scTerritory");		// Territory.unity
		InitScene(eScene.Battle, "scBattle");			// Battle.unity
		InitScene(eScene.Conquest, "scConquest");		 // Country.unity
	}

	/// <summary>
	/// Scene의 Type.
	/// </summary>
	public eScene GetSceneType(SceneBase scene)
	{
		// Tests concrete scene classes one by one; a null scene or any other SceneBase maps to
		// eScene.None.
		if (scene != null)
		{
			if (scene is scIntro)
				return eScene.Intro;

			if (scene is scLoading)
				return eScene.Loading;

			if (scene is scTerritory)
				return eScene.Territory;

			if (scene is scBattle)
				return eScene.Battle;

			if (scene is scConquest)
				return eScene.Conquest;
		}

		return eScene.None;
	}

	
	/// <summary>
	/// 씬 비동기 호출을 예약합니다.
	/// </summary>
	public void ChangeSceneAsync(eScene sceneType, SceneData data = null)
	{
		// 이미 예약된 경우를 제외하고 최후미에 예약됨.
		if ( _changeSceneCall != null || sceneType == eScene.None )
		{
			// Only the first reservation is kept; later calls are ignored until Update consumes
			// it, and data passed with an ignored call is never queued.
			return;
		}
		
		SceneTypeData type = GetScene(sceneType);
		if ( type == null )
		{
			return;
		}
		
		// ChangeScene()에서 데이터 꺼내는 거 때문에..
		if ( data != null )
		{
			// Queued now because the reservation stores only the scene, and Update's later
			// ChangeScene call passes no data.
			type.PushSceneData(data);
		}
		
		_changeSceneCall = type;
	}
	
	private bool ChangeScene(SceneTypeData scene, SceneData data = null)
	{
		if (scene != null && scene.SceneType != eScene.None)
			return ChangeScene(scene.SceneType, data);

		return false;
	}

	/// <summary>
	/// Change a scene by scene type.
	/// target씬으로 로딩씬을 넣으면 버그가 발생합니다.
	/// </summary>
	/// <param name="sceneType">Scene."None" is going to die.</param>
	public bool ChangeScene(eScene sceneType, SceneData data = null)
	{
		// 전투 씬에서 넘어 간다면 강제로 pvp 통신을 닫아 주자.
		if(_currScene is scBattle && sceneType == eScene.Territory)
		{
			// This runs before the busy checks, so the arena connection is switched off even when
			// the change below is refused.
			scBattle current_scene = _currScene as scBattle;
			if(current_scene._battleSceneInfo._battleMode == BattleMode.REALTIME_PVP)
			{
				GameServer.Instance.TcpNetWork.ArenaSet(false);
			}
		}

		// A pending reservation also blocks direct changes; Update clears _changeSceneCall before
		// calling ChangeScene so that its own call gets past this check.
		if (_busy || Application.isLoadingLevel || _changeSceneCall != null)
		{
			NSDebug.DebugLog("Scene manager is busy.");
			return false;
		}

		if ( sceneType == eScene.None )
		{
			NSDebug.DebugLog("Scene type was not specified.");
			return false;
		}

		SceneTypeData scene = GetScene(sceneType);
		if ( scene == null )
		{
			NSDebug.DebugLog(string.Format("[{0}] scene is not registered.", sceneType));
			return false;
		}

		if (data != null)
		{
			// Data is queued only after every check passes, so a refused call leaves the target's
			// queue unchanged.
			scene.PushSceneData(data);
		}
		
		ns.Single<MessageSender>.Instance.ClearHandler();
		// Recorded before loading so ChangePrevScene can come back here; the next type stays None
		// until LoadScene sets it.
		_prevGameSceneType = _currGameSceneType;
		_nextGameSceneType = eScene.None;

		UIManager.Instance.SceneExit();

		bool showLoadingScene = true;

		// The coroutine runs on the current scene's component, so CurrScene must already be set
		// when this is called.
		_currScene.StartCoroutine(LoadScene(sceneType, showLoadingScene));

		return true;
	}

	private IEnumerator LoadScene(eScene sceneType, bool showLoadingScene)
	{
		if ( showLoadingScene )
			_busy = true;
		yield return Resources.UnloadUnusedAssets();

		if ( showLoadingScene )
		{
			_busy = true;
			// With showLoadingScene always true, only the loading scene is loaded here, and the
			// target is kept in NextGameSceneType.
			_nextGameSceneType = sceneType;
			yield return Application.LoadLevelAsync(GetSceneName(eScene.Loading));
		}
		else
		{
			yield return Application.LoadLevelAsync(GetSceneName(sceneType));
		}
	}

	/// <summary>
	/// Change to previous scene.
	/// </summary>
	public bool ChangePrevScene()
	{
		// Refused while busy, while the loading scene is current, before the current scene has
		// loaded, or when there is no distinct previous scene, e.g. previous and current both
		// Territory.
		if ( _busy == false && _currScene != null && _currScene.IsSceneLoaded &&
				_currScene is scLoading == false &&
				_prevGameSceneType != eScene.None && _prevGameSceneType != _currGameSceneType)
		{
			return ChangeScene(_prevGameSceneType);
		}

		return false;
	}

	public void Reset()
	{
		// This is the only place _busy goes false, so after a load it stays true, blocking
		// ChangeScene, ChangePrevScene and reserved changes, until Reset is called.
		_busy = false;
		_nextGameSceneType = eScene.None;
	}

	public void Update()
	{
		// Polled on each call: a reserved change fires only once the manager is idle and Unity
		// reports no level loading.
		if ( _changeSceneCall != null &&
				_changeSceneCall.SceneType != eScene.None &&
				_busy == false &&
				Application.isLoadingLevel == false )
		{
			SceneTypeData c = _changeSceneCall;
			_changeSceneCall = null;
			ChangeScene(c);
		}
	}
}
