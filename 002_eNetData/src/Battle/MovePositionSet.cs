using UnityEngine;

/// <summary>
/// Holds the move-position markers MapObjectManager.GenerateMovePositionObj makes while a unit
/// looks for a place to move to; a marker is a MapObject that stands for a tile as a target.
/// </summary>
public class MovePositionSet : MapObjectSet
{
	public MapObject AddMarker(Vector2 gridPos, Vector3 tilePos)
	{
		GameObject obj = new GameObject("MovePosition");
		obj.transform.parent = transform;
		obj.transform.position = tilePos;

		MapObject marker = obj.AddComponent<MapObject>();
		marker.Init(this);
		marker.cachedTransform = obj.transform;
		marker.gridPosition = gridPos;
		_childMapObjList.Add(marker);
		return marker;
	}

	public void DestroyChildren()
	{
		foreach (MapObject marker in _childMapObjList)
		{
			if (marker != null)
				Destroy(marker.gameObject);
		}
		_childMapObjList.Clear();
	}
}
