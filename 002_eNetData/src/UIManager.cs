/*
 * Keeps one scene-wide manager for the NGUI interface. It maps each eUI id to a Resources prefab
 * path and, when a scene is entered, builds a set of screen anchors under the UI camera. It then
 * creates windows on those anchors in two groups: dialogs, held in a dictionary keyed by their ID
 * and only hidden when closed, and popups, held in a list and destroyed when closed. Update drives
 * the per-frame logic of every window and the single item tooltip. The manager also runs the
 * network-busy indicator, the touch blocker, line and notice messages, the echo of chat traffic,
 * an hourly client version check, and a logout after a long app pause. The Instance getter calls
 * Initialize. SceneEnter must run before anything that needs an anchor. IsReady, which this class
 * only ever sets to false, gates window creation and the per-frame updates.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using eNetData.Common;
using ns;

public class UIManager : MonoBehaviour
{
	#region singleton
	/// <summary>
	/// Filled lazily by the Instance getter. It stays null until a UIManager exists in the loaded
	/// scene.
	/// </summary>
	static private UIManager _instance = null;
	
	#endregion
	
	/// <summary>
	/// Loaded once in Initialize. CreateNetworkAccessUI instantiates a new copy on each SceneEnter.
	/// </summary>
	private GameObject _netAccessPrefab = null;
	/// <summary>
	/// Loaded once in Initialize. CreateTouchProtector instantiates a new copy on each SceneEnter.
	/// </summary>
	private GameObject _touchProtectorPrefab = null;
	
	/// <summary>
	/// Taken from UICamera.mainCamera in SceneEnter. Every anchor is parented to it.
	/// InitializeElements also reads it, so that method must run after SceneEnter.
	/// </summary>
	private Camera _uiCamera = null;
	/// <summary>
	/// The nine layout anchors below are created by SceneEnter at z -50 and looked up through
	/// GetAnchor by eUIAnchor value.
	/// </summary>
	private UIAnchor _centerAnchor = null;
	private UIAnchor _topAnchor = null;
	private UIAnchor _bottomAnchor = null;
	private UIAnchor _leftAnchor = null;
	private UIAnchor _rightAnchor = null;
	
	private UIAnchor _leftTopAnchor = null;
	private UIAnchor _leftBottomAnchor = null;
	private UIAnchor _rightTopAnchor = null;
	private UIAnchor _rightBottomAnchor = null;

	/// <summary>
	/// A separate centred anchor at z -80, nearer the camera than the layout anchors. Both the
	/// network access indicator and the touch protector are parented to it.
	/// </summary>
	private UIAnchor _networkAccessAnchor = null;
	/// <summary>
	/// The component from the current scene's network access instance. It is null when the prefab
	/// or its anchor is missing, and then every NetworkAccess_ method does nothing.
	/// </summary>
	private NetworkAccess _networkAccess = null;
	private GameObject _touchProtector = null;
	
	/// <summary>
	/// A table from eUI id to prefab path, filled once by SetupUIPrefabs. It is never cleared, so
	/// it survives scene changes.
	/// </summary>
	private Dictionary<eUI, UIPrefab> _prefabs = new Dictionary<eUI, UIPrefab>();
    /// <summary>
    /// Windows kept per scene and keyed by their ID. Dictionary.Add throws on a duplicate key, so
    /// at most one dialog can exist per eUI id. Clear empties the table.
    /// </summary>
    private Dictionary<eUI, wUIDialog> _dialogs = new Dictionary<eUI, wUIDialog>();
    /// <summary>
    /// Popups in creation order. FindPopup returns the earliest match, so when several share an id,
    /// lookups by id always reach the oldest one.
    /// </summary>
    private List<wUIDialog> _popups = new List<wUIDialog>();
	
	/// <summary>
	/// Created with the manager and not reassigned anywhere in this class. Initialize gives it its
	/// prefabs and SceneEnter gives it the centre anchor.
	/// </summary>
	private LineMessageManager _lineMessage = new LineMessageManager();
	
	/// <summary>
	/// At most one tooltip is live at a time. Each ShowItemTooltip closes the previous one before
	/// storing the new one.
	/// </summary>
	private wUITooltip _tooltip = null;
	/// <summary>
	/// Holds realtimeSinceStartup at the moment the app was paused. Zero means there is no pause to
	/// measure.
	/// </summary>
	private float _pausedTime = 0.0f;
	private bool _checkPausedTime = false;

	//--------------------------------------------------------------------------------
	// Monobehavior callbacks
	//--------------------------------------------------------------------------------
	private void Update()
	{
        // Windows are only ticked while the manager is ready, no level is loading and the scene
        // manager is not busy. The pause check below runs whatever the state.
        if (IsReady == true && Application.isLoadingLevel == false && ns.Single<SceneManager>.Instance.IsBusy == false)
        {
            // The loop walks a copy of the popup list, so a popup that opens or closes popups
            // inside its UpdateFrame does not break the enumeration. Dialogs are walked directly
            // from the dictionary.
            wUIDialog[] ary = _popups.ToArray();
            foreach (wUIDialog ui in ary)
            {
                ui.UpdateFrame();
            }

            foreach (var ui in _dialogs)
            {
                ui.Value.UpdateFrame();
            }

            if (_tooltip != null)
            {
                _tooltip.UpdateFrame();
                // The tooltip is dismissed on any left mouse release, wherever it lands, or when
                // the tooltip itself reports IsClose.
                if (Input.GetMouseButtonUp(0) || _tooltip.IsClose)
                {
                    CloseTooltip();
                }
            }
        }

		// Runs once, on the first frame after a resume flagged by OnApplicationPause.
		if (_checkPausedTime)
		{
			if (_pausedTime > 0.0f)
			{
				// Example: paused at 100 s and resumed at 450 s gives 350 s. That is at least 300,
				// so the player is logged out, unless the intro scene is current.
				float pausedtime = Time.realtimeSinceStartup - _pausedTime;
				if (pausedtime >= 300f) 	// 5분 이상 일때 로그아웃 시킨다.
				{
					SceneBase sceneBase = ns.Single<SceneManager>.Instance.CurrScene;
					// A null current scene also triggers the logout. Only the intro scene is
					// exempt.
					if (sceneBase == null || (sceneBase as scIntro) == null)
					{
						GameServer.Instance.OnLogout();
					}
				}
			}

			// Clearing both values makes the check happen once per resume.
			_pausedTime = 0.0f;
			_checkPausedTime = false;
		}
	}

	// Focus change
	private bool bPaused = true;
	/// <summary>
	/// bPaused starts true, so the first resume without a prior pause sets the flag while
	/// _pausedTime is still 0. Update then skips the logout because it requires _pausedTime &gt; 0.
	/// </summary>
	private void OnApplicationPause(bool paused)
	{
		if (paused == true)
		{
			bPaused = true;
			_pausedTime = Time.realtimeSinceStartup;
			_checkPausedTime = false;
		}
		else
		{
			if (bPaused) 
			{
				bPaused = false;
				_checkPausedTime = true;
			}
		}
	}
	
	//--------------------------------------------------------------------------------
	// methods
	//--------------------------------------------------------------------------------
	
	private bool _bShowChatMessage = true;
	/// <summary>
	/// When false, Chat_ContentsMessage, Chat_ChatMessage and Chat_GuildMessage do not echo
	/// incoming messages as line messages. The chat window still gets them.
	/// </summary>
	public bool ShowChatMessage
	{
		get{ return _bShowChatMessage; }
		set{ _bShowChatMessage = value; }
	}
	public static UIManager Instance
	{
		get {
			// The lookup runs on each access until a manager is found. Initialize runs only on the
			// access that first finds one. If none is found, an error is logged and null is
			// returned.
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(UIManager)) as UIManager;
				if (_instance != null)
				{
					_instance.Initialize();
				}
				else
				{
					NSDebug.DebugLog("ERROR: Can't find the UI Manager");
				}
			}
			return _instance;
		}
	}
	
	private bool _isReady = false;
	
	public bool IsReady { get{ return _isReady; } set{ _isReady = value; } }
	
    /// <summary>
    /// Drops every per-scene reference and empties both registries without destroying objects.
    /// Scene teardown takes care of the GameObjects. IsReady goes false, so window creation and
    /// Update ticking stop until the flag is set again.
    /// </summary>
    public void Clear()
    {
        _isReady = false;
        _uiCamera = null;

        _centerAnchor = null;
        _topAnchor = null;
        _bottomAnchor = null;
        _leftTopAnchor = null;
        _leftBottomAnchor = null;
        _rightTopAnchor = null;
        _rightBottomAnchor = null;

        _networkAccessAnchor = null;
        _tooltip = null;

        // Dialogs are forgotten rather than destroyed. Those placed in the next scene are
        // registered again by SceneEnter.
        _dialogs.Clear();
        _popups.Clear();

        _lineMessage.Clear();
    }

	/// <summary>
	/// The prefab table is guarded by its count, so a repeat call does not add entries twice. Each
	/// call does, however, start one more ClientVersionChecker coroutine.
	/// </summary>
	public void Initialize()
	{
		SetupUIPrefabs();
		
		GameObject pfNetAccess = null;
		GameObject pfTouchProtector = null;
		GameObject pfLineMessage = null;
		GameObject pfLineMessageNotice = null;
		
		// A failed load only logs. The field stays null, and CreateNetworkAccessUI or
		// CreateTouchProtector then returns null.
		LoadPrefab<GameObject>("Prefabs/NGUI_Prefabs/NetworkAccess", out pfNetAccess);
		LoadPrefab<GameObject>("Prefabs/NGUI_Prefabs/TouchProtector", out pfTouchProtector);
		LoadPrefab<GameObject>("Prefabs/NGUI_Prefabs/LineMessage_Common", out pfLineMessage);
		LoadPrefab<GameObject>("Prefabs/NGUI_Prefabs/LineMessage_Notice", out pfLineMessageNotice);
		
		_netAccessPrefab = pfNetAccess;
		_touchProtectorPrefab = pfTouchProtector;
		
		// The line message manager receives its two prefabs here but no anchor. SceneEnter
		// supplies the anchor through Setup.
		_lineMessage.Initialize(pfLineMessage, pfLineMessageNotice);

		StartCoroutine(ClientVersionChecker());
	}
	
	public UIAnchor GetAnchor(eUIAnchor anchorType)
	{
		// Any value not listed falls through to the centre anchor.
		switch (anchorType)
		{
		case eUIAnchor.Center:
			return _centerAnchor;
		case eUIAnchor.Bottom:
			return _bottomAnchor;
		case eUIAnchor.TopLeft:
			return _leftTopAnchor;
		case eUIAnchor.BottomLeft:
			return _leftBottomAnchor;
		case eUIAnchor.TopRight:
			return _rightTopAnchor;
		case eUIAnchor.BottomRight:
			return _rightBottomAnchor;
			
		case eUIAnchor.Top:
			return _topAnchor;
		case eUIAnchor.Left:
			return _leftAnchor;
		case eUIAnchor.Right:
			return _rightAnchor;
		}

		return _centerAnchor;
	}
	
	#region private methods
	
	private void	LoadPrefab<T>(string path, out T prefab) where T : class
	{
		// The as-cast gives null both for a missing resource and for an asset of another type.
		// Both cases log the path.
		prefab = Resources.Load(path) as T;
		if (prefab == null)
		{
			NSDebug.DebugLog(string.Format("ERROR: Can't load [{0}] prefab.", path));
		}
	}
	
	private GameObject	GetPrefab(eUI uiType)
	{
        try
        {
            UIPrefab info = null;

            // An id missing from the table returns null. Callers such as CreateDialog and
            // CreatePopup then return null instead of creating anything.
            if (_prefabs.TryGetValue(uiType, out info))
            {
                return info.Prefab;
            }
        }
        catch (System.Exception)
        {
        }

        return null;
	}
	
	private void SetupUIPrefabs()
	{
		// The table is built only once per manager. Dictionary.Add would throw if an id were added
		// a second time.
		if (_prefabs.Count > 0)
			return;
		
		_prefabs.Add(eUI.Console, new UIPrefab("Prefabs/NGUI_Prefabs/ConsolePrefab"));
		_prefabs.Add(eUI.MessageBox1, new UIPrefab("Prefabs/NGUI_Prefabs/MessageBox1"));
		_prefabs.Add(eUI.MessageBox2, new UIPrefab("Prefabs/NGUI_Prefabs/MessageBox2"));
		_prefabs.Add(eUI.MessageBoxWithSprite, new UIPrefab("Prefabs/NGUI_Prefabs/MessageBoxWithSprite"));
		_prefabs.Add(eUI.MessageBoxWithProgress, new UIPrefab("Prefabs/NGUI_Prefabs/MessageBoxWithProgress"));
		_prefabs.Add(eUI.MessageBoxAmount, new UIPrefab("Prefabs/NGUI_Prefabs/MessageBoxAmount"));

		_prefabs.Add(eUI.ItemTooltip, new UIPrefab("Prefabs/NGUI_Prefabs/ItemTooltip"));
		
		_prefabs.Add(eUI.GameOption, new UIPrefab("Prefabs/NGUI_Prefabs/GameOptionUI"));
		_prefabs.Add(eUI.BattleOption, new UIPrefab("Prefabs/NGUI_Prefabs/BattleOptionUI"));
		_prefabs.Add(eUI.Language, new UIPrefab("Prefabs/NGUI_Prefabs/LanguageUI"));

        _prefabs.Add(eUI.MenuBar, new UIPrefab("Prefabs/NGUI_Prefabs/MenuBar"));

        _prefabs.Add(eUI.UserInfo, new UIPrefab("Prefabs/NGUI_Prefabs/UserInfoUI"));
		
		_prefabs.Add(eUI.HeroInventory, new UIPrefab("Prefabs/NGUI_Prefabs/HeroInventoryUI"));
		_prefabs.Add(eUI.ItemInventory, new UIPrefab("Prefabs/NGUI_Prefabs/ItemInventoryUI"));
		_prefabs.Add(eUI.ItemInfuse, new UIPrefab("Prefabs/NGUI_Prefabs/ItemInfuseUI"));
		_prefabs.Add(eUI.PromotionItem, new UIPrefab("Prefabs/NGUI_Prefabs/ItemUpgradeUI"));
		_prefabs.Add(eUI.CompositeItem, new UIPrefab("Prefabs/NGUI_Prefabs/ItemComposeUI"));
		_prefabs.Add(eUI.ItemInfuseResult, new UIPrefab("Prefabs/NGUI_Prefabs/ItemInfoUI"));
		_prefabs.Add(eUI.ItemEquipment, new UIPrefab("Prefabs/NGUI_Prefabs/ItemEquipmentUI"));
		_prefabs.Add(eUI.ItemEquipmentConfirm, new UIPrefab("Prefabs/NGUI_Prefabs/ItemEquipmentConfirmUI"));
		_prefabs.Add(eUI.ItemEquipmentTakeOff, new UIPrefab("Prefabs/NGUI_Prefabs/ItemEquipmentTakeOffUI"));
		
		_prefabs.Add(eUI.SetBuff, new UIPrefab("Prefabs/NGUI_Prefabs/SetBuffUI"));
		
		_prefabs.Add(eUI.Post, new UIPrefab("Prefabs/NGUI_Prefabs/PostWindow"));
		_prefabs.Add(eUI.Achievement, new UIPrefab("Prefabs/NGUI_Prefabs/AchievementWindow"));
		_prefabs.Add(eUI.Quit, new UIPrefab("Prefabs/NGUI_Prefabs/QuitDialog"));
		
		_prefabs.Add(eUI.HeroInfo, new UIPrefab("Prefabs/NGUI_Prefabs/HeroInfoUI"));
		_prefabs.Add(eUI.HeroGradeUp, new UIPrefab("Prefabs/NGUI_Prefabs/HeroGradeUpUI"));
		_prefabs.Add(eUI.HeroEnchant, new UIPrefab("Prefabs/NGUI_Prefabs/HeroEnchantUI"));
		_prefabs.Add(eUI.TargetHeroInfo, new UIPrefab("Prefabs/NGUI_Prefabs/TargetHeroInfoUI"));

		_prefabs.Add(eUI.Coupon, new UIPrefab("Prefabs/NGUI_Prefabs/CouponUI"));
		_prefabs.Add(eUI.Attendance, new UIPrefab("Prefabs/NGUI_Prefabs/AttendanceUI"));
        _prefabs.Add(eUI.SpecialAttendance, new UIPrefab("Prefabs/NGUI_Prefabs/SpecialAttendanceUI"));
        _prefabs.Add(eUI.SpecialAttendanceButton, new UIPrefab("Prefabs/NGUI_Prefabs/SpecialAttendanceButtonUI"));
        

        _prefabs.Add(eUI.ItemNavi, new UIPrefab("Prefabs/NGUI_Prefabs/ItemNaviUI"));

        _prefabs.Add(eUI.HeroPersuade, new UIPrefab("Prefabs/NGUI_Prefabs/HeroPersuadeUI"));

		_prefabs.Add(eUI.UserLevelUpEffect,				new UIPrefab("Prefabs/NGUI_Prefabs/UserLevelUpUI"));
		_prefabs.Add(eUI.HeroEnchantEffect,				new UIPrefab("Prefabs/NGUI_Prefabs/HeroEnchantEffectUI"));
		_prefabs.Add(eUI.HeroGradeUpEffect,				new UIPrefab("Prefabs/NGUI_Prefabs/HeroGradeUpEffectUI"));
		_prefabs.Add(eUI.HeroSummonEffect,				new UIPrefab("Prefabs/NGUI_Prefabs/HeroSummonEffectUI"));

		_prefabs.Add(eUI.Chat,							new UIPrefab("Prefabs/NGUI_Prefabs/Chat_Window"));
		_prefabs.Add(eUI.ChatUserInfo,					new UIPrefab("Prefabs/NGUI_Prefabs/ChatUI_UserInfo"));
		
		_prefabs.Add(eUI.AdventureDungeon,				new UIPrefab("Prefabs/scTerritory/UI/SelectAdventureUI"));
		_prefabs.Add(eUI.DayOfWeekDungeon,				new UIPrefab("Prefabs/scTerritory/UI/SelectDayOfWeekUI"));
		_prefabs.Add(eUI.DungeonDetailInfo,				new UIPrefab("Prefabs/scTerritory/UI/DungeonUIDetailInfo"));
		_prefabs.Add(eUI.TroopOrganization,				new UIPrefab("Prefabs/scTerritory/UI/SetAdventureDeckUI"));
		_prefabs.Add(eUI.ImmediatelyClearResult,		new UIPrefab("Prefabs/scTerritory/UI/ImmediatelyClearResultUI"));
		_prefabs.Add(eUI.HeroPosInfo,					new UIPrefab("Prefabs/scTerritory/UI/HeroPosInfoUI"));
		
		_prefabs.Add(eUI.Arena,							new UIPrefab("Prefabs/scTerritory/UI/Arena/ArenaUI"));
		_prefabs.Add(eUI.SelectArena,					new UIPrefab("Prefabs/scTerritory/UI/Arena/SelectArenaUI"));
		_prefabs.Add(eUI.ArenaFriendlyMatch,			new UIPrefab("Prefabs/scTerritory/UI/Arena/ArenaFriendlyMatchUI"));
		_prefabs.Add(eUI.UserDetailUIArena,				new UIPrefab("Prefabs/scTerritory/UI/UserDetailInfo_Arena"));
		
		// 튜토리얼
		_prefabs.Add(eUI.Tutorial, new UIPrefab("Prefabs/NGUI_Prefabs/TutorialUI"));
		
		// 상점
		_prefabs.Add(eUI.CashShop, new UIPrefab("Prefabs/NGUI_Prefabs/ShopMain"));
		_prefabs.Add(eUI.CashShopItem, new UIPrefab("Prefabs/NGUI_Prefabs/Cells"));
		
		// 미션
		_prefabs.Add(eUI.Mission, new UIPrefab("Prefabs/NGUI_Prefabs/MissionUI"));
		_prefabs.Add(eUI.MissionAchieve, new UIPrefab("Prefabs/NGUI_Prefabs/MissionAchieveUI_new"));
        _prefabs.Add(eUI.MissionEvent, new UIPrefab("Prefabs/NGUI_Prefabs/MissionEventUI"));

		// 소켓
		_prefabs.Add(eUI.SocketStoneMain,		new UIPrefab("Prefabs/NGUI_Prefabs/SocketStoneMainUI"));
		_prefabs.Add(eUI.SocketStoneCollect,	new UIPrefab("Prefabs/NGUI_Prefabs/SocketStoneCollectUI"));

		_prefabs.Add(eUI.SocketCollectReserve, 	new UIPrefab("Prefabs/NGUI_Prefabs/SocketCollectReserveUI"));
		_prefabs.Add(eUI.SocketCollectReserveItem, 	new UIPrefab("Prefabs/NGUI_Prefabs/SocketCollectReserveItem"));

		_prefabs.Add(eUI.SocketUpgrade, 	new UIPrefab("Prefabs/NGUI_Prefabs/SocketUpgradeUI"));

		_prefabs.Add(eUI.SocketDicItem, new UIPrefab("Prefabs/NGUI_Prefabs/SocketDicItem"));

		// 튜토리얼 2차
		_prefabs.Add(eUI.Friend, new UIPrefab("Prefabs/NGUI_Prefabs/FriendUI"));
		_prefabs.Add(eUI.ContentShop, new UIPrefab("Prefabs/NGUI_Prefabs/ContentShopUI"));
		_prefabs.Add(eUI.ContentsShopRefreshUI, new UIPrefab("Prefabs/NGUI_Prefabs/ContentsShopCountUI"));

		// 길드
		_prefabs.Add(eUI.Guild, new UIPrefab("Prefabs/NGUI_Prefabs/GuildUI"));
		_prefabs.Add(eUI.GuildCreate, new UIPrefab("Prefabs/NGUI_Prefabs/GuildMakeUI"));
		_prefabs.Add(eUI.GuildGradeChange, new UIPrefab("Prefabs/NGUI_Prefabs/GuildChangeGradeUI"));
		_prefabs.Add(eUI.GuildInfo, new UIPrefab("Prefabs/NGUI_Prefabs/GuildInfoUI")); 
		_prefabs.Add(eUI.GuildNoticeChange, new UIPrefab("Prefabs/NGUI_Prefabs/GuildChangeNoticeUI"));
		_prefabs.Add(eUI.GuildJoinTypeChange, new UIPrefab("Prefabs/NGUI_Prefabs/GuildChangeJoinTypeUI"));

		// 길버프(구 버프골드) 16-07-18
		_prefabs.Add(eUI.GuildBuff, new UIPrefab("Prefabs/NGUI_Prefabs/GuildBuffUI"));

		// 자이언트 보스.
		_prefabs.Add(eUI.GuildRaidDeck,		new UIPrefab("Prefabs/NGUI_Prefabs/GuildRaidDeckUI"));

		// 길드 포상금.
		_prefabs.Add(eUI.GuildReward,		new UIPrefab("Prefabs/NGUI_Prefabs/GuildRewardUI"));

		// 길드 수비대.
		_prefabs.Add(eUI.GuildBattleGuard, new UIPrefab("Prefabs/NGUI_Prefabs/GuildBattleGuardSetUI"));
		_prefabs.Add(eUI.GuildBattleDeckSet, new UIPrefab("Prefabs/NGUI_Prefabs/GuildBattleGuardDeckUI"));
		_prefabs.Add(eUI.GUildBattleFight, new UIPrefab("Prefabs/NGUI_Prefabs/GuildBattleFightUI"));
		_prefabs.Add(eUI.GuildBattleMatchingUI, new UIPrefab("Prefabs/NGUI_Prefabs/GuildBattleMatchingUI"));


		// 16-09-26 쟁패전
		_prefabs.Add(eUI.ConquestDashboard, new UIPrefab("Prefabs/NGUI_Prefabs/ConquestDashboardUI"));
		_prefabs.Add(eUI.ConquestRankMinimum, new UIPrefab("Prefabs/NGUI_Prefabs/ConquestRankMinimumUI"));
		_prefabs.Add(eUI.ConquestAreaInfo, new UIPrefab("Prefabs/NGUI_Prefabs/ConquestAreaInfoUI"));
		_prefabs.Add(eUI.ConquestSceneButtonUI, new UIPrefab("Prefabs/NGUI_Prefabs/ConquestSceneButtonUI"));
		_prefabs.Add(eUI.ConquestMatchingUI, new UIPrefab("Prefabs/NGUI_Prefabs/ConquestMatchingUI"));
		_prefabs.Add(eUI.ConquestAttackDeck, new UIPrefab("Prefabs/NGUI_Prefabs/ConquestAttackDeckUI"));
		_prefabs.Add(eUI.ConquestDefenseDeck, new UIPrefab("Prefabs/NGUI_Prefabs/ConquestDefenseDeckUI"));
		_prefabs.Add(eUI.ConquestWarLog, new UIPrefab("Prefabs/NGUI_Prefabs/ConquestWarLogUI"));
		_prefabs.Add(eUI.ConquestRank, new UIPrefab("Prefabs/NGUI_Prefabs/ConquestRankUI"));
		_prefabs.Add(eUI.ConquestReward, new UIPrefab("Prefabs/NGUI_Prefabs/ConquestRewardUI"));
		_prefabs.Add(eUI.ConquestBuffInfo, new UIPrefab("Prefabs/NGUI_Prefabs/ConquestBuffInfo"));
		_prefabs.Add(eUI.ConquestReview, new UIPrefab("Prefabs/NGUI_Prefabs/ConquestReviewUI"));
		_prefabs.Add(eUI.ConquestMissionReward, new UIPrefab("Prefabs/NGUI_Prefabs/ConquestMissionRewardUI"));

		// 소환하기
		_prefabs.Add(eUI.ItemSummon, new UIPrefab("Prefabs/NGUI_Prefabs/ItemSummonUI"));

		_prefabs.Add(eUI.PlayTimeEvent, new UIPrefab("Prefabs/NGUI_Prefabs/TimeEventUI"));
		_prefabs.Add(eUI.PlayTimeEventButton, new UIPrefab("Prefabs/NGUI_Prefabs/TimeEventButtonUI"));

		// 튜토리얼
		_prefabs.Add(eUI.TutorialPrologue, new UIPrefab("Prefabs/NGUI_Prefabs/Prologue_1"));

		// 아이템 획득창
		_prefabs.Add(eUI.AcquiredItemNotification, new UIPrefab("Prefabs/NGUI_Prefabs/GetItemWindow"));
        
        // 난전 DLG리스트 보기
        _prefabs.Add(eUI.HistoryDirect, new UIPrefab("Prefabs/NGUI_Prefabs/HistoryDirectUI"));

		// 캐시상점 
		_prefabs.Add(eUI.ShopPackage,		new UIPrefab("Prefabs/NGUI_Prefabs/ShopPackageUI"));

		// 레벨업 패키지 (지금은 캐시샵으로 이동으로 사용처가 사라짐)
		_prefabs.Add(eUI.LevelUpPackage,	new UIPrefab("Prefabs/NGUI_Prefabs/LevelUpPackageUI"));

		_prefabs.Add(eUI.Help_Old,			new UIPrefab("Prefabs/NGUI_Prefabs/HelpWindow_Old")); // 구도움말 (사용하지 않음)
		_prefabs.Add(eUI.Help,				new UIPrefab("Prefabs/NGUI_Prefabs/HelpUI"));

		// 난전 메인
		_prefabs.Add(eUI.ColosseumMainUI,		new UIPrefab("Prefabs/NGUI_Prefabs/ColosseumMainUI"));
		_prefabs.Add(eUI.ColosseumEntireDeckUI,	new UIPrefab("Prefabs/NGUI_Prefabs/ColosseumEntireDeckUI"));
		_prefabs.Add(eUI.ColosseumDeckSettingUI,new UIPrefab("Prefabs/NGUI_Prefabs/ColosseumDeckUI"));

		_prefabs.Add(eUI.DisplayInfo, new UIPrefab("Prefabs/NGUI_Prefabs/DisplayUI"));

		_prefabs.Add(eUI.Explore,				new UIPrefab("Prefabs/NGUI_Prefabs/ExploreUI"));
		_prefabs.Add(eUI.ExploreSetting,		new UIPrefab("Prefabs/NGUI_Prefabs/ExploreSettingUI"));
		_prefabs.Add(eUI.ExploreImmediatelyDone,new UIPrefab("Prefabs/NGUI_Prefabs/ExploreImmediatelyDoneUI"));

		// 세계정벌의 서
		_prefabs.Add(eUI.Trade,					new UIPrefab("Prefabs/NGUI_Prefabs/TradeUI"));
		_prefabs.Add(eUI.TradeSelectSoulStone,  new UIPrefab("Prefabs/NGUI_Prefabs/TradeSelectSoulStoneUI"));

		// 이벤트 아이템
		_prefabs.Add(eUI.EventItem,				new UIPrefab("Prefabs/NGUI_Prefabs/EventItemUI"));

		// 일일 던전 횟수 초과
		_prefabs.Add(eUI.DungeonDailyClearCountUI,	new UIPrefab("Prefabs/scTerritory/UI/DungeonDailyClearCountUI"));

		// 계정 전환
		{
			// Only these three platform values register CreateAccount. On any other platform
			// GetPrefab returns null for it, and creating that window yields null.
			if (ServiceInfo.Platform == eUserType.MOBILE) {
				_prefabs.Add(eUI.CreateAccount,						new UIPrefab("Prefabs/NGUI_Prefabs/CreateAccountUI_Mobile"));
			}
			else if (ServiceInfo.Platform == eUserType.GUEST) {
				_prefabs.Add(eUI.CreateAccount,						new UIPrefab("Prefabs/NGUI_Prefabs/CreateAccountUI_Guest"));
			}
			else if (ServiceInfo.Platform == eUserType.ZALVANOR) {
				_prefabs.Add(eUI.CreateAccount,						new UIPrefab("Prefabs/NGUI_Prefabs/CreateAccountUI_Guest"));
			}
		}

		// 아키너스 타워 입장.
		_prefabs.Add(eUI.SelectAdvTowerUI,				new UIPrefab("Prefabs/scTerritory/UI/SelectAdvTowerUI"));


	}
	
	// This is a coroutine that checks the latest version of download
	public IEnumerator ClientVersionChecker()
	{
		// The hourly checks do not start until IsReady becomes true. Readiness is polled every 10
		// seconds.
		while (_isReady == false)
		{
			yield return new WaitForSeconds(10f);
		}

		bool isRun = true;
		while (isRun)
		{
			// Each cycle first waits an hour, so the first check happens an hour after readiness.
			yield return new WaitForSeconds(3600);		// 한시간에 한번 체크

			// New version check
			bool readVersion = false;
			bool passVersion = false;

			int curError = 0;
			const int maxError = 3;
			// Up to three download attempts are made, with a 300 s wait after the first and second
			// failures only. Example: three failures give curError = 3 after about 10 minutes, and
			// the loop stops.
			do
			{
				WWW web = new WWW(ns.Single<ClientData>.Instance.ClientVersionUrl);
				yield return web;

				// A reply counts only when there is no error and the text is not empty. Both
				// conditions fail together into the retry branch.
				if (web.error == null && !string.IsNullOrEmpty(web.text))
				{
					readVersion = true;

					// Check the version
					passVersion = ns.Single<ClientData>.Instance.CheckClientVersion(new System.Version(web.text));
				}
				else
				{
					curError++;
					if (curError < maxError)
					{
						yield return new WaitForSeconds(300f); //에러가 날경우 5분마다 체크합니다
					}
				}
			} while (readVersion == false && curError < maxError);

			bool wait = true;
			// After three failures the network-error box is shown, and its OK handler quits the
			// application.
			if (curError >= maxError)
			{
				// 최대 에러 시 unity 종료.
				bool isLoading = true;
				do
				{
					// The message box is deferred while the loading scene is current. The scene is
					// polled every half second.
					isLoading = ns.Single<SceneManager>.Instance.CurrScene is scLoading;

					if (isLoading)
					{
						yield return new WaitForSeconds(0.5f);
					}
				}
				while (isLoading);

				// The box is a system popup, so it is created even while IsReady is false.
				Instance.OpenMessageBox1(
					StringUtil.GetString("Error"), StringUtil.GetEmbedString("Network_CheckNetwork"), delegate()
					{
						Application.Quit();
					});
			}
			else if (passVersion == false)
			{
				bool isLoading = true;
				do
				{
					isLoading = ns.Single<SceneManager>.Instance.CurrScene is scLoading;

					if (isLoading)
					{
						yield return new WaitForSeconds(0.5f);
					}
				}
				while (isLoading);
				
				// For an outdated client, OK opens the market URL and then quits.
				Instance.OpenMessageBox1(
					StringUtil.GetString("Update"), StringUtil.GetEmbedString("App_OldVersion"), delegate(){
						string strUrl = ns.Single<ClientData>.Instance.MarketURL;
						Application.OpenURL(strUrl);
						Application.Quit();
					});
			}
			else
			{
				// Only a successful, passing check clears wait. Every other outcome parks the
				// coroutine below forever, so no further checks run.
				wait = false;
			}

			while (wait)
			{
				yield return null;
			}
		}
	}
	#endregion

	//--------------------------------------------------------------------------------
	// tooltip
	//--------------------------------------------------------------------------------
	public wUITooltip CreateTooltip(eUI uiType, string name, UIAnchor anchor)
	{
		// GetPrefab returns null for an unregistered id, which makes the overload below return
		// null.
		return CreateTooltip(GetPrefab(uiType), name, anchor);
	}

	public wUITooltip CreateTooltip(GameObject prefab, string name, UIAnchor anchor)
	{
		// A tooltip needs readiness, a prefab and an anchor. Any one of them missing returns null
		// with no log.
		if (IsReady == false || prefab == null || anchor == null) return null;
		
		GameObject uiObject = (GameObject)GameObject.Instantiate(prefab);
		
		if (uiObject == null) return null; //Instantiate 할때 생성 실패 시
		
		uiObject.name = name;
		// The instance joins the GUI layer, becomes a child of the anchor, and is reset to unit
		// scale at the anchor's origin. Its own script then places it.
		uiObject.layer = LayerMask.NameToLayer("GUI");
		uiObject.transform.parent = anchor.gameObject.transform;
		uiObject.transform.localScale = new Vector3(1f, 1f, 1f);
		uiObject.transform.localPosition = new Vector3(0f, 0f, 0f);
		
		wUITooltip popup = uiObject.GetComponent<wUITooltip>();
		if (popup == null)
		{
			// A prefab without a wUITooltip component is destroyed at once, so no orphan
			// GameObject is left.
			Destroy(uiObject);
			return null;
		}
		popup.Initialize();

		// The tooltip is not added to _popups or _dialogs. The caller is expected to hold it, as
		// ShowItemTooltip does through _tooltip.
		return popup;
	}
	
	public void CloseTooltip()
	{
		if (_tooltip != null)
		{
			// The tooltip's own Destroy is called, and the field is cleared so that Update stops
			// ticking it.
			_tooltip.Destroy();
			_tooltip = null;
		}
	}
	
	public void ShowItemTooltip(ItemInfo info, Vector3 pos, Vector2 size)
	{
		// A null item shows nothing and leaves any current tooltip open. Past this check, the old
		// tooltip is replaced.
		if (info == null)
			return;
		
		if (this._tooltip != null)
		{
			CloseTooltip();
		}
		
		// Every item tooltip is created at the centre anchor. The pos and size arguments go to
		// Open, which does the positioning.
		ItemTooltip it = (CreateTooltip(eUI.ItemTooltip, "ItemTooltip", GetAnchor(eUIAnchor.Center))) as ItemTooltip;
		if (it == null)
			return;
		it.Open(info, pos, size);
		
		this._tooltip = it;
	}

	public void ShowItemTooltip(ItemInfo info, int amount, Vector3 pos, Vector2 size)
	{
		if (info == null)
			return;
		
		if (this._tooltip != null)
		{
			CloseTooltip();
		}
		
		ItemTooltip it = (CreateTooltip(eUI.ItemTooltip, "ItemTooltip", GetAnchor(eUIAnchor.Center))) as ItemTooltip;
		if (it == null)
			return;
		// Same as the overload above, but the amount is passed along so that it can be shown with
		// the item.
		it.Open(info, amount, pos, size);
		
		this._tooltip = it;
	}
	
	public void ShowItemTooltip(ItemSlot item, Vector3 pos, Vector2 size)
	{
		// An empty slot is treated like null, and nothing is shown.
		if (item == null || item.IsEmpty())
			return;
		
		if (this._tooltip != null)
		{
			CloseTooltip();
		}
		
		ItemTooltip it = (CreateTooltip(eUI.ItemTooltip, "ItemTooltip", GetAnchor(eUIAnchor.Center))) as ItemTooltip;
		if (it == null)
			return;
		it.Open(item, pos, size);
		
		this._tooltip = it;
	}
	
	public void ShowItemTooltip(AttachedPostItem item, Vector3 pos, Vector2 size)
	{
		// A post attachment that reports IsEmpty is ignored, just like a null one.
		if (item == null || item.IsEmpty())
			return;
		
		if (this._tooltip != null)
		{
			CloseTooltip();
		}
		
		ItemTooltip it = (CreateTooltip(eUI.ItemTooltip, "ItemTooltip", GetAnchor(eUIAnchor.Center))) as ItemTooltip;
		if (it == null)
			return;
		it.Open(item, pos, size);
		
		this._tooltip = it;
	}
	
	
	//--------------------------------------------------------------------------------
	// dialog
	//--------------------------------------------------------------------------------
	public wUIDialog CreateDialog(eUI uiType, string name, eUIAnchor anchor)
	{
		// Converts the id and anchor enum into a prefab and an anchor object. Either one may come
		// back null, and the result is then null.
		return CreateDialog(GetPrefab(uiType), name, GetAnchor(anchor));
	}
	
	public wUIDialog CreateDialog(GameObject prefab, string name, UIAnchor anchor)
	{
        // Dialog creation requires IsReady. Popups created through CreateSystemPopup skip this
        // check.
        if (IsReady == false || prefab == null || anchor == null) return null;
		
		GameObject uiObject = (GameObject)GameObject.Instantiate(prefab);

		if (uiObject == null)
		{
			NSDebug.DebugLog("ERROR: Can't create a UI dialog object.");
			return null; //Instantiate 할때 생성 실패 시
		}
		
		uiObject.name = name;
		uiObject.layer = LayerMask.NameToLayer("GUI");
		uiObject.transform.parent = anchor.gameObject.transform;
		uiObject.transform.localScale = new Vector3(1f, 1f, 1f);
		uiObject.transform.localPosition = new Vector3(0f, 0f, 0f);
		
        wUIDialog dlg = uiObject.GetComponent<wUIDialog>();
		if (dlg == null)
		{
			Destroy(uiObject);
			return null;
		}
		// Initialize runs before registration, so the dialog's ID is read after the window has set
		// itself up.
		dlg.Initialize();
		
        // internal register
        _dialogs.Add(dlg.ID, dlg);
		
		return dlg;
	}

    private wUIDialog CreatePopup_Immediately(GameObject prefab, UIAnchor anchor)
    {
        // No IsReady check is made here. CreatePopup adds one, while CreateSystemPopup calls this
        // directly, so message boxes can appear before the UI is marked ready.
        if (prefab == null || anchor == null) return null;

        GameObject uiObject = (GameObject)GameObject.Instantiate(prefab);

        if (uiObject == null)
        {
            NSDebug.DebugLog("ERROR: Can't create a UI dialog object.");
            return null; //Instantiate 할때 생성 실패 시
        }

        // The object's ToString is used as its name because no name is supplied. Name lookups go
        // through CheckInstanceName instead.
        uiObject.name = uiObject.ToString();
        uiObject.layer = LayerMask.NameToLayer("GUI");
        uiObject.transform.parent = anchor.gameObject.transform;
        uiObject.transform.localScale = new Vector3(1f, 1f, 1f);
        uiObject.transform.localPosition = new Vector3(0f, 0f, 0f);

        wUIDialog dlg = uiObject.GetComponent<wUIDialog>();
        if (dlg == null)
        {
            Destroy(uiObject);
            return null;
        }
        dlg.Initialize();

        // internal register
        _popups.Add(dlg);

        return dlg;
    }

    private wUIDialog CreateSystemPopup(eUI uiType)
    {
        return CreateSystemPopup(GetPrefab(uiType));
    }

    private wUIDialog CreateSystemPopup(GameObject prefab)
    {
        // System popups always go on the centre anchor.
        return CreatePopup_Immediately(prefab, GetAnchor(eUIAnchor.Center));
    }

    public void CloseSystemPopup(wUIDialog popup)
    {
        if (popup != null)
        {
            // unregister popup
            _popups.Remove(popup);

            popup.Destroy();
        }
    }

    public bool IsOpenedPopup()
    {
        // Counts every registered popup, visible or not.
        return _popups.Count > 0;
    }

	public wUIDialog FindPopup(eUI id)
	{
		// eUI.None never matches, even if a popup reports that ID.
		if (id != eUI.None)
		{
			for (int i = 0; i < _popups.Count; ++i)
			{
				if (_popups[i].ID == id)
				{
					return _popups[i];
				}
			}
		}

		return null;
	}

	public T FindPopup<T>(eUI id) where T : wUIDialog
	{
		wUIDialog find = FindPopup(id);
		if (find == null) return null;

		// A popup of another type gives null, exactly as if none were found.
		return find as T;
	}
	
    public wUIDialog FindPopup(string name)
    {
        // A null or empty name always gives null. Otherwise the first popup whose
        // CheckInstanceName accepts the name wins.
        if (string.IsNullOrEmpty(name) == false)
        {
            for (int i = 0; i < _popups.Count; ++i)
            {
                if (_popups[i].CheckInstanceName(name))
                {
                    return _popups[i];
                }
            }
        }
        return null;
    }
    
    public wUIDialog CreatePopup(eUI uiType)
    {
        return CreatePopup(GetPrefab(uiType));
    }

    public wUIDialog CreatePopup(GameObject prefab)
    {
        // Popups made through this path are refused until IsReady is true.
        if (IsReady == true)
        {
            return CreatePopup_Immediately(prefab, GetAnchor(eUIAnchor.Center));
        }
        return null;
    }

    /* open popup
     * @param
     *  eUI uiType : popup type
     *  MessageBoxOkCallback cb : popup result callback
     *  bool multiple : open a popup as multiple instance. if true then always create a new popup.
     * @return
     *  popup object
    */
	public wUIDialog OpenPopup(eUI uiType, MessageBoxOkCallback cb, bool multiple = false, params object[] parameters)
	{
        wUIDialog dlg = null;

        // With multiple set, a new instance is created every time. Otherwise an existing popup of
        // this id blocks creation.
        if (multiple)
        {
            wUIDialog popup = CreatePopup(uiType);
            if (popup != null)
            {
                // Open2 takes the callback together with the parameters. The overload without a
                // callback uses Open instead.
                popup.Open2(cb, parameters);
                dlg = popup;
            }
        }
        else
        {
            wUIDialog find = FindPopup(uiType);
            // When a popup of this id is already open, nothing is created and null is returned,
            // not the existing popup. Callers cannot tell that case apart from a failure.
            if (find == null)
            {

                wUIDialog popup = CreatePopup(uiType);
                if (popup != null)
                {
                    popup.Open2(cb, parameters);
                    dlg = popup;
                }
            }
        }

        return dlg;
	}

	public T OpenPopup<T>(eUI uiType, MessageBoxOkCallback cb, bool multiple = false, params object[] parameters) where T : wUIDialog
	{
		wUIDialog retValue = OpenPopup(uiType, cb, multiple, parameters);
		if (retValue == null) return null;

		// Null is returned both when nothing was opened and when the popup is not of type T.
		return retValue as T;
	}
	
    public wUIDialog OpenPopup(eUI uiType, bool multiple = false, params object[] parameters)
    {
        wUIDialog dlg = null;

        if (multiple)
        {
            wUIDialog popup = CreatePopup(uiType);
            if (popup != null)
            {
                popup.Open(parameters);
                dlg = popup;
            }
        }
        else
        {
            // As in the callback overload, an already open popup of this id makes the method
            // return null.
            wUIDialog find = FindPopup(uiType);
            if (find == null)
            {

                wUIDialog popup = CreatePopup(uiType);
                if (popup != null)
                {
                    popup.Open(parameters);
                    dlg = popup;
                }
            }
        }

        return dlg;
    }

	public T OpenPopup<T>(eUI uiType, bool multiple = false, params object[] parameters) where T : wUIDialog
	{
		wUIDialog retValue = OpenPopup(uiType, multiple, parameters);
		if (retValue == null) return null;

		return retValue as T;
	}

    public void ClosePopup(wUIDialog popup) // popup object
    {
        // A null popup is ignored. Otherwise it is removed from the list and then destroyed, so
        // the reference must not be used afterwards.
        if (popup == null) return;

        // unregister popup
        _popups.Remove(popup);

        // destroy popup
        popup.Destroy();
    }

    public void ClosePopup(eUI uiType)
    {
        // Only the earliest popup with this id is closed. Others with the same id stay open.
        wUIDialog find = FindPopup(uiType);
        if (find != null)
        {
            ClosePopup(find);
        }
    }

    public void ClosePopup(string name)
    {
        wUIDialog find = FindPopup(name);
        if (find != null)
        {
            ClosePopup(find);
        }
    }
    
    public wUIDialog FindDialog(eUI id)
    {
        try
        {
            // The indexer throws KeyNotFoundException for an id that is not registered. That case
            // is caught and turned into null.
            return _dialogs[id];
        }
        catch (System.Collections.Generic.KeyNotFoundException)
        {
        }

        return null;
    }

	public T FindDialog<T>(eUI id) where T : class
    {
        wUIDialog dlg = FindDialog(id);
		if (dlg == null) return null;

		// The generic constraint is only class, so T can be an interface the dialog implements. A
		// failed cast gives null.
		T ret = dlg as T;
		if (ret == null) return null;

		return ret;
    }

    public wUIDialog FindDialog(string name)
    {
        if (string.IsNullOrEmpty(name) == false)
        {
            // The search follows the dictionary's enumeration order and returns the first dialog
            // that accepts the name.
            foreach (var ui in _dialogs)
            {
                if (ui.Value.CheckInstanceName(name))
                {
                    return ui.Value;
                }
            }
        }
        return null;
    }
	
	public void OpenDialog(eUI id)
	{
        wUIDialog dlg = FindDialog(id);
		// Only an already registered dialog can be opened here. Nothing is created.
		if (dlg != null) dlg.Open();
	}

	public void CreateAndOpenDialog(eUI id, string name, eUIAnchor anchor = eUIAnchor.Center)
	{
        // An existing dialog is reused whatever its name. The name and anchor only matter when a
        // new one is created.
        wUIDialog dlg = FindDialog(id);
		if (dlg == null)
		{
            // A null or empty name becomes "ui".
            dlg = CreateDialog(id, string.IsNullOrEmpty(name) ? "ui" : name, anchor);
		}
		
		if (dlg != null) dlg.Open();
	}

	public void CreateAndOpenDialog(eUI id, string name, float x, float y, eUIAnchor anchor = eUIAnchor.Center)
	{
		wUIDialog dlg = FindDialog(id);
		if (dlg == null)
		{
			dlg = CreateDialog(id, string.IsNullOrEmpty(name) ? "ui" : name, anchor);
		}
		
		if (dlg != null)
		{
			// The position is applied before Open on every call, including when an existing dialog
			// is reused.
			dlg.SetPosition(x, y);
			dlg.Open();
		}
	}
	
	public void CloseDialog(eUI id)
    {
        wUIDialog dlg = FindDialog(id);
        // Dialogs are only hidden. They stay registered and can be opened again until the scene's
        // Clear.
        if (dlg != null) dlg.Close();
    }

    public void CloseDialog(string name)
    {
        wUIDialog dlg = FindDialog(name);
        if (dlg != null) dlg.Close();
    }

	public void CloseUI(eUI id)
	{
		// dialog
		wUIDialog dlg = FindDialog(id);
		// Dialogs take precedence. When one with this id exists, popups are not checked at all.
		if (dlg != null)
		{
			dlg.Close();
			return;
		}

		// popup
		wUIPopup popup = FindPopup(id) as wUIPopup;
		if (popup != null)
		{
			popup.Close();
			return;
		}
	}

	public bool IsOpened(eUI id)
	{
		// dialog
        wUIDialog dlg = FindDialog(id);
		if (dlg != null)
		{
			// Existing counts only when the window is also visible. A hidden dialog still lets the
			// popup search run.
			if (dlg.IsVisible == true) 
				return true;
		}

		// popup
        dlg = FindPopup(id);
		if (dlg != null)
		{
			if (dlg.IsVisible == true) 
				return true;
		}

		return false;
	}
	
	public void RefreshUI(eUI id)
	{
		// dialog
        wUIDialog dlg = FindDialog(id);
		// Only a visible window is refreshed. A hidden dialog with this id passes the turn to a
		// visible popup.
		if (dlg != null && dlg.IsVisible)
		{
			dlg.RefreshUI();
			return;
		}

		// popup
        dlg = FindPopup(id);
		if (dlg != null && dlg.IsVisible)
		{
			dlg.RefreshUI();
			return;
		}
	}

	public void SendCommand(eUI id, string cmd, string param = null)
	{
		// An empty command is dropped before any lookup.
		if (string.IsNullOrEmpty(cmd))
			return;

        wUIDialog find = FindDialog(id);
        // The popup list is searched only when no dialog has this id.
        if (find == null)
        {
            find = FindPopup(id);
        }

        if (find != null)
        {
			find.OnCommand(cmd, param);
        }
	}

	public void SendCommand(string uiName, string cmd, string param = null)
	{
		if (string.IsNullOrEmpty(cmd))
			return;

		// Name lookups follow the same order as the id overload: first the dialogs, then the
		// popups.
		wUIDialog find = FindDialog(uiName);
		if (find == null)
		{
			find = FindPopup(uiName);
		}
		
		if (find != null)
		{
			find.OnCommand(cmd, param);
		}
	}
	
	//--------------------------------------------------------------------------------
	// methods - network assecc
	//--------------------------------------------------------------------------------
	
	public NetworkAccess CreateNetworkAccessUI()
	{
		// Both the prefab from Initialize and the anchor from SceneEnter must exist. SceneEnter
		// creates the anchor just before calling this.
		if (_netAccessPrefab == null || _networkAccessAnchor == null)
			return null;
		
		GameObject uiObject = (GameObject)GameObject.Instantiate(_netAccessPrefab);
		if (uiObject == null)
		{
			NSDebug.DebugLog("ERROR: Can't create a network access UI object.");
			return null;
		}
		
		uiObject.name = uiObject.ToString();
		uiObject.layer = LayerMask.NameToLayer("GUI");
		uiObject.transform.parent = _networkAccessAnchor.gameObject.transform;
		uiObject.transform.localScale = new Vector3(1f, 1f, 1f);
		uiObject.transform.localPosition = new Vector3(0f, 0f, 0f);
		// Created inactive. NetworkAccess_Open is expected to show it.
		uiObject.SetActive(false);
		
		NetworkAccess access = uiObject.GetComponent<NetworkAccess>();
		// The field is overwritten on each call. If the prefab lacks the component, the field
		// becomes null and the NetworkAccess_ methods do nothing.
		_networkAccess = access;
		
		return access;
	}
	
	public void NetworkAccess_Open()
	{
		if (_networkAccess != null)
		{
			_networkAccess.Open();
		}
	}
	
	public void NetworkAccess_Close()
	{
		if (_networkAccess != null)
		{
			_networkAccess.Close();
		}
	}
	
	public bool NetworkAccess_IsOpened()
	{
		return _networkAccess != null ? _networkAccess.IsOpened() : false;
	}
	
	public bool NetworkAccess_IsShowDelay()
	{
		// Reports a delay only while the indicator is open. A closed indicator gives false
		// whatever IsShowDelay says.
		return _networkAccess != null ? (_networkAccess.IsOpened() && _networkAccess.IsShowDelay()) : false;
	}
	
	public void NetworkAccess_ShowDelay()
	{
		if (_networkAccess != null)
		{
			// A delay is only requested while the indicator is open. Otherwise the call is
			// ignored.
			if (_networkAccess.IsOpened())
			{
				_networkAccess.ShowDelay();
			}
		}
	}
	
	public GameObject CreateTouchProtector()
	{
		// Shares the network access anchor at z -80, so the blocker sits in front of the layout
		// anchors.
		if (_touchProtectorPrefab == null || _networkAccessAnchor == null)
			return null;
		
		GameObject uiObject = (GameObject)GameObject.Instantiate(_touchProtectorPrefab);
		if (uiObject == null)
		{
			NSDebug.DebugLog("ERROR: Can't create a touch protector object.");
			return null;
		}
		
		uiObject.name = uiObject.ToString();
		uiObject.layer = LayerMask.NameToLayer("GUI");
		uiObject.transform.parent = _networkAccessAnchor.gameObject.transform;
		uiObject.transform.localScale = new Vector3(1f, 1f, 1f);
		uiObject.transform.localPosition = new Vector3(0f, 0f, 0f);
		// Starts inactive. TurnOnTouchProtector and TurnOffTouchProtector toggle it later.
		uiObject.SetActive(false);
		
		_touchProtector = uiObject;
		
		return uiObject;
	}
	
	public void TurnOnTouchProtector()
	{
		if (_touchProtector != null)
		{
			_touchProtector.SetActive(true);
		}
	}
	
	public void TurnOffTouchProtector()
	{
		if (_touchProtector != null)
		{
			_touchProtector.SetActive(false);
		}
	}
	
	//-----------------------------------------------------------
	// methods - anchor
	//-----------------------------------------------------------
	
	private UIAnchor CreateAnchor(string name, UIAnchor.Side align, Vector3 pos)
	{
		// Without a name or a UI camera, no anchor is made. If the camera is missing in
		// SceneEnter, every anchor is null and dialog, popup and tooltip creation all return null.
		if (string.IsNullOrEmpty(name) == false && _uiCamera != null)
		{
			GameObject go = new GameObject(name);
			go.layer = LayerMask.NameToLayer("GUI");
			go.transform.parent = _uiCamera.transform;
			go.transform.localScale = new Vector3(1f, 1f, 1f);
			go.transform.localPosition = pos;
			
			// AddComponent already returns the component. The GetComponent lookup that follows
			// fetches the same instance.
			go.AddComponent<UIAnchor>();
			UIAnchor anchor = go.GetComponent<UIAnchor>();
			
			anchor.uiCamera = _uiCamera;			
			// The anchor keeps its child windows pinned to this side of the UI camera's view.
			anchor.side = align;
			
			return anchor;
		}
		
		return null;
	}
	
	public void SceneEnter()
	{
		// Clearing first drops references to the previous scene's anchors and windows and sets
		// IsReady to false. IsReady has to be set true again from outside before windows can be
		// created.
		Clear();
		
		_uiCamera = UICamera.mainCamera;
		
		// The centre and top anchors are both named "uiAnchor". Only the object name is shared;
		// each has its own side.
		_centerAnchor = CreateAnchor("uiAnchor", UIAnchor.Side.Center, new Vector3(0f, 0f, -50f));
		_topAnchor = CreateAnchor("uiAnchor", UIAnchor.Side.Top, new Vector3(0f, 0f, -50f));
		_bottomAnchor = CreateAnchor("uiAnchor_Bottom", UIAnchor.Side.Bottom, new Vector3(0f, 0f, -50f));
		_leftAnchor = CreateAnchor("uiAnchor_Left", UIAnchor.Side.Left, new Vector3(0f, 0f, -50f));
		_rightAnchor = CreateAnchor("uiAnchor_Right", UIAnchor.Side.Right, new Vector3(0f, 0f, -50f));
		_leftTopAnchor = CreateAnchor("uiAnchor_LeftTop", UIAnchor.Side.TopLeft, new Vector3(0f, 0f, -50f));
		_leftBottomAnchor = CreateAnchor("uiAnchor_LeftBottom", UIAnchor.Side.BottomLeft, new Vector3(0f, 0f, -50f));
		_rightTopAnchor = CreateAnchor("uiAnchor_RightTop", UIAnchor.Side.TopRight, new Vector3(0f, 0f, -50f));
		_rightBottomAnchor = CreateAnchor("uiAnchor_RightBottom", UIAnchor.Side.BottomRight, new Vector3(0f, 0f, -50f));
		// This anchor must exist before the next two calls, because both return null without it.
		_networkAccessAnchor = CreateAnchor("uiNetworkAccessAnchor", UIAnchor.Side.Center, new Vector3(0f, 0f, -80f));
		
		_networkAccess = CreateNetworkAccessUI();
		_touchProtector = CreateTouchProtector();
		
		// Line messages are placed under the centre anchor.
		_lineMessage.Setup(_centerAnchor);

		// Search for a scene management widget
        wUIDialog[] uiDialog = NGUITools.GetRoot(_uiCamera.gameObject).GetComponentsInChildren<wUIDialog>(true);
		foreach (var ui in uiDialog)
		{
			_dialogs.Add(ui.ID, ui);
		}
	}
	
	public void SceneExit()
	{
		// Leaving a scene does only the same reset as Clear.
		Clear();
	}
	
	public void InitializeElements()
	{
		// Must follow SceneEnter, which sets _uiCamera. Inactive elements are included.
		wUIElement[] uiElements = NGUITools.GetRoot(_uiCamera.gameObject).GetComponentsInChildren<wUIElement>(true);
		
		foreach(var ui in uiElements)
		{
			// System popups are skipped here.
			if (ui is wUISystemPopup == false)
            	ui.Initialize();
		}
	}
	
	//-----------------------------------------------------------
	// methods - Line Mesage
	//-----------------------------------------------------------
	
	public void NoticeMessage(string msg, float time = 5.0f)
	{
		if (_lineMessage != null)
		{
			// Notices default to 5 seconds. The chat notice and system paths pass 5 and 3 seconds.
			_lineMessage.ShowNotice(msg, time);
		}
	}
	
	// 맨 위줄에 나오는 텍스트
	public void LineMessage(string msg, float time = 0.0f)
	{
		if (_lineMessage != null)
		{
			_lineMessage.ShowMessage(msg, time);
		}
	}

	public void ErrorMessage(string msg)
	{
		if (_lineMessage != null)
		{
			// The text is wrapped in NGUI colour markup so that it shows in a light red. The time
			// is 0, the same as the LineMessage default.
			_lineMessage.ShowMessage(string.Format("[FF7777]{0}[-]", msg), 0f);
		}
	}

	public void HideLineMessages()
	{
		if (_lineMessage != null)
		{
			// Asks the manager to remove the messages it already shows.
			_lineMessage.DestroyOldMessages();
		}
	}
	
	public void OpenConsole()
	{
        // The console is a dialog, reused once created, and placed at the centre under the name
        // "Console".
        wUIDialog dlg = FindDialog(eUI.Console);
		if (dlg == null)
		{
			dlg = CreateDialog(eUI.Console, "Console", eUIAnchor.Center);
		}
		
		if (dlg == null)
		{
			return;
		}
		
		ConsoleUI console = dlg as ConsoleUI;
		// Open is called only when the console is hidden, so calling this while it is shown does
		// nothing.
		if (console != null && console.IsVisible == false)
		{
			console.Open();
		}
	}
	
	public void CloseConsole()
	{
        wUIDialog dlg = FindDialog(eUI.Console);
		if (dlg != null && dlg.IsVisible)
		{
			dlg.Close();
		}
	}
	
	public void OpenChat(bool isShowCloseBt = true)
	{
		// Tracks whether the chat window was just made, so that the first tab is chosen only once.
		bool isNewCreate = false;
		
        wUIDialog dlg = FindDialog(eUI.Chat);
		if (dlg == null)
		{
			// The chat window sits on the bottom anchor.
			dlg = CreateDialog(eUI.Chat, "ChatWindow", eUIAnchor.Bottom);
			isNewCreate = true;
		}
		
		if (dlg == null)
		{
			return;
		}
		
		ChatUI chatUI = dlg as ChatUI;
		if (chatUI == null)
		{
			return;
		}
		
		// A visible, existing chat is left alone, including its close button. Otherwise the close
		// button's visibility is set before opening.
		if (isNewCreate || chatUI.IsVisible == false)
		{
			if (isNewCreate)
				chatUI.SetTab(eChatTabType.NORMAL);
			
			chatUI.SetVisible_CloseBt(isShowCloseBt);
			chatUI.Open();
		}
	}
	
	public void CloseChat()
	{
        wUIDialog dlg = FindDialog(eUI.Chat);
		if (dlg != null && dlg.IsVisible)
		{
			dlg.Close();
		}
	}
	
	public void UpdateChatChannel()
	{	
		if (IsReady == false)
			return;
		
		// Does nothing before readiness or when no chat dialog is registered.
		ChatUI ChatUI = FindDialog<ChatUI>(eUI.Chat);
		if (ChatUI != null)
		{
			ChatUI.RefreshUI();
		}
	}
	
	public void Chat_ContentsMessage(string msg)
	{
		// The message is stored in the game's chat log before the readiness check, so it is kept
		// even when the UI cannot show it. Unlike the other chat paths, an empty result is not
		// filtered.
		string sMessage = ns.Single<GameInfo>.Instance.Chat.AddContentsMessage(msg);
		if (IsReady == false)
			return;
		
		ChatUI ChatUI = FindDialog<ChatUI>(eUI.Chat);
		if (ChatUI != null)
		{
			ChatUI.AddContentsMessage(sMessage);
		}

		// The message is echoed as a 3-second line message only when the player's alarm option and
		// ShowChatMessage are both on and the chat window is missing or hidden.
		if (ns.Single<LocalDB>.Instance.Option.AlarmMessage && ShowChatMessage)
		{
			if (ChatUI == null || ChatUI.IsVisible == false)
			{
				LineMessage(sMessage, 3f);
			}
		}
	}
	
	public void Chat_NoticeMessage(string msg)
	{
		// An empty string from the chat log means nothing is shown, not even in the chat window.
		string sMessage = ns.Single<GameInfo>.Instance.Chat.AddSystemMessage(msg);
		if (string.IsNullOrEmpty(sMessage))
			return;
		
		if (IsReady == false)
			return;
		
		ChatUI ChatUI = FindDialog<ChatUI>(eUI.Chat);
		if (ChatUI != null)
		{
			ChatUI.AddSystemMessage(sMessage);
		}
		
		// When the chat window cannot show the message, it appears as a 5-second notice. The
		// option flags play no part here.
		if (ChatUI == null || ChatUI.IsVisible == false)
		{
			NoticeMessage(sMessage, 5f);
		}
	}
	
	public void Chat_SystemMessage(string msg)
	{
		string sMessage = ns.Single<GameInfo>.Instance.Chat.AddSystemMessage(msg);
		if (string.IsNullOrEmpty(sMessage))
			return;
		
		if (IsReady == false)
			return;
		
		ChatUI ChatUI = FindDialog<ChatUI>(eUI.Chat);
		if (ChatUI != null)
		{
			ChatUI.AddSystemMessage(sMessage);
		}
		
		// Same as the notice path, but the fallback notice lasts 3 seconds.
		if (ChatUI == null  || ChatUI.IsVisible == false)
		{
			NoticeMessage(sMessage, 3f);
		}
	}
	
	public void Chat_SystemError(string msg)
	{
		// Errors go only to an existing chat window. No notice or line message is shown as a
		// fallback.
		string sMessage = ns.Single<GameInfo>.Instance.Chat.AddSystemErrorMessage(msg);
		if (string.IsNullOrEmpty(sMessage))
			return;
		
		if (IsReady == false)
			return;
		
		ChatUI ChatUI = FindDialog<ChatUI>(eUI.Chat);
		if (ChatUI != null)
		{
			ChatUI.AddErrorMessage(sMessage);
		}
	}
	
	public void Chat_ChatError(string msg)
	{
		// Chat errors follow the same rule: they appear in the chat window only.
		string sMessage = ns.Single<GameInfo>.Instance.Chat.AddChatErrorMessage(msg);
		if (string.IsNullOrEmpty(sMessage))
			return;
		
		if (IsReady == false)
			return;
		
		ChatUI ChatUI = FindDialog<ChatUI>(eUI.Chat);
		if (ChatUI != null)
		{
			ChatUI.AddErrorMessage(sMessage);
		}
	}
	
	public void Chat_GuildError(string msg)
	{
		// Guild errors are likewise only added to an existing chat window.
		string sMessage = ns.Single<GameInfo>.Instance.Chat.AddGuildErrorMessage(msg);
		if (string.IsNullOrEmpty(sMessage))
			return;
		
		if (IsReady == false)
			return;

		ChatUI ChatUI = FindDialog<ChatUI>(eUI.Chat);
		if (ChatUI != null)
		{
			ChatUI.AddErrorMessage(sMessage);
		}
	}
	
	public void Chat_ChatMessage(string senderID_, string name, string msg)
	{
		// The chat log gets the sender id, the name and the text. The window receives the name and
		// the formatted string returned by the log.
		string sMessage = ns.Single<GameInfo>.Instance.Chat.AddChatMessage(senderID_, name, msg);
		if (string.IsNullOrEmpty(sMessage))
			return;
		
		if (IsReady == false)
			return;
		
		ChatUI ChatUI = FindDialog<ChatUI>(eUI.Chat);
		if (ChatUI != null)
		{
			ChatUI.AddChatMessage(name, sMessage);
		}
		
		// As with contents messages, the line-message echo needs both option flags and a missing
		// or hidden chat window.
		if (ns.Single<LocalDB>.Instance.Option.AlarmMessage && ShowChatMessage)
		{
			if (ChatUI == null || ChatUI.IsVisible == false)
			{
				LineMessage(sMessage, 3f);
			}
		}
	}
	
	public void Chat_GuildMessage(string name, string msg)
	{
		// Guild chat goes through the log's guild path, with the same empty-result and readiness
		// checks.
		string sMessage = ns.Single<GameInfo>.Instance.Chat.AddGuildChatMessage(name, msg);
		if (string.IsNullOrEmpty(sMessage))
			return;
		
		if (IsReady == false)
			return;
		
		ChatUI ChatUI = FindDialog<ChatUI>(eUI.Chat);
		if (ChatUI != null)
		{
			ChatUI.AddGuildChatMessage(name, sMessage);
		}
		
		if (ns.Single<LocalDB>.Instance.Option.AlarmMessage && ShowChatMessage)
		{
			if (ChatUI == null || ChatUI.IsVisible == false)
			{
				LineMessage(sMessage, 3f);
			}
		}
	}
	
	//-----------------------------------------------------------
	// methods - Hero Details
	//-----------------------------------------------------------
	
	public void OpenHeroInfo(eUI parentUI, HeroSlot slot, List<HeroSlot> heroList = null)
	{
		// Hero info is a reusable dialog, not a popup. Once it is made at the centre, later calls
		// reopen the same instance with new data.
		if (slot == null || slot.IsEmpty())
			return;

        wUIDialog dlg = FindDialog(eUI.HeroInfo);
		if (dlg == null)
		{
			dlg = CreateDialog(eUI.HeroInfo, "HeroInfoUI", eUIAnchor.Center);
			if (dlg == null)
				return;
		}
		
		HeroInfoUI popup = dlg as HeroInfoUI;
		if (popup != null)
		{
			// parentUI is passed to the window. The two-argument overload passes eUI.None.
			popup.Open(parentUI, slot, heroList);
		}
	}

	public void OpenHeroInfo(HeroSlot slot, List<HeroSlot> heroList = null)
	{
		OpenHeroInfo(eUI.None, slot, heroList);
	}
	
	public void OpenTargetHeroInfo(HeroSlot slot)
	{
		if (slot == null || slot.IsEmpty())
			return;

		// not multiple
        wUIDialog dlg = FindPopup(eUI.TargetHeroInfo);
		if (dlg != null)
			return;

		dlg = CreatePopup(eUI.TargetHeroInfo);
		if (dlg == null)
			return;
		
		TargetHeroInfoUI popup = dlg as TargetHeroInfoUI;
		if (popup != null)
		{
			popup.Open(slot);
		}
	}
	
	//-----------------------------------------------------------
	// methods - Quit
	//-----------------------------------------------------------
	
	public bool IsOpenedQuitDialog()
	{
		// Looks only at registration, so a hidden but registered quit popup still counts as open.
		return FindPopup(eUI.Quit) != null;
	}

	public void OpenQuitDialog()
	{
		// At most one quit popup exists. Repeat calls do nothing.
		if (FindPopup(eUI.Quit) != null)
			return;
		
		wUIDialog popup = CreatePopup(eUI.Quit);
		if (popup != null)
		{
			popup.Open();
		}
	}
	
	public void CloseQuitDialog()
	{
		wUIDialog popup = FindPopup(eUI.Quit);
		if (popup != null)
		{
			ClosePopup(popup);
		}
	}
	
	public void ToggleQuitDialog()
	{
		// The toggle is ignored while the console is visible.
		wUIDialog dlg = FindDialog(eUI.Console);
		if (dlg != null && dlg.IsVisible == true)
		{
			return;
		}
		
		// An open quit dialog is closed. A new one opens only when no popup at all is registered,
		// so it never stacks on another popup.
		if (IsOpenedQuitDialog() == true)
		{
			CloseQuitDialog();
		}
		else if (IsOpenedPopup() == false)
		{
			OpenQuitDialog();
		}
	}
	
	//-----------------------------------------------------------
	// methods - Message Box
	//-----------------------------------------------------------
	
	public MessageBox1 CreateMessageBox1(string title, string msg, MessageBoxOkCallback cbOk = null)
	{
        // Message boxes are system popups and skip the IsReady check. They come back set up but
        // unopened; the Open overloads below show them.
        MessageBox1 msgBox = CreateSystemPopup(eUI.MessageBox1) as MessageBox1;
        if (msgBox != null)
        {
            msgBox.SetTitle(title);
            msgBox.SetMessage(msg);
            // A null callback is passed on as given.
            msgBox.SetOkCallback(cbOk);
        }
		return msgBox;
	}
	
	public void OpenMessageBox1(string title, string msg, MessageBoxOkCallback cbOk = null)
	{
        MessageBox1 msgBox = CreateMessageBox1(title, msg, cbOk);
        if (msgBox != null)
        {
            msgBox.Open();
        }
	}

	public void OpenMessageBox1(GameObject parent, string title, string msg, MessageBoxOkCallback cbOk)
	{
        MessageBox1 msgBox = CreateMessageBox1(title, msg, cbOk);
        if (msgBox != null)
        {
			// The parent is set after the title, message and callback and before Open.
			msgBox.SetParent(parent);
            msgBox.Open();
        }
	}

	public void OpenMessageBox1(string title, string msg, float time, MessageBoxOkCallback cbOk = null)
	{
		MessageBox1 msgBox = CreateMessageBox1(title, msg, cbOk);
		if (msgBox != null) {
			// The lifetime is set before opening. How it is used belongs to the message box.
			msgBox.SetAliveTime(time);
			msgBox.Open();
		}
	}

	public MessageBox2 CreateMessageBox2(string title, string msg, MessageBoxOkCallback cbOk, MessageBoxCancelCallback cbCancel = null)
	{
        // The two-button box takes both callbacks. The cancel callback defaults to null.
        MessageBox2 msgBox = CreateSystemPopup(eUI.MessageBox2) as MessageBox2;
        if (msgBox != null)
        {
            msgBox.SetTitle(title);
            msgBox.SetMessage(msg);
            msgBox.SetOkCallback(cbOk);
            msgBox.SetCancelCallback(cbCancel);
        }
		return msgBox;
	}
	
	public void OpenMessageBox2(string title, string msg, MessageBoxOkCallback cbOk, MessageBoxCancelCallback cbCancel)
	{
        MessageBox2 msgBox = CreateMessageBox2(title, msg, cbOk, cbCancel);
        if (msgBox != null)
        {
            msgBox.Open();
        }
	}

	public void OpenMessageBox2(GameObject parent, string title, string msg, MessageBoxOkCallback cbOk, MessageBoxCancelCallback cbCancel)
	{
        MessageBox2 msgBox = CreateMessageBox2(title, msg, cbOk, cbCancel);
        if (msgBox != null)
        {
			msgBox.SetParent(parent);
            msgBox.Open();
        }
	}

	public void OpenMessageBox2(string title, string msg, float time, MessageBoxOkCallback cbOk, MessageBoxCancelCallback cbCancel)
	{
		MessageBox2 msgBox = CreateMessageBox2(title, msg, cbOk, cbCancel);
		if (msgBox != null) {
			msgBox.SetAliveTime(time);
			msgBox.Open();
		}
	}

	public MessageBoxWithProgress CreateMessageBoxWithProgress(string title, string msg, string spriteName, MessageBoxOkCallback cbProgress)
	{
        // The progress box is set up with a callback and a sprite name before it is opened.
        MessageBoxWithProgress msgBox = CreateSystemPopup(eUI.MessageBoxWithProgress) as MessageBoxWithProgress;
        if (msgBox != null)
        {
            msgBox.SetTitle(title);
            msgBox.SetMessage(msg);
            msgBox.SetProgressCallback(cbProgress);
            msgBox.SetItemSptite(spriteName);
        }
		return msgBox;
	}
	
	public void OpenMessageBoxWithProgress(string title, string msg, string spriteName, MessageBoxOkCallback cbProgress)
	{
		MessageBoxWithProgress msgBox = CreateMessageBoxWithProgress(title, msg, spriteName, cbProgress);
		if (msgBox != null)
		{
			msgBox.Open();
			// StartProgress runs only after Open.
			msgBox.StartProgress();
		}
	}

	public void OpenMessageBoxWithProgress(GameObject parent, string title, string msg, int amount, string spriteName, MessageBoxOkCallback cbProgress)
	{
		MessageBoxWithProgress msgBox = CreateMessageBoxWithProgress(title, msg, spriteName, cbProgress);
		if (msgBox != null)
		{
			msgBox.SetParent(parent);
			msgBox.Open();
		}
	}
	
	public MessageBoxWithSprite CreateMessageBoxWithSprite(string title, string msg, List<Item> itemList, MessageBoxOkCallback cbOk)
	{
        // The item list is handed to AddItem after the text and callback.
        MessageBoxWithSprite msgBox = CreateSystemPopup(eUI.MessageBoxWithSprite) as MessageBoxWithSprite;
        if (msgBox != null)
        {
			msgBox.SetTitle(title);
			msgBox.SetMessage(msg);
			msgBox.SetOkCallback(cbOk);
			msgBox.AddItem(itemList);
        }
		return msgBox;
	}
	
	public void OpenMessageBoxWithSprite(string title, string msg, List<Item> itemList, MessageBoxOkCallback cbOk)
	{
        MessageBoxWithSprite msgBox = CreateMessageBoxWithSprite(title, msg, itemList, cbOk);
        if (msgBox != null)
        {
            msgBox.Open();
        }
	}

	public void OpenMessageBoxWithSprite(GameObject parent, string title, string msg, List<Item> itemList, MessageBoxOkCallback cbOk)
	{
        MessageBoxWithSprite msgBox = CreateMessageBoxWithSprite(title, msg, itemList, cbOk);
        if (msgBox != null)
        {
			msgBox.SetParent(parent);
            msgBox.Open();
        }
	}
	
	public MessageBoxAmount CreateMessageBoxAmount(string title, string msg, eDetailItemType itemType, int amount, MessageBoxOkCallback cbOk, MessageBoxCancelCallback cbCancel)
	{
        // Unlike the other boxes, this one goes through CreatePopup, so it returns null while
        // IsReady is false.
        MessageBoxAmount msgBox = CreatePopup(eUI.MessageBoxAmount) as MessageBoxAmount;
        if (msgBox != null)
        {
			msgBox.SetTitle(title);
			msgBox.SetMessage(msg);
			msgBox.SetAmount(amount);
			msgBox.SetItemImage(itemType);
			msgBox.SetOkCallback(cbOk);
			msgBox.SetCancelCallback(cbCancel);
        }
		return msgBox;
	}
	
	public void OpenMessageBoxAmount(string title, string msg, eDetailItemType itemType, int amount, MessageBoxOkCallback cbOk, MessageBoxCancelCallback cbCancel)
	{
		MessageBoxAmount msgBox = CreateMessageBoxAmount(title, msg, itemType, amount, cbOk, cbCancel);
		if (msgBox != null)
		{
			msgBox.Open();
		}
	}

	public void OpenMessageBoxAmount(string name, string title, string msg, eDetailItemType itemType, int amount, MessageBoxOkCallback cbOk, MessageBoxCancelCallback cbCancel)
	{
		MessageBoxAmount msgBox = CreateMessageBoxAmount(title, msg, itemType, amount, cbOk, cbCancel);
		if (msgBox != null)
		{
			// The instance name lets FindPopup(string) and ClosePopup(string) reach this box
			// later.
			msgBox.SetInstanceName(name);
			msgBox.Open();
		}
	}

	public void OpenMessageBoxAmount(GameObject parent, string title, string msg, eDetailItemType itemType, int amount, MessageBoxOkCallback cbOk, MessageBoxCancelCallback cbCancel)
	{
        MessageBoxAmount msgBox = CreateMessageBoxAmount(title, msg, itemType, amount, cbOk, cbCancel);
        if (msgBox != null)
        {
			msgBox.SetParent(parent);
            msgBox.Open();
        }
	}
	
	//-----------------------------------------------------------
	// methods - language
	//-----------------------------------------------------------
	
	public void OpenLanguageSelection()
	{
		// FindObjectOfType only sees active objects, so a hidden language window does not block
		// opening a new one.
		if (FindObjectOfType(typeof(LanguageUI)) != null)
			return;
		
		LanguageUI popup = CreatePopup(eUI.Language) as LanguageUI;
		if (popup != null)
		{
			popup.Open();
		}
	}
	
	//-----------------------------------------------------------
	// methods - options
	//-----------------------------------------------------------
	
	public void OpenGameOption()
	{
		// Most Open methods below use the same guard: any active object of the window's type,
		// anywhere in the scene, stops a second instance from being created.
		if (FindObjectOfType(typeof(GameOptionUI)) != null)
		{
			return;
		}
		
		GameOptionUI popup = CreatePopup(eUI.GameOption) as GameOptionUI;
		if (popup != null)
		{
			popup.Open();
		}
	}
	
	public void OpenBattleOption()
	{
		if (FindObjectOfType(typeof(BattleOptionUI)) != null)
		{
			return;
		}
		
		BattleOptionUI popup = CreatePopup(eUI.BattleOption) as BattleOptionUI;
		if (popup != null)
		{
			popup.Open();
		}
	}

	//-----------------------------------------------------------
	// methods - iteminfo
	//-----------------------------------------------------------
	public void OpenItemNavi(ItemInfo itemInfo, HeroInfo heroInfo = null)
	{
		// A null item is ignored before the duplicate check. The hero is optional.
		if (itemInfo == null)
			return;

		if (FindObjectOfType(typeof(ItemNaviUI)) != null) {
			return;
		}

		ItemNaviUI naviUI = CreatePopup(eUI.ItemNavi) as ItemNaviUI;
		if (naviUI != null) {
			naviUI.Open(itemInfo, heroInfo);
		}
	}

	//-----------------------------------------------------------
	// methods - user level up
	//-----------------------------------------------------------
	
	public void OpenUserLevelUpEffect()
	{
		// The current user level is read when the effect opens, not passed in.
		if (FindObjectOfType(typeof(UserLevelUpUI)) != null)
		{
			return;
		}
		
		UserLevelUpUI popup = CreatePopup(eUI.UserLevelUpEffect) as UserLevelUpUI;
		if (popup != null)
		{
			int level = ns.Single<GameInfo>.Instance.User.Level;
			popup.Open(level);
		}
	}

	//-----------------------------------------------------------
	// methods - hero enchant
	//-----------------------------------------------------------
	
	public void OpenHeroEnchantEffect(HeroSlot oldHero, HeroSlot newHero)
	{
		// Both the old and the new hero must be present and non-empty, because the effect compares
		// the two.
		if (oldHero == null || oldHero.IsEmpty() ||
		    newHero == null || newHero.IsEmpty())
		{
			return;
		}
		
		if (FindObjectOfType(typeof(HeroEnchantEffectUI)) != null)
		{
			return;
		}
		
		HeroEnchantEffectUI popup = CreatePopup(eUI.HeroEnchantEffect) as HeroEnchantEffectUI;
		if (popup != null)
		{
			popup.Open(oldHero, newHero);
		}
	}

	//-----------------------------------------------------------
	// methods - hero summon
	//-----------------------------------------------------------
	
	public void OpenHeroSummonEffect(HeroSlot hero)
	{
		// An empty or null hero slot skips the effect.
		if (hero == null || hero.IsEmpty())
		{
			return;
		}
		
		if (FindObjectOfType(typeof(HeroSummonEffectUI)) != null)
		{
			return;
		}

		// 몬스터 소환 조우한 경우에는 레포트를 표시하지 않는다.
		cItemSummonData itemSummonInfo = ns.Single<GameInfo>.Instance.ItemSummon;
		// The pause flag is set before creation, so it stays set even when the popup cannot be
		// created.
		itemSummonInfo.PauseHeroSummonEffect = true;

		HeroSummonEffectUI popup = CreatePopup(eUI.HeroSummonEffect) as HeroSummonEffectUI;
		if (popup != null)
		{
			popup.Open(hero);
		}
	}

	//-----------------------------------------------------------
	// methods - hero gradeup
	//-----------------------------------------------------------
	
	public void OpenHeroGradeUpEffect(HeroSlot oldHero, HeroSlot newHero, bool isSuccess)
	{
		// The success flag goes to the effect along with both hero snapshots.
		if (oldHero == null || oldHero.IsEmpty() ||
		    newHero == null || newHero.IsEmpty())
		{
			return;
		}
		
		if (FindObjectOfType(typeof(HeroGradeUpEffectUI)) != null)
		{
			return;
		}
		
		HeroGradeUpEffectUI popup = CreatePopup(eUI.HeroGradeUpEffect) as HeroGradeUpEffectUI;
		if (popup != null)
		{
			popup.Open(oldHero, newHero, isSuccess);
		}
	}
	
	//-----------------------------------------------------------
	// methods - hero inventory
	//-----------------------------------------------------------
	
	public void OpenHeroInventory()
	{
		// The inventory windows are popups created on demand, one instance at a time.
		if (FindObjectOfType(typeof(HeroInventoryUI)) != null)
		{
			return;
		}
		
		HeroInventoryUI popup = CreatePopup(eUI.HeroInventory) as HeroInventoryUI;
		if (popup != null)
		{
			popup.Open();
		}
	}
	
	//-----------------------------------------------------------
	// methods - item inventory
	//-----------------------------------------------------------
	
	public void OpenItemInventory()
	{
		if (FindObjectOfType(typeof(ItemInventoryUI)) != null)
		{
			return;
		}
		
		ItemInventoryUI popup = CreatePopup(eUI.ItemInventory) as ItemInventoryUI;
		if (popup != null)
		{
			popup.Open();
		}
	}
	
	/// <summary>
	/// The item windows that follow receive the caller's object array through Open unchanged.
	/// </summary>
	public void OpenInfuseItem(object[] param)
	{
		if (FindObjectOfType(typeof(ItemInfuseUI)) != null)
		{
			return;
		}
		
		ItemInfuseUI popup = CreatePopup(eUI.ItemInfuse) as ItemInfuseUI;
		if (popup != null)
		{
			popup.Open(param);
		}
	}
	
	public void OpenInfuseItemResult(object[] param)
	{
		if (FindObjectOfType(typeof(ItemInfoResultUI)) != null)
		{
			return;
		}
		
		ItemInfoResultUI popup = CreatePopup(eUI.ItemInfuseResult) as ItemInfoResultUI;
		if (popup != null)
		{
			popup.Open(param);
		}
	}
	
	public void OpenPromotionItem(object[] param)
	{
		if (FindObjectOfType(typeof(ItemPromotionUI)) != null)
		{
			return;
		}
		
		ItemPromotionUI popup = CreatePopup(eUI.PromotionItem) as ItemPromotionUI;
		if (popup != null)
		{
			popup.Open(param);
		}
	}

	public void OpenCompositeItem(object[] param)
	{
		if (FindObjectOfType(typeof(ItemCompositeUI)) != null)
		{
			return;
		}
		
		ItemCompositeUI popup = CreatePopup(eUI.CompositeItem) as ItemCompositeUI;
		if (popup != null)
		{
			popup.Open(param);
		}
	}

	/// <summary>
	/// The tab is wrapped in a one-element object array because Open takes a parameter array. The
	/// cash tab is the default.
	/// </summary>
	public void OpenCashShopDialog(eCashShopTab tabType = eCashShopTab.TAB_CASH)
	{
		if (FindObjectOfType(typeof(CashShopUI)) != null)
		{
			return;
		}
		
        CashShopUI popup = CreatePopup(eUI.CashShop) as CashShopUI;
		if (popup != null)
		{
			popup.Open(new object[] { tabType });
		}
	}

    /// <summary>
    /// The friends window takes its starting page the same way, inside an object array.
    /// </summary>
    public void OpenFriendDialog(eFriendPage tabType=eFriendPage.FriendList)
    {
        if(FindObjectOfType(typeof(FriendUI))!=null)
        {
            return;
        }

        FriendUI popup = CreatePopup(eUI.Friend) as FriendUI;
        if (popup != null)
        {
            popup.Open(new object[] {tabType});
        }
    }


	//-----------------------------------------------------------
	// methods - mission
	//-----------------------------------------------------------

	public void OpenMissionDialog()
	{
		// Mission windows follow the standard guard-create-open sequence with no extra data.
		if (FindObjectOfType(typeof(MissionUI)) != null)
		{
			return;
		}

		MissionUI popup = CreatePopup(eUI.Mission) as MissionUI;
		if (popup != null)
		{
			popup.Open();
		}
	}
	
	//-----------------------------------------------------------
	// methods - mission achievement
	//-----------------------------------------------------------
	
	public void OpenMissionAchieve()
	{
		if (FindObjectOfType(typeof(MissionAchieveUI)) != null)
		{
			return;
		}
		
		MissionAchieveUI popup = CreatePopup(eUI.MissionAchieve) as MissionAchieveUI;
		if (popup != null)
		{
			popup.Open();
		}
	}

    public void OpenMissionEvent()
    {
        if (FindObjectOfType(typeof(MissionEventUI)) != null)
        {
            return;
        }

        MissionEventUI popup = CreatePopup(eUI.MissionEvent) as MissionEventUI;
        if (popup != null)
        {
            popup.Open();
        }
    }

	//-----------------------------------------------------------
	// methods - socket
	//-----------------------------------------------------------

	public void OpenSocketStoneCollect()
	{
		// Socket windows are opened without arguments.
		if (FindObjectOfType(typeof(SocketStoneCollectUI)) != null)
		{
			return;
		}
		
		SocketStoneCollectUI popup = CreatePopup(eUI.SocketStoneCollect) as SocketStoneCollectUI;
		if (popup != null)
		{
			popup.Open();
		}
	}

	public void OpenSocketUpgrade()
	{
		if (FindObjectOfType(typeof(SocketUpgradeUI)) != null)
		{
			return;
		}
		
		SocketUpgradeUI popup = CreatePopup(eUI.SocketUpgrade) as SocketUpgradeUI;
		if (popup != null)
		{
			popup.Open();
		}
	}

	/// <summary>
	/// The slot number is set before Open, so the window has it when it opens.
	/// </summary>
	public void OpenSocketCollectReserve(int slotNum)
	{
		if (FindObjectOfType(typeof(SocketCollectReserveUI)) != null)
		{
			return;
		}
		
		SocketCollectReserveUI popup = CreatePopup(eUI.SocketCollectReserve) as SocketCollectReserveUI;
		if (popup != null)
		{
			popup.SetSlotNum (slotNum);
			popup.Open();
		}
	}
	
	//-----------------------------------------------------------
	// methods - 콜로세움
	//-----------------------------------------------------------

	public void OpenColosseumMainUI()
	{
		// Colosseum windows follow the same single-instance pattern.
		if (FindObjectOfType(typeof(ColosseumMainUI)) != null)
		{
			return;
		}
		
		ColosseumMainUI popup = CreatePopup(eUI.ColosseumMainUI) as ColosseumMainUI;
		if (popup != null)
		{
			popup.Open();
		}
	}

	public void OpenColosseumEntireDeckUI()
	{
		if (FindObjectOfType(typeof(ColosseumEntireDeckUI)) != null)
		{
			return;
		}
		
		ColosseumEntireDeckUI popup = CreatePopup(eUI.ColosseumEntireDeckUI) as ColosseumEntireDeckUI;
		if (popup != null)
		{
			popup.Open();
		}
	}

	public void OpenColosseumDeckSettingUI()
	{
		if (FindObjectOfType(typeof(ColosseumDeckSettingUI)) != null)
		{
			return;
		}
		
		ColosseumDeckSettingUI popup = CreatePopup(eUI.ColosseumDeckSettingUI) as ColosseumDeckSettingUI;
		if (popup != null)
		{
			popup.Open();
		}
	}


	//-----------------------------------------------------------
	// methods - others
	//-----------------------------------------------------------
	
	public void OpenPostDialog()
	{
		// Mail and achievement windows are plain single-instance popups.
		if (FindObjectOfType(typeof(PostUI)) != null)
		{
			return;
		}
		
		PostUI popup = CreatePopup(eUI.Post) as PostUI;
		if (popup != null)
		{
			popup.Open();
		}
	}
	
	public void OpenAchievementDialog()
	{
		if (FindObjectOfType(typeof(AchievementUI)) != null)
		{
			return;
		}
		
		AchievementUI popup = CreatePopup(eUI.Achievement) as AchievementUI;
		if (popup != null)
		{
			popup.Open();
		}
	}

	public void OpenSelectAdventureUI(eFieldType fieldType = eFieldType.AUTO, FieldTableInfo fieldTableInfo = null)
	{
		// The field type defaults to AUTO and the table info to null. Both are applied through
		// Setup before Open.
		if (FindObjectOfType(typeof(SelectAdventureUI)) != null)
		{
			return;
		}
		
		SelectAdventureUI popup = CreatePopup(eUI.AdventureDungeon) as SelectAdventureUI;
		if (popup != null)
		{
			popup.Setup(fieldType, fieldTableInfo);
			popup.Open();
		}
	}

	public void OpenSelectAdventureNormalUI()
	{
		if (FindObjectOfType(typeof(SelectAdventureUI)) != null)
		{
			return;
		}
		
		SelectAdventureUI popup = CreatePopup(eUI.AdventureDungeon) as SelectAdventureUI;
		if (popup != null)
		{
			// Preset to the normal field with no table info.
			popup.Setup(eFieldType.NORMAL, null);
			popup.Open();
		}
	}

	public void OpenSelectAdventureHardUI()
	{
		if (FindObjectOfType(typeof(SelectAdventureUI)) != null)
		{
			return;
		}
		
		SelectAdventureUI popup = CreatePopup(eUI.AdventureDungeon) as SelectAdventureUI;
		if (popup != null)
		{
			// Preset to the hard field with no table info.
			popup.Setup(eFieldType.HARD, null);
			popup.Open();
		}
	}

	/// <summary>
	/// Opens the dungeon inofui.
	/// </summary>
	/// <param name="dungeonIndex">Dungeon index.</param>
	/// <param name="isDayOfWeekArea_">If set to <c>true</c> is day of week area.</param>
	public bool OpenDungeonInofUI( int dungeonIndex, bool isDayOfWeekArea_ = false)
	{
		// A locked dungeon gets a message box with an empty title and an empty OK handler, then
		// returns false.
		if (false == ns.Single<GameInfo>.Instance.Adventure.hasUnLocked_Dungeon( dungeonIndex))
		{
			//던전이 보이지않습니다
			string msg = StringUtil.GetString("Pop_invisibility_entrance");
			this.OpenMessageBox1( string.Empty, msg, delegate()
			                     {
			});

			return false;
		}

		// An active detail window also makes the method return false, so callers can tell whether
		// this call opened one.
		if (FindObjectOfType(typeof(DungeonUIDetailInfo)) != null)
		{
			return false;
		}

		DungeonUIDetailInfo dungeondetailinfoui = CreatePopup(eUI.DungeonDetailInfo) as DungeonUIDetailInfo;
		if (dungeondetailinfoui != null)
		{
			AdventureAreaData areaData = ns.Single<GameInfo>.Instance.Adventure.GetDungeonData( dungeonIndex);
			// true is returned only when the area data was found and the window opened. Missing
			// data logs an error and returns false.
			if (null != areaData)
			{
				dungeondetailinfoui.SetDungeonData(areaData, isDayOfWeekArea_);
				dungeondetailinfoui.Open();
				NSDebug.DebugLog("입장 성공 : " + dungeonIndex);

				return true;
			}
			else
			{
				NSDebug.DebugLogError("AdventureAreaData areaData == null, dungeonIndex : " + dungeonIndex);
			}
		}

		return false;
	}
	
	public bool SetDungeonInofUIForBattle( int dungeonIndex)
	{
		// Same lock and duplicate checks as OpenDungeonInofUI.
		if (false == ns.Single<GameInfo>.Instance.Adventure.hasUnLocked_Dungeon( dungeonIndex))
		{
			//던전이 보이지않습니다
			string msg = StringUtil.GetString("Pop_invisibility_entrance");
			this.OpenMessageBox1( string.Empty, msg, delegate()
			                     {
			});
			
			return false;
		}
		
		if (FindObjectOfType(typeof(DungeonUIDetailInfo)) != null)
		{
			return false;
		}
		
		DungeonUIDetailInfo dungeondetailinfoui = CreatePopup(eUI.DungeonDetailInfo) as DungeonUIDetailInfo;
		if (dungeondetailinfoui != null)
		{
			AdventureAreaData areaData = ns.Single<GameInfo>.Instance.Adventure.GetDungeonData( dungeonIndex);
            dungeondetailinfoui.SetDungeonData(areaData, false);
			// Instead of opening the window, the area data is loaded and ImmediatelyBattle is
			// called on it. The day-of-week flag is always false.
			dungeondetailinfoui.ImmediatelyBattle();
			
			return true;
		}
		
		return false;
	}

	public void OpenArenaDeckSettingUI(eArenaMode mode, bool isFriendlyMatch = false)
	{
		// Arena and adventure deck setup share the troop organization window, so one blocks the
		// other.
		if (FindObjectOfType(typeof(TroopOrganizationUI)) != null)
		{
			return;
		}

		TroopOrganizationUI popup = CreatePopup(eUI.TroopOrganization) as TroopOrganizationUI;
		if (popup != null)
		{
			popup.SetArenaMode(mode);

			// ARENA_RANK uses the Arena deck and ARENA_FAIR_RANK uses the ArenaFair deck. Any
			// other mode sets no troop info before Open.
			if (mode == eArenaMode.ARENA_RANK)
				popup.SetTroopInfo(eHeroDeckType.Arena, isFriendlyMatch);
			if (mode == eArenaMode.ARENA_FAIR_RANK)
				popup.SetTroopInfo(eHeroDeckType.ArenaFair, isFriendlyMatch);
			popup.Open();
		}

	}

	public bool OpenAdventureDeckSettingUI(int dungeonIndex, bool repeatBattle = false)
	{
		// Returns true only when the deck window opens with area data. A locked dungeon shows the
		// same message box as the detail path.
		if (false == ns.Single<GameInfo>.Instance.Adventure.hasUnLocked_Dungeon(dungeonIndex))
		{
			// 던전이 보이지 않습니다.
			string msg = StringUtil.GetString("Pop_invisibility_entrance");
			this.OpenMessageBox1(string.Empty, msg, delegate()
			                   	{
			});
			
			return false;
		}
		
		if (FindObjectOfType(typeof(TroopOrganizationUI)) != null)
		{
			return false;
		}
		
		TroopOrganizationUI popup = CreatePopup(eUI.TroopOrganization) as TroopOrganizationUI;
		if (popup != null)
		{
			AdventureAreaData areaData = ns.Single<GameInfo>.Instance.Adventure.GetDungeonData( dungeonIndex);
			if(areaData != null)
			{
				NSDebug.DebugLog("입장 성공 : " + dungeonIndex);
				// The dungeon's parent field comes from the area data. The day-of-week flag is
				// false.
				popup.SetDungeonInfo(areaData.AreaInfo, false);
				popup.SetFieldInfo(areaData.ParantFieldInfo);
				popup.SetTroopInfo(eHeroDeckType.Adventure, false);
				popup.Open();

				if (repeatBattle)
				{
					// Example: with a limit of 5, a count of 5 resets the repeat state and the
					// window opens without the repeat flag. A count of 2 sets the flag on.
					if (ns.Single<GameInfo>.Instance.Adventure.RepeatBattleCount >= ns.Single<GameInfo>.Instance.Adventure.ForeachRepeatBattleCount)
					{
						ns.Single<GameInfo>.Instance.Adventure.ResetRepeatBattle();
					}
					else
					{
						// 반복 전투 플래그를 단다.
						popup.BattleRepeat(true);
					}
				}

				return true;
			}
			else
			{
				NSDebug.DebugLogError("AdventureAreaData areaData == null, dungeonIndex : " + dungeonIndex);
			}
		}
		
		return false;
	}

	public void OpenAdventureDeckSettingUI(DungeonTableInfo info, FieldTableInfo fieldInfo, bool isDayOfWeekArea_= false)
	{
		if (FindObjectOfType(typeof(TroopOrganizationUI)) != null)
		{
			return;
		}
		
		TroopOrganizationUI popup = CreatePopup(eUI.TroopOrganization) as TroopOrganizationUI;
		if (popup != null)
		{
			// This overload takes the tables directly and returns nothing, so callers cannot see
			// whether it opened.
			popup.SetDungeonInfo(info, isDayOfWeekArea_);
			popup.SetFieldInfo(fieldInfo);
			popup.SetTroopInfo(eHeroDeckType.Adventure,false);
			popup.Open();
		}
	}
	
	public void SetAdventureDeckSettingUIForBattle(DungeonTableInfo info, FieldTableInfo fieldInfo)
	{
		if (FindObjectOfType(typeof(TroopOrganizationUI)) != null)
		{
			return;
		}
		TroopOrganizationUI popup = CreatePopup(eUI.TroopOrganization) as TroopOrganizationUI;
		if (popup != null)
		{
			popup.SetDungeonInfo(info, false);
            popup.SetFieldInfo(fieldInfo);
			popup.SetTroopInfo(eHeroDeckType.Adventure,false);
			// The window is set up and starts the battle at once, without Open being called.
			popup.OnClick_BattleStart();
		}
	}

	public void OpenImmediatelyClearResultUI(RES_LEAVE_DUNGEON resLeaveDungeon, List<HeroSlot> oldHeroList)
	{
		if (FindObjectOfType(typeof(ImmediatelyClearResultUI)) != null)
		{
			return;
		}
		
		ImmediatelyClearResultUI popup = CreatePopup(eUI.ImmediatelyClearResult) as ImmediatelyClearResultUI;
		if (popup != null)
		{
			// The server result and the heroes as they were before are set before Open.
			popup.SetData(resLeaveDungeon, oldHeroList);
			popup.Open();
		}
	}

	#region 콘텐츠상점(비밀상점, 공적상점, 클랜포인트상점, 소울포인트상점)
	/// <summary>
	/// The shop type is set before Open, so one window type serves every contents shop.
	/// </summary>
	public void OpenContentShopUI(eContentsType shopType)
	{
		// 중복 방지
		if (FindObjectOfType(typeof(ContentShopUI)) != null)
		{
			return;
		}

		ContentShopUI popup = CreatePopup(eUI.ContentShop) as ContentShopUI;
		if (popup != null)
		{
			popup.SetShopType(shopType);
			popup.Open();
		}
	}

    /// <summary>
    /// Shares the duplicate guard and creates the refresh-count popup.
    /// </summary>
    public void OpenContentsShopRefreshUI()
    {
        // 중복 방지
        if (FindObjectOfType(typeof(ContentsShopCountUI)) != null)
        {
            return;
        }

        ContentsShopCountUI popup = CreatePopup(eUI.ContentsShopRefreshUI) as ContentsShopCountUI;
        if (popup != null)
        {
        }
    }
	#endregion

	#region Conquest
	/// <summary>
	/// Each conquest window opens with no arguments behind the same single-instance guard.
	/// </summary>
	public void OpenConquestWarLogUI()
	{
		// 중복 방지
		if (FindObjectOfType(typeof(ConquestWarLogUI)) != null)
		{
			return;
		}
		
		ConquestWarLogUI popup = CreatePopup(eUI.ConquestWarLog) as ConquestWarLogUI;
		if (popup != null)
		{
			popup.Open();
		}
	}

	public void OpenConquestRankUI()
	{
		// 중복 방지
		if (FindObjectOfType(typeof(ConquestRankUI)) != null)
		{
			return;
		}
		
		ConquestRankUI popup = CreatePopup(eUI.ConquestRank) as ConquestRankUI;
		if (popup != null)
		{
			popup.Open();
		}
	}

	public void OpenConquestBuffInfoUI()
	{
		// 중복 방지
		if (FindObjectOfType(typeof(ConquestBuffInfoUI)) != null)
		{
			return;
		}
		
		ConquestBuffInfoUI popup = CreatePopup(eUI.ConquestBuffInfo) as ConquestBuffInfoUI;
		if (popup != null)
		{
			popup.Open();
		}
	}

	#endregion

	#region 어레나

	// 어레나에서 상대방 타일 클릭시 정보 열람
	public void OpenUserDetailInfoArenaUI(RES_TARGET_DETAIL_INFO userInfo)
	{
		// 중복 방지
		if (FindObjectOfType(typeof(UserDetailInfoUI_Arena)) != null)
		{
			return;
		}

		// The target's detail data is set before Open.
		UserDetailInfoUI_Arena popup = CreatePopup(eUI.UserDetailUIArena) as UserDetailInfoUI_Arena;
		if (popup != null)
		{
			popup.SetHeroInfo(userInfo);
			popup.Open();
		}
	}
    #endregion

    /// <summary>
    /// The chat user window gets the game id and the detail data before opening.
    /// </summary>
    public void OpenChatUIUserInfo(string strGameID_,RES_TARGET_DETAIL_INFO userInfo)
    {
        if (FindObjectOfType(typeof(ChatUI_UserInfo)) != null)
        {
            return;
        }

        ChatUI_UserInfo popup = CreatePopup(eUI.ChatUserInfo) as ChatUI_UserInfo;
        if (popup != null)
        {
            popup.SetChatInfo(strGameID_, userInfo);
            popup.Open();
        }
    }

	/// <summary>
	/// 장비 착용하면 해당 창 열어준다.
	/// </summary>
	/// <param name="userInfo">User Info.</param>
	public void OpenUserInfoUI(RES_TARGET_DETAIL_INFO userInfo)
	{
		// This path has no duplicate check, so repeated calls can stack several arena detail
		// popups.
		UserDetailInfoUI_Arena popup = CreatePopup(eUI.UserDetailUIArena) as UserDetailInfoUI_Arena;
		if (popup != null)
		{
			popup.SetHeroInfo(userInfo);
			popup.Open();
		}
	}

	//-----------------------------------------------------------
	// methods - Tutorial
	//-----------------------------------------------------------
	
	public void OpenTutorialUI( TutorialUI.EventData eventData)
	{
		// Only one tutorial popup is active at a time. The event data is set before Open.
		if (FindObjectOfType(typeof(TutorialUI)) != null)
			return;

		TutorialUI tutorialUI = CreatePopup(eUI.Tutorial) as TutorialUI;
		if (tutorialUI != null) {
			tutorialUI.SetEventDataInfo( eventData);
			tutorialUI.Open();
		}
	}
	
	//-----------------------------------------------------------
	// methods - Hero Pos Info UI
	//-----------------------------------------------------------
	public void OpenHeroPosInfoUI(eHeroDeckType troopType = eHeroDeckType.None, int deckIndex = 0)
	{
		// Setup, SetHeroPosInfo and Open run in that order, so the positions are filled from the
		// deck chosen in Setup.
		if (FindObjectOfType(typeof(HeroPosInfoUI)) != null)
		{
			return;
		}
		
		HeroPosInfoUI popup = CreatePopup(eUI.HeroPosInfo) as HeroPosInfoUI;
		if (popup != null)
		{
			popup.Setup(troopType, deckIndex);
			popup.SetHeroPosInfo();
			popup.Open();
		}
	}

	//-----------------------------------------------------------
	// methods - 소환하기
	//-----------------------------------------------------------
	public void OpenItemSummonUI()
	{
		// A registered ItemSummon dialog is used first, covering a window placed in the scene.
		// Otherwise a popup is created.
		if (FindObjectOfType(typeof(ItemSummonUI)) != null)
		{
			return;
		}

		ItemSummonUI itemSummonUI = FindDialog<ItemSummonUI>( eUI.ItemSummon);
		if (itemSummonUI != null)
		{
			itemSummonUI.Open();
		}
		else
		{
			itemSummonUI = CreatePopup(eUI.ItemSummon) as ItemSummonUI;
			if (itemSummonUI != null)
			{
				itemSummonUI.Open();
			}
		}
	}

	//-----------------------------------------------------------
	// methods - Item Acquired Notification
	//-----------------------------------------------------------

	public void OpenAcquiredItemNotification(ItemInfo info, long acquireAmount, bool trade = false)
	{
		// The stored amount is read from the inventory when the notice opens and shown next to the
		// acquired amount.
		if (info == null)
			return;

		if (FindObjectOfType(typeof(AcquiredItemNotification)) != null)
		{
			return;
		}

		AcquiredItemNotification itemAcquiredNotification = CreatePopup(eUI.AcquiredItemNotification) as AcquiredItemNotification;
		if (itemAcquiredNotification != null)
		{
			int currItemAmount = ns.Single<GameInfo>.Instance.ItemInven.GetItemAmount_ByItemIndex(info.index);
			itemAcquiredNotification.OpenSetSingleItem(info, currItemAmount, acquireAmount, trade);
		}
	}

	public void OpenAcquiredItemNotification(List<ItemSlot_Info> itemList)
	{
		// A null or empty list shows nothing.
		if (itemList == null || itemList.Count <= 0)
			return;
		
		if (FindObjectOfType(typeof(AcquiredItemNotification)) != null)
		{
			return;
		}
		
		AcquiredItemNotification itemAcquiredNotification = CreatePopup(eUI.AcquiredItemNotification) as AcquiredItemNotification;
		if (itemAcquiredNotification != null)
		{
			// A single entry uses the single-item view with its current inventory amount. Two or
			// more use the multi-item view.
			if (itemList.Count == 1)
			{
				int currItemAmount = ns.Single<GameInfo>.Instance.ItemInven.GetItemAmount_ByItemIndex(itemList[0].Info.index);
				itemAcquiredNotification.OpenSetSingleItem(itemList[0].Info, currItemAmount, itemList[0].Amount);
			}
			else
			{
				itemAcquiredNotification.OpenSetMultipleItem(itemList);
			}
		}
	}

    //-----------------------------------------------------------
    // methods - History Direct UI
    //-----------------------------------------------------------

    public void OpenHistoryDirectUI(HistoryRewardInfo info, bool isReplay)
    {
        if (FindObjectOfType(typeof(HistoryDirectUI)) != null)
        {
            return;
        }

        // The list and the replay flag are set before Open.
        HistoryDirectUI itemAcquiredNotification = CreatePopup(eUI.HistoryDirect) as HistoryDirectUI;
        if (itemAcquiredNotification != null)
        {
            itemAcquiredNotification.SetDLGList(info, isReplay);
            itemAcquiredNotification.Open();
        }
    }


	#region wasc
	public void OpenSelectDayOfWeekUI()
	{
		// Nothing opens until the server replies. A non-success status or a reply of another type
		// ends the callback silently.
		GameServer.Instance.Request.request_DayOfToday((object data, eResType state) =>
		{
			if (state != eResType.ERROR_SUCCESS)
			{
				return;
			}
			
			RES_DAY_OF_TODAY res = data as RES_DAY_OF_TODAY;
			if (res == null)
			{
				return;
			}

			// OpenPopup refuses a second instance and returns null, and the day is then not
			// applied.
			wUIDialog find = OpenPopup(eUI.DayOfWeekDungeon);
            if (null == find)
            {
                return;
            }

            SelectDayOfWeekUI popup = find as SelectDayOfWeekUI;
            popup.setDayOfToday(res.Day);
		}
		);
	}

	// 탐험목록 UI 창
	public void OpenExploreUI()
	{
		// When the explore list was already received, the popup opens at once. Otherwise a
		// successful server reply must come first.
		if ( ns.Single<GameInfo>.Instance.Explore.isRecved)
		{
			this.OpenPopup(eUI.Explore);
		}
		else 
		{
			GameServer.Instance.Request.request_ExploreList((object data, eResType state) =>
			{
				if (state != eResType.ERROR_SUCCESS)
				{
					return;
				}
				
				RES_EXPLORE_LIST res = data as RES_EXPLORE_LIST;
				if (res == null)
				{
					return;
				}

				// This branch opens the same popup as the cached branch.
				wUIDialog find = this.OpenPopup(eUI.Explore);
                if (null == find)
                {
                    return;
                }
			});
		}
    }

	public void OpenSelectArenaUI()
	{
		// Arena selection and friendly-match windows are single-instance popups without arguments.
		if (FindObjectOfType(typeof(SelectArenaUI)) != null)
		{
			return;
		}
		
		SelectArenaUI popup = CreatePopup(eUI.SelectArena) as SelectArenaUI;
		if (popup != null)
		{
			popup.Open();
		}
	}

	public void OpenArenaFriendlyMatchUI()
	{
		if (FindObjectOfType(typeof(ArenaFriendlyMatchUI)) != null)
		{
			return;
		}
		
		ArenaFriendlyMatchUI popup = CreatePopup(eUI.ArenaFriendlyMatch) as ArenaFriendlyMatchUI;
		if (popup != null)
		{
			popup.Open();
		}
	}
	
	public void OpenHelpUI(eHelpGuideType helpGuideType)
	{
		// No duplicate guard is used, so each call creates a new help popup. The guide is
		// activated through setActiveGuide; Open is not called here.
		wUIDialog find = CreatePopup(eUI.Help);
		if (null == find)
		{
			return;
		}
		
		HelpUI popup = find as HelpUI;
		popup.setActiveGuide(helpGuideType);
	}

	public void OpenGuildBattleGuardDeckUI()
	{
		// The guild battle windows that follow are single-instance popups.
		if (FindObjectOfType(typeof(GuildGuardSetUI)) != null)
		{
			return;
		}

		GuildGuardSetUI popup = CreatePopup(eUI.GuildBattleGuard) as GuildGuardSetUI;
		if (popup != null)
		{
			popup.Open();
		}
	}

	public void OpenGuildBattleGuardDeckSetUI(eHeroDeckType DeckType)
	{
		if (FindObjectOfType(typeof(GuildBattleGuardDeckUI)) != null)
		{
			return;
		}

		GuildBattleGuardDeckUI popup = CreatePopup(eUI.GuildBattleDeckSet) as GuildBattleGuardDeckUI;
		if (popup != null)
		{
			// The deck type is passed to SetArmyInfo before Open.
			popup.SetArmyInfo (DeckType);
			popup.Open();
		}
	}

	public void OpenGuildBattleUI()
	{
		if (FindObjectOfType(typeof(GuildBattleFightUI)) != null)
		{
			return;
		}
		
		GuildBattleFightUI popup = CreatePopup(eUI.GUildBattleFight) as GuildBattleFightUI;
		if (popup != null)
		{
			popup.Open();
		}
	}

	public void OpenGuildBattleMatchingUI()
	{
		if (FindObjectOfType(typeof(GuildBattleMatchingUI)) != null)
		{
			return;
		}
		
		GuildBattleMatchingUI popup = CreatePopup(eUI.GuildBattleMatchingUI) as GuildBattleMatchingUI;
		if (popup != null)
		{
			popup.Open();
		}
	}
	#endregion

	//이벤트 아이템
	public void OpenEventItem(eEventItemType type)
	{
		// The event item type is set before Open.
		if (FindObjectOfType(typeof(EventItemUI)) != null)
		{
			return;
		}

		EventItemUI popup = CreatePopup(eUI.EventItem) as EventItemUI;
		if (popup != null)
		{
			popup.SetEventItemType(type);
			popup.Open();
		}
	}

	public void OpenAdvTowerUI()
	{
		// The guard checks for SelectAdventureUI, the same type the adventure dungeon popup uses.
		// The tower window therefore cannot open while adventure selection is active, nor the
		// reverse.
		if (FindObjectOfType(typeof(SelectAdventureUI)) != null)
		{
			return;
		}
		
		SelectAdventureUI popup = CreatePopup(eUI.SelectAdvTowerUI) as SelectAdventureUI;
		if (popup != null)
		{
			popup.Open();
		}
	}
}
