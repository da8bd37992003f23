/*
 * Drag-scrolls the battle camera. OnEnter reads a scroll args payload and resets direction, speed
 * and acceleration. Each UpdateState, unless input is blocked, moves the main camera by the mouse
 * delta, clamps it to the map bounds and decays the speed value. Releasing the button ends the
 * scroll one frame later through a coroutine.
 */
using UnityEngine;
using System.Collections;

public class BattleCamStateArgs_Scroll : BattleCamStateArgs
{
	public Vector2	_deltaVector;

	public BattleCamStateArgs_Scroll(Vector2 deltaVector)
	{
		_deltaVector = deltaVector;
	}
}

public class BattleCamState_Scroll : BattleCamState
{
	public const int			SCROLL			= 0;
	public const int			END				= 2;

	public Transform			_scrollBaseTransform;

	public float				_scrollSpeed	= 1.0f;
	public float				_endForce		= 100.0f;

	private BattleCamStateArgs_Scroll		_scrollArgs;

	[SerializeField]
	private int					_state;
	[SerializeField]
	private float				_curAccel;
	[SerializeField]
	private float				_curSpeed;
	private Vector2				_directionVector;	// 현재 스크롤 중인 방향을 기억

	public float				_initSpeed		= 10.0f;

	bool						_flickStart;

	public int					state
	{
		get { return _state; }
	}

	public float curSpeed
	{
		get { return _curSpeed; }
		private set { _curSpeed = value; }
	}

	public override void OnEnter(BattleCamStateArgs args = null)
	{
		base.OnEnter(args);

		_flickStart = false;

		// Callers must pass BattleCamStateArgs_Scroll, because _deltaVector is read from the cast
		// result straight away.
		_scrollArgs = _args as BattleCamStateArgs_Scroll;
		NSDebug.Log("[OnEnger] cam scroll state", LogCat.BATTLE_INPUT_TEST);
		StartScroll(_scrollArgs._deltaVector);
	}

	public void StartScroll(Vector2 deltaVector)
	{
		_directionVector	= deltaVector.normalized;
		_state				= SCROLL;
		_curAccel			= 0.0f;
		_curSpeed			= _initSpeed;
	}

	public override void UpdateState()
	{
		if ((SinglePlayScriptManager.Inst != null))
		{

			if (SinglePlayScriptManager.Inst._allTileLocked)
			{
				return;
			}
		}

		if (BattleStateManager.Instance.state == BattleStateId.INIT)
		{
			return;
		}

		if (BattleInputManager.Inst.Is_Doing_UI_Input() == true)
		{
			NSDebug.Log("return by ui touch", LogCat.BATTLE_INPUT_TEST);
			return;
		}

		// With two or more touches the frame does nothing: the camera does not move and speed does
		// not decay.
		if (Input.touches.Length >= 2)
			return;

		CheckFlick();

		// 가속도도 구하고
		CalcAccel();

		// 스피드도 계산해 준다.
		CalcSpeed();
	}

	void CheckFlick()
	{
		if (Input.GetMouseButton(0))
		{
			// The first held frame only arms the drag, so the axis delta of the press frame itself
			// is never applied.
			if (_flickStart == false)
			{
				_flickStart	= true;
				NSDebug.Log("[CAM DRAG] _flickStart == false", LogCat.DRAG_TEST);
				return;
			}

			NSDebug.Log("[CheckFlick] cam scroll state", LogCat.BATTLE_INPUT_TEST);

			Camera	camera	= GameManager.Instance._battleMainCam;

			float	deltaX	= Input.GetAxis("Mouse X");
			float	deltaY	= Input.GetAxis("Mouse Y");
			// Mouse deltas are negated and mapped onto the XZ plane, so the camera moves opposite
			// to the drag. They are then rotated into world space by _scrollBaseTransform.
			Vector3	delta	= new Vector3(-deltaX, 0, -deltaY);

			delta			= _scrollBaseTransform.TransformDirection(delta * _scrollSpeed);

			camera.transform.Translate(delta, Space.World);

			TiledMapJson	tilemapJson	= BattleMapLoader.Instance.Get_Main_TiledMapJson();
			float			mapWidth	= (tilemapJson.width * tilemapJson.tilewidth) * BattleCommonDefine.TILEMAP_POS_RATIO;
			// The height gets five extra tile rows of margin. For example, a 20x30 map of 64-unit
			// tiles with ratio r gives width 1280r and height 2240r.
			float			mapHeight	= ((tilemapJson.height + 5) * tilemapJson.tileheight) * BattleCommonDefine.TILEMAP_POS_RATIO;

			Vector3		cameraPos	= camera.transform.position;
			// X is clamped to [0, mapWidth] and Z to [-mapHeight, 0], because the map extends
			// along negative Z.
			cameraPos.x				= Mathf.Max(0, cameraPos.x);
			cameraPos.x				= Mathf.Min(mapWidth, cameraPos.x);
			cameraPos.z				= Mathf.Min(0, cameraPos.z);
			cameraPos.z				= Mathf.Max(-1 * mapHeight, cameraPos.z);

			camera.transform.position	= cameraPos;
		}

		if (Input.GetMouseButtonUp(0))
		{
			_flickStart	= false;
			this.EndScroll();
		}
	}

	/// <summary>
	/// Clears the drag arm, so the next held frame starts a fresh drag instead of applying a delta.
	/// </summary>
	public override void On_UI_TouchUp()
	{
		_flickStart	= false;
	}

	void CalcAccel()
	{
		// Acceleration falls by _endForce per second and is floored at -1000. With the default
		// 100, it reaches the floor after 10 seconds in this state.
		_curAccel	+= Time.deltaTime * (-1 * _endForce);
		_curAccel	= Mathf.Max(_curAccel, -1000);
	}

	void CalcSpeed()
	{
		_curSpeed	+= Time.deltaTime * _curAccel;
		// Speed starts at _initSpeed and is floored at zero, so it never reverses.
		_curSpeed	= Mathf.Max(_curSpeed, 0);
	}

	/// <summary>
	/// Moves along _directionVector in _scrollBaseTransform's local X and Z by speed times
	/// deltaTime.
	/// </summary>
	void UpdateCamTransform()
	{
		// 정해진 스피드와 방향으로 카메라를 움직인다.
		cachedTransform.Translate(	(Time.deltaTime * _directionVector.x) * _curSpeed, 0, (Time.deltaTime * _directionVector.y) * _curSpeed, _scrollBaseTransform);
	}

	public void EndScroll()
	{
		StartCoroutine(_EndScroll());
	}

	/// <summary>
	/// The one-frame wait defers setting END and resetting acceleration until the next frame.
	/// </summary>
	IEnumerator _EndScroll()
	{
		yield return null;

		_state	= END;
		_curAccel	= 0;
	}

	public override void OnExit()
	{
		base.OnExit();
	}
}
