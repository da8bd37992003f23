/*
 * Manages placement of fortress buildings. One building at a time is the current building;
 * ProcessBuildingClick picks it by a mouse raycast, or CreateBuilding makes it. _bBuildMode marks
 * whether that building is being moved. In build mode a mouse press on the current building sets
 * its bClick, so IsBuildingMove reports true and MoveBuildingToTile can follow the cursor; Update
 * clears bClick on release. BuildBuilding, PlacementBuilding, RemoveBuilding and
 * MoveCancelBuilding each dereference the current building, so one must be set first, and each
 * ends the session the same way: build mode off, every listed building's mode reset, tile
 * highlights removed through FortressManager, and the current building cleared.
 */
using UnityEngine;
using System.Collections.Generic;

public class FortressBuildingManager : MonoBehaviour
{
	[HideInInspector]
	public static FortressBuildingManager _instance;

	public FortressBuilding _currBuilding;
	public GameObject CreateModeBt;
	public GameObject BuildModeBt;
	public GameObject SelectModeBt;

	public GameObject _buildingObj;
	public BuildingManagementUI _buUI;
	
	/// <summary>
	/// Finds the scene's FortressBuildingManager on first access and caches it in _instance. When
	/// none exists it logs and returns null, and the search runs again on the next access.
	/// </summary>
	public static FortressBuildingManager Instance
	{
		get 
		{
			if( null == _instance )
			{
				_instance = FindObjectOfType( typeof(FortressBuildingManager) ) as FortressBuildingManager;

				if( null == _instance )
					NSDebug.DebugLog( "Fail to get FortressBuildingManager Instace" );
			}
			return _instance;
		}
	}
	
	/// <summary>
	/// Only buildings confirmed through BuildBuilding are listed. A building from CreateBuilding
	/// stays out until then, so the mode loops below skip it.
	/// </summary>
	public List< FortressBuilding > buildingList = new List< FortressBuilding >();

	public bool _bBuildMode;

	// Update is called once per frame
	void Update () 
	{	
		// Releasing the left button ends a drag: bClick, set in ProcessBuildingClick, is cleared
		// so IsBuildingMove turns false.
		if( null != _currBuilding && Input.GetMouseButtonUp( 0 ) )
		{
			_currBuilding.bClick = false;
		}
	}

	public void RemoveEntireBuilding()
	{
		if( null == buildingList || 1 > buildingList.Count )
			return;

		// Walks from the end so each removal does not shift entries still to visit; each
		// GameObject is destroyed after it leaves the list.
		for( int i=buildingList.Count-1; 0 <= i; --i )
		{
			FortressBuilding tmp = buildingList[i];
			buildingList.Remove( tmp );

			GameObject.Destroy( tmp.gameObject );
		}
	}

	public FortressBuilding CreateBuilding( Vector2 gridPosition )
	{
		GameObject obj = ( GameObject ) GameObject.Instantiate( _buildingObj );

		FortressBuilding fortressBuilding = obj.GetComponent< FortressBuilding >();
		fortressBuilding.Init();

		fortressBuilding.SetBuildMode( true, true );

		// SetPreGridPos stores the starting grid spot, so a later MoveCancelBuilding returns the
		// building there.
		fortressBuilding.SetPositionToGrid( gridPosition );
		fortressBuilding.SetPreGridPos();
		fortressBuilding.CreateBuildIngModel();

		SetCurrentBuilding( fortressBuilding );

		// The new building is not listed yet, so every listed building gets SetBuildMode(false,
		// false), since none matches it.
		OnBuildModeSelectBuilding( fortressBuilding );
		_buUI.ShowUIPart( eBuildingManage.SHOW_CREATEMODE );

		return fortressBuilding;
	}

	public void BuildBuilding()
	{
		buildingList.Add( _currBuilding );

		// Saves the confirmed spot as the position that MoveCancelBuilding restores.
		_currBuilding.SetPreGridPos();

		// ボタン処理 _bBuildMpde = false
		_bBuildMode = false;
		OffBuildModeAllBuilding();
		FortressManager.Instance.removeTileHighlights();
		ResetCurrentBuilding();

	}

	public void MoveModeBuilding()
	{
		_bBuildMode = true;
		OnBuildModeSelectBuilding( _currBuilding );
		FortressManager.Instance.ShowTileHighlight();
	}

	public void PlacementBuilding()
	{
		_currBuilding.SetPreGridPos();
		
		// ボタン処理 _bBuildMpde = false
		_bBuildMode = false;
		OffBuildModeAllBuilding();
		FortressManager.Instance.removeTileHighlights();
		ResetCurrentBuilding();
	}

	public void RemoveBuilding()
	{
		buildingList.Remove( _currBuilding );
		Destroy( _currBuilding.gameObject );

		_bBuildMode = false;
		OffBuildModeAllBuilding();
		FortressManager.Instance.removeTileHighlights();
		ResetCurrentBuilding();
	}

	public void MoveCancelBuilding()
	{
		// Restores the grid position saved by the last SetPreGridPos, undoing any tile moves made
		// since.
		_currBuilding.SetPositionToGrid( _currBuilding._preGridPosition );

		_buUI.ShowUIPart( eBuildingManage.HIDE_ALL );

		_bBuildMode = false;
		OffBuildModeAllBuilding();
		FortressManager.Instance.removeTileHighlights();
		ResetCurrentBuilding();
	}

	public void MoveBuildingToTile()
	{
		if( null == _currBuilding )
			return;

		FortressTile tile = FortressManager.Instance.GetRaycastTile();

		// Only USE_TILE tiles accept a building; other tiles leave it where it is.
		if( null == tile || tile._tIleType != eFortressTileType.USE_TILE )
			return;
		
		_currBuilding.SetPositionToTile( tile );
	}

	/// <summary>
	/// Only the given building, if it is listed, gets SetBuildMode(true, true); all others get
	/// SetBuildMode(false, false), as does every building when building is null.
	/// </summary>
	public void OnBuildModeSelectBuilding( FortressBuilding building = null )
	{
		foreach( FortressBuilding building2 in buildingList )
		{
			if( null != building && building == building2 )
			{
				building2.SetBuildMode( true, true );
			}
			else
			{
				building2.SetBuildMode( false, false );
			}
		}
	}
	
	public void OffBuildModeAllBuilding()
	{
		if( null == buildingList || 1 > buildingList.Count )
			return;		
	
		foreach( FortressBuilding building2 in buildingList )
		{
			if( null != building2 )
			{
				building2.SetBuildMode( false, true );
			}
		}
	}

	public void DisibleColliderOfBuildings()
	{
	}

	public void SetCurrentBuilding( FortressBuilding bu )
	{
		_currBuilding = bu;
	}


	public void ResetCurrentBuilding()
	{
		_currBuilding = null;
	}

	/// <summary>
	/// True only while build mode is on and the current building was pressed and not yet released.
	/// </summary>
	public bool IsBuildingMove()
	{
		if(  true == _bBuildMode
			&& null != _currBuilding 
			&& true == _currBuilding.bClick )
			return true;

		return false;
	}

	//---------------------------------------------------------------

	public void ProcessBuildingClick()
	{
		if (Input.GetMouseButtonDown(0)) 
		{
			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			RaycastHit hit;
			
			// A raycast that hits nothing leaves the selection and UI unchanged.
			if(Physics.Raycast(ray, out hit, Mathf.Infinity)) 
			{
				FortressBuilding currbuiding = hit.collider.GetComponent< FortressBuilding >();	
				if(true == Instance._bBuildMode)
				{
					// In build mode a click never changes the selection; only a hit on the current
					// building starts a drag.
					if( _currBuilding == currbuiding )
					{
						_currBuilding.bClick = true;
					}
				}
				else
				{
					// Outside build mode the hit replaces the selection, which becomes null when
					// the collider has no FortressBuilding. The UI then shows the selection panel
					// or hides everything to match.
					_currBuilding = currbuiding;
					if( null != _currBuilding )
					{
						Instance._buUI.ShowUIPart( eBuildingManage.SHOW_SELET );
					}
					else
					{
						Instance._buUI.ShowUIPart( eBuildingManage.HIDE_ALL );
					}
				}
			}
		}

	}
}
