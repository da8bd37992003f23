/*
 * Invasion time rows whose start and end times stay strings, so callers must parse them.
 */
using System;

[Serializable]
public class InvasionTimeInfo{
	public int 		invasion_id			;
	public string 	invasion_starttime	;
	public string 	invasion_endtime	;
}

public class GameData_InvasionTime : GameData
{
	public InvasionTimeInfo[] _dataList;

}
