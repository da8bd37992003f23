/*
 * Turns a left-button release that is not over UI into a TILE_TOUCH user command carrying the grid
 * x and y of the battle tile under the cursor.
 */
using UnityEngine.EventSystems;
using System.Runtime.CompilerServices;
using JsonFx.Json;
using System.IO.Compression;
using UnityEngine;



public class BattleInput_TileTouch : BattleInput_Base
{
	public BattleInput_TileTouch()
	{
	}

	public void ProcessMouseButtonUp()
	{
		if (Input.GetMouseButtonUp(0) && !_inputMgr._ui_hit_up)
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			int mask = 1 << LayerMask.NameToLayer("BattleTile");
			if (Physics.Raycast(ray, out RaycastHit hitInfo, float.PositiveInfinity, mask))
			{
				NSDebug.Log("Tile Touch, RAYCAST HIT", LogCat.RAYCAST_HIT_TEST);
				NSDebug.Log("--------------", LogCat.RAYCAST_HIT_TEST);
				Tile component = hitInfo.collider.GetComponent<Tile>();
				// A BattleTile-layer collider without a Tile component produces no command.
				if (component != null)
				{
					UserCommandController.Inst.Do(UserCommandId.TILE_TOUCH, new object[] { component.gridPosition.x, component.gridPosition.y });
				}
			}
		}
	}
}
