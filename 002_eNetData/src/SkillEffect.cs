/*
 * Represents one applied skill effect as a component on its own GameObject, parented under the
 * target unit. SkillEffectTrigger builds the args and the object, calls Init and then Activate.
 * Activate runs the skill's action script, whose callback applies one effect through DoEffect, and
 * starts a coroutine, chosen by skill type, that polls every frame until the effect should end.
 * Each of those coroutines clears the activation flag and calls Deactivate. Deactivate undoes the
 * effect, resets the buff fields to neutral, lets the trigger drop the effect from the target's
 * list, refreshes the HP UI and destroys the object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Fired from DoEffect with the effect type and value about to be applied, before the switch stores
/// the value.
/// </summary>
public delegate void SkillEffectAtivateCb(SkillEffect se, SkillEffectType effectType, int effectValue);
/// <summary>
/// Fired from Deactivate after the effect has been undone; SkillEffectTrigger passes
/// OnDeactivatedSkillEffect here to unregister the effect.
/// </summary>
public delegate void SkillEffectDeactivateCb(SkillEffect se);

public class SkillEffect : MonoBehaviour {

	/// <summary>
	/// Set by TriggerEach before Activate. When true, an ACTIVE_BUFF skips the delayed field
	/// effect, but the unit effect and the hit sound still play.
	/// </summary>
	[HideInInspector]
	public bool        _dontShowBuffIconAndFx;


#region          Buff

    protected Unit                  _unit;
    protected List<GameObject>      _fxObjList;

    /// <summary>
    /// Percentage modifiers written by DoEffect. ResetBuffValues sets each back to 100, its neutral
    /// value, on Init and on Deactivate.
    /// </summary>
    public int  _buff_attack_pcnt;
    public int  _buff_damage_pcnt;
    public int  _buff_maxHp_pcnt;
    public int  _buff_counterAttack_pcnt;
    public int  _buff_unitTypeAdv_pcnt;
    public int  _buff_phy_atk_pcnt;
    public int  _buff_phy_def_pcnt;
    public int  _buff_mag_atk_pcnt;
    public int  _buff_mag_def_pcnt;
    public int  _buff_cri_pcnt;
    public int  _buff_avo_pcnt;
    public int  _buff_cridmg_pcnt;

    /// <summary>
    /// Additive modifiers written by DoEffect. Init and Deactivate reset each to 0.
    /// </summary>
    public int  _buff_move_add;
    public int  _buff_damage_add;
    public int  _buff_maxHp_add;
    public int  _buff_phy_atk_add;
    public int  _buff_phy_def_add;
    public int  _buff_mag_atk_add;
    public int  _buff_mag_def_add;
    public int  _buff_cri_add;
    public int  _buff_avo_add;
    public int  _buff_cridmg_add;

    public int  _triggeredTurn;     // buff 가 최초 효과를 발생시킨 턴
	public int  _phasePassed;       // buff 가 시전 된 이후로 지난 phase.. 스킬에 따라 버프에서 체크할때만 신경쓰자.
	public int  _phaseDuration;     // buff 지속 phase.. 스킬에 따라 버프에서 체크할때만 신경쓰자.

    /// <summary>
    /// Delay in seconds, set by Activate, that PlayFieldSkillEffect waits before it spawns the
    /// field effect.
    /// </summary>
    public float effectDuration;

#endregion


#region  Skill effect

    /// <summary>
    /// Flags and amounts set by the SPECIFIC_SKILL branches of DoEffect and cleared in UndoEffect.
    /// </summary>
    [SerializeField]
    private bool    _actionProhibited;
    
    private GameObject _textEffectObj_prohibitAction;
    [SerializeField]
    private bool    _nowHpSuck;
    [SerializeField]
    private int     _hpSuckPer;
    [SerializeField]
    private bool    _canCounterAttack;
    [SerializeField]
    private int     _shield;
    [SerializeField]
    private int     _plusCritical;
    [SerializeField]
    private int     _plusAvoid;
    private GameObject _textEffectObj_shield;
    [SerializeField]
    private int     _immune;
    [SerializeField]
    private int     _CriticalDamage;

    /// <summary>
    /// The single effect type this instance applied. INVALID means none yet, which is the only
    /// state in which ProcessRunScriptCb accepts a callback; UndoEffect chooses what to revert from
    /// it.
    /// </summary>
    public SkillEffectType _buff_effect_type;

    public bool actionProhibited {
        get { return _actionProhibited; }
    }

    public bool nowHpSuck {
        get { return _nowHpSuck; }
    }

    public int hpSuckPer {
        get { return _hpSuckPer; }
    }

    public bool canCounterAttack {
        get { return _canCounterAttack; }
    }

    /// <summary>
    /// Remaining shield amount. WaitForSkillEffectEnd ends a shield buff once this drops to 0 or
    /// below.
    /// </summary>
    public int shield {
        get { return _shield; }
        // Assignment subtracts instead of replacing. With 50 left, shield = 30 leaves 20.
        set { _shield -= value;}
    }

    public int plusCritical {
        get { return _plusCritical; }
    }

    public int plusAvoid {
        get { return _plusAvoid; }
    }

    public int immune {
        get { return _immune; }
    }

    public int CriticalDamage
    {
        get { return _CriticalDamage; }
    }

#endregion


	#region     Variables
	/// <summary>
	/// Keeps Activate from running its script twice and keeps the lifetime coroutines looping.
	/// Clearing it from outside, as OnTurnExit does, ends them.
	/// </summary>
	private bool _activated;
	private SkillEffectArgs _args;
	#endregion
	
	public SkillEffectArgs args {
		get { return _args; }
	}

	public SkillInfo skillInfo {
		get { return _args._skillInfo; }
	}
	
    /// <summary>
    /// Must run before Activate, because Activate and every coroutine read _unit and _args. The
    /// trigger parameter is not stored.
    /// </summary>
    public void Init(SkillEffectTrigger trigger, Unit unit, SkillEffectArgs args) {

        _unit = unit;
        _activated = false;
        _args = args;     

        ResetBuffValues();

        _buff_effect_type = SkillEffectType.INVALID;
    }

    /// <summary>
    /// Puts every buff field at its neutral value: 100 for the percentages and 0 for the additive
    /// amounts.
    /// </summary>
    void ResetBuffValues() {
      
        // attack
        _buff_attack_pcnt = 100;
        // damage
        _buff_damage_pcnt = 100;
        // maxHP
        _buff_maxHp_pcnt = 100;
        // counterAttack
        _buff_counterAttack_pcnt = 100;
        // unitTypeAdvantage
        _buff_unitTypeAdv_pcnt = 100;

        _buff_phy_atk_pcnt = 100;
        _buff_phy_def_pcnt = 100;
        _buff_mag_atk_pcnt = 100;
        _buff_mag_def_pcnt = 100;
        _buff_cri_pcnt = 100;
        _buff_avo_pcnt = 100;
        _buff_cridmg_pcnt = 100;

        _buff_move_add = 0;
        _buff_damage_add = 0;
        _buff_maxHp_add = 0;
        _buff_phy_atk_add = 0;
        _buff_phy_def_add = 0;
        _buff_mag_atk_add = 0;
        _buff_mag_def_add = 0;
        _buff_cri_add = 0;
        _buff_avo_add = 0;
        _buff_cridmg_add = 0;
    }

    /// <summary>
    /// delayTime is only the wait before the field effect of an ACTIVE_BUFF. The effect itself
    /// applies right away through the script.
    /// </summary>
    public void Activate(float delayTime = 0.0f) {

        if (_fxObjList == null) {
            _fxObjList = new List<GameObject>();
        }

        _fxObjList.Clear();
        
		effectDuration = delayTime;

        // A repeat call only resets the delay and empties the fx list. The script and the lifetime
        // coroutine run once.
        if (_activated == true) {
            return;
        }
        _activated = true;

		RunSkillScript(_args._actionScript);

		// Plays the unit effect and the hit sound immediately. The field effect waits
		// effectDuration inside its coroutine.
		if (_args._skillInfo.type == SkillType.ACTIVE_BUFF) {

            if (_dontShowBuffIconAndFx == false) {
			    StartCoroutine(PlayFieldSkillEffect());
            }

			_unit.PlayEffect(_args._skillInfo.fx_fd_buffType_id);
            SoundManager.Instance.PlayEffectSound(_args._skillInfo.hitSoundID);
        }

		// PASSIVE lasts while the unit and its owners live, ATTACK lasts until OnTurnExit, and any
		// other type lasts a set number of phases.
		if (_args._skillInfo.type == SkillType.PASSIVE) {
            StartCoroutine(WaitForEnd());
		}
		else if (_args._skillInfo.type == SkillType.ATTACK) {
			StartCoroutine(WaitForOneTurn());
		}
		else {
			StartCoroutine(WaitForSkillEffectEnd());
		}
    }

	void RunSkillScript(string actionScript) {
        NSDebug.Log("RunSkillScript()", LogCat.BATTLE_INIT_FLOW);
		if (string.IsNullOrEmpty(actionScript) == false) {
			// Effects reach this instance only through ProcessRunScriptCb. A null or empty script
			// applies nothing, yet Activate still starts the lifetime coroutine.
			SkillScriptManager.Inst.RunScript(actionScript, _unit, args, ProcessRunScriptCb);
		}
	}
	
	void ProcessRunScriptCb(SkillEffectType effectType, int effectValue, params object[] paramList) {

		// The first callback with a type other than INVALID fixes this effect. DoEffect stores
		// that type, so any later callbacks from the same script are ignored.
		if (_buff_effect_type == SkillEffectType.INVALID) {
			DoEffect(effectType, effectValue, paramList);
            NSDebug.Log("RunSkillScript DoEffect()", LogCat.BATTLE_INIT_FLOW);
        }
	}

	
	/// <summary>
	/// Lifetime for PASSIVE skills. It polls once per frame and ends on the first stop condition
	/// that holds.
	/// </summary>
	IEnumerator WaitForEnd() {
		
		var skillOwnerIsBuffTower = false;

		// A buff-tower owner is detected once, before the loop. Its effect then ends when the game
		// has no buff towers left.
		if (_args._skillOwner != null && _args._skillOwner is MapObject) {
			var skillOwnerMO = _args._skillOwner as MapObject;
			if (skillOwnerMO.owner is BuffTowerObject) {
				skillOwnerIsBuffTower = true;
			}
		}

		// Stops when _activated is cleared from outside or when the affected unit dies. The checks
		// below also stop it when the owning unit, or any unit in _skillOwners, dies.
		while (_activated && _unit._stageMgr.state != UnitStateId.DEAD) {
            
			if (skillOwnerIsBuffTower && GameManager.Instance._buffTowers.Count == 0) {
				break;
			}
				
            if (_args._skillOwner != null && _args._skillOwner is Unit) {
                var skillOwnerUnit = _args._skillOwner as Unit;
                if (skillOwnerUnit._stageMgr.state == UnitStateId.DEAD) {
                    break;
                }
            }

            //멀티타겟인 경우 한명이라도 죽으면 끝나버림..
            if(_args._skillOwners != null && _args._skillOwners.Count > 0) {
                var anyOwnerDead = false;
                foreach(var u in _args._skillOwners) {
                    if (u._stageMgr.state == UnitStateId.DEAD) {
                        anyOwnerDead = true;
                        break;
                    }
                }
                if(anyOwnerDead) {
                    break;
                }
            }

			yield return null;
		}
		
		_activated = false;
		Deactivate();
	}
	
	/// <summary>
	/// Counts phase changes by comparing TurnManager's phase with the value seen on the previous
	/// frame. With phaseDuration 2, phase 3 to 4 makes _phasePassed 1 and 4 to 5 makes it 2, which
	/// ends the loop.
	/// </summary>
	IEnumerator WaitForSkillEffectEnd() {
		
		_phasePassed = 0;
		_phaseDuration = _args._skillInfo.phaseDuration;
		
		var prevPhase = TurnManager.Instance._phase;
		var curPhase = 0;

		// If phaseDuration is 0, the loop never runs and the effect is deactivated as soon as the
		// coroutine starts.
		while (_activated && _phasePassed < _phaseDuration && _unit._stageMgr.state != UnitStateId.DEAD) {
			
			curPhase = TurnManager.Instance._phase;
			if (prevPhase != curPhase) {
				++_phasePassed;
				prevPhase = curPhase;
			}

			// Destroy effect 가 파괴한 경우 break
			if (_args._skillInfo.IsShieldBuff() && _shield <= 0) {
				break;
			}

			yield return null;
		}
		
		_activated = false;
		Deactivate();
	}
	
	/// <summary>
	/// Lifetime for ATTACK skills. It only waits for OnTurnExit or another caller to clear
	/// _activated.
	/// </summary>
	IEnumerator WaitForOneTurn() {
		
        while (_activated) {
			yield return null;
		}
		
		_activated = false;
		Deactivate();
	}
	
	/// <summary>
	/// Places the field effect at the unit's position but at the prefab's own height, on the
	/// FieldFX layer. It is parented to this object, so destroying the object removes it too. It is
	/// also listed so that Deactivate and SetFxVisible can reach it.
	/// </summary>
	IEnumerator PlayFieldSkillEffect() {
        
		yield return new WaitForSeconds(effectDuration);

		var assetObj = EffectManager.Instance.GetAsset(_args._skillInfo.fx_fd_target_id);
		
		if (assetObj != null) {

			var fxPrefab = assetObj as GameObject;

			if (fxPrefab != null) {
                var fxObj = Instantiate(fxPrefab) as GameObject;
				fxObj.layer = LayerMask.NameToLayer("FieldFX");
                var fxPos = _unit.cachedTransform.position;
                fxPos.y = fxPrefab.transform.position.y;
                fxObj.transform.position = fxPos;
				fxObj.transform.parent = transform;

                _fxObjList.Add(fxObj);
			}
			
			yield return null;
		}
	}

	/// <summary>
	/// Only ATTACK effects react here. Clearing the flag lets WaitForOneTurn finish and call
	/// Deactivate.
	/// </summary>
	public void OnTurnExit() {

		// Attack 스킬인 경우 매 턴 종료시 버프가 꺼짐.
		if (_args._skillInfo.type == SkillType.ATTACK) {
			_activated = false;
		}
	}

    /// <summary>
    /// Can be reached from any of the three lifetime coroutines.
    /// </summary>
    public void Deactivate() {

        if (_fxObjList != null) {
            foreach (var go in _fxObjList) {
                Destroy(go);
            }
        }

        // Reset runs before UndoEffect, so the HP clamp compares with maxHp after this effect's
        // buff fields are back at neutral.
        ResetBuffValues();
        UndoEffect();

        // Cleared only after UndoEffect, which reads it.
        _buff_effect_type = SkillEffectType.INVALID;
        // The trigger's handler removes this effect from its own list and from the target's
        // _skillEffectList.
        if (_args._deactivateCb != null) {
            _args._deactivateCb(this);
        }

        // Comes after the HP clamp, so the bars show the clamped value.
        UpdateHpBar();

        // Unity defers the destroy to the end of the frame, so the owner notification below still
        // runs.
        Destroy(gameObject);

		if (_args._skillOwner != null) {
			_args._skillOwner.DeactivateBuffLoopEffList(_args._skillInfo.id);
		}
    }

    /// <summary>
    /// Stores the type first, which closes ProcessRunScriptCb to further callbacks. It then
    /// notifies the activate callback and writes effectValue into the buff field that matches the
    /// type. Types with no case are still stored.
    /// </summary>
    void DoEffect(SkillEffectType effectType, int effectValue, params object[] paramList) { // 시작될때

        _buff_effect_type = effectType;

        if (_args._activateCb != null) {
            _args._activateCb(this, effectType, effectValue);
        }

        switch (_buff_effect_type) {
            // attack
            case SkillEffectType.MODIFY_PHYSICAL_ATTACK:
                _buff_phy_atk_pcnt = effectValue;
                break;
            case SkillEffectType.MODIFY_PHYSICAL_DEFENSE:
                _buff_phy_def_pcnt = effectValue;
                break;
            case SkillEffectType.MODIFY_MAGICAL_ATTACK:
                _buff_mag_atk_pcnt = effectValue;
                break;
            case SkillEffectType.MODIFY_MAGICAL_DEFENSE:
                _buff_mag_def_pcnt = effectValue;
                break;
            case SkillEffectType.MODIFY_CRITICAL:
                _buff_cri_pcnt = effectValue;
                break;
            case SkillEffectType.MODIFY_AVOID:
                _buff_avo_pcnt = effectValue;
                break;
            case SkillEffectType.MODIFY_CRITICALDAMAGE:
                _buff_cridmg_pcnt = effectValue;
                break;

            // attack
            case SkillEffectType.MODIFY_PHYSICAL_ATTACK_ADD:
                _buff_phy_atk_add = effectValue;
                break;
            case SkillEffectType.MODIFY_PHYSICAL_DEFENSE_ADD:
                _buff_phy_def_add = effectValue;
                break;
            case SkillEffectType.MODIFY_MAGICAL_ATTACK_ADD:
                _buff_mag_atk_add = effectValue;
                break;
            case SkillEffectType.MODIFY_MAGICAL_DEFENSE_ADD:
                _buff_mag_def_add = effectValue;
                break;
            case SkillEffectType.MODIFY_CRITICAL_ADD:
                _buff_cri_add = effectValue;
                break;
            case SkillEffectType.MODIFY_AVOID_ADD:
                _buff_avo_add = effectValue;
                break;


            // attack
            case SkillEffectType.MODIFY_ATTACK:
                _buff_attack_pcnt = effectValue;
                break;
            case SkillEffectType.MODIFY_MOVE_ADD:
                _buff_move_add = effectValue;
                break;
            case SkillEffectType.MODIFY_DAMAGE_ADD:
                _buff_damage_add = effectValue;
                break;
            case SkillEffectType.MODIFY_DAMAGE:
                _buff_damage_pcnt = effectValue;
                break;
            case SkillEffectType.MODIFY_COUNTER_ATTACK:
                _buff_counterAttack_pcnt = effectValue;
                break;
			// Heals or damages by a percent of maxHp. With maxHp 500 and effectValue 20 the unit
			// gets 500 * 0.2 = 100; with -10 it gets -50. The cast truncates toward zero.
			case SkillEffectType.MODIFY_HP:
				//? HP를 x% 증가 or 감소 한다
                float hpPercent = (float)effectValue;
                float baseHp = (float)_unit._unitVars.maxHp;
                int finalHp = (int)(baseHp * (hpPercent / 100.0f));

                _unit.ModifyHp(finalHp, true);
                break;
            case SkillEffectType.MODIFY_HP_ADD:
                _unit.ModifyHp(effectValue, true);
                break;
            // Reads maxHp before and after writing the field, so the current HP moves by exactly
            // the difference the new value makes. A change from 200 to 240 gives +40.
            case SkillEffectType.MODIFY_MAX_HP:
                //최대체력을 퍼센트로
                int preValue = _unit._unitVars.maxHp;

                _buff_maxHp_pcnt = effectValue;

                int afterValue = _unit._unitVars.maxHp;           
                _unit.ModifyHp(afterValue - preValue, false);

				break;
            case SkillEffectType.MODIFY_MAX_HP_ADD:
                //최대체력을 수치로
                int preValueAdd = _unit._unitVars.maxHp;

                _buff_maxHp_add = effectValue;

                int afterValueAdd = _unit._unitVars.maxHp;
                _unit.ModifyHp(afterValueAdd - preValueAdd, false);
                break;
            // unitTypeAdvantage
            case SkillEffectType.MODIFY_UNIT_TYPE_ADVANTAGE:
                _buff_unitTypeAdv_pcnt = effectValue;
                break;
            // effectValue selects a SpecSkillType. Amounts and distances come from paramList[0],
            // so those branches need at least one parameter.
            case SkillEffectType.SPECIFIC_SKILL:
                if (effectValue == (int)(SpecSkillType.SUCK_ENEMY_DAMAGE)) {
                    _nowHpSuck = true;
                    _hpSuckPer = System.Convert.ToInt32(paramList[0]);
                }

                if (effectValue == (int)(SpecSkillType.CANCEL_ACTIVE_BUFF)) {
                    _unit.CancelActiveSkillEffects(0);
                }

                if (effectValue == (int)(SpecSkillType.CANCEL_ACTIVE_BUFF_ENEMY)) {
                    _unit.CancelActiveSkillEffects(1);
                }

                if (effectValue == (int)(SpecSkillType.PROHIBIT_ACTION)) {
                    _actionProhibited = true;

                    // Shows a text indicator at the unit's origin. UndoEffect destroys it and
                    // clears the prohibition.
                    var sourceObj = BundleManager.Inst.Load("text_effect_OutOfControl", typeof(GameObject)) as GameObject;
                    if (sourceObj != null) {
                        _textEffectObj_prohibitAction = GameObject.Instantiate(sourceObj) as GameObject;
                        if (_textEffectObj_prohibitAction != null) {
                            _textEffectObj_prohibitAction.transform.parent = _unit.cachedTransform;
                            _textEffectObj_prohibitAction.transform.localPosition = Vector3.zero;
                            _textEffectObj_prohibitAction.SetActive(true);
                        }
                    }
                }

                if (effectValue == (int)(SpecSkillType.PUSH_TARGET)) {
                    int pushingDistance = System.Convert.ToInt32(paramList[0]);
                    StartCoroutine(PushTarget(pushingDistance));
                }

                if (effectValue == (int)(SpecSkillType.COUNTER_ATTACK)) {
                    _canCounterAttack = true;
                }

                if (effectValue == (int)(SpecSkillType.AVOID_CHANCE)) {
                    _plusAvoid = System.Convert.ToInt32(paramList[0]);
                }

                if (effectValue == (int)(SpecSkillType.CRITICAL_CHANCE)) {
                    _plusCritical = System.Convert.ToInt32(paramList[0]);
                }

                // The shield amount is stored only if the indicator prefab loads.
                if (effectValue == (int)(SpecSkillType.SHIELD)) {

                    var sourceObj = BundleManager.Inst.Load("text_effect_Shield", typeof(GameObject)) as GameObject;
                    if (sourceObj != null) {
                        _shield = System.Convert.ToInt32(paramList[0]);
                        _textEffectObj_shield = GameObject.Instantiate(sourceObj) as GameObject;
                        if (_textEffectObj_shield != null) {
                            _textEffectObj_shield.transform.parent = _unit.cachedTransform;
                            _textEffectObj_shield.transform.localPosition = Vector3.zero;
                            _textEffectObj_shield.SetActive(true);
                        }
                    }
                }

                if (effectValue == (int)(SpecSkillType.IMMUNE)) {
                    _immune = System.Convert.ToInt32(paramList[0]); 
                }
                break;
        }
    }

	/// <summary>
	/// Moves the affected unit up to moveDistance tiles away from the skill owner along the closest
	/// grid axis. It needs _skillOwner to be set.
	/// </summary>
	IEnumerator PushTarget(int moveDistance = 1) {
		
		// Pull 스킬은 피격시 발동되는 것임으로..
		if (this.args._skillInfo.type == SkillType.ATTACK) {
			while(true) {
				if (_unit._stageMgr.state == UnitStateId.HIT) {
					break;
				}
				yield return null;
			}
		}
		
		// 무조건 효과를 건 유닛만 밀리는 상황..
        NSDebug.Assert(!(Equals(_unit, this.args._skillOwner)), string.Empty);
		
		var targetPosition = _unit.cachedTransform.position;
		var ownerPosition = _args._skillOwner.cachedTransform.position;
		
		var dir = targetPosition - ownerPosition;
		var zAxis = new Vector3(0.0f, 0.0f, 1.0f);
		
		// Angle between the owner-to-target direction and world +z, compared against about cos
		// 45°. A target straight behind the owner on -z gives a dot of -1, and the grid direction
		// becomes +y.
		var dot = Vector3.Dot(dir.normalized, zAxis);
		
		var gridPos = _unit.gridPosition;
		var finalGridPos = gridPos;
		
		var directionVec = Vector2.zero;
		
		//거리연산에 의해서 밀려난 이후  위치는 경우의 수가 넘 많아서 여기서 해주는게 나음
		//결론은 타일단위 밀기, 땡겨오기로 하겠음.
		
		if (-1.0f <= dot && dot < -0.707f) {
			directionVec = new Vector2(0.0f, 1.0f);
		}
		else if (-0.707f <= dot && dot < 0.707) {
			// On the side bands, the sign of dir.x alone decides left or right.
			if (dir.x >= 0.0f) {
				directionVec = new Vector2(1.0f, 0.0f);
			}
			else {
				directionVec = new Vector2(-1.0f, 0.0f);
			}
		}
		else if (0.707f <= dot && dot <= 1.0f) {
			directionVec = new Vector2(0.0f, -1.0f);
		}
		
		var gameMgr = GameManager.Instance;
		var mapSize = BattleMapLoader.Instance.GetMapSize();
		
		Tile destTile = null;
		
		var map = gameMgr.map;
		
		// Tries the full distance first and then shorter ones. With moveDistance 2 from (3,4)
		// along (0,1), it tries (3,6) and then (3,5), and moves to the first tile where spawning
		// is allowed.
		for (var i = moveDistance; i > 0;) {
			
			finalGridPos = gridPos + directionVec * i;
			
			if (0.0f <= finalGridPos.x && finalGridPos.x < mapSize.x &&
				 0.0f <= finalGridPos.y && finalGridPos.y < mapSize.y) {
				destTile = map[(int)finalGridPos.x][(int)finalGridPos.y];
			}
			
			if (destTile != null && gameMgr.IsSpawnAvaliablePosition(destTile.gridPosition)) {
				var lookAtPos = _args._skillOwner.cachedTransform.position;
				// Runs the move on the unit's own coroutine, so it continues after this effect
				// object is destroyed. The unit faces the owner.
				_unit.StartCoroutine(_unit._controller.MoveToTile(destTile, lookAtPos, 0.5f));
				break;
			}
			
			--i;
		}
	}

    /// <summary>
    /// Reverts only what DoEffect's stored type set beyond the buff fields. ResetBuffValues handles
    /// those fields.
    /// </summary>
    void UndoEffect() {

        if (_buff_effect_type == SkillEffectType.MODIFY_MAX_HP || _buff_effect_type == SkillEffectType.MODIFY_MAX_HP_ADD) {
            // After a max-HP buff ends, HP is cut down to the restored maximum. For example, 240
            // HP with maxHp back at 200 becomes 200.
            _unit._unitVars.hp = System.Math.Min(_unit._unitVars.maxHp, _unit._unitVars.hp);			
		}
        else if (_buff_effect_type == SkillEffectType.SPECIFIC_SKILL) {
            if (_actionProhibited && _textEffectObj_prohibitAction != null) {
                _actionProhibited = false;
                if (_textEffectObj_prohibitAction != null) {
                    Destroy(_textEffectObj_prohibitAction);
                }
            }

            if (_textEffectObj_shield != null) {
                _shield = 0;
                if (_textEffectObj_shield != null) {
                    Destroy(_textEffectObj_shield);
                }
            }

            if (_nowHpSuck)
                _nowHpSuck = false;

            if (_canCounterAttack)
                _canCounterAttack = false;

            if (_immune > 0)
                _immune = 0;
        }	
    }

    /// <summary>
    /// Refreshes the unit's info panel and its entry in the turn UI when each exists.
    /// </summary>
    void UpdateHpBar() {
        
		var unitInfoUI = BattleUI.Instance.GetUnitInfoUI(_unit);
        if (unitInfoUI != null) {
            unitInfoUI.UpdateHPBar();
        }
		
		var turnUI = BattleUI.Instance.GetUI(BattleUI_ID.TURN_UI) as TurnUI;
		if (turnUI != null) {
			turnUI.UpdateHpBar(_unit);
		}
    }

    /// <summary>
    /// Toggles only looping particle effects. It needs Activate to have created _fxObjList.
    /// </summary>
    public void SetFxVisible(bool visible) {

        ParticleSystem fxRendererHolder = null;

        foreach (var fx in _fxObjList) {
            fxRendererHolder = fx.GetComponent<ParticleSystem>();

            if (fxRendererHolder != null && fxRendererHolder.loop == true) {
                fx.SetActive(visible);
            }
        }
    }
}

/// <summary>
/// Per-effect data that TriggerEach fills and Init stores.
/// </summary>
public class SkillEffectArgs {

    public BattleObject     _skillOwner;
    public SkillInfo        _skillInfo;
    public int              _skillSlotIndex;
    public SkillEffectAtivateCb     _activateCb;
    public SkillEffectDeactivateCb  _deactivateCb;
    public string           _actionScript;
    /// <summary>
    /// When non-empty, a PASSIVE effect ends as soon as any of these units dies.
    /// </summary>
    public List<Unit>       _skillOwners;
}

/// <summary>
/// Creates SkillEffect instances for skill targets and tracks them until their deactivate callback
/// fires.
/// </summary>
[Serializable]
public class SkillEffectTrigger {

    public SkillEffectAtivateCb _activateCb;

    private List<SkillEffectInfo> _seInfoList;

    /// <summary>
    /// Must run before any Trigger call, since TriggerEach adds to this list.
    /// </summary>
    public void Init() {
        _seInfoList = new List<SkillEffectInfo>();
    }

    /// <summary>
    /// Gives each target its own SkillEffect, all sharing the same owner, script and delay.
    /// </summary>
    public void Trigger(List<Unit> targetList, BattleObject owner, SkillInfo skillInfo, string actionScript, int skillSlotIndex = -1, bool dontShowBuffIcon = false, List<Unit> owners = null, float effectDelay = 0.0f) {

        NSDebug.Assert(targetList != null && targetList.Count > 0, "targetList != null && targetList.Count > 0");

        // An empty script returns before any effect object is created.
        if (string.IsNullOrEmpty(actionScript)) {
            return;
        }

        SkillEffect skillEffectToRefresh = null;

        foreach (var target in targetList) {
            // An ACTIVE_BUFF is not applied to a target that already has an effect of the same
            // nonzero skill group.
            if (skillInfo.type == SkillType.ACTIVE_BUFF && CheckTargetHasSameGroupSkillEffect(target, skillInfo.Group, out skillEffectToRefresh)) {
                continue;
            }

            TriggerEach(target, owner, skillInfo, skillSlotIndex, actionScript, dontShowBuffIcon, owners, effectDelay);
        }
    }

    /// <summary>
    /// Init has to come before registration and Activate, because Activate reads the args and may
    /// finish at once, for example with a phase duration of 0.
    /// </summary>
    public void TriggerEach(Unit seTarget, BattleObject owner, SkillInfo skillInfo, int skillSlotIndex, string actionScript, bool dontShowBuffIcon, List<Unit> owners = null, float effectDelay = 0.0f) {

        SkillEffectArgs seArgs = null;
        GameObject seObj = null;
        SkillEffect se = null;

        seArgs = new SkillEffectArgs();
        seArgs._skillOwner = owner;
        seArgs._skillOwners = owners;
        seArgs._activateCb = _activateCb;
        seArgs._deactivateCb = OnDeactivatedSkillEffect;
        seArgs._skillInfo = skillInfo;
        seArgs._skillSlotIndex = skillSlotIndex;
        seArgs._actionScript = actionScript;

        seObj = new GameObject("SkillEffect");
        se = seObj.AddComponent<SkillEffect>();
        // Falls back to turn 1 when no TurnManager exists.
        se._triggeredTurn = TurnManager.Instance != null ? TurnManager.Instance._entireTurn : 1;
        se._dontShowBuffIconAndFx = dontShowBuffIcon;
        se.transform.position = seTarget.cachedTransform.position;
        se.transform.parent = seTarget.cachedTransform;
        se.Init(this, seTarget, seArgs);

        seTarget._skillEffectList.Add(se);
        _seInfoList.Add(new SkillEffectInfo(se, seTarget));

        se.Activate(effectDelay);
    }

    /// <summary>
    /// Returns the first effect on the target whose skill group matches. Group 0 never matches, so
    /// ungrouped skills always stack.
    /// </summary>
    public static bool CheckTargetHasSameGroupSkillEffect(BattleObject target, int skillGroupToCheck, out SkillEffect skillEffectToRefresh) {

        skillEffectToRefresh = null;
        var found = false;

        foreach (var se in target._skillEffectList) {
            if (skillGroupToCheck != 0 && se.skillInfo.Group == skillGroupToCheck) {
                found = true;
                skillEffectToRefresh = se;
                break;
            }
        }

        return found;
    }

    /// <summary>
    /// Unregisters the effect both here and on its target.
    /// </summary>
    public void OnDeactivatedSkillEffect(SkillEffect se) {

        foreach (var seInfo in _seInfoList) {
            if (seInfo._se.Equals(se)) {
                _seInfoList.Remove(seInfo);
                seInfo._target._skillEffectList.Remove(seInfo._se);
                // Stopping at once is required, because the list has just been changed inside its
                // own foreach.
                break;
            }
        }
    }

    /// <summary>
    /// Pairs an effect with its target so the target's list can be updated on deactivation.
    /// </summary>
    public class SkillEffectInfo {

        public SkillEffect  _se;
        public Unit         _target;

        public SkillEffectInfo(SkillEffect se, Unit target) {
            _se = se;
            _target = target;
        }
    }
}
