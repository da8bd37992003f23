/*
 * Shows or hides a radius-tile overlay: activating rebuilds tiles from the range array and
 * direction, and deactivating clears them.
 */
using UnityEngine;

public class SkillRadiusSimple : SkillRadiusBase
{
	public GameObject _radiusTilePrefab;

	public override void Init()
	{
		base.Init();

		SetActive(false, Vector3.zero, null);
	}

	public void SetActive(bool active, Vector3 direction, int[][] array2D = null)
	{
		gameObject.SetActive(active);

		if (active)
		{
			ClearTiles();
			MakeTiles(array2D, _radiusTilePrefab, direction);
		}
		else
		{
			ClearTiles();
		}
	}
}
