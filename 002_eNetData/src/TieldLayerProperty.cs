/*
 * Holds a single flag marking a tile layer as a collision layer.
 */
using UnityEngine;

public class TieldLayerProperty
{
	public bool	collision_layer;
}
