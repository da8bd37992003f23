/*
 * Owns the battle screen's UI elements and reaches all of them through GetUI. They sit in two
 * lists: a fixed scene list indexed by BattleUI_ID, and a second list of elements instantiated
 * from prefabs. Setup must run PreInit, Init, then PostInit: PreInit stores the game manager,
 * pre-inits scene elements, instantiates prefab elements and the dialogue object; Init initialises
 * every element and saves the main camera's background colour; PostInit may switch on auto battle
 * and the turn panel. Each frame UpdateUI updates only elements whose _toggled flag is set, and
 * the turn hooks fan out to selected elements. Clicks and pointer events from elements come back
 * here, are filtered for real-time PvP and a disabled UI camera, then forwarded to the element
 * itself.
 */
using System.Collections.Generic;
using UnityEngine;

public class BattleUI : MonoBehaviour 
{
	/// <summary>
	/// Cached instance, filled lazily by Instance from BattleFacade; nothing in this class sets it
	/// back to null.
	/// </summary>
	[HideInInspector]
	public static BattleUI		_instance = null;										

	public Color				_color_Me;
	public Color				_color_Enemy;
	public Color				_color_Friend;
	public BattleSceneLoadingUI _battleSceneLoadingUI;
	public BattleSceneLoadingUI_Simple _battleSceneLoadingUI_Simple;
	/// <summary>
	/// The entry at index k must carry _uiId equal to PREFAB_UI_START + 1 + k, because
	/// PreInitPrefabUI, InitPrefabUI and GetUI all map ids to indexes by that offset.
	/// </summary>
	public List<UIPrefabLoadInfo>	_uiPrefabList;
	/// <summary>
	/// Scaled by ScreenResize; while its Camera component is disabled, the click and pointer
	/// handlers drop every event.
	/// </summary>
	public Transform			_uiCamTransform;											
	public Transform			_showUICamTransform;										 
	public Transform			_centerAnchor;
	public Transform			_topRight;														
	/// <summary>
	/// Deactivated by OnBattleResume; StopBlackScreen returns early when this reference is unset or
	/// destroyed.
	/// </summary>
	public GameObject			_blackScreen;
	public GameObject			_coopUIObj;
	public FlickSensor			_flickSenser;
	/// <summary>
	/// Instantiated once by InitDialogueUI into _dialogueUIObj, which every dialogue-panel
	/// PlayDialogue overload reuses.
	/// </summary>
	public GameObject			_dialogueUI_Pefab;
	public GameObject			_dialogueUIObj;
	[HideInInspector]
	public GameManager			_gameMgr;
	[HideInInspector]
	public bool					_isDoingAttack;

	
	/// <summary>
	/// Scene elements indexed directly by BattleUI_ID from 0 to COUNT-1; slots may be null, and
	/// PreInit, Init and the toggle methods skip null slots.
	/// </summary>
	[SerializeField]
	private List<BattleUI_Element>	_uiList;
	/// <summary>
	/// Rebuilt in PreInit in the order of _uiPrefabList, so a prefab id has the same offset into
	/// both lists.
	/// </summary>
	[SerializeField]
	private List<BattleUI_Element>	_uiListFromPrefab;
	/// <summary>
	/// Main camera background colour captured in Init and written back by StopBlackScreen after
	/// PlayBlackScreen set it to black.
	/// </summary>
	private Color				_battleCamBgColor;							
	/// <summary>
	/// Set by PlayBlackScreen and cleared by StopBlackScreen; while set, a further PlayBlackScreen
	/// call returns at once.
	/// </summary>
	private bool				_black_screen_show = false;

	/// <summary>
	/// Resolves the instance on first use from BattleFacade; if that yields null it logs and
	/// returns null, and the next access tries again.
	/// </summary>
	public static BattleUI Instance 
	{
		get
		{
			if (_instance == null)
			{
				_instance = BattleFacade.Inst._BattleUI;

				if (_instance == null)
				{
					NSDebug.DebugLog("Fail to get BattleUI Instance");
				}
			}
			return _instance;
		}
	}
	public void PreInit(GameManager gameMgr)
	{
		NSDebug.Log("BattleUI PreInit()", LogCat.BATTLE_INIT_FLOW);
		ScreenResize();

		// Stored before the prefab loop, because the unit info panel arguments built there read
		// _gameMgr._battleInfo.
		_gameMgr = gameMgr;
		for (int i = 0; i < (int)BattleUI_ID.COUNT; ++i)
		{
			if (_uiList[i] != null)
			{
				_uiList[i].PreInit (this, (BattleUI_ID)i);
			}
		}

		// Recreated here, so each PreInit starts from an empty list and appends one element per
		// prefab entry.
		_uiListFromPrefab = new List<BattleUI_Element>();
		UIPrefabLoadInfo	uiPrefInfo = null;
		for (int i = 0; i < _uiPrefabList.Count; ++i)
		{
			uiPrefInfo = _uiPrefabList[i];
			// Passes the entry's own id; PreInitPrefabUI maps it back to an index, which lands on
			// this same entry only when list order matches the ids.
			PreInitPrefabUI((int)uiPrefInfo._uiId);
		}

		InitDialogueUI();
	}

	/// <summary>
	/// Second setup step; PreInit must have run, since InitPrefabUI reaches prefab elements through
	/// GetUI and _uiListFromPrefab. Scene elements get no args, prefab elements get freshly built
	/// ones.
	/// </summary>
	public void Init (GameManager gameMgr)
	{
		NSDebug.Log("BattleUI Init()", LogCat.BATTLE_INIT_FLOW);
		for (int i = 0; i < (int)BattleUI_ID.COUNT; ++i)
		{
			if (_uiList[i] != null)
			{
				_uiList[i].Init (this);
			}
		}
		UIPrefabLoadInfo	uiPrefInfo = null;
		for (int i = 0; i < _uiPrefabList.Count; ++i)
		{
			uiPrefInfo = _uiPrefabList[i];
			InitPrefabUI(uiPrefInfo._uiId);
		}
		// Saved here, before any black screen, so StopBlackScreen can restore the scene's colour.
		_battleCamBgColor = GameManager.Instance._battleMainCam.backgroundColor;
	} 
	/// <summary>
	/// Third setup step, after Init, so the auto and turn elements already exist and are
	/// initialised.
	/// </summary>
	public void PostInit()
	{
		scBattle	currScene = ns.Single<SceneManager>.Instance.CurrScene as scBattle;
		// In adventure battles the auto option stored in LocalDB is switched off while
		// GetDungeonClearInfo(3) returns false; this changes the stored option itself.
		if (currScene != null && currScene._battleSceneInfo._battleMode == BattleMode.ADVENTURE_BATTLE)
		{
			if (ns.Single<GameInfo>.Instance.Adventure.GetDungeonClearInfo(3) == false)
			{
				ns.Single<LocalDB>.Instance.Option.BattleAutoButton = false;
			}
		}

		if (ns.Single<ClientData>.Instance.AutoBattle)
		{
			bool autoOn = ns.Single<LocalDB>.Instance.Option.BattleAutoButton;

			// A repeat battle turns auto on even when the stored option is off.
			if (ns.Single<GameInfo>.Instance.Adventure.IsRepeatBattle)
			{
				autoOn = true;
			}

			if (autoOn)
			{
				AutoButtonUI	autoButton = GetUI(BattleUI_ID.AUTO_BUTTON_UI) as AutoButtonUI;
				// Routed through OnClick_BattleUI like a real click, so the real-time PvP filters
				// and the UI camera check still apply and can drop it.
				OnClick_BattleUI(autoButton.gameObject);
			}
		}

		bool	isShowTurnUI = ns.Single<LocalDB>.Instance.Option.BattleTurnUI;
		if (isShowTurnUI)
		{
			TurnUI 		turnUI = GetUI(BattleUI_ID.TURN_UI) as TurnUI;
			// Runs the turn panel's own show/hide button handler once when the option is set.
			turnUI.OnClickShowHideButton();
		}
	}

	/// <summary>
	/// Resets both transforms to unit scale before multiplying, so calls don't compound: with a
	/// resize scale of 0.8, two calls still leave 0.8, not 0.64.
	/// </summary>
	public void ScreenResize()
	{
		_uiCamTransform.localScale			= new Vector3(1f, 1f, 1f);
		_showUICamTransform.localScale		= new Vector3(1f, 1f, 1f);
		
		float scalePortrait = ns.Single<Config>.Instance.GetResizeScale();
		
		_uiCamTransform.localScale			*= scalePortrait;
		_showUICamTransform.localScale		*= scalePortrait;
	}

	/// <summary>
	/// Instantiates one prefab and appends its element to _uiListFromPrefab, at the index GetUI
	/// will later compute for uiId. The own-side unit info panel gets player 1 info with false, the
	/// enemy panel player 2 info with true, and every other id plain prefab args.
	/// </summary>
	private void PreInitPrefabUI(int uiId)
	{
		// Example: with PREFAB_UI_START = S, id S+1 reads entry 0 and id S+3 reads entry 2.
		UIPrefabLoadInfo uiPrefInfo = _uiPrefabList[uiId - (int)BattleUI_ID.PREFAB_UI_START - 1];

		GameObject	uiObj = BattleUI.Instantiate(uiPrefInfo._prefab) as GameObject;
		// The prefab root needs a BattleUI_Element; if GetComponent finds none, null is appended
		// and the PreInit call below throws.
		BattleUI_Element uiElment = uiObj.GetComponent<BattleUI_Element>();
		_uiListFromPrefab.Add(uiElment);

		BUIElementArgs	args = null;
		if (uiId == (int)BattleUI_ID.UNIT_INFO_PANEL_ME)
		{
			args = new UnitInfoPanel_Args(uiPrefInfo, _gameMgr._battleInfo._player1Info, false);
		}
		else if (uiId == (int)BattleUI_ID.UNIT_INFO_PANEL_ENEMY)
		{
			args = new UnitInfoPanel_Args(uiPrefInfo, _gameMgr._battleInfo._player2Info, true);
		}
		else
		{
			args = new BUI_Prefab_ElementArgs(uiPrefInfo);
		}
		uiElment.PreInit(this, (BattleUI_ID)uiId, args);
	}
	/// <summary>
	/// Builds the same argument object PreInitPrefabUI built for this id and hands it to the
	/// element's Init, which keeps it as _args.
	/// </summary>
	private void InitPrefabUI(BattleUI_ID uiId)
	{
		UIPrefabLoadInfo uiPrefInfo = _uiPrefabList[(int)uiId - (int)BattleUI_ID.PREFAB_UI_START - 1];

		BUIElementArgs	args = null;

		if (uiId == BattleUI_ID.UNIT_INFO_PANEL_ME)
		{
			args = new UnitInfoPanel_Args(uiPrefInfo, _gameMgr._battleInfo._player1Info, false);
		}
		else if (uiId == BattleUI_ID.UNIT_INFO_PANEL_ENEMY)
		{
			args = new UnitInfoPanel_Args(uiPrefInfo, _gameMgr._battleInfo._player2Info, true);
		}
		else
		{
			args = new BUI_Prefab_ElementArgs(uiPrefInfo);
		}
		GetUI(uiId).Init(this, args);
	}

	public void UpdateUI_Pre () 
	{
	}

	/// <summary>
	/// Per-frame pass that updates only the listed elements whose _toggled flag is set; these slots
	/// are read without null checks, so each must be assigned.
	/// </summary>
	public void UpdateUI ()
	{		
		if (_uiList[(int)BattleUI_ID.CONTROL_UI]._toggled)
		{
			_uiList[(int)BattleUI_ID.CONTROL_UI].UpdateUI();
		}

		if (_uiList[(int)BattleUI_ID.ELEMENTALINFO_UI]._toggled)
		{
			_uiList[(int)BattleUI_ID.ELEMENTALINFO_UI].UpdateUI();
		}

		if (_uiList[(int)BattleUI_ID.STEALTH_UI]._toggled)
		{
			_uiList[(int)BattleUI_ID.STEALTH_UI].UpdateUI();
		}

        if (_uiList[(int)BattleUI_ID.UNIT_UI]._toggled)
		{
			_uiList[(int)BattleUI_ID.UNIT_UI].UpdateUI();
		}
		if (_uiList[(int)BattleUI_ID.BATTLE_BUILDING_INFO_UI]._toggled)
		{
			_uiList[(int)BattleUI_ID.BATTLE_BUILDING_INFO_UI].UpdateUI();
		}

		if (_uiList[(int)BattleUI_ID.TURN_UI]._toggled)
		{
			_uiList[(int)BattleUI_ID.TURN_UI].UpdateUI();
		}
		if (_uiList[(int)BattleUI_ID.BASE_INFO_PANEL]._toggled)
		{
			_uiList[(int)BattleUI_ID.BASE_INFO_PANEL].UpdateUI();
		}

		if (_uiList[(int)BattleUI_ID.GUIDE_UI]._toggled)
		{
			_uiList[(int)BattleUI_ID.GUIDE_UI].UpdateUI();
		}

		if (_uiList[(int)BattleUI_ID.ARROW_INFO_PANEL]._toggled)
		{
			_uiList[(int)BattleUI_ID.ARROW_INFO_PANEL].UpdateUI();
		}

		if (_uiList[(int)BattleUI_ID.MISSION_INFO_PANEL]._toggled)
		{
			_uiList[(int)BattleUI_ID.MISSION_INFO_PANEL].UpdateUI();
		}
		
		BattleUI_Element UI_MI = null;
		BattleUI_Element UI_EI = null;
		// Update only visible UI
		UI_MI = GetUI(BattleUI_ID.UNIT_INFO_PANEL_ME);
		if (UI_MI._toggled)
		{
			UI_MI.UpdateUI();
		}
		
		UI_EI = GetUI(BattleUI_ID.UNIT_INFO_PANEL_ENEMY);
		if (UI_EI._toggled)
		{
			UI_EI.UpdateUI();
		}
	}
	
	/// <summary>
	/// Ids above PREFAB_UI_START index _uiListFromPrefab with the same offset as PreInitPrefabUI;
	/// PREFAB_UI_START and below index _uiList directly. An id past either list's end throws from
	/// the list indexer.
	/// </summary>
	public BattleUI_Element	GetUI(BattleUI_ID ui_Id)
	{
		int				ui_num = (int)ui_Id;
		BattleUI_Element result = null;
		if (ui_num > (int)BattleUI_ID.PREFAB_UI_START)
		{
			result = _uiListFromPrefab[ui_num - (int)BattleUI_ID.PREFAB_UI_START - 1];
		}
		else
		{	
			result = _uiList[ui_num];
		}
		return result;
	}
	/// <summary>
	/// false returns the own-side panel, true the enemy panel; the result is null if that element
	/// isn't a UnitInfoPanel.
	/// </summary>
	public UnitInfoPanel GetUnitInfoPanel(bool isEnemy)
	{
		UnitInfoPanel	panel = null;
		if (isEnemy == false)
		{
			panel = Instance.GetUI(BattleUI_ID.UNIT_INFO_PANEL_ME) as UnitInfoPanel;
		}
		else
		{
			panel = Instance.GetUI(BattleUI_ID.UNIT_INFO_PANEL_ENEMY) as UnitInfoPanel;
		}
		return panel;
	}
	/// <summary>
	/// Takes the unit TurnManager reports as controlled and picks the skill slot from the sender
	/// object's name; a sender with neither of the two names leaves the panel unchanged.
	/// </summary>
	public void ShowSkillInfoPanel(UnityEngine.Object sender)
	{
		SkillInfoPanel	panel = null;
		Unit			unit = TurnManager.Instance.GetControlledUnit();
		SkillInfo		skillInfo = null;
		
		panel = _uiList[(int)BattleUI_ID.SKILL_INFO_PANEL] as SkillInfoPanel;
		if (sender.name == "0_Skill1")
		{
			skillInfo = unit._unitVars.GetSkillInfo(BattleCommonDefine.SKILL_SLOT_0);
			panel.SetSkillInfo(unit, skillInfo, BattleCommonDefine.SKILL_SLOT_0);
		}
		if (sender.name == "1_Skill2")
		{
			skillInfo = unit._unitVars.GetSkillInfo(BattleCommonDefine.SKILL_SLOT_1);
			panel.SetSkillInfo(unit, skillInfo, BattleCommonDefine.SKILL_SLOT_1);
		}
	}
	public void HideSkillInfoPanel()
	{
		SkillInfoPanel	panel = null;
		panel = _uiList[(int)BattleUI_ID.SKILL_INFO_PANEL] as SkillInfoPanel;

		panel.SetActive(false);
	}
    /// <summary>
    /// Hiding ignores battleObj. Showing works only when the object's runtime type is exactly Unit;
    /// a subclass of Unit or any other BattleObject leaves infoPanel null, so nothing happens.
    /// </summary>
    public void ShowInfoPanel(bool show, BattleObject battleObj)
    {
        BaseInfoPanel infoPanel = null;

        if (show == false)
        {
            infoPanel = _uiList[(int)BattleUI_ID.BASE_INFO_PANEL] as BaseInfoPanel;
            if (infoPanel != null)
            {
                infoPanel.SetActive(false);
            }
        }
        else
        {
            if (battleObj.GetType() == typeof(Unit))
            {
                infoPanel = _uiList[(int)BattleUI_ID.BASE_INFO_PANEL] as BaseInfoPanel;
            }
            
            if (infoPanel != null)
            {
                infoPanel.SetInfo(battleObj);
            }
        }
    }
    
	/// <summary>
	/// Sends the turn-exit hook to three scene elements and both unit info panels, without null
	/// checks.
	/// </summary>
	public void OnTurnExit()
	{
		_uiList[(int)BattleUI_ID.CONTROL_UI].OnTurnExit();
		_uiList[(int)BattleUI_ID.UNIT_UI].OnTurnExit();
		_uiList[(int)BattleUI_ID.TURN_UI].OnTurnExit();
		
		GetUI(BattleUI_ID.UNIT_INFO_PANEL_ME).OnTurnExit();
		GetUI(BattleUI_ID.UNIT_INFO_PANEL_ENEMY).OnTurnExit();
	}
	/// <summary>
	/// Every slot is null-checked here; the stealth element is also skipped while its GameObject is
	/// inactive.
	/// </summary>
	public void OnTurnEnter()
	{
		if (_uiList[(int)BattleUI_ID.CONTROL_UI] != null)
		{
			_uiList[(int)BattleUI_ID.CONTROL_UI].OnTurnEnter();
		}
		if (_uiList[(int)BattleUI_ID.ELEMENTALINFO_UI] != null)
		{
			_uiList[(int)BattleUI_ID.ELEMENTALINFO_UI].OnTurnEnter();
		}

		if (_uiList[(int)BattleUI_ID.TURN_UI] != null)
		{
			_uiList[(int)BattleUI_ID.TURN_UI].OnTurnEnter();
		}

        if (_uiList[(int)BattleUI_ID.TURN_EVENT_UI] != null)
		{
			_uiList[(int)BattleUI_ID.TURN_EVENT_UI].OnTurnEnter();
        }

        if (_uiList[(int)BattleUI_ID.STEALTH_UI] != null && _uiList[(int)BattleUI_ID.STEALTH_UI].gameObject.activeSelf)
		{
			_uiList[(int)BattleUI_ID.STEALTH_UI].OnTurnEnter();
		}
		if (_uiList[(int)BattleUI_ID.UNIT_UI] != null)
		{
			_uiList[(int)BattleUI_ID.UNIT_UI].OnTurnEnter();
		}
		if (_uiList[(int)BattleUI_ID.MISSION_INFO_PANEL] != null)
		{
			_uiList[(int)BattleUI_ID.MISSION_INFO_PANEL].OnTurnEnter();
		}
		
		if (GetUI(BattleUI_ID.UNIT_INFO_PANEL_ME) != null)
		{
			GetUI(BattleUI_ID.UNIT_INFO_PANEL_ME).OnTurnEnter();
		}
		if (GetUI(BattleUI_ID.UNIT_INFO_PANEL_ENEMY) != null)
		{
			GetUI(BattleUI_ID.UNIT_INFO_PANEL_ENEMY).OnTurnEnter();
		}
	}
	/// <summary>
	/// Linear search of the unit UI's entries by targetObject equality; returns null when no entry
	/// matches.
	/// </summary>
	public UnitInfoUI GetUnitInfoUI(Unit unit)
	{
		UnitUI	unitUI = _uiList[(int)BattleUI_ID.UNIT_UI] as UnitUI;
		foreach (UnitInfoUI unitInfoUI in unitUI._unitInfoUIList)
		{
			if (unitInfoUI.targetObject.Equals(unit))
			{
				return unitInfoUI;
			}
		}
		// should never reach here
		return null;
	}
	/// <summary>
	/// Keys the search on the destructible's first child map object, so that child list must be
	/// non-empty; returns null when no entry targets it.
	/// </summary>
	public BattleBuildingInfoUI GetBattleBuildingInfoUI(DestructibleObject destObj)
	{
		BattleBuildingUI	battleBuildingUI = _uiList[(int)BattleUI_ID.BATTLE_BUILDING_INFO_UI] as BattleBuildingUI;
		BattleObject		boss = destObj.GetChildMapObjList()[0];
		foreach (BattleBuildingInfoUI battleBuildingInfoUI in battleBuildingUI._buildingInfoUIList)
		{
			if (battleBuildingInfoUI.targetObject.Equals(boss))
			{
				return battleBuildingInfoUI;
			}
		}
		
		// should never reach here
		return null;
	}

	/// <summary>
	/// Forwards resume to the option panel, then deactivates the _blackScreen object.
	/// </summary>
	public void OnBattleResume()
	{
		_uiList[(int)BattleUI_ID.OPTION_PANEL].OnBattleResume();
		_blackScreen.SetActive(false);
	}

	/// <summary>
	/// Chooses the own or enemy unit info panel by the unit's side. When shown, a forced string is
	/// passed as-is; otherwise the hero's line for the type goes through StringUtil.GetString, and
	/// a type with no case, such as the INVALID default, passes an empty key. Hiding sends an empty
	/// string.
	/// </summary>
	public void PlayDialogue(bool visible, Unit unit, BattleDialogueType dialogueType = BattleDialogueType.INVALID, bool forceDialgueString = false, string dialogueStr="")
	{
		UnitInfoPanel	panel = null;
		if (unit.GetIsEnemy() == false)
		{
			panel = Instance.GetUI(BattleUI_ID.UNIT_INFO_PANEL_ME) as UnitInfoPanel;
		}
		else
		{
			panel = Instance.GetUI(BattleUI_ID.UNIT_INFO_PANEL_ENEMY) as UnitInfoPanel;
		}
		
		if (visible == true)
		{
			if(forceDialgueString == true)
			{
				panel.SetDialogue(visible, dialogueStr);
			}
			else
			{
				string	dialogueString = string.Empty;
				
				switch (dialogueType)
				{
				case	BattleDialogueType.BEGIN:
					dialogueString = unit._unitVars.GetHeroInfo().gossip_Begin;
					break;
				case	BattleDialogueType.BASE:
					dialogueString = unit._unitVars.GetHeroInfo().gossip_Base;
					break;
				case	BattleDialogueType.ATTACK:
					dialogueString = unit._unitVars.GetHeroInfo().gossip_Attack;
					break;
				case	BattleDialogueType.ACTION:
					dialogueString = unit._unitVars.GetHeroInfo().gossip_Action;
					break;
				case	BattleDialogueType.HIT:
					dialogueString = unit._unitVars.GetHeroInfo().gossip_Hit;
					break;
				case	BattleDialogueType.DEAD:
					dialogueString = unit._unitVars.GetHeroInfo().gossip_Dead;
					break;
				}		
				panel.SetDialogue(visible, StringUtil.GetString(dialogueString));
			}
		}
		else
		{
			panel.SetDialogue(visible, string.Empty);
		}		
	}

	// UI Input handling
	public void OnClick_BattleUI (object sender)
	{
		// Real-time PvP filter: while the network check runs, only the menu button passes; when it
		// isn't this player's control, only menu, chat and hero slot elements pass; when it is,
		// auto and game speed buttons are dropped.
		if(GameManager.Instance._isRealTimePvP)
		{
		    
			if (BattleInputManager.Inst._checkingPvpNetwork && sender is GameObject)
			{
				GameObject			go = sender as GameObject;
				BattleUI_Element	uiElement = go.GetComponent<BattleUI_Element>();
				if(uiElement == null || uiElement._uiId != BattleUI_ID.MENU_BUTTON_UI)
				{
					return;    
				}
			}
			
			if(!GameManager.Instance.IsMyControlInP2P())
			{				
				bool isSendable = false;
				if (sender is GameObject)
				{
					GameObject			go = sender as GameObject;
					BattleUI_Element	uiElement = go.GetComponent<BattleUI_Element>();					
					if(uiElement != null)
					{
						if(uiElement._uiId == BattleUI_ID.MENU_BUTTON_UI ||
						uiElement._uiId == BattleUI_ID.CHAT_BUTTON_UI ||
						uiElement is HeroSlotUI)
						{	
						isSendable = true;				
						}
                    													
					}
				}
				if(isSendable == false)
				{
					return;
				}
			}
			else if (sender is GameObject)
			{
				GameObject			go = sender as GameObject;
				BattleUI_Element	uiElement = go.GetComponent<BattleUI_Element>();
				if(uiElement != null)
				{
					if(uiElement._uiId == BattleUI_ID.AUTO_BUTTON_UI ||
						uiElement._uiId == BattleUI_ID.GAME_SPEED_BUTTON_UI)
					{
						return;
					}	
				}
			}
			
		}
		
		// Any event that survives the PvP filter is still dropped while the UI camera is disabled.
		if (_uiCamTransform.GetComponent<Camera>().enabled == false)
		{
			return;
		}
		
		// sender must be a GameObject here; any other sender makes goNew null and the GetComponent
		// call throws.
		GameObject			goNew = sender as GameObject;
		BattleUI_Element	tryingUIButtonElement = goNew.GetComponent<BattleUI_Element>();

		if (tryingUIButtonElement != null)
		{
			
			tryingUIButtonElement.OnClick_BattleUI(sender);
		}
	}
	// UI Input handling
	public void OnMouseOver_BattleUI (object sender)
	{
		// Same camera gate as clicks, but pointer events skip the PvP filter.
		if (_uiCamTransform.GetComponent<Camera>().enabled == false)
		{
			return;
		}
		GameObject			go = sender as GameObject;
		BattleUI_Element	UI_Element = go.GetComponent<BattleUI_Element>();
		if (UI_Element != null)
		{
			UI_Element.OnMouseOver_BattleUI(sender);
		}
	}
	// UI Input handling
	public void OnMouseOut_BattleUI (object sender)
	{
		if (_uiCamTransform.GetComponent<Camera>().enabled == false)
		{
			return;
		}
		GameObject			go = sender as GameObject;
		BattleUI_Element	UI_Element = go.GetComponent<BattleUI_Element>();
		if (UI_Element != null)
		{
			UI_Element.OnMouseOut_BattleUI(sender);
		}
	}
	/// <summary>
	/// Hiding reaches every non-excluded element, while showing skips _showOnlyIfNeeded elements,
	/// which keep their state. Null scene slots are skipped, and Toggle itself ignores permanently
	/// hidden elements.
	/// </summary>
	public void ToggleAllUIs(bool show, List<BattleUI_ID> uiListToExclude)
	{
		// The exclude list must be non-null; pass an empty list to act on every element.
		NSDebug.Assert(uiListToExclude != null, string.Empty);
		BattleUI_Element	battleUIElement = null;
		for (int i = 0; i < (int)BattleUI_ID.COUNT; ++i)
		{
			if(_uiList[i] == null)
				continue;
			
			battleUIElement = _uiList[i];
			if (uiListToExclude.Contains((BattleUI_ID)i) == false)
			{
				if (show == true)
				{
					if (battleUIElement._showOnlyIfNeeded == false)
					{
						battleUIElement.Toggle(show);
					}
					else
					{
						// do nothing
					}
				}
				else
				{
					battleUIElement.Toggle(show);
				}
			}
		}
		// The prefab pass covers only the ids from UNIT_INFO_PANEL_ME to UNIT_INFO_PANEL_ENEMY,
		// mapped into _uiListFromPrefab with the usual offset.
		for (int i = (int)BattleUI_ID.UNIT_INFO_PANEL_ME; i < (int)BattleUI_ID.UNIT_INFO_PANEL_ENEMY + 1; ++i)
		{
			battleUIElement = _uiListFromPrefab[i - (int)BattleUI_ID.PREFAB_UI_START - 1];
			if (uiListToExclude.Contains((BattleUI_ID)i) == false)
			{
				if (show == true)
				{
					if (battleUIElement._showOnlyIfNeeded == false)
					{
						battleUIElement.Toggle(show);
					}
					else
					{
						// do nothing
					}
				}
				else
				{
					battleUIElement.Toggle(show);
				}
			}
		}
	}
	
	/// <summary>
	/// Only listed ids are touched, and show is passed straight through as the hide flag: true
	/// permanently hides them, false releases them and reactivates their objects. A null list
	/// changes nothing.
	/// </summary>
	public void SetPermanantHides(bool show, List<BattleUI_ID> uiList)
	{
		BattleUI_Element	battleUIElement = null;
		for (int i = 0; i < (int)BattleUI_ID.COUNT; ++i)
		{
			if(_uiList[i] == null)
				continue;
			
			battleUIElement = _uiList[i];
			if (uiList != null && uiList.Contains((BattleUI_ID)i) == true)
			{
				if (show == true)
				{
					battleUIElement.SetPermanantHide(show);
				}
				else
				{
					battleUIElement.SetPermanantHide(show);
				}
			}
		}
		for (int i = (int)BattleUI_ID.UNIT_INFO_PANEL_ME; i < (int)BattleUI_ID.UNIT_INFO_PANEL_ENEMY + 1; ++i)
		{
			battleUIElement = _uiListFromPrefab[i - (int)BattleUI_ID.PREFAB_UI_START - 1];
			if (uiList != null && uiList.Contains((BattleUI_ID)i) == true)
			{
				if (show == true)
				{
					battleUIElement.SetPermanantHide(show);
				}
				else
				{
					battleUIElement.SetPermanantHide(show);
				}
			}
		}
	}

	/// <summary>
	/// Counterpart of ToggleAllUIs that acts only on the listed ids, with the same
	/// _showOnlyIfNeeded rule when showing; a null list changes nothing.
	/// </summary>
	public void ToggleUIs(bool show, List<BattleUI_ID> uiList)
	{
		BattleUI_Element	battleUIElement = null;
		for (int i = 0; i < (int)BattleUI_ID.COUNT; ++i)
		{
			if(_uiList[i] == null)
				continue;
			
			battleUIElement = _uiList[i];
			if (uiList != null && uiList.Contains((BattleUI_ID)i) == true)
			{
				if (show == true)
				{
					if (battleUIElement._showOnlyIfNeeded == false)
					{
						battleUIElement.Toggle(show);
					}
					else
					{
						// do nothing
					}
				}
				else
				{
					battleUIElement.Toggle(show);
				}
			}
		}
		for (int i = (int)BattleUI_ID.UNIT_INFO_PANEL_ME; i < (int)BattleUI_ID.UNIT_INFO_PANEL_ENEMY + 1; ++i)
		{
			battleUIElement = _uiListFromPrefab[i - (int)BattleUI_ID.PREFAB_UI_START - 1];
			if (uiList != null && uiList.Contains((BattleUI_ID)i) == true)
			{
				if (show == true)
				{
					if (battleUIElement._showOnlyIfNeeded == false)
					{
						battleUIElement.Toggle(show);
					}
					else
					{
						// do nothing
					}
				}
				else
				{
					battleUIElement.Toggle(show);
				}
			}
		}
	}
	
	/// <summary>
	/// Always switches the unit UI container on. With show true, every entry is hidden and then the
	/// listed units shown; with false, every entry is shown and then the listed ones hidden, so
	/// each entry ends in a known state.
	/// </summary>
	public void ToggleUnitInfoUI(bool show, List<Unit> unitListToToggle)
	{
		UnitUI		unitUI = Instance.GetUI(BattleUI_ID.UNIT_UI) as UnitUI;

		if (show == true)
		{
			unitUI.Toggle(true);
			foreach (UnitInfoUI unitInfoUI in unitUI._unitInfoUIList)
			{
				unitInfoUI.Toggle(false);
			}
			
			foreach (UnitInfoUI unitInfoUI in unitUI._unitInfoUIList)
			{
				if (unitListToToggle.Contains(unitInfoUI.targetUnit) == true)	// 활성화 대상은 중에
				{
					unitInfoUI.Toggle(true);
				}
			}
		}
		else
		{
			unitUI.Toggle(true);
			foreach (UnitInfoUI unitInfoUI in unitUI._unitInfoUIList)
			{
				unitInfoUI.Toggle(true);
			}
			
			foreach (UnitInfoUI unitInfoUI in unitUI._unitInfoUIList)
			{
				if (unitListToToggle.Contains(unitInfoUI.targetUnit) == true)	// 비활성화 대상은 중에
				{
					unitInfoUI.Toggle(false);
				}
			}
		}
	}
	
	/// <summary>
	/// Ids index the control UI's _buttonList directly and must be in range; null buttons are
	/// skipped.
	/// </summary>
	public void ToggleControlButton(bool show, List<int> controlButtonIdList)
	{
		ControlUI			controlUI = GetUI(BattleUI_ID.CONTROL_UI) as ControlUI;
		ControlButtonUI		ctrlButtonUI = null;
		
		foreach (int controlButtonId in controlButtonIdList)
		{
			ctrlButtonUI = controlUI._buttonList[controlButtonId];
			
			if (ctrlButtonUI != null)
			{
				ctrlButtonUI.Toggle(show);
			}
		}
	}

	/// <summary>
	/// Runs from PreInit. Keeps the prefab's local y, zeroes x and z under _centerAnchor, sets unit
	/// scale and leaves the object inactive until a PlayDialogue overload activates it.
	/// </summary>
	public void InitDialogueUI()
	{
		_dialogueUIObj = Instantiate(_dialogueUI_Pefab) as GameObject;
		
		_dialogueUIObj.transform.parent 		= _centerAnchor;
		
		float 		targetPositionY 			= _dialogueUI_Pefab.transform.localPosition.y;
		Vector3		targetPosition  			= new Vector3(0, targetPositionY, 0);
		_dialogueUIObj.transform.localPosition  = targetPosition;
		_dialogueUIObj.transform.localScale 	= Vector3.one;		
	
		_dialogueUIObj.SetActive(false);
	}

	/// <summary>
	/// Each overload activates the shared dialogue object and hands the text to HeroDialogueUI;
	/// this one passes the hero and an empty texture name.
	/// </summary>
	public void PlayDialogue(string dialogueText, HeroInfo heroInfo, bool stringFromTable = false)
	{		
		_dialogueUIObj.SetActive			(true);
		HeroDialogueUI heroDialogueUI		= _dialogueUIObj.GetComponent<HeroDialogueUI>();
		heroDialogueUI.Play(dialogueText, heroInfo, stringFromTable, string.Empty);
	}

	/// <summary>
	/// Passes a texture name and no hero.
	/// </summary>
	public void PlayDialogue(string dialogueText, string texName, bool stringFromTable = false)
	{		
		_dialogueUIObj.SetActive			(true);
		HeroDialogueUI heroDialogueUI		= _dialogueUIObj.GetComponent<HeroDialogueUI>();
		heroDialogueUI.Play(dialogueText, null, stringFromTable, texName);
	}

	/// <summary>
	/// Handles only BEGIN, BASE and ATTACK; any other type yields an empty key. The text is already
	/// resolved through StringUtil.GetString, and stringFromTable is still forwarded.
	/// </summary>
	public void PlayDialogue(BattleDialogueType dialogueType, HeroInfo heroInfo, bool stringFromTable = false)
	{
		_dialogueUIObj.SetActive		(true);
		HeroDialogueUI heroDialogueUI	= _dialogueUIObj.GetComponent<HeroDialogueUI>();
		string		dialogueString		= string.Empty;
		
		switch (dialogueType)
		{
		case	BattleDialogueType.BEGIN:
			dialogueString = heroInfo.gossip_Begin;
			break;
		case	BattleDialogueType.BASE:
			dialogueString = heroInfo.gossip_Base;
			break;
		case	BattleDialogueType.ATTACK:
			dialogueString = heroInfo.gossip_Attack;
			break;
		}		
		
		string str = StringUtil.GetString(dialogueString);
		heroDialogueUI.Play(str, heroInfo, stringFromTable, string.Empty);
	}


	
	/// <summary>
	/// Only deactivates the shared dialogue object; text set on the unit info panels by the other
	/// PlayDialogue stays.
	/// </summary>
	public void StopDialouge()
	{
		_dialogueUIObj.SetActive(false);
	}
	/// <summary>
	/// Hides the battle UI and scene and makes the main camera show black.
	/// </summary>
	public void PlayBlackScreen()
	{
		
		if(_black_screen_show == true)
		{
			return;
		}
		
		_black_screen_show = true;

		
		
		HeroDetailInfoPanel	panel = GetUI(BattleUI_ID.HERO_DETAIL_INFO_PANEL) as HeroDetailInfoPanel;
		
		// Records whether the hero detail panel is open so StopBlackScreen can reopen it.
		panel._wasHeroDetailInfoPanel_Opened = false;
		
		if (panel.gameObject.activeSelf)
		{
			panel._wasHeroDetailInfoPanel_Opened = true;
		}
		
		// These three are excluded and keep their state; the four explicit toggles below hide
		// specific panels.
		List<BattleUI_ID>	list = new List<BattleUI_ID>();
		list.Add(BattleUI_ID.BATTLE_RESULT_PANEL);
		list.Add(BattleUI_ID.PAUSE_MENU_PANEL);
		list.Add(BattleUI_ID.PVP_NETWORK_CHECK_UI);
		ToggleAllUIs(false, list);

		GetUI(BattleUI_ID.SKILL_INFO_PANEL).Toggle(false);
		GetUI(BattleUI_ID.HERO_DETAIL_INFO_PANEL).Toggle(false);
		GetUI(BattleUI_ID.MISSION_INFO_PANEL).Toggle(false);
		GetUI(BattleUI_ID.ELEMENTALINFO_UI).Toggle(false);

		BattleSceneEnvironment.Instance.ToggleMainLight(true, Color.white, 1.2f);
		
		// Map, environment and water layer objects are deactivated here and reactivated by
		// StopBlackScreen.
		BattleMapLoader.Instance._parentTransform.gameObject.SetActive(false);
		
		if (BattleSceneEnvironment.Instance._envObj != null)
		{
			BattleSceneEnvironment.Instance._envObj.SetActive(false);
		}
		if (BattleSceneEnvironment.Instance._waterLayerObj != null)
		{
			BattleSceneEnvironment.Instance._waterLayerObj.SetActive(false);
		}		
		
		GameManager.Instance._battleMainCam.backgroundColor = Color.black;	
		
		// With SolidColor, the camera clears to the black background colour instead of drawing the
		// sky. StopBlackScreen sets Skybox back.
		GameManager.Instance._battleMainCam.clearFlags = CameraClearFlags.SolidColor;
	}
	public void StopBlackScreen()
	{
		if (!_blackScreen) 
			return;

		// Restores the skybox clear and the colour saved in Init, reversing PlayBlackScreen.
		GameManager.Instance._battleMainCam.clearFlags = CameraClearFlags.Skybox;
		GameManager.Instance._battleMainCam.backgroundColor = _battleCamBgColor;

		if (BattleSceneEnvironment.Instance._waterLayerObj != null)
		{
			BattleSceneEnvironment.Instance._waterLayerObj.SetActive(true);
		}
		
		BattleSceneEnvironment.Instance.ToggleMainLight(false, Color.white, 1.2f);
		
		if (BattleSceneEnvironment.Instance._envObj != null)
		{
			BattleSceneEnvironment.Instance._envObj.SetActive(true);
		}
		
		BattleMapLoader.Instance._parentTransform.gameObject.SetActive(true);

		List<BattleUI_ID>	list = new List<BattleUI_ID>();
		// Empty exclude list, so every element without _showOnlyIfNeeded is shown again.
		ToggleAllUIs(true, list);

		// These three get _toggled back without being activated, so UpdateUI and SetActive act on
		// them again while they stay hidden until opened.
		GetUI(BattleUI_ID.SKILL_INFO_PANEL)._toggled = true;
		GetUI(BattleUI_ID.HERO_DETAIL_INFO_PANEL)._toggled = true;
		GetUI(BattleUI_ID.MISSION_INFO_PANEL)._toggled = true;

		_black_screen_show = false;

		HeroDetailInfoPanel		panel = GetUI(BattleUI_ID.HERO_DETAIL_INFO_PANEL) as HeroDetailInfoPanel;

		// Reopens the detail panel only if PlayBlackScreen found it open.
		if (panel._wasHeroDetailInfoPanel_Opened)
		{
			panel.SetActive(true);
		}
	}
}
