/*
 * Keeps at most one tile with an indicator: set clears the previous tile's indicator before
 * creating one on the new tile.
 */
using UnityEngine;

public class ConquestMissionIndicator
{
	// data -----------------------------
	ConquestAreaTile _tile;
	// ----------------------------------

	// update ---------------------------
	public void set( ConquestAreaTile tile )
	{
		clear();
		_tile = tile;
		_tile.createIndicator();
	}

	public void clear()	
	{
		if( null != _tile )
		{
			_tile.clearIndicator();
			_tile = null;
		}
	}
	// ----------------------------------
}
