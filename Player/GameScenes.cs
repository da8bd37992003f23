using System;
using System.Collections.Generic;
using System.Linq;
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
		GamePrefabs.Register();
		PlayerHost.RegisterPrefab("Prefabs/Common/GameGlobal", BuildGameGlobal);
		PlayerHost.RegisterPrefab("Prefabs/Common/LoadingUI Root (2D)", go => PlayerHost.AddFilled<LoadingUI>(go));
		PlayerHost.RegisterScene(Intro, () => BuildScene<scIntro>(intro => intro._platformCalvalor.AddComponent<Platform_Calvalor>()));
		PlayerHost.RegisterScene(Loading, () => BuildScene<scLoading>(null));
		PlayerHost.RegisterScene(Territory, () => BuildScene<scTerritory>(BuildTerritory, typeof(StructureManager), typeof(TerritoryUIManager), typeof(TroopOrganizationInfo)));
		PlayerHost.RegisterScene(Battle, () => BuildScene<scBattle>(BuildBattle));
		PlayerHost.RegisterScene(Conquest, () => BuildScene<scConquest>(BuildConquest));
	}

	/// <summary>
	/// Runs frames until the game quits or maxFrames have run, tapping the screen when the intro waits for it as a
	/// player would (not through the account creation popup that covers it). Returns the frames run.
	/// </summary>
	public static int Play(int maxFrames)
	{
		int frames = 0;
		for (; frames < maxFrames && !PlayerHost.QuitRequested; frames++)
		{
			scIntro intro = UnityEngine.Object.FindObjectOfType(typeof(scIntro)) as scIntro;
			if (intro != null && intro.CurrentStep is GameStartStep && !intro.CurrentStep.IsBusy() && frames % 30 == 0 && UIManager.Instance.FindPopup(eUI.CreateAccount) == null)
				intro.OnTouchScreen();
			Step();
		}
		return frames;
	}

	/// <summary>
	/// Runs one frame. On the real network path a frame while a request is out takes a millisecond at least: the
	/// frames wait for the server as a player's do instead of running out before it answers.
	/// </summary>
	public static void Step()
	{
		PlayerHost.Step();
		if (!UseDummyServer && UIManager.Instance != null && UIManager.Instance.NetworkAccess_IsOpened())
			System.Threading.Thread.Sleep(1);
	}

	static void BuildGameGlobal(GameObject go)
	{
		PlayerHost.AddFilled<GameServer>(go)._useDummyServer = UseDummyServer;
		// The arena's network pieces that the code selects with _arenaUseTCP, on one object.
		GameGlobal global = go.AddComponent<GameGlobal>();
		global._p2pNetworkStuffObj = new GameObject("P2PNetworkStuff");
		global._p2pNetworkStuffObj.transform.parent = go.transform;
		global._p2pNetworkMgr = PlayerHost.AddFilled<P2PNetworkManager_TCP>(global._p2pNetworkStuffObj);
		global._p2pNetworkCom = PlayerHost.AddFilled<P2PNetworkCommunicator_TCP>(global._p2pNetworkStuffObj);
		global._userCmdCtrl = PlayerHost.AddFilled<UserCommandController_TCP>(global._p2pNetworkStuffObj);
		PlayerHost.AddFilled<DbManager>(go);
		go.AddComponent<TimeEventTimer>();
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
	/// The territory's buildings, one per building row, named after its type, under the structure manager's first
	/// layer: each a button with its art and its name sign; the package buttons. The scene's own dialogs start closed.
	/// </summary>
	static void BuildTerritory(scTerritory territory)
	{
		StructureManager structures = UnityEngine.Object.FindObjectOfType<StructureManager>();
		foreach (StructureInfo info in DbManager.Instance._data_TerritoryG._dataList)
		{
			GameObject building = new GameObject(((StruntureType)info.Index).ToString(), typeof(UIButton));
			building.transform.parent = structures._territoryObject_Layer1.transform;
			GamePrefabs.Child<UISprite>(building, "Art");
			GamePrefabs.Add<Structure>(building)._strType = (StruntureType)info.Index;
		}
		TerritoryUIManager ui = UnityEngine.Object.FindObjectOfType<TerritoryUIManager>();
		// The package buttons (the level-up package and the shop package) on the territory's interface.
		GamePrefabs.Child<PackageButtonUI>(ui.gameObject, "PackageButton");
		foreach (Component dialog in new Component[] { ui.arenaUI, ui.arenaRewardUI, ui.arenaMatchingUI, ui.contentsLockUI })
			GamePrefabs.AddParts(dialog);
		// The matching dialog closes itself in its Start; had it never started, its first opening would close it.
		foreach (Component dialog in new Component[] { ui.arenaUI, ui.arenaRewardUI, ui.contentsLockUI })
			dialog.gameObject.SetActive(false);
	}

	/// <summary>
	/// The conquest map: its image takes the map's touches, the tiles go under the area list from the left top
	/// corner, both at the map's origin, and the main camera (Unity's default, a perspective one) looks at it. With
	/// no touch device the map reads its press at screen point (0, 0) and depth 0, which such a camera turns into its
	/// own position: a press on the map lands on the area at the map's origin (the deployment's first cell).
	/// </summary>
	static void BuildConquest(scConquest conquest)
	{
		conquest._conquestMap._mapImage.gameObject.AddComponent<ConquestMapMouseEvent>();
		GameObject camera = new GameObject("Main Camera", typeof(Camera));
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3(0f, 0f, -10f);
	}

	/// <summary>
	/// The battle scene as it holds its parts: the battle settings of each mode, the battle manager with the facade of
	/// every battle part, and the battle interface panels, made once the scene object is current. The mode, both
	/// sides and the map come from the scene data that the code hands the scene and from the tables; the map rows'
	/// environment scenes are blank.
	/// </summary>
	static void BuildBattle(scBattle battle)
	{
		PlayerHost.RegisterPrefab("Prefabs/Battle/SinglePlayManager", go => go.AddComponent<SinglePlayScriptManager>());
		PlayerHost.RegisterPrefab("Prefabs/Battle/Unit", go =>
		{
			go.AddComponent<SphereCollider>();
			new GameObject("States", typeof(UnitStateManager)).transform.parent = go.transform;
			new GameObject("UIPos").transform.parent = go.transform;
		});
		// Each mode's battle settings, an asset of the scene.
		foreach (System.Reflection.FieldInfo settings in typeof(scBattleInfo).GetFields())
			if (typeof(ScriptableObject).IsAssignableFrom(settings.FieldType))
				settings.SetValue(battle._battleSceneInfo, ScriptableObject.CreateInstance(settings.FieldType));
		foreach (BattleMapInfo map in DbManager.Instance._data_battleMap._dataList)
			PlayerHost.RegisterScene("sc_" + map._environmentPrefab, () => { });
		// The tutorial battle's own map, where the units stand on the tiles its script points at, with the table maps' tile.
		battle._battleSceneInfo._info_TutorialBattle._mapInfo = new BattleMapInfo { _tiledMapAsset = Resources.Load<TextAsset>("TiledMap/battle_tutorial"),
			_materialList = DbManager.Instance._data_battleMap._dataList.First(map => map._materialList != null && map._materialList.Length > 0)._materialList,
			_borderMapInfo = new TiledMapInfo(), _environmentPrefab = "plain" };
		battle._singlePlayMgrPrefab = Resources.Load<GameObject>("Prefabs/Battle/SinglePlayManager");

		PlayerHost.RegisterPrefab("Prefabs/Battle/Tile", go => go.AddComponent<Tile>());
		new GameObject("SkillShowPanel");
		// The manager's parts, each its own object; the scene it runs in is not one of them.
		GameManager gameMgr = PlayerHost.CreateRoot("UnitManager", typeof(UnitManager)).AddComponent<GameManager>();
		foreach (System.Reflection.FieldInfo part in typeof(GameManager).GetFields())
			if (typeof(Component).IsAssignableFrom(part.FieldType) && part.FieldType != typeof(scBattle))
				part.SetValue(gameMgr, PlayerHost.CreateRoot(part.Name, part.FieldType).GetComponent(part.FieldType));
		gameMgr._tilePrefab = Resources.Load<GameObject>("Prefabs/Battle/Tile");
		PlayerHost.RegisterPrefab("Prefabs/Battle/BuffItem", go => go.AddComponent<BuffItem>());
		PlayerHost.RegisterPrefab("Prefabs/scBattle/BuffItem/herb", go => { });
		gameMgr._facade._MapItemManager._buffItemPrefab = Resources.Load<GameObject>("Prefabs/Battle/BuffItem");
		PlayerHost.RegisterPrefab("Prefabs/Battle/Fx", go => go.AddComponent<ParticleSystem>());
		// The effect bundle's prefabs, blank placeholders.
		foreach (EffectInfo effect in BundleManager.Inst.Load("EffectTable", typeof(EffectTable)) is EffectTable table ? table._effectList : new EffectInfo[0])
			PlayerHost.RegisterPrefab("bd_effect/" + effect.name, go => go.AddComponent<ParticleSystem>());
		GameObject fx = Resources.Load<GameObject>("Prefabs/Battle/Fx");
		gameMgr._unitSelectionRing._prefab = gameMgr._unitSelectionRingEnemy._prefab = fx;
		gameMgr._targetEffectMgr._targetEffPrefab = gameMgr._targetEffectMgr_skill1._targetEffPrefab = gameMgr._targetEffectMgr_skill2._targetEffPrefab = fx;
		BattleObjectSelector selector = gameMgr._facade._BattleObjectSelector;
		selector._select_fx_prefab_tile = selector._select_fx_prefab_ally = selector._select_fx_prefab_enemy = selector._select_fx_prefab_enemy_attack = fx;
		gameMgr._facade._DropPlaceSelector._select_fx_prefab = gameMgr._facade._BattleObjectSelector_InstantBuff._select_fx_prefab_buff = fx;
		gameMgr._facade._BattleParam._encounterCamSettingList = new[] {
			new EncounterCameraSetting { _id = "normal_attack", _focus = EncounterCameraFocus.BATTLE_CENTER, _zoom_end = 4.5f, _zoom_speed = 10f },
			new EncounterCameraSetting { _id = "skill_attack", _focus = EncounterCameraFocus.TARGET, _zoom_end = 4.5f, _zoom_speed = 10f } };
		gameMgr._facade._BattleParam._cameraShakeSettingList = new[] { new CameraShakeSetting { _id = "normal_attack" }, new CameraShakeSetting { _id = "skill_attack" } };
		// A real-time battle's turns, each skipped after the setting's default time.
		gameMgr._facade._BattleParam._p2pBattleSetting._turnSkipTimeList = new List<float>();
		gameMgr._battleCamCtrl.gameObject.AddComponent<Camera>();
		PlayerHost.RegisterPrefab("Prefabs/Battle/SkillRadiusTile", go => go.AddComponent<SkillRadiusTile>());
		gameMgr._skillRadius._radiusTilePrefab = gameMgr._skillRadiusSimple._radiusTilePrefab = Resources.Load<GameObject>("Prefabs/Battle/SkillRadiusTile");
		foreach (Type camState in new[] { typeof(BattleCamState_Focusing), typeof(BattleCamState_Scroll), typeof(BattleCamState_Zoom), typeof(BattleCamState_Idle) })
			gameMgr._battleCamCtrl.gameObject.AddComponent(camState);
		gameMgr._battleInfo = new BattleInfo();
		gameMgr._battleInfo._player1Info = new PlayerInfo();
		gameMgr._battleInfo._player2Info = new PlayerInfo();
		gameMgr._battleInfo._unitPrefab = Resources.Load<GameObject>("Prefabs/Battle/Unit");
		Type[] panels = { typeof(ControlUI), typeof(ElementalUI), null, typeof(UnitUI), null, typeof(TurnUI), null, null, null, typeof(MissionInfoPanel), null, typeof(SkillInfoPanel),
			typeof(SkillInfoPanel), null, null, typeof(TurnCountUI), null, null, typeof(AutoButtonUI), null, null, null, typeof(PauseMenuPanel),
			typeof(BattleResultPanel), null, typeof(BattleSimulationUI), typeof(HeroDetailInfoPanel) };
		BattleUI battleUI = gameMgr._facade._BattleUI;
		battleUI._uiCamTransform.gameObject.AddComponent<Camera>();
		GamePrefabs.Add<HeroDialogueUI>(battleUI._dialogueUI_Pefab);
		List<BattleUI_Element> uiList = (List<BattleUI_Element>)typeof(BattleUI).GetField("_uiList", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(battleUI);
		PlayerHost.RegisterPrefab("Prefabs/Battle/UnitInfoUI", go => PlayerHost.AddFilled<UnitInfoUI>(go));
		PlayerHost.RegisterPrefab("Prefabs/Battle/HeroSlotUI", go => PlayerHost.AddFilled<UIWidget>(PlayerHost.AddFilled<HeroSlotUI>(go)._nextDispObj));
		PlayerHost.RegisterPrefab("Prefabs/Battle/UnitInfoPanel_Me", go => FillHpBars(PlayerHost.AddFilled<UserUnitInfoPanel>(go)));
		PlayerHost.RegisterPrefab("Prefabs/Battle/UnitInfoPanel_Enemy", go => FillHpBars(PlayerHost.AddFilled<EnemyUnitInfoPanel>(go)));
		battleUI._uiPrefabList.Add(new UIPrefabLoadInfo { _uiId = BattleUI_ID.UNIT_INFO_PANEL_ME, _prefab = Resources.Load<GameObject>("Prefabs/Battle/UnitInfoPanel_Me") });
		battleUI._uiPrefabList.Add(new UIPrefabLoadInfo { _uiId = BattleUI_ID.UNIT_INFO_PANEL_ENEMY, _prefab = Resources.Load<GameObject>("Prefabs/Battle/UnitInfoPanel_Enemy") });
		ControlUI controlUI = null;
		for (int i = 0; i < (int)BattleUI_ID.COUNT; i++)
		{
			GameObject panel = i < panels.Length && panels[i] != null ? PlayerHost.CreateRoot(((BattleUI_ID)i).ToString(), panels[i]) : null;
			if (panel != null)
				panel.transform.parent = battleUI.transform;
			uiList.Add(panel != null ? panel.GetComponent<BattleUI_Element>() : null);
			controlUI = controlUI ?? (panel != null ? panel.GetComponent<ControlUI>() : null);
			if (panel != null && panel.GetComponent<UnitUI>() != null)
				panel.GetComponent<UnitUI>()._unitInfoUIPrefabs = Resources.Load<GameObject>("Prefabs/Battle/UnitInfoUI");
			if (panel != null && panel.GetComponent<AutoButtonUI>() != null)
				panel.GetComponent<AutoButtonUI>()._fx.SetActive(false);
			if (panel != null && panel.GetComponent<TurnUI>() != null)
				panel.GetComponent<TurnUI>().CharImaPre = Resources.Load<GameObject>("Prefabs/Battle/HeroSlotUI");
		}
		// The pause menu is also the option panel that BattleUI resumes the battle with.
		uiList[(int)BattleUI_ID.OPTION_PANEL] = uiList[(int)BattleUI_ID.PAUSE_MENU_PANEL];
		// The turn count is also the panel that BattleUI tells of each turn's entry.
		uiList[(int)BattleUI_ID.TURN_EVENT_UI] = uiList[(int)BattleUI_ID.TURNCOUNT_UI];
		BuildPauseAndResult((PauseMenuPanel)uiList[(int)BattleUI_ID.PAUSE_MENU_PANEL], (BattleResultPanel)uiList[(int)BattleUI_ID.BATTLE_RESULT_PANEL]);
		// The buttons in ControlUI's order, each named for what it does (a tap is UIEventTrigger.OnClick on it).
		string[] buttons = { "Skill1", "Skill2", "CancelTargeting", "Auto", "EndTurn", "Cancel", "NormalAttack" };
		controlUI._buttonList = new ControlButtonUI[buttons.Length];
		for (int i = 0; i < controlUI._buttonList.Length; i++)
		{
			Type button = i == ControlUI.SKILL1 || i == ControlUI.SKILL2 || i == ControlUI.NORMAL_ATTACK_BUTTON ? typeof(SkillButtonUI) : typeof(ControlButtonUI);
			controlUI._buttonList[i] = (ControlButtonUI)PlayerHost.CreateRoot(buttons[i], button).GetComponent(button);
			controlUI._buttonList[i].transform.parent = controlUI.transform;
		}
	}

	/// <summary>
	/// The pause button that opens the pause menu, and the result panel: both shown only when needed, the result's
	/// animation (its controller from the bundle) handing over to the card round, whose cards turn over on a tap.
	/// </summary>
	static void BuildPauseAndResult(PauseMenuPanel pause, BattleResultPanel result)
	{
		pause._showOnlyIfNeeded = result._showOnlyIfNeeded = true;
		GameObject pauseButton = new GameObject("Pause");
		pauseButton.transform.parent = BattleUI.Instance.transform;
		pauseButton.AddComponent<UIEventTrigger>().onClick.Add(new EventDelegate(pause, "OnBattlePause"));

		BattleReward_CardSelect cards = result._cardSelect;
		result._animator = cards.gameObject.AddComponent<Animator>();
		result._animator.runtimeAnimatorController = BundleManager.Inst.Load("battle_result", typeof(RuntimeAnimatorController)) as RuntimeAnimatorController;
		cards._acquisitionUIList = GamePrefabs.Children<BattleRewardCardAcquisionUI>(cards._selectCardObj, "Card", 3);
		foreach (BattleRewardCardAcquisionUI card in cards._acquisitionUIList)
		{
			card._back.name = card.name;
			EventDelegate pick = new EventDelegate(cards, "On_SelectCard");
			pick.parameters[0] = new EventDelegate.Parameter(card._back, null);
			card._back.AddComponent<UIEventTrigger>().onClick.Add(pick);
		}
	}

	static void FillHpBars(UnitInfoPanel panel)
	{
		foreach (UISlider bar in new[] { panel._hpBar, panel._hpBar2 })
			bar.foregroundWidget = PlayerHost.AddFilled<UISprite>(bar.foregroundWidget.gameObject);
		BuffIconUI icon = panel._buffIconPanel._iconUI;
		GameObject toolTip = new GameObject("ToolTip");
		toolTip.transform.parent = icon.transform;
		icon._toolTip = PlayerHost.AddFilled<BuffIconToolTip>(toolTip);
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
