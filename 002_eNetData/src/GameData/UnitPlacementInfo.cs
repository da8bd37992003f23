using UnityEngine;

/// <summary>
/// Where one hero is placed when a battle starts.
/// </summary>
public class UnitPlacementInfo
{
	public int heroID;
	public HeroSlot heroSlot;
	public Vector2 position;
	public bool skinAvailable;
	public SinglePlay_NPCStat npcStat;
}
