using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Finds the map tiles a range pattern or a unit's movement covers.
/// </summary>
public static class TileHighlight
{
	/// <summary>
	/// Tiles marked non-zero in a size x size pattern centred on origin: row r and column c give the
	/// offset (r - size/2, c - size/2). A facing other than forward (+z) turns the pattern by whole
	/// quarter turns. Cells off the map are left out.
	/// </summary>
	public static List<Tile> FindHighlight(Vector2 origin, int[][] range, int size, Vector3 forward = default(Vector3))
	{
		List<Tile> result = new List<Tile>();
		List<List<Tile>> map = GameManager.Instance.map;
		int half = size / 2;
		int turns = 0;
		if (forward.x != 0f || forward.z != 0f)
			turns = ((Mathf.RoundToInt(Mathf.Atan2(forward.x, forward.z) * Mathf.Rad2Deg / 90f) % 4) + 4) % 4;

		for (int r = 0; r < size; ++r)
		{
			for (int c = 0; c < range[r].Length; ++c)
			{
				if (range[r][c] == 0)
					continue;

				int dx = r - half;
				int dy = c - half;
				// Grid x runs along world +x and grid y along world -z; each turn is a quarter
				// turn clockwise seen from above.
				for (int t = 0; t < turns; ++t)
				{
					int tmp = dx;
					dx = -dy;
					dy = tmp;
				}

				Tile tile = GetTile(map, (int)origin.x + dx, (int)origin.y + dy);
				if (tile != null && !result.Contains(tile))
					result.Add(tile);
			}
		}
		return result;
	}

	/// <summary>
	/// Tiles the unit can reach from origin in at most movement steps (up, down, left, right),
	/// origin included. Map objects always block; other units block too unless
	/// isIgnoreUnitPlacement is set.
	/// </summary>
	public static List<Tile> FindHighlight(Unit unit, Vector2 origin, int movement, bool isIgnoreUnitPlacement = false)
	{
		List<Tile> result = new List<Tile>();
		List<List<Tile>> map = GameManager.Instance.map;
		Tile start = GetTile(map, (int)origin.x, (int)origin.y);
		if (start == null)
			return result;

		Dictionary<Tile, int> steps = new Dictionary<Tile, int>();
		Queue<Tile> open = new Queue<Tile>();
		steps[start] = 0;
		open.Enqueue(start);
		result.Add(start);

		while (open.Count > 0)
		{
			Tile tile = open.Dequeue();
			int step = steps[tile];
			if (step >= movement)
				continue;

			foreach (Tile n in tile.neighbors)
			{
				if (steps.ContainsKey(n) || IsBlocked(unit, n, isIgnoreUnitPlacement))
					continue;
				steps[n] = step + 1;
				open.Enqueue(n);
				result.Add(n);
			}
		}
		return result;
	}

	/// <summary>
	/// A tile no unit may stand on or pass: a standing map object is on it (a move position marker
	/// does not count), or (unless ignored) a unit other than the moving one.
	/// </summary>
	public static bool IsBlocked(Unit unit, Tile tile, bool isIgnoreUnitPlacement)
	{
		MapObject mapObject = null;
		if (MapObjectManager.Instance.IsMapObjectOnTile(tile.gridPosition, out mapObject, true) && !(mapObject.owner is MovePositionSet))
			return true;

		if (isIgnoreUnitPlacement)
			return false;

		Unit unitOnTile = null;
		return GameManager.Instance.IsUnitOnTile(tile, true, out unitOnTile) && unitOnTile != unit;
	}

	static Tile GetTile(List<List<Tile>> map, int x, int y)
	{
		if (0 <= x && x < map.Count && 0 <= y && y < map[x].Count)
			return map[x][y];
		return null;
	}
}
