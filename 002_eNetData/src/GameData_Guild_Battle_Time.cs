/*
 * Reads a guild battle step's start and end values from the table row whose index is the step's
 * value plus one, and getTimeTest can read the test columns instead. A missing row gives zero for
 * both.
 */
using System.Linq;
using UnityEngine;
using eNetData;
using eNetData.Common;

public class GameData_Guild_Battle_Time : GameData
{
	public Guild_Battle_TimeInfo[]  _dataList;

	public GameData_Guild_Battle_Time() { }

	/// <summary>
	/// Guild_Battle_Time 시간 얻기
	/// </summary>
	/// <param name="step">단계</param>
	/// <param name="start">시작</param>
	/// <param name="end">목표</param>
	public void getTime(eGuildBattleStep step, out int start, out int end)
	{
		start = 0;
		end = 0;
		// The step enum counts from zero but the table index counts from one, so enum value 2
		// matches the row with index 3.
		Guild_Battle_TimeInfo findData = _dataList.FirstOrDefault(x => x.guildbattle_time_index == (int)step + 1);
		if (findData == null)
			return;
		start = findData.guildbattle_time_start;
		end = findData.guildbattle_time_end;
	}

	public void getTimeTest(eGuildBattleStep step, bool isHourInterval, out int start, out int end)
	{
		start = 0;
		end = 0;
		Guild_Battle_TimeInfo findData = _dataList.FirstOrDefault(x => x.guildbattle_time_index == (int)step + 1);
		if (findData == null)
			return;
		// When isHourInterval is true, the _test columns are used for both start and end.
		start = isHourInterval ? findData.guildbattle_time_start_test : findData.guildbattle_time_start;
		end = isHourInterval ? findData.guildbattle_time_end_test : findData.guildbattle_time_end;
	}
}
