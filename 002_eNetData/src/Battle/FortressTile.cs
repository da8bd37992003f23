using UnityEngine;

/// <summary>
/// One cell of the fortress map; FortressManager.map[x][y]. Buildings go only on USE_TILE cells.
/// </summary>
public class FortressTile : MonoBehaviour
{
	public Vector2 gridPosition = Vector2.zero;
	public eFortressTileType _tIleType = eFortressTileType.USE_TILE;

	public GameObject _highlight;

	public void ShowHighlight(bool show)
	{
		if (_highlight != null)
			_highlight.SetActive(show);
	}
}
