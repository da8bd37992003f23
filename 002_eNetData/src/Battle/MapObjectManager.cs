using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Creates the map objects of the battle map (towers, walls, decorations) from the map's object
/// layers and the map object table, and answers which object stands on a tile.
/// </summary>
public class MapObjectManager : MonoBehaviour
{
	const string MAP_OBJECT_BUNDLE = "bd_battle_map_object.unity3d";
	const string SPAWN_LAYER = "spawn";

	[HideInInspector]
	public static MapObjectManager _instance;

	List<MapObjectSet> _mapObjectSetList;
	SkillEffectTrigger _effTrigger;

	/// <summary>
	/// Taken from BattleFacade on first use; stays null (and is looked up again) until the facade
	/// has one, which is only logged.
	/// </summary>
	public static MapObjectManager Instance
	{
		get
		{
			if (null == _instance)
			{
				_instance = BattleFacade.Inst._MapObjectManager;
				if (null == _instance)
				{
					NSDebug.DebugLog("Fail to get MapObjectManager Instance");
				}
			}
			return _instance;
		}
	}

	public void Init()
	{
		NSDebug.Log("MapObjectManager.Init()", LogCat.BATTLE_INIT_FLOW);

		_mapObjectSetList = new List<MapObjectSet>();
		_effTrigger = new SkillEffectTrigger();
		_effTrigger.Init();
	}

	/// <summary>
	/// Every object of the map's object layers (all but "spawn") becomes the map object of the
	/// table row named like it, on the cell under its top left corner (placed as GameManager places
	/// the tiles). One object per frame.
	/// </summary>
	public IEnumerator LoadMapObjects(TiledMap map)
	{
		TiledMapJson tmj = map._tmj;
		foreach (TiledLayer layer in tmj.layers)
		{
			if (layer.type != "objectgroup" || layer.name == SPAWN_LAYER || layer.objects == null)
				continue;

			foreach (TiledObject obj in layer.objects)
			{
				int sx = obj.x / tmj.tilewidth;
				int sy = obj.y / tmj.tileheight;
				Vector3 pos = new Vector3(sx, 0f, -sy) * BattleCommonDefine.TILE_GRID_TO_POS_RATIO;

				MapObjectSet set = CreateMapObject(obj.name, pos, sx, sy);
				if (set is DestructibleObject)
					(set as DestructibleObject).enemy = (obj.type == "enemy");

				yield return null;
			}
		}
	}

	/// <summary>
	/// Makes the map object a peer chose (real-time PvP), at the same place on both sides.
	/// </summary>
	public void _CreateRandomMapObj_InTilePos(int i, string objName, float x, float y, float z, int sx, int sy)
	{
		MapObjectSet set = CreateMapObject(objName, new Vector3(x, y, z), sx, sy);
		if (set != null)
			set.name = string.Format("{0}_{1}", objName, i);
	}

	/// <summary>
	/// Builds the table row's prefab on cell (sx, sy). Its set component decides what it is; a
	/// prefab without one gets a buff tower, an attack tower, a destructible object or a plain
	/// object from the row's buff skill, attack and hp.
	/// </summary>
	MapObjectSet CreateMapObject(string id, Vector3 tilePos, int sx, int sy)
	{
		MapObjectInfo moInfo = DbManager.Instance._data_MapObject.GetMapObject(id);
		if (moInfo == null)
		{
			NSDebug.DebugLog("Unknown map object: " + id);
			return null;
		}

		GameObject prefab = BundleManager.Inst.Load(MAP_OBJECT_BUNDLE, moInfo.MapObjPreName, typeof(GameObject)) as GameObject;
		GameObject obj = prefab != null ? Instantiate(prefab) : new GameObject(moInfo.MapObjPreName);
		obj.transform.parent = transform;

		MapObjectSet set = obj.GetComponent<MapObjectSet>();
		if (set == null)
		{
			if (moInfo.buffSkillId > 0)
				set = obj.AddComponent<BuffTowerObject>();
			else if (moInfo.attack > 0)
				set = obj.AddComponent<AttackableObject>();
			else if (moInfo.hpMax > 0)
				set = obj.AddComponent<DestructibleObject>();
			else
				set = obj.AddComponent<MapObjectSet>();
		}

		MapObjectSetInfo setInfo = null;
		if (set is AttackableObject)
			setInfo = new AttackableObjectInfo(moInfo.attack, moInfo.hpMax);
		else if (set is DestructibleObject)
			setInfo = new DestructibleObjectInfo(moInfo.hpMax);

		if (set is DestructibleObject)
			(set as DestructibleObject)._unitType = moInfo.unitType;

		set.Init(setInfo, moInfo, tilePos, sx, sy);
		_mapObjectSetList.Add(set);

		if (set is DestructibleObject)
			GameManager.Instance._destObjects.Add(set as DestructibleObject);
		if (set is BuffTowerObject)
			GameManager.Instance._buffTowers.Add(set as BuffTowerObject);

		return set;
	}

	public bool IsMapObjectOnTile(Vector2 gridPos, out MapObject mapObject)
	{
		return IsMapObjectOnTile(gridPos, out mapObject, false);
	}

	/// <summary>
	/// The map object standing on the cell, with the child for that cell when there is one. Move
	/// position markers count too. With exceptDeadObject, an object that is being destroyed does
	/// not count.
	/// </summary>
	public bool IsMapObjectOnTile(Vector2 gridPos, out MapObject mapObject, bool exceptDeadObject)
	{
		mapObject = null;
		if (_mapObjectSetList == null)
			return false;

		foreach (MapObjectSet set in _mapObjectSetList)
		{
			if (set == null)
				continue;
			if (exceptDeadObject && set is DestructibleObject && (set as DestructibleObject)._isProcessingDeadState)
				continue;

			foreach (MapObject child in set.GetChildMapObjList())
			{
				if (child != null && child.gridPosition == gridPos)
				{
					mapObject = child;
					return true;
				}
			}

			if (!(set is MovePositionSet) && set.Covers(gridPos) && set.GetChildMapObjList().Count > 0)
			{
				mapObject = set.GetChildMapObjList()[0];
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// A destroyed object's set leaves the lookup once all its children are gone.
	/// </summary>
	public void OnObjectDetroyed(MapObject mapObject)
	{
		MapObjectSet set = mapObject.owner;
		set.GetChildMapObjList().Remove(mapObject);
		if (set.GetChildMapObjList().Count == 0)
			_mapObjectSetList.Remove(set);
	}

	/// <summary>
	/// A marker on the cell that stands for the tile as a move target (see MovePositionSet).
	/// </summary>
	public MapObject GenerateMovePositionObj(Vector2 gridPos, MovePositionSet movePosSet)
	{
		Tile tile = GameManager.Instance.map[(int)gridPos.x][(int)gridPos.y];
		if (!_mapObjectSetList.Contains(movePosSet))
			_mapObjectSetList.Add(movePosSet);
		return movePosSet.AddMarker(gridPos, tile.cachedTransform.position);
	}

	/// <summary>
	/// The first standing buff tower whose range holds the unit.
	/// </summary>
	public bool InRangeOfBuffTower(Unit unit, out BuffTowerObject buffTower)
	{
		buffTower = null;
		foreach (BuffTowerObject tower in GameManager.Instance._buffTowers)
		{
			if (tower != null && !tower._isProcessingDeadState && tower.InRange(unit))
			{
				buffTower = tower;
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Gives the unit the tower's buff skill, with the tower (its first child) as the skill's owner.
	/// Without a tower given, the one whose range holds the unit is taken.
	/// </summary>
	public void ApplyBuffOfBuffTower(BuffTowerObject buffTower, Unit unit, int buffSkillId, bool isMainTarget)
	{
		if (buffTower == null)
			InRangeOfBuffTower(unit, out buffTower);

		SkillInfo skillInfo = DbManager.Instance._data_skill.GetData(buffSkillId);
		if (skillInfo == null)
			return;

		BattleObject owner = buffTower != null ? buffTower.GetChildMapObjList()[0] : null;
		List<Unit> targetList = new List<Unit>();
		targetList.Add(unit);
		_effTrigger.Trigger(targetList, owner, skillInfo, skillInfo.ActionScript_TargetFaction, -1, false, null, 0f);
	}
}
