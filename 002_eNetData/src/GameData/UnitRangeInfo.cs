using System;

/// <summary>
/// A range read from a range text asset: rows of tile offsets.
/// </summary>
[Serializable]
public class UnitRangeInfo
{
	public int[][] attack;
}
