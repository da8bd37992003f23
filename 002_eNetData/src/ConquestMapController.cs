/*
 * Drives the conquest world map. Each frame it advances the map mover and the tile manager, then
 * runs either a two-finger pinch zoom or a one-finger drag, unless UI is under the pointer, the
 * map is auto-moving or a tile press is pending. Taps arrive through the map mouse callbacks. A
 * press records the tile in _pressedTileInfo, a drag drops that record once the finger leaves the
 * tile or time runs out, and a release opens the tile only if the same tile is still under the
 * finger. Opening a tile selects it through the tile manager and shows the area info popup. Battle
 * results play as coroutines that wait for valid tiles, center the map on the area, then show a
 * reusable particle effect with timed sounds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ns;


/// <summary>
/// Receives the map's press, drag and release callbacks through ConquestMapMouseHandler once Start
/// registers it.
/// </summary>
public class ConquestMapController : MonoBehaviour, ConquestMapMouseHandler
{
	public GameObject _areaList = null;
	public GameObject _areaLeftTop = null;
	public GameObject _areaEffectRoot = null;

	public SpriteRenderer _mapImage = null;


	/// <summary>
	/// Owns the area tiles. Lookups by id, by column and row, and by world point all go through it,
	/// and its IsValid flag makes the coroutines wait until tiles exist.
	/// </summary>
	private ConquestAreaTileManager _tileManager = new ConquestAreaTileManager();
	private ConquestMissionIndicator _missionIndicator = new ConquestMissionIndicator();

	/// <summary>
	/// Holds the tile touched on press together with the press point. While it is set, Update
	/// suppresses both zoom and drag.
	/// </summary>
	private PressedAreaTileInfo _pressedTileInfo = null;

	/// <summary>
	/// The three effect instances are created on first use by LoadEffect and reused for later
	/// results. They stay under _areaEffectRoot and are deactivated after playing.
	/// </summary>
	private GameObject _fxBattleWin = null;
	private GameObject _fxBattleLose = null;
	private GameObject _fxBattleLost_LastAttack = null;

	private WorldMap_Zoom _mapZoom = null;
	private WorldMap_Drag _mapDrag = null;
	private WorldMap_Mover _mapMove = null;

	/// <summary>
	/// The helpers are built here so they exist before Start registers the handler and before the
	/// first Update; each one wraps this object and the map sprite.
	/// </summary>
	private void Awake()
	{
		_pressedTileInfo = new PressedAreaTileInfo();

		_mapDrag = new WorldMap_Drag(gameObject, _mapImage);

		_mapZoom = new WorldMap_Zoom(gameObject, _mapImage);

		_mapMove = new WorldMap_Mover(gameObject, _mapImage);
	}

	private void Start ()
	{
		// Taps on the map sprite reach the map_OnMouse callbacks only after this registration, and
		// the sprite must carry ConquestMapMouseEvent.
		_mapImage.GetComponent<ConquestMapMouseEvent>().SetMouseHandler(this);
	}

	private void Update ()
	{
		// When the tutorial's area-touch step reports finished, the hovered NGUI object is cleared
		// and tile 207 is opened as if tapped. The NGUI hit check inside OnClickTile still
		// applies.
		if(Tutorial.IsTouchActionFinished(TutorialAction.eEventTouchType.Conquest_AreaTouch, false, true))
		{ 
			UICamera.hoveredObject = null;
			ConquestAreaTile tempTile = _tileManager.GetTile(207); 
			OnClickTile(tempTile, true);
		}

		// If any helper is missing, the rest of the frame is skipped, including the tile updates.
		if(_mapMove == null || _mapZoom == null || _mapDrag == null || _tileManager == null || _pressedTileInfo == null) return;
		_mapMove.Update();

		_tileManager.Update();

		// While UI is hit, the map is auto-moving or a tile press is pending, pinch state is reset
		// and any drag is ended, so neither gesture resumes from stale data.
		if(NGUIUtils.IsHit() || _mapMove.IsMoving || _pressedTileInfo.IsExist()) 
		{ 
			_mapZoom.Clear();

			if(_mapDrag.IsDragging()) _mapDrag.EndDragMap();

			return;
		}

		bool	isZoom	= false;
		float	length	= 0;
		// A pinch needs the first two touches both to have just begun or moved. Stationary or
		// ending fingers fall through to the drag path.
		if( Input.touchCount > 1 ) 
		{
			Touch t0 = Input.GetTouch( 0 );
			Touch t1 = Input.GetTouch( 1 );
			if( (t0.phase == TouchPhase.Began || t0.phase == TouchPhase.Moved) &&
				(t1.phase == TouchPhase.Began || t1.phase == TouchPhase.Moved) )
			{
				// For example, fingers at (100,200) and (400,600) give a length of 500, which is
				// passed to Zoom as a raw screen distance.
				length = Mathf.Abs( Vector2.Distance(t0.position, t1.position) ); 
				isZoom = true;
			}
		}

		if(isZoom)
		{
			_mapZoom.Zoom(length);
		}
		else
		{
			_mapDrag.Update();
		}
	}
	//------------------------------------------------------------------------------
	/// <summary>
	/// name으로 지정되는 이펙트를 Load
	/// 인스턴스가 생성 된 다음 비활성화 시킨 상태를 리턴하므로 활성은 별도로 시켜주어야 함
	/// </summary>
	/// <param name="name">Name.</param>
	public GameObject LoadEffect(string name)
	{
		// Returns null for an empty name, for a prefab missing from the effect bundle, or for a
		// failed instantiate, so callers must check the result.
		if(string.IsNullOrEmpty(name)) return null;

		GameObject prefab = BundleManager.Inst.Load( "bd_effect.unity3d", name, typeof(GameObject) ) as GameObject; 
			
		if(prefab == null) return null;

		GameObject go = GameObject.Instantiate(prefab) as GameObject;

		if(go == null) return null;

		// Callers later overwrite x and y with the tile's position but keep the z this leaves.
		go.transform.localPosition  = Vector3.zero; 
		go.transform.localScale 	= Vector3.one;

		go.SetActive(false);

		return go;
	}

	public void BuildMap ()
	{
		if(_mapImage == null ) return;

		// The tile prefab comes from Resources, not from the effect bundle. Without _mapImage no
		// tiles are built.
		GameObject prefab = Resources.Load("Prefabs/scConquest/ConquestAreaTile") as GameObject;
		_tileManager.Build(this, prefab, _areaList, _areaLeftTop);
	}

	public void RefreshMap ()
	{
		_tileManager.RefreshAll();
	}

	/// <summary>
	/// Converts the first touch to world x and y through the main camera. With no touches, the
	/// screen point (0,0) is converted, and the mouse position is never read.
	/// </summary>
	private void GetMouseWorldPos(out float x, out float y)
	{
		x = 0; y = 0;

		float mx = 0; float my = 0;
		if (Input.touchCount >= 1) 
		{
			mx = Input.GetTouch(0).position.x;
			my = Input.GetTouch(0).position.y;
		}

		Vector3 vPos = Camera.main.ScreenToWorldPoint(new Vector3(mx, my, 0));
		x = vPos.x;
		y = vPos.y;
	}

	/// <summary>
	/// An area already in the player's territory opens like a tap. Otherwise the mission indicator
	/// marks the tile and the map scrolls to it without a popup.
	/// </summary>
	public void openAreaInfoByConquesMission(int areaId) {
		ConquestAreaTile tile =  _tileManager.GetTile(areaId);
		if(Single<GameInfo>.Instance.Conquest.Territory.CheckTerritory(areaId)) {
			OnClickTile(tile, false);
		} else {
			_missionIndicator.set(tile);
			MoveToCenter(areaId);
		}
	}

	/// <summary>
	/// Passing checkNguiHit as false opens the tile even with UI under the pointer. Null tiles,
	/// empty tiles, tiles without info and multi-touch events are ignored.
	/// </summary>
	public void OnClickTile (ConquestAreaTile tile, bool checkNguiHit = true)
	{
		if( null == tile ) return;

		if(checkNguiHit && NGUIUtils.IsHit()) return;

		if(tile.Data == null || tile.Data.IsEmpty()) return;

		ConquestMapAreaInfo info = tile.Data.Info;
		if(info == null) return;

		// 2021. Multi touch counts more than 2 when event occurs.
		if( Input.touchCount > 1 ) return;
		
		SoundManager.Instance.PlayEffectSound("map_button", false);
		
		//-----------------------------------------------
		// 정보창을 표시할 수 있는 상황을 확인
		bool	isOpenInfo = false;

		// At or above the area's limit_level, the popup opens only if SelectArea accepts the tile.
		// Below it, the selection is cleared and the popup still opens; for example, a level 9
		// user tapping a limit 10 area sees the info with nothing selected.
		if(Single<GameInfo>.Instance.User.Level >= info.limit_level)
		{
			if(_tileManager.SelectArea(tile)) isOpenInfo = true;
		}
		else
		{
			_tileManager.DeselectArea();
			isOpenInfo = true;	// 오픈할수 없는 레벨일때에도 클릭 사운드와 함께 표시
		}

		if(isOpenInfo)
		{
			ConquestAreaInfoUI popup = UIManager.Instance.OpenPopup(eUI.ConquestAreaInfo, false) as ConquestAreaInfoUI;
			if(popup != null)
			{
				popup.Setup(info, _tileManager);
			}
		}

		// The mission indicator is cleared on every click that gets this far, whether or not the
		// popup opened.
		_missionIndicator.clear();
	}

	/// <summary>
	/// Polls every 0.2 s until tiles are valid, centers on the area and waits for the move to
	/// finish, then plays the win or loss effect. If the tile, the effect or _areaEffectRoot is
	/// missing, no effect plays, but onEnd still runs.
	/// </summary>
	public IEnumerator ConquestBattleResult(int areaID, bool isWin, bool isLastAttackArea, GameCallback_Void onEnd)
	{
		//타일정보가 아직 완성 되지 않았을수 있으니 대기
		while(!_tileManager.IsValid) 
		{
			yield return new WaitForSeconds(0.2f);
		}

		//미션영역으로 중앙이동
		MoveToCenter(areaID);
		while(_mapMove.IsMoving) yield return null;

		ConquestAreaTile tile = _tileManager.GetTile(areaID);

		//--------------------------------------------------------
		// 공성전 결과 효과 연출 시작
		// 승리한 경우
		if(isWin)
		{
			if(_fxBattleWin == null) 
			{
				_fxBattleWin = LoadEffect("wd_hexa_victory_flag");
			}

			//해당 지형에 위치시키기
			if(_fxBattleWin != null && tile != null && _areaEffectRoot != null)
			{
				float x = tile.transform.position.x;
				float y = tile.transform.position.y;
				// Only x and y come from the tile; z keeps the effect's own value.
				float z = _fxBattleWin.transform.position.z;

				_fxBattleWin.transform.parent = _areaEffectRoot.transform;
				_fxBattleWin.transform.position = new Vector3(x, y, z);

				//한번 끄고 켜 주는 행동을 해 줘야 이펙트가 시작 됨
				_fxBattleWin.gameObject.SetActive(false);
				_fxBattleWin.gameObject.SetActive(true);
				_fxBattleWin.GetComponent<ParticleSystem>().Play();

				//이펙트 붙는 곳 모두 레이어 강제 수정
				UIUtils.ChangeLayersRecursively( _fxBattleWin.transform, "Default" );

				// The victory sound starts 1.3 s into the effect, and the effect is hidden 2.5 s
				// after that, 3.8 s in total.
				yield return new WaitForSeconds(1.3f);

				SoundManager.Instance.PlayEffectSound("victory", false);

				yield return new WaitForSeconds(2.5f);

				_fxBattleWin.gameObject.SetActive(false);				
			}
		}		
		// 패배한 경우
		else
		{
			GameObject fx = null;

			//소리가 연출과 일치시키도록 딜레이 후 재생
			float soundDelay = 0;

			//패배가 확정되는 공격은 하이라이트
			if(isLastAttackArea) 
			{
				// The last-attack effect delays its sound by 1.05 s, while the ordinary defeat
				// plays its sound at once. In both cases the effect is hidden 2.5 s after the
				// sound.
				soundDelay = 1.05f;

				if(_fxBattleLost_LastAttack == null) 
				{
					_fxBattleLost_LastAttack = LoadEffect("wd_hexa_atk_flag");
				}
				fx = _fxBattleLost_LastAttack;
			}
			else
			{
				soundDelay = 0;

				if(_fxBattleLose == null) 
				{
					_fxBattleLose = LoadEffect("wd_hexa_defeat");
				}
				fx = _fxBattleLose;
			}

			//해당 지형에 위치시키기
			if(fx != null && tile != null && _areaEffectRoot != null)
			{
				float x = tile.transform.position.x;
				float y = tile.transform.position.y;
				float z = fx.transform.position.z;

				fx.transform.parent = _areaEffectRoot.transform;
				
				fx.transform.position = new Vector3(x, y, z);

				//한번 끄고 켜 주는 행동을 해 줘야 이펙트가 시작 됨
				fx.gameObject.SetActive(false);
				fx.gameObject.SetActive(true);
				fx.GetComponent<ParticleSystem>().Play();

				//이펙트 붙는 곳 모두 레이어 강제 수정
				UIUtils.ChangeLayersRecursively( fx.transform, "Default" );

				if(soundDelay > 0) 
				{
					yield return new WaitForSeconds(soundDelay);
				}
				
				SoundManager.Instance.PlayEffectSound("boom_lose", false);

				yield return new WaitForSeconds(2.5f);

				fx.gameObject.SetActive(false);
			}
		}
			
		// 공성전 결과 효과 연출 끝
		//--------------------------------------------------------
		if(onEnd != null)
		{
			onEnd();
		}
	}

	// 실시간 점령전맵 데이터 갱신정지/재시작
	public void SetAreaRealtimeUpdate(bool update)
	{
		_tileManager.RealtimeUpdate = update;
	}

	/// <summary>
	/// 아무런 지역이 선택되어 있지 않은 상태로 만들기.
	/// </summary>
	public void ClearSelectedArea()
	{
		_tileManager.ClearActiveTiles();
	}

	public void AttackArea(ConquestAreaTile tile)
	{
	}

	public void AttackRevengeArea(ConquestAreaTile tile)
	{
	}

	/// <summary>
	/// Refreshes one tile's UI, found by column and row or by area id. Unknown positions or ids are
	/// ignored.
	/// </summary>
	public void UpdateArea(int col, int row) 
	{
		ConquestAreaTile tile = _tileManager.GetTile(col, row);
		if(null != tile) tile.RefreshUI(_tileManager);
	}

	public void UpdateArea(int areaID)
	{		
		ConquestAreaTile tile = _tileManager.GetTile(areaID);
		if(null != tile) tile.RefreshUI(_tileManager);
	}

	public void InactiveDatas(int areaID)
	{		
		ConquestAreaTile tile = _tileManager.GetTile(areaID);
		if(null != tile) tile.inactiveDatas();
	}

	public void UpdateTerritory()
	{
	}

	public void StartAttackEffect(int mapColumn, int mapRow)
	{
	}

	public void StartExplosionEffect(int col, int row)
	{
	}

	public void ShowCastleIndicator()
	{		
	}
	
	public void ShowCivilizationBanner(string msg)
	{
	}

	/// <summary>
	/// Waits one frame at a time for valid tiles, then centers on the area and passes the delegate
	/// on to the mover.
	/// </summary>
	public IEnumerator MoveToCenter_Coroutine(int areaID, WorldMap_Mover_Delegate dele = null) 
	{
		while(!_tileManager.IsValid) yield return null;
		
		MoveToCenter(areaID, dele);
	}

	public void MoveToCenter(int areaID, WorldMap_Mover_Delegate dele = null)
	{
		ConquestAreaTile tile = _tileManager.GetTile(areaID);
		if(null != tile)
		{
			float scale = Single<Config>.Instance.ConquestMapScale;
			// The tile's offset from the map root is scaled by ConquestMapScale and negated, so
			// the map shifts opposite to that offset. For example, a tile 3 units right at scale 2
			// moves the map by -6 over 0.5 s.
			float x = ( tile.transform.position.x - transform.position.x ) * scale;
			float y = ( tile.transform.position.y - transform.position.y ) * scale;
			
			_mapMove.Move(-x, -y, 0.5f, dele);
		}
	}

	/// <summary>
	/// Every press first clears the previous pending tap. A press over UI, with more than one
	/// touch, or outside every tile leaves it empty, so the release is then handled as a non-tile
	/// tap.
	/// </summary>
	public void map_OnMouseDown(GameObject map)
	{
		_pressedTileInfo.Clear();

		if(NGUIUtils.IsHit()) return;

		// 2021. Multi touch counts more than 2 when event occurs.
		if( Input.touchCount > 1 ) return;


		float x = 0, y = 0;
		GetMouseWorldPos(out x, out y);
			
		ConquestAreaTile tile = _tileManager.GetBoundedTile(x, y);
		if(tile == null) return;

		_pressedTileInfo.Setup(tile, x, y);
	}

	public void map_OnMouseDrag(GameObject map) 
	{
		if(NGUIUtils.IsHit() || _mapMove.IsMoving) return;

		if(_pressedTileInfo.IsExist())
		{
			// 2021. Multi touch counts more than 2 when event occurs.
			if( Input.touchCount > 1 )  
			{
				_pressedTileInfo.Clear();
			}
			else
			{
				float x = 0, y = 0;
				GetMouseWorldPos(out x, out y);

				//손가락이 지역타일 범위를 벗어났으면 드래그로 간주 한다. ( 탭 선택 무효화 처리)
				if(_pressedTileInfo.InBoundDistance(x, y) && _pressedTileInfo.IsOutOfTime() == false)
				{
					return;
				}

				_pressedTileInfo.Clear();
			}
		}

		bool isDragAble = true;
		// A drag starts only with exactly one touch and only if none is running, so repeated drag
		// events do not restart it.
		if(Input.touchCount != 1) 
		{
			if(_mapDrag.IsDragging()) _mapDrag.EndDragMap();
			isDragAble = false;
		}

		//동시에 드래깅 되지 않도록, 드래그 상태 체크
		if(isDragAble && _mapDrag.IsDragging() == false)
		{
			_mapDrag.BeginDragMap();	
		}
	}
	
    public void map_OnMouseUp(GameObject map)
	{ 
		// A tap opens the tile only if the release lands on the pressed tile and the map is
		// neither auto-moving nor dragging. A release with no pending tile, no UI hit and a still
		// map clears the active tiles instead.
		if( _pressedTileInfo.GetTile() != null)
		{
			float x = 0, y = 0;
			GetMouseWorldPos(out x, out y);

			//동일한 지역을 눌렀는지 확인한다 
			//그리고, 맵 이동중이거나 드래깅 중이면 무시 처리 한다. 
			ConquestAreaTile tile = _tileManager.GetBoundedTile(x, y);
			if(null != _pressedTileInfo.GetTile() && 
				_pressedTileInfo.GetTile() == tile &&
				_mapMove.IsMoving == false &&
				_mapDrag.IsDragging() == false)				
			{
				SoundManager.Instance.PlayEffectSound("MapButton", false);

				OnClickTile(tile);
			}
		}
		else  if(NGUIUtils.IsHit() == false && _mapMove.IsMoving == false && _mapDrag.IsDragging() == false)
		{	
			_tileManager.ClearActiveTiles();			
		}

		// Every release resets the pending tap, the pinch state and the drag state.
		_pressedTileInfo.Clear();

		//줌 초기화
		_mapZoom.Clear();

		//드래깅 초기화
		_mapDrag.EndDragMap();
    }

	public List<int> makeConquestNeighboringTiles()
	{
		return _tileManager.makeConquestNeighboringTiles();
	}

}
