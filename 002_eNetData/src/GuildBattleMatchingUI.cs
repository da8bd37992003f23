/*
 * Shows the guild-battle matching popup, comparing the player's guild-battle attack deck with the
 * enemy stronghold unit chosen by GuildBattle.SelectIndex, or with the conquest ban deck.
 * OnInitialize builds one hero slot widget per container, and OnOpen resets per-session state.
 * Setup stores the target area and then refreshes, which fills both rows of slots, the battle
 * scores, the set icons and the rematch cost. The button handlers run an availability check before
 * starting the rematch or battle-start coroutine. Each coroutine holds _busy while its server
 * request is pending and clears it once the callback has set its wait flag to false.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using eNetData.Common;

public class GuildBattleMatchingUI : wUIPopup
{
	// Rematching Tooltip
	public ConquestMatchingUI.RematchingTooltip _rematchingTooltip;

	public UILabel _myBattleScore;

	// Target
	// - Target UserName (PlayerName)
	public UILabel _targetUserName;
	// - Target BattleScore
	public UILabel _targetBattleScore;

	// Rematching
	// - Rematching Cost
	public UILabel _rematchingCost;
	// - Rematching Ticket Icon
	public UISprite _rematchingTicketIcon;
	// - Rematching HP Recharge Icon
	public GameObject _hpRechargeLabel;

	// Button
	// - Hero Management Button
	public UIButton _heroManagementButton;
	// - Target Hero Button
	public UIButton _targetHeroButton;
	// - Target ban Button
	public UIButton _targetBanButton;
	// - Rematching Button
	public UIButton _rematchingButton;
	// - Battle Start Button
	public UIButton _battleStartButton;

	// My Hero
	public GameObject[] _myHeroes;
	// Target Hero
	public GameObject[] _targetHeroes;

    /// <summary>
    /// Filled with the player's attack deck at the end of OnRefreshUI.
    /// </summary>
    public SetBuffIconController _mySetIcon;

    /// <summary>
    /// Filled with EnemyDeck in UpdateTargetInfo.
    /// </summary>
    public SetBuffIconController _enemySetIcon;
    
    // Hero Slot
	private GameObject _itemPrefab;
	// Invasion Target Area Data
	private ConquestMapAreaInfo _area;
	// Last Attack Area key
	private string _lastAttackAreaKey;
	// Is Show Ban Deck?
	private bool _showBanDeck;
	// Busy? (통신 또는 게임 씬 전환등)
    private bool _busy;
	
	// MyHero UI List
	private List<GuildBattleMatchingItemUI> _myHeroSlots = new List<GuildBattleMatchingItemUI>();
	// TargetHero UI List
	private List<GuildBattleMatchingItemUI> _targetHeroSlots = new List<GuildBattleMatchingItemUI>();

    /// <summary>
    /// Reused across refreshes; UpdateTargetInfo passes each enemy hero's deck HeroIndex and its
    /// position to SetSlot, touching only as many positions as the current unit has heroes.
    /// </summary>
    InventoryDeck EnemyDeck = new InventoryDeck();
    /// <summary>
    /// My Deck
    /// </summary>
    InventoryDeck myDeck = new InventoryDeck();


	/// <summary>
	/// Constructor
	/// </summary>
	public GuildBattleMatchingUI()
		: base(eUI.GuildBattleMatchingUI)
	{
	}

	#region OnInitialize

	/// <summary>
	/// UI를 최초 생성시에 호출
	/// </summary>
	public override void OnInitialize()
	{
		base.OnInitialize();

		// Cleared first so that calling OnInitialize again rebuilds the lists instead of appending
		// a second set of slots.
		_myHeroSlots.Clear();
		_targetHeroSlots.Clear();

		if (_rematchingTooltip != null)
		{
			_rematchingTooltip.Initialize();
		}
		
		// The slot prefab is loaded from Resources once and reused for every container in both
		// rows.
		if (_itemPrefab == null)
		{
			_itemPrefab = Resources.Load("Prefabs/NGUI_Prefabs/GuildBattleMatchingItemUI") as GameObject;
		}

		// My Hero Deck Slot
		if (_myHeroes != null)
		{
			for (int i = 0; i < _myHeroes.Length; i++)
			{
				// Stays null when a container is missing, and null is still added, so list index i
				// always matches container index i and deck slot i.
				GuildBattleMatchingItemUI itemUI = null;

				GameObject itemContainer = _myHeroes[i];
				if (itemContainer != null)
				{
					GameObject item = GameObject.Instantiate(_itemPrefab) as GameObject;
					item.transform.parent = itemContainer.transform;
					item.transform.localScale = Vector3.one;
					item.transform.localPosition = Vector3.zero;

					itemUI = item.GetComponent<GuildBattleMatchingItemUI>();
					if (itemUI != null)
					{
						// Marks the slot as the player's side before OnInitialize runs on it; the
						// target row below passes true instead.
						itemUI.SetEnemy(false);
						itemUI.OnInitialize();
					}
				}

				_myHeroSlots.Add(itemUI);
			}
		}

		// Target Hero Deck Slot
		if (_targetHeroes != null)
		{
			for (int i = 0; i < _targetHeroes.Length; i++)
			{
				GuildBattleMatchingItemUI itemUI = null;

				GameObject itemContainer = _targetHeroes[i];
				if (itemContainer != null)
				{
					GameObject item = GameObject.Instantiate(_itemPrefab) as GameObject;
					item.transform.parent = itemContainer.transform;
					item.transform.localScale = Vector3.one;
					item.transform.localPosition = Vector3.zero;

					itemUI = item.GetComponent<GuildBattleMatchingItemUI>();
					if (itemUI != null)
					{
                        
						itemUI.SetEnemy(true);
						itemUI.OnInitialize();
					}
				}

				_targetHeroSlots.Add(itemUI);
			}
		}
        
		// Hidden on creation; nothing else here shows it.
		_hpRechargeLabel.SetActive(false);
	}
	#endregion // OnInitialize

	#region OnOpen

	/// <summary>
	/// UI가 열릴 때 불림
	/// </summary>
	/// <param name="parameters"></param>
	public override void OnOpen(params object[] parameters)
	{
		base.OnOpen();

		// Reset
		_lastAttackAreaKey = null;
		// OnOpen clears the area and last-attack key, so Setup must be called after opening or
		// AvailableRematching fails on the missing area.
		_showBanDeck = false;
		_busy = false;

		_area = null;
		// The guild-battle work deck is prepared on every open, before any refresh reads the
		// attack deck.
		ns.Single<GameInfo>.Instance.GuildBattle.GuildBattleAttackDeckData.SetupWorkDeck();

		//RematchingTooltip
		if (_rematchingTooltip != null)
		{
			_rematchingTooltip.SetVisible(false);
		}
	}

	#endregion // OnOpen

	#region OnClose

	/// <summary>
	/// UI가 닫힐 때 불림
	/// </summary>
	public override void OnClose()
	{
		base.OnClose();
		// 통신, 게임 씬 전환 코루틴 중지
		StopCoroutine("RequestBattleStart");
		StopCoroutine("RequestRematching");
	}

	#endregion // OnClose

	#region Calc Battle Score Functions

	/// <summary>
	/// 내 BattleScore를 구한다
	/// </summary>
	/// <returns></returns>
	private int CalcMyBattleScore()
	{
		// Sums BattleScore over the non-empty slots of the attack deck. For example, slots scoring
		// 1200, empty and 800 give 2000; a null deck gives 0.
		int score = 0;
		myDeck = ns.Single<GameInfo>.Instance.HeroDeck.GetDeck(eHeroDeckType.GuildBattleAttack, 0);
		if (myDeck != null)
		{
			for (int i = 0; i < myDeck.Count; i++)
			{
				HeroSlot slotData = myDeck.GetInvenHero(i);
				if (slotData != null
					&& slotData.IsEmpty() == false)
				{
					score += slotData.BattleScore;
				}
			}
		}

		return score;
	}

	/// <summary>
	/// Target의 BattleScore를 구한다
	/// </summary>
	/// <returns></returns>
	private int CalcTargetBattleScore()
	{
        // Each enemy hero is turned into a temporary HeroSlot built from its id, level, grade and
        // enchant level. Its score therefore comes from HeroSlot.BattleScore, the same property
        // used for the player's heroes. The method returns 0 when SortUnits returns null.
        List<GuildBattleStrongHoldUnit> EnemyUnits = ns.Single<GameInfo>.Instance.GuildBattle.SortUnits();
        int selectdeck = ns.Single<GameInfo>.Instance.GuildBattle.SelectIndex;
		int score = 0;
        if(EnemyUnits != null)
        {
            for (int i = 0; i < EnemyUnits[selectdeck].Heros.Count; i++)
            {
                HeroSlot slotData = new HeroSlot();
                slotData.Set(EnemyUnits[selectdeck].Heros[i].Hero.HeroIDX, EnemyUnits[selectdeck].Heros[i].Hero.Level, EnemyUnits[selectdeck].Heros[i].Hero.Grade, EnemyUnits[selectdeck].Heros[i].Hero.EnchantLevel);

                if (slotData != null
                    && slotData.IsEmpty() == false)
                {
                    score += slotData.BattleScore;
                }
            }
        }
		return score;
	}

	#endregion // Calc Battle Score Functions

	#region UpdateTargetInfo

	/// <summary>
	/// 상대방 정보를 갱신한다
	/// </summary>
	public void UpdateTargetInfo()
	{
        List<GuildBattleStrongHoldUnit> EnemyUnits = ns.Single<GameInfo>.Instance.GuildBattle.SortUnits();
        int selectdeck = ns.Single<GameInfo>.Instance.GuildBattle.SelectIndex;
            
        // Every target slot is cleared first, so switching between the hero view and the ban view
        // never leaves stale entries behind.
        for (int i = 0; i < _targetHeroSlots.Count; i++)
		{
			if (_targetHeroSlots[i] != null)
				_targetHeroSlots[i].Clear();
		}
        if (_targetHeroButton != null)
        {
            // The hero button and the ban button always get opposite names from the same sprite
            // pair, chosen by _showBanDeck.
            _targetHeroButton.normalSprite = _showBanDeck == false ? "btn_015" : "btn_017";
        }

        if (_targetBanButton != null)
        {
            _targetBanButton.normalSprite = _showBanDeck == true ? "btn_015" : "btn_017";
        }
        if (_targetUserName != null)
        {
            string name = EnemyUnits[selectdeck].UserName;
            _targetUserName.text = StringUtil.GetString(name);
        }
        
		if (_targetBattleScore != null)
		{
			int battleScore = CalcTargetBattleScore();
			_targetBattleScore.text = StringUtil.NumberText(battleScore);
		}

        // Builds EnemyDeck from the selected unit so the enemy set-bonus icons reflect that unit's
        // heroes.
        for(int i = 0; i < EnemyUnits[selectdeck].Heros.Count; i++)
        {
            EnemyDeck.SetSlot(EnemyUnits[selectdeck].Heros[i].Deck.HeroIndex,i);
        }
        _enemySetIcon.Setup(EnemyDeck);

        // Target Hero Slot
		if (_targetHeroSlots != null)
		{
			if (_showBanDeck == true)
			{
				// The ban view reads the ban deck from conquest matching state, not from guild
				// battle state, and shows ban entry i in target slot i.
				ConquestBanDeck banDeck = ns.Single<GameInfo>.Instance.Conquest.Matching.BanDeck;
				if (banDeck != null)
				{
					for (int i = 0; i < _targetHeroSlots.Count; i++)
					{
						GuildBattleMatchingItemUI itemUI = _targetHeroSlots[i];
						if (itemUI != null)
						{
							int inheroIDX = banDeck.GetHero(i);
							itemUI.ShowBanSlot(inheroIDX);
						}
					}
				}
			}
			else
			{
                    if (EnemyUnits[selectdeck] != null)
                    {
                        // Enemy hero i goes into target slot i, so the unit is expected to have no
                        // more heroes than there are target slots.
                        for (int i = 0; i < EnemyUnits[selectdeck].Heros.Count; i++)
                        {
                            GuildBattleMatchingItemUI itemUI = _targetHeroSlots[i];
                            if (itemUI != null)
                            {
                                HeroSlot slotData = new HeroSlot();
                                slotData.Set(EnemyUnits[selectdeck].Heros[i].Hero.HeroIDX, EnemyUnits[selectdeck].Heros[i].Hero.Level, EnemyUnits[selectdeck].Heros[i].Hero.Grade, EnemyUnits[selectdeck].Heros[i].Hero.EnchantLevel);
                                itemUI.ShowHeroSlot(slotData);
                            }
                        }
                    }
			}
		}

		
	}

	#endregion // UpdateTargetInfo

	#region OnRefreshUI

	/// <summary>
	/// UI를 갱신 요청시 불림
	/// </summary>
	public override void OnRefreshUI()
	{
		base.OnRefreshUI();
		
		// My Hero Slot
		for (int i = 0; i < _myHeroSlots.Count; i++)
		{
			// Cleared before refilling, so a slot whose deck position is empty does not keep an
			// earlier hero.
			if (_myHeroSlots[i] != null)
				_myHeroSlots[i].Clear();
		}

		myDeck = ns.Single<GameInfo>.Instance.HeroDeck.GetDeck(eHeroDeckType.GuildBattleAttack, 0);
		if (myDeck != null)
		{
			for (int i = 0; i < _myHeroSlots.Count; i++)
			{
				GuildBattleMatchingItemUI itemUI = _myHeroSlots[i];
				if (itemUI != null)
				{
					// Deck position i is shown in slot i; a null slot widget, left behind by a
					// missing container, is skipped.
					HeroSlot stored = myDeck.GetInvenHero(i);
					itemUI.ShowHeroSlot(stored);
				}
			}
		}

		// battle score
		if (_myBattleScore != null)
		{
			int battleScore = CalcMyBattleScore();
			_myBattleScore.text = StringUtil.NumberText(battleScore);
		}

        _mySetIcon.Setup(myDeck);

		int cost;
		// The rematch button is enabled only when all three hold: GetMatchingCost reports a gold
		// cost, the user has that much gold, and matching allows a rematch.
		bool enableGoldCost = ns.Single<GameInfo>.Instance.Conquest.GetMatchingCost(out cost);
		bool enableUserGold = enableGoldCost && ns.Single<GameInfo>.Instance.User.HasGold(cost);

		// rematching cost
		if (_rematchingCost != null)
		{
			// The ticket cost is fixed at 1 here and in AvailableRematching. With 0 tickets the
			// label becomes "[FF0000]x 1[-]", which NGUI colour markup draws in red.
			int useTicket = 1;

			if (useTicket <= ns.Single<GameInfo>.Instance.User.ConquestTicket)
			{
				_rematchingCost.text = string.Format("x {0}", StringUtil.NumberText(useTicket));
			}
			else
			{
				_rematchingCost.text = string.Format("[FF0000]x {0}[-]", StringUtil.NumberText(useTicket));
			}
		}

		if (_rematchingButton != null)
		{
			bool enableMatching = ns.Single<GameInfo>.Instance.Conquest.Matching.AvailableRematching;
			_rematchingButton.isEnabled = enableUserGold && enableMatching;
		}

		// Runs last, after the player's side is drawn, so both halves of the popup reflect the
		// same refresh.
		UpdateTargetInfo();
	}

	#endregion // OnRefreshUI

	#region Setup

	/// <summary>
	/// UI 열 때 정보 세팅
	/// </summary>
	/// <param name="area"></param>
	/// <param name="lastAttackAreaKey"></param>
	public void Setup(ConquestMapAreaInfo area, string lastAttackAreaKey)
	{
		// Both values are needed by AvailableRematching: the area for the level limit, and the key
		// to decide whether a ticket is charged.
		_area = area;
		_lastAttackAreaKey = lastAttackAreaKey;

		RefreshUI();
	}

	#endregion // Setup

	#region Availability Check Functions

	/// <summary>
	/// 재매칭 가능?
	/// </summary>
	/// <param name="err"></param>
	/// <returns></returns>
	private bool AvailableRematching(out string err)
	{
		// The checks run in a fixed order and the first failure wins, returning a localized
		// message key. For example, user level 20 against an area limit_level of 25 fails with
		// "User_LowLevel" before the ticket or busy checks are reached.
		err = null;

		if (ns.Single<GameInfo>.Instance.Conquest.Matching.HasData() == false)
		{
			err = StringUtil.GetString("Conquest_NoMatchData");
			return false;
		}

		if (_area == null)
		{
			err = StringUtil.GetString("Conquest_NoMatchAreaInfo");
			return false;
		}

		// check level
		if (ns.Single<GameInfo>.Instance.User.Level < _area.limit_level)
		{
			err = StringUtil.GetString("User_LowLevel");
			return false;
		}

		// check ticket
		if (string.IsNullOrEmpty(_lastAttackAreaKey) == true)
		{
			// A ticket is required only when no last-attack area key was given to Setup.
			int cost = 1;

			if (ns.Single<GameInfo>.Instance.User.ConquestTicket < cost)
			{
				err = StringUtil.GetString("Conquest_NoRematchCost");
				return false;
			}
		}

		// busy check
		if (_busy == true)
		{
			err = StringUtil.GetString("Busy");
			return false;
		}

		return true;
	}

	/// <summary>
	/// 공격 가능?
	/// </summary>
	/// <param name="err"></param>
	/// <returns></returns>
	private bool AvailableBattleStart(out string err)
	{
		err = null;

		// Checked first so a pending request blocks a second battle start before any deck lookup.
		if (_busy == true)
		{
			err = StringUtil.GetString("Busy");
			return false;
		}

		InventoryDeck deck = ns.Single<GameInfo>.Instance.HeroDeck.GetDeck(eHeroDeckType.GuildBattleAttack, 0);
		if (deck == null)
		{
			err = StringUtil.GetString("Conquest_NoHeroDeckInfo");
			return false;
		}

		// A deck that exists but has no heroes is rejected with a prompt to select heroes.
		if (deck.IsEmpty() == true)
		{
			err = StringUtil.GetString("Conquest_SelectHero");
			return false;
		}

		return true;
	}

	#endregion // Availability Check Functions

	#region Get Item Function

	/// <summary>
	/// 내 영웅 리스트에서 해당 인덱스로 찾는다
	/// </summary>
	/// <param name="index"></param>
	/// <returns></returns>
	private GuildBattleMatchingItemUI GetMyHeroItem(int index)
	{
		// Returns null for an out-of-range index, and also for a slot whose container was missing
		// at initialization.
		if (0 <= index && index < _myHeroSlots.Count)
		{
			return _myHeroSlots[index];
		}

		return null;
	}

	/// <summary>
	/// 상대방 영웅 리스트에서 해당 인덱스로 찾는다
	/// </summary>
	/// <param name="index"></param>
	/// <returns></returns>
	private GuildBattleMatchingItemUI GetTargetHeroItem(int index)
	{
		if (0 <= index && index < _targetHeroSlots.Count)
		{
			return _targetHeroSlots[index];
		}

		return null;
	}

	#endregion // Get Item Function
	#region Error Response

	private void MatchingError(int resultCode, bool isLastAttack, bool isRevenge)
	{
        string desc = null;
		UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), desc);
		return;
	}

	#endregion // Error Response

	#region Coroutine Function

	/// <summary>
	/// 재매칭
	/// </summary>
	/// <returns></returns>
	public IEnumerator RequestRematching()
	{
		string err;

		// can rematching?
		if (AvailableRematching(out err) == false)
		{
			yield break;
		}

		if (_area == null)
		{
			yield break;
		}

		// Set before the request so AvailableRematching and AvailableBattleStart reject further
		// clicks until the callback has run.
		_busy = true;
		bool wait = true;

		// Both flags are computed before the request and captured by the callback, which passes
		// them to MatchingError.
		bool isLastAttackArea = ns.Single<GameInfo>.Instance.Conquest.LastAttackArea.CheckLastAttackArea(_area.index);
        bool isRevenge = ns.Single<GameInfo>.Instance.Conquest.Revenge.HasArea(_area.index);

        // The callback sets wait to false on every path, and the loop below yields one frame at a
        // time until it does.
        GameServer.Instance.Request.request_ConquestRematch(ns.Single<GameInfo>.Instance.Conquest.Matching.MatchingKey, delegate(object data, eResType state)
		{
			if (state == eResType.ERROR_SUCCESS)
			{
				RES_CONQUEST_MATCH resValue = data as RES_CONQUEST_MATCH;
				if (resValue != null)
				{

					// resValue.ResCode : 100 : 성공
					if (resValue.ResCode != (int)eConquestMatchErrorCode.SUCCESS)
					{
						MatchingError(resValue.ResCode, isLastAttackArea, isRevenge);

						// resValue.ResCode : 13 : 매칭 가능한 타겟 없음
						if (resValue.ResCode == 13)
						{
							Close();
						}
					}
					else
					{
						// 매칭 성공
						RefreshUI();
					}
				}
			}
			else
			{
				// Any non-success transport state shows the no-target message, whatever the
				// reason.
				string desc = StringUtil.GetString("Conquest_NoMatchTarget");
				UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), desc);
			}

			wait = false;
			return;
		});

		while (wait == true)
		{
			yield return null;
		}

		_busy = false;
	}
    /// <summary>
    /// Returns true only when the conquest attack deck setting is not already saved and its work
    /// deck exists and holds at least one hero.
    /// </summary>
    private bool AvailableSave()
    {

        if (ns.Single<GameInfo>.Instance.Conquest.AttackDeckSetting.IsSaved())
        {
            // 이미 저장된 덱이면 저장 할 필요 없음
            return false;
        }

        // 선택한 영웅이 하나도 없으면 저장 할 필요 없음
        InventoryDeck workDeck = ns.Single<GameInfo>.Instance.Conquest.AttackDeckSetting.WorkDeck;
        if (workDeck == null)
        {
            return false;
        }

        if (workDeck.IsEmpty())
        {
            return false;
        }

        return true;
    }
	/// <summary>
	/// 공격 시작 Request 쏜다
	/// </summary>
	/// <returns></returns>
	public IEnumerator RequestBattleStart()
	{

		string err;

		// can attack start?
		if (AvailableBattleStart(out err) == false)
		{
			yield break;
		}

		// set button disabled
		if (_battleStartButton != null)
		{
			// Disabled for the length of the request; only the failure branch re-enables it,
			// because success leaves for the battle scene.
			_battleStartButton.isEnabled = false;
		}
        InventoryDeck attackDeck = ns.Single<GameInfo>.Instance.GuildBattle.GuildBattleAttackDeckData.getAttackDeck;

        // Hero positions are de-duplicated before the deck is written back as the guild-battle
        // attack deck, and before any save.
        HeroPosInfoUIHeroBase.DuplicationCheck_HeroPos(attackDeck);

        ns.Single<GameInfo>.Instance.GuildBattle.GuildBattleAttackDeckData.SetAttackDeck(attackDeck);

        // 전투 시작 전에 덱 저장할 지 확인
        if (AvailableSave())
        {
            ns.Single<GameInfo>.Instance.GuildBattle.GuildBattleAttackDeckData.Save();
        }

		List<GuildBattleStrongHoldUnit> EnemyUnits = ns.Single<GameInfo>.Instance.GuildBattle.SortUnits();
		int selectdeck = ns.Single<GameInfo>.Instance.GuildBattle.SelectIndex;
		// The unit's index is converted to zero-based; for example, a unit with index 3 sends 2.
		// The same value later indexes getEnemyStrongHoldUnits.
		int SelectUnitIndex = EnemyUnits[selectdeck].index - 1;

		_busy = true;
		bool wait = true;

		GameServer.Instance.Request.request_GuildBattleStart(SelectUnitIndex, delegate(object data, eResType state)
		{
			// Stays null when the state is not success or the payload is not
			// RES_GUILD_BATTLE_START, and either case takes the failure branch.
			RES_GUILD_BATTLE_START resData = null;
			if (state == eResType.ERROR_SUCCESS)
			{
				resData = data as RES_GUILD_BATTLE_START;
			}

			if (resData != null)
			{
				// The attack deck is fetched again and its positions de-duplicated, because it is
				// what mySetSkillList is computed from.
				myDeck = ns.Single<GameInfo>.Instance.HeroDeck.GetDeck(eHeroDeckType.GuildBattleAttack, 0);

				//Pos 안겹치기
				HeroPosInfoUIHeroBase.DuplicationCheck_HeroPos(myDeck);
                
                // The server's battle key and enemy lists are stored in guild battle state first;
                // the start data then reads the battle key back from there.
                ns.Single<GameInfo>.Instance.GuildBattle.GuildBattleStartData.setBattleKey(resData.BattleKey);
				ns.Single<GameInfo>.Instance.GuildBattle.GuildBattleStartData.setEnemyDeckList(resData.enemyDeckList);
				ns.Single<GameInfo>.Instance.GuildBattle.GuildBattleStartData.setEnemyHeroList(resData.enemyHeroList);
				
				SD_GuildBattleStart startData = new SD_GuildBattleStart();
				startData.battleKey = ns.Single<GameInfo>.Instance.GuildBattle.GuildBattleStartData.getBattleKey;
				startData.myDeckIndex = 6;
				startData.target = new AttackTargetInfo();
				// The target name comes from the enter data at the same zero-based index sent to
				// the server, so that list's order must match the units' index values.
				startData.target.Name = ns.Single<GameInfo>.Instance.GuildBattle.GuildBattleEnterData.getEnemyStrongHoldUnits[SelectUnitIndex].UserName;
				
				//길드버프
				startData._myGuildBuff = ns.Single<GameInfo>.Instance.MyGuild.BuffList;
                
                // 턴제 : Connect
                {
                    // The enemy territory count is set equal to the player's own area count.
                    startData._myTerritoryCount = ns.Single<GameInfo>.Instance.Conquest.Territory.AreaCount;
                    startData._enemyTerritoryCount = startData._myTerritoryCount;
                }

                SceneBase scene = ns.Single<SceneManager>.Instance.CurrScene;
                // This deck belongs to startData.target. It is used in HeroDeck.Copy and then for
                // the enemy set-skill lookup, so both travel with the start data.
                HeroDeck startDataDeck = startData.target.GetDeck();

                HeroDeck.Copy(HeroDeck.DeckHeroConvert(), startDataDeck);
				// No enemy guild buffs or training data are sent; both are set to empty lists.
				startData._enemyGuildBuff = new List<GuildBuff>();
				startData._training = new List<TrainingData>();
				

				ns.Single<GameInfo>.Instance.Skill.GetSetSkill(myDeck, ref startData.mySetSkillList);
                ns.Single<GameInfo>.Instance.Skill.GetSetSkill(startDataDeck, ref startData.enemySetSkillList);
				
				if (scene != null)
				{
					// The scene changes only if a current scene exists; _busy is still cleared
					// after the callback returns.
					scene.ChangeScene(eScene.Battle, startData);
				}
			}
			else
			{
				// set button active
				if (_battleStartButton != null)
				{
					_battleStartButton.isEnabled = true;
				}

                // Any failure, whether a transport error or an unexpected payload, shows the same
                // cannot-start message.
                string desc = StringUtil.GetString("Conquest_CannotBattleStart");
				UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), desc);
			}

			wait = false;
			return;
		});

		while (wait == true)
		{
			yield return null;
		}

		_busy = false;
	}

	#endregion // Coroutine Function

	#region Button Delegate

	/// <summary>
	/// 덱 관리 버튼 click delegate
	/// </summary>
	public void OnClick_HeroManagement()
	{
        // Opens deck setup for the guild-battle attack deck type and closes this popup.
        UIManager.Instance.OpenGuildBattleGuardDeckSetUI(eHeroDeckType.GuildBattleAttack);
        UIManager.Instance.ClosePopup(this);
    }

	/// <summary>
	/// 재매칭 버튼 click delegate
	/// </summary>
	public void OnClick_Rematching()
	{
		string err;

		// can rematching?
		if (AvailableRematching(out err) == true)
		{
			StartCoroutine(RequestRematching());
		}
		else
		{
			// Failure messages are shown only when the check produced text; AvailableRematching
			// sets text on every path that returns false.
			if (string.IsNullOrEmpty(err) == false)
			{
				UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Error"), err);
			}
		}
	}

	/// <summary>
	/// 재매칭 Tooltip button
	/// </summary>
	public void OnClick_RematchingTooltip()
	{
		if (_rematchingTooltip != null)
		{
			_rematchingTooltip.ShowTooltip();
		}
	}

	/// <summary>
	/// 전투 시작 버튼 click delegate
	/// </summary>
	public void OnClick_BattleStart()
	{
		string err;

		// can start battle?
		if (AvailableBattleStart(out err) == true)
		{
			StartCoroutine(RequestBattleStart());
		}
		else
		{
			if (string.IsNullOrEmpty(err) == false)
			{
				UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Error"), err);
			}
		}
	}

	/// <summary>
	/// 대상 영웅 보기 button click delegate
	/// </summary>
	public void OnClick_TargetHero()
	{
		// Refreshes only when the mode actually changes, so repeated clicks on the active view do
		// no work.
		if (_showBanDeck == true)
		{
			_showBanDeck = false;

			UpdateTargetInfo();
		}
	}

	/// <summary>
	/// 대상 BAN 보기 button click delegate
	/// </summary>
	public void OnClick_TargetBan()
	{
		if (_showBanDeck == false)
		{
			_showBanDeck = true;

			UpdateTargetInfo();
		}
	}

	/// <summary>
	/// 닫기 버튼 click delegate
	/// </summary>
	public void OnClick_Close()
	{
		Close();
	}

	#endregion // Button Delegate

	#region Update

	/// <summary>
	/// OS로부터 매 frame 호출
	/// </summary>
	public override void OnUpdate()
	{
		base.OnUpdate();

		// The tooltip is updated only while it is visible.
		if (_rematchingTooltip != null && _rematchingTooltip.IsVisible)
		{
			_rematchingTooltip.UpdateFrame();
		}

		// When the tutorial reports that its matching-close touch action is finished, the popup
		// closes through the normal close handler.
		if (Tutorial.IsTouchActionFinished(TutorialAction.eEventTouchType.Conquest_MatchingUIClose))
		{
			OnClick_Close();
		}
	}

	#endregion // Update
}
