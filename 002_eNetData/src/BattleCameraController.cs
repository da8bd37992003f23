/*
 * Owns the battle camera's state components and drives them. Init gathers one state component per
 * BattleCamStateId into a list and enters FOCUSING. UpdateCam, called each frame, gives the
 * focusing state a goal from the focused object, the controlled unit or the friend-spawn unit,
 * then runs the current state's UpdateState. The controller also clamps zoom, applies two-finger
 * rotation, and adds zoom, panning and shake components for encounter effects.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleCameraController : BattleObject
{
	[HideInInspector]
	public	BattleObject			_focusedObject;

	bool							_initialized = false;

	/// <summary>
	/// Indexed by (int)BattleCamStateId; InitStates fills it in id order so that each index matches
	/// its id.
	/// </summary>
	List<BattleCamState>			_stateCompList = null;

	private	CameraZoom				_camZoom;
	private	CameraPanning			_camPan;
	[SerializeField]
	private BattleCamStateId		_state;

	public float		_maxZoom = 12.5f;
	public float		_minZoom = 6.5f;

	float						_accAngle;
	Vector3						_eulerAngleSave;

	public BattleCamStateId		state
	{
		get { return _state;  }
		private set { _state = value;  }
	}

	public void Init(Camera camera)
	{
		InitStates();
		// The zoom ceiling comes from battle parameters plus one and replaces the inspector value;
		// _minZoom keeps its field value.
		_maxZoom = BattleParam.Inst._autoBattleCamSetting.zoomOut_max_by_mapSize + 1f;

		_initialized = true;
	}

	// 위치를 강제로 이동 후 그 위치로 포커싱
	public void SetPositionInstantly(Vector3 newPos)
	{
		BattleCamState_Focusing	campState	= _stateCompList[(int)BattleCamStateId.FOCUSING] as BattleCamState_Focusing;
		campState.SetPositionInstantly(newPos);
	}

	public void OnTurnEnter()
	{
	}

	public void UpdateCam()
	{
		// Before Init the state list is null, so this guard makes the method do nothing.
		if (_initialized == false)
			return;

		// PLAY and COLOSSEUM_SPAWN behave the same. _focusedObject takes priority over the turn's
		// controlled unit, and the goal is updated only when that object and its transform exist.
		if (GameManager.Instance._battleLoaded && BattleStateManager.Instance.state == BattleStateId.PLAY)
		{
			BattleObject	attackerObj		= null;

			if (_focusedObject != null)
				attackerObj = _focusedObject;
			else
				attackerObj = TurnManager.Instance.GetControlledUnit();

			BattleCamState_Focusing	focusingState	= _stateCompList[(int)BattleCamStateId.FOCUSING] as BattleCamState_Focusing;
			if (attackerObj != null && attackerObj.cachedTransform != null)
			{
				focusingState.UpdateGoalPos(attackerObj.cachedTransform.position);
			}
		}
		else if (GameManager.Instance._battleLoaded && BattleStateManager.Instance.state == BattleStateId.COLOSSEUM_SPAWN)
		{
			BattleObject	attackerObj		= null;

			if (_focusedObject != null)
				attackerObj = _focusedObject;
			else
				attackerObj = TurnManager.Instance.GetControlledUnit();

			BattleCamState_Focusing	focusingState	= _stateCompList[(int)BattleCamStateId.FOCUSING] as BattleCamState_Focusing;
			if (attackerObj != null && attackerObj.cachedTransform != null)
			{
				focusingState.UpdateGoalPos(attackerObj.cachedTransform.position);
			}
		}
		//-----------------------
		// 친구 배치의 경우, 포커싱 타겟이 있다.
		else if (GameManager.Instance._battleLoaded && BattleStateManager.Instance.state == BattleStateId.FRIEND_SPAWN)
		{
			//	포커싱이 빨리 일어나도록 카메라 TargetFocusing 코드를 수정함.
			//			단, 친구 배치에서만 사용해야함.
			if (_state != BattleCamStateId.FOCUSING)
				ChangeState(BattleCamStateId.FOCUSING);

			// Friend spawn forces the FOCUSING state and takes its target from the spawn state's
			// _cameraFocusingUnit, which is dereferenced without a null check.
			BattleState_FriendSpawn	state			= BattleStateManager.Instance.GetStateComp(BattleStateId.FRIEND_SPAWN) as BattleState_FriendSpawn;
			Unit					focusingUnit	= state._cameraFocusingUnit;

			BattleCamState_Focusing	focusingState	= _stateCompList[(int)BattleCamStateId.FOCUSING] as BattleCamState_Focusing;

			focusingState.UpdateGoalPos(focusingUnit.cachedTransform.position);
		}

		// update camera state
		BattleCamState	curCamState = _stateCompList[(int)_state];
		curCamState.UpdateState();
	}

	public void DoZoom(float delta)
	{
		// Adds delta, then clamps to [_minZoom, _maxZoom]. For example, size 12 plus 2 with a
		// maximum of 12.5 gives 12.5.
		GetComponent<Camera>().orthographicSize += delta;
		GetComponent<Camera>().orthographicSize = Mathf.Min(_maxZoom, GetComponent<Camera>().orthographicSize);
		GetComponent<Camera>().orthographicSize = Mathf.Max(_minZoom, GetComponent<Camera>().orthographicSize);
	}

	public void	DoRotation(Vector3 pos0, Vector3 delta0, Vector3 pos1, Vector3 delta1)
	{
		// The starting angles are saved only while no rotation has accumulated since the last
		// RestoreRotation, so RestoreRotation returns to the angles from before the gesture.
		if (_accAngle == 0)
			_eulerAngleSave = this.transform.eulerAngles;

		// curVector joins the two points. newVector is the separation with each delta subtracted
		// from its own point: (pos0 - delta0) - (pos1 - delta1).
		Vector3		curVector	= pos0 - pos1;
		Vector3		newVector	= curVector - delta0 + delta1;

		// Separations near zero give no stable direction, so they are skipped.
		if (curVector.magnitude < 0.01f || newVector.magnitude < 0.01f)
			return;

		curVector.Normalize();
		newVector.Normalize();

		// The sign of the 2D cross product in XY picks the turn direction, and the unsigned angle
		// is multiplied by five. For example, a 2 degree change yields a 10 degree yaw about world
		// up.
		float		cross_Product = Mathf.Sign(newVector.x *curVector.y - curVector.x * newVector.y);
		float		angle = cross_Product * Vector3.Angle(curVector, newVector) * 5;
		this.transform.eulerAngles = this.transform.eulerAngles + Vector3.up * angle;

		_accAngle	+= angle;
	}

	public void RestoreRotation()
	{
		this.transform.eulerAngles	= _eulerAngleSave;
		_accAngle					= 0f;
	}

	public void StartEncounterCamera(string camSettingId, BattleObject attacker, BattleObject defender, bool isSkill = false)
	{
		// New zoom and panning components are added on every call, and StopEncounterCamera stops
		// only the ones stored last.
		_camZoom		= gameObject.AddComponent<CameraZoom>();
		_camPan			= gameObject.AddComponent<CameraPanning>();

		EncounterCameraSetting	encounterCamSetting		= BattleParam.Inst.GetEncounterCamSetting(camSettingId);
		if (encounterCamSetting == null)
		{
			NSDebug.DebugLogError(string.Format("invalid EncounterCamera setting id: {0}", camSettingId));
			// An unknown id logs an error and falls back to the skill_attack or normal_attack
			// setting, depending on isSkill.
			encounterCamSetting		= BattleParam.Inst.GetEncounterCamSetting((isSkill == true) ? "skill_attack" : "normal_attack");
		}

		NSDebug.Assert(encounterCamSetting != null, "encounterCamSetting != null");

		_camZoom._startZoom = GetComponent<Camera>().orthographicSize;

		_camZoom._endZoom	= encounterCamSetting._zoom_end;
		_camZoom._zoomSpeed	= encounterCamSetting._zoom_speed;
		// Panning reuses the zoom speed, so both effects progress at one rate.
		_camPan._panningSpeed = encounterCamSetting._zoom_speed;

		// BATTLE_CENTER pans to the midpoint of attacker and defender, and TARGET pans to the
		// defender. Any other focus leaves the new component's _endPos at zero.
		if (encounterCamSetting._focus == EncounterCameraFocus.BATTLE_CENTER)
			_camPan._endPos = (attacker.cachedTransform.position + defender.cachedTransform.position) / 2;
		else if (encounterCamSetting._focus == EncounterCameraFocus.TARGET)
			_camPan._endPos = defender.cachedTransform.position;

		// Panning's Play switches this controller to the SCROLL state before it starts lerping.
		_camZoom.Play(this);
		_camPan.Play(this);
	}

	public void StopEncounterCamera()
	{
		if (_camZoom != null)
		{
			_camZoom.Stop();
		}

		if (_camPan != null)
		{
			_camPan.Stop();
		}
	}

	public void Shake(string camShakeId, Unit attacker = null, Unit defender = null)
	{
		// Duration and intensity come from the named setting. The component removes itself once
		// its elapsed time reaches the duration.
		CameraShake	camShake		= gameObject.AddComponent<CameraShake>();
		CameraShakeSetting camShakeSetting = BattleParam.Inst.GetCamShakeSetting(camShakeId);
		camShake._shake_duration = camShakeSetting._shake_duration;
		camShake._shake_intensity = camShakeSetting._shake_intensity;
		camShake.Play(this);
	}

	public void On_UI_TouchUp()
	{
		// Only enabled states receive the touch-up; OnEnter and OnExit tie enablement to the state
		// that ChangeState last entered.
		foreach (BattleCamState campState in _stateCompList)
		{
			if (campState.enabled == true)
				campState.On_UI_TouchUp();
		}
	}

	void InitStates()
	{
		BattleCamState	campState = null;
		_stateCompList = new List<BattleCamState>();

		// Each id from 0 up to MAX needs a matching component on this GameObject, because the
		// result is used without a check.
		for (int i = 0; i < (int)BattleCamStateId.MAX; i++)
		{
			switch (i)
			{
			case (int)BattleCamStateId.FOCUSING:
				campState = this.gameObject.GetComponent<BattleCamState_Focusing>();
				break;

			case (int)BattleCamStateId.SCROLL:
				campState = this.gameObject.GetComponent<BattleCamState_Scroll>();
				break;

			case (int)BattleCamStateId.ZOOM:
				campState = this.gameObject.GetComponent<BattleCamState_Zoom>();
				break;

			case (int)BattleCamStateId.IDLE:
				campState = this.gameObject.GetComponent<BattleCamState_Idle>();
				break;
			}

			_stateCompList.Add(campState);
			// States start disabled and are bound to this controller with their id before any of
			// them is entered.
			campState.enabled = false;
			campState.Init(this, (BattleCamStateId)i);
		}

		// Enters FOCUSING; if _state is NONE at this point, no state is exited first.
		ChangeState(BattleCamStateId.FOCUSING);
	}

	public void ChangeState(BattleCamStateId newStateId, BattleCamStateArgs args = null)
	{
		// The new id is stored before OnExit and OnEnter run, so the state property already
		// reports the new state inside those callbacks. Changing to the current state exits it and
		// then re-enters it.
		BattleCamStateId	oldState	= _state;
		_state						= newStateId;

		BattleCamState	oldCampState = null;
		if (oldState != BattleCamStateId.NONE)
		{
			oldCampState = _stateCompList[(int)oldState];
			oldCampState.OnExit();
		}

		BattleCamState	newCampState = _stateCompList[(int)_state];
		newCampState.OnEnter(args);
	}

	/// <summary>
	/// Plain index lookup by id; an id outside the list range throws.
	/// </summary>
	public BattleCamState GetStateComp(BattleCamStateId stateId)
	{
		return _stateCompList[(int)stateId];
	}
}
