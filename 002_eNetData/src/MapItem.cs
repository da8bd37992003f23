/*
 * Base for map items: holds the grid cell and a spin speed in degrees per second.
 */
using UnityEngine;

public class MapItem : BattleObject {

	
	public Vector2 _gridPosition;
	public float _rotationSpeed  = 10f;
}
