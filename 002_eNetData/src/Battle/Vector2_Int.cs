/// <summary>
/// A grid position in whole cells; tables give it as { "x": .., "y": .. }.
/// </summary>
[System.Serializable]
public class Vector2_Int
{
	public int x;
	public int y;

	public Vector2_Int()
	{
	}

	public Vector2_Int(int x, int y)
	{
		this.x = x;
		this.y = y;
	}
}
