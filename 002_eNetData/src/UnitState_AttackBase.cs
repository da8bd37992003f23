/*
 * Plays the shared presentation of an attack. Entering sets the battle UI's attack flag and starts
 * WaitForAttackEnd. For a skill attack that coroutine may zoom the battle camera, play a casting
 * show on the skill camera, hide other units and start the skill effect, then pick the animation,
 * voice and encounter camera by skill slot; a plain attack plays "att". Projectiles take their
 * launch data from the skill slot's projectile info and fall back to the unit's defaults.
 * OnExit_Pre shows hidden units again, and OnExit undoes the black screen, the shadows and the
 * attack flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UnitState_AttackBase : UnitState
{
	/// <summary>
	/// Effect objects, destroyed and the list cleared on every exit.
	/// </summary>
	List<GameObject> _skillEffObjList = new List<GameObject>();
	/// <summary>
	/// Created in Init; plays the skill show for a set duration alongside the casting sequence.
	/// </summary>
	SkillShowPlayer _skillShowPlayer;
	/// <summary>
	/// True only while PlayPreSkillShow is running.
	/// </summary>
	[HideInInspector] public bool _playingPreSkillShow;
	/// <summary>
	/// Battle camera size saved by PlayPreSkillShow_CameraReady before it zooms in.
	/// </summary>
	[HideInInspector] public float _battleCam_zoomToReturn;

	public override void Init(UnitStateManager stageMgr, UnitStateId stateId, Unit unit)
	{
		base.Init(stageMgr, stateId, unit);

		_skillShowPlayer = new SkillShowPlayer(this);
	}

	public override void OnEnter(UnitStateArgs args = null)
	{
		base.OnEnter(args);

		// OnExit clears this flag; the attack sequence runs as a coroutine, so OnEnter returns at
		// once.
		BattleUI.Instance._isDoingAttack = true;
		StartCoroutine(WaitForAttackEnd());
	}
	/// <summary>
	/// Units kept visible next to the caster during a skill show. The base returns null, and
	/// ToggleUnitInfoUI and ToggleUnits pass the result to AddRange, which rejects null, so a state
	/// that can run a casting or black-screen skill must override this.
	/// </summary>
	protected virtual List<Unit> GetToggleUnitList() { return null; }

	protected virtual IEnumerator WaitForAttackEnd()
	{
		UnitStateArgs_Attack atkArgs = null;
		UnitStateArgs_ObjectAttack objAtkArgs = null;
		BattleObject attackTarget = null;
		// Only plain and object attacks set a target here; for other subclasses attackTarget stays
		// null, and atkArgs is used only in the UnitState_Attack branch below.
		if (this is UnitState_Attack){
			atkArgs = _args as UnitStateArgs_Attack;
			attackTarget = atkArgs._target;
		}
		else if (this is UnitState_ObjectAttack){
			objAtkArgs = _args as UnitStateArgs_ObjectAttack;
			attackTarget = objAtkArgs._target;
		}

		// The args are read as UnitStateArgs_AttackBase for the skill fields; the skill flag
		// chooses between the skill sequence and the plain attack.
		UnitStateArgs_AttackBase stateArgs = _args as UnitStateArgs_AttackBase;
		if (stateArgs._isSkillAttack)
		{
			// Length of the casting show in seconds; the skill show player runs 1 s longer, so
			// with 5 s it plays for 6 s.
			float preSkillShowTime = 5f;
			if (stateArgs._skillInfo.show_casting){
				
				// Waits for the 0.5 s camera zoom to finish before the show starts.
				yield return StartCoroutine(PlayPreSkillShow_CameraReady());

				if(stateArgs._skillInfo.black_screen_casting){
					BattleUI.Instance.PlayBlackScreen();
					UnitShader.EnableShadow(false);
				}

				// Started without waiting, so it runs alongside the casting show awaited on the
				// next line.
				StartCoroutine(_skillShowPlayer.Play(stateArgs._skillInfo, preSkillShowTime + 1f));
				yield return StartCoroutine(PlayPreSkillShow(preSkillShowTime));

				// After the show, the info UI is toggled for the caster and its toggle list, and
				// every other unit model is hidden.
				ToggleUnitInfoUI();
				ToggleUnits(false);
			}
			else{
				StartCoroutine(_skillShowPlayer.Play(stateArgs._skillInfo, preSkillShowTime + 1f));
				// With no casting show, the whole 6 s is waited here instead.
				yield return new WaitForSeconds(preSkillShowTime + 1f);
			}

			// 스킬 효과 black screen(깔끔하게 하기 위해 skill shadow hide)
			if(stateArgs._skillInfo.black_screen_skill){
				BattleUI.Instance.PlayBlackScreen();
				UnitShader.EnableShadow(false);

				ToggleUnitInfoUI();
			}
			else{
				// Without a skill black screen, any casting black screen is cleared and shadows
				// return before the effect plays.
				BattleUI.Instance.StopBlackScreen();
				UnitShader.EnableShadow(true);
			}

			// Effect processing is not awaited, so the animation, voice and camera start in the
			// same frame.
			StartCoroutine(ProcessSkillEffect(attackTarget));

			// play animation
			string skillAnimName = GetSkillAnimName(stateArgs._skillSlotIndex);
			_unit.GetComponent<UnitAnimation>().PlayAnim(skillAnimName);

			// play sound
			if (stateArgs._skillSlotIndex == BattleCommonDefine.SKILL_SLOT_2){
				// Slots 2 and 3 have their own voice sets; the generic skill voice plays only when
				// CheckVoiceSound(true) allows it.
				SoundManager.Instance.PlayEffRandomly(_unit._unitInfo.voiceSskill1);
			}
			else if (stateArgs._skillSlotIndex == BattleCommonDefine.SKILL_SLOT_3){
				SoundManager.Instance.PlayEffRandomly(_unit._unitInfo.voiceSskill2);
			}
			else	if (CheckVoiceSound(true))
				SoundManager.Instance.PlayEffRandomly(_unit._unitInfo.voiceSkill);

			//encounter camera
			if(string.IsNullOrEmpty(stateArgs._skillInfo.encounterCamera))
				GameManager.Instance._battleCamCtrl.StartEncounterCamera("skill_attack", _unit, attackTarget, true);
			else
				GameManager.Instance._battleCamCtrl.StartEncounterCamera(stateArgs._skillInfo.encounterCamera, _unit, attackTarget, true);
		}
		else {
			// play animation
			_unit.GetComponent<UnitAnimation>().PlayAnim("att");

			// play sound
			if(this is UnitState_Attack)
			{
				// Voice and encounter camera play only for UnitState_Attack; other subclasses play
				// just the animation here.
				UnitState_Attack atkState = this as UnitState_Attack;
				SoundManager.Instance.PlayEffRandomly(_unit._unitInfo.voiceAttack);

				// encouter camera
				if(atkState._coopAtkProcessor.CooperationAllyExists())
				{
					// A cooperating ally selects the coop camera; otherwise the unit's own camera
					// is used, or normal_attack when it has none.
					GameManager.Instance._battleCamCtrl.StartEncounterCamera("coop_attack", _unit, atkArgs._target, false);
				}
				else
				{
					if(string.IsNullOrEmpty(_unit._armyInfo.encounterCamera) == true){
						GameManager.Instance._battleCamCtrl.StartEncounterCamera("normal_attack", _unit, atkArgs._target, false);
					}
					else{
						GameManager.Instance._battleCamCtrl.StartEncounterCamera(_unit._armyInfo.encounterCamera, _unit, atkArgs._target, false);
					}
				}
			}
		}

		// Both paths end with a fixed 2 s wait before the coroutine finishes.
		yield return new WaitForSeconds(2f);
	}
	IEnumerator ProcessSkillEffect(BattleObject attackTarget)
	{
		UnitStateArgs_AttackBase stateArgs = _args as UnitStateArgs_AttackBase;
		// Delay before the effects land: the unit's buff wait for slot 0 or 1, and zero for any
		// other slot.
		float effectDelayTime = 0f;
		if(stateArgs._skillSlotIndex == BattleCommonDefine.SKILL_SLOT_0){
			effectDelayTime = _unit._unitInfo.buff_skill1_wait;
		}
		else if(stateArgs._skillSlotIndex == BattleCommonDefine.SKILL_SLOT_1){
			effectDelayTime = _unit._unitInfo.buff_skill2_wait;
		}

		List<BattleObject> tempList;
		// The checker lists the objects the skill affects from the dropped tile; only Units are
		// kept as effect targets.
		_unit._skillTargetChecker.CheckMultipleEffect(stateArgs._droppedTile, attackTarget, stateArgs._skillInfo, stateArgs._skillSlotIndex, out tempList);
		List<Unit> seTargetList = new List<Unit>();
		foreach(var bo in tempList){
			if(bo is Unit)	seTargetList.Add(bo as Unit);
		}

		var skillComp = _unit._skillScheduler.GetSkillComp(stateArgs._skillSlotIndex);
		// Effects and the linked skill apply only when there is at least one unit target, but the
		// skill is marked ACTIVATED either way.
		if(seTargetList != null && seTargetList.Count > 0){
			skillComp.ActivateSkillEffect(seTargetList, effectDelayTime);
			skillComp.Activate_Linked_Skill(seTargetList, stateArgs._skillInfo.linked_skill, effectDelayTime);
		}
		skillComp._stateMgr.ChangeState(SkillStateId.ACTIVATED);
		
		// 스킬 사용 connection point
		ControlUI conUI = BattleUI.Instance.GetUI(BattleUI_ID.CONTROL_UI) as ControlUI; 
		// Only slots 0 and 1 have control-panel buttons, and their cooldown effect starts here.
		if(stateArgs._skillSlotIndex == BattleCommonDefine.SKILL_SLOT_0 || stateArgs._skillSlotIndex == BattleCommonDefine.SKILL_SLOT_1){
			SkillButtonUI skillBtnUI = conUI.GetSkillButton(stateArgs._skillSlotIndex);
			skillBtnUI._statusIcon._coolTimeUI.StartCooltimeEff();
		}
		conUI.ShowButtonFx(false);

		// 버프
		if(!string.IsNullOrEmpty(stateArgs._skillInfo.ActionScript_TargetSelf))
		{
			// When a self script exists, the target list is replaced by the caster alone. The main
			// self script runs first, then each entry of scriptListSelf with the extra flag set;
			// scriptListSelf is skipped whenever the main self script is empty.
			seTargetList.Clear();	
			seTargetList.Add(_unit);
			skillComp._effTrigger.Trigger(seTargetList, _unit, stateArgs._skillInfo, stateArgs._skillInfo.ActionScript_TargetSelf, stateArgs._skillSlotIndex);

			foreach(var actionSelf in stateArgs._skillInfo.scriptListSelf)
			{
				skillComp._effTrigger.Trigger(seTargetList, _unit, stateArgs._skillInfo, actionSelf, stateArgs._skillSlotIndex, true);	
			}
		}

		yield return null;
	}

	/// <summary>
	/// Maps the slot to an animation name: slot 1 gives skill2, slot 2 Sskill1, slot 3 Sskill2, and
	/// any slot not matched gives skill.
	/// </summary>
	string GetSkillAnimName(int skillSlotIndex)
	{
		if (skillSlotIndex == BattleCommonDefine.SKILL_SLOT_1)
			return "skill2";
		else if (skillSlotIndex == BattleCommonDefine.SKILL_SLOT_2)
			return "Sskill1";
		else if (skillSlotIndex == BattleCommonDefine.SKILL_SLOT_3)
			return "Sskill2";
		return "skill";
	}

	IEnumerator PlayPreSkillShow_CameraReady()
	{
		// ★ for zoom workaround
		Camera battleCam = GameManager.Instance._battleMainCam;
		// Saved so the zoom from before the show can be restored.
		_battleCam_zoomToReturn = battleCam.orthographicSize;
		
		float elapsed = 0f;
		float startZoom = battleCam.orthographicSize;
		// Zooms to 10% above the controller's minimum size over 0.5 s; with _minZoom 4 the goal is
		// 4.4. Mathf.Lerp clamps its factor, so a last frame that passes 0.5 s lands exactly on
		// the goal.
		float goalZoom = GameManager.Instance._battleCamCtrl._minZoom * 1.1f;
		float zoomDuration = 0.5f;
		while(elapsed < zoomDuration){
			elapsed += Time.deltaTime;
			battleCam.orthographicSize = Mathf.Lerp(startZoom, goalZoom, elapsed / zoomDuration);
			yield return null;
		}
	}

	IEnumerator PlayPreSkillShow(float showTime)
	{
		_playingPreSkillShow = true;
		
		// Puts the battle in SKILL_CASTING for the show; PLAY is restored after the loop.
		BattleStateManager.Instance.ChangeState(BattleStateId.SKILL_CASTING);

		// camera
		Camera battleCam = GameManager.Instance._battleMainCam;
		// The battle camera is turned off and the skill camera on for the show; both are swapped
		// back at the end.
		battleCam.enabled = false;
		Transform battleCamTransform = GameManager.Instance._battleCamCtrl.cachedTransform;
		GameManager.Instance._skillCamCtrl.gameObject.SetActive(true);
		
		// toggle unit model
		List<Unit> toggleExculdeList = new List<Unit>();
		toggleExculdeList.Add(_unit);					
		// Hides every unit model except the caster's.
		GameManager.Instance.ToggleUnitModel(false, toggleExculdeList);

		// cast animation
		UnitAnimation_Generic unitAnim = _unit.GetComponent<UnitAnimation_Generic>();
		// Only heroes listed in BattleParam play a cast animation; others keep their current
		// animation.
		if(BattleParam.Inst._heroesWhoHasCastAni.Contains(_unit._heroSlot.HeroID))
			unitAnim.PlayAnim("cast");

		// camera shot
		GameManager.Instance._skillCamCtrl._cam.clearFlags = CameraClearFlags.Nothing;
		GameManager.Instance._skillCamCtrl.cachedTransform.rotation = battleCamTransform.rotation;
		GameManager.Instance._skillCamCtrl._cam.orthographicSize = battleCam.orthographicSize;
		// Background effect by side: the p2 effect for enemies, p1 otherwise, shown for 8.1 s.
		string bgFxId = _unit.GetIsEnemy() ? BattleParam.Inst._skillShowSetting._p2_bg_skill_fx : BattleParam.Inst._skillShowSetting._p1_bg_skill_fx;
		UI_FX_Args arg = new UI_FX_Args(null);
		arg._duration = 8.1f;
		UIUtils.PlayFxUI_Eff(bgFxId, false, "GUI", false, arg);

		float elapsed = 0f;
		float camShowTime = showTime;
		// Zoom timeline: zoom in over the first sixth, hold, then zoom out over the last sixth.
		// With showTime 5 the size moves to 0.667× from 0 to 0.833 s, holds until 4.167 s and
		// returns to the start size by 5 s, so a size of 6 drops to about 4.0 and comes back.
		float camShotStep_1 = camShowTime / 6;
		float camShotStep_2 = camShowTime - (camShowTime / 6);
		float startZooom = GameManager.Instance._skillCamCtrl._cam.orthographicSize;
		float goalZoom = GameManager.Instance._skillCamCtrl._cam.orthographicSize * 0.667f;
		
		while(elapsed < showTime) {
			elapsed += Time.deltaTime;
			GameManager.Instance._skillCamCtrl.cachedTransform.position = battleCamTransform.position;
			if(0f <= elapsed && elapsed < camShotStep_1){
				GameManager.Instance._skillCamCtrl._cam.orthographicSize = Mathf.Lerp(startZooom, goalZoom, elapsed/camShotStep_1);
			}
			if(camShotStep_1 <= elapsed && elapsed < camShotStep_2){
				GameManager.Instance._skillCamCtrl._cam.orthographicSize = goalZoom;
			}
			if(camShotStep_2 <= elapsed && elapsed < camShowTime){
				GameManager.Instance._skillCamCtrl._cam.orthographicSize = Mathf.Lerp(goalZoom, startZooom, (elapsed-camShotStep_2) / camShotStep_1);
			}
			yield return null;
		}

		// Restores in reverse order: idle animation, unit models, PLAY state, skill camera off,
		// battle camera on.
		unitAnim.ReturnToIdle();
		GameManager.Instance.ToggleUnitModel(true, toggleExculdeList);
		BattleStateManager.Instance.ChangeState(BattleStateId.PLAY);
		GameManager.Instance._skillCamCtrl.gameObject.SetActive(false);
		battleCam.enabled = true;

		_playingPreSkillShow = false;
	}

	/// <summary>
	/// Hook for subclasses; the base waits one frame and fires nothing.
	/// </summary>
	public virtual IEnumerator FireProjectile()
	{
		yield return null;
	}

	/// <summary>
	/// Spawns one projectile per member per fire point, and each point after a member's first waits
	/// a random 0 to 0.1 s. Index i*firePosCnt+j: with 3 members and 2 points the indices run 0 to
	/// 5, and member 1's second point gets 3. With a firePosCount of 0 nothing is spawned.
	/// </summary>
	public IEnumerator CreateProjectile(BattleObject mainTarget, BattleObject target, bool multipleAttack, bool isMainTarget, bool doDamage = true)
	{
		GameObject prjObj = null;
		Projectile project = null;
		Vector3 firePos = Vector3.zero;
		int firePosCnt = _unit._unitInfo.firePosCount;
		float randomTime = 0;
		InitData_Projectile prjInitData = null;
		UnitModel unitModel = null;

		for(int i=0; i<_unit._unitInfo.memberCount; ++i)
		{
			for(int j=0; j<firePosCnt;++j)
			{
				if(firePosCnt > 1 && j>0) 
				{
					randomTime = Random.Range(0f, 0.1f);
					yield return new WaitForSeconds(randomTime);
				}
	
				prjObj = MonoBehaviour.Instantiate(_unit._unitInfo.projectile, new Vector3(0, 0, 0), Quaternion.Euler(Vector3.zero)) as GameObject;
				project = prjObj.GetComponent<Projectile>();

				unitModel = _unit._unitModelList[i].GetComponent<UnitModel>();
				// The launch origin comes from the model's dynamic fire point when one is set,
				// otherwise from its FirePos child.
				if(unitModel._firePosDynamic == null)
				{
					Transform fireEffPosObj = unitModel.transform.FindChild("FirePos");
					firePos = fireEffPosObj.transform.position;
				}
				else
				{
					firePos = unitModel._firePosDynamic.position;
				}

				prjInitData = new InitData_Projectile(GetLaunchType(), GetProjectileModel(), firePos, isMainTarget, multipleAttack);
				prjInitData._highAnglePrj_speed = GetHighAnglePrj_Speed();
				prjInitData._highAnglePrj_angle = GetHighAnglePrj_Angle();
				prjInitData._doDamage = doDamage;
				// The init data uses that single origin; with several fire points the projectile
				// is then moved to _firePosList[j].
				project.Init(i*firePosCnt+j, _unit, target, prjInitData);
	
				// 발사체 위치 지정
				if(firePosCnt > 1)
				{
					project.cachedTransform.position = unitModel._firePosList[j].transform.position;
				}
				else
				{
					project.cachedTransform.position = firePos;
				}
			}
		}
	}

	/// <summary>
	/// Skill attacks read the slot's projectile info; a result of None falls back to the unit's
	/// basic launch type, as it also does for slots outside 0 to 3.
	/// </summary>
	LaunchType GetLaunchType()
	{
		LaunchType launchType = LaunchType.None;
		UnitStateArgs_AttackBase attackArgs = _args as UnitStateArgs_AttackBase;
		if(attackArgs._isSkillAttack)
		{
			if(attackArgs._skillSlotIndex == BattleCommonDefine.SKILL_SLOT_0)
				launchType = _unit._unitInfo.prjInfo_0.launchtype;
			if(attackArgs._skillSlotIndex == BattleCommonDefine.SKILL_SLOT_1)
				launchType = _unit._unitInfo.prjInfo_1.launchtype;
			if(attackArgs._skillSlotIndex == BattleCommonDefine.SKILL_SLOT_2)
				launchType = _unit._unitInfo.prjInfo_2.launchtype;
			if(attackArgs._skillSlotIndex == BattleCommonDefine.SKILL_SLOT_3)
				launchType = _unit._unitInfo.prjInfo_3.launchtype;
		}
		// 스킬 발사체가 없으면 무조건 기본 발사체를 쓰도록 처리한다.
		if(launchType == LaunchType.None)
			launchType = _unit._unitInfo.launchtype;

		return launchType;
	}
	GameObject GetProjectileModel()
	{
		GameObject model = null;
		UnitStateArgs_AttackBase attackArgs = _args as UnitStateArgs_AttackBase;
		if(attackArgs._isSkillAttack)
		{
			if(attackArgs._skillSlotIndex == BattleCommonDefine.SKILL_SLOT_0)
				model = _unit._unitInfo.prjInfo_0.projectileModel;
			if(attackArgs._skillSlotIndex == BattleCommonDefine.SKILL_SLOT_1)
				model = _unit._unitInfo.prjInfo_1.projectileModel;
			if(attackArgs._skillSlotIndex == BattleCommonDefine.SKILL_SLOT_2)
				model = _unit._unitInfo.prjInfo_2.projectileModel;
			if(attackArgs._skillSlotIndex == BattleCommonDefine.SKILL_SLOT_3)
				model = _unit._unitInfo.prjInfo_3.projectileModel;
		}

		// 스킬 발사체가 없으면 무조건 기본 발사체를 쓰도록 처리한다.
		if(model == null)
			model = _unit._unitInfo.projectileModel;

		return model;
	}

	/// <summary>
	/// Zero counts as unset, so a skill slot with speed 0 uses the unit's basic high-angle speed; a
	/// skill cannot set a zero speed of its own.
	/// </summary>
	float GetHighAnglePrj_Speed()
	{
		float _speed = 0f;
		UnitStateArgs_AttackBase attackArgs = _args as UnitStateArgs_AttackBase;
		if(attackArgs._isSkillAttack)
		{
			if(attackArgs._skillSlotIndex == BattleCommonDefine.SKILL_SLOT_0)
				_speed = _unit._unitInfo.prjInfo_0.highAnglePrj_speed;
			if(attackArgs._skillSlotIndex == BattleCommonDefine.SKILL_SLOT_1)
				_speed = _unit._unitInfo.prjInfo_1.highAnglePrj_speed;
			if(attackArgs._skillSlotIndex == BattleCommonDefine.SKILL_SLOT_2)
				_speed = _unit._unitInfo.prjInfo_2.highAnglePrj_speed;
			if(attackArgs._skillSlotIndex == BattleCommonDefine.SKILL_SLOT_3)
				_speed = _unit._unitInfo.prjInfo_3.highAnglePrj_speed;
		}
		// 스킬 발사체가 없으면 무조건 기본 발사체를 쓰도록 처리한다.
		if(_speed == 0)
			_speed = _unit._unitInfo.highAnglePrj_speed;

		return _speed;
	}

	/// <summary>
	/// Same fallback as the speed: an angle of 0 takes the unit's basic high-angle angle.
	/// </summary>
	float GetHighAnglePrj_Angle()
	{
		float _angle = 0f;
		UnitStateArgs_AttackBase attackArgs = _args as UnitStateArgs_AttackBase;
		if(attackArgs._isSkillAttack)
		{
			if(attackArgs._skillSlotIndex == BattleCommonDefine.SKILL_SLOT_0)
				_angle = _unit._unitInfo.prjInfo_0.highAnglePrj_angle;
			if(attackArgs._skillSlotIndex == BattleCommonDefine.SKILL_SLOT_1)
				_angle = _unit._unitInfo.prjInfo_1.highAnglePrj_angle;
			if(attackArgs._skillSlotIndex == BattleCommonDefine.SKILL_SLOT_2)
				_angle = _unit._unitInfo.prjInfo_2.highAnglePrj_angle;
			if(attackArgs._skillSlotIndex == BattleCommonDefine.SKILL_SLOT_3)
				_angle = _unit._unitInfo.prjInfo_3.highAnglePrj_angle;
		}
		// 스킬 발사체가 없으면 무조건 기본 발사체를 쓰도록 처리한다.
		if(_angle == 0)
			_angle = _unit._unitInfo.highAnglePrj_angle;

		return _angle;
	}

	/// <summary>
	/// Base hooks that do nothing; subclasses override the attack start and the hit, kill and
	/// invisible-projectile callbacks.
	/// </summary>
	public virtual IEnumerator StartAttack()
	{
		yield return null;
	}
	public virtual void On_InvisibleProjectileEnd()
	{
		
	}
	public virtual void OnTargetHitEnd(bool isMainTarget, Unit target)
	{

	}
	public virtual void OnTargetDead(bool isMainTarget, Unit target)
	{
		
	}

	/// <summary>
	/// Always passes true, for the caster plus the toggle list.
	/// </summary>
	void ToggleUnitInfoUI()
	{
		List<Unit> toggleUnitList = new List<Unit>();
		toggleUnitList.Add(_unit);
		toggleUnitList.AddRange(GetToggleUnitList());
		BattleUI.Instance.ToggleUnitInfoUI(true, toggleUnitList);
	}

	/// <summary>
	/// Sets every unit model except the caster's and the toggle list's to the given visibility.
	/// </summary>
	void ToggleUnits(bool visible)
	{
		List<Unit> exculdeList = new List<Unit>();
		exculdeList.Add(_unit);
		exculdeList.AddRange(GetToggleUnitList());
		GameManager.Instance.ToggleUnitModel(visible, exculdeList);
	}

	/// <summary>
	/// Runs before OnExit. For skill attacks it shows again the units hidden after the casting
	/// show, unless the debug switch turns skill shows off.
	/// </summary>
	public override void OnExit_Pre()
	{
		UnitStateArgs_AttackBase stateArgs = _args as UnitStateArgs_AttackBase;
		if (stateArgs._isSkillAttack)
		{
			bool off_skillShow = BattleDebugSetting.Instance.off_skillShow;
			if(!off_skillShow)
				ToggleUnits(true);
		}
	}

	/// <summary>
	/// Undoes the attack presentation: stops the second camera, clears the black screen, restores
	/// shadows, destroys effect objects and clears the attack flag set in OnEnter, then runs the
	/// base exit.
	/// </summary>
	public override void OnExit()
	{
		if(GameManager.Instance._secondCamCtrl.gameObject.activeSelf)
		{
			GameManager.Instance._secondCamCtrl._secondCamComp.StopSecondCamera();
		}

		BattleUI.Instance.StopBlackScreen();
		UnitShader.EnableShadow(true);

		foreach(GameObject eff in _skillEffObjList)
		{
			Destroy(eff);
		}
		_skillEffObjList.Clear();

		BattleUI.Instance._isDoingAttack = false;
		
		base.OnExit();
	}
}
