/*
 * Moves the camera toward a goal point with a damped spring. UpdateGoalPos sets the goal: an
 * offset from a target, or an instant snap when smoothing is off. UpdateState, called by the
 * controller each frame, then integrates velocity and position toward that goal.
 */
using UnityEngine;
using System.Collections;

public class BattleCamState_Focusing : BattleCamState
{
	public bool		_onSmoothFocusing;

	public float	_xOffset			= -10f;
	public float	_yPos				= 10f;
	public float	_zOffset			= -2f;

	public float	_damping			= 1;		// 마찰력
	public float	_mass				= 1.0f;		// 질량
	public float	_springStiffness	= 1;		// 스프링 상수

	private	Vector3	_vVelocity			= Vector3.zero;

	[HideInInspector]
	public Vector3	_goalPos			= Vector3.zero;

	public override void OnEnter(BattleCamStateArgs args = null)
	{
		base.OnEnter(args);
		StartCoroutine(WaitForEnd_Focusing());
	}

	public override void UpdateState()
	{
		float	deltaTime	= Time.deltaTime;
		// Caps the integration step, so a long frame advances the spring by at most
		// ALLOWED_DELTA_TIME.
		deltaTime			= Mathf.Min(deltaTime, BattleCommonDefine.ALLOWED_DELTA_TIME);

		if (_onSmoothFocusing == false)
			return;

		if (ReachedGoalPos() == true)
			return;

		Vector3	disp	= cachedTransform.position - _goalPos;	// 현재 카메라 위치와 목표지점의 차이
		// Spring pull is proportional to displacement, minus drag proportional to velocity. For
		// example, with stiffness 1 and mass 1, a camera at rest 4 units past the goal on X gets
		// an acceleration of -4 on X.
		Vector3	fSpring	= -1 * _springStiffness * disp - _damping * _vVelocity;	// 스프링에 의한 가속도
		Vector3	accel	= fSpring / _mass;
		NSDebug.Log("cam focusing, deltaTime: " + deltaTime.ToString(), LogCat.BATTLE_CAM_FOCUS_TEST);
		// Velocity is updated first, and the new velocity then moves the position, both using the
		// capped deltaTime.
		_vVelocity		+= accel * deltaTime;
		cachedTransform.position	= cachedTransform.position + _vVelocity * deltaTime;
	}

	public bool	ReachedGoalPos()
	{
		// Compares squared distance against a tenth of MIN_DISTANCE, so the actual distance
		// threshold is sqrt(0.1 * MIN_DISTANCE).
		return Vector3.SqrMagnitude(_goalPos - cachedTransform.position) <= BattleCommonDefine.MIN_DISTANCE * 0.1f;
	}

	IEnumerator WaitForEnd_Focusing()
	{
		while (this.enabled == true)
		{
			yield return null;
		}
	}

	// 부드럽게 이동시킬 위치를 설정한다. Update 에서 물리공식을 적용해 이동한다.
	public void UpdateGoalPos(Vector3 newPos)
	{
		// 친구 배치 및 강제 포지션 설정 시에는 부드럽게 이동시키지 않음
		if (_onSmoothFocusing == false)
		{
			cachedTransform.position = newPos;
			_goalPos				 = newPos;
		}
		else
		{
			Vector3		newGoalPos;

			// X and Z follow the target with fixed offsets while Y is pinned to _yPos. For
			// example, target (5, 0, 3) with the default values gives the goal (-5, 10, 1).
			newGoalPos.x	= newPos.x + _xOffset;
			newGoalPos.y	= _yPos;
			newGoalPos.z	= newPos.z + _zOffset;

			_goalPos		= newGoalPos;
		}
	}

	// 위치를 강제로 이동 후 그 위치로 포커싱
	public void SetPositionInstantly(Vector3 newPos)
	{
		cachedTransform.position = newPos;
		_goalPos				 = newPos;
	}

	public override void OnExit()
	{
		base.OnExit();
	}
}
