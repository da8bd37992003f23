using System;
using UnityEngine;

/// <summary>
/// The scenes as Unity would load them: each builder creates the scene's root objects with their serialized
/// references filled, and the GameGlobal prefab that the first scene instantiates holds the managers that last the
/// whole run.
/// </summary>
public static class GameScenes
{
	public const string Intro = "scIntro";
	public const string Loading = "scLoading";
	public const string Territory = "scTerritory";
	public const string Battle = "scBattle";
	public const string Conquest = "scConquest";

	/// <summary>True: the offline server (HttpRequest_Dummy) answers every request.</summary>
	public static bool UseDummyServer = true;

	public static void Register()
	{
		ClientData.CdnUrlSetting = new Uri(System.IO.Path.Combine(PlayerHost.DataPath, "CDN")).AbsoluteUri;
		ZalvanorSignIn.Register();
		PlayerHost.RegisterPrefab("Prefabs/Common/GameGlobal", BuildGameGlobal);
		PlayerHost.RegisterPrefab("Prefabs/Common/LoadingUI Root (2D)", go => PlayerHost.AddFilled<LoadingUI>(go));
		PlayerHost.RegisterScene(Intro, () => BuildScene<scIntro>(intro => intro._platformCalvalor.AddComponent<Platform_Calvalor>()));
		PlayerHost.RegisterScene(Loading, () => BuildScene<scLoading>(null));
		PlayerHost.RegisterScene(Territory, () => BuildScene<scTerritory>(null, typeof(StructureManager), typeof(TerritoryUIManager)));
		PlayerHost.RegisterScene(Battle, () => BuildScene<scBattle>(null));
		PlayerHost.RegisterScene(Conquest, () => BuildScene<scConquest>(null));
	}

	/// <summary>
	/// Runs frames until the game quits or maxFrames have run, tapping the screen when the intro waits for it as a
	/// player would. Returns the frames run.
	/// </summary>
	public static int Play(int maxFrames)
	{
		int frames = 0;
		for (; frames < maxFrames && !PlayerHost.QuitRequested; frames++)
		{
			scIntro intro = UnityEngine.Object.FindObjectOfType(typeof(scIntro)) as scIntro;
			if (intro != null && intro.CurrentStep is GameStartStep && !intro.CurrentStep.IsBusy() && frames % 30 == 0)
				intro.OnTouchScreen();
			PlayerHost.Step();
		}
		return frames;
	}

	static void BuildGameGlobal(GameObject go)
	{
		PlayerHost.AddFilled<GameServer>(go)._useDummyServer = UseDummyServer;
		PlayerHost.AddFilled<GameGlobal>(go);
		PlayerHost.AddFilled<DbManager>(go);
		BundleManager bundles = PlayerHost.AddFilled<BundleManager>(go);
		bundles._bundleLoader._bundleTableLocal = Resources.Load<TextAsset>("BundleTable");
		bundles._atlasMatTable = ScriptableObject.CreateInstance<AtlasMaterialTable>();
		SoundManager sound = PlayerHost.AddFilled<SoundManager>(go);
		sound._effectSound = new Channel[SoundManager.MaxChannel];
		for (int i = 0; i < sound._effectSound.Length; i++)
			sound._effectSound[i] = new Channel { _audioSrc = go.AddComponent<AudioSource>() };
		PlayerHost.AddFilled<UIManager>(go);
	}

	/// <summary>
	/// The scene's other objects, its interface root with the camera, then the scene's own object, set up whole
	/// before it wakes as a loaded scene's objects are.
	/// </summary>
	static void BuildScene<T>(Action<T> setUp, params Type[] sceneObjects) where T : SceneBase
	{
		foreach (Type type in sceneObjects)
			PlayerHost.CreateRoot(type.Name, type);

		GameObject uiRoot = PlayerHost.CreateRoot("UI Root", typeof(UIRoot));
		GameObject uiCamera = new GameObject("Camera");
		uiCamera.transform.parent = uiRoot.transform;
		uiCamera.AddComponent<Camera>();
		uiCamera.AddComponent<UICamera>();

		GameObject root = new GameObject(typeof(T).Name);
		root.SetActive(false);
		T scene = PlayerHost.AddFilled<T>(root);
		if (setUp != null)
			setUp(scene);
		root.SetActive(true);
	}
}
