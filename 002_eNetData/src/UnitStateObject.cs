/*
 * Base class for a unit's state components. Init binds the state manager, state id and unit.
 * OnEnter enables the component and stores the entry arguments, which subclasses read through
 * GetArgs, and OnExit disables it again. CheckVoiceSound decides from the unit's side, the battle
 * mode and the kind of hit whether a voice should play.
 */
using UnityEngine;

public class UnitState : MonoBehaviour
{
	public bool _test;
	protected UnitStateManager _stageMgr;
	protected UnitStateId _stateId;
	protected Unit _unit;

	UnitStateArgs _args_state;
	protected UnitStateArgs _args
    {
        get
        {
			return _args_state;
        }
        set
        {
			_args_state = value;
        }
    }

	/// <summary>
	/// Init the specified stageMgr, stateId and unit.
	/// </summary>
	/// <param name="stageMgr">Stage mgr.</param>
	/// <param name="stateId">State identifier.</param>
	/// <param name="unit">Unit.</param>
	public virtual void Init(UnitStateManager stageMgr, UnitStateId stateId, Unit unit)
	{
		_stageMgr = stageMgr;
		_stateId = stateId;
		_unit = unit;
	}

	public virtual void OnEnter(UnitStateArgs args = null)
	{
		// Enabling the component lets Unity run its per-frame callbacks only while this state is
		// current; OnExit turns it off again.
		enabled = true;

		_args = args;

		NSDebug.Log(string.Format("State Enter: {0}, {1}", _stateId.ToString(), _unit.gameObject.name), LogCat.BATTLE_AI_TEST);
	}

    public UnitStateArgs GetArgs()
    {
		return _args;
    }

    public Unit GetUnit()
    {
		return _unit;
    }

    // 음성 재생 / 중지 관련.
    protected bool CheckVoiceSound(bool isSkillAttack, int unitTypeAdvValue = 0, BattleObject attacker = null)
    {
		// Own-side units play a voice on a skill attack, on a positive unitTypeAdvValue or when
		// hit by a MapObject attacker. Enemy units play one only in SINGLE_PLAY_BABEL and only
		// when they have a skin model, on a skill attack or a positive unitTypeAdvValue; the
		// attacker is not checked for them.
		bool result = false;

        // 아군일때는 음성 재생함.
        if (!_unit.GetIsEnemy())
        {
            if(isSkillAttack)
            {
				result = true;
            }

            // UnitTypeAdv 효과.
            if(unitTypeAdvValue > 0)
            {
				result = true;
            }

            // 공격자가 MapObject일 때.
            if(attacker != null && attacker is MapObject)
            {
                result = true;
            }
        }
        // 상대방일때는
        else
        {
            scBattle battle = GameManager.Instance._battleScene;

            // 바벨전만 재생.
            if(battle._battleSceneInfo._battleMode == BattleMode.SINGLE_PLAY_BABEL)
            {
                HeroInfo heroInfo = _unit._unitVars.GetHeroInfo();

                // 스킨이 없는 경우 음성없음.
                if (heroInfo.HasSkinModel())
                {
                    // 스킬공격 플레이시에는 음성재생.
                    if (isSkillAttack)
                    {
                        result = true;
                    }

                    // UnitTypeAdv 효과.
                    if (unitTypeAdvValue > 0)
                    {
                        result = true;
                    }
                }
            }
        }






        return result;
    }

    // 특정 스테이트가 다른 스테이트로 변경되기 직전에 처리됨.
    public virtual void OnExit_Pre()
    {

    }

    public virtual void OnExit()
	{
		NSDebug.Log(string.Format("State Exit: {0}, {1}", _stateId.ToString(), _unit.gameObject.name), LogCat.BATTLE_AI_TEST);

		enabled = false;
	}
}

/// <summary>
/// Base for state entry arguments; a state receives it in OnEnter and casts it to its own subclass,
/// as the cooperation attack does with UnitStateArgs_UnitAttack.
/// </summary>
public class UnitStateArgs
{
	public UnitStateArgs()
	{
	}
}
