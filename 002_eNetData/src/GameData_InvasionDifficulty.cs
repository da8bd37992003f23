/*
 * Per-difficulty rows giving the require_occupationpoint and get_glorypoint values for each
 * difficulty.
 */
using System;

[Serializable]
public class InvasionDifficultyInfo{
	public int		difficulty				;
	public int		require_occupationpoint	;
	public int		get_glorypoint			;
}

public class GameData_InvasionDifficulty : GameData
{
	public InvasionDifficultyInfo[] _dataList;

}
