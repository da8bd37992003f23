/// <summary>
/// A destructible tower that reaches the tiles around it: the attack tower and the buff tower.
/// </summary>
public class RangeTowerObject : DestructibleObject
{
	/// <summary>
	/// Three tiles every way from the tower's first child, as a 7x7 pattern for TileHighlight.
	/// </summary>
	public int[][] GetRangeArray()
	{
		return BuffObject.GetRangeArray();
	}
}
