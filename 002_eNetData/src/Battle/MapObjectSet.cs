using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A map object placed on the battle map: one object covering moInfo.size tiles from the grid
/// cell (sx, sy), made of child MapObjects that stand for it in battle (targets, hp bar, range).
/// </summary>
public class MapObjectSet : MonoBehaviour
{
	[HideInInspector] public MapObjectInfo _moInfo;
	[HideInInspector] public Transform _cachedTransform;

	protected List<MapObject> _childMapObjList = new List<MapObject>();

	protected Vector2 _gridPosition;
	protected int _width = 1;
	protected int _height = 1;

	/// <summary>
	/// Places the set at tilePos on cell (sx, sy) and gives each child MapObject one covered cell,
	/// row by row; a set with no child MapObject stands for itself.
	/// </summary>
	public virtual void Init(MapObjectSetInfo info, MapObjectInfo moInfo, Vector3 tilePos, int sx, int sy)
	{
		_cachedTransform = transform;
		_cachedTransform.position = tilePos;
		_moInfo = moInfo;
		_gridPosition = new Vector2(sx, sy);
		if (moInfo != null && moInfo.size != null)
		{
			_width = Mathf.Max(1, moInfo.size.x);
			_height = Mathf.Max(1, moInfo.size.y);
		}

		_childMapObjList = new List<MapObject>(GetComponentsInChildren<MapObject>());
		if (_childMapObjList.Count == 0)
			_childMapObjList.Add(gameObject.AddComponent<MapObject>());

		for (int i = 0; i < _childMapObjList.Count; ++i)
		{
			MapObject child = _childMapObjList[i];
			int cell = i % (_width * _height);
			child.Init(this);
			child.cachedTransform = child.transform;
			child.gridPosition = new Vector2(sx + cell % _width, sy + cell / _width);
		}
	}

	public List<MapObject> GetChildMapObjList()
	{
		return _childMapObjList;
	}

	/// <summary>
	/// Whether the set covers the grid cell.
	/// </summary>
	public bool Covers(Vector2 gridPos)
	{
		return _gridPosition.x <= gridPos.x && gridPos.x < _gridPosition.x + _width &&
			_gridPosition.y <= gridPos.y && gridPos.y < _gridPosition.y + _height;
	}
}
