/*
 * Drives every Animator under a unit through bool parameters. Init pairs clip names with bool
 * parameter names, attaches a UnitModel to each Animator and caches the parameter names the
 * controllers declare. It then enables the Animators one interval apart and, when a GameManager
 * exists, starts a loop that plays idle02 at random moments while the first Animator idles. Every
 * parameter write goes through SetParameterAsync, which reaches Animator i after i intervals and
 * skips names that no controller declares. ChangeAnim sets a bool, waits until the first Animator
 * has entered and nearly finished the state, then clears the bool and waits for the state to end.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UnitAnimation_Generic : UnitAnimation
{
	[HideInInspector]
	public Dictionary<string, string> _animTable;
	
	/// <summary>
	/// Entry i is paired with entry i of the bool list in Init, so the two lists must keep the same
	/// length and order. PlayAnim's final branch looks names up through this pairing, so a name
	/// that is not listed here throws KeyNotFoundException.
	/// </summary>
	[HideInInspector]
	public string[] _animList = new string[] {"att", "skill", "skill2", "Sskill1", "Sskill2", "idle02", "run", "dead", "damage", "cast"};

	[HideInInspector]
	public Animator[] anim;

	public override void Init(UnitBase unit, UnitInfo unitInfo)
	{
		base.Init(unit, unitInfo);
		
		_animTable = new Dictionary<string, string>();
		
		string[] boolList = new string[] {"IsAtt", "IsSkill", "IsSkill2", "IsSSkill1", "IsSSkill2", "IsIdle2", "IsRun", "IsDead", "IsDamage", "IsCast"};
		NSDebug.Assert(_animList.Length == boolList.Length, string.Empty);
			
		for ( int i = 0; i < _animList.Length; i++ )
		{
			_animTable.Add(_animList[i], boolList[i]);
		}
		
		// Animator
		UnitModel unitModel;
		// The array index becomes the UnitModel index, and only the model with index 0 reacts to
		// gameplay animation events.
		anim = GetComponentsInChildren<Animator>();
		
		for ( int i = 0; i < anim.Length; i++ )
		{
			unitModel = anim[i].gameObject.AddComponent<UnitModel>();
			unitModel.Init(unit, i);

			if ( unit is Unit )
			{
				(unit as Unit)._unitModelCompList.Add(unitModel);
			}
		}
		
		// The cache must be filled before any parameter write, because existAnimParameter drops
		// names it does not contain.
		setAnimParameters();

		StartCoroutine(StartIdleAnim());
		
		// The idle02 loop only runs inside a game session. Without a GameManager, only the
		// staggered enable takes place.
		if ( GameManager.Instance != null )
		{
			StartCoroutine(StartIdle02Anim());
		}
		
	}
	
	void setAnimParameters()
	{
		for ( int i = 0; i < anim.Length; i++ )
		{				
			AnimatorControllerParameter[] aCP = anim[i].parameters;
			foreach( AnimatorControllerParameter acp in aCP )
			{
				string name = acp.name;
				if ( !_animParameters.Contains(name) ) _animParameters.Add(name);
			}
		}
	}
	
	/// <summary>
	/// Holds the union of parameter names across all Animators, each name stored once.
	/// </summary>
	HashSet<string> _animParameters = new HashSet<string>();
	
	bool existAnimParameter(string paramName)
	{
		return _animParameters.Contains(paramName);			
	}
	
	IEnumerator StartIdleAnim()
	{
		// 동일유닛 요청으로 만들어진 애니 싱크 유도 인터벌
		float randomSec = BattleCommonDefine.UNIT_MEMBER_ANIM_INTERVAL;
		for ( int i = 0; i < anim.Length; i++ )
		{
			// Animator 0 starts at once and Animator i starts after i intervals. With three
			// Animators and interval t, they start at 0, t and 2t.
			if ( i > 0 ) yield return new WaitForSeconds(randomSec);
			anim[i].enabled = true;
		}
	}
	
	IEnumerator StartIdle02Anim()
	{
		float elapsed = 0.0f;

		float random = GetIntervalIdle02Time();
		// Only layer 0 of the first Animator is checked. The loop ends only when the debug flag
		// off_Idle02Anim is set.
		while ( !BattleDebugSetting.Instance.off_Idle02Anim )
		{
			Animator animator = anim[0];
			AnimatorStateInfo stateInfo = animator.GetCurrentAnimatorStateInfo(0);
			// The timer counts only idle frames that are not in a transition. With random = 25,
			// idle02 fires after 25 seconds of such frames and a new interval is drawn.
			if ( stateInfo.IsName("Base Layer.idle") && !anim[0].IsInTransition(0) )
			{
				elapsed += Time.deltaTime;
				
				if ( elapsed > random )
				{
					elapsed = 0.0f;
					random = GetIntervalIdle02Time();
					
					StartCoroutine( ChangeAnim("IsIdle2", "idle02") );
				}
			}

			// Leaving idle partway through the count resets the timer, so the wait restarts from
			// zero with a fresh interval.
			if ( elapsed > 0.0f && !stateInfo.IsName("Base Layer.idle") )
			{
				elapsed = 0.0f;
				random = GetIntervalIdle02Time();
			}
			
			yield return null;
		}
	}
	
	float GetIntervalIdle02Time()
	{
		// Returns a float between 10 and 40 seconds.
		return UnityEngine.Random.Range(10.0f, 40.0f);
	}
	
	void SetParamter(string param, bool set)
	{
		// Returns immediately. Each call runs its own coroutine, so the value reaches later
		// Animators over the following intervals.
		StartCoroutine(SetParameterAsync(param, set));
	}
	
	IEnumerator SetParameterAsync(string param, bool set)
	{
		// 동기화 문제를 해결한 임시 방편
		float randomSec = BattleCommonDefine.UNIT_MEMBER_ANIM_INTERVAL;
		for ( int i = 0; i < anim.Length; i++ )
		{
			if ( i > 0 ) yield return new WaitForSeconds(randomSec);

			// A name that no controller declares is skipped silently on every Animator.
			if ( existAnimParameter(param) ) anim[i].SetBool(param, set);
		}
	}
	
	protected override void ChangeRunAnim()
	{
		// Clears every bool in the table before raising IsRun.
		ResetAnim();
		SetParamter("IsRun", true);
		SetParamter("IsAtt", false);
	}
	
	protected override void ChangeDeadAnim()
	{
		SetParamter("IsDead", true);
	}

	void ResetAnim()
	{
		foreach( KeyValuePair<string, string> pair in _animTable )
		{
			SetParamter(pair.Value, false);
		}
	}

	IEnumerator ChangeAnim(string paramName, string animName)
	{
		SetParamter(paramName, true);
		
		float elapsed = 0.0f;
		string animNameFull = string.Empty;

		AnimatorStateInfo stateInfo;
		
		// Phase one: yields each frame until the first Animator is actually in the requested
		// state.
		while( true )
		{
			stateInfo = anim[0].GetCurrentAnimatorStateInfo(0);

			animNameFull = string.Format("Base Layer.{0}", animName);
			if ( stateInfo.IsName(animNameFull) )
			{
				break;
			}
			else
			{
				yield return null;
			}
		}
		
		// Phase two: stops once IsTransitionAvaliable accepts the play progress, or at once if the
		// state has already been left.
		while( true )
		{
			elapsed += Time.deltaTime;
			
			stateInfo = anim[0].GetCurrentAnimatorStateInfo(0);

			animNameFull = string.Format("Base Layer.{0}", animName);
			if ( stateInfo.IsName(animNameFull) )
			{
				if ( IsTransitionAvaliable(stateInfo) )
				{
					break;
				}
			}
			// 너무 급하게 필드를 나갈 경우
			else
			{
				break;
			}
			
			yield return null;
		}

		// The bool is lowered only after phase two, so the Animator can leave the state but does
		// not loop back into it.
		SetParamter(paramName, false);

		// Phase three: the coroutine ends only after the first Animator has left the state.
		while( true )
		{
			stateInfo = anim[0].GetCurrentAnimatorStateInfo(0);

			animNameFull = string.Format("Base Layer.{0}", animName);
			if ( stateInfo.IsName(animNameFull) )
			{
				yield return null;
			}
			else
			{
				break;
			}	
		}
	}
	
	/// <summary>
	/// resetAnim clears all bools first. "run" also starts the unit's move sound, and "dead" sets
	/// IsDead without clearing the other bools.
	/// </summary>
	public override void PlayAnim(string animName, bool resetAnim = false)
	{
		if ( resetAnim )
		{
			ResetAnim();
		}
		
		if ( animName == "run" )
		{
			string moveSE = _unitInfo.MoveSoundID;
			SoundManager.Instance.PlayEffectSound(moveSE, false);

			ChangeRunAnim();
		}
		else if ( animName == "dead" )
		{
			ChangeDeadAnim();
		}
		else
		{
			StartCoroutine(ChangeAnim(_animTable[animName], animName));
		}		
	}
	
	/// <summary>
	/// Only "run" is handled: it stops the move sound and lowers IsRun. Any other name does
	/// nothing.
	/// </summary>
	public override void StopAnim(string animName)
	{
		if ( animName == "run" )
		{
			string moveSE = _unitInfo.MoveSoundID;
			SoundManager.Instance.StopEffectSound(moveSE);
				
			SetParamter("IsRun", false);
		}
	}

	public void ReturnToIdle()
	{
		// The bool clears arrive staggered, while every Animator cross-fades to idle in the same
		// frame.
		ResetAnim();
		for ( int i = 0; i < anim.Length; i++ )
		{
			anim[i].CrossFade("idle", 0.3f);
		}
	}
	
	// 다음 애니로 전이 가능여부
	// normailzedTime 비교해서 다음 애니로 전이할 것을 추천
	bool IsTransitionAvaliable(AnimatorStateInfo stateInfo)
	{
		// The threshold is 0.95 at timeScale 1 or below, 0.7 up to 1.5, 0.5 below 4, and 0.1 from
		// 4 up. At timeScale 2, for example, the state is released once it is half played.
		float normalizedTime = 0.95f;
		
		float timeScale = Time.timeScale;
		if ( 1.0f < timeScale && timeScale <= 1.5f )
		{
			normalizedTime = 0.7f;
		}
		else if ( 1.5f < timeScale && timeScale < 4.0f )
		{
			normalizedTime = 0.5f;
		}
		else if ( 4.0f <= timeScale )
		{
			normalizedTime = 0.1f;
		}
		
		return stateInfo.normalizedTime > normalizedTime;
	}
	
	/// <summary>
	/// Logs the name and length of each clip in the first Animator's controller.
	/// </summary>
	public void test()
	{
		AnimationClip[] animClipList = anim[0].runtimeAnimatorController.animationClips;
		
		foreach (AnimationClip animClip in animClipList)
		{
			NSDebug.DebugLog(string.Format("{0} {1}", animClip.name, animClip.length));
		}
	}
}
