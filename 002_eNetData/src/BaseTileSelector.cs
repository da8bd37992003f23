/*
 * Base tile-selection component whose overridable hook forwards a selected tile to the single-play
 * script runner as an OnTileSelected call.
 */
using UnityEngine.EventSystems;
using System.Runtime.CompilerServices;
using JsonFx.Json;
using System.IO.Compression;
using UnityEngine;



public class BaseTileSelector : MonoBehaviour
{
	public BaseTileSelector()
	{
	}

	protected virtual void OnTileSelected(Tile selectedTile)
	{
		// With no script manager instance, the selection is ignored.
		if (SinglePlayScriptManager.Inst != null)
		{
			SinglePlayScriptManager.Inst.RunScript(false, "OnTileSelected", new object[] { selectedTile });
		}
	}
}
