/// <summary>
/// Finds the first schedule entry with the given arena_index; a non-positive index, a null list or
/// no match gives null.
/// </summary>
public class GameData_ArenaFair_Time_Table : GameData
{
	public Arena_Time_TableInfo[] _dataList;


	public Arena_Time_TableInfo GetTime (int arenaIndex)
	{
		if (arenaIndex > 0 && _dataList != null) {
			for (int i = 0; i < _dataList.Length; i++) {
				if (_dataList [i].arena_index == arenaIndex) {

					return _dataList [i];
				}
			}

		}

		return null;
	}

}
