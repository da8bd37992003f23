using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Common abstraction for all Objects that is placed on game field (Unit, Enemy, Boss, Noblesse, Item, Trap).
/// </summary>
public class BattleObject : MonoBehaviour {
	/// <summary>
	/// Global Index in turn because order of acting is important. (1, 2, 3, ...)
	/// </summary>
	public int _indexGlobal;
	
	/// <summary>
	/// The cached transform.
	/// </summary>
	[HideInInspector]
	public Transform cachedTransform;

	/// <summary>
	/// Is already rotate to display _dirTile.
	/// </summary>
	public bool _isAlreadyRotate = false;
	
	/// <summary>
	/// Should set True if it's enemy, otherwise False.
	/// Determined when GameSystem.SetBattleObjectDirection.
	/// </summary>
	private bool _isEnemy;
	
	/// <summary>
	/// The grid position.
	/// </summary>
	public Vector2 gridPosition = Vector2.zero;
	
	/// <summary>
	/// The origin grid position.
	/// </summary>
	public Vector2 originGridPosition = Vector2.zero;

	/// <summary>
	/// Only Unit should set this to True. Which means gridPosition variable is Real grid position value.
	/// </summary>
	public bool _isRealGridPosition = true;
	
	/// <summary>
	/// The target position.
	/// </summary>
	public Vector2 doneActionTargetPosition = Vector2.zero;
	
	/// <summary>
	/// Should set true when Unit finished DoneAction to be moved after applying Done Skill.
	/// </summary>
	public bool _isActiveDoneAction = false;
	
	/// <summary>
	/// It's true when applying done skill task is done.
	/// </summary>
	public bool _isFinishedDoneAction = false;
	
	/// <summary>
	/// The skill effect list.
	/// </summary>
	[HideInInspector]
	public List<SkillEffect> _skillEffectList = new List<SkillEffect>();
	
	/// <summary>
	/// The holding fx list for explosion effect.
	/// </summary>
	[HideInInspector]
	public List<ParticleSystem> _fxList = new List<ParticleSystem>();
	
	public class BuffLoopEffInfo
	{
		public BuffLoopEffInfo(int buffSkillId, ParticleSystem ps)
		{
			_buffskillId = buffSkillId;
			_ps = ps;
		}
		public int _buffskillId;
		public ParticleSystem _ps;
	}
	
	/// <summary>
	/// The buff loop eff list.
	/// </summary>
	[HideInInspector]
	public List < BuffLoopEffInfo > _buffLoopEffList = new List< BuffLoopEffInfo >();

	//============================================================================================
	
	/// <summary>
	/// The _init data.
	/// </summary>
	protected InitData_BattleObject _initData;
	
	//============================================================================================

	public bool GetIsEnemy() {
		return _isEnemy;
	}
	
	public void SetIsEnemy(bool isEnemy) {
		_isEnemy = isEnemy;
	}
	
	/// <summary>
	/// Determines whether this instance is ally the specified isEnemy.
	/// </summary>
	/// <param name='isEnemy'>
	/// Is enemy.
	/// </param>
	public bool IsAlly(bool isEnemy) {
		// True when the given flag equals this object's side, so two enemies or two non-enemies
		// count as allies.
		if (GetIsEnemy() == isEnemy) {
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Sets the origin grid position of Unit.
	/// </summary>
	/// <param name='conUnit_GridPosition'>
	/// Con unit_ grid position.
	/// </param>
	public void SetOriginGridPosition(Vector2 conUnit_GridPosition) {
		// Only the first call records a position. Later calls are ignored until
		// ResetOriginGridPosion sets _isRealGridPosition back to true.
		if (_isRealGridPosition == false) {
			return;
		}
		
		_isRealGridPosition = false;
		
		originGridPosition = new Vector2(conUnit_GridPosition.x, conUnit_GridPosition.y);
	}
	
	public void ResetOriginGridPosion() {
		_isRealGridPosition = true;
		originGridPosition = Vector2.zero;
	}
	
	/// <summary>
	/// Sets the done action target position.
	/// </summary>
	/// <param name='target_position'>
	/// Target_position.
	/// </param>
	public void SetDoneActionTargetPosition(Vector2 target_position) {
		// Setting a target always marks the done action active. _isFinishedDoneAction is left
		// unchanged.
		_isActiveDoneAction  = true;
	
		doneActionTargetPosition = new Vector2(target_position.x, target_position.y);
	}
	
	/// <summary>
	/// Both done-action flags are cleared together so a finished state does not carry over into the
	/// next SetDoneActionTargetPosition.
	/// </summary>
	public void ResetDoneActionTargetPosition() {
		_isActiveDoneAction  = false;
		_isFinishedDoneAction = false;
		
		doneActionTargetPosition = Vector2.zero;
	}

	/// <summary>
	/// Gets the current Hp of battleObject
	/// </summary>
	/// <value>
	/// Current hp.
	/// </value>
	public virtual int hp {
			get {
				return 0;
			}
	}
	
	/// <summary>
	/// Gets the max Hp of battleObject
	/// </summary>
	/// <value>
	/// Max hp.
	/// </value>
	public virtual int maxHp {
			get {
				return 0;
			}
	}
	
	/// <summary>
	/// Determines whether this instance need heal.
	/// </summary>
	public virtual bool NeedHeal() {
		return false;
	}
	
	/// <summary>
	/// Gets the unit type definition that is defined in DataManager.
	/// </summary>
	/// <returns>
	/// The unit type info.
	/// </returns>
	public virtual UnitTypeInfo GetUnitTypeInfo() {
		return null;
	}
	
	/// <summary>
	/// Gets the type of the unit.
	/// </summary>
	/// <returns>
	/// The unit type.
	/// </returns>
	public virtual int GetUnitType() {
		// -1 is the base value for an object with no unit type.
		return -1;
	}
	
	//============================================================================================


	void Awake() {
		// Being called for the first time when any object has been initialized.
		cachedTransform = transform;
	}
	
	/// <summary>
	/// Plays the effect.
	/// </summary>
	/// <returns>
	/// The effect.
	/// </returns>
	/// <param name='eff_id'>
	/// Eff_id.
	/// </param>
	/// <param name='attachToParent'>
	/// Attach to parent.
	/// </param>
	/// <param name='use_relative_pos_from_prefab'>
	/// Use_relative_pos_from_prefab.
	/// </param>
	public IEnumerator PlayEffect(string eff_id, bool attachToParent = false, bool use_relative_pos_from_prefab = false, Fx_Args fxArg = null ) {
		// Effect과 Sample Weapon을 패치할때 포함시켜야 한다.
		var assetObj = EffectManager.Instance.GetAsset(eff_id);
		GameObject prefab = assetObj as GameObject;
		if ( prefab != null )
		{
			// The delay runs before instantiation, so nothing is visible during it. It only
			// applies when the asset resolved to a GameObject.
			if(fxArg != null && fxArg._delayTime > 0f)
				yield return new WaitForSeconds (fxArg._delayTime);
				
			GameObject effObj = GameObject.Instantiate ( prefab ) as GameObject;		// Effect 생성
			effObj.layer = LayerMask.NameToLayer("FieldFX");

			ParticleSystem effPs = effObj.GetComponent<ParticleSystem>();
			
			if(attachToParent) {
				// Parenting makes the effect follow this object, and the prefab's position becomes
				// a local offset.
				effObj.transform.parent = transform;
				effObj.transform.localPosition = new Vector3(prefab.transform.position.x, prefab.transform.position.y, prefab.transform.position.z);
				effObj.transform.localRotation = prefab.transform.rotation;
			}
			else if(use_relative_pos_from_prefab) {
				// The prefab's own position is treated as an offset from this object. For example,
				// an object at (2,0,3) and a prefab at (0,1,0) give (2,1,3).
				Vector3 effPos = cachedTransform.position;
				effObj.transform.position = new Vector3(effPos.x + prefab.transform.position.x, effPos.y + prefab.transform.position.y, effPos.z + prefab.transform.position.z);
				
				// With no fxArg the effect keeps the rotation it was instantiated with.
				if(fxArg != null)
					effObj.transform.rotation = Quaternion.LookRotation(fxArg._direction);

			}
			else {
				effObj.transform.position = cachedTransform.position;
			}

			// Precedence is a positive fxArg._duration, then the particle system's own duration,
			// then 2.5 seconds when the prefab root has no ParticleSystem.
			float effectDuration = 2.5f;
			if(fxArg != null && fxArg._duration > 0f)
				effectDuration = fxArg._duration;
			else if(effPs != null)
				effectDuration = effPs.duration;

			// The effect is added before the wait, so it is in _fxList while it plays.
			if(fxArg != null && fxArg._addToFxList && effPs != null)
				_fxList.Add(effPs);

			yield return new WaitForSeconds(effectDuration);
			
			// Looping effects are left alive after the wait. Only non-loop effects are destroyed
			// here, including when fxArg is null.
			bool isLoop = (fxArg != null && fxArg._loop) ? true : false;
			
			if(!isLoop) {
				GameObject.Destroy (effObj);
				if(effPs != null)
					_fxList.Remove(effPs);
			}
		}		
	}
	
	/// <summary>
	/// Plays the FX_ animation event.
	/// </summary>
	/// <returns>
	/// The FX_ animation event.
	/// </returns>
	/// <param name='fxId'>
	/// Fx identifier.
	/// </param>
	/// <param name='attachMode'>
	/// Attachment mode 0 -> Cast Fx, 1 -> Hit Fx, 2 -> Buff loop effect,  3 -> Buff Loop Effect L 
	/// </param>
	/// <param name='buffLoopEffect_SkillId'>
	/// Buff loop effect_ skill identifier if -1.
	/// </param>
	public IEnumerator PlayFX_AnimEvent(string fxId, int attachMode, int buffLoopEffect_SkillId = -1) {
		// Effect과 Sample Weapon을 패치할때 포함시켜야 한다.
		var effAssetObj = EffectManager.Instance.GetAsset(fxId);
		if (effAssetObj != null && effAssetObj is GameObject ) {
			GameObject prefab = effAssetObj as GameObject;
			
			// Effect 생성 확보
			GameObject effObj = GameObject.Instantiate ( prefab ) as GameObject;		// Effect 생성
			effObj.layer = LayerMask.NameToLayer("FieldFX");
		
			// Effect 생성하고 Position 지정하여 주기
			ParticleSystem effPs = effObj .GetComponent<ParticleSystem>();
			
			bool attached = false;
			
			if(attachMode == 0) 
			{
					effObj.transform.parent = transform;
					effObj.transform.localPosition = new Vector3(prefab.transform.position.x, prefab.transform.position.y, prefab.transform.position.z);
					effObj.transform.localRotation = prefab.transform.rotation;
					attached = true;
			}
			else if(attachMode == 2)
			{
				// Modes 2 and 3 attach to a bone only on a UnitModel with that bone assigned.
				// Otherwise, as with mode 1 or any other value, the effect is placed at this
				// object's position without a parent.
				if(this is UnitModel)
				{
					UnitModel unitModel = this as UnitModel;
					
					if(unitModel._effectBoneTransform != null)
					{
						effObj.transform.parent = unitModel._effectBoneTransform;
						effObj.transform.localPosition = new Vector3(prefab.transform.position.x, prefab.transform.position.y, prefab.transform.position.z);
						effObj.transform.localRotation = prefab.transform.rotation;
						attached = true;
					}
				}
			}
			else if(attachMode == 3)
			{
				if(this is UnitModel)
				{
					UnitModel unitModel = this as UnitModel;
					
					if(unitModel._effectBoneL_Transform != null)
					{
						effObj.transform.parent = unitModel._effectBoneL_Transform;
						effObj.transform.localPosition = new Vector3(prefab.transform.position.x, prefab.transform.position.y, prefab.transform.position.z);
						effObj.transform.localRotation = prefab.transform.rotation;
						attached = true;
					}
				}
			}
			
			if(!attached)
				effObj.transform.position = cachedTransform.position;

			// Without a ParticleSystem the effect lasts 2.5 seconds and is never added to either
			// list.
			float effectDuration = 2.5f;
			if ( effPs != null )	
			{
				effectDuration = effPs.duration;
				
				// Bone-attached effects without a buff id stay in _fxList while alive, so
				// SetModelVisible can show or hide them with the model. They are taken out again
				// after the wait.
				if(buffLoopEffect_SkillId == -1)
				{
					//Hit Effect needs to be in the list for refitting.
					if(attachMode == 2 || attachMode == 3)
						_fxList.Add ( effPs );
				}
				
				// Only positive skill ids register a looping buff effect. These objects are kept
				// alive here and removed later by DeactivateBuffLoopEffList with the same id.
				if(buffLoopEffect_SkillId > 0)
					_buffLoopEffList.Add( new BuffLoopEffInfo(buffLoopEffect_SkillId, effPs) );
			}
			
			yield return new WaitForSeconds(effectDuration);
			
			
			// Only the default id -1 destroys the effect after its duration. An id of 0 or another
			// negative value neither destroys the object nor registers it, so nothing in this
			// class removes it.
			if(buffLoopEffect_SkillId == -1)
				GameObject.Destroy (effObj);

			// Removal follows the destroy, so SetModelVisible no longer reaches this entry.
			if ( effPs != null && buffLoopEffect_SkillId == -1)
			{
				//Hit Effect needs to be in the list for refitting.
				if(attachMode == 2 || attachMode == 3)
					_fxList.Remove(effPs);
			}
		}
	}
	
	public virtual void SetPosition(Vector3 position) {
		cachedTransform.position = position;
	}
	
	/// <summary>
	/// Updates the object.
	/// This is defined in Unit, Traps, Noble, Items and Enemy
	/// </summary>
	public virtual void UpdateObject() {
	}

	public static bool IsUnit(BattleObject bo) {
		return bo != null && bo is Unit;
	}

	/// <summary>
	/// Hit the specified hitDirection, attackObject, isMainTarget and isMultipleAttack.
	/// </summary>
	/// <param name='hitDirection'>
	/// Hit direction.
	/// </param>
	/// <param name='attackObject'>
	/// Attack object.
	/// </param>
	/// <param name='isMainTarget'>
	/// Is main target.
	/// </param>
	/// <param name='isMultipleAttack'>
	/// Is multiple attack.
	/// </param>
	public virtual void Hit(Vector3 hitDirection, BattleObject attackObject, bool isMainTarget = true, bool isMultipleAttack = false) {
	}
	
	/// <summary>
	/// Gets the current tile.
	/// </summary>
	/// <returns>
	/// The current tile.
	/// </returns>
	public Tile GetCurrentTile() {
		// Grid coordinates are truncated to int and index map as [x][y]. A position outside the
		// map throws.
		Tile tile = GameManager.Instance.map[(int)gridPosition.x][(int)gridPosition.y];
			
		return tile;
	}
	
	public List<SkillEffect> GetSkillEffects() {
		return _skillEffectList;
	}
	
	/// <summary>
	/// Determines whether [has skill effect] [the specified skillId] [turnTriggered] [phasePassed].
	/// </summary>
	/// <returns>
	/// <c>true</c> if this instance has skill effect; otherwise, <c>false</c>.
	/// </returns>
	/// <param name='skillId'>
	/// Skill identifier.
	/// </param>
	/// <param name='turnTriggered'>
	/// Turn triggered.
	/// </param>
	/// <param name='phasePassed'>
	/// Phase passed. (Not used in the check.)
	/// </param>
	public bool HasSkillEffect(int skillId, int turnTriggered, int phasePassed) {
		bool result = false;
		foreach(SkillEffect skillEffect in _skillEffectList) {
			// Matches on skill id and triggering turn only. phasePassed takes no part in the
			// check.
			if(skillEffect.skillInfo.id == skillId && skillEffect._triggeredTurn == turnTriggered) {
				result = true;
				break;
			}
		}
		return result;
	}
	
	public virtual void SetModelVisible(bool visible) {
		foreach(ParticleSystem fx in _fxList) {
			fx.gameObject.SetActive(visible);
		}
		
		// Null entries and entries whose particle system is gone are skipped.
		foreach(BuffLoopEffInfo buffLoopEff in _buffLoopEffList) {
			if(buffLoopEff != null && buffLoopEff._ps != null)
				buffLoopEff._ps.gameObject.SetActive(visible);
		}
	}
	
	virtual public void DeactivateBuffLoopEffList(int buffSkillId) {
		if(_buffLoopEffList.Count > 0) {
			// Iterate over a copy because matching entries are removed from _buffLoopEffList
			// inside the loop, which would otherwise throw during enumeration.
			List<BuffLoopEffInfo> tempList = new List<BuffLoopEffInfo>();
			tempList.AddRange(_buffLoopEffList);
			
			foreach(BuffLoopEffInfo tempBuffLoopEff in tempList) {
				if(tempBuffLoopEff != null && tempBuffLoopEff._buffskillId == buffSkillId) {
					if(tempBuffLoopEff._ps != null)
						GameObject.Destroy(tempBuffLoopEff._ps.gameObject);
					// Every entry with this id is removed, so duplicate registrations for one
					// skill are all cleared in one call.
					_buffLoopEffList.Remove(tempBuffLoopEff);
				}
			}
		}
	}
}
