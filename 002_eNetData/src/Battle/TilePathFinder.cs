using System.Collections.Generic;

/// <summary>
/// Shortest walk between two tiles, stepping up, down, left and right around blocked tiles
/// (TileHighlight.IsBlocked).
/// </summary>
public static class TilePathFinder
{
	/// <summary>
	/// The tiles to walk through in order, without start and ending with dest; empty when dest is
	/// start, null when no way leads there.
	/// </summary>
	public static List<Tile> FindPath(Unit unit, Tile start, Tile dest)
	{
		Dictionary<Tile, Tile> cameFrom = new Dictionary<Tile, Tile>();
		Queue<Tile> open = new Queue<Tile>();
		cameFrom[start] = null;
		open.Enqueue(start);

		while (open.Count > 0)
		{
			Tile tile = open.Dequeue();
			if (tile == dest)
			{
				List<Tile> path = new List<Tile>();
				for (Tile t = dest; t != start; t = cameFrom[t])
					path.Insert(0, t);
				return path;
			}

			foreach (Tile n in tile.neighbors)
			{
				if (cameFrom.ContainsKey(n) || TileHighlight.IsBlocked(unit, n, false))
					continue;
				cameFrom[n] = tile;
				open.Enqueue(n);
			}
		}
		return null;
	}
}
