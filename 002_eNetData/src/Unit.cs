/*
 * Builds a battle unit in Init from unit, army and player data. It fills its stat holder, attaches
 * an AI or user controller, checks skill slots and parses range JSON. It then adds a collider,
 * sorts model renderers and creates the skill scheduler, target checkers and action selector.
 * During a turn the battle flow calls OnTurnEnter, which may swap the controller, and later
 * OnTurnExit, while UpdateObject passes per-frame movement to the controller. Incoming attacks
 * arrive through Hit, which reads the attacker's current attack state to choose this unit's next
 * state. Buff, shield, evasion and similar values are read from the shared _skillEffectList, and
 * ModifyHp keeps hp between zero and maxHp while refreshing the battle UI.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Unit : UnitBase
{	
	public Transform _target;
	
	/// <summary>
	/// Diameter-based box size, written only by SetColBoxSize and read through colBoxSize.
	/// </summary>
	private float _colBoxSize;
	/// <summary>
	/// Cleared both at the start and at the end of Init.
	/// </summary>
	public bool isUnitAlreadyTurnAction = false;
	
	public int _unitIndex;
	/// <summary>
	/// When this or _isNewHeroModel is true, an enemy unit keeps its model's own texture and Init
	/// loads no enemy texture.
	/// </summary>
	public bool _skinAvailable = false;
	public bool _isNewHeroModel;
	
	[HideInInspector]public UnitStateManager _stageMgr;
	[HideInInspector]public UnitController _controller;
	[HideInInspector]public SkillScheduler _skillScheduler;
	[HideInInspector]public SkillTargetChecker _skillTargetChecker;
	[HideInInspector]public DefaultAttackTargetChecker	_defaultAttackTargetChecker;
	[HideInInspector]public UnitActionSelector _actionSelector;
	
	/// <summary>
	/// Written by Hit before any state change is requested.
	/// </summary>
	[HideInInspector]public Vector3 _hitDirection;
	[HideInInspector]public bool _readyToFriendMoveShow;
	[HideInInspector]public bool _summonedUnit = false;
	public bool	_doSimul = false;
	
	public UnitAnimInfo _animInfo;
	public PlayerInfo _playerInfo;
	public ArmyInfo _armyInfo;
	public UnitInfo _unitInfo;
	public HeroSlot _heroSlot;
	
	private SinglePlay_NPCStat _singlePlay_npcStat;
	
	public UnitVars _unitVars = new UnitVars();
	
	/// <summary>
	/// Must hold at least one model before Init runs, because Init reads entry 0 for
	/// _unitModel_main and scans every entry for renderers.
	/// </summary>
	[HideInInspector]public List<GameObject> _unitModelList = new List<GameObject>();
	[HideInInspector]public List<UnitModel> _unitModelCompList = new List<UnitModel>();
	[HideInInspector]public UnitModel _unitModel_main = null;
	
	/// <summary>
	/// Filled by InitModelAndFxRendererList. Particle renderers go to fxRendererList and every
	/// other renderer goes here, so visibility and alpha changes can reach both groups.
	/// </summary>
	private List<Renderer> modelRendererList;
	private List<Renderer> fxRendererList;
	
	private GameObject _shadowObject;
	
	public float colBoxSize
	{
		get { return _colBoxSize; }
	}
	
	public override int hp
	{
		get
		{
			return _unitVars.hp;
		}
	}
	
	public override int maxHp
	{
		get
		{
			return _unitVars.maxHp;
		}
	}
	
	public override bool NeedHeal()
	{
		 return _unitVars.NeedHeal();
	}
	
	public override UnitTypeInfo GetUnitTypeInfo()
	{
	 	return _unitVars.GetUnitTypeInfo();
	}
	
	public override int GetUnitType()
	{
	 	return _unitVars.GetHeroInfo().unit_type;
	}
	
	/// <summary>
	/// In adventure battles the boss is the enemy whose hero slot matches the dungeon's boss hero.
	/// In every other mode it is the enemy with unit index 0. Allied units are never bosses.
	/// </summary>
	public bool isEnemyBoss
	{
		get
		{
			bool isBoss = false;
			
			if ( GameManager.Instance._battleScene._battleSceneInfo._battleMode == BattleMode.ADVENTURE_BATTLE )
			{
				scBattle_InitFromAdventureBattle init = GameManager.Instance._battleScene.battleInit as scBattle_InitFromAdventureBattle;
				isBoss = GetIsEnemy() && init.dungeonInfo.Bos_Hero == _heroSlot.HeroID;
			}
			else
			{
				isBoss = GetIsEnemy() && _unitIndex == 0;
			}
			
			return isBoss;
		}
	}
	
	public SinglePlay_NPCStat _npcStat
	{
		get { return _singlePlay_npcStat; }
		set { _singlePlay_npcStat = value; }
	}
	
	public GameObject shadowObject
	{
		get { return _shadowObject; }
		set { _shadowObject = value; }
	}
	
	/// <summary>
	/// Order matters here. SetupUnit must run before the name is built, since it assigns _armyInfo.
	/// It must also run before the controller, the skill checks and the range data, which all read
	/// _unitVars.
	/// </summary>
	public void Init(int unitNumbering, UnitInfo unitinfo, ArmyInfo armyInfo, PlayerInfo playerInfo, bool isEnemy = false)
	{
		SetIsEnemy(isEnemy);
		
		isUnitAlreadyTurnAction = false;
		
		_playerInfo = playerInfo;
		
		SetupUnit(unitNumbering, unitinfo, armyInfo, isEnemy);
		
		// For unitNumbering 3 on the ally side with army name Archer, the object is named
		// [ally]_3_Archer.
		name = string.Format("[{1}]_{0}_{2}", unitNumbering, GetIsEnemy() ? "enemy" : "ally", _armyInfo.name);
		
		InitController();
		CheckIfSkillDataValid();
		InitUnitRangeData();
		
		GetComponent<UnitAnimation>().Init(this, unitinfo);
		
		//collider 세팅		
		gameObject.AddComponent<SphereCollider>();
		// Radius and center come straight from the unit info; SetColBoxSize derives its box size
		// from the same radius.
		GetComponent<SphereCollider>().radius = unitinfo.colliderRadius;
		GetComponent<SphereCollider>().center = unitinfo.colliderPos;
		
		// The renderer lists must exist before InitModelTexture, which uses the first model
		// renderer as its template.
		InitModelAndFxRendererList();
		if ( GetIsEnemy() && !_skinAvailable && !_isNewHeroModel )
		{
			InitModelTexture();
		}
		// _unitModel_main is the UnitModel component on the first model object.
		_unitModel_main = _unitModelList[0].GetComponent<UnitModel>();
		
		// 스킬 스케쥴러
		InitSkillScheduler();
		// 타게팅 체커
		_skillTargetChecker = new SkillTargetChecker(this);
		_defaultAttackTargetChecker = new DefaultAttackTargetChecker(this);
		_actionSelector = new UnitActionSelector(this);
		
		isUnitAlreadyTurnAction = false;
	}
	public void SetColBoxSize()
	{
		float buff = 0.8f;
		// For colliderRadius 0.5 and local x scale 2 this gives 0.5*2*2*0.8 = 1.6. Only the x
		// scale is used.
		_colBoxSize = (_unitInfo.colliderRadius*2)*cachedTransform.localScale.x*buff;
	}
	/// <summary>
	/// Empty slots are skipped. Slots 0 and 1 are also asserted to hold a skill that is not
	/// passive, army feature or none. Slots 2 to 5 only run their own CheckValidate.
	/// </summary>
	private void CheckIfSkillDataValid()
	{
		SkillInfo skillInfo_0 = _unitVars.GetSkillInfo(BattleCommonDefine.SKILL_SLOT_0);
		if ( skillInfo_0 != null )
		{
			skillInfo_0.CheckValidate();
			
			NSDebug.Assert(
				skillInfo_0.type != SkillType.PASSIVE &&
				skillInfo_0.type != SkillType.ARMY_FEATURE &&
				skillInfo_0.type != SkillType.NONE
				, "skillInfo_0.type != SkillType.PASSIVE && skillInfo_0.type != SkillType.ARMY_FEATURE && skillInfo_0.type != SkillType.NONE");
		}
		
		SkillInfo skillInfo_1 = _unitVars.GetSkillInfo(BattleCommonDefine.SKILL_SLOT_1);
		if ( skillInfo_1 != null )
		{
			skillInfo_1.CheckValidate();
			
			NSDebug.Assert(
				skillInfo_1.type != SkillType.PASSIVE &&
				skillInfo_1.type != SkillType.ARMY_FEATURE &&
				skillInfo_1.type != SkillType.NONE
				, "skillInfo_1.type != SkillType.PASSIVE && skillInfo_1.type != SkillType.ARMY_FEATURE && skillInfo_1.type != SkillType.NONE");
		}
		
		SkillInfo skillInfo_2 = _unitVars.GetSkillInfo(BattleCommonDefine.SKILL_SLOT_2);
		if ( skillInfo_2 != null )
		{
			skillInfo_2.CheckValidate();
		}
		
		SkillInfo skillInfo_3 = _unitVars.GetSkillInfo(BattleCommonDefine.SKILL_SLOT_3);
		if ( skillInfo_3 != null )
		{
			skillInfo_3.CheckValidate();
		}
		
		SkillInfo skillInfo_4 = _unitVars.GetSkillInfo(BattleCommonDefine.SKILL_SLOT_4);
		if ( skillInfo_4 != null )
		{
			skillInfo_4.CheckValidate();
		}
		
		SkillInfo skillInfo_5 = _unitVars.GetSkillInfo(BattleCommonDefine.SKILL_SLOT_5);
		if ( skillInfo_5 != null )
		{
			skillInfo_5.CheckValidate();
		}
	}
	
	/// <summary>
	/// A dead unit is left as it is. Unity defers Destroy to the end of the frame, so the old
	/// controller component can exist briefly beside the new one. The field is cleared first so no
	/// caller reaches the old controller through _controller.
	/// </summary>
	public void UpdateController(bool isAI)
	{//이건 턴에만 한정 된게 아니라  잠시 조작 할 수 없게 하기 위한 것도 포함 되서 다른 함수를 호출 해주어야 한다.
		NSDebug.Assert(_stageMgr.state != UnitStateId.DEAD, "_stageMgr.state != UnitStateId.DEAD");
		if ( _stageMgr.state == UnitStateId.DEAD )
			return;
		
		_unitVars._isAI = isAI;
		
		Destroy(_controller);
		_controller = null;
		
		ChangeMyController();
	}
	
	/// <summary>
	/// Makes the same AI-or-user choice as InitController and differs only in passing true to the
	/// controller's Init.
	/// </summary>
	public void ChangeMyController()
	{
		if ( _unitVars._isAI )
		{
			_controller = gameObject.AddComponent<AIUnitController>();
		}
		else
		{
			_controller = gameObject.AddComponent<UserUnitController>();
		}
		if(_controller != null)
			_controller.Init(this, true);
	}
	
	public void InitController()
	{
		if ( _unitVars._isAI )
		{
			_controller = gameObject.AddComponent<AIUnitController>();
		}
		else
		{
			_controller = gameObject.AddComponent<UserUnitController>();
		}
		
		if(_controller != null)
			_controller.Init(this, false);
	}
	
	/// <summary>
	/// Attack and damage range JSON come from the army's text assets. Skills 0 to 3 each get one
	/// range slot and one radius slot. Both lists always hold exactly four entries, left null where
	/// the skill or its data is missing.
	/// </summary>
	void InitUnitRangeData()
	{
		if ( _armyInfo.atkRangeData != null )
		{
			//jsonstr을 JsonFx라이브러리로 파싱해서 UnitRangeInfo 형태로 변환
			_unitVars._rangeInfo = NSJson.Deserialize<UnitRangeInfo>(_armyInfo.atkRangeData.text);
		}
		
		if ( _armyInfo.dmgRangeData != null )
		{
			_unitVars._dmgRangeInfo = NSJson.Deserialize<UnitRangeInfo>(_armyInfo.dmgRangeData.text);
		}
		
		//스킬별 피해 범위 정보를 불러온다.
		_unitVars._skillRangeInfoList = new List<UnitRangeInfo>();
		_unitVars._skillRangeInfoList.Add(null);
		_unitVars._skillRangeInfoList.Add(null);
		_unitVars._skillRangeInfoList.Add(null);
		_unitVars._skillRangeInfoList.Add(null);
		
		SkillInfo skillInfo_0 = _unitVars.GetSkillInfo(0);
		if(skillInfo_0 != null && skillInfo_0.rangeData != null)
		{
			_unitVars._skillRangeInfoList[0] = NSJson.Deserialize<UnitRangeInfo>(skillInfo_0.rangeData.text);
		}
		
		SkillInfo skillInfo_1 = _unitVars.GetSkillInfo(1);
		if(skillInfo_1 != null && skillInfo_1.rangeData != null)
		{
			_unitVars._skillRangeInfoList[1] = NSJson.Deserialize<UnitRangeInfo>(skillInfo_1.rangeData.text);
		}
		
		SkillInfo skillInfo_2 = _unitVars.GetSkillInfo(2);
		if(skillInfo_2 != null && skillInfo_2.rangeData != null)
		{
			_unitVars._skillRangeInfoList[2] = NSJson.Deserialize<UnitRangeInfo>(skillInfo_2.rangeData.text);
		}
		
		SkillInfo skillInfo_3 = _unitVars.GetSkillInfo(3);
		if(skillInfo_3 != null && skillInfo_3.rangeData != null)
		{
			_unitVars._skillRangeInfoList[3] = NSJson.Deserialize<UnitRangeInfo>(skillInfo_3.rangeData.text);
		}
		
		_unitVars._skillRadiusInfoList = new List<UnitRangeInfo>();
		_unitVars._skillRadiusInfoList.Add(null);
		_unitVars._skillRadiusInfoList.Add(null);
		_unitVars._skillRadiusInfoList.Add(null);
		_unitVars._skillRadiusInfoList.Add(null);
		if(skillInfo_0 != null && skillInfo_0.radiusData != null)
		{
			_unitVars._skillRadiusInfoList[0] = NSJson.Deserialize<UnitRangeInfo>(skillInfo_0.radiusData.text);
		}
		if(skillInfo_1 != null && skillInfo_1.radiusData != null)
		{
			_unitVars._skillRadiusInfoList[1] = NSJson.Deserialize<UnitRangeInfo>(skillInfo_1.radiusData.text);
		}
		if(skillInfo_2 != null && skillInfo_2.radiusData != null)
		{
			_unitVars._skillRadiusInfoList[2] = NSJson.Deserialize<UnitRangeInfo>(skillInfo_2.radiusData.text);
		}
		if(skillInfo_3 != null && skillInfo_3.radiusData != null)
		{
			_unitVars._skillRadiusInfoList[3] = NSJson.Deserialize<UnitRangeInfo>(skillInfo_3.radiusData.text);
		}
		
	}
	
	void SetupUnit(int unitNumbering, UnitInfo unitinfo, ArmyInfo armyInfo, bool isEnemy)
	{
		_unitInfo = unitinfo;
		_armyInfo = armyInfo;
		
		_unitVars.Init(this);
		// unitVar 초기값을 unitInfo 에서 복제
		_unitVars.movement = _armyInfo.move;
		_unitVars._moveSpeed = _unitInfo.moveSpeed;
		
		_unitVars.CalcuateStats();
		
		scBattleInfo _battleSceneInfo = GameManager.Instance._battleScene._battleSceneInfo;
		// Only NORMAL_BATTLE refills hp to maxHp. Other modes keep whatever hp the stat
		// calculation left.
		if( _battleSceneInfo._battleMode == BattleMode.NORMAL_BATTLE )
		{
			_unitVars.hp = _unitVars.maxHp;
		}
	}
	
	public UnitInfo GetUnitInfo()
	{
		return _unitInfo;
	}
	
	void InitModelAndFxRendererList()
	{
		modelRendererList = new List<Renderer>();
		fxRendererList = new List<Renderer>();
		
		Renderer[] rens = null;
		foreach(GameObject modelObject in _unitModelList)
		{
			// Renderers are collected from every model object including its children, so
			// multi-part models are fully covered.
			rens = modelObject.GetComponentsInChildren<Renderer>();
			foreach (Renderer ren in rens) 
			{
				if ( ren is ParticleSystemRenderer)
				{
					fxRendererList.Add(ren);
				}
				else
				{
					modelRendererList.Add(ren);
				}
			}
		}
	}
	
	private Object GetAssetTexture(string unitName)
	{
		//텍스쳐를 LoadAssetBundle로 로드했다.
		return BundleManager.Inst.Load(string.Format("{0}_enemy", unitName), typeof(Texture));
	}
	/// <summary>
	/// Loads the texture named after the unit with an _enemy suffix and puts it on the first model
	/// renderer's material. That same material is then given to every other model renderer, so all
	/// parts match. If the texture is missing, the first renderer's material is still shared.
	/// </summary>
	void InitModelTexture()
	{//모델 Renderer에 텍스쳐를 로드해 입혀놓는다.
		Texture tex = null;
		
		tex = GetAssetTexture(_unitInfo.name) as Texture;
		Renderer ren = modelRendererList[0];
		if (tex != null)
		{
			ren.material.mainTexture = tex;
		}
		
		foreach (Renderer r in modelRendererList)
		{
			if (r != null && r.Equals(ren) == false)
			{
				r.material = ren.material;
			}
		}
	}
	
	private void InitSkillScheduler()
	{
		GameObject obj = new GameObject("SkillScheduler");
		obj.transform.parent = cachedTransform;
		
		_skillScheduler = obj.AddComponent<SkillScheduler>();
		_skillScheduler.Init(this);
	}
	
	/// <summary>
	/// Self and all-ally passives target this unit. All-enemy passives target the first unit
	/// returned by GetEnemyUnits. Non-passive skills and other target factions do nothing.
	/// </summary>
	public void ActivatePassiveSkill(SkillInfo passiveSkillInfo, int skillSlotIndex)
	{
		if ( passiveSkillInfo != null && passiveSkillInfo.type == SkillType.PASSIVE )
		{
			if ( passiveSkillInfo.TargetFaction == SkillTargetType.ALL_ALLIES || passiveSkillInfo.TargetFaction == SkillTargetType.SELF )
			{
				_actionSelector.DoAction(UnitActionType.PASSIVE_BUFF, new UnitActionArgs_Default(null, this, true, skillSlotIndex, passiveSkillInfo) );//arg with skillinfo
			}
			else if ( passiveSkillInfo.TargetFaction == SkillTargetType.ALL_ENEMIES )
			{
				List<Unit> enemyList = GameManager.Instance.GetEnemyUnits(this);
				
				_actionSelector.DoAction(UnitActionType.PASSIVE_BUFF, new UnitActionArgs_Default(null, enemyList[0], true, skillSlotIndex, passiveSkillInfo) );//arg with skillinfo
			}
		}
	}
	
	/// <summary>
	/// A skill with no condition script can always activate. Otherwise the result reflects the
	/// condition only if CheckSkillCondition calls the callback before it returns; if not, false is
	/// returned.
	/// </summary>
	public bool CanActivatePassiveSkill(SkillInfo skillInfo, int skillSlotIndex = -1)
	{
		bool canActivate = false;
		
		if ( false == string.IsNullOrEmpty(skillInfo.Condition_Script) )
		{
			SkillScriptManager.Inst.CheckSkillCondition(skillInfo, skillSlotIndex, this, delegate (bool canActivateSkill) {
				canActivate = canActivateSkill;
			} );
		}
		else
		{
			canActivate = true;
		}
		
		return canActivate;
	}
	
	/// <summary>
	/// Per-frame movement is handed to the current controller, which must already exist.
	/// </summary>
	public override void UpdateObject()
	{
		_controller.UpdateMove();
	}
	
	protected virtual void ResetTurnCount()
	{
	}
	
	/// <summary>
	/// Reading Renderer.material gives each renderer its own material instance, so the alpha change
	/// stays on this unit.
	/// </summary>
	public void SetModelAlpha(float alpha)
	{
		Color cColor;
		foreach (Renderer ren in modelRendererList)
		{
			cColor = ren.material.color;
			ren.material.color = new Color(cColor.r, cColor.g, cColor.b, alpha);
		}
		
		foreach (Renderer ren in fxRendererList)
		{
			cColor = ren.material.color;
			ren.material.color = new Color(cColor.r, cColor.g, cColor.b, alpha);
		}
	}
	
	/// <summary>
	/// Shows or hides fx particles, buff loop effects, every renderer, the shadow and active skill
	/// effects together. shadowObject must be set before this is called.
	/// </summary>
	public override void SetModelVisible(bool visible)
	{
		base.SetModelVisible(visible);
		
		foreach ( UnitModel model in _unitModelCompList )
		{
			foreach ( ParticleSystem fX in model._fxList )
			{
				fX.gameObject.SetActive(visible);
			}
			foreach ( BuffLoopEffInfo fX in model._buffLoopEffList )
			{
				if ( fX != null && fX._ps != null )
				{
					fX._ps.gameObject.SetActive(visible);
				}
			}
		}
		
		foreach (Renderer ren in modelRendererList)
		{
			ren.enabled = visible;
		}
		
		foreach (Renderer ren in fxRendererList)
		{
			ren.enabled = visible;
		}

		shadowObject.SetActive(visible);

		foreach(SkillEffect effect in _skillEffectList)
		{
			if ( effect != null )
			{
				effect.SetFxVisible(visible);
			}
		}
	}
	
	public override void DeactivateBuffLoopEffList(int buffSkillId)
	{
		base.DeactivateBuffLoopEffList(buffSkillId);
		
		List<BuffLoopEffInfo> tmpBuffLoopEffList = null;
		foreach(UnitModel model in _unitModelCompList)
		{
			if ( model._buffLoopEffList.Count > 0 )
			{
				// The loop walks a copy, so removing entries from the model's own list does not
				// break enumeration; changing a list inside its own foreach throws.
				tmpBuffLoopEffList = new List<BuffLoopEffInfo>();
				tmpBuffLoopEffList.AddRange( model._buffLoopEffList );
				foreach(BuffLoopEffInfo loopEffInfo in tmpBuffLoopEffList)
				{
					if ( loopEffInfo != null && loopEffInfo._buffskillId == buffSkillId )
					{
						if ( loopEffInfo._ps != null )
						{
							Destroy(loopEffInfo._ps.gameObject);
						}
						
						model._buffLoopEffList.Remove(loopEffInfo);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Relies on SetModelVisible switching all renderers together, so the first renderer stands for
	/// the whole model.
	/// </summary>
	public bool IsModelVisible()
	{
		return modelRendererList[0].enabled;
	}
	
	public void InitShadow()
	{
	}
	
	public void OnTurnExit_Pre()
	{
		GameManager.Instance._battleCamCtrl.StopEncounterCamera();
	}
	
	public void OnTurnExit()
	{
		// The controller is told about the turn end before the state manager is.
		_controller.OnTurnExit();
		_stageMgr.OnTurnExit();
	}
	
	public void OnTurnEnter()
	{
		NSDebug.Log("Unit OnTurnEnter", LogCat.BATTLE_AI_TEST);
		// Only an AI-driven unit is switched to user control, and only when no friend move show is
		// pending and the debug all-AI setting is off. In real-time PvP this happens for either
		// side; otherwise only allied units switch.
		if ( !_readyToFriendMoveShow && !BattleDebugSetting.Instance.all_AI && _unitVars._isAI )
		{
			if( GameManager.Instance._isRealTimePvP )
			{
				//실시간 PvP의 경우 우리 유저차례라면 적 컨트롤러라 해도 반전 시켜준다. 여기서 중요한건 이 턴배틀의 주인이 누구인지, 컨트롤러인지 구분하는게 아니라, 서버에 패킷 보낼지 여부를 찾는것이라 GetIsEnemy를 사용해서는 안된다.
				UpdateController(false);
			}
			else
			{
				if( GetIsEnemy() == false )
				{
					UpdateController( false );
				}
			}
		}
		
		_controller.OnTurnEnter();
		
		//hero voice는 SkillScheduler에서 담당하고 있기 때문에 배경음을 담당하는 SoundManager에서는 myTurn만 재생하도록 함.
		if ( BattleDebugSetting.Instance.all_AI == false)
		{
			// In real-time PvP the myturn sound plays only when this client controls the turn; in
			// other modes it plays only for allied units.
			if ( GameManager.Instance._isRealTimePvP )
			{
				if ( GameManager.Instance.IsMyControlInP2P() )
				{
					SoundManager.Instance.PlayEffectSound( "myturn", false );
				}
			}
			else
			{
				if( GetIsEnemy() == false)
				{
					SoundManager.Instance.PlayEffectSound( "myturn", false );
				}
			}
		}
	}
	
	public void OnTargetDead(Unit target)
	{
	}
	
	void CheckIfLevelUp(Unit target)
	{
		int unitExp = 0;
		int newExp;
		// CalcNewLevel returns the level reached and outputs the remaining exp. Stats and both
		// level labels are refreshed only when the level rises.
		int level =_heroSlot.CalcNewLevel(_heroSlot.Level, unitExp, out newExp);
		
		_heroSlot.Exp = newExp;
		if ( level > _heroSlot.Level )
		{
			_heroSlot.Level = level;
			_unitVars.CalcuateStats();
			UnitInfoUI ui = BattleUI.Instance.GetUnitInfoUI(this);
			ui._levelLb.text = _heroSlot.Level.ToString();
			StartCoroutine(ui.Play_Text_Effect("Level Up!"));
			
			TurnUI turnUI = BattleUI.Instance.GetUI(BattleUI_ID.TURN_UI) as TurnUI;
			HeroSlotUI slotUI = turnUI.GetHeroSlotUI(this);
			slotUI._levelLb.text = _heroSlot.Level.ToString();
		}
	}
	
	/// <summary>
	/// The attacker's current attack state picks the reaction. A normal attack leads to HIT,
	/// carrying its skill when it is a skill attack. A counter attack leads to COUNTER_HIT, and an
	/// object attack leads to HIT with that attack's skill. Any other object leads to
	/// HIT_BY_OBJECT, and a null object only records the direction.
	/// </summary>
	public override void Hit(Vector3 hitDirection, BattleObject attackObject, bool isMainTarget = true, bool isMultipleAttack = false)
	{
		_hitDirection = hitDirection;
		
		if ( attackObject is Unit )
		{
			Unit attacker = attackObject as Unit;
			UnitState_AttackBase atkStateBase = attacker._stageMgr.GetAttackStateCompIfAttackState(true);
			
			NSDebug.Assert(atkStateBase != null, "atkStateBase != null, defender: " + gameObject.name);
			if ( atkStateBase is UnitState_Attack )
			{
				SkillInfo skillInfo = null;
				UnitState_Attack atkState = atkStateBase as UnitState_Attack;
				if ( atkState.IsSkillAttack() )
				{
					skillInfo = atkState.GetSkillInfo();
				}
			
				UnitStateArgs_HitBase arg = new UnitStateArgs_HitBase(attacker, skillInfo, isMainTarget, isMultipleAttack);
				UnitStateArgs_AttackBase attackerStateArgs = atkState.GetArgs() as UnitStateArgs_AttackBase;
				// The tile is copied from the attacker's own attack args so the HIT state receives
				// it along with the attacker.
				arg._droppedTile = attackerStateArgs._droppedTile;
				_stageMgr.ChangeState(UnitStateId.HIT, arg);
			}
			else if ( atkStateBase is UnitState_CounterAttack )
			{
				_stageMgr.ChangeState(UnitStateId.COUNTER_HIT, new UnitStateArgs_HitBase(attacker, null));
			}
			else if ( atkStateBase is UnitState_ObjectAttack )
			{
				UnitStateArgs_ObjectAttack atkArg = atkStateBase.GetArgs() as UnitStateArgs_ObjectAttack;
				
				_stageMgr.ChangeState(UnitStateId.HIT, new UnitStateArgs_HitBase(attacker, atkArg._skillInfo, isMainTarget, isMultipleAttack));
			}
		}
		else if ( attackObject is BattleObject )
		{
			_stageMgr.ChangeState(UnitStateId.HIT_BY_OBJECT, new UnitStateArgs_HitBase(attackObject, null));
		}
	}
	
	IEnumerator ProcessHitByAttackObject()
	{
		yield return null;
	}
	
	/// <summary>
	/// True as soon as any active effect prohibits action; an empty effect list allows action.
	/// </summary>
	public bool IsActionProhibited()
	{
		bool isActionProhibited = false;
		foreach (SkillEffect effect in _skillEffectList)
		{
			if ( effect.actionProhibited )
			{
				isActionProhibited = true;
				break;
			}
		}

		return isActionProhibited;
	}

	public bool IsHpSuckingFromAttacker(out int value)
	{
		bool isHpSuck = false;
		// Defaults to 100 when no effect sucks hp. Otherwise the first sucking effect's percentage
		// is used, not a sum.
		value = 100;
		
		foreach (SkillEffect effect in _skillEffectList)
		{
			if ( effect.nowHpSuck )
			{
				value = effect.hpSuckPer;
				isHpSuck = true;
				break;
			}
		}
		
		return isHpSuck;
	}

	public bool CanCounterAttack()
	{
		bool canCounterAttack = false;
		foreach (SkillEffect effect in _skillEffectList)
		{
			if ( effect.canCounterAttack )
			{
				canCounterAttack = true;
				break;
			}
		}
		
		return canCounterAttack;
	}
	
	/// <summary>
	/// Reads the first effect with a positive shield, not a total. Assigning subtracts the assigned
	/// amount from that effect: with a shield of 50, Shield = 20 leaves 30.
	/// </summary>
	public int Shield
	{
		get
		{
			int value = 0;
			foreach ( SkillEffect effect in _skillEffectList )
			{
				if ( effect.shield > 0 )
				{
					value = effect.shield;
					break;
				}
			}
			
			return value;
		}
		set
		{
			foreach ( SkillEffect effect in _skillEffectList )
			{
				if ( effect.shield > 0 )
				{
					effect.shield -= value;
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Immune, CriticalDamage, Avoid_Chance and Critical_Chance follow one rule: the first positive
	/// value found wins, and 0 means none.
	/// </summary>
	public int Immune
	{
		get
		{
			int value = 0;
			foreach ( SkillEffect effect in _skillEffectList )
			{
				if ( effect.immune > 0 )
				{
					value = effect.immune;
					break;
				}
			}
			
			return value;
		}
	}
	
	public int CriticalDamage
	{
		get
		{
			int value = 0;
			foreach ( SkillEffect effect in _skillEffectList )
			{
				if ( effect.CriticalDamage > 0 )
				{
					value = effect.CriticalDamage;
					break;
				}
			}
			
			return value;
		}
	}
	
	public int Avoid_Chance
	{
		get
		{
			int value = 0;
			foreach (SkillEffect effect in _skillEffectList)
			{
				if ( effect.plusAvoid > 0 )
				{
					value = effect.plusAvoid;
					break;
				}
			}
			
			return value;
		}
	}
	
	public int Critical_Chance
	{
		get
		{
			int value = 0;
			foreach (SkillEffect effect in _skillEffectList)
			{
				if ( effect.plusCritical > 0 )
				{
					value = effect.plusCritical;
					break;
				}
			}
			
			return value;
		}
	}
	
	/// <summary>
	/// Returns the first living unit in the opposing side's list. If every unit there is dead the
	/// last one is returned, and an empty list gives null.
	/// </summary>
	public Unit GetLeaderEnemy()
	{
		List<Unit> enemyList = null;
		if ( GetIsEnemy() == false )
		{
			enemyList = GameManager.Instance._enemyUnits;
		}
		else
		{
			enemyList = GameManager.Instance._userUnits;
		}
		
		Unit unit = null;
		for ( int i = 0;  i < enemyList.Count; ++i )
		{
			unit = enemyList[i];
			
			if ( unit._stageMgr.state != UnitStateId.DEAD )
				break;
		}

		return unit;
	}
	
	/// <summary>
	/// Multiplies the percentages of all matching effects. Effects of 120 and 150 give 1.2*1.5 =
	/// 1.8, and no match gives 1. With doSimulating every effect counts whatever its own type, and
	/// the field for effType is read from each one.
	/// </summary>
	public float GetBuffValue(SkillEffectType effType, bool doSimulating = false)
	{
		float result = 1f;
		
		List<SkillEffect> effList = GetSkillEffects();
		if ( effList != null )
		{
			foreach(SkillEffect eff in effList)
			{
				if ( eff._buff_effect_type == effType || doSimulating )
				{
					if ( effType == SkillEffectType.MODIFY_ATTACK )
					{
						result *= eff._buff_attack_pcnt / 100f;
					}
					
					if ( effType == SkillEffectType.MODIFY_DAMAGE )
					{
						result *= eff._buff_damage_pcnt / 100f;
					}
					
					if ( effType == SkillEffectType.MODIFY_MAX_HP )
					{
						result *= eff._buff_maxHp_pcnt / 100f;
					}
					
					if ( effType == SkillEffectType.MODIFY_COUNTER_ATTACK )
					{
						result *= eff._buff_counterAttack_pcnt / 100f;
					}
					if ( effType == SkillEffectType.MODIFY_UNIT_TYPE_ADVANTAGE )
					{
						result *= eff._buff_unitTypeAdv_pcnt / 100f;
					}
					if ( effType == SkillEffectType.MODIFY_PHYSICAL_ATTACK )
					{
						result *= eff._buff_phy_atk_pcnt / 100f;
					}
					if ( effType == SkillEffectType.MODIFY_PHYSICAL_DEFENSE )
					{
						result *= eff._buff_phy_def_pcnt / 100f;
					}
					if ( effType == SkillEffectType.MODIFY_MAGICAL_ATTACK )
					{
						result *= eff._buff_mag_atk_pcnt / 100f;
					}
					if ( effType == SkillEffectType.MODIFY_MAGICAL_DEFENSE )
					{
						result *= eff._buff_mag_def_pcnt / 100f;
					}
					if ( effType == SkillEffectType.MODIFY_CRITICAL )
					{
						result *= eff._buff_cri_pcnt / 100f;
					}
					if ( effType == SkillEffectType.MODIFY_AVOID )
					{
						result *= eff._buff_avo_pcnt / 100f;
					}
					// Critical damage is divided by 100, like every other branch here.
					if ( effType == SkillEffectType.MODIFY_CRITICALDAMAGE )
					{
						result *= eff._buff_cridmg_pcnt / 100f;
					}
				}
			}
		}
		
		return result;
	}
	/// <summary>
	/// Sums flat bonuses from matching effects, starting at 0. With doSimulating, every effect is
	/// included, as in GetBuffValue.
	/// </summary>
	public int GetBuffValueByAddition(SkillEffectType effType, bool doSimulating = false)
	{
		int result = 0;
		
		List<SkillEffect> effList = GetSkillEffects();
		if ( effList != null )
		{
			foreach(SkillEffect eff in effList)
			{
				if ( eff._buff_effect_type == effType || doSimulating )
				{
					if ( effType == SkillEffectType.MODIFY_MOVE_ADD )
					{
						result += eff._buff_move_add;
					}
					if ( effType == SkillEffectType.MODIFY_DAMAGE_ADD )
					{
						// Each effect adds 100 minus its value, and the running total is capped at
						// 100. Values 30 and 40 give 70, then 70+60 = 130, which is capped to 100.
						result += (100-eff._buff_damage_add);
						result = Mathf.Min(100,result);
					}
					if ( effType == SkillEffectType.MODIFY_MAX_HP_ADD )
					{
						result += eff._buff_maxHp_add;
					}
					if ( effType == SkillEffectType.MODIFY_PHYSICAL_ATTACK_ADD )
					{
						result += eff._buff_phy_atk_add;
					}
					if ( effType == SkillEffectType.MODIFY_PHYSICAL_DEFENSE_ADD )
					{
						result += eff._buff_phy_def_add;
					}
					if ( effType == SkillEffectType.MODIFY_MAGICAL_ATTACK_ADD )
					{
						result += eff._buff_mag_atk_add;
					}
					if ( effType == SkillEffectType.MODIFY_MAGICAL_DEFENSE_ADD )
					{
						result += eff._buff_mag_def_add;
					}
					if ( effType == SkillEffectType.MODIFY_CRITICAL_ADD )
					{
						result += eff._buff_cri_add;
					}
					if ( effType == SkillEffectType.MODIFY_AVOID_ADD )
					{
						result += eff._buff_avo_add;
					}
				}
			}
		}
		
		return result;
	}

	/// <summary>
	/// Type 0 cancels active buffs cast by the opposing side, and type 1 those cast by this unit's
	/// own side. Any other value cancels nothing. Effects with no owner and effects that are not
	/// active buffs are kept.
	/// </summary>
	public void CancelActiveSkillEffects(int cancelledBuffType)
	{
		int index = 0;
		SkillEffect skillEffect = null;
		bool toRemove = false;
		// The loop stops when the index runs past the list or the list empties. A null entry is
		// stepped over.
		do
		{
			if ( 0 <= index && index < _skillEffectList.Count )
			{
				skillEffect = _skillEffectList[index];
				if ( skillEffect != null )
				{
					toRemove = false;
					if ( skillEffect.skillInfo.type == SkillType.ACTIVE_BUFF && skillEffect.args._skillOwner != null )
					{
						if ( cancelledBuffType == 0 && skillEffect.args._skillOwner.GetIsEnemy() != GetIsEnemy() )
						{
							toRemove = true;
							skillEffect.Deactivate();
						}
						if ( cancelledBuffType == 1 && skillEffect.args._skillOwner.GetIsEnemy() == GetIsEnemy() )
						{
							toRemove = true;
							skillEffect.Deactivate();
						}
					}
					
					// After a deactivation the index is not advanced, so the same position is read
					// again on the next pass.
					if ( toRemove == false )
					{
						++index;
					}
				}
				else
				{
					++index;
				}
			}
			else
			{
				break;
			}
		}
		while( _skillEffectList.Count > 0 && 0 <= index && index < _skillEffectList.Count);
	}
	
	/// <summary>
	/// Clamps hp into 0..maxHp after adding the delta. With hp 50, maxHp 80 and delta -70, the sum
	/// is -20, which is raised to 0.
	/// </summary>
	public void ModifyHp( int hpDelta, bool showDamageLb = true)
	{
		_unitVars.hp += hpDelta;
		
		_unitVars.hp = Mathf.Max(0, _unitVars.hp);
		_unitVars.hp = Mathf.Min(_unitVars.maxHp, _unitVars.hp);
		
		// The unit panel and the turn bar are each refreshed only when that UI exists.
		UnitInfoUI unitInfoUI = BattleUI.Instance.GetUnitInfoUI(this);
		if(unitInfoUI != null)
			unitInfoUI.UpdateHPBar();
		
		TurnUI turnUI = BattleUI.Instance.GetUI(BattleUI_ID.TURN_UI) as TurnUI;
		if(turnUI != null)
		{
			turnUI.UpdateHpBar(this);
		}
		
		if(showDamageLb)
		{
			//damage pop up
			UnitInfoUI ui = BattleUI.Instance.GetUnitInfoUI(this);
			// The label gets the raw delta and a flag saying whether it is positive.
			if ( ui != null )
				ui.StartCoroutine(ui.UpdateDamageLb(hpDelta, -1, null, hpDelta > 0 ? true : false, false, false, false, false));
		}
	}
	
	public void ForceToStateToDead()
	{
		// The state change is forced and the GameObject is then deactivated, so the unit stops
		// updating and rendering at once.
		_stageMgr.ChangeStateForced(UnitStateId.DEAD);
		gameObject.SetActive(false);
	}
}
