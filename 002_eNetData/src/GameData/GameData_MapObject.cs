/// <summary>
/// Map object rows (MapObjectInfo) looked up by id.
/// </summary>
public class GameData_MapObject : GameData
{
	public MapObjectInfo[] _dataList;

	/// <summary>
	/// Linear scan; null when no row has the id.
	/// </summary>
	public MapObjectInfo GetMapObject(string id)
	{
		foreach (MapObjectInfo info in _dataList)
		{
			if (info.Id == id)
			{
				return info;
			}
		}
		return null;
	}
}
